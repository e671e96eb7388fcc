/*
 * Declares the request and response shapes for a block of the controller's operations as nested
 * classes of the partial StudioServiceController. They cover parties, policies and policy classes,
 * profiles, qualifications, relationships, relationship types and their attribute definitions,
 * reports, repository status, search, copy and move, SQL bridge view generation and vaults. Each
 * operation has a Request class holding its inputs and a Response class holding its outputs, and
 * every Response class carries a ServiceResult next to any payload. The classes hold no logic and
 * share no state: they are plain holders with public get/set properties and an implicit default
 * constructor, so a serializer can create them and fill them by property name.
 */
using System;
using System.Web.Http;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Net.Http;

using Newtonsoft.Json;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;




namespace RaltaDor.IceNet.Studio.Web.Api
{
	public partial class StudioServiceController : IceNetApiController
    {
        /// <summary>
        /// Pairs the found PartyInfo with the ServiceResult; both are reference types, so a
        /// response built without setting partyInfo carries null for it rather than an empty
        /// object.
        /// </summary>
        public class PartyGetInfoResponse
        {
            public PartyInfo partyInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The name string is the only lookup key; nothing marks it required, so a body that omits
        /// it binds with name left null.
        /// </summary>
        public class PartyGetInfoByNameRequest
        {
            public string name { get; set; }
        }
        public class PartyGetInfoByNameResponse
        {
            public PartyInfo partyInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// queryRole is an enum and therefore a value type: when the body omits it, it holds
        /// default(PartyRole), the enum's zero value, and cannot be told apart from a client that
        /// sent that value explicitly. partyId is a string and stays null when omitted.
        /// </summary>
        public class PartyGetListRequest
        {
            public PartyRole queryRole { get; set; }
            public String partyId { get; set; }
        }
        public class PartyGetListResponse
        {
            /// <summary>
            /// The result is an array, so a maintainer reading it must allow for both null and
            /// zero-length, which are different values to a caller.
            /// </summary>
            public PartyInfo[] partyInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The two ids are told apart only by property name, so a client that swaps
        /// includingPartyId and includedPartyId produces a request of the same shape with the roles
        /// reversed.
        /// </summary>
        public class PartyIncludeRequest
        {
            public string includingPartyId { get; set; }
            public string includedPartyId { get; set; }
        }
        public class PartyIncludeResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has exactly the same two properties as PartyIncludeRequest but is a separate type;
        /// editing one does not change the other, so the two must be kept in step by hand if they
        /// are meant to match.
        /// </summary>
        public class PartyRemoveRequest
        {
            public string includingPartyId { get; set; }
            public string includedPartyId { get; set; }
        }
        public class PartyRemoveResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Carries a whole PartyInfo rather than an id plus changed fields, so the identity of the
        /// party to update travels inside that object.
        /// </summary>
        public class PartyUpdateRequest
        {
            public PartyInfo partyInfo { get; set; }
        }
        public class PartyUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has no properties; an empty JSON object or any body whose keys match nothing binds to
        /// it.
        /// </summary>
        public class PingRequest
        {
        }
        public class PingResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Links a policy and an object purely by their id strings; PolicyRemoveObjectRequest has
        /// the same two properties for the reverse operation.
        /// </summary>
        public class PolicyAddObjectRequest
        {
            public string policyId { get; set; }
            public string objectId { get; set; }
        }
        public class PolicyAddObjectResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The create request takes names and a description, and the response hands back only the
        /// new id string; a caller needing the full PolicyClassInfo must look it up separately with
        /// that id.
        /// </summary>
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
            public PolicyClassInfo[] policyClassList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class PolicyClassGetPoliciesRequest
        {
            public string id { get; set; }
        }
        public class PolicyClassGetPoliciesResponse
        {
            public PolicyInfo[] policyList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Sends the target id apart from the PolicyClassInfo payload; nothing in these classes
        /// ties the two together, so whatever id the payload holds is not checked against id here.
        /// </summary>
        public class PolicyClassUpdateRequest
        {
            public string id { get; set; }
            public PolicyClassInfo policyClassUpdate { get; set; }
        }
        public class PolicyClassUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// policyClassId names the owning policy class by its id string, the same kind of value
        /// PolicyClassCreateResponse.id returns.
        /// </summary>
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
            public PolicyInfo[] policyList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class PolicyGetObjectsRequest
        {
            public string id { get; set; }
            /// <summary>
            /// maxCount is an int, so an omitted value binds as 0 rather than null.
            /// </summary>
            public int maxCount { get; set; }
        }
        public class PolicyGetObjectsResponse
        {
            public ObjectInfoEx[] objectList { get; set; }
            /// <summary>
            /// totalCount is a separate int from objectList, so it need not equal
            /// objectList.Length; a caller should read the count from here, not from the array.
            /// </summary>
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

