/*
 * Adapts three vault operations of the studio service interface onto a SOAP web service proxy, and
 * converts authorization and attribute types between the interface (PTH) and web service (PWS)
 * shapes. Each public method logs its request and converts its inputs through Convert. It then
 * calls m_pProxy with the current authentication ticket, which the same call overwrites through
 * its out parameter. Finally it wraps and logs the returned result; any exception inside the try
 * block becomes a failed result instead of propagating. The nested Convert class copies structured
 * types field by field, maps null arrays to empty ones, and maps enums member by member, throwing
 * on values it does not recognise.
 */
using System.ComponentModel;
using System.Net;
using System.Security.Cryptography;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Web.Services.Configuration;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core.Data;
using RaltaDor.IceNet.Core.Metadata;
using RaltaDor.IceNet.Core.Connection;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Mailing;
using RaltaDor.IceNet.Domain.Runtime;
using RaltaDor.IceNet.Sdk.Utils.Data;
using RaltaDor.IceNet.Sdk.Utils.IO;
using RaltaDor.IceNet.Sdk.Utils.Xml;
using RaltaDor.IceNet.Sdk.Utils.Time;
using RaltaDor.IceNet.Sdk.Utils.Text;
using RaltaDor.IceNet.Sdk.Utils.Collections;
using RaltaDor.IceNet.Sdk.Utils.Connection;
using RaltaDor.IceNet.Sdk.Utils.Runtime;
using RaltaDor.IceNet.Sdk;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Security;
using RaltaDor.IceNet.Core.Transfer.CSV;
using RaltaDor.IceNet.Core.Transfer.Excel;
using RaltaDor.IceNet.Core.Transfer.XML;
using RaltaDor.IceNet.Core.Searching;
using RaltaDor.IceNet.Core.Transfer;
using RaltaDor.IceNet.Core.Transfer.Zip;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.Transfer.CSV;
using RaltaDor.IceNet.Sdk.Utils.Transfer.Excel;
using RaltaDor.IceNet.Sdk.Utils.Transfer.XML;
using RaltaDor.IceNet.Sdk.Utils.Transfer.Zip;

using PTH = RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

