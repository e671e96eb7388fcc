/*
 * Sends HTTP requests to a REST web service through a RestSharp client and defines the JSON
 * request and response classes for its operations. TryGetServiceVersion probes the version
 * endpoint and reports failure by returning false, without throwing. ExecuteRequest is the main
 * path: DecorateRequest adds the JSON content type and, when AuthToken is set, an Authorization
 * header; the request is then sent, and a failure becomes an ApplicationException. On success,
 * AnalyzeResponse reads any new token from the response headers, so AuthToken carries state from
 * one call to the next. The response classes, apart from VersionResponse, each carry a
 * serviceResult beside their data.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : Interface.IStudioServiceImpl, Interface.IStudioService
    {
        public partial class IceNetRestClient : RestSharp.RestClient
        {
            /// <summary>
            /// Asks the service for its name and version without authentication, because it neither
            /// calls DecorateRequest nor AnalyzeResponse, so it can run before any login and never
            /// changes AuthToken. It returns true and fills both out values only when the call
            /// succeeds; every failure returns false and is only logged.
            /// </summary>
            public bool TryGetServiceVersion(out string service, out string version)
            {
                // Both outputs are set to empty strings first, so on every false return the caller
                // gets "" rather than null, as C# requires out parameters to be assigned on each
                // path.
                service = "";
                version = "";
                var request = new RestSharp.RestRequest("/api/version", RestSharp.Method.GET);
                RestSharp.IRestResponse<VersionResponse> response;
                try
                {
                    // Execute<VersionResponse> deserializes the body into VersionResponse by
                    // matching its service and version properties to the response fields.
                    response = this.Execute<VersionResponse>(request);
                }
                catch (Exception e)
                {
                    // Any exception from sending the request is logged at Info level with its
                    // message and then turned into a false return, so callers never see it thrown.
                    s_pLog.InfoFormat(e, "Retrieving REST service version failed: {0}", e.Message);
                    return false;
                }
                // RestSharp sets IsSuccessful only when the transport completed and the HTTP
                // status is in the 2xx range; for example, a 404 or a connection that never
                // completes both take this branch.
                if (!response.IsSuccessful)
                {
                    // Status, status code and error message go to Info, while the raw body and the
                    // full exception go to Debug only, so they appear only when debug logging is
                    // enabled.
                    s_pLog.Info("Retrieving REST service version failed:");
                    s_pLog.InfoFormat("\tResponseStatus: {0}", response.ResponseStatus);
                    s_pLog.InfoFormat("\tStatusCode: {0}", response.StatusCode);
                    s_pLog.DebugFormat("\tContent: {0}", response.Content);
                    s_pLog.InfoFormat("\tErrorMessage: {0}", response.ErrorMessage);
                    s_pLog.DebugFormat("\tErrorException: {0}", response.ErrorException);
                    return false;
                }
                // Reached only after a successful response, so the values come from the
                // deserialized body.
                service = response.Data.service;
                version = response.Data.version;
                return true;
            }

            /// <summary>
            /// Sends a request after decorating it and returns the deserialized body as T, throwing
            /// ApplicationException instead of returning a failure value. The new() constraint is
            /// needed because RestSharp's Execute&lt;T&gt; creates the result object itself. The
            /// steps run in a fixed order: headers are added before sending, and the response
            /// headers are read only once the response is known to be successful.
            /// </summary>
            public T ExecuteRequest<T>(RestSharp.IRestRequest request) where T : new()
            {
                // Changes the caller's request object in place by adding headers and setting the
                // format, so the Authorization header reflects AuthToken as it stands at this
                // moment.
                DecorateRequest(request);
                RestSharp.IRestResponse<T> response;
                try
                {
                    response = this.Execute<T>(request);
                }
                catch (Exception e)
                {
                    // A transport-level exception is wrapped with the resource path of the
                    // request, for example "/api/version", and kept as the inner exception so the
                    // original cause is preserved.
                    throw new ApplicationException("A communication error occured while accessing the REST Web Service Method [" + request.Resource + "]: " + e.Message, e);
                }
                // A non-2xx status or an incomplete transfer is logged here at the same levels as
                // in TryGetServiceVersion, marked with a leading asterisk, and then raised as an
                // exception whose message only points to the log.
                if (!response.IsSuccessful)
                {
                    s_pLog.Info("*Unsuccessful REST response:");
                    s_pLog.InfoFormat("\t*ResponseStatus: {0}", response.ResponseStatus);
                    s_pLog.InfoFormat("\t*StatusCode: {0}", response.StatusCode);
                    s_pLog.DebugFormat("\t*Content: {0}", response.Content);
                    s_pLog.InfoFormat("\t*ErrorMessage: {0}", response.ErrorMessage);
                    s_pLog.DebugFormat("\t*ErrorException: {0}", response.ErrorException);
                    throw new ApplicationException("A communication error occured while accessing the REST Web Service Method [" + request.Resource + "]. See log for details.");
                }
                // Runs only for successful responses, so a failed call never replaces the current
                // token.
                AnalyzeResponse(response);
                // The deserialized object built by RestSharp; its serviceResult, where the type
                // has one, is passed on unchecked for the caller to inspect.
                return response.Data;
            }

            /// <summary>
            /// Prepares a request for ExecuteRequest by marking it as JSON both in the header and
            /// in RestSharp's serialization format, so any body added to the request is written as
            /// JSON.
            /// </summary>
            private void DecorateRequest(RestSharp.IRestRequest request)
            {
                request.AddHeader("Content-Type", "application/json");
                request.RequestFormat = RestSharp.DataFormat.Json;
                // With no token, such as before any token has been received, the request goes out
                // with no Authorization header at all.
                if (!String.IsNullOrEmpty(AuthToken))
                {
                    // The header uses the "ice" scheme followed by one space; for example, a token
                    // "abc" becomes the value "ice abc", the same form that AnalyzeResponse strips
                    // when it reads a token back.
                    request.AddHeader("Authorization", String.Format("ice {0}", AuthToken));
                }
            }

            /// <summary>
            /// Reads a new token from a successful response: an Authorization header whose value
            /// starts with "ice " replaces AuthToken with the rest of that value. A response with
            /// no such header leaves AuthToken unchanged.
            /// </summary>
            private void AnalyzeResponse(RestSharp.IRestResponse response)
            {
                // Every header is scanned without stopping early, so if several matching headers
                // appear, the last one wins.
                foreach (var header in response.Headers)
                {
                    // The name must match "Authorization" exactly, with this casing, and the value
                    // must be a string, because header values are typed as object.
                    if (header.Name == "Authorization" && header.Value is string)
                    {
                        string authString = (string)header.Value;
                        // A value with any other scheme, or without the space after "ice", is
                        // ignored.
                        if (authString.StartsWith("ice "))
                        {
                            // Takes everything after the four-character prefix; for example, "ice
                            // xyz" stores "xyz", which DecorateRequest then sends back as "ice
                            // xyz" on the next request.
                            AuthToken = authString.Substring("ice ".Length);
                        }
                    }
                }
            }

            /// <summary>
            /// Body of the version endpoint's response, read by TryGetServiceVersion; its
            /// lower-case property names match the field names expected in the response.
            /// </summary>
            public class VersionResponse
            {
                public String service { get; set; }
                public String version { get; set; }
            }
        }

        /// <summary>
        /// Holds the credentials sent for a login; its property names are lower camel case, like
        /// every class that follows, which matches the JSON field names.
        /// </summary>
        public class LoginRequest
        {
            public string userName { get; set; }
            public string password { get; set; }
        } //LoginRequest

        /// <summary>
        /// Returns the user name with a ticket string, plus the serviceResult that each response
        /// class below also carries for the outcome of the operation.
        /// </summary>
        public class LoginResponse
        {
            public string userName { get; set; }
            public string ticket { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //LoginResponse

        /// <summary>
        /// Wraps the search options in a single searchOptions field instead of sending them at top
        /// level.
        /// </summary>
        public class AnnotationSearchRequest
        {
            public AnnotationSearchOptions searchOptions { get; set; }
        } //AnnotationSearchRequest

        public class AnnotationSearchResponse
        {
            public List<AnnotationInfo> searchResult { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AnnotationSearchResponse

        /// <summary>
        /// Selects targets by a target type and an annotation type id.
        /// </summary>
        public class AnnotationTargetFindAnnotatedRequest
        {
            public AnnotationTargetType targetType { get; set; }
            public string annotationTypeId { get; set; }
        } //AnnotationTargetFindAnnotatedRequest

        public class AnnotationTargetFindAnnotatedResponse
        {
            public List<AnnotationTargetInfo> annotatedTargets { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AnnotationTargetFindAnnotatedResponse

        public class AnnotationTargetGetAnnotationsRequest
        {
            public string targetId { get; set; }
            public AnnotationTargetType targetType { get; set; }
        } //AnnotationTargetGetAnnotationsRequest

        public class AnnotationTargetGetAnnotationsResponse
        {
            public List<AnnotationInfo> annotations { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AnnotationTargetGetAnnotationsResponse

        /// <summary>
        /// Links an attribute definition, given by attrDefId, to an attribute type, given by
        /// attrTypeId.
        /// </summary>
        public class AttrDefChangeAttrTypeRequest
        {
            public string attrDefId { get; set; }
            public string attrTypeId { get; set; }
        } //AttrDefChangeAttrTypeRequest

        public class AttrDefChangeAttrTypeResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AttrDefChangeAttrTypeResponse

        public class AttrDefGetInfoRequest
        {
            public string attrDefId { get; set; }
        } //AttrDefGetInfoRequest

        public class AttrDefGetInfoResponse
        {
            public AttrDefInfo attrDefInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AttrDefGetInfoResponse

        /// <summary>
        /// Pairs an attribute type id with a single enum value; AttrTypeRemoveEnumValueRequest has
        /// the same shape.
        /// </summary>
        public class AttrTypeAddEnumValueRequest
        {
            public string id { get; set; }
            public string enumValue { get; set; }
        } //AttrTypeAddEnumValueRequest

        public class AttrTypeAddEnumValueResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeAddEnumValueResponse

        /// <summary>
        /// Carries the fields for a new attribute type, including valueType, unit, rangeSpec and
        /// the packageId it goes into; the matching response returns the id that is created.
        /// </summary>
        public class AttrTypeCreateRequest
        {
            public string name { get; set; }
            public string displayName { get; set; }
            public string description { get; set; }
            public AttrValueType valueType { get; set; }
            public string unit { get; set; }
            public string rangeSpec { get; set; }
            public string packageId { get; set; }
        } //AttrTypeCreateRequest

        public class AttrTypeCreateResponse
        {
            public string id { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeCreateResponse

        public class AttrTypeDestroyRequest
        {
            public string id { get; set; }
        } //AttrTypeDestroyRequest

        public class AttrTypeDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeDestroyResponse

        public class AttrTypeGetEnumValuesRequest
        {
            public string id { get; set; }
        } //AttrTypeGetEnumValuesRequest

        public class AttrTypeGetEnumValuesResponse
        {
            public List<string> enumValueList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeGetEnumValuesResponse

        public class AttrTypeGetInfoRequest
        {
            public string id { get; set; }
        } //AttrTypeGetInfoRequest

        public class AttrTypeGetInfoResponse
        {
            public AttrTypeInfo attrTypeInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeGetInfoResponse

        public class AttrTypeGetInfoByNameRequest
        {
            public string name { get; set; }
        } //AttrTypeGetInfoByNameRequest

        public class AttrTypeGetInfoByNameResponse
        {
            public AttrTypeInfo attrTypeInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeGetInfoByNameResponse

        /// <summary>
        /// Has no properties, so it sends no input; AuthGetLevelsRequest and
        /// DocumentationGetListRequest are empty in the same way.
        /// </summary>
        public class AttrTypeGetListRequest
        {
        } //AttrTypeGetListRequest

        public class AttrTypeGetListResponse
        {
            public List<AttrTypeInfo> attrTypeList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeGetListResponse

        public class AttrTypeGetWhereUsedListRequest
        {
            public string id { get; set; }
        } //AttrTypeGetWhereUsedListRequest

        /// <summary>
        /// Splits the uses of an attribute type into two lists: object attribute definitions and
        /// relation attribute definitions.
        /// </summary>
        public class AttrTypeGetWhereUsedListResponse
        {
            public List<AttrDefInfo> objAttrDefs { get; set; }
            public List<RelAttrDefInfo> relAttrDefs { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeGetWhereUsedListResponse

        public class AttrTypeMoveToRequest
        {
            public string id { get; set; }
            public string packageId { get; set; }
        } //AttrTypeMoveToRequest

        public class AttrTypeMoveToResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeMoveToResponse

        public class AttrTypeRemoveEnumValueRequest
        {
            public string id { get; set; }
            public string enumValue { get; set; }
        } //AttrTypeRemoveEnumValueRequest

        public class AttrTypeRemoveEnumValueResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeRemoveEnumValueResponse

        /// <summary>
        /// Sends the full list of enum values for one attribute type, in place of separate index
        /// numbers.
        /// </summary>
        public class AttrTypeSetEnumValueIndicesRequest
        {
            public string id { get; set; }
            public List<string> enumValueList { get; set; }
        } //AttrTypeSetEnumValueIndicesRequest

        public class AttrTypeSetEnumValueIndicesResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeSetEnumValueIndicesResponse

        /// <summary>
        /// Sends a whole AttrTypeInfo object instead of individual changed fields.
        /// </summary>
        public class AttrTypeUpdateRequest
        {
            public AttrTypeInfo attrTypeInfo { get; set; }
        } //AttrTypeUpdateRequest

        public class AttrTypeUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AttrTypeUpdateResponse

        /// <summary>
        /// Names the item by its type and id, the party, and an authLevel given as a plain int,
        /// with a flag for whether the change also goes to sub-items.
        /// </summary>
        public class AuthAddRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
            public string partyId { get; set; }
            public int authLevel { get; set; }
            public bool propagateToSubItems { get; set; }
        } //AuthAddRequest

        public class AuthAddResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AuthAddResponse

        /// <summary>
        /// Identifies an item only by type and id, with no party or level.
        /// </summary>
        public class AuthApplyToSubstructureRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
        } //AuthApplyToSubstructureRequest

        public class AuthApplyToSubstructureResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AuthApplyToSubstructureResponse

        public class AuthGetLevelsRequest
        {
        } //AuthGetLevelsRequest

        public class AuthGetLevelsResponse
        {
            public List<AuthLevelInfo> authLevelList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AuthGetLevelsResponse

        public class AuthGetListRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
        } //AuthGetListRequest

        public class AuthGetListResponse
        {
            public List<AuthAssignmentInfo> authList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //AuthGetListResponse

        /// <summary>
        /// Has the same shape as AuthAddRequest but without authLevel.
        /// </summary>
        public class AuthRemoveRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
            public string partyId { get; set; }
            public bool propagateToSubItems { get; set; }
        } //AuthRemoveRequest

        public class AuthRemoveResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //AuthRemoveResponse

        /// <summary>
        /// Returns the generated output directly in htmlZipContent; the XML variant below returns
        /// xmlZipContent in the same way.
        /// </summary>
        public class DevelopmentDocumentationGenerateRequest
        {
            public string documentationId { get; set; }
        } //DevelopmentDocumentationGenerateRequest

        public class DevelopmentDocumentationGenerateResponse
        {
            public string htmlZipContent { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //DevelopmentDocumentationGenerateResponse

        /// <summary>
        /// Takes the same jobId field that DevelopmentDocumentationGenerateStartResponse returns.
        /// Its response reports finished and success as separate flags, with errorMessage and
        /// zipContent beside them.
        /// </summary>
        public class DevelopmentDocumentationGenerateGetResultRequest
        {
            public string jobId { get; set; }
        } //DevelopmentDocumentationGenerateGetResultRequest

        public class DevelopmentDocumentationGenerateGetResultResponse
        {
            public bool finished { get; set; }
            public bool success { get; set; }
            public string errorMessage { get; set; }
            public string zipContent { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //DevelopmentDocumentationGenerateGetResultResponse

        /// <summary>
        /// Unlike the direct generate requests, it also takes a documentation format and returns a
        /// jobId instead of content.
        /// </summary>
        public class DevelopmentDocumentationGenerateStartRequest
        {
            public string documentationId { get; set; }
            public DocumentionFormat documentationFormat { get; set; }
        } //DevelopmentDocumentationGenerateStartRequest

        public class DevelopmentDocumentationGenerateStartResponse
        {
            public string jobId { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //DevelopmentDocumentationGenerateStartResponse

        public class DevelopmentDocumentationGenerateXmlRequest
        {
            public string documentationId { get; set; }
        } //DevelopmentDocumentationGenerateXmlRequest

        public class DevelopmentDocumentationGenerateXmlResponse
        {
            public string xmlZipContent { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //DevelopmentDocumentationGenerateXmlResponse

        /// <summary>
        /// Addresses one markup text by three values: documentation id, item type and item id. The
        /// save request adds the text itself.
        /// </summary>
        public class DevelopmentMarkupTextGetRequest
        {
            public string documentationId { get; set; }
            public DocumentableItemType itemType { get; set; }
            public string itemId { get; set; }
        } //DevelopmentMarkupTextGetRequest

        public class DevelopmentMarkupTextGetResponse
        {
            public string markupText { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //DevelopmentMarkupTextGetResponse

        public class DevelopmentMarkupTextSaveRequest
        {
            public string documentationId { get; set; }
            public DocumentableItemType itemType { get; set; }
            public string itemId { get; set; }
            public string markupText { get; set; }
        } //DevelopmentMarkupTextSaveRequest

        public class DevelopmentMarkupTextSaveResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //DevelopmentMarkupTextSaveResponse

        /// <summary>
        /// Looks up a package by its name, not by an id.
        /// </summary>
        public class DevelopmentPackageGetChartsRequest
        {
            public string packageName { get; set; }
        } //DevelopmentPackageGetChartsRequest

        public class DevelopmentPackageGetChartsResponse
        {
            public List<ObjectInfoEx> chartList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //DevelopmentPackageGetChartsResponse

        public class DocumentationGetListRequest
        {
        } //DocumentationGetListRequest

        public class DocumentationGetListResponse
        {
            public List<DocumentationInfo> documentations { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //DocumentationGetListResponse

        /// <summary>
        /// Targets file content by uuid, as do the other FileContent...ByUuid requests below.
        /// </summary>
        public class FileContentDestroyRequest
        {
            public string uuid { get; set; }
        } //FileContentDestroyRequest

        public class FileContentDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FileContentDestroyResponse

        public class FileContentGetInfoByUuidRequest
        {
            public string uuid { get; set; }
        } //FileContentGetInfoByUuidRequest

        public class FileContentGetInfoByUuidResponse
        {
            public FileContentInfo fileContent { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileContentGetInfoByUuidResponse

        /// <summary>
        /// Looks up file contents by hash, with the result count capped by maxResults.
        /// </summary>
        public class FileContentGetListByHashRequest
        {
            public string hash { get; set; }
            public int maxResults { get; set; }
        } //FileContentGetListByHashRequest

        public class FileContentGetListByHashResponse
        {
            public List<FileContentInfo> fileContents { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileContentGetListByHashResponse

        public class FileContentGetUsagesByUuidRequest
        {
            public string uuid { get; set; }
        } //FileContentGetUsagesByUuidRequest

        public class FileContentGetUsagesByUuidResponse
        {
            public List<FileContentUsageInfo> usages { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileContentGetUsagesByUuidResponse

        /// <summary>
        /// Returns the content as a single string, in the same form as FileReadContentResponse.
        /// </summary>
        public class FileContentReadContentByUuidRequest
        {
            public string uuid { get; set; }
        } //FileContentReadContentByUuidRequest

        public class FileContentReadContentByUuidResponse
        {
            public string content { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileContentReadContentByUuidResponse

        /// <summary>
        /// Sends the uuid with a new size and hash value.
        /// </summary>
        public class FileContentUpdateByUuidRequest
        {
            public string uuid { get; set; }
            public long size { get; set; }
            public string hash { get; set; }
        } //FileContentUpdateByUuidRequest

        public class FileContentUpdateByUuidResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FileContentUpdateByUuidResponse

        /// <summary>
        /// Selects one content version by file id and a long version number.
        /// </summary>
        public class FileDestroyContentVersionRequest
        {
            public string id { get; set; }
            public long version { get; set; }
        } //FileDestroyContentVersionRequest

        public class FileDestroyContentVersionResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FileDestroyContentVersionResponse

        public class FileGetContentVersionsRequest
        {
            public string id { get; set; }
        } //FileGetContentVersionsRequest

        public class FileGetContentVersionsResponse
        {
            public List<ContentVersionInfo> contentVersionList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileGetContentVersionsResponse

        /// <summary>
        /// Asks for a URL for one file version; the clientUrl flag is passed through to the
        /// service.
        /// </summary>
        public class FileGetIceVaultUrlReadRequest
        {
            public string id { get; set; }
            public long version { get; set; }
            public bool clientUrl { get; set; }
        } //FileGetIceVaultUrlReadRequest

        public class FileGetIceVaultUrlReadResponse
        {
            public string url { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileGetIceVaultUrlReadResponse

        public class FileReadContentRequest
        {
            public string id { get; set; }
        } //FileReadContentRequest

        public class FileReadContentResponse
        {
            public string content { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileReadContentResponse

        /// <summary>
        /// Reads one slice of a version, with a long partOffset and an int partSize; the response
        /// reports the total content size as an int, with the slice as a string.
        /// </summary>
        public class FileReadContentPartRequest
        {
            public string id { get; set; }
            public long version { get; set; }
            public long partOffset { get; set; }
            public int partSize { get; set; }
        } //FileReadContentPartRequest

        public class FileReadContentPartResponse
        {
            public int totalContentSize { get; set; }
            public string partContent { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileReadContentPartResponse

        /// <summary>
        /// Closes an upload with the same folderId, uploadId and correlationId as the Continue
        /// requests, plus the partCount.
        /// </summary>
        public class FileWriteContentPartCompleteRequest
        {
            public string folderId { get; set; }
            public string uploadId { get; set; }
            public string correlationId { get; set; }
            public int partCount { get; set; }
        } //FileWriteContentPartCompleteRequest

        public class FileWriteContentPartCompleteResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FileWriteContentPartCompleteResponse

        /// <summary>
        /// Sends one part of an upload, using the uploadId and correlationId returned by
        /// FileWriteContentPartStartResponse, with a partNumber and a long byte offset.
        /// </summary>
        public class FileWriteContentPartContinueRequest
        {
            public string folderId { get; set; }
            public string uploadId { get; set; }
            public string correlationId { get; set; }
            public int partNumber { get; set; }
            public long offset { get; set; }
            public string content { get; set; }
        } //FileWriteContentPartContinueRequest

        public class FileWriteContentPartContinueResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FileWriteContentPartContinueResponse

        /// <summary>
        /// Opens an upload by giving the folder, the vault name and the total file size and hash;
        /// the response returns the uploadId and correlationId that the Continue and Complete
        /// requests carry.
        /// </summary>
        public class FileWriteContentPartStartRequest
        {
            public string folderId { get; set; }
            public string vaultName { get; set; }
            public long fileSize { get; set; }
            public string fileHash { get; set; }
        } //FileWriteContentPartStartRequest

        public class FileWriteContentPartStartResponse
        {
            public string uploadId { get; set; }
            public string correlationId { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileWriteContentPartStartResponse

        /// <summary>
        /// Also refers to an uploadId; newFileVersion is a flag sent with the description and file
        /// name.
        /// </summary>
        public class FileWriteVersionRequest
        {
            public string id { get; set; }
            public string uploadId { get; set; }
            public string description { get; set; }
            public string fileName { get; set; }
            public bool newFileVersion { get; set; }
        } //FileWriteVersionRequest

        public class FileWriteVersionResponse
        {
            public ContentVersionInfo contentVersionInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FileWriteVersionResponse

        /// <summary>
        /// Creates a folder under parentId; the response returns the id of the new folder.
        /// </summary>
        public class FolderCreateRequest
        {
            public string parentId { get; set; }
            public string name { get; set; }
            public string description { get; set; }
        } //FolderCreateRequest

        public class FolderCreateResponse
        {
            public string id { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderCreateResponse

        /// <summary>
        /// Adds a string key to a folder; FolderDeleteKeyRequest has the same id and key pair.
        /// </summary>
        public class FolderCreateKeyRequest
        {
            public string id { get; set; }
            public string key { get; set; }
        } //FolderCreateKeyRequest

        public class FolderCreateKeyResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FolderCreateKeyResponse

        public class FolderDeleteKeyRequest
        {
            public string id { get; set; }
            public string key { get; set; }
        } //FolderDeleteKeyRequest

        public class FolderDeleteKeyResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FolderDeleteKeyResponse

        public class FolderDestroyRequest
        {
            public string id { get; set; }
        } //FolderDestroyRequest

        public class FolderDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FolderDestroyResponse

        /// <summary>
        /// Three flags choose what the export includes and whether it is zipped.
        /// </summary>
        public class FolderExportDataXmlRequest
        {
            public string id { get; set; }
            public bool zipped { get; set; }
            public bool folderStructure { get; set; }
            public bool fileContent { get; set; }
        } //FolderExportDataXmlRequest

        /// <summary>
        /// Returns the XML together with exportUuids2Ids, a list of string pairs rather than a
        /// dictionary.
        /// </summary>
        public class FolderExportDataXmlResponse
        {
            public string xmlContent { get; set; }
            public List<KeyValuePair_String_String> exportUuids2Ids { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderExportDataXmlResponse

        public class FolderGetDetailsRequest
        {
            public string id { get; set; }
        } //FolderGetDetailsRequest

        /// <summary>
        /// Returns a folder together with its parent and child folders in one response.
        /// </summary>
        public class FolderGetDetailsResponse
        {
            public FolderInfoEx folderInfo { get; set; }
            public FolderInfoEx parentFolderInfo { get; set; }
            public List<FolderInfoEx> childFolderList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderGetDetailsResponse

        public class FolderGetInfoRequest
        {
            public string id { get; set; }
        } //FolderGetInfoRequest

        public class FolderGetInfoResponse
        {
            public FolderInfoEx folderInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderGetInfoResponse

        public class FolderGetInfoByKeyRequest
        {
            public string key { get; set; }
        } //FolderGetInfoByKeyRequest

        public class FolderGetInfoByKeyResponse
        {
            public FolderInfoEx folderInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderGetInfoByKeyResponse

        public class FolderGetKeyListRequest
        {
            public string id { get; set; }
        } //FolderGetKeyListRequest

        public class FolderGetKeyListResponse
        {
            public List<string> keyList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderGetKeyListResponse

        /// <summary>
        /// Matches folders by a pattern string rather than an exact key, unlike
        /// FolderGetInfoByKeyRequest.
        /// </summary>
        public class FolderGetListByKeyPatternRequest
        {
            public string keyPattern { get; set; }
        } //FolderGetListByKeyPatternRequest

        public class FolderGetListByKeyPatternResponse
        {
            public List<FolderInfoEx> folderInfoList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderGetListByKeyPatternResponse

        public class FolderGetObjectsRequest
        {
            public string id { get; set; }
        } //FolderGetObjectsRequest

        public class FolderGetObjectsResponse
        {
            public List<ObjectInfoEx> objectList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderGetObjectsResponse

        /// <summary>
        /// Works like FolderGetObjectsRequest but adds a maxCount limit.
        /// </summary>
        public class FolderGetSomeObjectsRequest
        {
            public string id { get; set; }
            public int maxCount { get; set; }
        } //FolderGetSomeObjectsRequest

        public class FolderGetSomeObjectsResponse
        {
            public List<ObjectInfoEx> objectList { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderGetSomeObjectsResponse

        /// <summary>
        /// Sends the whole XML in one request, with importUuids2Uuids as a list of string pairs.
        /// </summary>
        public class FolderImportDataXmlRequest
        {
            public string id { get; set; }
            public string vaultName { get; set; }
            public bool keysIncluded { get; set; }
            public string xmlContent { get; set; }
            public List<KeyValuePair_String_String> importUuids2Uuids { get; set; }
        } //FolderImportDataXmlRequest

        public class FolderImportDataXmlResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FolderImportDataXmlResponse

        /// <summary>
        /// Sends one piece of XML for the uploadId returned by
        /// FolderImportDataXmlContentPartStartResponse, ordered by sequenceNumber.
        /// </summary>
        public class FolderImportDataXmlContentPartContinueRequest
        {
            public string id { get; set; }
            public string uploadId { get; set; }
            public int sequenceNumber { get; set; }
            public string content { get; set; }
        } //FolderImportDataXmlContentPartContinueRequest

        public class FolderImportDataXmlContentPartContinueResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FolderImportDataXmlContentPartContinueResponse

        /// <summary>
        /// Ends a multi-part import, using the same options as FolderImportDataXmlRequest in place
        /// of the XML, plus the uploadId and the numberOfParts.
        /// </summary>
        public class FolderImportDataXmlContentPartFinishRequest
        {
            public string id { get; set; }
            public string vaultName { get; set; }
            public bool keysIncluded { get; set; }
            public string uploadId { get; set; }
            public int numberOfParts { get; set; }
            public List<KeyValuePair_String_String> importUuids2Uuids { get; set; }
        } //FolderImportDataXmlContentPartFinishRequest

        public class FolderImportDataXmlContentPartFinishResponse
        {
            public ServiceResult serviceResult { get; set; }
        } //FolderImportDataXmlContentPartFinishResponse

        /// <summary>
        /// Opens a multi-part import for a folder id; its response returns the uploadId that the
        /// Continue and Finish requests use.
        /// </summary>
        public class FolderImportDataXmlContentPartStartRequest
        {
            public string id { get; set; }
        } //FolderImportDataXmlContentPartStartRequest

        public class FolderImportDataXmlContentPartStartResponse
        {
            public string uploadId { get; set; }
            public ServiceResult serviceResult { get; set; }
        } //FolderImportDataXmlContentPartStartResponse

        public partial class FolderMoveToRequest
        {
            /// <summary>
            /// The class is declared partial, so other declarations of FolderMoveToRequest can add
            /// members beside this id.
            /// </summary>
            public string id { get; set; }
        } //FolderMoveToRequest
    } // class StudioServiceRestServiceClient
} // namespace 
