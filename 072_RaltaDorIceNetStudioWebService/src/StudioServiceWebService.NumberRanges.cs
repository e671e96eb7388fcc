using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using RaltaDor.IceNet.Web.Service.TicketBased;
using T_S = RaltaDor.IceNet.Domain.Development.Service;
using C_S = RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    /// <summary>
    /// Provides an interface to adminstrative IceNet functions.
    /// </summary>
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        /// <summary>
        /// Calls GuiServiceSyncObjectsAndRelationships
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="objectIdList">List of client-known object IDs.</param>
        /// <param name="relationshipIdList">List of client-known relationship IDs.</param>
        /// <param name="deletedObjectIdList">List of deleted client-known object IDs.</param>
        /// <param name="deletedRelationshipIdList">List of deleted client-known relationship IDs.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod]
        public ServiceResult GuiServiceSyncObjectsAndRelationships(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("ObjectIdList")] string[] objectIdList,
            [XmlElement("RelationshipIdList")] string[] relationshipIdList,
            [XmlElement("DeletedObjectIdList")] out string[] deletedObjectIdList,
            [XmlElement("DeletedRelationshipIdList")] out string[] deletedRelationshipIdList,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // Every method in this class follows the same shape: log the call, authenticate, build
            // a fresh core service, run it, copy the outputs back, and report Passed or Failed.
            // Only the argument and result conversions differ between methods.
            LogMethodHeader("GuiServiceSyncObjectsAndRelationships");
            // Arrays are logged by length only, never by content, so large ID lists do not flood
            // the log. A null array is logged as "null", which keeps it distinct from an empty
            // array ("Length=0").
            LogMethodParams(MethodParametersType.Request, "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">", "relationshipIdList", "<Array, " + (relationshipIdList == null ? "null" : "Length=" + relationshipIdList.Length.ToString()) + ">");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            // Every out parameter has to be assigned before any return, the early return in the
            // catch block included. Seeding the updated ticket with the incoming one means that if
            // authentication throws before it assigns a new ticket, the caller gets back the
            // ticket it sent.
            authTicketUpdate = authTicket;
            // These stay null unless the core call succeeds. If the second copy below throws, the
            // first list may already be set even though the result is Failed.
            deletedObjectIdList = null;
            deletedRelationshipIdList = null;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                // A new service instance is created on every call, so these handlers are attached
                // exactly once per instance and do not pile up across requests. They must be
                // attached before the service executes.
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string[] svc_o_objectIdList = Convert.ToCore_Array_String(objectIdList);
                string[] svc_o_relationshipIdList = Convert.ToCore_Array_String(relationshipIdList);

                string[] svc_o_deletedObjectIdList = null;
                string[] svc_o_deletedRelationshipIdList = null;
                // The core call reports which of the client-known IDs no longer exist. The client
                // can then drop them locally.
                service.GuiServiceSyncObjectsAndRelationships(svc_o_objectIdList, svc_o_relationshipIdList, out svc_o_deletedObjectIdList, out svc_o_deletedRelationshipIdList);

                // -- 5. Copy results
                deletedObjectIdList = Convert.ToWS_Array_String(svc_o_deletedObjectIdList);
                deletedRelationshipIdList = Convert.ToWS_Array_String(svc_o_deletedRelationshipIdList);
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                // Exceptions never leave the web method. They become a Failed ServiceResult, so a
                // SOAP client sees failure only through the result and never as a SOAP fault.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                // On failure this returns early, so the response parameters are never logged. The
                // out values keep whatever was assigned so far.
                return serviceResult;
            }
            // Passed is produced only when every step in the try block completed without throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The response parameters are logged after the service result, so in the log the
            // outcome line comes before the returned values.
            LogMethodParams(MethodParametersType.Response, "deletedObjectIdList", "<Array, " + (deletedObjectIdList == null ? "null" : "Length=" + deletedObjectIdList.Length.ToString()) + ">", "deletedRelationshipIdList", "<Array, " + (deletedRelationshipIdList == null ? "null" : "Length=" + deletedRelationshipIdList.Length.ToString()) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeCreate
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="name">Internal name of the number range (no spaces).</param>
        /// <param name="displayName">Display name of the number range.</param>
        /// <param name="description">Description of the number range.</param>
        /// <param name="minValue">Minimum allowed number value (>= 0).</param>
        /// <param name="maxValue">Maximum allowed number value (1 - 999999999).</param>
        /// <param name="id">The ID of the newly created number range.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Creates a number range and returns its ID.")]
        public ServiceResult NumberRangeCreate(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Name")] string name,
            [XmlElement("DisplayName")] string displayName,
            [XmlElement("Description")] string description,
            [XmlElement("MinValue")] long minValue,
            [XmlElement("MaxValue")] long maxValue,
            [XmlElement("Id")] out string id,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeCreate");
            // String arguments are wrapped in brackets so leading or trailing spaces show up in
            // the log. A null string and an empty string both appear as "[]".
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "minValue", "[" + minValue.ToString() + "]", "maxValue", "[" + maxValue.ToString() + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // On failure the caller receives a null ID. A non-null ID is only returned after a
            // successful create.
            id = null;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_name = Convert.ToCore_String(name);
                string svc_i_displayName = Convert.ToCore_String(displayName);
                string svc_i_description = Convert.ToCore_String(description);
                long svc_i_minValue = Convert.ToCore_Int64(minValue);
                // The documented range rules for the minimum and maximum values are not checked
                // here. Whatever the client sends is passed through to the core service, and a
                // rejection there arrives as a Failed result.
                long svc_i_maxValue = Convert.ToCore_Int64(maxValue);

                String svc_o_id = null;
                service.NumberRangeCreate(svc_i_name, svc_i_displayName, svc_i_description, svc_i_minValue, svc_i_maxValue, out svc_o_id);

                // -- 5. Copy results
                id = Convert.ToWS_String(svc_o_id);
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The new ID is logged so a created range can be traced back to this call.
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeDelete
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="id">ID of the number range to delete.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Deletes a specific number range.")]
        public ServiceResult NumberRangeDelete(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeDelete");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_id = Convert.ToCore_String(id);

                // Deletion returns no data. Success is signalled only by the Passed result.
                service.NumberRangeDelete(svc_i_id);

                // -- 5. Copy results
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeGetInfo
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="id">ID of the number range to query.</param>
        /// <param name="numberRangeInfo">Number range info.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Retrieves the data of the number range.")]
        public ServiceResult NumberRangeGetInfo(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("NumberRangeInfo")] out NumberRangeInfo numberRangeInfo,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // This stays null on failure. The response log marks it as ", null" when the core
            // returned no info.
            numberRangeInfo = null;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_id = Convert.ToCore_String(id);

                T_S.NumberRangeInfo svc_o_numberRangeInfo = default(T_S.NumberRangeInfo);
                // The converted info is returned to the client as-is. Its fields are not logged,
                // only whether it is null.
                service.NumberRangeGetInfo(svc_i_id, out svc_o_numberRangeInfo);

                // -- 5. Copy results
                numberRangeInfo = Convert.ToWS_NumberRangeInfo(svc_o_numberRangeInfo);
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">");
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeGetList
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="numberRangeList">List of all number ranges.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Retrieves all number ranges.")]
        public ServiceResult NumberRangeGetList(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("NumberRangeList")] out NumberRangeInfo[] numberRangeList,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeGetList");
            LogMethodParams(MethodParametersType.Request);

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // This stays null on failure. An empty list from the core is logged as "Length=0".
            numberRangeList = null;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                T_S.NumberRangeInfo[] svc_o_numberRangeList = null;
                // The core fills the whole list in one call. There is no paging at this layer.
                service.NumberRangeGetList(out svc_o_numberRangeList);

                // -- 5. Copy results
                numberRangeList = Convert.ToWS_Array_NumberRangeInfo(svc_o_numberRangeList);
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "numberRangeList", "<Array, " + (numberRangeList == null ? "null" : "Length=" + numberRangeList.Length.ToString()) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeGetNextValueBlock
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="id">ID of the number range to query.</param>
        /// <param name="blockSize">The size of the range.</param>
        /// <param name="value">The first number of the range.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Retrieves a block of subsequent numbers from a number range. Set the BlockSize argument to 1 to retrieve a single number.")]
        public ServiceResult NumberRangeGetNextValueBlock(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("BlockSize")] int blockSize,
            [XmlElement("Value")] out long value,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeGetNextValueBlock");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "blockSize", "[" + blockSize.ToString() + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // A value of 0 is also what the caller sees on failure, so only the ServiceResult
            // tells a real 0 apart from an error.
            value = 0;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_id = Convert.ToCore_String(id);
                // The block size is passed through without a range check here. The method
                // description says to use 1 to fetch a single number.
                int svc_i_blockSize = Convert.ToCore_Int32(blockSize);

                Int64 svc_o_value = 0;
                // The returned value is the first number of a consecutive block. For example, with
                // blockSize 5 and value 100, the caller owns 100 to 104.
                service.NumberRangeGetNextValueBlock(svc_i_id, svc_i_blockSize, out svc_o_value);

                // -- 5. Copy results
                value = Convert.ToWS_Int64(svc_o_value);
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the first number of the block is logged. The block size appears in the request
            // log.
            LogMethodParams(MethodParametersType.Response, "value", "[" + value.ToString() + "]");
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeGetNextValuePreviews
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="ids">IDs of relevant number ranges.</param>
        /// <param name="previewValues">Preview values of the number ranges. The order corresponds to the order of the ID list.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Retrieves preview values for a list of number ranges. The order of the PreviewValues result corresponds to the order of Ids.")]
        public ServiceResult NumberRangeGetNextValuePreviews(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Ids")] string[] ids,
            [XmlElement("PreviewValues")] out long[] previewValues,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeGetNextValuePreviews");
            LogMethodParams(MethodParametersType.Request, "ids", "<Array, " + (ids == null ? "null" : "Length=" + ids.Length.ToString()) + ">");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // This stays null on failure. On success the documentation promises one preview per
            // ID, in the same order as Ids.
            previewValues = null;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string[] svc_i_ids = Convert.ToCore_Array_String(ids);

                Int64[] svc_o_previewValues = null;
                // Previews are read for every ID in a single core call. The n-th preview belongs
                // to the n-th ID.
                service.NumberRangeGetNextValuePreviews(svc_i_ids, out svc_o_previewValues);

                // -- 5. Copy results
                previewValues = Convert.ToWS_Array_Int64(svc_o_previewValues);
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the number of previews is logged. Comparing it with the request's ids length
            // shows whether the counts match.
            LogMethodParams(MethodParametersType.Response, "previewValues", "<Array, " + (previewValues == null ? "null" : "Length=" + previewValues.Length.ToString()) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeReset
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="id">ID of the number range to reset.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Resets a number range.")]
        public ServiceResult NumberRangeReset(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeReset");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_id = Convert.ToCore_String(id);

                // Reset returns no data. Success is signalled only by the Passed result.
                service.NumberRangeReset(svc_i_id);

                // -- 5. Copy results
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Calls NumberRangeUpdate
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="numberRangeInfo">New number range data.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Updates the data of a number range.")]
        public ServiceResult NumberRangeUpdate(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("NumberRangeInfo")] NumberRangeInfo numberRangeInfo,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("NumberRangeUpdate");
            // Only whether the update data is null is logged, not its fields.
            LogMethodParams(MethodParametersType.Request, "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                T_S.NumberRangeInfo svc_i_numberRangeInfo = Convert.ToCore_NumberRangeInfo(numberRangeInfo);

                service.NumberRangeUpdate(svc_i_numberRangeInfo);

                // -- 5. Copy results
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Calls ObjAttrDefGetIndexed
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="id">n/a.</param>
        /// <param name="indexed">n/a.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod]
        public ServiceResult ObjAttrDefGetIndexed(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("Indexed")] out bool indexed,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("ObjAttrDefGetIndexed");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;
            // A value of false is also returned on failure, so the caller must check the
            // ServiceResult before trusting it.
            indexed = false;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_id = Convert.ToCore_String(id);

                bool svc_o_indexed = false;
                // This only reads the indexed flag for the given ID and changes nothing.
                service.ObjAttrDefGetIndexed(svc_i_id, out svc_o_indexed);

                // -- 5. Copy results
                indexed = Convert.ToWS_Boolean(svc_o_indexed);
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "indexed", "[" + indexed.ToString() + "]");
            return serviceResult;
        }

        /// <summary>
        /// Calls ObjAttrDefSetIndexed
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="id">n/a.</param>
        /// <param name="indexed">n/a.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod]
        public ServiceResult ObjAttrDefSetIndexed(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("Indexed")] bool indexed,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("ObjAttrDefSetIndexed");
            // Both the ID and the requested flag value are logged, so each toggle can be traced.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "indexed", "[" + indexed.ToString() + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_id = Convert.ToCore_String(id);
                bool svc_i_indexed = Convert.ToCore_Boolean(indexed);

                // The core applies the flag. Nothing is returned beyond the Passed or Failed
                // result.
                service.ObjAttrDefSetIndexed(svc_i_id, svc_i_indexed);

                // -- 5. Copy results
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Calls ObjectChangeObjType
        /// </summary>
        /// <param name="authTicket">Authentication ticket.</param>
        /// <param name="id">The object&apos;s ID.</param>
        /// <param name="objTypeId">ID of another object type that&apos;s base object type is the base object type of the object&apos;s current object type.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket.</param>
        [WebMethod(Description = "Changes the object type of an object.")]
        public ServiceResult ObjectChangeObjType(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("ObjTypeId")] string objTypeId,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("ObjectChangeObjType");
            // Both the object ID and the target type ID are logged before authentication, so
            // rejected calls are recorded too.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]");

            // -- 0. Parepare service result and update authentication ticket
            ServiceResult serviceResult = null;
            authTicketUpdate = authTicket;

            try
            {
                // -- 1. Authenticate by ticket and update authentication ticket
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // -- 2. Create service instance
                T_S.StudioService service = C_S.ServiceFactory.CreateService<T_S.StudioService>();

                // -- 3. Assign providers.
                service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // -- 4. Execute service
                string svc_i_id = Convert.ToCore_String(id);
                string svc_i_objTypeId = Convert.ToCore_String(objTypeId);

                // Per the parameter documentation, the target type must share a base object type
                // with the object's current type. That rule is not checked here, and a rejection
                // surfaces as a Failed result.
                service.ObjectChangeObjType(svc_i_id, svc_i_objTypeId);

                // -- 5. Copy results
            }
            catch (Exception ex)
            {
                // -- Exception handling
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // There are no response values to log, so this records only the end of the response.
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

    }
}
