using System;
using System.Web.Services;
using System.Xml.Serialization;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    //---------------------------------------------------------------------------------------------

#if WS_REPEAT // repeats of the attributes on StudioServiceWebService.cs (the ones built; CS0579)
    [WebService(Namespace="http://ice.raltador.de/studio/8.0")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
#endif
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Retrieves the data of a relationship including both connected objects.")]
        public ServiceResult RelationshipGetInfo
            ([XmlElement("AuthTicket")]string authTicket,
             [XmlElement("Id"        )]string id,
             [XmlElement("RelationshipInfo")]out RelationshipInfo relationshipInfo,
             [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            // Every web method below follows the same sequence: log the header and request,
            // authenticate, build a service, convert the inputs, call, convert the outputs, then
            // log the result. Failures return early, so response parameters are only logged on
            // success.
            LogMethodHeader("RelationshipGetInfo");
            // Identifiers are wrapped in brackets so blanks stay visible in the log. Note that a
            // null id and an empty id both log as "[]", because string concatenation treats null
            // as empty.
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]"});

            ServiceResult result = null;
            // Out parameters must be assigned on every path. If authentication throws before
            // issuing a new ticket, the caller gets back the ticket it sent.
            authTicketUpdate = authTicket;
            // The info stays null on any failure, including a failed output conversion, so callers
            // must check the result before using it.
            relationshipInfo = null;

            try
            {
                // Authentication runs before the service is created, so an invalid ticket never
                // reaches the domain service. An authentication exception is caught below and
                // reported as a failed result, not a SOAP fault.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service         = ServiceFactory.CreateService<StudioService>();
                // Both providers are attached before any service call, so the domain service can
                // ask this web service for authorization and infrastructure during the call.
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_id         = Convert.ToCore_String(id);
                Domain.Development.Service.RelationshipInfo core_output_relationshipInfo;

                service.RelationshipGetInfo(core_id, out core_output_relationshipInfo);

                // The conversion sits inside the try block, so a conversion error is reported as a
                // failure rather than escaping as a fault.
                relationshipInfo = Convert.ToWS_RelationshipInfo(core_output_relationshipInfo);
            }
            catch (Exception exp)
            {
                LogException("RelationshipGetInfo", exp);

                // Every exception, whether it comes from authentication, conversion or the domain
                // service, ends up as a failed ServiceResult. The refreshed ticket is still
                // returned through the out parameter.
                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            // The passed result is only created once nothing in the try block has thrown.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the type name and a null marker are logged, not the relationship's contents.
            LogMethodParams(MethodParametersType.Response, new string[] {"relationshipInfo", "<" + "RelationshipInfo" + 
                (relationshipInfo == null ? ", null" : "") + ">"});
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Sets the attribute values of a relationship.")]
        public ServiceResult RelationshipSetAttrValues
            ([XmlElement("AuthTicket")]    string authTicket,
             [XmlElement("Id")]            string id,
             [XmlElement("AttrValueList")] AttrValueInfo[] attrValueList,
             [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader("RelationshipSetAttrValues");
            // For the array, only its length is logged, for example "<Array, Length=3>" or
            // "<Array, null>". A null list is passed on to the converter and then the service,
            // which decide how to handle it.
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]", "attrValueList", "<" + "Array, " + 
                (attrValueList == null ? "null" : "Length=" + attrValueList.Length.ToString()) + ">"});

            ServiceResult result = null;
            // Assigned up front so the out parameter holds the caller's ticket if authentication
            // fails.
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service               = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_id               = Convert.ToCore_String(id);
                // The conversion happens inside the try block, so malformed attribute values are
                // reported as a failed result.
                Domain.Development.Service.AttrValueInfo[] core_attrValueList = Convert.ToCore_Array_AttrValueInfo(attrValueList);

                service.RelationshipSetAttrValues(core_id, core_attrValueList);
            }
            catch (Exception exp)
            {
                LogException("RelationshipSetAttrValues", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // No output values exist for this method, so the response log only records the call.
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Updates the properties of a relationship.")]
        public ServiceResult RelationshipUpdate
            ([XmlElement("AuthTicket"       )]string          authTicket,
             [XmlElement("RelationshipInfo" )]RelationshipInfo relationshipInfo,
             [XmlElement("AuthTicketUpdate")]out string         authTicketUpdate)
        {
            LogMethodHeader("RelationshipUpdate");
            // Only nullness is logged. The relationship's fields are not written to the log.
            LogMethodParams(MethodParametersType.Request, new string[] {"relationshipInfo", "<" + "RelationshipInfo" +
                (relationshipInfo == null ? ", null" : "") + ">"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service              = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // A null relationshipInfo still reaches the converter. Whether that fails is
                // decided there or in the domain service.
                Domain.Development.Service.RelationshipInfo core_relationshipInfo = Convert.ToCore_RelationshipInfo(relationshipInfo);

                service.RelationshipUpdate(core_relationshipInfo);
            }
            catch (Exception exp)
            {
                LogException("RelationshipUpdate", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Changes the attribute type of an attribute definition of a relationship type. " + 
                   "This is only allowed if the old and the new attribute type have the same value type.")]
        public ServiceResult RelAttrDefChangeAttrType
            ([XmlElement("AuthTicket"   )]string authTicket,
             [XmlElement("RelAttrDefId" )]string relAttrDefId,
             [XmlElement("AttrTypeId"   )]string attrTypeId,
             [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            // The rule in the description, that both attribute types must have the same value
            // type, is not checked here. A rejection from the domain service comes back as a
            // failed result.
            LogMethodHeader("RelAttrDefChangeAttrType");
            LogMethodParams(MethodParametersType.Request, new string[] {"relAttrDefId", "[" + relAttrDefId + "]", 
                "attrTypeId", "[" + attrTypeId + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service                = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider   += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_relAttrDefId      = Convert.ToCore_String(relAttrDefId);
                // Both ids are converted before the call, so a conversion failure leaves the
                // definition unchanged.
                string           core_attrTypeId        = Convert.ToCore_String(attrTypeId);

                service.RelAttrDefChangeAttrType(core_relAttrDefId, core_attrTypeId);
            }
            catch (Exception exp)
            {
                LogException("RelAttrDefChangeAttrType", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod]
        public ServiceResult RelAttrDefGetIndexed
            ([XmlElement("AuthTicket")]string authTicket,
             [XmlElement("Id")]        string id,
             [XmlElement("Indexed")]    out bool indexed,
             [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader("RelAttrDefGetIndexed");
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Defaults to false, so a failed call also returns false. Callers must read the result
            // before trusting this flag.
            indexed = false;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service              = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_id              = Convert.ToCore_String(id);
                bool             core_output_indexed;

                service.RelAttrDefGetIndexed(core_id, out core_output_indexed);

                // The flag is only overwritten after the domain call succeeds.
                indexed = Convert.ToWS_Boolean(core_output_indexed);
            }
            catch (Exception exp)
            {
                LogException("RelAttrDefGetIndexed", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The flag is logged as "[True]" or "[False]", which is how bool.ToString formats it.
            LogMethodParams(MethodParametersType.Response, new string[] {"indexed", "[" + indexed.ToString() + "]"});
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Retrieves the data of an attribute definition of a relationship type.")]
        public ServiceResult RelAttrDefGetInfo
            ([XmlElement("AuthTicket")            ]string           authTicket,
             [XmlElement("RelAttrDefId")          ]string           relAttrDefId,
             [XmlElement("RelAttrDefInfo")        ]out RelAttrDefInfo relAttrDefInfo,
             [XmlElement("AuthTicketUpdate")]out string         authTicketUpdate)
        {
            LogMethodHeader("RelAttrDefGetInfo");
            LogMethodParams(MethodParametersType.Request, new string[] {"relAttrDefId", "[" + relAttrDefId + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Stays null on failure.
            relAttrDefInfo = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService     service            = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string            core_relAttrDefId  = Convert.ToCore_String(relAttrDefId);
                Domain.Development.Service.RelAttrDefInfo core_output_relAttrDefInfo;

                service.RelAttrDefGetInfo(core_relAttrDefId, out core_output_relAttrDefInfo);

                relAttrDefInfo = Convert.ToWS_RelAttrDefInfo(core_output_relAttrDefInfo);
            }
            catch (Exception exp)
            {
                LogException("RelAttrDefGetInfo", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, new string[] {"relAttrDefInfo", "<" + "RelAttrDefInfo" +
                (relAttrDefInfo == null ? ", null" : "") + ">"});
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod]
        public ServiceResult RelAttrDefSetIndexed
            ([XmlElement("AuthTicket")]string  authTicket,
             [XmlElement("Id")]        string  id,
             [XmlElement("Indexed")]    bool    indexed,
             [XmlElement("AuthTicketUpdate")]out string  authTicketUpdate)
        {
            LogMethodHeader("RelAttrDefSetIndexed");
            // The requested flag is logged before authentication, so rejected calls are visible in
            // the log too.
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]", "indexed", "[" + 
                indexed.ToString() + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service              = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_id              = Convert.ToCore_String(id);
                // Converted inside the try block together with the id, so a conversion failure
                // never reaches the service.
                bool             core_indexed         = Convert.ToCore_Boolean(indexed);

                service.RelAttrDefSetIndexed(core_id, core_indexed);
            }
            catch (Exception exp)
            {
                LogException("RelAttrDefSetIndexed", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Connects the relationship type with an object type.")]
        public ServiceResult RelTypeAddObjType
            ([XmlElement("AuthTicket")  ]string    authTicket,
             [XmlElement("Id")          ]string    id,
             [XmlElement("ObjTypeId")   ]string    objTypeId,
             [XmlElement("Direction")   ]Direction direction,
             [XmlElement("AuthTicketUpdate")]out string    authTicketUpdate)
        {
            LogMethodHeader("RelTypeAddObjType");
            // The enum is logged through ToString, which gives its member name or its number if
            // the value is undefined.
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]", "objTypeId", "[" + objTypeId + 
                "]", "direction", "[" + direction.ToString() + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service               = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_id               = Convert.ToCore_String(id);
                string           core_objTypeId        = Convert.ToCore_String(objTypeId);
                // The web-facing Direction enum is mapped to the domain enum here. An unmappable
                // value fails the call before RelTypeAddObjType is invoked.
                Domain.Development.Service.Direction        core_direction = Convert.ToCore_Direction(direction);

                service.RelTypeAddObjType(core_id, core_objTypeId, core_direction);
            }
            catch (Exception exp)
            {
                LogException("RelTypeAddObjType", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Creates a relationship type and returns its ID.")]
        public ServiceResult RelTypeCreate
            ([XmlElement("AuthTicket")            ]string             authTicket,
             [XmlElement("Name")                  ]string             name,
             [XmlElement("DisplayName")           ]string             displayName,
             [XmlElement("Description")           ]string             description,
             [XmlElement("DescriptionFrom")       ]string             descriptionFrom,
             [XmlElement("DescriptionTo")         ]string             descriptionTo,
             [XmlElement("CardinalityFrom")       ]Cardinality        cardinalityFrom,
             [XmlElement("CardinalityTo")         ]Cardinality        cardinalityTo,
             [XmlElement("OrderedFrom")           ]bool               orderedFrom,
             [XmlElement("OrderedTo")             ]bool               orderedTo,
             [XmlElement("PackageName")           ]string             packageName,
             [XmlElement("Id")                    ]out string         id,
             [XmlElement("AuthTicketUpdate")]out string         authTicketUpdate)
        {
            LogMethodHeader("RelTypeCreate");
            // All text inputs are logged in full, including the descriptions.
            LogMethodParams(MethodParametersType.Request, new string[] {"name", "[" + name + "]", 
                "displayName", "[" + displayName + "]", "description", "[" + description + "]", 
                "descriptionFrom", "[" + descriptionFrom + "]", "descriptionTo", "[" + descriptionTo + "]", 
                "cardinalityFrom", "[" + cardinalityFrom.ToString() + "]", 
                "cardinalityTo", "[" + cardinalityTo.ToString() + "]", 
                "orderedFrom", "[" + orderedFrom.ToString() + "]", 
                "orderedTo", "[" + orderedTo.ToString() + "]", 
                "packageName", "[" + packageName + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // The id stays null unless creation and conversion both succeed, so a null id together
            // with a failed result means no usable id was returned.
            id = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service               = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_name             = Convert.ToCore_String(name);
                string           core_displayName      = Convert.ToCore_String(displayName);
                string           core_description      = Convert.ToCore_String(description);
                string           core_descriptionFrom  = Convert.ToCore_String(descriptionFrom);
                string           core_descriptionTo    = Convert.ToCore_String(descriptionTo);
                // Each side's cardinality is converted separately. A failure on either one aborts
                // the call before anything is created.
                Domain.Development.Service.Cardinality core_cardinalityFrom  = Convert.ToCore_Cardinality(cardinalityFrom);
                Domain.Development.Service.Cardinality core_cardinalityTo    = Convert.ToCore_Cardinality(cardinalityTo);
                bool             core_orderedFrom      = Convert.ToCore_Boolean(orderedFrom);
                bool             core_orderedTo        = Convert.ToCore_Boolean(orderedTo);
                string           core_packageName      = Convert.ToCore_String(packageName);
                string           core_output_id;

                // The argument order must match the domain signature exactly. The from and to
                // values are all strings or pairs of the same type, so swapping them would still
                // compile.
                service.RelTypeCreate(core_name, core_displayName, core_description,
                                            core_descriptionFrom, core_descriptionTo, core_cardinalityFrom,
                                            core_cardinalityTo, core_orderedFrom, core_orderedTo, 
                                            core_packageName, out core_output_id);

                // If this conversion throws after the type was created, the call reports failure
                // and returns no id.
                id = Convert.ToWS_String(core_output_id);
            }
            catch (Exception exp)
            {
                LogException("RelTypeCreate", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The new id is logged only on success.
            LogMethodParams(MethodParametersType.Response, new string[] {"id", "[" + id + "]"});
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description="Creates an attribute definition for a relationship type and returns its ID.")]
        public ServiceResult RelTypeCreateAttrDef
            ([XmlElement("AuthTicket"           )]string             authTicket,
             [XmlElement("Id"                   )]string             id,
             [XmlElement("AttrDefName"          )]string             attrDefName,
             [XmlElement("AttrDefDisplayName"   )]string             attrDefDisplayName,
             [XmlElement("AttrDefDescription"   )]string             attrDefDescription,
             [XmlElement("AttrDefStorageType"   )]AttrStorageType    attrDefStorageType,
             [XmlElement("AttrTypeId"           )]string             attrTypeId,
             [XmlElement("AttrDefId"            )]out string             attrDefId,
             [XmlElement("AuthTicketUpdate")]out string             authTicketUpdate)
        {
            LogMethodHeader("RelTypeCreateAttrDef");
            // The storage type enum is logged by name.
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]", 
                "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", 
                "attrDefDescription", "[" + attrDefDescription + "]",
                "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]", 
                "attrTypeId", "[" + attrTypeId + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Null unless both creation and conversion succeed.
            attrDefId = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service               = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_id               = Convert.ToCore_String(id);
                string           core_attrDefName      = Convert.ToCore_String(attrDefName);
                string           core_attrDefDisplayName = Convert.ToCore_String(attrDefDisplayName);
                string           core_attrDefDescription = Convert.ToCore_String(attrDefDescription);
                Domain.Development.Service.AttrStorageType core_attrDefStorageType = Convert.ToCore_AttrStorageType(attrDefStorageType);
                string           core_attrTypeId       = Convert.ToCore_String(attrTypeId);
                string           core_output_attrDefId;

                // Five of the arguments are strings, so their order against the domain signature
                // is not checked by the compiler.
                service.RelTypeCreateAttrDef(core_id, core_attrDefName, core_attrDefDisplayName,
                                                   core_attrDefDescription, core_attrDefStorageType,
                                                   core_attrTypeId, out core_output_attrDefId);

                // If this conversion throws after the definition was created, the call reports
                // failure and returns no id.
                attrDefId = Convert.ToWS_String(core_output_attrDefId);
            }
            catch (Exception exp)
            {
                LogException("RelTypeCreateAttrDef", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, new string[] {"attrDefId", "[" + attrDefId + "]"});
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Deletes a specific relationship type.")]
        public ServiceResult RelTypeDestroy
            ([XmlElement("AuthTicket")]    string authTicket,
             [XmlElement("Id")]            string id,
             [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader("RelTypeDestroy");
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService    service               = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string           core_id               = Convert.ToCore_String(id);

                // The deletion is carried out by the domain service. Any refusal comes back as a
                // failed result with the refreshed ticket.
                service.RelTypeDestroy(core_id);
            }
            catch (Exception exp)
            {
                LogException("RelTypeDestroy", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        //-----------------------------------------------------------------------------------------

        [WebMethod(Description = "Retrieves the attribute definitions of a relationship type.")]
        public ServiceResult RelTypeGetAttrDefs
            ([XmlElement("AuthTicket")            ]string           authTicket,
             [XmlElement("Id")                    ]string           id,
             [XmlElement("AttrDefList")           ]out RelAttrDefInfo[] attrDefList,
             [XmlElement("AuthTicketUpdate")]out string         authTicketUpdate)
        {
            LogMethodHeader("RelTypeGetAttrDefs");
            LogMethodParams(MethodParametersType.Request, new string[] {"id", "[" + id + "]"});

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // The list stays null on failure.
            attrDefList = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService     service            = ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string            core_id            = Convert.ToCore_String(id);
                Domain.Development.Service.RelAttrDefInfo[] core_output_attrDefList = null;

                service.RelTypeGetAttrDefs(core_id, out core_output_attrDefList);

                // The conversion runs inside the try block, so a bad element in the list fails the
                // whole call.
                attrDefList = Convert.ToWS_Array_RelAttrDefInfo(core_output_attrDefList);
            }
            catch (Exception exp)
            {
                LogException("RelTypeGetAttrDefs", exp);

                result = CreateServiceResultFailed(exp);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the list's length is logged, for example "<Array, Length=0>" for a type without
            // definitions or "<Array, null>".
            LogMethodParams(MethodParametersType.Response, new string[] {"attrDefList", "<" + "Array, " + 
                (attrDefList == null ? "null" : "Length=" + attrDefList.Length.ToString()) + ">"});
            return result;
        }

        //-----------------------------------------------------------------------------------------
    }

    //---------------------------------------------------------------------------------------------
}