        /// <summary>
        /// Follows the same id-plus-payload pattern as PolicyClassUpdateRequest, with a PolicyInfo
        /// as the payload.
        /// </summary>
        public class PolicyUpdateRequest
        {
            public string id { get; set; }
            public PolicyInfo policyUpdate { get; set; }
        }
        public class PolicyUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has no properties, like PingRequest; the two operations differ in their responses, since
        /// PongResponse adds a message string.
        /// </summary>
        public class PongRequest
        {
        }

        public class PongResponse
        {
            /// <summary>
            /// Under DataAnnotations validation, AllowEmptyStrings = true means null fails the
            /// check while "" passes; the attribute only has an effect where something runs
            /// validation on this object.
            /// </summary>
            [Required(AllowEmptyStrings = true)]
            public string message { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Unlike the policy class and qualification create requests, this one has no displayName,
        /// only name and description.
        /// </summary>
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
            public ProfileInfo[] profileList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Carries a whole ProfileInfo, so the profile being updated is identified from inside that
        /// object.
        /// </summary>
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

        /// <summary>
        /// authItemType is an enum, so an omitted value binds to its zero member; id is a plain
        /// string whose meaning depends on which item type is given.
        /// </summary>
        public class QualificationGetAssignmentsRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
        }
        public class QualificationGetAssignmentsResponse
        {
            public QualificationAssignmentInfo[] qualificationEntryList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class QualificationGetListRequest
        {
        }
        public class QualificationGetListResponse
        {
            public QualificationInfo[] qualificationList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has the same five properties as QualificationSetAssignmentRequest; the qualification is
        /// named by qualificationName here, not by an id, while the target item is addressed by
        /// authItemType plus id.
        /// </summary>
        public class QualificationRemoveAssignmentRequest
        {
            public string qualificationName { get; set; }
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
            public string partyName { get; set; }
            /// <summary>
            /// A bool, so a request that omits it binds as false.
            /// </summary>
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
            /// <summary>
            /// A bool, so a request that omits it binds as false, the same as in the remove
            /// request.
            /// </summary>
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
        /// The relationship's direction comes only from which id is put in objectFromId and which
        /// in objectToId; relTypeId selects the type by id.
        /// </summary>
        public class RelationshipCreateRequest
        {
            public string relTypeId { get; set; }
            public string objectFromId { get; set; }
            public string objectToId { get; set; }
        }
        public class RelationshipCreateResponse
        {
            /// <summary>
            /// Unlike most create responses here, which return just an id string, this one returns
            /// a full RelationshipInfo.
            /// </summary>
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
            public AttrValueInfo[] attrValueList { get; set; }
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
        /// attrValueList is an array of AttrValueInfo; a null array and an empty one are distinct
        /// values, and a maintainer handling this request must allow for both.
        /// </summary>
        public class RelationshipSetAttrValuesRequest
        {
            public string id { get; set; }
            public AttrValueInfo[] attrValueList { get; set; }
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
        /// Both values are id strings: the attribute definition to change and the attribute type to
        /// change it to.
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

        public class RelAttrDefGetIndexedRequest
        {
            public string id { get; set; }
        }
        public class RelAttrDefGetIndexedResponse
        {
            /// <summary>
            /// A bool, so a response whose indexed was never set reads false, the same as one
            /// reporting false.
            /// </summary>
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

