/*
 * Exposes the studio service's relationship-type and relationship-attribute-definition operations
 * through the web proxy interface, with one public method per operation. Each method logs its name
 * and request arguments, gets a new domain StudioService from the SDK service factory, and hooks
 * this client's RequestInfrastructureProvider onto that instance. It then converts every argument
 * from interface form to domain form through Convert, calls the matching domain method, and
 * converts any out value back. An exception raised anywhere from the factory call to the final
 * conversion is caught, logged and returned as a failed ServiceResult. On success a passed result
 * is logged along with the response values.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using ServiceFactoryLocator = RaltaDor.IceNet.Sdk.Service.ServiceFactory;

// Disable documentation warnings
#pragma warning disable CS1591

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        #region RelType

        /// <summary>
        /// Points a relationship attribute definition at a different attribute type and returns no
        /// data beyond the pass or fail result.
        /// </summary>
        public Interface.ServiceResult RelAttrDefChangeAttrType(string relAttrDefId, string attrTypeId)
        {
            // The method name is logged first, before the try block, so it appears even when the
            // service call later fails.
            LogMethodHeader(nameof(RelAttrDefChangeAttrType));
            // Each value is wrapped in brackets, so relAttrDefId "a1" logs as "[a1]"; a null and
            // an empty string both log as "[]".
            LogMethodParams(MethodParametersType.Request, nameof(relAttrDefId), $"[{relAttrDefId}]", nameof(attrTypeId), $"[{attrTypeId}]");
            // Assigned on exactly one of two paths: the failed result in the catch block or the
            // passed result after it.
            Interface.ServiceResult result;
            try
            {
                // A new domain service instance is requested for every call; no service object is
                // kept between calls or shared across methods.
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                // The handler is attached before any domain call so the new service can raise its
                // infrastructure request while it does the work.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Argument conversion sits inside the try block, so a conversion failure is
                // reported as a failed result just like a service failure.
                var getstprm_relAttrDefId = Convert.ToCore_String(relAttrDefId);
                var getstprm_attrTypeId = Convert.ToCore_String(attrTypeId);
                // Arguments are passed in the same order the interface method received them.
                service.RelAttrDefChangeAttrType(getstprm_relAttrDefId, getstprm_attrTypeId);
            }
            catch (Exception ex)
            {
                // Any exception type is caught here, whether it comes from the factory, the
                // conversions or the domain call.
                LogException(nameof(RelAttrDefChangeAttrType), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                // Returning early skips the passed result and the response log, so a failed call
                // logs only the exception and the failed result.
                return result;
            }
            // Reached only when the whole try block completed without throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // No response values are logged because this operation has no out parameters.
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Reads whether a relationship attribute definition is indexed and returns that flag
        /// through an out parameter next to the result.
        /// </summary>
        public Interface.ServiceResult RelAttrDefGetIndexed(string id, out bool indexed)
        {
            LogMethodHeader(nameof(RelAttrDefGetIndexed));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]");
            Interface.ServiceResult result;
            // The out parameter must be assigned on every return path, including the catch path,
            // so it starts as false and a caller sees false whenever the result is failed.
            indexed = default;
            // The domain method writes into this separate local, which is converted before it
            // reaches the caller's parameter.
            bool setoutprm_indexed = default(bool);
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                service.RelAttrDefGetIndexed(getstprm_id, out setoutprm_indexed);
                // This is the last statement in the try block, so the caller's flag is set only if
                // the domain call and the conversion both succeed.
                indexed = Convert.ToInterface_Boolean(setoutprm_indexed);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelAttrDefGetIndexed), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The flag logs as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Response, nameof(indexed), $"[{indexed}]");
            return result;
        }

        /// <summary>
        /// Fetches the info record of one relationship attribute definition and returns it as the
        /// interface's RelAttrDefInfo type.
        /// </summary>
        public Interface.ServiceResult RelAttrDefGetInfo(string relAttrDefId, out Interface.RelAttrDefInfo relAttrDefInfo)
        {
            LogMethodHeader(nameof(RelAttrDefGetInfo));
            LogMethodParams(MethodParametersType.Request, nameof(relAttrDefId), $"[{relAttrDefId}]");
            Interface.ServiceResult result;
            // Starts as null so a failed call hands back no info object.
            relAttrDefInfo = default;
            // The domain layer has its own RelAttrDefInfo type with the same name, which is why
            // both types are written with their namespace.
            Domain.Development.Service.RelAttrDefInfo setoutprm_relAttrDefInfo = default;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_relAttrDefId = Convert.ToCore_String(relAttrDefId);
                service.RelAttrDefGetInfo(getstprm_relAttrDefId, out setoutprm_relAttrDefInfo);
                // The domain record is mapped to the interface type here; if this mapping throws,
                // relAttrDefInfo stays null and the call fails.
                relAttrDefInfo = Convert.ToInterface_RelAttrDefInfo(setoutprm_relAttrDefInfo);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelAttrDefGetInfo), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the type name and a null marker are logged, never the record's contents:
            // "<RelAttrDefInfo>" when a value was returned and "<RelAttrDefInfo, null>" when the
            // converted value is null.
            LogMethodParams(MethodParametersType.Response, nameof(relAttrDefInfo), $"<{nameof(RelAttrDefInfo)}" + (relAttrDefInfo == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Sets or clears the indexed flag of a relationship attribute definition; this is the
        /// write counterpart of RelAttrDefGetIndexed.
        /// </summary>
        public Interface.ServiceResult RelAttrDefSetIndexed(string id, bool indexed)
        {
            LogMethodHeader(nameof(RelAttrDefSetIndexed));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]", nameof(indexed), $"[{indexed}]");
            Interface.ServiceResult result;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                // The boolean goes through Convert like the string argument, keeping every
                // argument on the same conversion path.
                var getstprm_indexed = Convert.ToCore_Boolean(indexed);
                service.RelAttrDefSetIndexed(getstprm_id, getstprm_indexed);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelAttrDefSetIndexed), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Adds an object type to a relationship type on the side chosen by direction;
        /// RelTypeRemoveObjType takes the same three arguments to undo it.
        /// </summary>
        public Interface.ServiceResult RelTypeAddObjType(string id, string objTypeId, Interface.Direction direction)
        {
            LogMethodHeader(nameof(RelTypeAddObjType));
            // The direction enum is logged by its member name inside brackets.
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]", nameof(objTypeId), $"[{objTypeId}]", nameof(direction), $"[{direction}]");
            Interface.ServiceResult result;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                var getstprm_objTypeId = Convert.ToCore_String(objTypeId);
                // The interface Direction enum is mapped to the domain's own direction type before
                // the call.
                var getenmprm_direction = Convert.ToCore_Direction(direction);
                service.RelTypeAddObjType(getstprm_id, getstprm_objTypeId, getenmprm_direction);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeAddObjType), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Creates a relationship type from ten descriptive arguments and returns the new type's id
        /// through the out parameter.
        /// </summary>
        public Interface.ServiceResult RelTypeCreate(string name, string displayName, string description, string descriptionFrom, string descriptionTo, Interface.Cardinality cardinalityFrom, Interface.Cardinality cardinalityTo, bool orderedFrom, bool orderedTo, string packageName, out string id)
        {
            LogMethodHeader(nameof(RelTypeCreate));
            // All ten request arguments are logged in declaration order, each as its name followed
            // by its bracketed value.
            LogMethodParams(MethodParametersType.Request, nameof(name), $"[{name}]", nameof(displayName), $"[{displayName}]", nameof(description), $"[{description}]", nameof(descriptionFrom), $"[{descriptionFrom}]", nameof(descriptionTo), $"[{descriptionTo}]", nameof(cardinalityFrom), $"[{cardinalityFrom}]", nameof(cardinalityTo), $"[{cardinalityTo}]", nameof(orderedFrom), $"[{orderedFrom}]", nameof(orderedTo), $"[{orderedTo}]", nameof(packageName), $"[{packageName}]");
            Interface.ServiceResult result;
            // Starts as null so a failed creation returns no id to the caller.
            id = default;
            string setoutprm_id = default(string);
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_name = Convert.ToCore_String(name);
                var getstprm_displayName = Convert.ToCore_String(displayName);
                var getstprm_description = Convert.ToCore_String(description);
                var getstprm_descriptionFrom = Convert.ToCore_String(descriptionFrom);
                var getstprm_descriptionTo = Convert.ToCore_String(descriptionTo);
                // The two cardinalities are converted separately and keep their from/to order
                // through to the domain call.
                var getenmprm_cardinalityFrom = Convert.ToCore_Cardinality(cardinalityFrom);
                var getenmprm_cardinalityTo = Convert.ToCore_Cardinality(cardinalityTo);
                // The two ordering flags are converted in the same from/to order as the
                // cardinalities above.
                var getstprm_orderedFrom = Convert.ToCore_Boolean(orderedFrom);
                var getstprm_orderedTo = Convert.ToCore_Boolean(orderedTo);
                var getstprm_packageName = Convert.ToCore_String(packageName);
                // The domain call receives the converted arguments in the same order as the
                // interface signature; swapping any from/to pair here would silently swap the two
                // sides.
                service.RelTypeCreate(getstprm_name, getstprm_displayName, getstprm_description, getstprm_descriptionFrom, getstprm_descriptionTo, getenmprm_cardinalityFrom, getenmprm_cardinalityTo, getstprm_orderedFrom, getstprm_orderedTo, getstprm_packageName, out setoutprm_id);
                // The id is copied out only after creation succeeded, so a caller never gets an id
                // alongside a failed result.
                id = Convert.ToInterface_String(setoutprm_id);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeCreate), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The new id is logged only on success, for example "[r42]".
            LogMethodParams(MethodParametersType.Response, nameof(id), $"[{id}]");
            return result;
        }

        /// <summary>
        /// Adds an attribute definition to the relationship type given by id and returns the new
        /// definition's id through attrDefId.
        /// </summary>
        public Interface.ServiceResult RelTypeCreateAttrDef(string id, string attrDefName, string attrDefDisplayName, string attrDefDescription, Interface.AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId)
        {
            LogMethodHeader(nameof(RelTypeCreateAttrDef));
            // Logs the six inputs; the storage type enum logs by its member name.
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]", nameof(attrDefName), $"[{attrDefName}]", nameof(attrDefDisplayName), $"[{attrDefDisplayName}]", nameof(attrDefDescription), $"[{attrDefDescription}]", nameof(attrDefStorageType), $"[{attrDefStorageType}]", nameof(attrTypeId), $"[{attrTypeId}]");
            Interface.ServiceResult result;
            // Starts as null so the caller gets no definition id when the call fails.
            attrDefId = default;
            string setoutprm_attrDefId = default(string);
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                var getstprm_attrDefName = Convert.ToCore_String(attrDefName);
                var getstprm_attrDefDisplayName = Convert.ToCore_String(attrDefDisplayName);
                var getstprm_attrDefDescription = Convert.ToCore_String(attrDefDescription);
                // The interface AttrStorageType is mapped to the domain's storage-type enum, just
                // as Direction and Cardinality are elsewhere.
                var getenmprm_attrDefStorageType = Convert.ToCore_AttrStorageType(attrDefStorageType);
                var getstprm_attrTypeId = Convert.ToCore_String(attrTypeId);
                service.RelTypeCreateAttrDef(getstprm_id, getstprm_attrDefName, getstprm_attrDefDisplayName, getstprm_attrDefDescription, getenmprm_attrDefStorageType, getstprm_attrTypeId, out setoutprm_attrDefId);
                // Set only after the domain call returned, so a failure leaves attrDefId null.
                attrDefId = Convert.ToInterface_String(setoutprm_attrDefId);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeCreateAttrDef), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, nameof(attrDefId), $"[{attrDefId}]");
            return result;
        }

        /// <summary>
        /// Destroys the relationship type with the given id and returns only the pass or fail
        /// result.
        /// </summary>
        public Interface.ServiceResult RelTypeDestroy(string id)
        {
            LogMethodHeader(nameof(RelTypeDestroy));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]");
            Interface.ServiceResult result;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                // Any refusal or failure from the domain call, surfaced as an exception, becomes
                // the failed result below.
                service.RelTypeDestroy(getstprm_id);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeDestroy), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Lists the attribute definitions of one relationship type as an array of interface
        /// RelAttrDefInfo records.
        /// </summary>
        public Interface.ServiceResult RelTypeGetAttrDefs(string id, out Interface.RelAttrDefInfo[] attrDefList)
        {
            LogMethodHeader(nameof(RelTypeGetAttrDefs));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]");
            Interface.ServiceResult result;
            // Starts as null, so a failed call returns a null array rather than an empty one.
            attrDefList = default;
            Domain.Development.Service.RelAttrDefInfo[] setoutprm_attrDefList = default;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                service.RelTypeGetAttrDefs(getstprm_id, out setoutprm_attrDefList);
                // The whole array is mapped element type by element type through a single array
                // conversion.
                attrDefList = Convert.ToInterface_Array_RelAttrDefInfo(setoutprm_attrDefList);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeGetAttrDefs), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs only the array's size, for example "<Array, Length=3>" for three definitions,
            // or "<Array, null>" when the converted array is null.
            LogMethodParams(MethodParametersType.Response, nameof(attrDefList), $"<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length) + ">");
            return result;
        }

        /// <summary>
        /// Lists the relationship types that are compatible with a given from object type and to
        /// object type.
        /// </summary>
        public Interface.ServiceResult RelTypeGetCompatibleList(string objTypeFromId, string objTypeToId, out Interface.RelTypeInfo[] relTypeList)
        {
            LogMethodHeader(nameof(RelTypeGetCompatibleList));
            // Both object type ids are logged in from/to order.
            LogMethodParams(MethodParametersType.Request, nameof(objTypeFromId), $"[{objTypeFromId}]", nameof(objTypeToId), $"[{objTypeToId}]");
            Interface.ServiceResult result;
            relTypeList = default;
            Domain.Development.Service.RelTypeInfo[] setoutprm_relTypeList = default;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_objTypeFromId = Convert.ToCore_String(objTypeFromId);
                var getstprm_objTypeToId = Convert.ToCore_String(objTypeToId);
                // The from id is passed before the to id, matching the domain method's parameter
                // order.
                service.RelTypeGetCompatibleList(getstprm_objTypeFromId, getstprm_objTypeToId, out setoutprm_relTypeList);
                // On failure relTypeList stays null, as set before the try block.
                relTypeList = Convert.ToInterface_Array_RelTypeInfo(setoutprm_relTypeList);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeGetCompatibleList), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, nameof(relTypeList), $"<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");
            return result;
        }

        /// <summary>
        /// Reads whether a relationship type is extended and returns the flag through an out
        /// parameter.
        /// </summary>
        public Interface.ServiceResult RelTypeGetExtended(string id, out bool extended)
        {
            LogMethodHeader(nameof(RelTypeGetExtended));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]");
            Interface.ServiceResult result;
            // False is the value a caller sees when the call fails.
            extended = default;
            bool setoutprm_extended = default(bool);
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                service.RelTypeGetExtended(getstprm_id, out setoutprm_extended);
                extended = Convert.ToInterface_Boolean(setoutprm_extended);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeGetExtended), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs "[True]" or "[False]" on success only.
            LogMethodParams(MethodParametersType.Response, nameof(extended), $"[{extended}]");
            return result;
        }

        /// <summary>
        /// Fetches one relationship type's info record by id.
        /// </summary>
        public Interface.ServiceResult RelTypeGetInfo(string id, out Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader(nameof(RelTypeGetInfo));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]");
            Interface.ServiceResult result;
            relTypeInfo = default;
            Domain.Development.Service.RelTypeInfo setoutprm_relTypeInfo = default;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                service.RelTypeGetInfo(getstprm_id, out setoutprm_relTypeInfo);
                // The domain RelTypeInfo is mapped to the interface RelTypeInfo; if this mapping
                // throws, the caller still gets null.
                relTypeInfo = Convert.ToInterface_RelTypeInfo(setoutprm_relTypeInfo);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeGetInfo), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs "<RelTypeInfo>" or "<RelTypeInfo, null>" without the record's fields.
            LogMethodParams(MethodParametersType.Response, nameof(relTypeInfo), $"<{nameof(RelTypeInfo)}" + (relTypeInfo == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Same lookup as RelTypeGetInfo, but keyed by the relationship type's name instead of its
        /// id.
        /// </summary>
        public Interface.ServiceResult RelTypeGetInfoByName(string name, out Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader(nameof(RelTypeGetInfoByName));
            LogMethodParams(MethodParametersType.Request, nameof(name), $"[{name}]");
            Interface.ServiceResult result;
            relTypeInfo = default;
            Domain.Development.Service.RelTypeInfo setoutprm_relTypeInfo = default;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_name = Convert.ToCore_String(name);
                // The name is passed on after conversion, and matching it to a type is left to the
                // domain method.
                service.RelTypeGetInfoByName(getstprm_name, out setoutprm_relTypeInfo);
                relTypeInfo = Convert.ToInterface_RelTypeInfo(setoutprm_relTypeInfo);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeGetInfoByName), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, nameof(relTypeInfo), $"<{nameof(RelTypeInfo)}" + (relTypeInfo == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Lists every relationship type the domain service returns, taking no input.
        /// </summary>
        public Interface.ServiceResult RelTypeGetList(out Interface.RelTypeInfo[] relTypeList)
        {
            LogMethodHeader(nameof(RelTypeGetList));
            // Only the request marker is logged because there are no arguments.
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult result;
            relTypeList = default;
            Domain.Development.Service.RelTypeInfo[] setoutprm_relTypeList = default;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // With no arguments to convert, the domain call follows the handler subscription
                // directly.
                service.RelTypeGetList(out setoutprm_relTypeList);
                relTypeList = Convert.ToInterface_Array_RelTypeInfo(setoutprm_relTypeList);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeGetList), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The array is summarised by length, as in the other list methods.
            LogMethodParams(MethodParametersType.Response, nameof(relTypeList), $"<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");
            return result;
        }

        /// <summary>
        /// Moves a relationship type into the package given by packageId.
        /// </summary>
        public Interface.ServiceResult RelTypeMoveTo(string id, string packageId)
        {
            LogMethodHeader(nameof(RelTypeMoveTo));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]", nameof(packageId), $"[{packageId}]");
            Interface.ServiceResult result;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                var getstprm_packageId = Convert.ToCore_String(packageId);
                // The type id comes first and the target package id second.
                service.RelTypeMoveTo(getstprm_id, getstprm_packageId);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeMoveTo), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Removes one attribute definition, by its id, from the relationship type given by id.
        /// </summary>
        public Interface.ServiceResult RelTypeRemoveAttrDef(string id, string attrDefId)
        {
            LogMethodHeader(nameof(RelTypeRemoveAttrDef));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]", nameof(attrDefId), $"[{attrDefId}]");
            Interface.ServiceResult result;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                var getstprm_attrDefId = Convert.ToCore_String(attrDefId);
                // The relationship type id is passed before the attribute definition id.
                service.RelTypeRemoveAttrDef(getstprm_id, getstprm_attrDefId);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeRemoveAttrDef), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Removes an object type from one side of a relationship type; direction picks the side,
        /// as in RelTypeAddObjType.
        /// </summary>
        public Interface.ServiceResult RelTypeRemoveObjType(string id, string objTypeId, Interface.Direction direction)
        {
            LogMethodHeader(nameof(RelTypeRemoveObjType));
            LogMethodParams(MethodParametersType.Request, nameof(id), $"[{id}]", nameof(objTypeId), $"[{objTypeId}]", nameof(direction), $"[{direction}]");
            Interface.ServiceResult result;
            try
            {
                var service = ServiceFactoryLocator.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var getstprm_id = Convert.ToCore_String(id);
                var getstprm_objTypeId = Convert.ToCore_String(objTypeId);
                // Direction is mapped to the domain enum in the same way as in RelTypeAddObjType.
                var getenmprm_direction = Convert.ToCore_Direction(direction);
                service.RelTypeRemoveObjType(getstprm_id, getstprm_objTypeId, getenmprm_direction);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeRemoveObjType), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        #endregion
    }
}
