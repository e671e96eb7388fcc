/*
 * Exposes studio operations on objects and object types as SOAP web methods, and every method
 * follows the same path. Each one logs its header and request parameters and presets its out
 * parameters. Inside a try it then authenticates the ticket, obtains a StudioService from
 * ServiceFactory, hooks this instance's provider handlers to it, converts the web-service
 * arguments with ToCore_ helpers, calls the matching core method and converts any result back with
 * ToWS_ helpers. Any exception is logged and turned into a failed ServiceResult. Otherwise a
 * passed result is built and the response parameters are logged.
 */
using System;
using System.Web.Services;
using System.Xml.Serialization;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    /// <summary>
    ///   Represents the studio service as a webservice. </summary>
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        #region StudioService Methods

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Retrieves the table attribute values of an object.")]
        public ServiceResult ObjectGetTableAttrValues([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("TableAttrValues")] out TableAttrValueRowInfo[] tableAttrValues, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            // Header and request parameters are logged before authentication, so a request that is
            // later rejected still leaves a log entry naming the method.
            LogMethodHeader("ObjectGetTableAttrValues");
            // String values are wrapped in brackets so empty or missing values stay visible: an id
            // of "X7" logs as "[X7]", while both null and an empty string log as "[]", because
            // concatenating null yields an empty string.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // Stays null until one of the two exits assigns either a failed or a passed result.
            ServiceResult webServiceResult = null;
            // C# requires every out parameter to be assigned before any return, and the catch path
            // can be reached before the authentication call has set the ticket. Presetting it
            // means a failed call hands back the ticket that was sent, unless the authentication
            // call had already assigned a new one before throwing.
            authTicketUpdate = authTicket;
            // A failed call therefore returns no rows. The assignment is also needed because the
            // catch path returns before the conversion below runs.
            tableAttrValues = null;

            try
            {
                // Authentication is the first step inside the try, so if it throws, no service is
                // created and the exception becomes a failed result instead of escaping the web
                // method.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                // The service reference is local to this call and is not kept once the method
                // returns.
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                // The handlers are attached before any service method runs, because the core call
                // below may raise these request events to obtain its authorization and
                // infrastructure providers from this web service.
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // Arguments cross from the SOAP types to the domain types in
                // RaltaDor.IceNet.Domain.Development.Service through ToCore_ converters, and
                // results come back through ToWS_ converters.
                String arg_id_3 = Convert.ToCore_String(id);
                // The unqualified TableAttrValueRowInfo in the signature resolves to this
                // namespace's own type, ahead of the using imports. The domain type of the same
                // name must therefore be written out in full.
                RaltaDor.IceNet.Domain.Development.Service.TableAttrValueRowInfo[] ret_2 = null;
                wsInManagerClient.ObjectGetTableAttrValues(arg_id_3, out ret_2);
                // Conversion back only happens after the core call returns normally. If either
                // step throws, tableAttrValues keeps the null set above.
                tableAttrValues = Convert.ToWS_Array_TableAttrValueRowInfo(ret_2);
            }
            catch (Exception exception)
            {
                // Exceptions from authentication, service creation, argument conversion, the core
                // call and result conversion all land here. Each is logged under the method name
                // and reported as a failed result rather than propagating.
                LogException("ObjectGetTableAttrValues", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                // Returning inside the catch skips both the passed result and the response
                // parameter log below.
                return webServiceResult;
            }

            // Reached only when every step in the try completed without throwing.
            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            // Only the row count is logged, not the values: three rows log as "<Array, Length=3>",
            // and a null result logs as "<Array, null>".
            LogMethodParams(MethodParametersType.Response, "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length.ToString()) + ">");
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Lock an object.")]
        public ServiceResult ObjectLock([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjectLock");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult webServiceResult = null;
            // The ticket is this method's only out parameter, so apart from the result it is the
            // only value the caller gets back.
            authTicketUpdate = authTicket;

            try
            {
                // If this throws, the call ends before the lock request reaches the service.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                // Provider handlers are attached in the same order as in the other methods, before
                // the core call that may need them.
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_2 = Convert.ToCore_String(id);
                // The core lock call returns nothing. A failure reaches the caller as a failed
                // result only if this call throws.
                wsInManagerClient.ObjectLock(arg_id_2);
            }
            catch (Exception exception)
            {
                LogException("ObjectLock", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            // With no output data, the response log carries only the response marker.
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Moves an object to another folder.")]
        public ServiceResult ObjectMoveTo([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("FolderId")] String folderId, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjectMoveTo");
            // Parameters are logged as alternating name and value arguments, so id "A" and
            // folderId "F" produce the pairs ("id", "[A]") and ("folderId", "[F]").
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "folderId", "[" + folderId + "]");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // Authentication precedes the move, so a move is never attempted when this call
                // throws.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_2 = Convert.ToCore_String(id);
                // Each id is converted separately and passed in the order of the object first,
                // then the target folder.
                String arg_folderId_3 = Convert.ToCore_String(folderId);
                // The move returns nothing, so success is signalled only by the absence of an
                // exception.
                wsInManagerClient.ObjectMoveTo(arg_id_2, arg_folderId_3);
            }
            catch (Exception exception)
            {
                LogException("ObjectMoveTo", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Sets the ordering sequence of the relationships attached to an object.")]
        public ServiceResult ObjectOrderRelationships([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("RelTypeId")] String relTypeId, [XmlElement("RelDirection")] RaltaDor.IceNet.Studio.Web.Service.RelDirection relDirection, [XmlElement("OrderesRelationshipIds")] String[] orderesRelationshipIds, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjectOrderRelationships");
            // The direction enum is logged by name through ToString, and the id array only by its
            // length. Four ids log as "<Array, Length=4>", and a null array logs as "<Array,
            // null>" but is still handed to conversion.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection.ToString() + "]", "orderesRelationshipIds", "<Array, " + (orderesRelationshipIds == null ? "null" : "Length=" + orderesRelationshipIds.Length.ToString()) + ">");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // As elsewhere, an exception from authentication skips every later step and
                // becomes a failed result.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_4 = Convert.ToCore_String(id);
                String arg_relTypeId_5 = Convert.ToCore_String(relTypeId);
                // RelDirection exists in both namespaces, so the web-service value is mapped to
                // the domain enum by its own converter.
                RaltaDor.IceNet.Domain.Development.Service.RelDirection arg_relDirection_6 = Convert.ToCore_RelDirection(relDirection);
                // The array is converted as a whole, and the element order here is the order
                // handed to the core call.
                String[] arg_orderesRelationshipIds_7 = Convert.ToCore_Array_String(orderesRelationshipIds);
                // The arguments are passed in the signature's order: object id, relationship type
                // id, direction, then the ordered relationship ids.
                wsInManagerClient.ObjectOrderRelationships(arg_id_4, arg_relTypeId_5, arg_relDirection_6, arg_orderesRelationshipIds_7);
            }
            catch (Exception exception)
            {
                LogException("ObjectOrderRelationships", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Sets the attribute values of an object.")]
        public ServiceResult ObjectSetAttrValues([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("AttrValueList")] RaltaDor.IceNet.Studio.Web.Service.AttrValueInfo[] attrValueList, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjectSetAttrValues");
            // Attribute values are not written to the log, only their count: two entries log as
            // "<Array, Length=2>".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrValueList", "<Array, " + (attrValueList == null ? "null" : "Length=" + attrValueList.Length.ToString()) + ">");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // Ticket validation happens before any attribute value is converted or written.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_4 = Convert.ToCore_String(id);
                // Converting inside the try means an exception thrown by the converter is also
                // reported as a failed result.
                RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] arg_attrValueList_5 = Convert.ToCore_Array_AttrValueInfo(attrValueList);
                // No output comes back; the passed result below is the only confirmation the
                // values were set.
                wsInManagerClient.ObjectSetAttrValues(arg_id_4, arg_attrValueList_5);
            }
            catch (Exception exception)
            {
                LogException("ObjectSetAttrValues", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Sets the table attribute values of an object.")]
        public ServiceResult ObjectSetTableAttrValues([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("TableAttrValues")] RaltaDor.IceNet.Studio.Web.Service.TableAttrValueRowInfo[] tableAttrValues, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjectSetTableAttrValues");
            // Like the getter, only the number of rows is logged, for example "<Array, Length=5>"
            // for five rows.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length.ToString()) + ">");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // Authentication runs before the rows are converted, so a ticket failure leaves
                // the rows untouched.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_4 = Convert.ToCore_String(id);
                // This mirrors ObjectGetTableAttrValues, which uses
                // ToWS_Array_TableAttrValueRowInfo for the reverse direction. Rows here flow from
                // the web-service type to the domain type.
                RaltaDor.IceNet.Domain.Development.Service.TableAttrValueRowInfo[] arg_tableAttrValues_5 = Convert.ToCore_Array_TableAttrValueRowInfo(tableAttrValues);
                // The core setter returns nothing; any problem must surface as an exception to be
                // reported as failed.
                wsInManagerClient.ObjectSetTableAttrValues(arg_id_4, arg_tableAttrValues_5);
            }
            catch (Exception exception)
            {
                LogException("ObjectSetTableAttrValues", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Unlock an object.")]
        public ServiceResult ObjectUnLock([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjectUnLock");
            // Same id logging as ObjectLock, for example "[X7]" for id "X7".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // Authentication precedes the unlock, so a ticket failure leaves the object's lock
                // state as the service had it.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_2 = Convert.ToCore_String(id);
                // Counterpart of ObjectLock: the same id conversion, and no return value.
                wsInManagerClient.ObjectUnLock(arg_id_2);
            }
            catch (Exception exception)
            {
                LogException("ObjectUnLock", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Changes the properties of an object.")]
        public ServiceResult ObjectUpdate([XmlElement("AuthTicket")] String authTicket, [XmlElement("ObjectInfo")] RaltaDor.IceNet.Studio.Web.Service.ObjectInfoEx objectInfo, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjectUpdate");
            // The object itself is not logged, only its type name with a null marker:
            // "<ObjectInfoEx>" when present, "<ObjectInfoEx, null>" when absent.
            LogMethodParams(MethodParametersType.Request, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // Authentication failures end the call before the object is converted.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // There is no separate id parameter, so the converted object alone tells the core
                // service which object to change and how.
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx arg_objectInfo_2 = Convert.ToCore_ObjectInfoEx(objectInfo);
                // The update returns nothing; success is reported only when no exception was
                // raised.
                wsInManagerClient.ObjectUpdate(arg_objectInfo_2);
            }
            catch (Exception exception)
            {
                LogException("ObjectUpdate", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Adds a supertype to an object type.")]
        public ServiceResult ObjTypeAddSupertype([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("SupertypeId")] String supertypeId, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjTypeAddSupertype");
            // Both ids are bracketed, so a missing supertype id shows up as "[]".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "supertypeId", "[" + supertypeId + "]");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // The ticket is checked before the type hierarchy is touched.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_4 = Convert.ToCore_String(id);
                // The object type id and the supertype id are converted separately and passed in
                // that order.
                String arg_supertypeId_5 = Convert.ToCore_String(supertypeId);
                // Success here is signalled only by the absence of an exception, as with the other
                // calls that return nothing.
                wsInManagerClient.ObjTypeAddSupertype(arg_id_4, arg_supertypeId_5);
            }
            catch (Exception exception)
            {
                LogException("ObjTypeAddSupertype", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            LogMethodParams(MethodParametersType.Response);
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Creates an object type and returns its ID.")]
        public ServiceResult ObjTypeCreate([XmlElement("AuthTicket")] String authTicket, [XmlElement("Name")] String name, [XmlElement("DisplayName")] String displayName, [XmlElement("Description")] String description, [XmlElement("Abstract")] Boolean _abstract, [XmlElement("Bulk")] Boolean bulk, [XmlElement("PackageId")] String packageId, [XmlElement("ObjTypeInfo")] out RaltaDor.IceNet.Studio.Web.Service.ObjTypeInfo objTypeInfo, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjTypeCreate");
            // Boolean flags log through ToString as "[True]" or "[False]". All six inputs are
            // logged, including the description text.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "_abstract", "[" + _abstract.ToString() + "]", "bulk", "[" + bulk.ToString() + "]", "packageId", "[" + packageId + "]");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;
            // Stays null on the failure path, so a failed create returns no type info.
            objTypeInfo = null;

            try
            {
                // Authentication runs before any type is created.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_name_4 = Convert.ToCore_String(name);
                String arg_displayName_5 = Convert.ToCore_String(displayName);
                String arg_description_6 = Convert.ToCore_String(description);
                // The Boolean flags also pass through converters, keeping every argument on the
                // same ToCore_ path.
                Boolean arg__abstract_7 = Convert.ToCore_Boolean(_abstract);
                Boolean arg_bulk_8 = Convert.ToCore_Boolean(bulk);
                String arg_packageId_9 = Convert.ToCore_String(packageId);
                // Initialised with default only so the out argument has a value. The core call
                // fills it in.
                RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo ret_10 = default(RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo);
                // Six converted arguments are passed in the web method's order, and the created
                // type comes back through the last parameter.
                wsInManagerClient.ObjTypeCreate(arg_name_4, arg_displayName_5, arg_description_6, arg__abstract_7, arg_bulk_8, arg_packageId_9, out ret_10);
                // The domain ObjTypeInfo is mapped to the web-service ObjTypeInfo before it is
                // returned.
                objTypeInfo = Convert.ToWS_ObjTypeInfo(ret_10);
            }
            catch (Exception exception)
            {
                LogException("ObjTypeCreate", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            // Only whether the created type info is present is logged: "<ObjTypeInfo>" or
            // "<ObjTypeInfo, null>".
            LogMethodParams(MethodParametersType.Response, "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod]
        public ServiceResult ObjTypeCreateAnnotation([XmlElement("AuthTicket")] String authTicket, [XmlElement("AnnotationTypeId")] String annotationTypeId, [XmlElement("TargetType")] RaltaDor.IceNet.Studio.Web.Service.AnnotationTargetType targetType, [XmlElement("TargetId")] String targetId, [XmlElement("Name")] String name, [XmlElement("Description")] String description, [XmlElement("PackageId")] String packageId, [XmlElement("CreatedAnnotation")] out RaltaDor.IceNet.Studio.Web.Service.AnnotationInfo createdAnnotation, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjTypeCreateAnnotation");
            // The target type enum is logged by name. The string values are bracketed, so a null
            // target id reads "[]".
            LogMethodParams(MethodParametersType.Request, "annotationTypeId", "[" + annotationTypeId + "]", "targetType", "[" + targetType.ToString() + "]", "targetId", "[" + targetId + "]", "name", "[" + name + "]", "description", "[" + description + "]", "packageId", "[" + packageId + "]");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;
            // Null on the failure path, so a caller gets no annotation when the call fails.
            createdAnnotation = null;

            try
            {
                // The ticket is validated before the annotation is created.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_annotationTypeId_4 = Convert.ToCore_String(annotationTypeId);
                // AnnotationTargetType is another enum present in both namespaces, mapped through
                // its own converter.
                RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType arg_targetType_5 = Convert.ToCore_AnnotationTargetType(targetType);
                String arg_targetId_6 = Convert.ToCore_String(targetId);
                String arg_name_7 = Convert.ToCore_String(name);
                String arg_description_8 = Convert.ToCore_String(description);
                String arg_packageId_9 = Convert.ToCore_String(packageId);
                RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo ret_10 = default(RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo);
                // The annotation type, target and package ids are passed together with the name
                // and description, and the new annotation comes back through the out parameter.
                wsInManagerClient.ObjTypeCreateAnnotation(arg_annotationTypeId_4, arg_targetType_5, arg_targetId_6, arg_name_7, arg_description_8, arg_packageId_9, out ret_10);
                // Converted back to the web-service AnnotationInfo only after the core call
                // succeeds.
                createdAnnotation = Convert.ToWS_AnnotationInfo(ret_10);
            }
            catch (Exception exception)
            {
                LogException("ObjTypeCreateAnnotation", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            // Logs only whether an annotation came back, as "<AnnotationInfo>" or
            // "<AnnotationInfo, null>".
            LogMethodParams(MethodParametersType.Response, "createdAnnotation", "<AnnotationInfo" + (createdAnnotation == null ? ", null" : "") + ">");
            return webServiceResult;
        }

        //----------------------------------------------------------------------------------------
        [WebMethod(Description = "Creates an attribute definition for an object type and returns its ID.")]
        public ServiceResult ObjTypeCreateAttrDef([XmlElement("AuthTicket")] String authTicket, [XmlElement("Id")] String id, [XmlElement("AttrDefName")] String attrDefName, [XmlElement("AttrDefDisplayName")] String attrDefDisplayName, [XmlElement("AttrDefDescription")] String attrDefDescription, [XmlElement("AttrDefStorageType")] RaltaDor.IceNet.Studio.Web.Service.AttrStorageType attrDefStorageType, [XmlElement("AttrTypeId")] String attrTypeId, [XmlElement("AttrDefId")] out String attrDefId, [XmlElement("AuthTicketUpdate")] out String authTicketUpdate)
        {
            LogMethodHeader("ObjTypeCreateAttrDef");
            // The storage type enum is logged by name next to the bracketed strings.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]", "attrTypeId", "[" + attrTypeId + "]");

            ServiceResult webServiceResult = null;
            authTicketUpdate = authTicket;
            // Null unless the whole try completes, so a failed call returns no attribute
            // definition id.
            attrDefId = null;

            try
            {
                // Authentication precedes creation of the attribute definition.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService wsInManagerClient = ServiceFactory.CreateService<StudioService>();
                wsInManagerClient.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                wsInManagerClient.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                String arg_id_4 = Convert.ToCore_String(id);
                String arg_attrDefName_5 = Convert.ToCore_String(attrDefName);
                String arg_attrDefDisplayName_6 = Convert.ToCore_String(attrDefDisplayName);
                String arg_attrDefDescription_7 = Convert.ToCore_String(attrDefDescription);
                // AttrStorageType is mapped from the web-service enum to the domain enum rather
                // than passed through.
                RaltaDor.IceNet.Domain.Development.Service.AttrStorageType arg_attrDefStorageType_8 = Convert.ToCore_AttrStorageType(attrDefStorageType);
                String arg_attrTypeId_9 = Convert.ToCore_String(attrTypeId);
                // Holds the id produced by the core call. Unlike the object results in the other
                // methods, it is a plain string.
                String ret_10 = null;
                wsInManagerClient.ObjTypeCreateAttrDef(arg_id_4, arg_attrDefName_5, arg_attrDefDisplayName_6, arg_attrDefDescription_7, arg_attrDefStorageType_8, arg_attrTypeId_9, out ret_10);
                // The returned id also passes through a converter, ToWS_String, before it is
                // handed out.
                attrDefId = Convert.ToWS_String(ret_10);
            }
            catch (Exception exception)
            {
                LogException("ObjTypeCreateAttrDef", exception);
                webServiceResult = CreateServiceResultFailed(exception);
                LogServiceResult(webServiceResult);
                
                return webServiceResult;
            }

            webServiceResult = CreateServiceResultPassed();
            LogServiceResult(webServiceResult);
            // Unlike the other outputs, the new id is logged in full: "D9" logs as "[D9]", and
            // null logs as "[]".
            LogMethodParams(MethodParametersType.Response, "attrDefId", "[" + attrDefId + "]");
            return webServiceResult;
        }

        #endregion
    }
}
