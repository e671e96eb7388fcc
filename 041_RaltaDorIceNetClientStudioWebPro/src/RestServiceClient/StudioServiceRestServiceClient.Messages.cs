using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    // Request and response messages of the Studio REST API that the client partials send and read and
    // that StudioServiceRestServiceClient.Models.cs and .15.cs do not hold; taken over from the API
    // controller (part 071), whose JSON member names they must match; arrays as lists, like the other
    // client messages.
    public partial class StudioServiceRestServiceClient
    {
        /// <summary>
        /// Removes the qualification held by the named party on the item; propagateToSubItems is a
        /// bool, so leaving it out binds false and only the item itself is affected.
        /// </summary>
        public class QualificationRemoveAssignmentRequest
        {
            public string qualificationName { get; set; }
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
            public string partyName { get; set; }
            public bool propagateToSubItems { get; set; }
        }

        public class QualificationRemoveAssignmentResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Same fields as the remove request; a qualification is found by name here, not by id.
        /// </summary>
        public class QualificationSetAssignmentRequest
        {
            public string qualificationName { get; set; }
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
            public string partyName { get; set; }
            public bool propagateToSubItems { get; set; }
        }

        public class QualificationSetAssignmentResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class QualificationUpdateRequest
        {
            public QualificationInfo qualificationInfo { get; set; }
        }

        public class QualificationUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Changes the attribute type behind an existing relationship attribute definition.
        /// </summary>
        public class RelAttrDefChangeAttrTypeRequest
        {
            public string relAttrDefId { get; set; }
            public string attrTypeId { get; set; }
        }

        public class RelAttrDefChangeAttrTypeResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The get and set indexed pair work on a relationship attribute definition id.
        /// </summary>
        public class RelAttrDefGetIndexedRequest
        {
            public string id { get; set; }
        }

        public class RelAttrDefGetIndexedResponse
        {
            public bool indexed { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelAttrDefGetInfoRequest
        {
            public string relAttrDefId { get; set; }
        }

        public class RelAttrDefGetInfoResponse
        {
            public RelAttrDefInfo relAttrDefInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// indexed is a bool, so leaving it out binds false.
        /// </summary>
        public class RelAttrDefSetIndexedRequest
        {
            public string id { get; set; }
            public bool indexed { get; set; }
        }

        public class RelAttrDefSetIndexedResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// direction says which end of the relationship type the object type is added to;
        /// RelTypeRemoveObjTypeRequest takes the same three fields.
        /// </summary>
        public class RelTypeAddObjTypeRequest
        {
            public string id { get; set; }
            public string objTypeId { get; set; }
            public Direction direction { get; set; }
        }

        public class RelTypeAddObjTypeResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The id names the relationship type that gets the new attribute definition; the response
        /// returns the new definition's id.
        /// </summary>
        public class RelTypeCreateAttrDefRequest
        {
            public string id { get; set; }
            public string attrDefName { get; set; }
            public string attrDefDisplayName { get; set; }
            public string attrDefDescription { get; set; }
            public AttrStorageType attrDefStorageType { get; set; }
            public string attrTypeId { get; set; }
        }

        public class RelTypeCreateAttrDefResponse
        {
            public string attrDefId { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Each end of the relationship type has its own description, cardinality and ordering
        /// flag; the bools bind false when left out.
        /// </summary>
        public class RelTypeCreateRequest
        {
            public string name { get; set; }
            public string displayName { get; set; }
            public string description { get; set; }
            public string descriptionFrom { get; set; }
            public string descriptionTo { get; set; }
            public Cardinality cardinalityFrom { get; set; }
            public Cardinality cardinalityTo { get; set; }
            public bool orderedFrom { get; set; }
            public bool orderedTo { get; set; }
            public String packageName { get; set; }
        }

        public class RelTypeCreateResponse
        {
            public string id { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeDestroyRequest
        {
            public string id { get; set; }
        }

        public class RelTypeDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeGetAttrDefsRequest
        {
            public string id { get; set; }
        }

        public class RelTypeGetAttrDefsResponse
        {
            public List<RelAttrDefInfo> attrDefList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Lists the relationship types that can join an object of the from type to an object of
        /// the to type.
        /// </summary>
        public class RelTypeGetCompatibleListRequest
        {
            public string objTypeFromId { get; set; }
            public string objTypeToId { get; set; }
        }

        public class RelTypeGetCompatibleListResponse
        {
            public List<RelTypeInfo> relTypeList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeGetExtendedRequest
        {
            public string id { get; set; }
        }

        public class RelTypeGetExtendedResponse
        {
            public bool extended { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeGetInfoByNameRequest
        {
            public string name { get; set; }
        }

        public class RelTypeGetInfoByNameResponse
        {
            public RelTypeInfo relTypeInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeGetInfoRequest
        {
            public string id { get; set; }
        }

        public class RelTypeGetInfoResponse
        {
            public RelTypeInfo relTypeInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeGetListRequest
        {
        }

        public class RelTypeGetListResponse
        {
            public List<RelTypeInfo> relTypeList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// packageId names the package the relationship type moves into, while RelTypeCreateRequest
        /// takes a package name instead.
        /// </summary>
        public class RelTypeMoveToRequest
        {
            public string id { get; set; }
            public string packageId { get; set; }
        }

        public class RelTypeMoveToResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeRemoveAttrDefRequest
        {
            public string id { get; set; }
            public string attrDefId { get; set; }
        }

        public class RelTypeRemoveAttrDefResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeRemoveObjTypeRequest
        {
            public string id { get; set; }
            public string objTypeId { get; set; }
            public Direction direction { get; set; }
        }

        public class RelTypeRemoveObjTypeResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// attrDefIds lists the attribute definitions of the relationship type that id names.
        /// </summary>
        public class RelTypeSetAttrDefIndicesRequest
        {
            public string id { get; set; }
            public List<string> attrDefIds { get; set; }
        }

        public class RelTypeSetAttrDefIndicesResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeSetExtendedRequest
        {
            public string id { get; set; }
            public bool extended { get; set; }
        }

        public class RelTypeSetExtendedResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// id names the relationship type and attrDefId the definition inside it; the remaining
        /// fields hold the new values.
        /// </summary>
        public class RelTypeUpdateAttrDefRequest
        {
            public string id { get; set; }
            public string attrDefId { get; set; }
            public string attrDefName { get; set; }
            public string attrDefDisplayName { get; set; }
            public string attrDefDescription { get; set; }
            public AttrStorageType attrDefStorageType { get; set; }
        }

        public class RelTypeUpdateAttrDefResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeUpdateRequest
        {
            public RelTypeInfo relTypeInfo { get; set; }
        }

        public class RelTypeUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The relationship runs from objectFromId to objectToId, so the order of the two ids
        /// matters.
        /// </summary>
        public class RelationshipCreateRequest
        {
            public string relTypeId { get; set; }
            public string objectFromId { get; set; }
            public string objectToId { get; set; }
        }

        /// <summary>
        /// Returns the full RelationshipInfo rather than just an id.
        /// </summary>
        public class RelationshipCreateResponse
        {
            public RelationshipInfo relationshipInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelationshipDestroyRequest
        {
            public string id { get; set; }
        }

        public class RelationshipDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class RelationshipGetAttrValuesRequest
        {
            public string id { get; set; }
        }

        public class RelationshipGetAttrValuesResponse
        {
            public List<AttrValueInfo> attrValueList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelationshipGetInfoRequest
        {
            public string id { get; set; }
        }

        public class RelationshipGetInfoResponse
        {
            public RelationshipInfo relationshipInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The id names the relationship, and attrValueList holds the attribute values to write to
        /// it.
        /// </summary>
        public class RelationshipSetAttrValuesRequest
        {
            public string id { get; set; }
            public List<AttrValueInfo> attrValueList { get; set; }
        }

        public class RelationshipSetAttrValuesResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class RelationshipUpdateRequest
        {
            public RelationshipInfo relationshipInfo { get; set; }
        }

        public class RelationshipUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The report comes back as XML text in xmlContent, not as a structured object.
        /// </summary>
        public class ReportCreateRequest
        {
            public string name { get; set; }
            public List<ReportParam> parameters { get; set; }
        }

        public class ReportCreateResponse
        {
            public string xmlContent { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RepositoryGetStatusRequest
        {
        }

        /// <summary>
        /// The four timestamps are DateTime values, which cannot be null, so an unset one is sent
        /// as DateTime.MinValue.
        /// </summary>
        public class RepositoryGetStatusResponse
        {
            public RepositoryMode repositoryMode { get; set; }
            public DateTime databaseTimestamp { get; set; }
            public DateTime runtimeTimestamp { get; set; }
            public DateTime modelTimestamp { get; set; }
            public DateTime configTimestamp { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Sets the RepositoryMode that RepositoryGetStatusResponse reports.
        /// </summary>
        public class RepositorySetModeRequest
        {
            public RepositoryMode repositoryMode { get; set; }
        }

        public class RepositorySetModeResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class ResetCommonCacheRequest
        {
        }

        public class ResetCommonCacheResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class ResetConfigTimestampRequest
        {
        }

        public class ResetConfigTimestampResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// offset and maxResults page through the results; totalCount in the response is the full
        /// count, so a caller can tell when the last page is reached.
        /// </summary>
        public class SearchObjectsExRequest
        {
            public string folderId { get; set; }
            public QueryInfo queryInfo { get; set; }
            public int offset { get; set; }
            public int maxResults { get; set; }
        }

        public class SearchObjectsExResponse
        {
            public List<ObjectInfoEx> searchResult { get; set; }
            public int totalCount { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// maxResults is an int, so leaving it out binds zero.
        /// </summary>
        public class SearchObjectsRequest
        {
            public string folderId { get; set; }
            public QueryInfo queryInfo { get; set; }
            public int maxResults { get; set; }
        }

        public class SearchObjectsResponse
        {
            public List<ObjectInfoEx> searchResult { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Folders and objects go in separate lists, and both are copied into targetFolderId;
        /// ServiceMoveRequest has the same shape.
        /// </summary>
        public class ServiceCopyRequest
        {
            public List<string> folderIdList { get; set; }
            public List<string> objectIdList { get; set; }
            public string targetFolderId { get; set; }
        }

        public class ServiceCopyResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class ServiceImportDevelopmentModelRequest
        {
        }

        public class ServiceImportDevelopmentModelResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class ServiceKeepAliveRequest
        {
        }

        public class ServiceKeepAliveResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class ServiceMoveRequest
        {
            public List<string> folderIdList { get; set; }
            public List<string> objectIdList { get; set; }
            public string targetFolderId { get; set; }
        }

        public class ServiceMoveResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The generated views come back as one string in sqlBridgeViews; packagePrefix is a bool,
        /// so leaving it out binds false.
        /// </summary>
        public class SqlBridgeGenerateViewsRequest
        {
            public List<string> packageNames { get; set; }
            public string objTypePrefix { get; set; }
            public string relTypePrefix { get; set; }
            public bool packagePrefix { get; set; }
            public string tablePrefix { get; set; }
            public string databaseServer { get; set; }
        }

        public class SqlBridgeGenerateViewsResponse
        {
            public string sqlBridgeViews { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// vaultType is an enum, so leaving it out binds its default value.
        /// </summary>
        public class VaultCreateRequest
        {
            public string name { get; set; }
            public string displayName { get; set; }
            public string description { get; set; }
            public VaultType vaultType { get; set; }
        }

        public class VaultCreateResponse
        {
            public string id { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class VaultDeleteRequest
        {
            public string id { get; set; }
        }

        public class VaultDeleteResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetFileContentInventory2'.
        /// </summary>
        public class VaultGetFileContentInventory2Request
        {
          public string vaultName { get; set; }
          /// <summary>
          /// Paging cursor: pass the last UUID of the previous page so that only later UUIDs come back.
          /// </summary>
          public string fileContentUuidGreaterThan { get; set; }
          /// <summary>
          /// When true, only contents that no file object references are returned.
          /// </summary>
          public bool unreferencedOnly { get; set; }
          /// <summary>
          /// Caps the page size, and together with the UUID cursor it allows the inventory to be walked
          /// in chunks.
          /// </summary>
          public int maxResults { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetFileContentInventory2'.
        /// </summary>
        public class VaultGetFileContentInventory2Response
        {
          public List<FileContentInfo> fileContentInventory { get; set; }
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetFileContentInventory'.
        /// </summary>
        public class VaultGetFileContentInventoryRequest
        {
          /// <summary>
          /// Property names are lower camel case because they are serialized as they stand into the
          /// JSON body, so renaming one changes the wire contract.
          /// </summary>
          public string vaultName { get; set; }
          /// <summary>
          /// Only file contents whose UUID begins with this prefix are listed.
          /// </summary>
          public string fileContentUuidPrefix { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetFileContentInventory'.
        /// </summary>
        public class VaultGetFileContentInventoryResponse
        {
          /// <summary>
          /// Holds one entry per matching file content in the named vault.
          /// </summary>
          public List<FileContentInfo> fileContentInventory { get; set; }
          /// <summary>
          /// Carries the outcome of the call, so the list is only meaningful when this reports success.
          /// </summary>
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetFileContents'.
        /// </summary>
        public class VaultGetFileContentsRequest
        {
          public string vaultName { get; set; }
          /// <summary>
          /// The filter carries its own on/off flag per criterion, so an unset flag leaves its value
          /// ignored.
          /// </summary>
          public FileContentFilterInfo fileContentFilter { get; set; }
          /// <summary>
          /// Limits how many entries the filtered list may hold.
          /// </summary>
          public int maxResults { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetFileContents'.
        /// </summary>
        public class VaultGetFileContentsResponse
        {
          public List<FileContentInfo> fileContentInventory { get; set; }
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetInfo'.
        /// </summary>
        public class VaultGetInfoRequest
        {
          /// <summary>
          /// Identifies the vault whose details are requested.
          /// </summary>
          public string id { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetInfo'.
        /// </summary>
        public class VaultGetInfoResponse
        {
          public VaultInfo vaultInfo { get; set; }
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetList'.
        /// </summary>
        public class VaultGetListRequest
        {
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetList'.
        /// </summary>
        public class VaultGetListResponse
        {
          /// <summary>
          /// Returned as an array, unlike the inventory responses, which use a list.
          /// </summary>
          public List<VaultInfo> vaultList { get; set; }
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetParameters'.
        /// </summary>
        public class VaultGetParametersRequest
        {
          public string id { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetParameters'.
        /// </summary>
        public class VaultGetParametersResponse
        {
          /// <summary>
          /// Each parameter is a plain name and value pair of strings.
          /// </summary>
          public List<VaultParameter> vaultParameters { get; set; }
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetProtocolInfoByName'.
        /// </summary>
        public class VaultGetProtocolInfoByNameRequest
        {
          /// <summary>
          /// The protocol info is looked up by vault name, not by id.
          /// </summary>
          public string name { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultGetProtocolInfoByName'.
        /// </summary>
        public class VaultGetProtocolInfoByNameResponse
        {
          public VaultProtocolInfo vaultProtocolInfo { get; set; }
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultSetParameters'.
        /// </summary>
        public class VaultSetParametersRequest
        {
          public string id { get; set; }
          /// <summary>
          /// The same name and value pairs as those returned by VaultGetParameters.
          /// </summary>
          public List<VaultParameter> vaultParameters { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultSetParameters'.
        /// </summary>
        public class VaultSetParametersResponse
        {
          public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        ///   Request parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultUpdate'.
        /// </summary>
        public class VaultUpdateRequest
        {
          /// <summary>
          /// The vault to update is taken from this object as a whole.
          /// </summary>
          public VaultInfo vaultInfo { get; set; }
        }

        /// <summary>
        ///   Response parameter class for the RPC method group 'Vault'
        ///   and the method 'VaultUpdate'.
        /// </summary>
        public class VaultUpdateResponse
        {
          public ServiceResult serviceResult { get; set; }
        }
    }
}