        /// <summary>
        /// direction is a Direction enum, so an omitted value binds as its zero member;
        /// RelTypeRemoveObjTypeRequest has the same three properties.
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
        /// Describes both ends of a relationship type with paired From and To fields;
        /// cardinalityFrom and cardinalityTo are Cardinality enums and default to the zero member
        /// when omitted, while orderedFrom and orderedTo default to false.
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
            /// <summary>
            /// String is the same type as string, so this property behaves like the others.
            /// </summary>
            public String packageName { get; set; }
        }
        public class RelTypeCreateResponse
        {
            public string id { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The attribute definition is described by name, display name, description, an
        /// AttrStorageType enum and an attribute type id, and the response returns only the new
        /// attrDefId.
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
            public RelAttrDefInfo[] attrDefList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Takes two object type ids, one for each end, and the response returns an array of
        /// matching RelTypeInfo entries.
        /// </summary>
        public class RelTypeGetCompatibleListRequest
        {
            public string objTypeFromId { get; set; }
            public string objTypeToId { get; set; }
        }
        public class RelTypeGetCompatibleListResponse
        {
            public RelTypeInfo[] relTypeList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RelTypeGetExtendedRequest
        {
            public string id { get; set; }
        }
        public class RelTypeGetExtendedResponse
        {
            /// <summary>
            /// A bool, so a response that never sets extended reads false.
            /// </summary>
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
            public RelTypeInfo[] relTypeList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Both values are id strings: the relationship type to move and the target package.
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
        /// attrDefIds is a string array; its element order is the only ordering information the
        /// request carries.
        /// </summary>
        public class RelTypeSetAttrDefIndicesRequest
        {
            public string id { get; set; }
            public string[] attrDefIds { get; set; }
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

        /// <summary>
        /// Has no attrTypeId, unlike RelTypeCreateAttrDefRequest; changing an attribute
        /// definition's type goes through RelAttrDefChangeAttrTypeRequest instead.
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

        /// <summary>
        /// The report is chosen by name with an array of ReportParam values.
        /// </summary>
        public class ReportCreateRequest
        {
            public string name { get; set; }
            public ReportParam[] parameters { get; set; }
        }
        public class ReportCreateResponse
        {
            /// <summary>
            /// The result is a single string holding XML content, not a parsed structure.
            /// </summary>
            public string xmlContent { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class RepositoryGetStatusRequest
        {
        }
        /// <summary>
        /// The four timestamps are non-nullable DateTime values, so any one left unset reads as
        /// DateTime.MinValue rather than null.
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
        /// repositoryMode is an enum, so a body that omits it binds as the enum's zero member.
        /// </summary>
        public class RepositorySetModeRequest
        {
            public RepositoryMode repositoryMode { get; set; }
        }
        public class RepositorySetModeResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has no properties; the response returns only a ServiceResult.
        /// </summary>
        public class ResetCommonCacheRequest
        {
        }

        public class ResetCommonCacheResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has no properties; the response returns only a ServiceResult.
        /// </summary>
        public class ResetConfigTimestampRequest
        {
        }

        public class ResetConfigTimestampResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// maxResults is an int, so omitting it binds as 0 rather than null.
        /// </summary>
        public class SearchObjectsRequest
        {
            public string folderId { get; set; }
            public QueryInfo queryInfo { get; set; }
            public int maxResults { get; set; }
        }
        public class SearchObjectsResponse
        {
            public ObjectInfoEx[] searchResult { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Extends SearchObjectsRequest with an int offset, which binds as 0 when omitted.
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
            public ObjectInfoEx[] searchResult { get; set; }
            /// <summary>
            /// totalCount sits beside searchResult and need not equal searchResult.Length.
            /// </summary>
            public int totalCount { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Takes folder ids and object ids as two separate arrays plus one target folder id;
        /// ServiceMoveRequest has exactly the same three properties.
        /// </summary>
        public class ServiceCopyRequest
        {
            public string[] folderIdList { get; set; }
            public string[] objectIdList { get; set; }
            public string targetFolderId { get; set; }
        }
        public class ServiceCopyResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has no properties; the response returns only a ServiceResult.
        /// </summary>
        public class ServiceImportDevelopmentModelRequest
        {
        }
        public class ServiceImportDevelopmentModelResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Has no properties; the response returns only a ServiceResult.
        /// </summary>
        public class ServiceKeepAliveRequest
        {
        }
        public class ServiceKeepAliveResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class ServiceMoveRequest
        {
            public string[] folderIdList { get; set; }
            public string[] objectIdList { get; set; }
            public string targetFolderId { get; set; }
        }
        public class ServiceMoveResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// The prefixes are strings except packagePrefix, which is a bool and binds as false when
        /// omitted; packageNames is a string array that may arrive null or empty.
        /// </summary>
        public class SqlBridgeGenerateViewsRequest
        {
            public string[] packageNames { get; set; }
            public string objTypePrefix { get; set; }
            public string relTypePrefix { get; set; }
            public bool packagePrefix { get; set; }
            public string tablePrefix { get; set; }
            public string databaseServer { get; set; }
        }
        public class SqlBridgeGenerateViewsResponse
        {
            /// <summary>
            /// All generated views come back as one string rather than an array of separate
            /// statements.
            /// </summary>
            public string sqlBridgeViews { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// vaultType is a VaultType enum and binds as its zero member when omitted; the response
        /// returns the new vault's id string.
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

        /// <summary>
        /// Identifies the vault only by its id string, the same kind of value
        /// VaultCreateResponse.id returns.
        /// </summary>
        public class VaultDeleteRequest
        {
            public string id { get; set; }
        }
        public class VaultDeleteResponse
        {
            public ServiceResult serviceResult { get; set; }
        }
    }
}
