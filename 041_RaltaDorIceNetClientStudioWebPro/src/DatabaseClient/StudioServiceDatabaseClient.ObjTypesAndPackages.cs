/*
 * Passes studio operations on object types and packages from the web-proxy interface types to the
 * domain StudioService and back, and reports each outcome as a ServiceResult instead of throwing.
 * Every method runs the same sequence. It logs the method name and request parameters, gets a
 * StudioService from ServiceFactory and attaches this client's RequestInfrastructureProvider
 * handler. It then converts each argument with the Convert helpers, makes one service call and
 * converts any out values back to interface types. An exception raised inside that try block is
 * logged and becomes a failed result, and out parameters keep the null they were given before the
 * try. The passed result and the response parameters are logged only when the call succeeds.
 */
using System;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl
    {
        /// <summary>
        /// Forwards the attribute definition id and the target object type id to
        /// StudioService.ObjTypeMoveAttrDef; the operation returns nothing besides the result, so
        /// callers learn success or failure from the ServiceResult alone.
        /// </summary>
        public Interface.ServiceResult ObjTypeMoveAttrDef(string attrDefId, string targetObjTypeId)
        {
            // Header and request logging run before the try, so an exception from either of them
            // is not caught here and reaches the caller directly.
            LogMethodHeader(nameof(ObjTypeMoveAttrDef));
            // Parameters are logged as alternating name and value entries, with each value in
            // brackets; because interpolating a null string yields an empty one, a null id and an
            // empty id both appear as [] in the log.
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(attrDefId), 
                    $"[{attrDefId}]", 
                    nameof(targetObjTypeId), 
                    $"[{targetObjTypeId}]"
                });
            // Starts null and is assigned on exactly one of the two exit paths below, each of
            // which also logs it before returning.
            Interface.ServiceResult result = null;
            try 
			{
                // The factory is asked for a service on every call, and the handler is attached to
                // that instance before the operation runs, so it is already subscribed if the
                // service raises the event during the call.
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueAttrDefId = Convert.ToCore_String(attrDefId);
                // Both ids go through the same string conversion; if either conversion throws, the
                // service is never called and the catch returns a failed result.
                string valueTargetObjTypeId = Convert.ToCore_String(targetObjTypeId);
                
                // service call
                service.ObjTypeMoveAttrDef(valueAttrDefId, valueTargetObjTypeId);
            }
            catch (Exception exc)
            {
                // Any exception from creating the service, attaching the handler, converting the
                // arguments or the call itself lands here; the early return means the
                // response-parameter entry further down is written only for calls that passed.
                LogException(nameof(ObjTypeMoveAttrDef), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            // Reached only when the whole try block finished without throwing; creating and
            // logging the passed result sit outside the catch, so an exception there would reach
            // the caller instead of becoming a failed result.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logged with no values because this operation returns nothing besides the result; the
            // entry still marks where the response begins in the log.
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Forwards an object type id and a package id to StudioService.ObjTypeMoveTo, using the
        /// same log, convert, call and wrap sequence as ObjTypeMoveAttrDef.
        /// </summary>
        public Interface.ServiceResult ObjTypeMoveTo(string id, string packageId)
        {
            LogMethodHeader(nameof(ObjTypeMoveTo));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]", 
                    nameof(packageId), 
                    $"[{packageId}]"
                });
            // Stays null until one of the two exit paths sets it, so no path returns it
            // unassigned.
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                // The handler is attached again on this method's own service instance; removing
                // this line would leave that instance without the subscription for this call.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                // The arguments are converted in order; if this second conversion throws, the
                // first has already run, but nothing has reached the service.
                string valuePackageId = Convert.ToCore_String(packageId);
                
                // service call
                service.ObjTypeMoveTo(valueId, valuePackageId);
            }
            catch (Exception exc)
            {
                // Uses nameof for the logged method name, so renaming the method keeps the
                // exception log in step with it.
                LogException(nameof(ObjTypeMoveTo), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            // The passed result is built only after the service call returned normally; a failure
            // reported by the service through an exception never gets here.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Forwards an object type id and an attribute definition id to
        /// StudioService.ObjTypeRemoveAttrDef and wraps the outcome in a ServiceResult.
        /// </summary>
        public Interface.ServiceResult ObjTypeRemoveAttrDef(string id, string attrDefId)
        {
            LogMethodHeader(nameof(ObjTypeRemoveAttrDef));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]", 
                    nameof(attrDefId), 
                    $"[{attrDefId}]"
                });
            // Declared outside the try so that both the catch path and the success path can assign
            // and log it.
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                // The attribute definition id is converted after the object type id, matching the
                // order the service call takes them in.
                string valueAttrDefId = Convert.ToCore_String(attrDefId);
                
                // service call
                service.ObjTypeRemoveAttrDef(valueId, valueAttrDefId);
            }
            catch (Exception exc)
            {
                // The exception is logged before the failed result is built, so it is recorded
                // even if building the result fails.
                LogException(nameof(ObjTypeRemoveAttrDef), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Written only on the success path; a failed call's log ends with the failed result
            // instead.
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Forwards an object type id and the id of the supertype to remove to
        /// StudioService.ObjTypeRemoveSupertype and reports the outcome as a ServiceResult.
        /// </summary>
        public Interface.ServiceResult ObjTypeRemoveSupertype(string id, string supertypeId)
        {
            LogMethodHeader(nameof(ObjTypeRemoveSupertype));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]", 
                    nameof(supertypeId), 
                    $"[{supertypeId}]"
                });
            // Null until one of the exit paths sets it; every return below hands back a result
            // that was just logged.
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                // Both ids pass through the string conversion before the call, and any exception
                // there becomes a failed result like an exception from the call itself.
                string valueSupertypeId = Convert.ToCore_String(supertypeId);
                
                // service call
                service.ObjTypeRemoveSupertype(valueId, valueSupertypeId);
            }
            catch (Exception exc)
            {
                // The failed path returns straight away, so it skips the passed-result creation
                // and the response log below.
                LogException(nameof(ObjTypeRemoveSupertype), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            // Only reached when conversion and the service call both completed without throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Forwards an object type id and an ordered array of attribute definition ids to
        /// StudioService.ObjTypeSetAttrDefIndices; the array is passed on as a whole.
        /// </summary>
        public Interface.ServiceResult ObjTypeSetAttrDefIndices(string id, string[] attrDefIds)
        {
            LogMethodHeader(nameof(ObjTypeSetAttrDefIndices));
            // The array's items are never logged, only its length: three ids log as <Array,
            // Length=3>, an empty array as <Array, Length=0>, and a null array as <Array, null>.
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]", 
                    nameof(attrDefIds), 
                    $"<Array, {(attrDefIds == null ? "null" : $"Length={attrDefIds.Length}")}>"
                });
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                // The array is converted in one helper call, and whatever it returns, for null and
                // empty input too, goes straight to the service with no check here.
                string[] valueAttrDefIds = Convert.ToCore_Array_String(attrDefIds);
                
                // service call
                service.ObjTypeSetAttrDefIndices(valueId, valueAttrDefIds);
            }
            catch (Exception exc)
            {
                // Exceptions thrown while converting the array are caught the same way as
                // exceptions from the service call.
                LogException(nameof(ObjTypeSetAttrDefIndices), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response entry has no values because the new order is not returned by the
            // operation.
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Forwards an object type id and a flag to StudioService.ObjTypeSetExtended and wraps the
        /// outcome in a ServiceResult.
        /// </summary>
        public Interface.ServiceResult ObjTypeSetExtended(string id, bool extended)
        {
            LogMethodHeader(nameof(ObjTypeSetExtended));
            // bool.ToString produces True or False, so the flag appears in the log as [True] or
            // [False]; unlike a string, it can never log as an empty [].
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]", 
                    nameof(extended), 
                    $"[{extended.ToString()}]"
                });
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                // The flag passes through a Convert helper too, so every argument takes the same
                // conversion path before reaching the service.
                bool valueExtended = Convert.ToCore_Boolean(extended);
                
                // service call
                service.ObjTypeSetExtended(valueId, valueExtended);
            }
            catch (Exception exc)
            {
                // Failure handling matches the other operations: log, build a failed result, log
                // it, return.
                LogException(nameof(ObjTypeSetExtended), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Converts a whole interface ObjTypeInfo to the domain ObjTypeInfo and passes it to
        /// StudioService.ObjTypeUpdate.
        /// </summary>
        public Interface.ServiceResult ObjTypeUpdate(Interface.ObjTypeInfo objTypeInfo)
        {
            LogMethodHeader(nameof(ObjTypeUpdate));
            // The object's fields are not logged; the entry shows <ObjTypeInfo> for an instance
            // and <ObjTypeInfo, null> when the argument is null.
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(objTypeInfo), 
                    $"<ObjTypeInfo{(objTypeInfo == null ? ", null" : "")}>"
                });
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                // The handler is attached before the conversion below, so it is already in place
                // when the service call runs.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo valueObjTypeInfo = 
                    Convert.ToCore_ObjTypeInfo(objTypeInfo);
                
                // service call
                service.ObjTypeUpdate(valueObjTypeInfo);
            }
            catch (Exception exc)
            {
                // An exception thrown while converting the ObjTypeInfo is caught here as well, so
                // a conversion failure comes back as a failed result.
                LogException(nameof(ObjTypeUpdate), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Forwards an object type id, an attribute definition id, three text fields and a storage
        /// type to StudioService.ObjTypeUpdateAttrDef, converting each argument separately.
        /// </summary>
        public Interface.ServiceResult ObjTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, Interface.AttrStorageType attrDefStorageType)
        {
            LogMethodHeader(nameof(ObjTypeUpdateAttrDef));
            // All six arguments are logged as name and value pairs; the enum is logged by its
            // ToString name in brackets.
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]", 
                    nameof(attrDefId), 
                    $"[{attrDefId}]", 
                    nameof(attrDefName), 
                    $"[{attrDefName}]", 
                    nameof(attrDefDisplayName), 
                    $"[{attrDefDisplayName}]", 
                    nameof(attrDefDescription), 
                    $"[{attrDefDescription}]", 
                    nameof(attrDefStorageType), 
                    $"[{attrDefStorageType.ToString()}]"
                });
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                // The arguments are converted in the order the service call takes them, and the
                // first conversion that throws stops the rest.
                string valueAttrDefId = Convert.ToCore_String(attrDefId);
                string valueAttrDefName = Convert.ToCore_String(attrDefName);
                string valueAttrDefDisplayName = Convert.ToCore_String(attrDefDisplayName);
                string valueAttrDefDescription = Convert.ToCore_String(attrDefDescription);
                // The interface and the domain each declare an AttrStorageType, so the value is
                // mapped across with its own helper before the call.
                RaltaDor.IceNet.Domain.Development.Service.AttrStorageType valueAttrDefStorageType = 
                    Convert.ToCore_AttrStorageType(attrDefStorageType);
                
                // service call
                service.ObjTypeUpdateAttrDef(valueId, valueAttrDefId, valueAttrDefName, valueAttrDefDisplayName, valueAttrDefDescription, valueAttrDefStorageType);
            }
            catch (Exception exc)
            {
                // Any conversion or service exception for the six arguments is logged under this
                // method's name and returned as a failed result.
                LogException(nameof(ObjTypeUpdateAttrDef), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Forwards a package id and the id of the package it should depend on to
        /// StudioService.PackageAddDependency and reports the outcome as a ServiceResult.
        /// </summary>
        public Interface.ServiceResult PackageAddDependency(string id, string toPackageId)
        {
            LogMethodHeader(nameof(PackageAddDependency));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]", 
                    nameof(toPackageId), 
                    $"[{toPackageId}]"
                });
            // Null until one exit path sets it, so every return hands back a result that was just
            // logged.
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                // Both package ids go through the string conversion; a throwing conversion means
                // the dependency call is never made.
                string valueToPackageId = Convert.ToCore_String(toPackageId);
                
                // service call
                service.PackageAddDependency(valueId, valueToPackageId);
            }
            catch (Exception exc)
            {
                // Failures are returned as a result rather than rethrown, matching every other
                // operation here.
                LogException(nameof(PackageAddDependency), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Creates a package from four text fields through StudioService.PackageCreate and returns
        /// the new package's id through the out parameter.
        /// </summary>
        public Interface.ServiceResult PackageCreate(string name, string displayName, string description, string version, out string id)
        {
            LogMethodHeader(nameof(PackageCreate));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(name), 
                    $"[{name}]", 
                    nameof(displayName), 
                    $"[{displayName}]", 
                    nameof(description), 
                    $"[{description}]", 
                    nameof(version), 
                    $"[{version}]"
                });
            Interface.ServiceResult result = null;
            // An out parameter must be assigned on every path, including the early return from the
            // catch, so it is set to null before anything can throw.
            id = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                CheckRequiredInputParameter("packageName", name, false);
                // Each required-input check runs just before its own conversion, so a check that
                // throws stops the method before later arguments are checked and before any
                // service call.
                string valueName = Convert.ToCore_String(name);
                CheckRequiredInputParameter("packageDisplayName", displayName, false);
                string valueDisplayName = Convert.ToCore_String(displayName);
                // The description is checked with true where the other three checks pass false;
                // the labels passed to the checks are package-prefixed names, not the method's
                // parameter names.
                CheckRequiredInputParameter("packageDescr", description, true);
                string valueDescription = Convert.ToCore_String(description);
                CheckRequiredInputParameter("packageVersion", version, false);
                string valueVersion = Convert.ToCore_String(version);
                
                // service call
                string valueId = null;
                // The service sets valueId through its out parameter; it starts null so the later
                // check sees null if nothing else is assigned.
                service.PackageCreate(valueName, valueDisplayName, valueDescription, valueVersion, out valueId);
                // The returned id is checked before it is converted; if the check throws, id is
                // still null because its assignment comes after.
                CheckRequiredOutputParameter("packageId", valueId, false);
                id = Convert.ToInterface_String(valueId);
            }
            catch (Exception exc)
            {
                LogException(nameof(PackageCreate), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Unlike the operations with no return value, this response entry carries the new id,
            // bracketed like the request values.
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(id), 
                    $"[{id}]"
                });
            return result;
        }

        /// <summary>
        /// Forwards one package id to StudioService.PackageDestroy and wraps the outcome in a
        /// ServiceResult.
        /// </summary>
        public Interface.ServiceResult PackageDestroy(string id)
        {
            LogMethodHeader(nameof(PackageDestroy));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]"
                });
            // Null until one exit path sets it, so every return hands back a result that was just
            // logged.
            Interface.ServiceResult result = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                
                // service call
                service.PackageDestroy(valueId);
            }
            catch (Exception exc)
            {
                // A failed destroy is logged and returned as a failed result.
                LogException(nameof(PackageDestroy), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Fetches a package's exported content as bytes from StudioService.PackageExportXml and
        /// passes it back through the out array after conversion.
        /// </summary>
        public Interface.ServiceResult PackageExportXml(string id, out byte[] xmlContent)
        {
            LogMethodHeader(nameof(PackageExportXml));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]"
                });
            Interface.ServiceResult result = null;
            // Set to null first so a failed call returns null content rather than a partial array.
            xmlContent = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                
                // service call
                byte[] valueXmlContent = null;
                // valueXmlContent receives the bytes from the service's out parameter.
                service.PackageExportXml(valueId, out valueXmlContent);
                // This assignment is the last step in the try, so xmlContent stays null whenever
                // the service call or the conversion throws.
                xmlContent = Convert.ToInterface_Array_Byte(valueXmlContent);
            }
            catch (Exception exc)
            {
                LogException(nameof(PackageExportXml), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the byte count is logged, never the content: for example, 2048 bytes log as
            // <Array, Length=2048>.
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(xmlContent), 
                    $"<Array, {(xmlContent == null ? "null" : $"Length={xmlContent.Length}")}>"
                });
            return result;
        }

        /// <summary>
        /// Fetches the annotation objects of one package from
        /// StudioService.PackageGetAnnotationObjects and converts them into interface
        /// AnnotationInfo items.
        /// </summary>
        public Interface.ServiceResult PackageGetAnnotationObjects(string packageId, out Interface.AnnotationInfo[] annotations)
        {
            LogMethodHeader(nameof(PackageGetAnnotationObjects));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(packageId), 
                    $"[{packageId}]"
                });
            Interface.ServiceResult result = null;
            // Null until the conversion succeeds, so a failed result always comes with null
            // annotations.
            annotations = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valuePackageId = Convert.ToCore_String(packageId);
                
                // service call
                RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] valueAnnotations = null;
                service.PackageGetAnnotationObjects(valuePackageId, out valueAnnotations);
                // The domain array is converted as a whole; its result, whatever the helper
                // returns for null input, is what the caller receives.
                annotations = Convert.ToInterface_Array_AnnotationInfo(valueAnnotations);
            }
            catch (Exception exc)
            {
                LogException(nameof(PackageGetAnnotationObjects), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs only the number of annotations returned, or null, not their contents.
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(annotations), 
                    $"<Array, {(annotations == null ? "null" : $"Length={annotations.Length}")}>"
                });
            return result;
        }

        /// <summary>
        /// Fetches the attribute types of one package from StudioService.PackageGetAttrTypes and
        /// converts them to interface AttrTypeInfo items.
        /// </summary>
        public Interface.ServiceResult PackageGetAttrTypes(string id, out Interface.AttrTypeInfo[] attrTypeList)
        {
            LogMethodHeader(nameof(PackageGetAttrTypes));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]"
                });
            Interface.ServiceResult result = null;
            // Set to null before the try so the early return from the catch leaves a defined
            // value.
            attrTypeList = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                
                // service call
                RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] valueAttrTypeList = null;
                service.PackageGetAttrTypes(valueId, out valueAttrTypeList);
                // Domain AttrTypeInfo items become interface AttrTypeInfo items in one helper call
                // after the service returns.
                attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(valueAttrTypeList);
            }
            catch (Exception exc)
            {
                LogException(nameof(PackageGetAttrTypes), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response entry shows the count, for example <Array, Length=5> for five attribute
            // types.
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(attrTypeList), 
                    $"<Array, {(attrTypeList == null ? "null" : $"Length={attrTypeList.Length}")}>"
                });
            return result;
        }

        /// <summary>
        /// Fetches the packages that the given package depends on from
        /// StudioService.PackageGetDependencies and converts them to interface PackageInfo items.
        /// </summary>
        public Interface.ServiceResult PackageGetDependencies(string id, out Interface.PackageInfo[] dependencies)
        {
            LogMethodHeader(nameof(PackageGetDependencies));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]"
                });
            Interface.ServiceResult result = null;
            // Null on entry so a failed call leaves the caller with null dependencies.
            dependencies = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                
                // service call
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] valueDependencies = null;
                service.PackageGetDependencies(valueId, out valueDependencies);
                // Uses the same PackageInfo array conversion as PackageGetDependentPackages; only
                // the service call differs.
                dependencies = Convert.ToInterface_Array_PackageInfo(valueDependencies);
            }
            catch (Exception exc)
            {
                LogException(nameof(PackageGetDependencies), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // A package with no dependencies logs as Length=0 if the service returns an empty
            // array, or as null if it returns null.
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(dependencies), 
                    $"<Array, {(dependencies == null ? "null" : $"Length={dependencies.Length}")}>"
                });
            return result;
        }

        /// <summary>
        /// Fetches the packages that depend on the given package from
        /// StudioService.PackageGetDependentPackages, the reverse direction of
        /// PackageGetDependencies.
        /// </summary>
        public Interface.ServiceResult PackageGetDependentPackages(string id, out Interface.PackageInfo[] dependentPackages)
        {
            LogMethodHeader(nameof(PackageGetDependentPackages));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]"
                });
            Interface.ServiceResult result = null;
            // Null on entry so the catch path returns a defined value.
            dependentPackages = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                
                // service call
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] valueDependentPackages = null;
                service.PackageGetDependentPackages(valueId, out valueDependentPackages);
                // Converted as a whole with the same helper used for dependencies.
                dependentPackages = Convert.ToInterface_Array_PackageInfo(valueDependentPackages);
            }
            catch (Exception exc)
            {
                LogException(nameof(PackageGetDependentPackages), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the number of dependent packages is logged, not their details.
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(dependentPackages), 
                    $"<Array, {(dependentPackages == null ? "null" : $"Length={dependentPackages.Length}")}>"
                });
            return result;
        }

        /// <summary>
        /// Fetches one package's details by id from StudioService.PackageGetInfo and converts them
        /// to an interface PackageInfo.
        /// </summary>
        public Interface.ServiceResult PackageGetInfo(string id, out Interface.PackageInfo packageInfo)
        {
            LogMethodHeader(nameof(PackageGetInfo));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(id), 
                    $"[{id}]"
                });
            Interface.ServiceResult result = null;
            // Null until the conversion below succeeds, so a failed result comes with a null
            // packageInfo.
            packageInfo = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueId = Convert.ToCore_String(id);
                
                // service call
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo valuePackageInfo = default;
                // The local starts at default; the out call overwrites it, so that starting value
                // reaches the converter only as whatever the service assigned.
                service.PackageGetInfo(valueId, out valuePackageInfo);
                packageInfo = Convert.ToInterface_PackageInfo(valuePackageInfo);
            }
            catch (Exception exc)
            {
                LogException(nameof(PackageGetInfo), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The entry shows <PackageInfo> or <PackageInfo, null>, depending on what the
            // conversion returned.
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(packageInfo), 
                    $"<PackageInfo{(packageInfo == null ? ", null" : "")}>"
                });
            return result;
        }

        /// <summary>
        /// Looks up a package by name instead of by id through StudioService.PackageGetInfoByName,
        /// with the same conversion and logging as PackageGetInfo.
        /// </summary>
        public Interface.ServiceResult PackageGetInfoByName(string name, out Interface.PackageInfo packageInfo)
        {
            LogMethodHeader(nameof(PackageGetInfoByName));
            LogMethodParams(MethodParametersType.Request,
                new string[] 
                { 
                    nameof(name), 
                    $"[{name}]"
                });
            Interface.ServiceResult result = null;
            // Null until the conversion below succeeds, so a failed lookup returns a null
            // packageInfo with a failed result.
            packageInfo = null;
            try 
			{
                var service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                // input parameters conversions
                string valueName = Convert.ToCore_String(name);
                
                // service call
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo valuePackageInfo = default;
                // The name is passed on after conversion with no required-input check, unlike the
                // fields in PackageCreate.
                service.PackageGetInfoByName(valueName, out valuePackageInfo);
                packageInfo = Convert.ToInterface_PackageInfo(valuePackageInfo);
            }
            catch (Exception exc)
            {
                // A lookup that throws is reported as a failed result rather than an exception.
                LogException(nameof(PackageGetInfoByName), exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, 
                new string[] 
                {
                    nameof(packageInfo), 
                    $"<PackageInfo{(packageInfo == null ? ", null" : "")}>"
                });
            return result;
        }
    }
}
