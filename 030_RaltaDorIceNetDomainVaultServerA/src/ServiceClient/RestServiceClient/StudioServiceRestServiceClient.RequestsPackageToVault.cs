using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Sdk;
using RestSharp;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient;

/// <summary>
/// IceVault REST API service client
/// 
/// ServiceClient specific for the REST service
/// This partial class uses the generic ServiceEndpointCall() which runs all communication
/// 
/// ********************* GENERATED CODE ! DO NOT EDIT !!! ************************
///
/// Property naming:
/// Like all IceNet code, properties should start with a lower-case letter. However, because
/// RestSharp uses the properties to produce the JSON or XML content, the properties need
/// to be changed to a name that RestSharp can serialize AND DESERIALIZE.
///
/// JSON to .Net property capitalization rules:
/// When JSON properties are CamelCase, RestSharp fails to deserialize. When it's snakeCase or kebabCase,
/// everything is fine. Unfortunately, we don't want to introduce kebabCase because it will not compile,
/// so we go with snake_case for the instance name and somehow RestSharp maps it to the lower-case property
/// name the DTO has.
/// XmlRpc uses the property name directly as parameter name.
/// 
/// </summary>
public partial class StudioServiceRestServiceClient: IStudioServiceImpl
{
public partial class PackagePreviewXmlRequest
{
	public bool allowMainTypeTravel { get; set; }
	public bool allowAttributeTravel { get; set; }
}
public class PackagePreviewXmlResponse
{
	public string htmlReport { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PackageRemoveDependencyRequest
{
	public string id { get; set; }
	public string toPackageId { get; set; }
}
public class PackageRemoveDependencyResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PackageUpdateRequest
{
	public PackageInfo packageInfo { get; set; }
}
public class PackageUpdateResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PartyChangePwdRequest
{
	public string id { get; set; }
	public string password { get; set; }
	public bool noPassword { get; set; }
}
public class PartyChangePwdResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PartyCreateRequest
{
	public string name { get; set; }
	public PartyType partyType { get; set; }
	public string description { get; set; }
	public string password { get; set; }
	public bool noPassword { get; set; }
	public string externalId { get; set; }
	public bool isInactive { get; set; }
}
public class PartyCreateResponse
{
	public string id { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PartyDeleteRequest
{
	public string id { get; set; }
}
public class PartyDeleteResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PartyGetInfoRequest
{
	public string id { get; set; }
}
public class PartyGetInfoResponse
{
	public PartyInfo partyInfo { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PartyGetInfoByNameRequest
{
	public string name { get; set; }
}
public class PartyGetInfoByNameResponse
{
	public PartyInfo partyInfo { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PartyGetListRequest
{
	public PartyRole queryRole { get; set; }
	public string partyId { get; set; }
}
public class PartyGetListResponse
{
	public List<PartyInfo> partyInfo { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PartyIncludeRequest
{
	public string includingPartyId { get; set; }
	public string includedPartyId { get; set; }
}
public class PartyIncludeResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PartyRemoveRequest
{
	public string includingPartyId { get; set; }
	public string includedPartyId { get; set; }
}
public class PartyRemoveResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PartyUpdateRequest
{
	public PartyInfo partyInfo { get; set; }
}
public class PartyUpdateResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PingRequest
{
}
public class PingResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PolicyAddObjectRequest
{
	public string policyId { get; set; }
	public string objectId { get; set; }
}
public class PolicyAddObjectResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PolicyClassCreateRequest
{
	public string name { get; set; }
	public string displayName { get; set; }
	public string description { get; set; }
}
public class PolicyClassCreateResponse
{
	public string id { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyClassDestroyRequest
{
	public string id { get; set; }
}
public class PolicyClassDestroyResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PolicyClassGetByIdRequest
{
	public string id { get; set; }
}
public class PolicyClassGetByIdResponse
{
	public PolicyClassInfo policyClass { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyClassGetListRequest
{
}
public class PolicyClassGetListResponse
{
	public List<PolicyClassInfo> policyClassList { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyClassGetPoliciesRequest
{
	public string id { get; set; }
}
public class PolicyClassGetPoliciesResponse
{
	public List<PolicyInfo> policyList { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyClassUpdateRequest
{
	public string id { get; set; }
	public PolicyClassInfo policyClassUpdate { get; set; }
}
public class PolicyClassUpdateResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PolicyCreateRequest
{
	public string name { get; set; }
	public string description { get; set; }
	public string policyClassId { get; set; }
}
public class PolicyCreateResponse
{
	public string id { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyDestroyRequest
{
	public string id { get; set; }
}
public class PolicyDestroyResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PolicyGetByIdRequest
{
	public string id { get; set; }
}
public class PolicyGetByIdResponse
{
	public PolicyInfo policy { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyGetListRequest
{
}
public class PolicyGetListResponse
{
	public List<PolicyInfo> policyList { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyGetObjectsRequest
{
	public string id { get; set; }
	public int maxCount { get; set; }
}
public class PolicyGetObjectsResponse
{
	public List<ObjectInfoEx> objectList { get; set; }
	public int totalCount { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class PolicyRemoveObjectRequest
{
	public string policyId { get; set; }
	public string objectId { get; set; }
}
public class PolicyRemoveObjectResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PolicyUpdateRequest
{
	public string id { get; set; }
	public PolicyInfo policyUpdate { get; set; }
}
public class PolicyUpdateResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class PongRequest
{
}
public class PongResponse
{
	public string message { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class ProfileCreateRequest
{
	public string name { get; set; }
	public string description { get; set; }
}
public class ProfileCreateResponse
{
	public string id { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class ProfileDestroyRequest
{
	public string id { get; set; }
}
public class ProfileDestroyResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class ProfileGetListRequest
{
}
public class ProfileGetListResponse
{
	public List<ProfileInfo> profileList { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class ProfileUpdateRequest
{
	public ProfileInfo profileInfo { get; set; }
}
public class ProfileUpdateResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class QualificationCreateRequest
{
	public string name { get; set; }
	public string displayName { get; set; }
	public string description { get; set; }
}
public class QualificationCreateResponse
{
	public string id { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class QualificationDestroyRequest
{
	public string id { get; set; }
}
public class QualificationDestroyResponse
{
	public ServiceResult serviceResult { get; set; }
}
public class QualificationGetAssignmentsRequest
{
	public AuthorizedItemType authItemType { get; set; }
	public string id { get; set; }
}
public class QualificationGetAssignmentsResponse
{
	public List<QualificationAssignmentInfo> qualificationEntryList { get; set; }
	public ServiceResult serviceResult { get; set; }
}
public class QualificationGetListRequest
{
}
public class QualificationGetListResponse
{
	public List<QualificationInfo> qualificationList { get; set; }
	public ServiceResult serviceResult { get; set; }
}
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
public class RelationshipCreateRequest
{
	public string relTypeId { get; set; }
	public string objectFromId { get; set; }
	public string objectToId { get; set; }
}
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
public class RelAttrDefChangeAttrTypeRequest
{
	public string relAttrDefId { get; set; }
	public string attrTypeId { get; set; }
}
public class RelAttrDefChangeAttrTypeResponse
{
	public ServiceResult serviceResult { get; set; }
}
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
public class RelAttrDefSetIndexedRequest
{
	public string id { get; set; }
	public bool indexed { get; set; }
}
public class RelAttrDefSetIndexedResponse
{
	public ServiceResult serviceResult { get; set; }
}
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
	public string packageName { get; set; }
}
public class RelTypeCreateResponse
{
	public string id { get; set; }
	public ServiceResult serviceResult { get; set; }
}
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
public class RelTypeGetInfoRequest
{
	public string id { get; set; }
}
public class RelTypeGetInfoResponse
{
	public RelTypeInfo relTypeInfo { get; set; }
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
public class RelTypeGetListRequest
{
}
public class RelTypeGetListResponse
{
	public List<RelTypeInfo> relTypeList { get; set; }
	public ServiceResult serviceResult { get; set; }
}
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
public class RelTypeUpdateRequest
{
	public RelTypeInfo relTypeInfo { get; set; }
}
public class RelTypeUpdateResponse
{
	public ServiceResult serviceResult { get; set; }
}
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
public class RepositoryGetStatusResponse
{
	public RepositoryMode repositoryMode { get; set; }
	public DateTime databaseTimestamp { get; set; }
	public DateTime runtimeTimestamp { get; set; }
	public DateTime modelTimestamp { get; set; }
	public DateTime configTimestamp { get; set; }
	public ServiceResult serviceResult { get; set; }
}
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
public class VaultGetFileContentInventoryRequest
{
    public string vaultName { get; set; } 
    public string fileContentUuidPrefix { get; set; } 
}
public partial class VaultGetFileContentInventoryResponse
{
	public List<FileContentInfo> fileContentInventory { get; set; }
	public ServiceResult serviceResult { get; set; }
}
}
