using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Studio.Web.Service
{
#if WS_REPEAT // repeats of the attributes on StudioServiceWebService.cs (the ones built; CS0579)
    [WebService(Namespace = "http://ice.raltador.de/studio/8.0")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
#endif
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        /// <summary>Creates an object of a specific type and returns its ID.</summary>
        /// <param name="folderId">Id of the folder object the new object is placed.
        /// May not be empty.</param>
        /// <param name="name">Name of the object. 
        /// May not be empty.</param>
        /// <param name="description">Description of the object. 
        /// May be empty.</param>
        /// <param name="objTypeId">Id of the type of the new object. Object types can be retrieved
        /// using the Configuration.ConfGetObjTypes method.
        /// May not be empty.</param>
        /// <param name="objectInfo">Data of the new object.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Creates an object of a specific type and returns its ID.")]
        public ServiceResult ObjectCreate(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("FolderId")]string folderId,
            [XmlElement("Name")]string name,
            [XmlElement("Description")]string description,
            [XmlElement("ObjTypeId")]string objTypeId,
            [XmlElement("ObjectInfo")]out ObjectInfoEx objectInfo,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectCreate));
            LogMethodParams(MethodParametersType.Request,
            nameof(folderId), $"[{folderId}]",
            nameof(name), $"[{name}]",
            nameof(description), $"[{description}]",
            nameof(objTypeId), $"[{objTypeId}]");

            var serviceResult = default(ServiceResult);
            // Until AuthenticateUserAndUpdateTicket replaces it, the caller's ticket is what is
            // echoed back. If authentication throws, the failed result still returns the ticket
            // exactly as sent, so the out parameter is never left unassigned.
            authTicketUpdate = authTicket;
            objectInfo = default(ObjectInfoEx);

            try
            {
                // Authentication runs before the service is created and before any input is
                // converted. A rejected ticket is caught below and becomes a failed result, so the
                // domain service is never reached for it.
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // A new StudioService is created on every call. Its authorization and
                // infrastructure providers are wired to this web service instance before any
                // operation runs, so the domain call can ask for them.
                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // Each wire string goes through Convert.ToCore_String before it reaches the domain
                // layer. Empty or null values are passed on and not rejected here, so the "may not
                // be empty" rules in the documentation are left to the domain service.
                var coreFolderId = Convert.ToCore_String(folderId);
                var coreName = Convert.ToCore_String(name);
                var coreDescription = Convert.ToCore_String(description);
                var coreObjTypeId = Convert.ToCore_String(objTypeId);
                // The domain type is named in full because an ObjectInfoEx of the web service
                // layer is also in scope. The two are separate types, and ToWS_ObjectInfoEx maps
                // one to the other.
                var coreObjectinfo = default(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);

                ioc.ObjectCreate(coreFolderId, coreName, coreDescription, coreObjTypeId, out coreObjectinfo);

                // The result is mapped only after the domain call returns normally. If that call
                // throws, objectInfo stays at the default set before the try block.
                objectInfo = Convert.ToWS_ObjectInfoEx(coreObjectinfo);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectCreate), e);
                // Every exception, including a failed authentication, is turned into a failed
                // ServiceResult rather than a SOAP fault. Callers must check the result and cannot
                // rely on a fault.
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                // On failure the method returns here, so the response parameters are never logged
                // for a failed call.
                return serviceResult;
            }

            // A passed result is created only after the try block finishes without an exception.
            // The success path and the catch path are the only two exits.
            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(objectInfo), $"<ObjectInfoEx{(objectInfo == null ? ", null" : "")}>");
            return serviceResult;
        }

        /// <summary>Creates a key for an object.</summary>
        /// <param name="id">The ID of the object. 
        /// May not be empty.</param>
        /// <param name="key">The key to be linked to the object. 
        /// May not be empty.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Creates a key for an object.")]
        public ServiceResult ObjectCreateKey(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("key")]string key,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            // This follows the same pattern as ObjectCreate: log the request, authenticate, call
            // the domain service, then map the result to a pass or a fail.
            LogMethodHeader(nameof(ObjectCreateKey));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]",
            nameof(key), $"[{key}]");

            var serviceResult = default(ServiceResult);
            // The incoming ticket is returned unchanged if authentication fails before an updated
            // ticket is issued.
            authTicketUpdate = authTicket;

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                var coreKey = Convert.ToCore_String(key);

                // Nothing is returned from this call, so success depends only on it not throwing.
                ioc.ObjectCreateKey(coreId, coreKey);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectCreateKey), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            // A success response for this method carries no output values, so only the response
            // marker is logged.
            this.LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>Deletes a key of an object.</summary>
        /// <param name="id">The ID of the object. 
        /// May not be empty.</param>
        /// <param name="key">The key to be deleted. 
        /// May not be empty.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Deletes a key of an object.")]
        public ServiceResult ObjectDeleteKey(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("Key")]string key,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectDeleteKey));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]",
            nameof(key), $"[{key}]");

            var serviceResult = default(ServiceResult);
            // The incoming ticket is returned unchanged if authentication fails before an updated
            // ticket is issued.
            authTicketUpdate = authTicket;

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                var coreKey = Convert.ToCore_String(key);

                // Nothing is returned from this call, so success depends only on it not throwing.
                ioc.ObjectDeleteKey(coreId, coreKey);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectDeleteKey), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>Deletes an object.</summary>
        /// <param name="id">The ID of the object to be deleted. 
        /// May not be empty.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Deletes an object.")]
        public ServiceResult ObjectDestroy(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectDestroy));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]");

            var serviceResult = default(ServiceResult);
            // The incoming ticket is returned unchanged if authentication fails before an updated
            // ticket is issued.
            authTicketUpdate = authTicket;

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);

                // Nothing is returned from this call. A failure to delete reaches the caller only
                // as an exception, which the catch block turns into a failed result.
                ioc.ObjectDestroy(coreId);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectDestroy), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Exports an object's data as XML and returns it as a byte array. Unlike the other
        /// operations, this attribute has no Description, so the generated service description
        /// shows no text for it.
        /// </summary>
        [WebMethod]
        public ServiceResult ObjectExportDataXml(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("XmlContent")] out byte[] xmlContent,
           [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectExportDataXml));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // The default byte array is null, not an empty array. Callers of a failed export
            // receive no content at all.
            xmlContent = default(byte[]);
            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);

                var coreXmlContent = default(byte[]);

                ioc.ObjectExportDataXml(coreId, out coreXmlContent);

                // The bytes are passed through ToWS_Array_Byte and are never parsed as XML in this
                // method.
                xmlContent = Convert.ToWS_Array_Byte(coreXmlContent);

            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectExportDataXml), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(xmlContent), $"<Array, {(xmlContent == null ? "null" : "Length=" + xmlContent.Length)}>");
            return serviceResult;
        }

        /// <summary>Retrieves the detailed data of an object, including its attribute values.</summary>
        /// <param name="id">The ID of the object. May not be empty.</param>
        /// <param name="objectDetail">The detailed data of the object.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Retrieves the detailed data of an object, including its attribute values.")]
        public ServiceResult ObjectGetDetails(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("ObjectDetail")]out ObjectDetail objectDetail,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectGetDetails));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // objectDetail stays null on any failure, including a failed authentication.
            objectDetail = default(ObjectDetail);

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                // The domain ObjectDetail is named in full to keep it apart from the web service
                // type with the same name.
                var coreObjectdetail = default(RaltaDor.IceNet.Domain.Development.Service.ObjectDetail);

                ioc.ObjectGetDetails(coreId, out coreObjectdetail);

                objectDetail = Convert.ToWS_ObjectDetail(coreObjectdetail);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectGetDetails), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(objectDetail), $"<ObjectDetail{(objectDetail == null ? ", null" : "")}>");
            return serviceResult;
        }

        /// <summary>Retrieves the data of an object.</summary>
        /// <param name="id">Id of the object.
        /// May not be empty.</param>
        /// <param name="objectInfo">The Data of the object.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Retrieves the data of an object.")]
        public ServiceResult ObjectGetInfo(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("ObjectInfo")]out ObjectInfoEx objectInfo,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectGetInfo));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // objectInfo stays null on any failure.
            objectInfo = default(ObjectInfoEx);

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                // The domain type is named in full because a web service type with the same name
                // is in scope.
                var coreObjectinfo = default(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);

                ioc.ObjectGetInfo(coreId, out coreObjectinfo);

                objectInfo = Convert.ToWS_ObjectInfoEx(coreObjectinfo);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectGetInfo), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(objectInfo), $"<ObjectInfoEx{(objectInfo == null ? ", null" : "")}>");
            return serviceResult;
        }

        /// <summary>Retrieves an object identified by key. 
        /// This method fails if the given key is not assigned to an object.</summary>
        /// <param name="key">The key to be resolved to an object.</param>
        /// <param name="objectInfo">The info of the object identified by the key.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Retrieves an object identified by key. This method fails if the given key is not assigned to an object.")]
        public ServiceResult ObjectGetInfoByKey(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Key")]string key,
            [XmlElement("ObjectInfo")]out ObjectInfoEx objectInfo,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectGetInfoByKey));
            LogMethodParams(MethodParametersType.Request,
            nameof(key), $"[{key}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // objectInfo stays null on any failure, including an unknown key.
            objectInfo = default(ObjectInfoEx);

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreKey = Convert.ToCore_String(key);
                var coreObjectinfo = default(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);

                // According to the summary, an unassigned key makes this fail. That failure then
                // arrives as a failed result, not as a null objectInfo on a passed result.
                ioc.ObjectGetInfoByKey(coreKey, out coreObjectinfo);

                objectInfo = Convert.ToWS_ObjectInfoEx(coreObjectinfo);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectGetInfoByKey), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(objectInfo), $"<ObjectInfoEx{(objectInfo == null ? ", null" : "")}>");
            return serviceResult;
        }

        /// <summary>Retrieves all keys assigned to an object.</summary>
        /// <param name="id">The ID of the object. 
        /// May not be empty.</param>
        /// <param name="keyList">A list of key strings.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Retrieves all keys assigned to an object.")]
        public ServiceResult ObjectGetKeyList(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("KeyList")]out String[] keyList,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectGetKeyList));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // keyList stays null on failure. A passed result may carry whatever ToWS_Array_String
            // returns, including null or an empty array.
            keyList = default(String[]);

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                var coreKeyList = default(String[]);

                ioc.ObjectGetKeyList(coreId, out coreKeyList);

                keyList = Convert.ToWS_Array_String(coreKeyList);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectGetKeyList), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(keyList), $"<Array, {(keyList == null ? "null" : "Length=" + keyList.Length)}>");
            return serviceResult;
        }

        /// <summary>Retrieves lock information of an object.</summary>
        /// <param name="id">ID of the object.
        /// May not be empty.</param>
        /// <param name="isLocked">Indicates, if the object is currently locked or not.</param>
        /// <param name="lockedBy">When the object is locked, this parameter indicates the logon 
        /// name of the user holding the lock.</param>
        /// <param name="lockedOn">When the object is locked, this parameter indicates the date and
        /// time the object has been locked.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Retrieves lock information of an object.")]
        public ServiceResult ObjectGetLock(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("IsLocked")]out bool isLocked,
            [XmlElement("LockedBy")]out string lockedBy,
            [XmlElement("LockedOn")]out string lockedOn,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectGetLock));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // All lock outputs are reset so that a failed call reports isLocked as false and both
            // lockedBy and lockedOn as null. Callers must check the result before treating the
            // object as unlocked.
            isLocked = default(bool);
            lockedBy = default(string);
            lockedOn = default(string);

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                var coreIsLocked = default(bool);
                var coreLockedBy = default(string);
                // lockedOn travels as a string on both sides. No date parsing or formatting
                // happens in this method.
                var coreLockedOn = default(string);

                ioc.ObjectGetLock(coreId, out coreIsLocked, out coreLockedBy, out coreLockedOn);

                isLocked = Convert.ToWS_Boolean(coreIsLocked);
                lockedBy = Convert.ToWS_String(coreLockedBy);
                lockedOn = Convert.ToWS_String(coreLockedOn);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectGetLock), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(isLocked), $"[{isLocked}]",
            nameof(lockedBy), $"[{lockedBy}]",
            nameof(lockedOn), $"[{lockedOn}]");
            return serviceResult;
        }

        /// <summary>Retrieves policies the object is contained in.</summary>
        /// <param name="id">ID of the object.
        /// May not be empty.</param>
        /// <param name="policies">Policies the object is contained in.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Retrieves policies the object is contained in.")]
        public ServiceResult ObjectGetPolicies(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("Policies")]out PolicyInfo[] policies,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectGetPolicies));
            LogMethodParams(MethodParametersType.Request,
                nameof(id), $"[{id}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // policies stays null on failure.
            policies = default(PolicyInfo[]);

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                // The domain PolicyInfo array is named in full to keep it apart from the web
                // service PolicyInfo.
                var corePolicies = default(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[]);

                ioc.ObjectGetPolicies(coreId, out corePolicies);

                policies = Convert.ToWS_Array_PolicyInfo(corePolicies);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectGetPolicies), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(policies), $"<Array, {(policies == null ? "null" : "Length=" + policies.Length)}>");
            return serviceResult;
        }

        /// <summary>Retrieves the relationships attached to an object. 
        /// If the [RelTypeId] parameter is left empty, this method returns relationships 
        /// of all types.</summary>
        /// <param name="id">The ID of the object. 
        /// May not be empty.</param>
        /// <param name="relTypeId">The ID of the relationship type. 
        /// This parameter is ignored if it is empty.</param>
        /// <param name="relDirection">Indicates the side of the relationship the object should refer
        /// to.</param>
        /// <param name="relationshipInfoList">A list of relationships attached to the object.</param>
        /// <param name="authTicketUpdate">Updated authentication ticket</param>
        [WebMethod(Description = "Retrieves the relationships attached to an object. If the [RelTypeId] parameter is left empty, this method returns relationships of all types.")]
        public ServiceResult ObjectGetRelationships(
            [XmlElement("AuthTicket")]string authTicket,
            [XmlElement("Id")]string id,
            [XmlElement("RelTypeId")]string relTypeId,
            [XmlElement("RelDirection")]RelDirection relDirection,
            [XmlElement("RelationshipInfoList")]out RelationshipInfo[] relationshipInfoList,
            [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
        {
            LogMethodHeader(nameof(ObjectGetRelationships));
            LogMethodParams(MethodParametersType.Request,
            nameof(id), $"[{id}]",
            nameof(relTypeId), $"[{relTypeId}]",
            nameof(relDirection), $"[{relDirection}]");

            var serviceResult = default(ServiceResult);
            authTicketUpdate = authTicket;
            // relationshipInfoList stays null on failure.
            relationshipInfoList = default(RelationshipInfo[]);

            try
            {
                this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                var ioc = ServiceFactory.CreateService<StudioService>();
                ioc.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
                ioc.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreId = Convert.ToCore_String(id);
                // An empty relTypeId is passed through unchanged. According to the summary, an
                // empty value means relationships of all types are returned.
                var coreRelTypeId = Convert.ToCore_String(relTypeId);
                // The direction enum is mapped to its domain type rather than cast, because the
                // web service and domain enums are distinct types.
                var coreRelDirection = Convert.ToCore_RelDirection(relDirection);
                var coreRelationshipInfoList = default(RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[]);

                ioc.ObjectGetRelationships(coreId, coreRelTypeId, coreRelDirection, out coreRelationshipInfoList);

                relationshipInfoList = Convert.ToWS_Array_RelationshipInfo(coreRelationshipInfoList);
            }
            catch (Exception e)
            {
                this.LogException(nameof(ObjectGetRelationships), e);
                serviceResult = this.CreateServiceResultFailed(e);
                this.LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            this.LogServiceResult(serviceResult);
            this.LogMethodParams(MethodParametersType.Response,
            nameof(relationshipInfoList), $"<Array, {(relationshipInfoList == null ? "null" : "Length=" + relationshipInfoList.Length)}>");
            return serviceResult;
        }
    }
}
