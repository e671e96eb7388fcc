/*
 * Carries out the studio service's relationship, relationship-attribute-definition and
 * relationship-type operations by passing each request to a core StudioService. Every method takes
 * the same path. It logs the method name and request arguments, creates a core service through
 * ServiceFactory and attaches this class's RequestInfrastructureProvider handler to it. It then
 * converts the interface-side arguments to core types through Convert, calls the core method of
 * the same name, converts any out values back, and logs and returns a ServiceResult. Any exception
 * thrown inside that sequence is caught, logged and turned into a failed result instead of
 * propagating, and out parameters then keep the defaults set before the try block.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    using Interface;
    using Sdk.Service;
    using Service = RaltaDor.IceNet.Domain.Development.Service;

    /// <summary>
    /// Class used for managing developing objects using database requests.
    /// </summary>
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        #region IStudioService Members

        /// <summary>
        /// Passes the id, converted to the core string form, to the core RelationshipDestroy call.
        /// The result only tells pass from fail, and a failure is built from the caught exception.
        /// </summary>
        public ServiceResult RelationshipDestroy(string id)
        {
            LogMethodHeader("RelationshipDestroy");
            // Arguments are wrapped in square brackets for the log, so an id of abc logs as [abc].
            // A null id logs as [] because string concatenation treats null as empty, so the log
            // alone cannot tell null from an empty string.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // Stays null until one of the two exits assigns either the failed or the passed
            // result.
            ServiceResult poResult = null;

            try
            {
                // A new core service instance is created for every call, so the handler
                // subscription below applies to this instance only. It is attached before the core
                // method runs so that any RequestInfrastructureProvider event raised during that
                // call reaches this class's handler.
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // Conversion happens inside the try block, so an exception thrown while converting
                // also ends as a failed result rather than escaping to the caller.
                System.String sCId = Convert.ToCore_String(id);

                oCoreService.RelationshipDestroy(sCId);
            }
            catch (System.Exception e)
            {
                // Failure path: the exception is logged under the method name, wrapped into a
                // failed ServiceResult and returned at once. Because of this early return, the
                // response-parameter log further down is written only for calls that succeed.
                LogException("RelationshipDestroy", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            // Reached only when every statement in the try block, including conversions, completed
            // without throwing.
            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // This operation has no out values, so the response log carries only the response
            // marker and no parameter pairs.
            LogMethodParams(MethodParametersType.Response);
            return poResult;
        }

        /// <summary>
        /// Reads the attribute values of a relationship from the core service and converts the
        /// returned core AttrValueInfo array into the interface AttrValueInfo array.
        /// </summary>
        public ServiceResult RelationshipGetAttrValues(string id, out AttrValueInfo[] attrValueList)
        {
            LogMethodHeader("RelationshipGetAttrValues");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult poResult = null;
            // Preset to null so that a caller receiving a failed result gets null. The assignment
            // from the converted array is the last statement in the try block, so a throw anywhere
            // before it leaves the out value null.
            attrValueList = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                // Filled by the core call through its out parameter and then handed to the array
                // conversion.
                Service.AttrValueInfo[] loCAttrValueList = null;

                oCoreService.RelationshipGetAttrValues(sCId, out loCAttrValueList);
                attrValueList = Convert.ToInterface_Array_AttrValueInfo(loCAttrValueList);
            }
            catch (System.Exception e)
            {
                LogException("RelationshipGetAttrValues", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // Array outputs are logged by length only, never by content. A three-element result
            // logs as <Array, Length=3>, and a null result logs as <Array, null>.
            LogMethodParams(MethodParametersType.Response, "attrValueList", "<Array, " + ((attrValueList == null) ? "null" : ("Length=" + attrValueList.Length.ToString())) + ">");
            return poResult;
        }

        /// <summary>
        /// Fetches the description of one relationship by id and maps the core RelationshipInfo
        /// onto the interface RelationshipInfo returned through the out parameter.
        /// </summary>
        public ServiceResult RelationshipGetInfo(
            string id,
            out RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult poResult = null;
            relationshipInfo = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                Service.RelationshipInfo oCRelationshipInfo = new Service.RelationshipInfo();

                oCoreService.RelationshipGetInfo(sCId, out oCRelationshipInfo);
                // Runs only after the core call has returned normally, so a conversion failure
                // here still leaves relationshipInfo at its preset null.
                relationshipInfo = Convert.ToInterface_RelationshipInfo(oCRelationshipInfo);
            }
            catch (System.Exception e)
            {
                LogException("RelationshipGetInfo", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // Object outputs are logged by type only, as <RelationshipInfo>, or as
            // <RelationshipInfo, null> when the conversion produced null. Field values never reach
            // the log.
            LogMethodParams(MethodParametersType.Response, "relationshipInfo", "<RelationshipInfo" + ((relationshipInfo == null) ? ", null" : "") + ">");
            return poResult;
        }

        /// <summary>
        /// Writes attribute values for a relationship. The interface array is converted to the core
        /// array first, and the request log records only the array's length or null, not the
        /// values.
        /// </summary>
        public ServiceResult RelationshipSetAttrValues(string id, AttrValueInfo[] attrValueList)
        {
            LogMethodHeader("RelationshipSetAttrValues");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrValueList", "<Array, " + ((attrValueList == null) ? "null" : ("Length=" + attrValueList.Length.ToString())) + ">");

            ServiceResult poResult = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                // The whole array is converted before the core call, so if this conversion throws,
                // the core RelationshipSetAttrValues is never invoked and nothing is written.
                Service.AttrValueInfo[] loCAttrValueList = Convert.ToCore_Array_AttrValueInfo(attrValueList);

                oCoreService.RelationshipSetAttrValues(sCId, loCAttrValueList);
            }
            catch (System.Exception e)
            {
                LogException("RelationshipSetAttrValues", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response);
            return poResult;
        }

        /// <summary>
        /// Sends an updated relationship to the core service. The whole interface RelationshipInfo
        /// is converted to the core type and passed as the only argument, so no separate id is
        /// taken here.
        /// </summary>
        public ServiceResult RelationshipUpdate(
            RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipUpdate");
            // Only whether the object is null is logged: a non-null argument appears as
            // <RelationshipInfo> and a null one as <RelationshipInfo, null>.
            LogMethodParams(MethodParametersType.Request, "relationshipInfo", "<RelationshipInfo" + ((relationshipInfo == null) ? ", null" : "") + ">");

            ServiceResult poResult = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                Service.RelationshipInfo oCRelationshipInfo = Convert.ToCore_RelationshipInfo(relationshipInfo);

                oCoreService.RelationshipUpdate(oCRelationshipInfo);
            }
            catch (System.Exception e)
            {
                LogException("RelationshipUpdate", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response);
            return poResult;
        }

        /// <summary>
        /// Passes two identifiers to the core RelAttrDefChangeAttrType: the relationship attribute
        /// definition first and the attribute type second. Both are plain strings, so swapping the
        /// arguments would not be caught at compile time.
        /// </summary>
        public ServiceResult RelAttrDefChangeAttrType(string relAttrDefId, string attrTypeId)
        {
            LogMethodHeader("RelAttrDefChangeAttrType");
            LogMethodParams(MethodParametersType.Request, "relAttrDefId", "[" + relAttrDefId + "]", "attrTypeId", "[" + attrTypeId + "]");

            ServiceResult poResult = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCRelAttrDefId = Convert.ToCore_String(relAttrDefId);
                System.String sCAttrTypeId = Convert.ToCore_String(attrTypeId);

                oCoreService.RelAttrDefChangeAttrType(sCRelAttrDefId, sCAttrTypeId);
            }
            catch (System.Exception e)
            {
                LogException("RelAttrDefChangeAttrType", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response);
            return poResult;
        }

        /// <summary>
        /// Reads the indexed flag of a relationship attribute definition and returns it through a
        /// bool out parameter after converting it back from the core Boolean.
        /// </summary>
        public ServiceResult RelAttrDefGetIndexed(string id, out bool indexed)
        {
            LogMethodHeader("RelAttrDefGetIndexed");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult poResult = null;
            // Preset to false, so every failed result comes with indexed set to false. Callers
            // must check the result before treating false as meaning not indexed.
            indexed = false;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                System.Boolean boCIndexed = false;

                oCoreService.RelAttrDefGetIndexed(sCId, out boCIndexed);
                indexed = Convert.ToInterface_Boolean(boCIndexed);
            }
            catch (System.Exception e)
            {
                LogException("RelAttrDefGetIndexed", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // The flag is logged through bool.ToString, so the response log shows [True] or
            // [False].
            LogMethodParams(MethodParametersType.Response, "indexed", "[" + indexed.ToString() + "]");
            return poResult;
        }

        /// <summary>
        /// Fetches a relationship attribute definition by id and converts the core RelAttrDefInfo
        /// into the interface RelAttrDefInfo. It follows the same single-object pattern as
        /// RelationshipGetInfo.
        /// </summary>
        public ServiceResult RelAttrDefGetInfo(string relAttrDefId, out RelAttrDefInfo relAttrDefInfo)
        {
            LogMethodHeader("RelAttrDefGetInfo");
            LogMethodParams(MethodParametersType.Request, "relAttrDefId", "[" + relAttrDefId + "]");

            ServiceResult poResult = null;
            // Preset to null, and it stays null on every failure, because the converted value is
            // assigned only as the last step of the try block.
            relAttrDefInfo = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCRelAttrDefId = Convert.ToCore_String(relAttrDefId);
                Service.RelAttrDefInfo oCRelAttrDefInfo = new Service.RelAttrDefInfo();

                oCoreService.RelAttrDefGetInfo(sCRelAttrDefId, out oCRelAttrDefInfo);
                relAttrDefInfo = Convert.ToInterface_RelAttrDefInfo(oCRelAttrDefInfo);
            }
            catch (System.Exception e)
            {
                LogException("RelAttrDefGetInfo", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // Logged by type and nullness only, as <RelAttrDefInfo> or <RelAttrDefInfo, null>.
            LogMethodParams(MethodParametersType.Response, "relAttrDefInfo", "<RelAttrDefInfo" + ((relAttrDefInfo == null) ? ", null" : "") + ">");
            return poResult;
        }

        /// <summary>
        /// Sets the indexed flag of a relationship attribute definition. The id and the flag are
        /// converted to core types and passed to the core RelAttrDefSetIndexed in that order.
        /// </summary>
        public ServiceResult RelAttrDefSetIndexed(string id, bool indexed)
        {
            LogMethodHeader("RelAttrDefSetIndexed");
            // Both arguments appear in the request log. For example, id r1 with indexed true logs
            // as [r1] and [True].
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "indexed", "[" + indexed.ToString() + "]");

            ServiceResult poResult = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                System.Boolean boCIndexed = Convert.ToCore_Boolean(indexed);

                oCoreService.RelAttrDefSetIndexed(sCId, boCIndexed);
            }
            catch (System.Exception e)
            {
                LogException("RelAttrDefSetIndexed", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response);
            return poResult;
        }

        /// <summary>
        /// Passes a relationship type id, an object type id and a Direction value, each converted
        /// to its core type, to the core RelTypeAddObjType. The caller chooses the Direction; this
        /// method does not derive it.
        /// </summary>
        public ServiceResult RelTypeAddObjType(
            string id,
            string objTypeId,
            Direction direction)
        {
            LogMethodHeader("RelTypeAddObjType");
            // The direction is logged through its ToString, inside square brackets like the string
            // ids.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]", "direction", "[" + direction.ToString() + "]");

            ServiceResult poResult = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                System.String sCObjTypeId = Convert.ToCore_String(objTypeId);
                Service.Direction oCDirection = Convert.ToCore_Direction(direction);

                oCoreService.RelTypeAddObjType(sCId, sCObjTypeId, oCDirection);
            }
            catch (System.Exception e)
            {
                LogException("RelTypeAddObjType", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response);
            return poResult;
        }

        /// <summary>
        /// Creates a relationship type from ten descriptive inputs and returns the new identifier
        /// through id. Each input is converted separately and passed positionally, so the From and
        /// To pairs of descriptions, cardinalities and ordering flags must keep their order to
        /// match the core method's parameters.
        /// </summary>
        public ServiceResult RelTypeCreate(
            string name,
            string displayName,
            string description,
            string descriptionFrom,
            string descriptionTo,
            Cardinality cardinalityFrom,
            Cardinality cardinalityTo,
            bool orderedFrom,
            bool orderedTo,
            string packageName,
            out string id)
        {
            LogMethodHeader("RelTypeCreate");
            // Every input, including all three descriptions and the package name, is written to
            // the request log in square brackets before any conversion takes place.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "descriptionFrom", "[" + descriptionFrom + "]", "descriptionTo", "[" + descriptionTo + "]", "cardinalityFrom", "[" + cardinalityFrom.ToString() + "]", "cardinalityTo", "[" + cardinalityTo.ToString() + "]", "orderedFrom", "[" + orderedFrom.ToString() + "]", "orderedTo", "[" + orderedTo.ToString() + "]", "packageName", "[" + packageName + "]");

            ServiceResult poResult = null;
            // Preset to null, so a failed creation hands the caller a null id together with the
            // failed result.
            id = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCName = Convert.ToCore_String(name);
                System.String sCDisplayName = Convert.ToCore_String(displayName);
                System.String sCDescription = Convert.ToCore_String(description);
                System.String sCDescriptionFrom = Convert.ToCore_String(descriptionFrom);
                System.String sCDescriptionTo = Convert.ToCore_String(descriptionTo);
                Service.Cardinality oCCardinalityFrom = Convert.ToCore_Cardinality(cardinalityFrom);
                Service.Cardinality oCCardinalityTo = Convert.ToCore_Cardinality(cardinalityTo);
                System.Boolean boCOrderedFrom = Convert.ToCore_Boolean(orderedFrom);
                System.Boolean boCOrderedTo = Convert.ToCore_Boolean(orderedTo);
                System.String sCPackageName = Convert.ToCore_String(packageName);
                // Receives the identifier produced by the core RelTypeCreate and is converted back
                // to the interface string only after that call returns.
                System.String sCId = null;

                oCoreService.RelTypeCreate(sCName, sCDisplayName, sCDescription, sCDescriptionFrom, sCDescriptionTo, oCCardinalityFrom, oCCardinalityTo, boCOrderedFrom, boCOrderedTo, sCPackageName, out sCId);
                id = Convert.ToInterface_String(sCId);
            }
            catch (System.Exception e)
            {
                LogException("RelTypeCreate", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // Unlike arrays and info objects, a string out value is logged in full, so the new id
            // appears in the response log.
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            return poResult;
        }

        /// <summary>
        /// Creates an attribute definition on the relationship type given by id and returns its
        /// identifier through attrDefId. The name, display name, description, storage type and
        /// attribute type id are all converted before the single core call.
        /// </summary>
        public ServiceResult RelTypeCreateAttrDef(
            string id,
            string attrDefName,
            string attrDefDisplayName,
            string attrDefDescription,
            AttrStorageType attrDefStorageType,
            string attrTypeId,
            out string attrDefId)
        {
            LogMethodHeader("RelTypeCreateAttrDef");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]", "attrTypeId", "[" + attrTypeId + "]");

            ServiceResult poResult = null;
            attrDefId = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                System.String sCAttrDefName = Convert.ToCore_String(attrDefName);
                System.String sCAttrDefDisplayName = Convert.ToCore_String(attrDefDisplayName);
                System.String sCAttrDefDescription = Convert.ToCore_String(attrDefDescription);
                // The storage type has its own converter, separate from the string conversions
                // around it.
                Service.AttrStorageType oCAttrDefStorageType = Convert.ToCore_AttrStorageType(attrDefStorageType);
                System.String sCAttrTypeId = Convert.ToCore_String(attrTypeId);
                System.String sCAttrDefId = null;

                oCoreService.RelTypeCreateAttrDef(sCId, sCAttrDefName, sCAttrDefDisplayName, sCAttrDefDescription, oCAttrDefStorageType, sCAttrTypeId, out sCAttrDefId);
                // As with RelTypeCreate, the identifier is taken from the core out value and
                // converted only after the core call succeeds.
                attrDefId = Convert.ToInterface_String(sCAttrDefId);
            }
            catch (System.Exception e)
            {
                LogException("RelTypeCreateAttrDef", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response, "attrDefId", "[" + attrDefId + "]");
            return poResult;
        }

        /// <summary>
        /// Passes the relationship type id to the core RelTypeDestroy. The method returns no data,
        /// only the pass or fail result.
        /// </summary>
        public ServiceResult RelTypeDestroy(string id)
        {
            LogMethodHeader("RelTypeDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult poResult = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);

                oCoreService.RelTypeDestroy(sCId);
            }
            catch (System.Exception e)
            {
                LogException("RelTypeDestroy", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response);
            return poResult;
        }

        /// <summary>
        /// Lists the attribute definitions of a relationship type as an interface RelAttrDefInfo
        /// array, converted from the core array in one step. It uses the same element type as the
        /// single-item RelAttrDefGetInfo.
        /// </summary>
        public ServiceResult RelTypeGetAttrDefs(string id, out RelAttrDefInfo[] attrDefList)
        {
            LogMethodHeader("RelTypeGetAttrDefs");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult poResult = null;
            // Preset to null, so a failure always yields null rather than an empty array.
            attrDefList = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                Service.RelAttrDefInfo[] oCAttrDefList = null;

                oCoreService.RelTypeGetAttrDefs(sCId, out oCAttrDefList);
                attrDefList = Convert.ToInterface_Array_RelAttrDefInfo(oCAttrDefList);
            }
            catch (System.Exception e)
            {
                LogException("RelTypeGetAttrDefs", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            LogMethodParams(MethodParametersType.Response, "attrDefList", "<Array, " + ((attrDefList == null) ? "null" : ("Length=" + attrDefList.Length.ToString())) + ">");
            return poResult;
        }

        /// <summary>
        /// Asks the core service for the relationship types that fit a pair of object type ids,
        /// with the from id first and the to id second. The core array is converted to interface
        /// RelTypeInfo elements.
        /// </summary>
        public ServiceResult RelTypeGetCompatibleList(
            string objTypeFromId,
            string objTypeToId,
            out RelTypeInfo[] relTypeList)
        {
            LogMethodHeader("RelTypeGetCompatibleList");
            LogMethodParams(MethodParametersType.Request, "objTypeFromId", "[" + objTypeFromId + "]", "objTypeToId", "[" + objTypeToId + "]");

            ServiceResult poResult = null;
            relTypeList = null;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCObjTypeFromId = Convert.ToCore_String(objTypeFromId);
                System.String sCObjTypeToId = Convert.ToCore_String(objTypeToId);
                Service.RelTypeInfo[] oCRelTypeList = null;

                // The two ids are passed positionally, so reversing them asks for the opposite
                // direction of pairing.
                oCoreService.RelTypeGetCompatibleList(sCObjTypeFromId, sCObjTypeToId, out oCRelTypeList);
                relTypeList = Convert.ToInterface_Array_RelTypeInfo(oCRelTypeList);
            }
            catch (System.Exception e)
            {
                LogException("RelTypeGetCompatibleList", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // As with the other array outputs, only the length is logged, for example <Array,
            // Length=0> for an empty list or <Array, null>.
            LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + ((relTypeList == null) ? "null" : ("Length=" + relTypeList.Length.ToString())) + ">");
            return poResult;
        }

        /// <summary>
        /// Reads the extended flag of a relationship type through the core RelTypeGetExtended and
        /// returns it as a bool out value.
        /// </summary>
        public ServiceResult RelTypeGetExtended(string id, out bool extended)
        {
            LogMethodHeader("RelTypeGetExtended");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult poResult = null;
            // Preset to false, so on a failed result the caller must rely on the ServiceResult,
            // not on this value.
            extended = false;

            try
            {
                Service.StudioService oCoreService = ServiceFactory.CreateService<Service.StudioService>();
                oCoreService.RequestInfrastructureProvider += new System.EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                System.String sCId = Convert.ToCore_String(id);
                System.Boolean boCExtended = false;

                oCoreService.RelTypeGetExtended(sCId, out boCExtended);
                extended = Convert.ToInterface_Boolean(boCExtended);
            }
            catch (System.Exception e)
            {
                LogException("RelTypeGetExtended", e);
                poResult = CreateServiceResultFailed(e);
                LogServiceResult(poResult);

                return poResult;
            }

            poResult = CreateServiceResultPassed();
            LogServiceResult(poResult);
            // Logged through bool.ToString as [True] or [False], and only on the success path.
            LogMethodParams(MethodParametersType.Response, "extended", "[" + extended.ToString() + "]");
            return poResult;
        }

        #endregion IStudioService Members
    }
}
