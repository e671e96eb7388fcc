/*
 * Forwards profile, qualification, relationship and relationship-attribute-definition operations
 * from the interface types to the web service proxy in m_pProxy, and wraps every answer in a
 * ServiceResult. Each method follows the same sequence: log the header and request values, convert
 * the arguments into the proxy's WS types, call the proxy, convert any output back only when the
 * service reports success, then build and log the result. The field m_authenticationTicket is the
 * state these methods share: each call reads it as input and overwrites it with the ticket the
 * service hands back. Exceptions raised inside the try block become failed results tagged
 * Technical, while failures reported by the service itself are tagged Service.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using WS = RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl
    {
        /// <summary>
        /// Asks the service to delete the profile with the given id. Apart from the ServiceResult,
        /// nothing comes back.
        /// </summary>
        public ServiceResult ProfileDestroy(string id)
        {
            LogMethodHeader("ProfileDestroy");
            // Request values are logged before anything is sent. A null id and an empty id both
            // concatenate to "[]", so the log cannot tell them apart.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult retVal = null;

            try
            {
                // Arguments are converted inside the try block, so a value that fails conversion
                // produces a technical failure result instead of an exception for the caller.
                string p_id = Convert.ToWS_String(id);

                // The current ticket is read as an input, and the same field receives the ticket
                // returned by the service. Each call therefore uses the ticket left by the
                // previous call, and every method in this class overwrites that shared field.
                var result = m_pProxy.ProfileDestroy(m_authenticationTicket, p_id, out m_authenticationTicket);

                var isSuccess = result.Success;

                // The service's own outcome becomes the ServiceResult and is logged under the
                // Service category, which keeps service-side failures apart from client-side
                // exceptions logged under Technical.
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // The response entry is written only on success. This operation has no output
                // values, so the entry carries no parameters.
                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                // An exception from conversion, the proxy call or result wrapping is turned into a
                // failed result here, so the method returns rather than throwing.
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the profile list from the service and converts it into interface ProfileInfo
        /// objects.
        /// </summary>
        public ServiceResult ProfileGetList(out ProfileInfo[] profileList)
        {
            LogMethodHeader("ProfileGetList");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult retVal = null;
            // The out array starts as null, so callers see null when the service reports failure
            // or an exception is caught.
            profileList = null;

            try
            {
                WS.ProfileInfo[] p_profileList = null;

                // The proxy fills an array of its own ProfileInfo type, and that array is read
                // only when the result is successful.
                var result = m_pProxy.ProfileGetList(m_authenticationTicket, out p_profileList, out m_authenticationTicket);

                if (result.Success)
                {
                    // Conversion runs only on success, so whatever the proxy returned on a failed
                    // call is never exposed to the caller.
                    profileList = Convert.ToInterface_Array_ProfileInfo(p_profileList);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // Only the array's size is logged, never its items. Three entries log as "<Array,
                // Length=3>" and a null array logs as "<Array, null>".
                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "profileList", "<Array" + (profileList == null ? ", null" : ", Length=" + profileList.Length) + ">");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Sends a changed profile to the service. The only answer is success or failure.
        /// </summary>
        public ServiceResult ProfileUpdate(ProfileInfo profileInfo)
        {
            LogMethodHeader("ProfileUpdate");
            // Only the type name and whether the argument is null are logged, never its field
            // values.
            LogMethodParams(MethodParametersType.Request, "profileInfo", "<ProfileInfo" + (profileInfo == null ? ", null" : "") + ">");

            ServiceResult retVal = null;

            try
            {
                // The whole object is converted to the proxy's ProfileInfo inside the try block,
                // so a conversion error is reported as a technical failure.
                WS.ProfileInfo p_profileInfo = Convert.ToWS_ProfileInfo(profileInfo);

                var result = m_pProxy.ProfileUpdate(m_authenticationTicket, p_profileInfo, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Creates a qualification from a name, display name and description. The id assigned by
        /// the service is returned through id.
        /// </summary>
        public ServiceResult QualificationCreate(string name, string displayName, string description, out string id)
        {
            LogMethodHeader("QualificationCreate");
            // All three text values are logged in brackets. As with other strings here, null and
            // empty values both appear as "[]".
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]");

            ServiceResult retVal = null;
            // The id stays null unless the service reports success.
            id = null;

            try
            {
                string p_name = Convert.ToWS_String(name);
                string p_displayName = Convert.ToWS_String(displayName);
                string p_description = Convert.ToWS_String(description);
                // p_id is filled by the proxy call and is converted back only on success.
                string p_id = null;

                var result = m_pProxy.QualificationCreate(m_authenticationTicket, p_name, p_displayName, p_description, out p_id, out m_authenticationTicket);

                if (result.Success)
                {
                    // For example, if the service answers with id q1, the caller receives q1 and
                    // the response log shows "[q1]".
                    id = Convert.ToInterface_String(p_id);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Deletes the qualification with the given id. It is structured like ProfileDestroy and
        /// differs only in the proxy operation it calls.
        /// </summary>
        public ServiceResult QualificationDestroy(string id)
        {
            LogMethodHeader("QualificationDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult retVal = null;

            try
            {
                // The id is converted to the proxy's string form inside the try block, so a
                // conversion error becomes a failed result.
                string p_id = Convert.ToWS_String(id);

                var result = m_pProxy.QualificationDestroy(m_authenticationTicket, p_id, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                // Exceptions become a Technical failure, so callers must check Success instead of
                // catching.
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Lists the qualification assignments for one item, which is selected by its item type
        /// together with its id.
        /// </summary>
        public ServiceResult QualificationGetAssignments(AuthorizedItemType authItemType, string id, out QualificationAssignmentInfo[] qualificationEntryList)
        {
            LogMethodHeader("QualificationGetAssignments");
            // The item type is logged through ToString, ahead of the id.
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");

            ServiceResult retVal = null;
            qualificationEntryList = null;

            try
            {
                // The interface item type is mapped to the proxy's AuthorizedItemType before being
                // sent.
                WS.AuthorizedItemType p_authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                string p_id = Convert.ToWS_String(id);
                WS.QualificationAssignmentInfo[] p_qualificationEntryList = null;

                var result = m_pProxy.QualificationGetAssignments(m_authenticationTicket, p_authItemType, p_id, out p_qualificationEntryList, out m_authenticationTicket);

                if (result.Success)
                {
                    // The assignment array is converted only when the service reports success;
                    // otherwise the out value stays null.
                    qualificationEntryList = Convert.ToInterface_Array_QualificationAssignmentInfo(p_qualificationEntryList);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // As with the other lists, only the length or null state of the converted array is
                // logged.
                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "qualificationEntryList", "<Array" + (qualificationEntryList == null ? ", null" : ", Length=" + qualificationEntryList.Length) + ">");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the qualification list from the service and returns it as interface
        /// QualificationInfo objects.
        /// </summary>
        public ServiceResult QualificationGetList(out QualificationInfo[] qualificationList)
        {
            LogMethodHeader("QualificationGetList");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult retVal = null;
            // Null is the out value for both service failure and caught exceptions, so Success is
            // the only way to tell an empty answer from a failed one.
            qualificationList = null;

            try
            {
                WS.QualificationInfo[] p_qualificationList = null;

                var result = m_pProxy.QualificationGetList(m_authenticationTicket, out p_qualificationList, out m_authenticationTicket);

                if (result.Success)
                {
                    // Conversion happens only on a successful result.
                    qualificationList = Convert.ToInterface_Array_QualificationInfo(p_qualificationList);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "qualificationList", "<Array" + (qualificationList == null ? ", null" : ", Length=" + qualificationList.Length) + ">");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Removes the named qualification from a party on the item given by type and id.
        /// propagateToSubItems is forwarded unchanged to the service.
        /// </summary>
        public ServiceResult QualificationRemoveAssignment(string qualificationName, AuthorizedItemType authItemType, string id, string partyName, bool propagateToSubItems)
        {
            LogMethodHeader("QualificationRemoveAssignment");
            // All five arguments are logged, and the flag appears as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Request, "qualificationName", "[" + qualificationName + "]", "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyName", "[" + partyName + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

            ServiceResult retVal = null;

            try
            {
                string p_qualificationName = Convert.ToWS_String(qualificationName);
                WS.AuthorizedItemType p_authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                string p_id = Convert.ToWS_String(id);
                string p_partyName = Convert.ToWS_String(partyName);
                // The flag goes through the same conversion step as the other arguments before the
                // call.
                bool p_propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);

                // Arguments are passed in the order the proxy operation declares, with the ticket
                // first and the returned ticket last.
                var result = m_pProxy.QualificationRemoveAssignment(m_authenticationTicket, p_qualificationName, p_authItemType, p_id, p_partyName, p_propagateToSubItems, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Assigns the named qualification to a party on the item given by type and id. It takes
        /// the same arguments as QualificationRemoveAssignment, but calls the proxy's set
        /// operation.
        /// </summary>
        public ServiceResult QualificationSetAssignment(string qualificationName, AuthorizedItemType authItemType, string id, string partyName, bool propagateToSubItems)
        {
            LogMethodHeader("QualificationSetAssignment");
            LogMethodParams(MethodParametersType.Request, "qualificationName", "[" + qualificationName + "]", "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyName", "[" + partyName + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

            ServiceResult retVal = null;

            try
            {
                string p_qualificationName = Convert.ToWS_String(qualificationName);
                WS.AuthorizedItemType p_authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                string p_id = Convert.ToWS_String(id);
                string p_partyName = Convert.ToWS_String(partyName);
                bool p_propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);

                // Like the removal, this call returns no data; only the result and the refreshed
                // ticket come back.
                var result = m_pProxy.QualificationSetAssignment(m_authenticationTicket, p_qualificationName, p_authItemType, p_id, p_partyName, p_propagateToSubItems, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Sends a changed qualification to the service. Only whether the argument is null is
        /// logged, not its contents.
        /// </summary>
        public ServiceResult QualificationUpdate(QualificationInfo qualificationInfo)
        {
            LogMethodHeader("QualificationUpdate");
            LogMethodParams(MethodParametersType.Request, "qualificationInfo", "<QualificationInfo" + (qualificationInfo == null ? ", null" : "") + ">");

            ServiceResult retVal = null;

            try
            {
                // The whole object is converted to the proxy's QualificationInfo inside the try
                // block.
                WS.QualificationInfo p_qualificationInfo = Convert.ToWS_QualificationInfo(qualificationInfo);

                var result = m_pProxy.QualificationUpdate(m_authenticationTicket, p_qualificationInfo, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Creates a relationship of the given type from one object to another. It returns the full
        /// RelationshipInfo built by the service, not just an id.
        /// </summary>
        public ServiceResult RelationshipCreate(string relTypeId, string objectFromId, string objectToId, out RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipCreate");
            // The type id and both object ids are logged in brackets before the call.
            LogMethodParams(MethodParametersType.Request, "relTypeId", "[" + relTypeId + "]", "objectFromId", "[" + objectFromId + "]", "objectToId", "[" + objectToId + "]");

            ServiceResult retVal = null;
            relationshipInfo = null;

            try
            {
                string p_relTypeId = Convert.ToWS_String(relTypeId);
                string p_objectFromId = Convert.ToWS_String(objectFromId);
                string p_objectToId = Convert.ToWS_String(objectToId);
                // The proxy fills this with its own RelationshipInfo, which is read only on
                // success.
                WS.RelationshipInfo p_relationshipInfo = null;

                var result = m_pProxy.RelationshipCreate(m_authenticationTicket, p_relTypeId, p_objectFromId, p_objectToId, out p_relationshipInfo, out m_authenticationTicket);

                if (result.Success)
                {
                    // The returned object is converted to the interface type only when the service
                    // reports success.
                    relationshipInfo = Convert.ToInterface_RelationshipInfo(p_relationshipInfo);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // The response log records only whether a relationship object came back, not its
                // fields.
                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Deletes the relationship with the given id and returns just the outcome.
        /// </summary>
        public ServiceResult RelationshipDestroy(string id)
        {
            LogMethodHeader("RelationshipDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult retVal = null;

            try
            {
                string p_id = Convert.ToWS_String(id);

                var result = m_pProxy.RelationshipDestroy(m_authenticationTicket, p_id, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Reads the attribute values of one relationship and returns them as interface
        /// AttrValueInfo objects.
        /// </summary>
        public ServiceResult RelationshipGetAttrValues(string id, out AttrValueInfo[] attrValueList)
        {
            LogMethodHeader("RelationshipGetAttrValues");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult retVal = null;
            // The out array is null until a successful answer has been converted.
            attrValueList = null;

            try
            {
                string p_id = Convert.ToWS_String(id);
                WS.AttrValueInfo[] p_attrValueList = null;

                var result = m_pProxy.RelationshipGetAttrValues(m_authenticationTicket, p_id, out p_attrValueList, out m_authenticationTicket);

                if (result.Success)
                {
                    // Conversion runs only on success, so a failed call never exposes the proxy's
                    // array.
                    attrValueList = Convert.ToInterface_Array_AttrValueInfo(p_attrValueList);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "attrValueList", "<Array" + (attrValueList == null ? ", null" : ", Length=" + attrValueList.Length) + ">");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the details of one relationship by id. It uses the same conversion as
        /// RelationshipCreate.
        /// </summary>
        public ServiceResult RelationshipGetInfo(string id, out RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult retVal = null;
            relationshipInfo = null;

            try
            {
                string p_id = Convert.ToWS_String(id);
                WS.RelationshipInfo p_relationshipInfo = null;

                var result = m_pProxy.RelationshipGetInfo(m_authenticationTicket, p_id, out p_relationshipInfo, out m_authenticationTicket);

                if (result.Success)
                {
                    // The relationship is converted back only when the service reports success;
                    // otherwise the out value stays null.
                    relationshipInfo = Convert.ToInterface_RelationshipInfo(p_relationshipInfo);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Writes a set of attribute values to one relationship.
        /// </summary>
        public ServiceResult RelationshipSetAttrValues(string id, AttrValueInfo[] attrValueList)
        {
            LogMethodHeader("RelationshipSetAttrValues");
            // The request log shows only the incoming array's length or null state, never the
            // individual values.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrValueList", "<Array" + (attrValueList == null ? ", null" : ", Length=" + attrValueList.Length) + ">");

            ServiceResult retVal = null;

            try
            {
                string p_id = Convert.ToWS_String(id);
                // The whole array is converted to the proxy's AttrValueInfo array in one step
                // inside the try block.
                WS.AttrValueInfo[] p_attrValueList = Convert.ToWS_Array_AttrValueInfo(attrValueList);

                var result = m_pProxy.RelationshipSetAttrValues(m_authenticationTicket, p_id, p_attrValueList, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Sends a changed relationship to the service and returns only the outcome.
        /// </summary>
        public ServiceResult RelationshipUpdate(RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipUpdate");
            LogMethodParams(MethodParametersType.Request, "relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");

            ServiceResult retVal = null;

            try
            {
                WS.RelationshipInfo p_relationshipInfo = Convert.ToWS_RelationshipInfo(relationshipInfo);

                var result = m_pProxy.RelationshipUpdate(m_authenticationTicket, p_relationshipInfo, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Changes the attribute type used by one relationship attribute definition. Both ids are
        /// forwarded as strings.
        /// </summary>
        public ServiceResult RelAttrDefChangeAttrType(string relAttrDefId, string attrTypeId)
        {
            LogMethodHeader("RelAttrDefChangeAttrType");
            LogMethodParams(MethodParametersType.Request, "relAttrDefId", "[" + relAttrDefId + "]", "attrTypeId", "[" + attrTypeId + "]");

            ServiceResult retVal = null;

            try
            {
                string p_relAttrDefId = Convert.ToWS_String(relAttrDefId);
                string p_attrTypeId = Convert.ToWS_String(attrTypeId);

                // No data comes back apart from the result and the ticket that replaces the shared
                // one.
                var result = m_pProxy.RelAttrDefChangeAttrType(m_authenticationTicket, p_relAttrDefId, p_attrTypeId, out m_authenticationTicket);

                var isSuccess = result.Success;

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Asks whether one relationship attribute definition is indexed.
        /// </summary>
        public ServiceResult RelAttrDefGetIndexed(string id, out bool indexed)
        {
            LogMethodHeader("RelAttrDefGetIndexed");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            ServiceResult retVal = null;
            // The out flag starts as false, so a false value means "not indexed" only when the
            // result reports success.
            indexed = false;

            try
            {
                string p_id = Convert.ToWS_String(id);
                bool p_indexed = false;

                var result = m_pProxy.RelAttrDefGetIndexed(m_authenticationTicket, p_id, out p_indexed, out m_authenticationTicket);

                if (result.Success)
                {
                    // The proxy's flag is converted back only on success.
                    indexed = Convert.ToInterface_Boolean(p_indexed);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // The response log shows the flag as "[True]" or "[False]".
                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "indexed", "[" + indexed.ToString() + "]");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the details of one relationship attribute definition by its id.
        /// </summary>
        public ServiceResult RelAttrDefGetInfo(string relAttrDefId, out RelAttrDefInfo relAttrDefInfo)
        {
            LogMethodHeader("RelAttrDefGetInfo");
            LogMethodParams(MethodParametersType.Request, "relAttrDefId", "[" + relAttrDefId + "]");

            ServiceResult retVal = null;
            relAttrDefInfo = null;

            try
            {
                string p_relAttrDefId = Convert.ToWS_String(relAttrDefId);
                WS.RelAttrDefInfo p_relAttrDefInfo = null;

                var result = m_pProxy.RelAttrDefGetInfo(m_authenticationTicket, p_relAttrDefId, out p_relAttrDefInfo, out m_authenticationTicket);

                if (result.Success)
                {
                    // The definition is converted to the interface type only on success; otherwise
                    // relAttrDefInfo stays null.
                    relAttrDefInfo = Convert.ToInterface_RelAttrDefInfo(p_relAttrDefInfo);
                }

                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                LogMethodParams(MethodParametersType.Response,
                                "relAttrDefInfo", "<RelAttrDefInfo" + (relAttrDefInfo == null ? ", null" : "") + ">");
            }
            catch (Exception exc)
            {
                retVal = CreateServiceResultFailed(exc);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            // On every path retVal is set, either from the service's answer or from the caught
            // exception.
            return retVal;
        }
    }
}
