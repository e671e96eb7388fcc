/*
 * Wraps a SOAP proxy for the studio service behind Interface.IStudioServiceImpl, turning each
 * command into one proxy call with logging and result translation. Each command logs its name and
 * request values, converts its arguments with Convert, and calls the proxy with the current
 * authentication ticket. The ticket the service hands back is stored in the same field, and the
 * WS.ServiceResult is translated into an Interface.ServiceResult. Exceptions thrown during
 * conversion, the proxy call or translation become a failed result with category ConnectionError
 * instead of propagating. The ticket field is the only per-call state shared between commands; it
 * starts null and is filled by Login or the AuthenticationTicket setter.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient;

using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Services.Studio;
using RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient.CustomSoapHeaders;

using WS = StudioWebService;
using Interface;

public partial class StudioServiceWebServiceClient : Interface.IStudioServiceImpl
{
   #region Private

   /// <summary>
   /// Ticket sent with every command and overwritten by the ticket each response returns; it stays
   /// null until Login or the setter assigns one.
   /// </summary>
   private string m_authenticationTicket = null;

   /// <summary>
   /// Every log line written by this class passes through here at Debug level.
   /// </summary>
   public void LogMessage(string msg) { s_pLog.Debug(msg); }
   /// <summary>
   /// Prefixes the command name, e.g. "Service call (WS): Login", so web service calls can be
   /// picked out of the log.
   /// </summary>
   public void LogMethodHeader(string method) { LogMessage("Service call (WS): " + method); }

   /// <summary>
   /// Only selects the "Request:" or "Response:" label that LogMethodParams puts in front of each
   /// pair.
   /// </summary>
   public enum MethodParametersType
   {
      Request,
      Response
   };

   /// <summary>
   /// aParams holds alternating name and value strings, and each pair becomes one line with the
   /// name left-aligned in 20 characters. Null or empty input logs nothing, which is what happens
   /// when commands without outputs call it with no pairs.
   /// </summary>
   public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
   {
      if (aParams == null || aParams.Length == 0)
         return;

      // Integer division drops an unpaired trailing element: five strings give 5/2 = 2 lines, and
      // the fifth string is never logged.
      for (int i = 0; i < (aParams.Length / 2); i++)
      {
         string pname = aParams[i*2];
         string pvalue = aParams[i*2 + 1];

         if (parametersType == MethodParametersType.Request)
            LogMessage(string.Format("\tRequest:  {0,-20} = {1}", pname, pvalue));
         else
            LogMessage(string.Format("\tResponse: {0,-20} = {1}", pname, pvalue));
      }
   }

   /// <summary>
   /// Only chooses the label LogServiceResult writes for a failure: Service for a result the
   /// service returned, Technical for one built from a caught exception.
   /// </summary>
   public enum FailedServiceResultType
   {
      Service,
      Technical
   };

   /// <summary>
   /// Writes one line on success or a block of error fields on failure. result must not be null,
   /// because Success is read first.
   /// </summary>
   public void LogServiceResult(Interface.ServiceResult result, FailedServiceResultType errorType)
   {
      if (result.Success)
      {
         LogMessage("\tResult: Success");
      }
      else
      {
         if (errorType == FailedServiceResultType.Service)
            LogMessage("\tResult: Service Error");
         else
            LogMessage("\tResult: Technical Error");

         LogMessage("\tErrorCategory: " + result.ErrorCategory);
         LogMessage("\tErrorMessage: " + result.ErrorMessage);
         LogMessage("\tErrorCode: " + result.PlatformErrorCode);

         // Each platform error value gets its own indexed line, e.g. "ErrorValue[0]"; a null or
         // empty array writes none.
         if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
         {
            for (int i = 0; i < result.PlatformErrorValues.Length; i++)
               LogMessage("\tErrorValue[" + i + "]: " + result.PlatformErrorValues[i]);
         }

         LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
      }
      
   }

   #endregion // Private

   /// <summary>
   /// Created with the instance and kept for its lifetime; the properties below read and write
   /// straight through to it.
   /// </summary>
   private CustomProxy m_pProxy = new CustomProxy();

   /// <summary>
   /// Creates a new StudioServiceWebServiceClient instance.
   /// </summary>
   public StudioServiceWebServiceClient(string url)
   {
      // Only the endpoint address is set here; keep-alive, Expect 100-continue, web proxy and
      // language keep the proxy's own values until the properties below change them.
      m_pProxy.Url = url;
   }

   /// <summary>
   /// Lets a caller read the current ticket, or supply one without calling Login. The next command
   /// sends whatever is stored here.
   /// </summary>
   public string AuthenticationTicket
   {
      get { return m_authenticationTicket; }
      set { m_authenticationTicket = value; }
   }

   /// <summary>
   /// Exposes the underlying proxy typed as WS.StudioServiceWebService. Calls made through it
   /// bypass the logging, result translation and ticket bookkeeping in this class.
   /// </summary>
   public WS.StudioServiceWebService Proxy
   {
      get { return m_pProxy; }
   }

   public bool DisableHttpKeepAlive
   {
      get { return m_pProxy.DisableHttpKeepAlive; }
      set { m_pProxy.DisableHttpKeepAlive = value; }
   }

   public bool DisableExpect100Continue
   {
      get { return m_pProxy.DisableExpect100Continue; }
      set { m_pProxy.DisableExpect100Continue = value; }
   }

   public System.Net.IWebProxy WebProxy
   {
      get { return m_pProxy.WebProxy; }
      set { m_pProxy.WebProxy = value; }
   }

   public string AcceptLanguage
   {
      get { return m_pProxy.AcceptLanguage; }
      set { m_pProxy.AcceptLanguage = value; }
   }

   #region Helpers

   /// <summary>
   /// Returns null. C# accepts a null resource in a using statement, so callers can wrap calls in
   /// using without a null check.
   /// </summary>
   public IDisposable BeginAccess()
   {
      return null;
   }

   /// <summary>
   /// Copies the service result field by field into the interface type. Any category other than
   /// None, NotAuthenticated and NotAuthorized collapses to Other. PlatformErrorValues is assigned
   /// by reference, so both results share the same array.
   /// </summary>
   public Interface.ServiceResult CreateServiceResult(WS.ServiceResult sr)
   {
      Interface.ServiceResult result = new Interface.ServiceResult();
      result.Success = sr.Success;
      if (sr.ErrorCategory == WS.ServiceErrorCategory.None)
         result.ErrorCategory = Interface.ServiceErrorCategory.None;
      else if (sr.ErrorCategory == WS.ServiceErrorCategory.NotAuthenticated)
         result.ErrorCategory = Interface.ServiceErrorCategory.NotAuthenticated;
      else if (sr.ErrorCategory == WS.ServiceErrorCategory.NotAuthorized)
         result.ErrorCategory = Interface.ServiceErrorCategory.NotAuthorized;
      else
         result.ErrorCategory = Interface.ServiceErrorCategory.Other;
      result.ErrorMessage = sr.ErrorMessage;
      result.DeveloperDetails = sr.DeveloperDetails;
      result.PlatformErrorCode = sr.PlatformErrorCode;
      result.PlatformErrorValues = sr.PlatformErrorValues;
      return result;  
   }

   /// <summary>
   /// Builds the result that stands in for a service answer after an exception. Success is false
   /// and the category is ConnectionError whatever the exception type, so a conversion error is
   /// reported the same way as a network failure. ErrorMessage gets the message, DeveloperDetails
   /// gets the full ToString text including the stack trace, and the platform error fields are left
   /// unset.
   /// </summary>
   public Interface.ServiceResult CreateServiceResultFailed(Exception e)
   {
      Interface.ServiceResult result = new Interface.ServiceResult();
      result.Success = false;
      result.ErrorCategory = Interface.ServiceErrorCategory.ConnectionError;
      result.ErrorMessage = e.Message;
      result.DeveloperDetails = e.ToString();
      return result;
   }
   #endregion // Helpers

   #region Service Commands

   /// <summary>
   /// Unlike the other commands, no ticket is sent; the ticket the service returns is written
   /// through the out argument straight into m_authenticationTicket. user and password go to the
   /// proxy without Convert, and only the user name is logged.
   /// </summary>
   public Interface.ServiceResult Login(
      string user, string password)
   {
      LogMethodHeader("Login");
      LogMethodParams(MethodParametersType.Request,
         "user", "["+user+"]");

      Interface.ServiceResult result = null;

      try
      {
         WS.ServiceResult __result = m_pProxy.Login(user, password, 
            out m_authenticationTicket);
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);
         return result;
      }
      catch (Exception e)
      {
         // A failed call returns a result marked Technical in the log rather than throwing to the
         // caller.
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
         return result;
      }
   }

   /// <summary>
   /// Follows the same flow as every later command: log the request, convert the arguments, call
   /// the proxy, translate and log the result, then log any outputs on success.
   /// </summary>
   public Interface.ServiceResult AttrDefChangeAttrType(string attrDefId, 
      string attrTypeId)
   {
      LogMethodHeader("AttrDefChangeAttrType");
      LogMethodParams(MethodParametersType.Request,
         "attrDefId", "["+attrDefId+"]", 
         "attrTypeId", "["+attrTypeId+"]");

      Interface.ServiceResult result = null;

      try
      {
         string __attrDefId = Convert.ToWS_String(attrDefId);
         string __attrTypeId = Convert.ToWS_String(attrTypeId);
         // The current ticket is read as the input argument before the call. The out argument then
         // writes the service's ticket back into the field, so the next command sends the
         // refreshed one.
         WS.ServiceResult __result = m_pProxy.AttrDefChangeAttrType(m_authenticationTicket, 
            __attrDefId, __attrTypeId, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         // Translation sits inside the try, so a null service result throws here and the catch
         // reports it as ConnectionError.
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         // With no output pairs, LogMethodParams returns at once and nothing more is logged.
         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      // A single return after the try/catch; result is non-null on every path.
      return result;
   }

   /// <summary>
   /// The out value is filled from the service's data only when Success is true, so on a service
   /// error or an exception the caller gets null.
   /// </summary>
   public Interface.ServiceResult AttrDefGetInfo(string attrDefId, 
      out Interface.AttrDefInfo attrDefInfo)
   {
      LogMethodHeader("AttrDefGetInfo");
      LogMethodParams(MethodParametersType.Request,
         "attrDefId", "["+attrDefId+"]");

      Interface.ServiceResult result = null;
      // Assigning before the try satisfies the out-parameter rule on every path, including the
      // catch.
      attrDefInfo = null;

      try
      {
         string __attrDefId = Convert.ToWS_String(attrDefId);
         WS.AttrDefInfo __attrDefInfo = null;
         WS.ServiceResult __result = m_pProxy.AttrDefGetInfo(m_authenticationTicket, 
            __attrDefId, 
            out __attrDefInfo, 
            out m_authenticationTicket);
         if (__result.Success)
         {
            attrDefInfo = Convert.ToInterface_AttrDefInfo(__attrDefInfo);
         }
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         // Objects are logged as a placeholder, e.g. "<AttrDefInfo>" or "<AttrDefInfo, null>", and
         // never with their fields.
         if (result.Success)
            LogMethodParams(MethodParametersType.Response, 
               "attrDefInfo", "<AttrDefInfo" + (attrDefInfo == null ? ", null" : "") + ">");
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Both strings pass through Convert.ToWS_String before going to the service, and no value comes
   /// back besides the result.
   /// </summary>
   public Interface.ServiceResult AttrTypeAddEnumValue(string id, 
      string enumValue)
   {
      LogMethodHeader("AttrTypeAddEnumValue");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]", 
         "enumValue", "["+enumValue+"]");

      Interface.ServiceResult result = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         string __enumValue = Convert.ToWS_String(enumValue);
         WS.ServiceResult __result = m_pProxy.AttrTypeAddEnumValue(m_authenticationTicket, 
            __id, __enumValue, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// All seven inputs are logged; valueType is logged by its enum name and converted with
   /// Convert.ToWS_AttrValueType. The new id comes back only on success.
   /// </summary>
   public Interface.ServiceResult AttrTypeCreate(string name, 
      string displayName, string description, Interface.AttrValueType valueType, 
      string unit, string rangeSpec, string packageId, 
      out string id)
   {
      LogMethodHeader("AttrTypeCreate");
      LogMethodParams(MethodParametersType.Request,
         "name", "["+name+"]", 
         "displayName", "["+displayName+"]", 
         "description", "["+description+"]", 
         "valueType", "["+valueType.ToString()+"]", 
         "unit", "["+unit+"]", 
         "rangeSpec", "["+rangeSpec+"]", 
         "packageId", "["+packageId+"]");

      Interface.ServiceResult result = null;
      id = null;

      try
      {
         string __name = Convert.ToWS_String(name);
         string __displayName = Convert.ToWS_String(displayName);
         string __description = Convert.ToWS_String(description);
         WS.AttrValueType __valueType = Convert.ToWS_AttrValueType(valueType);
         string __unit = Convert.ToWS_String(unit);
         string __rangeSpec = Convert.ToWS_String(rangeSpec);
         string __packageId = Convert.ToWS_String(packageId);
         string __id = null;
         WS.ServiceResult __result = m_pProxy.AttrTypeCreate(m_authenticationTicket, 
            __name, __displayName, __description, __valueType, __unit, __rangeSpec, __packageId, 
            out __id, 
            out m_authenticationTicket);
         // Reading __id only when Success is true keeps id null on a service error, even if the
         // service filled its out value.
         if (__result.Success)
         {
            id = Convert.ToInterface_String(__id);
         }
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response, 
               "id", "["+id+"]");
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Same flow as AttrTypeAddEnumValue, with only an id sent.
   /// </summary>
   public Interface.ServiceResult AttrTypeDestroy(string id)
   {
      LogMethodHeader("AttrTypeDestroy");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]");

      Interface.ServiceResult result = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         WS.ServiceResult __result = m_pProxy.AttrTypeDestroy(m_authenticationTicket, 
            __id, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// The value list arrives as a WS string array and passes through
   /// Convert.ToInterface_Array_String only on success.
   /// </summary>
   public Interface.ServiceResult AttrTypeGetEnumValues(string id, 
      out string[] enumValueList)
   {
      LogMethodHeader("AttrTypeGetEnumValues");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]");

      Interface.ServiceResult result = null;
      enumValueList = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         string[] __enumValueList = null;
         WS.ServiceResult __result = m_pProxy.AttrTypeGetEnumValues(m_authenticationTicket, 
            __id, 
            out __enumValueList, 
            out m_authenticationTicket);
         if (__result.Success)
         {
            enumValueList = Convert.ToInterface_Array_String(__enumValueList);
         }
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         // Arrays are logged by length only, e.g. "<Array, Length=3>", or "<Array, null>" when the
         // converted list is null.
         if (result.Success)
            LogMethodParams(MethodParametersType.Response, 
               "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length="+enumValueList.Length) + ">");
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Looks up one attribute type by id; attrTypeInfo stays null unless the call succeeds.
   /// </summary>
   public Interface.ServiceResult AttrTypeGetInfo(string id, 
      out Interface.AttrTypeInfo attrTypeInfo)
   {
      LogMethodHeader("AttrTypeGetInfo");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]");

      Interface.ServiceResult result = null;
      attrTypeInfo = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         WS.AttrTypeInfo __attrTypeInfo = null;
         WS.ServiceResult __result = m_pProxy.AttrTypeGetInfo(m_authenticationTicket, 
            __id, 
            out __attrTypeInfo, 
            out m_authenticationTicket);
         if (__result.Success)
         {
            attrTypeInfo = Convert.ToInterface_AttrTypeInfo(__attrTypeInfo);
         }
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response, 
               "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Same flow as AttrTypeGetInfo, but sends a name to AttrTypeGetInfoByName instead of an id.
   /// </summary>
   public Interface.ServiceResult AttrTypeGetInfoByName(string name, 
      out Interface.AttrTypeInfo attrTypeInfo)
   {
      LogMethodHeader("AttrTypeGetInfoByName");
      LogMethodParams(MethodParametersType.Request,
         "name", "["+name+"]");

      Interface.ServiceResult result = null;
      attrTypeInfo = null;

      try
      {
         string __name = Convert.ToWS_String(name);
         WS.AttrTypeInfo __attrTypeInfo = null;
         WS.ServiceResult __result = m_pProxy.AttrTypeGetInfoByName(m_authenticationTicket, 
            __name, 
            out __attrTypeInfo, 
            out m_authenticationTicket);
         if (__result.Success)
         {
            attrTypeInfo = Convert.ToInterface_AttrTypeInfo(__attrTypeInfo);
         }
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response, 
               "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Takes no input besides the ticket, so the request logging call passes no pairs and writes
   /// nothing.
   /// </summary>
   public Interface.ServiceResult AttrTypeGetList(
      out Interface.AttrTypeInfo[] attrTypeList)
   {
      LogMethodHeader("AttrTypeGetList");
      LogMethodParams(MethodParametersType.Request);

      Interface.ServiceResult result = null;
      attrTypeList = null;

      try
      {
         WS.AttrTypeInfo[] __attrTypeList = null;
         WS.ServiceResult __result = m_pProxy.AttrTypeGetList(m_authenticationTicket, 
            out __attrTypeList, 
            out m_authenticationTicket);
         if (__result.Success)
         {
            attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(__attrTypeList);
         }
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response, 
               "attrTypeList", "<Array, " + (attrTypeList == null ? "null" : "Length="+attrTypeList.Length) + ">");
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Two out arrays are returned together; both stay null unless the call succeeds, and on success
   /// both are converted.
   /// </summary>
   public Interface.ServiceResult AttrTypeGetWhereUsedList(string id, 
      out Interface.AttrDefInfo[] objAttrDefs, 
      out Interface.RelAttrDefInfo[] relAttrDefs)
   {
      LogMethodHeader("AttrTypeGetWhereUsedList");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]");

      Interface.ServiceResult result = null;
      objAttrDefs = null;
      relAttrDefs = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         WS.AttrDefInfo[] __objAttrDefs = null;
         WS.RelAttrDefInfo[] __relAttrDefs = null;
         WS.ServiceResult __result = m_pProxy.AttrTypeGetWhereUsedList(m_authenticationTicket, 
            __id, 
            out __objAttrDefs, 
            out __relAttrDefs, 
            out m_authenticationTicket);
         if (__result.Success)
         {
            objAttrDefs = Convert.ToInterface_Array_AttrDefInfo(__objAttrDefs);
            relAttrDefs = Convert.ToInterface_Array_RelAttrDefInfo(__relAttrDefs);
         }
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         // Each array gets its own pair, so a successful call logs two response lines with their
         // lengths.
         if (result.Success)
            LogMethodParams(MethodParametersType.Response, 
               "objAttrDefs", "<Array, " + (objAttrDefs == null ? "null" : "Length="+objAttrDefs.Length) + ">", 
               "relAttrDefs", "<Array, " + (relAttrDefs == null ? "null" : "Length="+relAttrDefs.Length) + ">");
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Sends the type id and target package id, both converted with Convert.ToWS_String.
   /// </summary>
   public Interface.ServiceResult AttrTypeMoveTo(string id, 
      string packageId)
   {
      LogMethodHeader("AttrTypeMoveTo");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]", 
         "packageId", "["+packageId+"]");

      Interface.ServiceResult result = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         string __packageId = Convert.ToWS_String(packageId);
         WS.ServiceResult __result = m_pProxy.AttrTypeMoveTo(m_authenticationTicket, 
            __id, __packageId, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// Mirrors AttrTypeAddEnumValue with the same id and value arguments, sent to the remove
   /// operation.
   /// </summary>
   public Interface.ServiceResult AttrTypeRemoveEnumValue(string id, 
      string enumValue)
   {
      LogMethodHeader("AttrTypeRemoveEnumValue");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]", 
         "enumValue", "["+enumValue+"]");

      Interface.ServiceResult result = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         string __enumValue = Convert.ToWS_String(enumValue);
         WS.ServiceResult __result = m_pProxy.AttrTypeRemoveEnumValue(m_authenticationTicket, 
            __id, __enumValue, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// The input array is logged by length only. It is converted with Convert.ToWS_Array_String
   /// inside the try, so a failure in that conversion becomes a ConnectionError result.
   /// </summary>
   public Interface.ServiceResult AttrTypeSetEnumValueIndices(string id, 
      string[] enumValueList)
   {
      LogMethodHeader("AttrTypeSetEnumValueIndices");
      LogMethodParams(MethodParametersType.Request,
         "id", "["+id+"]", 
         "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length="+enumValueList.Length) + ">");

      Interface.ServiceResult result = null;

      try
      {
         string __id = Convert.ToWS_String(id);
         string[] __enumValueList = Convert.ToWS_Array_String(enumValueList);
         WS.ServiceResult __result = m_pProxy.AttrTypeSetEnumValueIndices(m_authenticationTicket, 
            __id, __enumValueList, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// The whole AttrTypeInfo is converted to its WS form before sending, and the log shows only a
   /// placeholder for it.
   /// </summary>
   public Interface.ServiceResult AttrTypeUpdate(Interface.AttrTypeInfo attrTypeInfo)
   {
      LogMethodHeader("AttrTypeUpdate");
      LogMethodParams(MethodParametersType.Request,
         "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");

      Interface.ServiceResult result = null;

      try
      {
         WS.AttrTypeInfo __attrTypeInfo = Convert.ToWS_AttrTypeInfo(attrTypeInfo);
         WS.ServiceResult __result = m_pProxy.AttrTypeUpdate(m_authenticationTicket, 
            __attrTypeInfo, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   /// <summary>
   /// authLevel and propagateToSubItems are logged through ToString, e.g. "[3]" and "[True]". Like
   /// the strings, they pass through Convert.ToWS_Int32 and Convert.ToWS_Boolean before the call.
   /// </summary>
   public Interface.ServiceResult AuthAdd(Interface.AuthorizedItemType authItemType, 
      string id, string partyId, 
      int authLevel, bool propagateToSubItems)
   {
      LogMethodHeader("AuthAdd");
      LogMethodParams(MethodParametersType.Request,
         "authItemType", "["+authItemType.ToString()+"]", 
         "id", "["+id+"]", 
         "partyId", "["+partyId+"]", 
         "authLevel", "["+authLevel.ToString()+"]", 
         "propagateToSubItems", "["+propagateToSubItems.ToString()+"]");

      Interface.ServiceResult result = null;

      try
      {
         WS.AuthorizedItemType __authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
         string __id = Convert.ToWS_String(id);
         string __partyId = Convert.ToWS_String(partyId);
         int __authLevel = Convert.ToWS_Int32(authLevel);
         bool __propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
         WS.ServiceResult __result = m_pProxy.AuthAdd(m_authenticationTicket, 
            __authItemType, __id, __partyId, __authLevel, __propagateToSubItems, 
            out m_authenticationTicket);
         bool __isSuccess = __result.Success;
         result = CreateServiceResult(__result);
         LogServiceResult(result, FailedServiceResultType.Service);

         if (result.Success)
            LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception e)
      {
         result = CreateServiceResultFailed(e);
         LogServiceResult(result, FailedServiceResultType.Technical);
      }

      return result;
   }

   #endregion // Service Commands
}