using PWS = RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
  public partial class StudioServiceWebServiceClient : PTH.IStudioServiceImpl
  {
    /// <summary>
    /// Static, so every client instance writes to this one logger, which is created once for the
    /// type through LoggingUtils.
    /// </summary>
    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");

    /// <summary>
    /// Fetches vault protocol information for a name; the out value is filled only when the web
    /// service reports success, and the returned result tells the caller whether it can be used.
    /// </summary>
    public PTH.ServiceResult VaultGetProtocolInfoByName(string name, out PTH.VaultProtocolInfo vaultProtocolInfo)
    {
      LogMethodHeader("VaultGetProtocolInfoByName");
      // Brackets around the name keep empty or whitespace-only names visible in the log; a null
      // name logs as "[]" because String.Concat treats null as an empty string.
      LogMethodParams(MethodParametersType.Request, "name", String.Concat("[", name, "]"));

      PTH.ServiceResult serviceResult = null;

      // The out parameter must be assigned on every path, including the catch block, so it is set
      // to null first and stays null on failure or exception.
      vaultProtocolInfo = null;

      try
      {
        #region WebService Imports (Code snippets for changing the form of Input/Output parameters).

        string ws_name = Convert.ToWS_String(name); // Explicit cast of PTH.String into string.

        PWS.VaultProtocolInfo ws_vaultProtocolInfo; // Structured output parameter.

        #endregion

        // The ticket field is both sent and overwritten by this call, so each call uses the ticket
        // returned by the one before it, and all calls on the same instance share this one field.
        PWS.ServiceResult ws_serviceResult = m_pProxy.VaultGetProtocolInfoByName(m_authenticationTicket, ws_name, out ws_vaultProtocolInfo, out m_authenticationTicket); // Call Web Service.

        // Conversion runs only on a successful web result; on failure the out value keeps the null
        // set above.
        if(ws_serviceResult.Success)
        {
          vaultProtocolInfo = Convert.ToInterface_VaultProtocolInfo(ws_vaultProtocolInfo);
        }

        // The web result is mapped to the interface result before logging, and a failure here is
        // logged as a Service failure, as distinct from the Technical category used in the catch
        // block.
        serviceResult = CreateServiceResult(ws_serviceResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if(serviceResult.Success)
        {
          // Only the presence of the value is logged, not its content: a returned object logs as
          // "<VaultProtocolInfo>", a null one as "<VaultProtocolInfo, null>".
          LogMethodParams(MethodParametersType.Response, "vaultProtocolInfo", string.Concat("<VaultProtocolInfo", vaultProtocolInfo == null ? ", null" : "", ">"));
        }
      }
      catch(Exception e)
      {
        // Any exception thrown inside the try block, including an ArgumentException from an enum
        // converter or a failure of the proxy call, is turned into a failed result and returned
        // instead of rethrown.
        serviceResult = CreateServiceResultFailed(e);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    } // end: VaultGetProtocolInfoByName

    /// <summary>
    /// Sends a set of parameters for the vault identified by id and returns only a service result;
    /// no data comes back besides the refreshed ticket.
    /// </summary>
    public PTH.ServiceResult VaultSetParameters(string id, PTH.VaultParameter[] vaultParameters)
    {
      LogMethodHeader("VaultSetParameters");
      // The array is logged only by its length, so three parameters log as "<Array, Length=3>" and
      // a null array as "<Array, null>"; the elements themselves are never written to the log.
      LogMethodParams(MethodParametersType.Request, "id", string.Concat("[", id, "]"), "vaultParameters", string.Concat("<Array, ", vaultParameters == null ? "null" : "Length=" + vaultParameters.Length, ">"));

      PTH.ServiceResult serviceResult = null;

      try
      {
        #region WebService Imports (Code snippets for changing the form of Input/Output parameters).

        string ws_id = Convert.ToWS_String(id); // Explicit cast of PTH.String into string.

        PWS.VaultParameter[] ws_vaultParameters = Convert.ToWS_Array_VaultParameter(vaultParameters);

        #endregion

        // As in the other operations, the ticket goes out and the renewed ticket comes back into
        // the same field within a single call.
        PWS.ServiceResult ws_serviceResult = m_pProxy.VaultSetParameters(m_authenticationTicket, ws_id, ws_vaultParameters, out m_authenticationTicket); // Call Web Service.

        serviceResult = CreateServiceResult(ws_serviceResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if(serviceResult.Success)
        {
          // A success is logged as a response with no named values, because this operation returns
          // nothing but the result.
          LogMethodParams(MethodParametersType.Response);
        }
      }
      catch(Exception e)
      {
        serviceResult = CreateServiceResultFailed(e);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    } // end: VaultSetParameters

    /// <summary>
    /// Pushes an updated vault description to the service; the whole structure is converted to its
    /// web service form before the call.
    /// </summary>
    public PTH.ServiceResult VaultUpdate(PTH.VaultInfo vaultInfo)
    {
      LogMethodHeader("VaultUpdate");
      // The vault is logged only as present or null, for example "<VaultInfo>" or "<VaultInfo,
      // null>".
      LogMethodParams(MethodParametersType.Request, "vaultInfo", string.Concat("<VaultInfo", vaultInfo == null ? ", null" : "", ">"));

      PTH.ServiceResult serviceResult = null;

      try
      {
        #region WebService Imports (Code snippets for changing the form of Input/Output parameters).

        PWS.VaultInfo ws_vaultInfo = Convert.ToWS_VaultInfo(vaultInfo);

        #endregion

        // The ticket handling is the same as in the other operations: the same field is sent and
        // then overwritten by the out parameter.
        PWS.ServiceResult ws_serviceResult = m_pProxy.VaultUpdate(m_authenticationTicket, ws_vaultInfo, out m_authenticationTicket); // Call Web Service.

        serviceResult = CreateServiceResult(ws_serviceResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if(serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response);
        }
      }
      catch(Exception e)
      {
        // A conversion or proxy failure ends up here and is reported as a Technical failure rather
        // than a Service one.
        serviceResult = CreateServiceResultFailed(e);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    } // end: VaultUpdate

    internal static partial class Convert
    {
      #region AuthAssignmentInfo

      /// <summary>
      /// Builds a new interface object and copies four fields through the scalar and enum
      /// converters; input must not be null, because its properties are read directly.
      /// </summary>
      public static PTH.AuthAssignmentInfo ToInterface_AuthAssignmentInfo(PWS.AuthAssignmentInfo input)
      {
        PTH.AuthAssignmentInfo output;
        {
          output = new PTH.AuthAssignmentInfo();
          
          output.PartyId = ToInterface_String(input.PartyId);
          output.PartyName = ToInterface_String(input.PartyName);
          // The party type goes through an enum converter, so a value not known on the interface
          // side makes this method throw instead of returning a partial object.
          output.PartyType = ToInterface_PartyType(input.PartyType);
          output.Authorization = ToInterface_Int32(input.Authorization);
        }
        return output;
      }

      /// <summary>
      /// Mirror of the interface conversion, building a new web service object from the same four
      /// fields.
      /// </summary>
      public static PWS.AuthAssignmentInfo ToWS_AuthAssignmentInfo(PTH.AuthAssignmentInfo input)
      {
        PWS.AuthAssignmentInfo output;
        {
          output = new PWS.AuthAssignmentInfo();
          
          output.PartyId = ToWS_String(input.PartyId);
          output.PartyName = ToWS_String(input.PartyName);
          output.PartyType = ToWS_PartyType(input.PartyType);
          output.Authorization = ToWS_Int32(input.Authorization);
        }
        return output;
      } // ToWS_AuthAssignmentInfo

      /// <summary>
      /// A null input array yields an empty array, so callers can always iterate the result;
      /// elements are converted in order, one by one, and a null element makes the element
      /// converter throw.
      /// </summary>
      public static PTH.AuthAssignmentInfo[] ToInterface_Array_AuthAssignmentInfo(PWS.AuthAssignmentInfo[] input)
      {
        PTH.AuthAssignmentInfo[] output;

        if(input != null)
        {
          // Each input element adds exactly one output element, so the result has the same length
          // and order as the input; an array of two entries yields an array of two.
          List<PTH.AuthAssignmentInfo> ldArrayOutput = new List<PTH.AuthAssignmentInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToInterface_AuthAssignmentInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          // Mapping null to an empty array means the interface side never sees a null array from
          // this converter.
          output = new PTH.AuthAssignmentInfo[0];
        }

        return output;
      } // ToInterface_Array_AuthAssignmentInfo

      /// <summary>
      /// Same null-to-empty rule in the outgoing direction, so the service receives an empty array
      /// instead of null when the caller passes null.
      /// </summary>
      public static PWS.AuthAssignmentInfo[] ToWS_Array_AuthAssignmentInfo(PTH.AuthAssignmentInfo[] input)
      {
        PWS.AuthAssignmentInfo[] output;

        if(input != null)
        {
          List<PWS.AuthAssignmentInfo> ldArrayOutput = new List<PWS.AuthAssignmentInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToWS_AuthAssignmentInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PWS.AuthAssignmentInfo[0];
        }

        return output;
      } // ToWS_Array_AuthAssignmentInfo
      #endregion

      #region AuthLevelInfo

      /// <summary>
      /// Copies the two fields, name and authorization value, into a new interface object; input
      /// must not be null.
      /// </summary>
      public static PTH.AuthLevelInfo ToInterface_AuthLevelInfo(PWS.AuthLevelInfo input)
      {
        PTH.AuthLevelInfo output;
        {
          output = new PTH.AuthLevelInfo();
          
          output.Name = ToInterface_String(input.Name);
          output.Authorization = ToInterface_Int32(input.Authorization);
        }
        return output;
      }

      /// <summary>
      /// Builds the web service form from the same two fields; input must not be null.
      /// </summary>
      public static PWS.AuthLevelInfo ToWS_AuthLevelInfo(PTH.AuthLevelInfo input)
      {
        PWS.AuthLevelInfo output;
        {
          output = new PWS.AuthLevelInfo();
          
          output.Name = ToWS_String(input.Name);
          output.Authorization = ToWS_Int32(input.Authorization);
        }
        return output;
      } // ToWS_AuthLevelInfo

      /// <summary>
      /// A null input gives an empty array; otherwise every element is converted in order, and a
      /// null element throws.
      /// </summary>
      public static PTH.AuthLevelInfo[] ToInterface_Array_AuthLevelInfo(PWS.AuthLevelInfo[] input)
      {
        PTH.AuthLevelInfo[] output;

        if(input != null)
        {
          List<PTH.AuthLevelInfo> ldArrayOutput = new List<PTH.AuthLevelInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToInterface_AuthLevelInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PTH.AuthLevelInfo[0];
        }

        return output;
      } // ToInterface_Array_AuthLevelInfo

      /// <summary>
      /// Outgoing counterpart with the same rule: null becomes an empty array, and the output keeps
      /// the input's order and length.
      /// </summary>
      public static PWS.AuthLevelInfo[] ToWS_Array_AuthLevelInfo(PTH.AuthLevelInfo[] input)
      {
        PWS.AuthLevelInfo[] output;

        if(input != null)
        {
          List<PWS.AuthLevelInfo> ldArrayOutput = new List<PWS.AuthLevelInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToWS_AuthLevelInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PWS.AuthLevelInfo[0];
        }

        return output;
      } // ToWS_Array_AuthLevelInfo
      #endregion

      #region AuthorizedItemType

      /// <summary>
      /// Maps each named member explicitly rather than casting the number, so a value present on
      /// one side only is rejected; the trailing comments give each member's numeric value, 0
      /// through 4.
      /// </summary>
      public static PTH.AuthorizedItemType ToInterface_AuthorizedItemType(PWS.AuthorizedItemType input)
      {
        PTH.AuthorizedItemType output;
        switch(input)
        {
          case PWS.AuthorizedItemType.Object: // 0
            output = PTH.AuthorizedItemType.Object;
            break;

          case PWS.AuthorizedItemType.Folder: // 1
            output = PTH.AuthorizedItemType.Folder;
            break;

          case PWS.AuthorizedItemType.Package: // 2
            output = PTH.AuthorizedItemType.Package;
            break;

          case PWS.AuthorizedItemType.Party: // 3
            output = PTH.AuthorizedItemType.Party;
            break;

          case PWS.AuthorizedItemType.Profile: // 4
            output = PTH.AuthorizedItemType.Profile;
            break;

          // Any value outside the five listed members, for example one cast from 7, throws
          // ArgumentException naming the parameter "input".
          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToInterface_AuthorizedItemType

      /// <summary>
      /// Same explicit five-member mapping in the outgoing direction, throwing on any other value.
      /// </summary>
      public static PWS.AuthorizedItemType ToWS_AuthorizedItemType(PTH.AuthorizedItemType input)
      {
        PWS.AuthorizedItemType output;
        switch(input)
        {
          case PTH.AuthorizedItemType.Object: // 0
            output = PWS.AuthorizedItemType.Object;
            break;

          case PTH.AuthorizedItemType.Folder: // 1
            output = PWS.AuthorizedItemType.Folder;
            break;

          case PTH.AuthorizedItemType.Package: // 2
            output = PWS.AuthorizedItemType.Package;
            break;

          case PTH.AuthorizedItemType.Party: // 3
            output = PWS.AuthorizedItemType.Party;
            break;

          case PTH.AuthorizedItemType.Profile: // 4
            output = PWS.AuthorizedItemType.Profile;
            break;

          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToWS_AuthorizedItemType
      #endregion

      #region AttrDefInfo

      /// <summary>
      /// Copies twelve fields into a new interface object, ten strings and two enums; input must
      /// not be null, and either enum converter can throw on an unknown value.
      /// </summary>
      public static PTH.AttrDefInfo ToInterface_AttrDefInfo(PWS.AttrDefInfo input)
      {
        PTH.AttrDefInfo output;
        {
          output = new PTH.AttrDefInfo();
          
          output.Id = ToInterface_String(input.Id);
          output.Name = ToInterface_String(input.Name);
          output.DisplayName = ToInterface_String(input.DisplayName);
          output.Description = ToInterface_String(input.Description);
          // An unmapped storage type throws here, and the exception aborts the whole conversion of
          // this object.
          output.StorageType = ToInterface_AttrStorageType(input.StorageType);
          output.ObjTypeId = ToInterface_String(input.ObjTypeId);
          output.AttrTypeId = ToInterface_String(input.AttrTypeId);
          output.AttrTypeName = ToInterface_String(input.AttrTypeName);
          output.AttrTypeDisplayName = ToInterface_String(input.AttrTypeDisplayName);
          output.AttrTypeUom = ToInterface_String(input.AttrTypeUom);
          output.AttrTypeRangeSpec = ToInterface_String(input.AttrTypeRangeSpec);
          // The value type of the attribute's type is also an enum, so it is mapped through its
          // own converter instead of being copied.
          output.AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType);
        }
        return output;
      }

      /// <summary>
      /// Outgoing mirror of the same twelve fields, using the web service side converters for each.
      /// </summary>
      public static PWS.AttrDefInfo ToWS_AttrDefInfo(PTH.AttrDefInfo input)
      {
        PWS.AttrDefInfo output;
        {
          output = new PWS.AttrDefInfo();
          
          output.Id = ToWS_String(input.Id);
          output.Name = ToWS_String(input.Name);
          output.DisplayName = ToWS_String(input.DisplayName);
          output.Description = ToWS_String(input.Description);
          output.StorageType = ToWS_AttrStorageType(input.StorageType);
          output.ObjTypeId = ToWS_String(input.ObjTypeId);
          output.AttrTypeId = ToWS_String(input.AttrTypeId);
          output.AttrTypeName = ToWS_String(input.AttrTypeName);
          output.AttrTypeDisplayName = ToWS_String(input.AttrTypeDisplayName);
          output.AttrTypeUom = ToWS_String(input.AttrTypeUom);
          output.AttrTypeRangeSpec = ToWS_String(input.AttrTypeRangeSpec);
          output.AttrTypeValueType = ToWS_AttrValueType(input.AttrTypeValueType);
        }
        return output;
      } // ToWS_AttrDefInfo

      /// <summary>
      /// A null input gives an empty array; each definition is converted in order, so one bad enum
      /// value in any element makes the whole array conversion throw.
      /// </summary>
      public static PTH.AttrDefInfo[] ToInterface_Array_AttrDefInfo(PWS.AttrDefInfo[] input)
      {
        PTH.AttrDefInfo[] output;

        if(input != null)
        {
          List<PTH.AttrDefInfo> ldArrayOutput = new List<PTH.AttrDefInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToInterface_AttrDefInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PTH.AttrDefInfo[0];
        }

        return output;
      } // ToInterface_Array_AttrDefInfo

      /// <summary>
      /// Outgoing counterpart: null becomes an empty array, and the output keeps the input's order.
      /// </summary>
      public static PWS.AttrDefInfo[] ToWS_Array_AttrDefInfo(PTH.AttrDefInfo[] input)
      {
        PWS.AttrDefInfo[] output;

        if(input != null)
        {
          List<PWS.AttrDefInfo> ldArrayOutput = new List<PWS.AttrDefInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToWS_AttrDefInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PWS.AttrDefInfo[0];
        }

        return output;
      } // ToWS_Array_AttrDefInfo
      #endregion

      #region AttrQueryType

      /// <summary>
      /// Maps the eight query comparison members, numbered 0 through 7 in the trailing comments,
      /// name by name between the two sides.
      /// </summary>
      public static PTH.AttrQueryType ToInterface_AttrQueryType(PWS.AttrQueryType input)
      {
        PTH.AttrQueryType output;
        switch(input)
        {
          case PWS.AttrQueryType.None: // 0
            output = PTH.AttrQueryType.None;
            break;

          case PWS.AttrQueryType.Equal: // 1
            output = PTH.AttrQueryType.Equal;
            break;

          case PWS.AttrQueryType.Like: // 2
            output = PTH.AttrQueryType.Like;
            break;

          case PWS.AttrQueryType.Between: // 3
            output = PTH.AttrQueryType.Between;
            break;

          case PWS.AttrQueryType.Less: // 4
            output = PTH.AttrQueryType.Less;
            break;

          case PWS.AttrQueryType.LessEqual: // 5
            output = PTH.AttrQueryType.LessEqual;
            break;

          case PWS.AttrQueryType.Greater: // 6
            output = PTH.AttrQueryType.Greater;
            break;

          case PWS.AttrQueryType.GreaterEqual: // 7
            output = PTH.AttrQueryType.GreaterEqual;
            break;

          // A value outside the eight listed members throws ArgumentException instead of being
          // passed through.
          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToInterface_AttrQueryType

      /// <summary>
      /// Outgoing mapping of the same eight members, with the same rejection of unknown values.
      /// </summary>
      public static PWS.AttrQueryType ToWS_AttrQueryType(PTH.AttrQueryType input)
      {
        PWS.AttrQueryType output;
        switch(input)
        {
          case PTH.AttrQueryType.None: // 0
            output = PWS.AttrQueryType.None;
            break;

          case PTH.AttrQueryType.Equal: // 1
            output = PWS.AttrQueryType.Equal;
            break;

          case PTH.AttrQueryType.Like: // 2
            output = PWS.AttrQueryType.Like;
            break;

          case PTH.AttrQueryType.Between: // 3
            output = PWS.AttrQueryType.Between;
            break;

          case PTH.AttrQueryType.Less: // 4
            output = PWS.AttrQueryType.Less;
            break;

          case PTH.AttrQueryType.LessEqual: // 5
            output = PWS.AttrQueryType.LessEqual;
            break;

          case PTH.AttrQueryType.Greater: // 6
            output = PWS.AttrQueryType.Greater;
            break;

          case PTH.AttrQueryType.GreaterEqual: // 7
            output = PWS.AttrQueryType.GreaterEqual;
            break;

          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToWS_AttrQueryType
      #endregion

      #region AttrStorageType

      /// <summary>
      /// Maps the three storage kinds, numbered 0 to 2, between the two sides.
      /// </summary>
      public static PTH.AttrStorageType ToInterface_AttrStorageType(PWS.AttrStorageType input)
      {
        PTH.AttrStorageType output;
        switch(input)
        {
          case PWS.AttrStorageType.Standard: // 0
            output = PTH.AttrStorageType.Standard;
            break;

          case PWS.AttrStorageType.Bulk: // 1
            output = PTH.AttrStorageType.Bulk;
            break;

          case PWS.AttrStorageType.Table: // 2
            output = PTH.AttrStorageType.Table;
            break;

          // Any other storage value throws ArgumentException naming the parameter "input".
          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToInterface_AttrStorageType

      /// <summary>
      /// Outgoing mapping of the same three storage kinds.
      /// </summary>
      public static PWS.AttrStorageType ToWS_AttrStorageType(PTH.AttrStorageType input)
      {
        PWS.AttrStorageType output;
        switch(input)
        {
          case PTH.AttrStorageType.Standard: // 0
            output = PWS.AttrStorageType.Standard;
            break;

          case PTH.AttrStorageType.Bulk: // 1
            output = PWS.AttrStorageType.Bulk;
            break;

          case PTH.AttrStorageType.Table: // 2
            output = PWS.AttrStorageType.Table;
            break;

          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToWS_AttrStorageType
      #endregion

      #region AttrTypeInfo

      /// <summary>
      /// Copies eight fields into a new interface object, seven strings and the value type enum;
      /// input must not be null.
      /// </summary>
      public static PTH.AttrTypeInfo ToInterface_AttrTypeInfo(PWS.AttrTypeInfo input)
      {
        PTH.AttrTypeInfo output;
        {
          output = new PTH.AttrTypeInfo();
          
          output.Id = ToInterface_String(input.Id);
          output.Name = ToInterface_String(input.Name);
          output.DisplayName = ToInterface_String(input.DisplayName);
          output.Description = ToInterface_String(input.Description);
          output.PackageId = ToInterface_String(input.PackageId);
          output.ValueType = ToInterface_AttrValueType(input.ValueType);
          output.Uom = ToInterface_String(input.Uom);
          output.RangeSpec = ToInterface_String(input.RangeSpec);
        }
        return output;
      }

      /// <summary>
      /// Outgoing mirror of the same eight fields.
      /// </summary>
      public static PWS.AttrTypeInfo ToWS_AttrTypeInfo(PTH.AttrTypeInfo input)
      {
        PWS.AttrTypeInfo output;
        {
          output = new PWS.AttrTypeInfo();
          
          output.Id = ToWS_String(input.Id);
          output.Name = ToWS_String(input.Name);
          output.DisplayName = ToWS_String(input.DisplayName);
          output.Description = ToWS_String(input.Description);
          output.PackageId = ToWS_String(input.PackageId);
          output.ValueType = ToWS_AttrValueType(input.ValueType);
          output.Uom = ToWS_String(input.Uom);
          output.RangeSpec = ToWS_String(input.RangeSpec);
        }
        return output;
      } // ToWS_AttrTypeInfo

      /// <summary>
      /// A null input gives an empty array; the output keeps the input's order and length.
      /// </summary>
      public static PTH.AttrTypeInfo[] ToInterface_Array_AttrTypeInfo(PWS.AttrTypeInfo[] input)
      {
        PTH.AttrTypeInfo[] output;

        if(input != null)
        {
          List<PTH.AttrTypeInfo> ldArrayOutput = new List<PTH.AttrTypeInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToInterface_AttrTypeInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PTH.AttrTypeInfo[0];
        }

        return output;
      } // ToInterface_Array_AttrTypeInfo

      /// <summary>
      /// Outgoing counterpart, with null mapped to an empty array.
      /// </summary>
      public static PWS.AttrTypeInfo[] ToWS_Array_AttrTypeInfo(PTH.AttrTypeInfo[] input)
      {
        PWS.AttrTypeInfo[] output;

        if(input != null)
        {
          List<PWS.AttrTypeInfo> ldArrayOutput = new List<PWS.AttrTypeInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToWS_AttrTypeInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PWS.AttrTypeInfo[0];
        }

        return output;
      } // ToWS_Array_AttrTypeInfo
      #endregion

      #region AttrValueInfo

      /// <summary>
      /// Copies five fields into a new interface object; the value is carried as a string whatever
      /// its value type, and a separate flag records whether a value is assigned.
      /// </summary>
      public static PTH.AttrValueInfo ToInterface_AttrValueInfo(PWS.AttrValueInfo input)
      {
        PTH.AttrValueInfo output;
        {
          output = new PTH.AttrValueInfo();
          
          output.AttrDefId = ToInterface_String(input.AttrDefId);
          output.AttrTypeId = ToInterface_String(input.AttrTypeId);
          output.AttrValueType = ToInterface_AttrValueType(input.AttrValueType);
          // The assigned flag is converted separately from the value, so an empty or null string
          // alone does not tell whether a value was set.
          output.IsValueAssigned = ToInterface_Boolean(input.IsValueAssigned);
          output.Value = ToInterface_String(input.Value);
        }
        return output;
      }

      /// <summary>
      /// Outgoing mirror of the same five fields; the value stays a string on both sides.
      /// </summary>
      public static PWS.AttrValueInfo ToWS_AttrValueInfo(PTH.AttrValueInfo input)
      {
        PWS.AttrValueInfo output;
        {
          output = new PWS.AttrValueInfo();
          
          output.AttrDefId = ToWS_String(input.AttrDefId);
          output.AttrTypeId = ToWS_String(input.AttrTypeId);
          output.AttrValueType = ToWS_AttrValueType(input.AttrValueType);
          output.IsValueAssigned = ToWS_Boolean(input.IsValueAssigned);
          output.Value = ToWS_String(input.Value);
        }
        return output;
      } // ToWS_AttrValueInfo

      /// <summary>
      /// A null input gives an empty array; otherwise each value is converted in order.
      /// </summary>
      public static PTH.AttrValueInfo[] ToInterface_Array_AttrValueInfo(PWS.AttrValueInfo[] input)
      {
        PTH.AttrValueInfo[] output;

        if(input != null)
        {
          List<PTH.AttrValueInfo> ldArrayOutput = new List<PTH.AttrValueInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToInterface_AttrValueInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PTH.AttrValueInfo[0];
        }

        return output;
      } // ToInterface_Array_AttrValueInfo

      /// <summary>
      /// Outgoing counterpart, with null mapped to an empty array before the data is sent.
      /// </summary>
      public static PWS.AttrValueInfo[] ToWS_Array_AttrValueInfo(PTH.AttrValueInfo[] input)
      {
        PWS.AttrValueInfo[] output;

        if(input != null)
        {
          List<PWS.AttrValueInfo> ldArrayOutput = new List<PWS.AttrValueInfo>();
          int arrayLength = input.Length;
          for(int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
          {
            ldArrayOutput.Add(ToWS_AttrValueInfo(input[arrayIndex]));
          }
          output = ldArrayOutput.ToArray();
        }
        else
        {
          output = new PWS.AttrValueInfo[0];
        }

        return output;
      } // ToWS_Array_AttrValueInfo
      #endregion

      #region AttrValueType

      /// <summary>
      /// Maps the six value kinds, numbered 0 to 5, used by attribute definitions, types and
      /// values.
      /// </summary>
      public static PTH.AttrValueType ToInterface_AttrValueType(PWS.AttrValueType input)
      {
        PTH.AttrValueType output;
        switch(input)
        {
          case PWS.AttrValueType.String: // 0
            output = PTH.AttrValueType.String;
            break;

          case PWS.AttrValueType.Enum: // 1
            output = PTH.AttrValueType.Enum;
            break;

          case PWS.AttrValueType.Bool: // 2
            output = PTH.AttrValueType.Bool;
            break;

          case PWS.AttrValueType.Integer: // 3
            output = PTH.AttrValueType.Integer;
            break;

          case PWS.AttrValueType.Real: // 4
            output = PTH.AttrValueType.Real;
            break;

          case PWS.AttrValueType.DateTime: // 5
            output = PTH.AttrValueType.DateTime;
            break;

          // An unknown value kind throws, and callers such as the attribute converters let the
          // exception propagate.
          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToInterface_AttrValueType

      /// <summary>
      /// Outgoing mapping of the same six value kinds, throwing on any value outside them.
      /// </summary>
      public static PWS.AttrValueType ToWS_AttrValueType(PTH.AttrValueType input)
      {
        PWS.AttrValueType output;
        switch(input)
        {
          case PTH.AttrValueType.String: // 0
            output = PWS.AttrValueType.String;
            break;

          case PTH.AttrValueType.Enum: // 1
            output = PWS.AttrValueType.Enum;
            break;

          case PTH.AttrValueType.Bool: // 2
            output = PWS.AttrValueType.Bool;
            break;

          case PTH.AttrValueType.Integer: // 3
            output = PWS.AttrValueType.Integer;
            break;

          case PTH.AttrValueType.Real: // 4
            output = PWS.AttrValueType.Real;
            break;

          case PTH.AttrValueType.DateTime: // 5
            output = PWS.AttrValueType.DateTime;
            break;

          default:
            throw new ArgumentException("Wrong enum value.", "input");
        }
        return output;
      } // ToWS_AttrValueType
      #endregion
    } // end: Convert
  } // end: class StudioServiceWebServiceClient
} // end: namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
