using System;
using System.Collections.Generic;  
using RaltaDor.IceNet.Core.Database;  
using RaltaDor.IceNet.Core.Model;  
using RaltaDor.IceNet.Domain.Development.Service;  
  
namespace RaltaDor.IceNet.Studio.Web.Service
{
  using Dev = RaltaDor.IceNet.Domain.Development.Service;
  using Db = RaltaDor.IceNet.Core.Database;

  public partial class StudioServiceWebService {

    public enum MethodParametersType {
      Request,
      Response,
    }

    internal static partial class Convert {

      #region User-defined converters
        
        /// <summary>
        /// Array converters in this region never return null: a null input becomes a new empty
        /// array, so after conversion an absent list cannot be told apart from an empty one.
        /// Elements keep their order and count, and each one goes through the single-item
        /// converter.
        /// </summary>
        public static Dev.RelTypeDetails[] ToCore_Array_RelTypeDetails(Service.RelTypeDetails[] input) {
          if (input == null) {
            return new Dev.RelTypeDetails[0];
          }
          List<Dev.RelTypeDetails> l_output = new List<Dev.RelTypeDetails>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToCore_RelTypeDetails(input[i]));
          }
          return l_output.ToArray();
        }
      
        /// <summary>
        /// The same null rule holds outbound. A null core array is sent as an empty array, which
        /// XmlSerializer writes as an empty element instead of leaving it out.
        /// </summary>
        public static Service.RelTypeDetails[] ToWS_Array_RelTypeDetails(Dev.RelTypeDetails[] input) {
          if (input == null) {
            return new Service.RelTypeDetails[0];
          }
          List<Service.RelTypeDetails> l_output = new List<Service.RelTypeDetails>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToWS_RelTypeDetails(input[i]));
          }
          return l_output.ToArray();
        }
        
        /// <summary>
        /// This reads input's fields directly. A null record, including a null element of an array
        /// being converted, throws NullReferenceException.
        /// </summary>
        public static Dev.RelTypeInfo ToCore_RelTypeInfo(Service.RelTypeInfo input) {
          return new Dev.RelTypeInfo { 
            Id = ToCore_String(input.Id), 
            Name = ToCore_String(input.Name), 
            DisplayName = ToCore_String(input.DisplayName), 
            Description = ToCore_String(input.Description), 
            PackageId = ToCore_String(input.PackageId), 
            RoleDescrFrom = ToCore_String(input.RoleDescrFrom), 
            RoleDescrTo = ToCore_String(input.RoleDescrTo), 
            CardinalityFrom = ToCore_Cardinality(input.CardinalityFrom), 
            CardinalityTo = ToCore_Cardinality(input.CardinalityTo), 
            IsOrderedFrom = ToCore_Boolean(input.IsOrderedFrom), 
            IsOrderedTo = ToCore_Boolean(input.IsOrderedTo), 
            ObjTypesFrom = ToCore_Array_ObjTypeInfo(input.ObjTypesFrom), 
            ObjTypesTo = ToCore_Array_ObjTypeInfo(input.ObjTypesTo)};
        }
        
        /// <summary>
        /// This must set the same fields as ToCore_RelTypeInfo. A field added to the record but
        /// left out here goes out at its default.
        /// </summary>
        public static Service.RelTypeInfo ToWS_RelTypeInfo(Dev.RelTypeInfo input) {
          Service.RelTypeInfo converted = new Service.RelTypeInfo();      
          converted.Id = ToWS_String(input.Id);
          converted.Name = ToWS_String(input.Name);
          converted.DisplayName = ToWS_String(input.DisplayName);
          converted.Description = ToWS_String(input.Description);
          converted.PackageId = ToWS_String(input.PackageId);
          converted.RoleDescrFrom = ToWS_String(input.RoleDescrFrom);
          converted.RoleDescrTo = ToWS_String(input.RoleDescrTo);
          converted.CardinalityFrom = ToWS_Cardinality(input.CardinalityFrom);
          converted.CardinalityTo = ToWS_Cardinality(input.CardinalityTo);
          converted.IsOrderedFrom = ToWS_Boolean(input.IsOrderedFrom);
          converted.IsOrderedTo = ToWS_Boolean(input.IsOrderedTo);
          converted.ObjTypesFrom = ToWS_Array_ObjTypeInfo(input.ObjTypesFrom);
          converted.ObjTypesTo = ToWS_Array_ObjTypeInfo(input.ObjTypesTo);      
          return converted;
        }
        
        public static Dev.RelTypeInfo[] ToCore_Array_RelTypeInfo(Service.RelTypeInfo[] input) {
          if (input == null) {
            return new Dev.RelTypeInfo[0];
          }
          List<Dev.RelTypeInfo> l_output = new List<Dev.RelTypeInfo>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToCore_RelTypeInfo(input[i]));
          }
          return l_output.ToArray();
        }
          
        public static Service.RelTypeInfo[] ToWS_Array_RelTypeInfo(Dev.RelTypeInfo[] input) {
          if (input == null) {
            return new Service.RelTypeInfo[0];
          }
          List<Service.RelTypeInfo> l_output = new List<Service.RelTypeInfo>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToWS_RelTypeInfo(input[i]));
          }
          return l_output.ToArray();
        }
        
        public static Dev.ReportParam ToCore_ReportParam(Service.ReportParam input) {
          return new Dev.ReportParam { 
            Name = ToCore_String(input.Name), 
            Value = ToCore_String(input.Value)};
        }
        
        public static Service.ReportParam ToWS_ReportParam(Dev.ReportParam input) {
          Service.ReportParam converted = new Service.ReportParam();      
          converted.Name = ToWS_String(input.Name);
          converted.Value = ToWS_String(input.Value);      
          return converted;
        }
        
        public static Dev.ReportParam[] ToCore_Array_ReportParam(Service.ReportParam[] input) {
          if (input == null) {
            return new Dev.ReportParam[0];
          }
          List<Dev.ReportParam> l_output = new List<Dev.ReportParam>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToCore_ReportParam(input[i]));
          }
          return l_output.ToArray();
        }
          
        public static Service.ReportParam[] ToWS_Array_ReportParam(Dev.ReportParam[] input) {
          if (input == null) {
            return new Service.ReportParam[0];
          }
          List<Service.ReportParam> l_output = new List<Service.ReportParam>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToWS_ReportParam(input[i]));
          }
          return l_output.ToArray();
        }
        
        /// <summary>
        /// This maps by member name, not by numeric value. An integer cast to the enum that names
        /// no member, such as (Service.RepositoryMode)2 when only Design = 0 and Runtime = 1 exist,
        /// reaches default and throws ArgumentException with parameter name "input".
        /// </summary>
        public static Db.RepositoryMode ToCore_RepositoryMode(Service.RepositoryMode input) {
          switch (input) {
            case Service.RepositoryMode.Design: return Db.RepositoryMode.Design;
            case Service.RepositoryMode.Runtime: return Db.RepositoryMode.Runtime;
            default: throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// This reverse switch must list the same members. A core member missing here throws only
        /// when that value is actually sent.
        /// </summary>
        public static Service.RepositoryMode ToWS_RepositoryMode(Db.RepositoryMode input) {
          switch (input) {
            case Db.RepositoryMode.Design: return Service.RepositoryMode.Design;
            case Db.RepositoryMode.Runtime: return Service.RepositoryMode.Runtime;
            default: throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Identity: this returns the same reference and leaves null as null, unlike the array
        /// converters, which replace a null array with an empty one.
        /// </summary>
#if WS_REPEAT // repeat of ToCore_String and ToWS_String in StudioServiceWebService.ConvertersContentVersionToObjTypeDetails.cs (the ones built)
        public static string ToCore_String(string input) {
          return input;
        }

        public static string ToWS_String(string input) {
          return input;
        }        
#endif
        
        /// <summary>
        /// A non-null array comes back as the same instance, not a copy, so writes by the core side
        /// show in the transport array. Null elements pass through unchanged.
        /// </summary>
        public static string[] ToCore_Array_String(string[] input) {
          if (input == null) {
            return new string[0];
          }
          return input;
        }

        public static string[] ToWS_Array_String(string[] input) {
          if (input == null) {
            return new string[0];
          }
          return input;
        }
        
        /// <summary>
        /// There are four members, 0 to 3. (Service.SyncMode)4 or any other unlisted value throws
        /// ArgumentException.
        /// </summary>
        public static Dev.SyncMode ToCore_SyncMode(Service.SyncMode input) {
          switch (input) {
            case Service.SyncMode.AddNothing: return Dev.SyncMode.AddNothing;
            case Service.SyncMode.Complete: return Dev.SyncMode.Complete;
            case Service.SyncMode.AddToComplete: return Dev.SyncMode.AddToComplete;
            case Service.SyncMode.Complex: return Dev.SyncMode.Complex;
            default: throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// Keep this in step with ToCore_SyncMode so both directions accept the same four members.
        /// </summary>
        public static Service.SyncMode ToWS_SyncMode(Dev.SyncMode input) {
          switch (input) {
            case Dev.SyncMode.AddNothing: return Service.SyncMode.AddNothing;
            case Dev.SyncMode.Complete: return Service.SyncMode.Complete;
            case Dev.SyncMode.AddToComplete: return Service.SyncMode.AddToComplete;
            case Dev.SyncMode.Complex: return Service.SyncMode.Complex;
            default: throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        /// <summary>
        /// A row holds only its attribute values. A null row throws NullReferenceException when
        /// AttrValues is read.
        /// </summary>
        public static Dev.TableAttrValueRowInfo ToCore_TableAttrValueRowInfo(Service.TableAttrValueRowInfo input) {
          return new Dev.TableAttrValueRowInfo { 
            AttrValues = ToCore_Array_AttrValueInfo(input.AttrValues)};
        }
        
        public static Service.TableAttrValueRowInfo ToWS_TableAttrValueRowInfo(Dev.TableAttrValueRowInfo input) {
          Service.TableAttrValueRowInfo converted = new Service.TableAttrValueRowInfo();      
          converted.AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues);      
          return converted;
        }
        
        public static Dev.TableAttrValueRowInfo[] ToCore_Array_TableAttrValueRowInfo(Service.TableAttrValueRowInfo[] input) {
          if (input == null) {
            return new Dev.TableAttrValueRowInfo[0];
          }
          List<Dev.TableAttrValueRowInfo> l_output = new List<Dev.TableAttrValueRowInfo>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToCore_TableAttrValueRowInfo(input[i]));
          }
          return l_output.ToArray();
        }
          
        public static Service.TableAttrValueRowInfo[] ToWS_Array_TableAttrValueRowInfo(Dev.TableAttrValueRowInfo[] input) {
          if (input == null) {
            return new Service.TableAttrValueRowInfo[0];
          }
          List<Service.TableAttrValueRowInfo> l_output = new List<Service.TableAttrValueRowInfo>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToWS_TableAttrValueRowInfo(input[i]));
          }
          return l_output.ToArray();
        }
        
        /// <summary>
        /// VaultType goes through its own switch, so one unlisted vault type fails the whole record
        /// with ArgumentException.
        /// </summary>
        public static Dev.VaultInfo ToCore_VaultInfo(Service.VaultInfo input) {
          return new Dev.VaultInfo { 
            Id = ToCore_String(input.Id), 
            Name = ToCore_String(input.Name), 
            DisplayName = ToCore_String(input.DisplayName), 
            Description = ToCore_String(input.Description), 
            VaultType = ToCore_VaultType(input.VaultType)};
        }
        
        public static Service.VaultInfo ToWS_VaultInfo(Dev.VaultInfo input) {
          Service.VaultInfo converted = new Service.VaultInfo();      
          converted.Id = ToWS_String(input.Id);
          converted.Name = ToWS_String(input.Name);
          converted.DisplayName = ToWS_String(input.DisplayName);
          converted.Description = ToWS_String(input.Description);
          converted.VaultType = ToWS_VaultType(input.VaultType);      
          return converted;
        }
        
        public static Dev.VaultInfo[] ToCore_Array_VaultInfo(Service.VaultInfo[] input) {
          if (input == null) {
            return new Dev.VaultInfo[0];
          }
          List<Dev.VaultInfo> l_output = new List<Dev.VaultInfo>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToCore_VaultInfo(input[i]));
          }
          return l_output.ToArray();
        }
          
        public static Service.VaultInfo[] ToWS_Array_VaultInfo(Dev.VaultInfo[] input) {
          if (input == null) {
            return new Service.VaultInfo[0];
          }
          List<Service.VaultInfo> l_output = new List<Service.VaultInfo>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToWS_VaultInfo(input[i]));
          }
          return l_output.ToArray();
        }
        
        /// <summary>
        /// VaultParameter maps to the Db type, as RepositoryMode does. The other records in this
        /// region map to Dev types.
        /// </summary>
        public static Db.VaultParameter ToCore_VaultParameter(Service.VaultParameter input) {
          return new Db.VaultParameter { 
            Name = ToCore_String(input.Name), 
            Value = ToCore_String(input.Value)};
        }
        
        public static Service.VaultParameter ToWS_VaultParameter(Db.VaultParameter input) {
          Service.VaultParameter converted = new Service.VaultParameter();      
          converted.Name = ToWS_String(input.Name);
          converted.Value = ToWS_String(input.Value);      
          return converted;
        }
        
        public static Db.VaultParameter[] ToCore_Array_VaultParameter(Service.VaultParameter[] input) {
          if (input == null) {
            return new Db.VaultParameter[0];
          }
          List<Db.VaultParameter> l_output = new List<Db.VaultParameter>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToCore_VaultParameter(input[i]));
          }
          return l_output.ToArray();
        }
          
        public static Service.VaultParameter[] ToWS_Array_VaultParameter(Db.VaultParameter[] input) {
          if (input == null) {
            return new Service.VaultParameter[0];
          }
          List<Service.VaultParameter> l_output = new List<Service.VaultParameter>();
          for (int i = 0; i < input.Length; i++) {
            l_output.Add(ToWS_VaultParameter(input[i]));
          }
          return l_output.ToArray();
        }
        
        public static Dev.VaultProtocolInfo ToCore_VaultProtocolInfo(Service.VaultProtocolInfo input) {
          return new Dev.VaultProtocolInfo { 
            PartSizeMin = ToCore_Int64(input.PartSizeMin), 
            PartSizeMax = ToCore_Int64(input.PartSizeMax), 
            IsHttpVault = ToCore_Boolean(input.IsHttpVault), 
            HttpInterfaceType = ToCore_String(input.HttpInterfaceType)};
        }
        
        public static Service.VaultProtocolInfo ToWS_VaultProtocolInfo(Dev.VaultProtocolInfo input) {
          Service.VaultProtocolInfo converted = new Service.VaultProtocolInfo();      
          converted.PartSizeMin = ToWS_Int64(input.PartSizeMin);
          converted.PartSizeMax = ToWS_Int64(input.PartSizeMax);
          converted.IsHttpVault = ToWS_Boolean(input.IsHttpVault);
          converted.HttpInterfaceType = ToWS_String(input.HttpInterfaceType);      
          return converted;
        }
        
        /// <summary>
        /// There are three members, 0 to 2, so (Service.VaultType)3 throws ArgumentException. A
        /// vault type added to Service.VaultType also needs a case here and in ToWS_VaultType.
        /// </summary>
        public static Dev.VaultType ToCore_VaultType(Service.VaultType input) {
          switch (input) {
            case Service.VaultType.DatabaseVault: return Dev.VaultType.DatabaseVault;
            case Service.VaultType.FileVault: return Dev.VaultType.FileVault;
            case Service.VaultType.CryptoVault: return Dev.VaultType.CryptoVault;
            default: throw new ArgumentException("Unexpected value!", "input");
          }
        }
        
        public static Service.VaultType ToWS_VaultType(Dev.VaultType input) {
          switch (input) {
            case Dev.VaultType.DatabaseVault: return Service.VaultType.DatabaseVault;
            case Dev.VaultType.FileVault: return Service.VaultType.FileVault;
            case Dev.VaultType.CryptoVault: return Service.VaultType.CryptoVault;
            default: throw new ArgumentException("Unexpected value!", "input");
          }
        }
        #endregion
    }
  }  
}
