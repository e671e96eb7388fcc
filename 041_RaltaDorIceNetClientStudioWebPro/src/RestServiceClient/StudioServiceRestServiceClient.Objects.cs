/*
 * Sends the object operations of the studio service interface to a REST endpoint and maps the
 * answers back into interface types. Each method runs the same sequence: log the method header and
 * request arguments, build a request DTO whose fields go through Convert.ToWS_* helpers, POST it
 * as JSON to "/api/" plus the method name through the shared client field, and turn the response's
 * serviceResult into an Interface.ServiceResult. Output values are converted with
 * Convert.ToInterface_* only when that result reports success, and the service result is logged
 * only after that conversion. Exceptions from building, sending or converting are caught and
 * replaced by a failed result from CreateServiceResultFailed, which is logged under the Technical
 * category. Failures the service reports itself are logged under the Service category.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RestSharp;
using ServiceInterface = RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using Convert = RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient.Convert;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl
    {
        /// <summary>
	    /// Legt einen neuen ICENET-Server-Objekt an.
	    /// </summary>
	    /// <param name="folderId">
        /// Ordnerkey, in dem das Server-Objekt angelegt wird.
        /// </param>
	    /// <param name="name">
        /// Name des anzulegenden Server-Objektes.
        /// </param>
	    /// <param name="description">
        /// Beschreibung des anzulegenden Server-Objektes.
        /// </param>
	    /// <param name="objTypeId">
        /// Der Name des anzulegenden Objekttyps.
        /// </param>
        /// <param name="objectInfo">
        /// Informationen über das anzulegen Objekt.
        /// </param>
	    /// <returns>
        /// Das Ergebnisobjekt.
        /// </returns>
	    public Interface.ServiceResult ObjectCreate(String folderId, String name, String description, String objTypeId, out Interface.ObjectInfoEx objectInfo)
        {
            // The header is logged first so that the parameter and result entries that follow
            // belong to it. The request log is a flat array of alternating names and bracketed
            // values, so a folderId of F1 appears as "folderId" followed by "[F1]", and a null
            // argument appears as "[]".
            LogMethodHeader("ObjectCreate");
            LogMethodParams(MethodParametersType.Request, new string[] { "folderId", $"[{folderId}]", "name", $"[{name}]", "description", $"[{description}]", "objTypeId", $"[{objTypeId}]" });

            // The out parameter is set to null before the try because C# requires it to be
            // assigned on every return path, including the catch path. A failed call therefore
            // always hands back null.
            Interface.ServiceResult serviceResult = null;
            objectInfo = null;

            try
            {
                // Each argument passes through Convert.ToWS_String before it is placed in the
                // request DTO, so the mapping to wire values stays in the converter class.
                ObjectCreateRequest aObjectCreateRequest = new ObjectCreateRequest();
                aObjectCreateRequest.folderId = Convert.ToWS_String(folderId);
                aObjectCreateRequest.name = Convert.ToWS_String(name);
                aObjectCreateRequest.description = Convert.ToWS_String(description);
                aObjectCreateRequest.objTypeId = Convert.ToWS_String(objTypeId);

                // The endpoint path is "/api/" followed by the method name, sent as POST with the
                // DTO serialized as the JSON body by RestSharp's AddJsonBody.
                RestRequest request = new RestRequest("/api/ObjectCreate", Method.POST);
                request.AddJsonBody(aObjectCreateRequest);

                // ExecuteRequest on the shared client field sends the request and yields the typed
                // response. If it throws, or if it returns null so that reading serviceResult
                // throws a NullReferenceException, control jumps to the catch and objectInfo stays
                // null.
                ObjectCreateResponse aObjectCreateResponse = client.ExecuteRequest<ObjectCreateResponse>(request);
                serviceResult = CreateServiceResult(aObjectCreateResponse.serviceResult);

                // The payload is converted only when the service reports success, so on a
                // service-side failure objectInfo stays null even if the response carries object
                // data.
                if (serviceResult.Success)
                {
                    objectInfo = Convert.ToInterface_ObjectInfoEx(aObjectCreateResponse.objectInfo);
                }

                // The result is logged as a Service outcome only after conversion. If
                // ToInterface_ObjectInfoEx throws, this line is skipped and the catch logs a
                // Technical failure instead. The response entry shows no object contents, only
                // "<ObjectInfoEx>", or "<ObjectInfoEx, null>" when the converter returned null.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "objectInfo", $"<ObjectInfoEx{(objectInfo == null ? ", null" : "")}>" });
            }
            catch (Exception exc)
            {
                // The caught exception replaces any result built so far. A response that reported
                // success but then failed in conversion is therefore returned as a failure, logged
                // as Technical so it can be told apart from failures the service reported.
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Legt einen neuen Schlüsselwert im angegebenen Objekt an. Falls der Schlüsselwert existiert, wird er auf das angegebene Objekt umgelegt.
        /// </summary>
        /// <param name="id">
        /// Der Key des Objekts, in dem der neue Schlüsselwert hinzugefügt werden soll.
        /// </param>
        /// <param name="key">
        /// Der anzulegende Key.
        /// </param>
        public Interface.ServiceResult ObjectCreateKey(String id, String key)
        {
            // Same request, post and result sequence as ObjectCreate, but without an out value:
            // the ServiceResult is the only thing returned to the caller.
            LogMethodHeader("ObjectCreateKey");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]", "key", $"[{key}]" });

            Interface.ServiceResult serviceResult = null;

            try
            {
                ObjectCreateKeyRequest aObjectCreateKeyRequest = new ObjectCreateKeyRequest();
                // The object id and the key value are both plain strings on the wire. Swapping
                // them would send a valid-looking request that targets the wrong object.
                aObjectCreateKeyRequest.id = Convert.ToWS_String(id);
                aObjectCreateKeyRequest.key = Convert.ToWS_String(key);

                RestRequest request = new RestRequest("/api/ObjectCreateKey", Method.POST);
                request.AddJsonBody(aObjectCreateKeyRequest);

                // Whether an existing key is reassigned is decided by the service. This method
                // only forwards id and key and reports the outcome it gets back.
                ObjectCreateKeyResponse aObjectCreateKeyResponse = client.ExecuteRequest<ObjectCreateKeyResponse>(request);
                serviceResult = CreateServiceResult(aObjectCreateKeyResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                // With nothing to return, a success is logged as a response with an empty
                // parameter list. Array.Empty hands out a shared zero-length array instead of
                // allocating one on each call.
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            }
            catch (Exception exc)
            {
                // An exception from sending or reading the response ends up here, so the caller
                // gets a failed ServiceResult and must not assume the key was created.
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Entfernt einen der angelegten Schlüsselwert von einem angegebenem Objekt.
        /// </summary>
        /// <param name="id">
        /// Objekt, von dem der Schlüsselwert entfernt werden soll.
        /// </param>
        /// <param name="key">
        /// Der zu entfernende Key.
        /// </param>
	    public Interface.ServiceResult ObjectDeleteKey(String id, String key)
        {
            // Mirrors ObjectCreateKey with a different endpoint and DTO type, and both request
            // types are filled the same way, id first and then key.
            LogMethodHeader("ObjectDeleteKey");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]", "key", $"[{key}]" });

            Interface.ServiceResult serviceResult = null;

            try
            {
                ObjectDeleteKeyRequest aObjectDeleteKeyRequest = new ObjectDeleteKeyRequest();
                aObjectDeleteKeyRequest.id = Convert.ToWS_String(id);
                aObjectDeleteKeyRequest.key = Convert.ToWS_String(key);

                RestRequest request = new RestRequest("/api/ObjectDeleteKey", Method.POST);
                request.AddJsonBody(aObjectDeleteKeyRequest);

                // A failure that the service reports in serviceResult is logged under the Service
                // category at the next step. Only exceptions reach the Technical branch in the
                // catch.
                ObjectDeleteKeyResponse aObjectDeleteKeyResponse = client.ExecuteRequest<ObjectDeleteKeyResponse>(request);
                serviceResult = CreateServiceResult(aObjectDeleteKeyResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            }
            catch (Exception exc)
            {
                // A technical failure here leaves it open whether the service removed the key
                // before the error, so callers may need to re-read the key list with
                // ObjectGetKeyList.
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Löscht das angegebene Server-Objekt
        /// unwiederruflich
        /// </summary>
        /// <param name="id">
        /// Key des zu löschenden Objektes.
        /// </param>
        public Interface.ServiceResult ObjectDestroy(String id)
        {
            // Only the id is sent and there is no confirmation argument, so any check before this
            // irreversible delete has to happen in the caller.
            LogMethodHeader("ObjectDestroy");
            LogMethodParams(MethodParametersType.Request, new string[] {"id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            
            try
            {
                ObjectDestroyRequest aObjectDestroyRequest = new ObjectDestroyRequest();
                aObjectDestroyRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectDestroy", Method.POST);
                request.AddJsonBody(aObjectDestroyRequest);

                // The typed response carries only serviceResult for this call, and that result is
                // the sole evidence of whether the object was destroyed.
                ObjectDestroyResponse aObjectDestroyResponse = client.ExecuteRequest<ObjectDestroyResponse>(request);
                serviceResult = CreateServiceResult(aObjectDestroyResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            }
            catch (Exception exc)
            {
                // If the request was sent but the response could not be read, the object may
                // already be gone even though a failure is returned.
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Exportiert XML-Daten des angegebenen Server-Objektes aus der Datenbank.
        /// </summary>
        /// <param name="id">
        /// Key des zu exportierenden Objektes.
        /// </param>
        /// <param name="xmlContent">
        /// Inhalt der exportierten XML-Datendatei.
        /// </param>
        public Interface.ServiceResult ObjectExportDataXml(String id, out byte[] xmlContent)
        {
            // Follows the shared sequence, with a byte array as the only output.
            LogMethodHeader("ObjectExportDataXml");
            LogMethodParams(MethodParametersType.Request, new string[] {"id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            // xmlContent starts as null so callers can test it after a failed call. A successful
            // call still yields null if the converter returns null for the payload.
            xmlContent = null;

            try
            {
                ObjectExportDataXmlRequest aObjectExportDataXmlRequest = new ObjectExportDataXmlRequest();
                aObjectExportDataXmlRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectExportDataXml", Method.POST);
                request.AddJsonBody(aObjectExportDataXmlRequest);

                ObjectExportDataXmlResponse aObjectExportDataXmlResponse = client.ExecuteRequest<ObjectExportDataXmlResponse>(request);
                serviceResult = CreateServiceResult(aObjectExportDataXmlResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // The XML arrives as the response's binary field and is converted by
                    // ToInterface_Binary into a byte array. No text decoding or XML parsing
                    // happens in this client.
                    xmlContent = Convert.ToInterface_Binary(aObjectExportDataXmlResponse.xmlContent);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                // Only the length is logged, not the bytes: a 2048-byte export logs "<Array,
                // Length=2048>", and a null result logs "<Array, null>".
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "xmlContent", $"<Array, {(xmlContent == null ? "null":"Length=" + xmlContent.Length.ToString())}>" });
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Liefert Detailinformationen zu einem Server-Objekt.
        /// </summary>
        /// <param name="id">
        /// Der Key des Objektes, zu dem die Details geliefert werden.
        /// </param>
	    /// <param name="objectDetail">
        /// Detailinformationen zum gewünschten Server-Objekt
        /// </param>
	    /// <returns>
        /// Das Ergebnisobjekt
        /// </returns>
	    public Interface.ServiceResult ObjectGetDetails(String id, out Interface.ObjectDetail objectDetail)
        {
            // Same flow as ObjectGetInfo, but the result is the Interface.ObjectDetail type, taken
            // from a different response field.
            LogMethodHeader("ObjectGetDetails");
            LogMethodParams(MethodParametersType.Request, new string[] {"id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            objectDetail = null;

            try
            {
                // The locals here are named aRequest and aResponse instead of carrying the type
                // name, but they are used exactly as in the methods above.
                ObjectGetDetailsRequest aRequest = new ObjectGetDetailsRequest();
                aRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectGetDetails", Method.POST);
                request.AddJsonBody(aRequest);

                // A null response or a missing serviceResult is handled only through the catch
                // block, so a broken reply reads as a Technical failure and objectDetail stays
                // null.
                ObjectGetDetailsResponse aResponse = client.ExecuteRequest<ObjectGetDetailsResponse>(request);
                serviceResult = CreateServiceResult(aResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // objectDetail is converted only on success. On a failure it keeps the null
                    // assigned before the try.
                    objectDetail = Convert.ToInterface_ObjectDetail(aResponse.objectDetail);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "objectDetail", $"<ObjectDetail{(objectDetail == null ? ", null" : "")}>" });
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Liefert Informationen zum angegebenen Server-Objekt.
        /// </summary>
        /// <param name="id">
        /// Server-Objektkey (Datenbank-ID) des gesuchten Objekts.
        /// </param>
        /// <param name="objectInfo">
        /// Ergebnisdatensatz
        /// </param>
        /// <returns>
        /// Das Ergebnisobjekt
        /// </returns>
        public Interface.ServiceResult ObjectGetInfo(String id, out Interface.ObjectInfoEx objectInfo)
        {
            // Looks up an object by its database id. ObjectGetInfoByKey returns the same
            // ObjectInfoEx type but sends a key value to a separate endpoint.
            LogMethodHeader("ObjectGetInfo");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            objectInfo = null;

            try
            {
                ObjectGetInfoRequest aRequest = new ObjectGetInfoRequest();
                aRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectGetInfo", Method.POST);
                request.AddJsonBody(aRequest);

                // The response type differs from ObjectCreateResponse, but the objectInfo field is
                // mapped by the same ToInterface_ObjectInfoEx converter, so both methods hand back
                // the same shape.
                ObjectGetInfoResponse aResponse = client.ExecuteRequest<ObjectGetInfoResponse>(request);
                serviceResult = CreateServiceResult(aResponse.serviceResult);

                if (serviceResult.Success)
                {
                    objectInfo = Convert.ToInterface_ObjectInfoEx(aResponse.objectInfo);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                // The log shows only whether an object came back, as "<ObjectInfoEx>" or
                // "<ObjectInfoEx, null>", and not its fields.
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "objectInfo", $"<ObjectInfoEx{(objectInfo == null ? ", null" : "")}>" });
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Liefert Informationen zum Server-Objekt, in dem der angegebene Schlüsselwert zugeordnet ist.
        /// </summary>
        /// <param name="key">
        /// Der Key, der als Suchindex verwendet wird.
        /// </param>
        /// <param name="objectInfo">
        /// Ergebnisdatensatz.
        /// </param>
        /// <returns>
        /// Das Ergebnisobjekt.
        /// </returns>
        public Interface.ServiceResult ObjectGetInfoByKey(String key, out Interface.ObjectInfoEx objectInfo)
        {
            LogMethodHeader("ObjectGetInfoByKey");
            LogMethodParams(MethodParametersType.Request, new string[] { "key", $"[{key}]" });

            Interface.ServiceResult serviceResult = null;
            objectInfo = null;

            try
            {
                // The request carries only key and no id, so the service has to find the owning
                // object from the key value itself.
                ObjectGetInfoByKeyRequest aRequest = new ObjectGetInfoByKeyRequest();
                aRequest.key = Convert.ToWS_String(key);

                RestRequest request = new RestRequest("/api/ObjectGetInfoByKey", Method.POST);
                request.AddJsonBody(aRequest);

                ObjectGetInfoByKeyResponse aResponse = client.ExecuteRequest<ObjectGetInfoByKeyResponse>(request);
                serviceResult = CreateServiceResult(aResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // If the service reports success, the returned objectInfo describes the object
                    // that holds the key, and its id can be used with the id-based methods in this
                    // class.
                    objectInfo = Convert.ToInterface_ObjectInfoEx(aResponse.objectInfo);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "objectInfo", $"<ObjectInfoEx{(objectInfo == null ? ", null" : "")}>" });
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Liefert die Schlüsselwerte des angegebenen Objektes.
        /// </summary>
        /// <param name="id">
        /// Der Objektkey.
        /// </param>
        /// <param name="keyList">
        /// Die Liste der vorhandenen Schlüsselwerte.
        /// </param>
        public Interface.ServiceResult ObjectGetKeyList(String id, out String[] keyList)
        {
            // Returns the keys of one object as a string array in the shared request and result
            // sequence.
            LogMethodHeader("ObjectGetKeyList");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            keyList = null;

            try
            {
                ObjectGetKeyListRequest aRequest = new ObjectGetKeyListRequest();
                aRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectGetKeyList", Method.POST);
                request.AddJsonBody(aRequest);

                ObjectGetKeyListResponse aResponse = client.ExecuteRequest<ObjectGetKeyListResponse>(request);
                serviceResult = CreateServiceResult(aResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // ToInterface_Array_String maps the wire list to String[]. The log below tells
                    // a null list from an empty one: "<Array, null>" versus "<Array, Length=0>".
                    keyList = Convert.ToInterface_Array_String(aResponse.keyList);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "keyList", $"<Array, {(keyList == null ? "null" : "Length=" + keyList.Length.ToString())}>" });
            }
            catch (Exception exc)
            {
                // On a technical failure keyList stays null, which matches the logging of an
                // absent list, so callers should check the returned result rather than the array.
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Ermittelt die Lock-Infomationen des angegebenen Objektes.
        /// </summary>
        /// <param name="id">
        /// Key des zu untersuchenden Objektes.
        /// </param>
        /// <param name="isLocked">
        /// <see langword="true"/>, wenn das Objekt gesperrt ist, ansonsten <see langword="false"/>.
        /// </param>
        /// <param name="lockedBy">
        /// Wer das Objekt gesperrt hat.
        /// </param>
        /// <param name="lockedOn">
        /// Zeitpunkt, wann das Objekt gesperrt wurde.
        /// </param>
        public Interface.ServiceResult ObjectGetLock(String id, out bool isLocked, out String lockedBy, out String lockedOn)
        {
            // Reads lock state as three separate out values instead of one info object.
            LogMethodHeader("ObjectGetLock");
            LogMethodParams(MethodParametersType.Request, new string[] {"id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            // All three outputs get defaults before the try: isLocked false and both strings null.
            // A failed call therefore looks like an unlocked object unless the caller checks the
            // returned result first.
            isLocked = false;
            lockedBy = null;
            lockedOn = null;

            try
            {
                ObjectGetLockRequest aRequest = new ObjectGetLockRequest();
                aRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectGetLock", Method.POST);
                request.AddJsonBody(aRequest);

                ObjectGetLockResponse aResponse = client.ExecuteRequest<ObjectGetLockResponse>(request);
                serviceResult = CreateServiceResult(aResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // The three fields are converted one after another. If converting lockedBy
                    // throws, isLocked has already been set from the response while lockedBy and
                    // lockedOn stay null, and the catch still returns a failed result.
                    isLocked = Convert.ToInterface_Boolean(aResponse.isLocked);
                    lockedBy = Convert.ToInterface_String(aResponse.lockedBy);
                    // lockedOn stays a string as delivered by the response, and no date parsing
                    // happens here.
                    lockedOn = Convert.ToInterface_String(aResponse.lockedOn);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                // Unlike the array outputs, these scalar values are logged with their contents,
                // e.g. "[True]" for isLocked, because bool.ToString yields "True" or "False".
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] {"isLocked", $"[{isLocked.ToString()}]", "lockedBy", $"[{lockedBy}]", "lockedOn", $"[{lockedOn}]"});
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Liefert zu jedem Server-Objekt die Liste aller aktiven Definitionen verbindlicher Richtlinien zurück.
        /// </summary>
        /// <param name="id">
        /// Key des zu untersuchenden Server-Objektes.
        /// </param>
        public Interface.ServiceResult ObjectGetPolicies(String id, out Interface.PolicyInfo[] policies)
        {
            // The policies out parameter, which has no entry in the documentation above, receives
            // the converted PolicyInfo array on success and null otherwise.
            LogMethodHeader("ObjectGetPolicies");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            policies = null;

            try
            {
                ObjectGetPoliciesRequest aObjectGetPoliciesRequest = new ObjectGetPoliciesRequest();
                aObjectGetPoliciesRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectGetPolicies", Method.POST);
                request.AddJsonBody(aObjectGetPoliciesRequest);

                ObjectGetPoliciesResponse aObjectGetPoliciesResponse = client.ExecuteRequest<ObjectGetPoliciesResponse>(request);
                serviceResult = CreateServiceResult(aObjectGetPoliciesResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // The whole array is converted by one ToInterface_Array_PolicyInfo call, so a
                    // failure on any element discards the entire list through the catch.
                    policies = Convert.ToInterface_Array_PolicyInfo(aObjectGetPoliciesResponse.policies);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                // Only the number of policies is logged, e.g. "<Array, Length=4>". The policy
                // contents do not appear in the log.
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "policies", $"<Array, {(policies == null ? "null" : "Length=" + policies.Length.ToString())}>" });
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Liefert die Beziehungen zwischen dem angegebenen Objekt und weiteren Server-Objekten.
        /// </summary>
        /// <param name="id">
        /// Key des zu untersuchenden Server-Objektes.
        /// </param>
        /// <param name="relTypeId">
        /// Key des Beziehungstyps, für den die Beziehungen geliefert werden sollen.
        /// </param>
        /// <param name="relDirection">
        /// Die Richtung der auszuliefernden Beziehungen. Möglich sind: nach allen Seiten,
        /// nur nach außen zeigend oder nur nach innen zeigend
        /// </param>
        /// <param name="relationshipInfoList">
        /// Informationen über die Beziehungen
        /// </param>
        public Interface.ServiceResult ObjectGetRelationships(String id, String relTypeId, Interface.RelDirection relDirection, out Interface.RelationshipInfo[] relationshipInfoList)
        {
            LogMethodHeader("ObjectGetRelationships");
            // relDirection is logged through the enum's ToString, which gives the member name for
            // a defined value and the number for an undefined one.
            LogMethodParams(MethodParametersType.Request, new string[] {"id", $"[{id}]", "relTypeId", $"[{relTypeId}]", "relDirection", $"[{relDirection.ToString()}]" });

            Interface.ServiceResult serviceResult = null;
            relationshipInfoList = null;

            try
            {
                ObjectGetRelationshipsRequest aObjectGetRelationshipsRequest = new ObjectGetRelationshipsRequest();
                aObjectGetRelationshipsRequest.id = Convert.ToWS_String(id);
                aObjectGetRelationshipsRequest.relTypeId = Convert.ToWS_String(relTypeId);
                // The interface enum goes through ToWS_RelDirection like the strings, so the DTO
                // receives the converter's wire-side value and not the interface value.
                aObjectGetRelationshipsRequest.relDirection = Convert.ToWS_RelDirection(relDirection);

                RestRequest request = new RestRequest("/api/ObjectGetRelationships", Method.POST);
                request.AddJsonBody(aObjectGetRelationshipsRequest);

                ObjectGetRelationshipsResponse aObjectGetRelationshipsResponse = client.ExecuteRequest<ObjectGetRelationshipsResponse>(request);
                serviceResult = CreateServiceResult(aObjectGetRelationshipsResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // On success each returned relationship becomes an Interface.RelationshipInfo.
                    // The ids in these entries are what ObjectOrderRelationships expects in its
                    // ordering array.
                    relationshipInfoList = Convert.ToInterface_Array_RelationshipInfo(aObjectGetRelationshipsResponse.relationshipInfoList);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "relationshipInfoList", $"<Array, {(relationshipInfoList == null ? "null" : "Length=" + relationshipInfoList.Length.ToString())}>" });
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Liefert die Inhaltswerte der Tabellenattribute, die im angegebenen Objekt definiert sind
        /// </summary>
        /// <param name="id">
        /// Key des zu untersuchenden Server-Objektes.
        /// </param>
        /// <param name="tableAttrValues">
        /// Inhaltsdaten der Tabellenattribute.
        /// </param>
        public Interface.ServiceResult ObjectGetTableAttrValues(String id, out Interface.TableAttrValueRowInfo[] tableAttrValues)
        {
            // Returns table attribute content as rows, following the shared request and result
            // sequence.
            LogMethodHeader("ObjectGetTableAttrValues");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;
            tableAttrValues = null;

            try
            {
                ObjectGetTableAttrValuesRequest aObjectGetTableAttrValuesRequest = new ObjectGetTableAttrValuesRequest();
                aObjectGetTableAttrValuesRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectGetTableAttrValues", Method.POST);
                request.AddJsonBody(aObjectGetTableAttrValuesRequest);

                ObjectGetTableAttrValuesResponse aObjectGetTableAttrValuesResponse = client.ExecuteRequest<ObjectGetTableAttrValuesResponse>(request);
                serviceResult = CreateServiceResult(aObjectGetTableAttrValuesResponse.serviceResult);

                if (serviceResult.Success)
                {
                    // The row array is converted in one call and the log then records only the row
                    // count, e.g. "<Array, Length=12>" for twelve rows.
                    tableAttrValues = Convert.ToInterface_Array_TableAttrValueRowInfo(aObjectGetTableAttrValuesResponse.tableAttrValues);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, new string[] { "tableAttrValues", $"<Array, {(tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length.ToString())}>" });
            }
            catch (Exception exc)
            {
                // A technical failure returns no rows at all, not a partial table, because
                // tableAttrValues is assigned only after the whole conversion succeeds.
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Sperrt das angegebene Objekt für die Bearbeitung.
        /// </summary>
        /// <param name="id">
        /// Key des zu sperrenden Objektes.
        /// </param>
        public Interface.ServiceResult ObjectLock(String id)
        {
            // Locking sends only the id. Lock holder and time are not returned here and have to be
            // read afterwards with ObjectGetLock.
            LogMethodHeader("ObjectLock");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]" });

            Interface.ServiceResult serviceResult = null;

            try
            {
                ObjectLockRequest aObjectLockRequest = new ObjectLockRequest();
                aObjectLockRequest.id = Convert.ToWS_String(id);

                RestRequest request = new RestRequest("/api/ObjectLock", Method.POST);
                request.AddJsonBody(aObjectLockRequest);

                // A refused lock, for example one already held elsewhere, can only arrive through
                // serviceResult, because the response type is read for nothing else.
                ObjectLockResponse aObjectLockResponse = client.ExecuteRequest<ObjectLockResponse>(request);
                serviceResult = CreateServiceResult(aObjectLockResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Verschiebt das angegebene Server-Objekt in den angegebenen Ordner.
        /// </summary>
        /// <param name="id">
        /// Der Key des zu verschiebenden Objektes.
        /// </param>
        /// <param name="folderId">
        /// Der Objektkey des Ordners, in den das Objekt verschoben werden soll.
        /// </param>
        public Interface.ServiceResult ObjectMoveTo(String id, String folderId)
        {
            // Both arguments are logged before the request is built, so a failing move still
            // leaves the target folder in the log.
            LogMethodHeader("ObjectMoveTo");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]", "folderId", $"[{folderId}]" });

            Interface.ServiceResult serviceResult = null;

            try
            {
                ObjectMoveToRequest aObjectMoveToRequest = new ObjectMoveToRequest();
                // The object id comes first and the destination folder second. Both are plain
                // strings, so an exchanged order would not be caught here.
                aObjectMoveToRequest.id = Convert.ToWS_String(id);
                aObjectMoveToRequest.folderId = Convert.ToWS_String(folderId);

                RestRequest request = new RestRequest("/api/ObjectMoveTo", Method.POST);
                request.AddJsonBody(aObjectMoveToRequest);

                // The result reflects the service's decision on the move, and no local state
                // changes in this client, so cached ObjectInfoEx values for the object may be out
                // of date afterwards.
                ObjectMoveToResponse aObjectMoveToResponse = client.ExecuteRequest<ObjectMoveToResponse>(request);
                serviceResult = CreateServiceResult(aObjectMoveToResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Sortiert Relationen des angegebenen Objektekts.
        /// </summary>
        /// <param name="id">
        /// Key des Objekts, in dem Relationen sortiert werden.
        /// </param>
        /// <param name="relTypeId">
        /// Der Beziehungstyp-Key für die Beziehung, die sortiert werden soll.
        /// </param>
        /// <param name="relDirection">
        /// Gibt die Richtung an, für die die Relationen sortiert werden sollen: alle Seiten,
        /// nur nach außen zeigend, nur nach innen zeigend.
        /// </param>
        /// <param name="orderesRelationshipIds">
        /// Die gewünschte Sortierfolge der Relationen.
        /// </param>
        public Interface.ServiceResult ObjectOrderRelationships(String id, String relTypeId, Interface.RelDirection relDirection, String[] orderesRelationshipIds)
        {
            LogMethodHeader("ObjectOrderRelationships");
            // The id array is logged as a length only: five ids log "<Array, Length=5>" and a null
            // array logs "<Array, null>". The individual relationship ids do not appear in the
            // log.
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]", "relTypeId", $"[{relTypeId}]", "relDirection", $"[{relDirection.ToString()}]", "orderesRelationshipIds", $"<Array, {(orderesRelationshipIds == null ? "null" : "Length=" + orderesRelationshipIds.Length.ToString())}>" });

            Interface.ServiceResult serviceResult = null;

            try
            {
                ObjectOrderRelationshipsRequest aObjectOrderRelationshipsRequest = new ObjectOrderRelationshipsRequest();
                aObjectOrderRelationshipsRequest.id = Convert.ToWS_String(id);
                aObjectOrderRelationshipsRequest.relTypeId = Convert.ToWS_String(relTypeId);
                // Direction and relationship type narrow which relationships the ordering applies
                // to, and use the same converters as ObjectGetRelationships so the two calls line
                // up.
                aObjectOrderRelationshipsRequest.relDirection = Convert.ToWS_RelDirection(relDirection);
                // The array is handed to ToWS_Array_String exactly as passed, null included. Its
                // element order carries the desired sequence, so it must not be sorted or filtered
                // on the way.
                aObjectOrderRelationshipsRequest.orderesRelationshipIds = Convert.ToWS_Array_String(orderesRelationshipIds);

                RestRequest request = new RestRequest("/api/ObjectOrderRelationships", Method.POST);
                request.AddJsonBody(aObjectOrderRelationshipsRequest);

                ObjectOrderRelationshipsResponse aObjectOrderRelationshipsResponse = client.ExecuteRequest<ObjectOrderRelationshipsResponse>(request);
                serviceResult = CreateServiceResult(aObjectOrderRelationshipsResponse.serviceResult);

                // No reordered list comes back. To see the resulting order, call
                // ObjectGetRelationships again.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            }
            catch (Exception exc)
            {
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }


        /// <summary>
        /// Legt die Attribut-/Inhaltswerte für das angegebene Server-Objekt fest.
        /// </summary>
        /// <param name="id">
        /// Server-Objektkey des Objekts.
        /// </param>
        /// <param name="attrValueList">
        /// Die Liste der zuzuweisenden Attribut-/Inhaltswerten.
        /// </param>
        public Interface.ServiceResult ObjectSetAttrValues(String id, Interface.AttrValueInfo[] attrValueList)
        {
            // Writes attribute values and returns only the ServiceResult.
            LogMethodHeader("ObjectSetAttrValues");
            // Only the number of attribute entries is logged, not their values, so three values
            // log "<Array, Length=3>".
            LogMethodParams(MethodParametersType.Request, new string[] { "id", $"[{id}]", "attrValueList", $"<Array, {(attrValueList == null ? "null" : "Length=" + attrValueList.Length.ToString())}>" });

            Interface.ServiceResult serviceResult = null;

            try
            {
                ObjectSetAttrValuesRequest aObjectSetAttrValuesRequest = new ObjectSetAttrValuesRequest();
                aObjectSetAttrValuesRequest.id = Convert.ToWS_String(id);
                // The whole attribute array is converted in one call. If that conversion throws,
                // no request has been sent yet, so the server object is untouched and the catch
                // returns a Technical failure.
                aObjectSetAttrValuesRequest.attrValueList = Convert.ToWS_Array_AttrValueInfo(attrValueList);

                RestRequest request = new RestRequest("/api/ObjectSetAttrValues", Method.POST);
                request.AddJsonBody(aObjectSetAttrValuesRequest);

                ObjectSetAttrValuesResponse aObjectSetAttrValuesResponse = client.ExecuteRequest<ObjectSetAttrValuesResponse>(request);
                serviceResult = CreateServiceResult(aObjectSetAttrValuesResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success) LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            }
            catch (Exception exc)
            {
                // If the exception comes after the POST was sent, the values may already be stored
                // even though a failure is returned.
                serviceResult = CreateServiceResultFailed(exc);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }
    }
}
