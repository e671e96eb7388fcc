/*
 * Passes object-type and package requests from the admin tool's interface types to a StudioService
 * and back. Each public method follows the same sequence: log the method name and request
 * arguments, obtain a StudioService from ServiceFactory, attach this client's
 * RequestInfrastructureProvider handler, convert each argument with a Convert.ToCore_ helper, call
 * the service method of the same name, and convert any out value back with a Convert.ToInterface_
 * helper. Any exception raised in that sequence is logged and returned as a failed ServiceResult
 * instead of being rethrown. Only a passed call logs its response values, and out parameters keep
 * their preset defaults when a call fails.
 */
using System;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;



namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient: RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
    {
		
        #region Methods

        #region ObjTypeGetExtended
		
        /// <summary>
        /// Reads the extended flag of the object type with the given id and returns it through the
        /// out parameter; the returned ServiceResult, not an exception, tells the caller whether
        /// the read succeeded.
        /// </summary>
        public ServiceResult ObjTypeGetExtended(string id, out bool extended)
        {
            // Logging starts before the try block, so the header and request line are written even
            // when service creation or the call itself later fails.
            LogMethodHeader("ObjTypeGetExtended");
            // Arguments are logged as name/value pairs in bracketed text; a null id concatenates
            // as an empty string, so null and "" both appear as "[]".
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]"});
            ServiceResult result = null;
            // The out parameter must be set on every path, including the early return in the catch
            // block, so it starts as false and stays false when the call fails.
            extended = default(bool);
	
            try
            {
                // A service is obtained on every call rather than kept in a field, and this
                // client's RequestInfrastructureProvider handler is attached to it before use.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                System.Boolean coreExtended = default(System.Boolean);
                
                // The service writes into a local core-typed variable, which is converted
                // afterwards, so the caller's out value only changes once the call and the
                // conversion have both returned.
                service.ObjTypeGetExtended(coreId, out coreExtended);
                

                // If the service call throws, this line is skipped and extended keeps the false
                // set above.
                extended = Convert.ToInterface_Boolean(coreExtended);
            }
            catch (Exception exc)
            {
                LogException("ObjTypeGetExtended", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                // Returning here skips the passed result and the response log, so a failed call
                // logs the exception and the failed result but no response values.
                return result;
            }

            // Reached only when nothing in the try block threw.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response line follows the result line; bool.ToString gives "True" or "False", so
            // a set flag logs as "[True]".
            LogMethodParams(MethodParametersType.Response, new [] {"extended", "[" + extended.ToString() + "]"});
            return result;
        }
        #endregion
        
        #region ObjTypeGetInfo
		
        /// <summary>
        /// Fetches the object type with the given id and converts it to the interface ObjTypeInfo;
        /// objTypeInfo stays null when the call fails.
        /// </summary>
        public ServiceResult ObjTypeGetInfo(string id, out ObjTypeInfo objTypeInfo)
        {
            LogMethodHeader("ObjTypeGetInfo");
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]"});
            ServiceResult result = null;
            objTypeInfo = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                // Starts as the default of the core type so that the out argument is definitely
                // assigned before the service call.
                Development.Service.ObjTypeInfo coreObjTypeInfo = default(Development.Service.ObjTypeInfo);
                
                service.ObjTypeGetInfo(coreId, out coreObjTypeInfo);
                

                // Whatever the service returned, including null, is passed to the converter; the
                // response log below handles a null result.
                objTypeInfo = Convert.ToInterface_ObjTypeInfo(coreObjTypeInfo);
            }
            catch (Exception exc)
            {
                LogException("ObjTypeGetInfo", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the presence of the object is logged, never its fields: a value logs as
            // "<ObjTypeInfo>" and a null as "<ObjTypeInfo, null>".
            LogMethodParams(MethodParametersType.Response, new [] {"objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">"});
            return result;
        }
        #endregion
        
        #region ObjTypeGetInfoByName
		
        /// <summary>
        /// Does the same as ObjTypeGetInfo but looks the type up by name, calling the service's
        /// by-name method; the logging and failure handling are identical.
        /// </summary>
        public ServiceResult ObjTypeGetInfoByName(string name, out ObjTypeInfo objTypeInfo)
        {
            LogMethodHeader("ObjTypeGetInfoByName");
            // The request is logged under the key "name", matching this method's parameter, so log
            // entries show which lookup was used.
            LogMethodParams(MethodParametersType.Request, new [] {"name", "[" + name + "]"});
            ServiceResult result = null;
            objTypeInfo = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreName  = Convert.ToCore_String(name);
                Development.Service.ObjTypeInfo coreObjTypeInfo = default(Development.Service.ObjTypeInfo);
                
                service.ObjTypeGetInfoByName(coreName, out coreObjTypeInfo);
                

                // Uses the same ObjTypeInfo converter as the lookup by id, so both lookups produce
                // the same interface type.
                objTypeInfo = Convert.ToInterface_ObjTypeInfo(coreObjTypeInfo);
            }
            catch (Exception exc)
            {
                LogException("ObjTypeGetInfoByName", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, new [] {"objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">"});
            return result;
        }
        #endregion
        
        #region ObjTypeGetRoles
		
        /// <summary>
        /// Lists relation types for an object type, filtered by relation direction and by whether
        /// inherited entries are included, and returns them as an interface array.
        /// </summary>
        public ServiceResult ObjTypeGetRoles(string id, RelDirection relDirection, bool inherited, out RelTypeInfo[] relTypeList)
        {
            LogMethodHeader("ObjTypeGetRoles");
            // Enum and bool arguments are logged via ToString, so an enum logs as its member name
            // and the flag as "[True]" or "[False]" next to the bracketed id.
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "relDirection", "[" + relDirection.ToString() + "]", "inherited", "[" + inherited.ToString() + "]"});
            ServiceResult result = null;
            relTypeList = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                // The direction enum is mapped to the core enum by its own converter; an exception
                // thrown here is caught below like any service error.
                Development.Service.RelDirection coreRelDirection = Convert.ToCore_RelDirection(relDirection);
                System.Boolean coreInherited  = Convert.ToCore_Boolean(inherited);
                // Starts as null so that relTypeList remains null if the service throws before
                // assigning it.
                Development.Service.RelTypeInfo[] coreRelTypeList = null;
                
                service.ObjTypeGetRoles(coreId, coreRelDirection, coreInherited, out coreRelTypeList);
                

                // The converted array replaces the null preset only after the service call
                // returned.
                relTypeList = Convert.ToInterface_Array_RelTypeInfo(coreRelTypeList);
            }
            catch (Exception exc)
            {
                LogException("ObjTypeGetRoles", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Arrays are logged by length only; three entries log as "<Array, Length=3>" and a
            // null array as "<Array, null>".
            LogMethodParams(MethodParametersType.Response, new [] {"relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">"});
            return result;
        }
        #endregion
        
        #region ObjTypeMoveAttrDef
		
        /// <summary>
        /// Asks the service to move the attribute definition with attrDefId to the object type
        /// targetObjTypeId; there is no out value, so success is reported only through
        /// ServiceResult.
        /// </summary>
        public ServiceResult ObjTypeMoveAttrDef(string attrDefId, string targetObjTypeId)
        {
            LogMethodHeader("ObjTypeMoveAttrDef");
            LogMethodParams(MethodParametersType.Request, new [] {"attrDefId", "[" + attrDefId + "]", "targetObjTypeId", "[" + targetObjTypeId + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreAttrDefId  = Convert.ToCore_String(attrDefId);
                System.String coreTargetObjTypeId  = Convert.ToCore_String(targetObjTypeId);
                
                // Arguments are passed in the order attribute definition first, target object type
                // second, matching this method's own parameter order.
                service.ObjTypeMoveAttrDef(coreAttrDefId, coreTargetObjTypeId);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeMoveAttrDef", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Methods without out values still write a response log line, with an empty name/value
            // array, so every passed call leaves the same two-step trace.
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region ObjTypeMoveTo
		
        /// <summary>
        /// Asks the service to move the object type with the given id into the package packageId,
        /// returning only a ServiceResult.
        /// </summary>
        public ServiceResult ObjTypeMoveTo(string id, string packageId)
        {
            LogMethodHeader("ObjTypeMoveTo");
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "packageId", "[" + packageId + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                System.String corePackageId  = Convert.ToCore_String(packageId);
                
                // Both ids are converted separately before the call, so a conversion failure in
                // either one prevents the service call from being made.
                service.ObjTypeMoveTo(coreId, corePackageId);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeMoveTo", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region ObjTypeRemoveAttrDef
		
        /// <summary>
        /// Asks the service to remove the attribute definition attrDefId from the object type id;
        /// the object type id comes first in both this method and the service call.
        /// </summary>
        public ServiceResult ObjTypeRemoveAttrDef(string id, string attrDefId)
        {
            LogMethodHeader("ObjTypeRemoveAttrDef");
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                System.String coreAttrDefId  = Convert.ToCore_String(attrDefId);
                
                // Failure of the removal, whatever its cause, surfaces as a failed ServiceResult
                // through the catch block below.
                service.ObjTypeRemoveAttrDef(coreId, coreAttrDefId);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeRemoveAttrDef", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region ObjTypeRemoveSupertype
		
        /// <summary>
        /// Asks the service to remove supertypeId from the supertypes of the object type id,
        /// returning only a ServiceResult.
        /// </summary>
        public ServiceResult ObjTypeRemoveSupertype(string id, string supertypeId)
        {
            LogMethodHeader("ObjTypeRemoveSupertype");
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "supertypeId", "[" + supertypeId + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                System.String coreSupertypeId  = Convert.ToCore_String(supertypeId);
                
                // The object type id is passed first and the supertype id second, the same order
                // as this method's parameters.
                service.ObjTypeRemoveSupertype(coreId, coreSupertypeId);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeRemoveSupertype", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region ObjTypeSetAttrDefIndices
		
        /// <summary>
        /// Sends an array of attribute definition ids for the object type id to the service; the
        /// array order is passed through as given.
        /// </summary>
        public ServiceResult ObjTypeSetAttrDefIndices(string id, string[] attrDefIds)
        {
            LogMethodHeader("ObjTypeSetAttrDefIndices");
            // The id array is logged by length only, so the individual ids never appear in the
            // log; a null array logs as "<Array, null>".
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length.ToString()) + ">"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                // The whole array is converted by one array converter before the call, rather than
                // element by element here.
                System.String[] coreAttrDefIds  = Convert.ToCore_Array_String(attrDefIds);
                
                service.ObjTypeSetAttrDefIndices(coreId, coreAttrDefIds);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeSetAttrDefIndices", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region ObjTypeSetExtended
		
        /// <summary>
        /// Sets the extended flag of the object type id to the given value, the write counterpart
        /// of ObjTypeGetExtended.
        /// </summary>
        public ServiceResult ObjTypeSetExtended(string id, bool extended)
        {
            LogMethodHeader("ObjTypeSetExtended");
            // Both the id and the flag value are logged before the call, so the requested value is
            // recorded even if the call then fails.
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "extended", "[" + extended.ToString() + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                System.Boolean coreExtended  = Convert.ToCore_Boolean(extended);
                
                service.ObjTypeSetExtended(coreId, coreExtended);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeSetExtended", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region ObjTypeUpdate
		
        /// <summary>
        /// Sends a complete ObjTypeInfo to the service; the whole object is converted to the core
        /// type and passed in a single call.
        /// </summary>
        public ServiceResult ObjTypeUpdate(ObjTypeInfo objTypeInfo)
        {
            LogMethodHeader("ObjTypeUpdate");
            // As with the read methods, only whether the object is null is logged, not its
            // contents.
            LogMethodParams(MethodParametersType.Request, new [] {"objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                // A failure while converting the object is caught below and reported as a failed
                // result before any service call is made.
                Development.Service.ObjTypeInfo coreObjTypeInfo = Convert.ToCore_ObjTypeInfo(objTypeInfo);
                
                service.ObjTypeUpdate(coreObjTypeInfo);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeUpdate", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region ObjTypeUpdateAttrDef
		
        /// <summary>
        /// Sends new name, display name, description and storage type values for the attribute
        /// definition attrDefId of object type id in one service call.
        /// </summary>
        public ServiceResult ObjTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, AttrStorageType attrDefStorageType)
        {
            LogMethodHeader("ObjTypeUpdateAttrDef");
            // All six arguments are logged before the call; any null string among them shows as
            // "[]".
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                System.String coreAttrDefId  = Convert.ToCore_String(attrDefId);
                System.String coreAttrDefName  = Convert.ToCore_String(attrDefName);
                System.String coreAttrDefDisplayName  = Convert.ToCore_String(attrDefDisplayName);
                System.String coreAttrDefDescription  = Convert.ToCore_String(attrDefDescription);
                // The storage type is the only non-string argument and is mapped by its own enum
                // converter.
                Development.Service.AttrStorageType coreAttrDefStorageType = Convert.ToCore_AttrStorageType(attrDefStorageType);
                
                // Arguments are passed positionally in the same order as this method's parameters,
                // so reordering either side would silently swap values of the same string type.
                service.ObjTypeUpdateAttrDef(coreId, coreAttrDefId, coreAttrDefName, coreAttrDefDisplayName, coreAttrDefDescription, coreAttrDefStorageType);
                
            }
            catch (Exception exc)
            {
                LogException("ObjTypeUpdateAttrDef", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region PackageAddDependency
		
        /// <summary>
        /// Asks the service to record a dependency of the package id on the package toPackageId,
        /// returning only a ServiceResult.
        /// </summary>
        public ServiceResult PackageAddDependency(string id, string toPackageId)
        {
            LogMethodHeader("PackageAddDependency");
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]", "toPackageId", "[" + toPackageId + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                System.String coreToPackageId  = Convert.ToCore_String(toPackageId);
                
                // The dependent package id is passed first and the target package second.
                service.PackageAddDependency(coreId, coreToPackageId);
                
            }
            catch (Exception exc)
            {
                LogException("PackageAddDependency", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region PackageCreate
		
        /// <summary>
        /// Asks the service to create a package from a name, display name, description and version
        /// and returns the new package id, the only method here that calls the required-parameter
        /// checks.
        /// </summary>
        public ServiceResult PackageCreate(string name, string displayName, string description, string version, out string id)
        {
            LogMethodHeader("PackageCreate");
            LogMethodParams(MethodParametersType.Request, new [] {"name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "version", "[" + version + "]"});
            ServiceResult result = null;
            // The new id starts as null and is set only at the end of the try block, so any
            // failure leaves the caller with null.
            id = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				
                // Each check runs just before its own conversion and is labelled with a name such
                // as "packageName" rather than the C# parameter name; anything it throws is caught
                // below.
                CheckRequiredInputParameter("packageName", name, false);
                System.String coreName  = Convert.ToCore_String(name);
                CheckRequiredInputParameter("packageDisplayName", displayName, false);
                System.String coreDisplayName  = Convert.ToCore_String(displayName);
                // The description check passes true as its third argument, unlike the name,
                // display name and version checks, which pass false.
                CheckRequiredInputParameter("packageDescr", description, true);
                System.String coreDescription  = Convert.ToCore_String(description);
                CheckRequiredInputParameter("packageVersion", version, false);
                System.String coreVersion  = Convert.ToCore_String(version);
                // Initialised to null so that the output check below sees null if the service
                // returns without assigning it.
                System.String coreId = null;
                
                service.PackageCreate(coreName, coreDisplayName, coreDescription, coreVersion, out coreId);
                
                // The output is checked before it is assigned to id, so if this check throws, the
                // caller's id stays null even though the package call itself had returned.
                CheckRequiredOutputParameter("packageId", coreId, false);
                id = Convert.ToInterface_String(coreId);
            }
            catch (Exception exc)
            {
                LogException("PackageCreate", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response logs the new id in brackets, in the same format used for request
            // strings.
            LogMethodParams(MethodParametersType.Response, new [] {"id", "[" + id + "]"});
            return result;
        }
        #endregion
        
        #region PackageDestroy
		
        /// <summary>
        /// Asks the service to destroy the package with the given id; the outcome reaches the
        /// caller only through ServiceResult.
        /// </summary>
        public ServiceResult PackageDestroy(string id)
        {
            LogMethodHeader("PackageDestroy");
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]"});
            ServiceResult result = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                
                // A failure here goes through the same catch path as every other method, so the
                // caller cannot tell from the exception type alone why the destroy failed, only
                // from the failed result built from it.
                service.PackageDestroy(coreId);
                
            }
            catch (Exception exc)
            {
                LogException("PackageDestroy", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
        #endregion
        
        #region PackageExportXml
		
        /// <summary>
        /// Gets the package with the given id as XML content in a byte array from the service and
        /// returns it through xmlContent.
        /// </summary>
        public ServiceResult PackageExportXml(string id, out byte[] xmlContent)
        {
            LogMethodHeader("PackageExportXml");
            LogMethodParams(MethodParametersType.Request, new [] {"id", "[" + id + "]"});
            ServiceResult result = null;
            xmlContent = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String coreId  = Convert.ToCore_String(id);
                // Starts as null so that xmlContent remains null when the export throws.
                System.Byte[] coreXmlContent = null;
                
                service.PackageExportXml(coreId, out coreXmlContent);
                

                // The returned bytes are passed through the byte-array converter before being
                // handed to the caller.
                xmlContent = Convert.ToInterface_Array_Byte(coreXmlContent);
            }
            catch (Exception exc)
            {
                LogException("PackageExportXml", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The exported content is logged by length only, for example "<Array, Length=2048>",
            // so the XML itself never enters the log.
            LogMethodParams(MethodParametersType.Response, new [] {"xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">"});
            return result;
        }
        #endregion
        
        #region PackageGetAnnotationObjects
		
        /// <summary>
        /// Lists the annotation objects of the package packageId and returns them as an interface
        /// array through annotations.
        /// </summary>
        public ServiceResult PackageGetAnnotationObjects(string packageId, out AnnotationInfo[] annotations)
        {
            LogMethodHeader("PackageGetAnnotationObjects");
            LogMethodParams(MethodParametersType.Request, new [] {"packageId", "[" + packageId + "]"});
            ServiceResult result = null;
            annotations = null;
	
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider; 
				

                System.String corePackageId  = Convert.ToCore_String(packageId);
                Development.Service.AnnotationInfo[] coreAnnotations = null;
                
                // The service fills a core-typed array, which stays null if the call throws.
                service.PackageGetAnnotationObjects(corePackageId, out coreAnnotations);
                

                // Conversion happens only after a successful call, so annotations is either the
                // converted array or the null preset.
                annotations = Convert.ToInterface_Array_AnnotationInfo(coreAnnotations);
            }
            catch (Exception exc)
            {
                LogException("PackageGetAnnotationObjects", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // As with the other array outputs, only the length or "null" is logged, not the
            // annotation entries.
            LogMethodParams(MethodParametersType.Response, new [] {"annotations", "<Array, " + (annotations == null ? "null" : "Length=" + annotations.Length.ToString()) + ">"});
            return result;
        }
        #endregion
        #endregion
    }
}
