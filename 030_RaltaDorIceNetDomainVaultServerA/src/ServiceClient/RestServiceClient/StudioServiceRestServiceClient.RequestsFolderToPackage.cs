/*
 * Defines the request and response message types that the studio service client sends and receives
 * for folders, GUI synchronisation, number ranges, objects, object types and packages, all nested
 * in StudioServiceRestServiceClient. Most operations appear as a pair: a Request class holding the
 * call's inputs and a Response class holding its outputs, and each response class here carries a
 * serviceResult. The classes as declared here hold only auto-properties, with no constructors,
 * initializers or logic. Because of that, list and string properties start out null and bool,
 * number and enum properties start at their default. The bracketed trailing comments give how many
 * values each field is expected to carry.
 */
using Newtonsoft.Json;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        public partial class FolderMoveToRequest
        {
            /// <summary>
            /// No initializer is given, so a caller that never assigns parentFolderId leaves it
            /// null. The optional annotation marks that as an accepted state for this field.
            /// </summary>
            public String parentFolderId { get; set; }  //  [0 .. 1]

        }
        /// <summary>
        /// Like many response types below, this carries nothing but serviceResult, so the outcome
        /// of the move can only be read from that object.
        /// </summary>
        public class FolderMoveToResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class FolderUpdateRequest
        {
            /// <summary>
            /// The update takes one complete FolderInfoEx rather than separate changed fields, so
            /// every value on that object is what the caller is sending.
            /// </summary>
            public FolderInfoEx folderInfo { get; set; }  //  [1]

        }
        public class FolderUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class GuiServiceGetRelationshipsRequest
        {
            /// <summary>
            /// Both id lists are null until assigned. A caller filling only one of them still
            /// leaves the other null rather than empty.
            /// </summary>
            public List<String> objectIdList { get; set; }  //  [0 .. n] 
            public List<String> relationshipIdList { get; set; }  //  [0 .. n] The id of a relationship.

        }
        public class GuiServiceGetRelationshipsResponse
        {
            /// <summary>
            /// This list is null unless it is filled, despite its [1 .. n] annotation, so a reader
            /// should test it before iterating.
            /// </summary>
            public List<RelationshipInfo> relationshipList { get; set; }  //  [1 .. n] List of relationships found for the given relationship ID or for the given object.
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class GuiServiceSyncDataRequest
        {
            public List<String> guiObjectList { get; set; }  //  [0 .. n] 
            public List<String> guiRelationshipList { get; set; }  //  [0 .. n] 

        }
        public class GuiServiceSyncDataResponse
        {
            /// <summary>
            /// Removals come back as plain string lists, separate from the ObjectInfoEx and
            /// RelationshipInfo entries for current data, so a sync consumer handles deletions and
            /// updates as two passes.
            /// </summary>
            public List<String> deletedObjectList { get; set; }  //  [0 .. n] 
            public List<String> deletedRelationshipList { get; set; }  //  [0 .. n] 
            public List<ObjectInfoEx> objectList { get; set; }  //  [1 .. n] 
            public List<RelationshipInfo> relationshipList { get; set; }  //  [1 .. n] 
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class GuiServiceSyncModelRequest
        {
            public List<String> guiObjectTypeNameList { get; set; }  //  [0 .. n] The names of object types whose data are requested.  If the list is empty data of all types are requested.
            public List<String> guiRelationshipTypeNameList { get; set; }  //  [0 .. n] The names of relationship types whose data are requested.  If the list is empty data of all types are requested.
            public List<String> guiPackageNameList { get; set; }  //  [0 .. n] The names of packages whose data are requested.  If the list is empty data of all types are requested.
            /// <summary>
            /// syncMode is a non-nullable enum, so it always holds a value; if the caller never
            /// sets it, the enum's zero value is sent.
            /// </summary>
            public SyncMode syncMode { get; set; }  //  [1] If set to complete all synchronisable data is returned.  If set to update only newer data and deleted pakages, object types, relationship types are returned.

        }
        public class GuiServiceSyncModelResponse
        {
            /// <summary>
            /// Deleted items are returned as name lists, matching the name-based filters of the
            /// request, while surviving types are returned as full ObjTypeDetails and
            /// RelTypeDetails objects.
            /// </summary>
            public List<String> deletedObjectTypeNameList { get; set; }  //  [0 .. n] 
            public List<String> deletedRelationshipTypeNameList { get; set; }  //  [0 .. n] 
            public List<String> deletedPackageNameList { get; set; }  //  [0 .. n] 
            public List<ObjTypeDetails> objectTypeList { get; set; }  //  [1 .. n] 
            public List<RelTypeDetails> relationshipTypeList { get; set; }  //  [1 .. n] 
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class GuiServiceSyncObjectsAndRelationshipsRequest
        {
            public List<String> objectIdList { get; set; }  //  [0 .. n] 
            public List<String> relationshipIdList { get; set; }  //  [0 .. n] 

        }
        public class GuiServiceSyncObjectsAndRelationshipsResponse
        {
            /// <summary>
            /// Unlike GuiServiceSyncDataResponse, this response returns only the deleted id lists
            /// plus the result, with no current object or relationship data.
            /// </summary>
            public List<String> deletedObjectIdList { get; set; }  //  [0 .. n] 
            public List<String> deletedRelationshipIdList { get; set; }  //  [0 .. n] 
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class NumberRangeCreateRequest
        {
            public String name { get; set; }  //  [1]
            public String displayName { get; set; }  //  [0 .. 1]
            public String description { get; set; }  //  [0 .. 1]
            /// <summary>
            /// minValue and maxValue are 64-bit signed longs, so a range can span from
            /// long.MinValue to long.MaxValue. Both are value types that default to 0, so a request
            /// built without setting them describes the range 0 to 0.
            /// </summary>
            public long minValue { get; set; }  //  [1]
            public long maxValue { get; set; }  //  [1]
        }
        public class NumberRangeCreateResponse
        {
            /// <summary>
            /// Creation returns only the new id as a string; the delete, get-info, reset and
            /// next-value requests below each identify a range by a string id field.
            /// </summary>
            public String id { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class NumberRangeDeleteRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class NumberRangeDeleteResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class NumberRangeGetInfoRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class NumberRangeGetInfoResponse
        {
            public NumberRangeInfo numberRangeInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        /// <summary>
        /// The list call takes no inputs. The class has no members, so it serializes to an empty
        /// object, but the call still passes a typed request like every other operation.
        /// </summary>
        public class NumberRangeGetListRequest
        {
        }
        public class NumberRangeGetListResponse
        {
            public List<NumberRangeInfo> numberRangeList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class NumberRangeGetNextValueBlockRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// blockSize is a 32-bit Int32 while the returned value is a 64-bit long, so one
            /// request's block size is capped at 2,147,483,647 even though range values are not.
            /// </summary>
            public Int32 blockSize { get; set; }  //  [1]
        }
        public class NumberRangeGetNextValueBlockResponse
        {
            public long value { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class NumberRangeGetNextValuePreviewsRequest
        {
            public List<String> ids { get; set; }  //  [0 .. n]
        }
        public class NumberRangeGetNextValuePreviewsResponse
        {
            /// <summary>
            /// The response carries no ids next to previewValues, so nothing in these types
            /// themselves ties a returned value back to a particular requested id.
            /// </summary>
            public List<long> previewValues { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class NumberRangeResetRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class NumberRangeResetResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class NumberRangeUpdateRequest
        {
            /// <summary>
            /// Update sends a whole NumberRangeInfo, the same type returned by the get-info and
            /// list responses, so a value read from those can be changed and sent back.
            /// </summary>
            public NumberRangeInfo numberRangeInfo { get; set; }  //  [1]
        }
        public class NumberRangeUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjAttrDefGetIndexedRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjAttrDefGetIndexedResponse
        {
            public Boolean indexed { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjAttrDefSetIndexedRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// indexed is a Boolean that defaults to false, so a set request built without
            /// assigning it sends false.
            /// </summary>
            public Boolean indexed { get; set; }  //  [1]
        }
        public class ObjAttrDefSetIndexedResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectChangeObjTypeRequest
        {
            public String id { get; set; }  //  [1]
            public String objTypeId { get; set; }  //  [1]
        }
        public class ObjectChangeObjTypeResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectCreateRequest
        {
            /// <summary>
            /// folderId is optional while name and objTypeId are required. Compare
            /// ObjectCreateResponse, which returns a full ObjectInfoEx rather than the bare id that
            /// NumberRangeCreateResponse returns.
            /// </summary>
            public String folderId { get; set; }  //  [0 .. 1]
            public String name { get; set; }  //  [1]
            public String description { get; set; }  //  [0 .. 1]
            public String objTypeId { get; set; }  //  [1]
        }
        public class ObjectCreateResponse
        {
            public ObjectInfoEx objectInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectCreateKeyRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// Key create and delete identify the object by id and the key by its string.
            /// ObjectGetInfoByKeyRequest looks an object up by that key string alone, with no
            /// object id.
            /// </summary>
            public String key { get; set; }  //  [1]
        }
        public class ObjectCreateKeyResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectDeleteKeyRequest
        {
            public String id { get; set; }  //  [1]
            public String key { get; set; }  //  [1]
        }
        public class ObjectDeleteKeyResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectDestroyRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectExportDataXmlRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectExportDataXmlResponse
        {
            /// <summary>
            /// The export is returned as one String, so the whole XML document is held in memory at
            /// once on the client side.
            /// </summary>
            public String xmlContent { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetDetailsRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectGetDetailsResponse
        {
            /// <summary>
            /// ObjectDetail here, ObjectInfoEx from the get-info calls: the details and info
            /// requests take the same id input but return different types.
            /// </summary>
            public ObjectDetail objectDetail { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetInfoRequest
        {
            public String id { get; set; }  //  [1] 
        }
        public class ObjectGetInfoResponse
        {
            public ObjectInfoEx objectInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetInfoByKeyRequest
        {
            public String key { get; set; }  //  [1]
        }
        public class ObjectGetInfoByKeyResponse
        {
            public ObjectInfoEx objectInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetKeyListRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectGetKeyListResponse
        {
            public List<String> keyList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetLockRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectGetLockResponse
        {
            /// <summary>
            /// isLocked defaults to false, so a response object in which it was never set reads as
            /// unlocked.
            /// </summary>
            public Boolean isLocked { get; set; }  //  [1]
            /// <summary>
            /// lockedBy and lockedOn are plain strings, and lockedOn is not a DateTime, so this
            /// type does no date parsing; callers receive the text as it arrives.
            /// </summary>
            public String lockedBy { get; set; }  //  [0 .. 1]
            public String lockedOn { get; set; }  //  [0 .. 1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetPoliciesRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectGetPoliciesResponse
        {
            public List<PolicyInfo> policies { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetRelationshipsRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// relTypeId may be left null, but relDirection, a non-nullable enum, always carries a
            /// value and falls back to the enum's zero value when unset.
            /// </summary>
            public String relTypeId { get; set; }  //  [0 .. 1]
            public RelDirection relDirection { get; set; }  //  [1]
        }
        public class ObjectGetRelationshipsResponse
        {
            public List<RelationshipInfo> relationshipInfoList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectGetTableAttrValuesRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectGetTableAttrValuesResponse
        {
            /// <summary>
            /// Read and write of table values use the same TableAttrValueRowInfo row type, so rows
            /// read here can be passed to ObjectSetTableAttrValuesRequest.
            /// </summary>
            public List<TableAttrValueRowInfo> tableAttrValues { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectLockRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectLockResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectMoveToRequest
        {
            public String id { get; set; }  //  [1]
            public String folderId { get; set; }  //  [0 .. 1]
        }
        public class ObjectMoveToResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectOrderRelationshipsRequest
        {
            public String id { get; set; }  //  [1]
            public String relTypeId { get; set; }  //  [1]
            public RelDirection relDirection { get; set; }  //  [1]
            /// <summary>
            /// The member name orderesRelationshipIds, spelling included, is the name a name-based
            /// serializer emits, so renaming it changes the message.
            /// </summary>
            public List<String> orderesRelationshipIds { get; set; }  //  [0 .. n]
        }
        public class ObjectOrderRelationshipsResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectSetAttrValuesRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// Plain attribute values go through attrValueList as AttrValueInfo entries, while
            /// table-valued attributes use the separate table request below.
            /// </summary>
            public List<AttrValueInfo> attrValueList { get; set; }
        }
        public class ObjectSetAttrValuesResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectSetTableAttrValuesRequest
        {
            public String id { get; set; }  //  [1]
            public List<TableAttrValueRowInfo> tableAttrValues { get; set; }  //  [0 .. n]
        }
        public class ObjectSetTableAttrValuesResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectUnLockRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjectUnLockResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjectUpdateRequest
        {
            /// <summary>
            /// Update sends a complete ObjectInfoEx, the same type the create and get-info
            /// responses return.
            /// </summary>
            public ObjectInfoEx objectInfo { get; set; }  //  [1]
        }
        public class ObjectUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeAddSupertypeRequest
        {
            public String id { get; set; }  //  [1]
            public String supertypeId { get; set; }  //  [1]
        }
        public class ObjTypeAddSupertypeResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeCreateRequest
        {
            public String name { get; set; }  //  [1]
            public String displayName { get; set; }  //  [0 .. 1]
            public String description { get; set; }  //  [0 .. 1]
            /// <summary>
            /// The leading underscore is needed because abstract is a reserved word in C#.
            /// _abstract and bulk are both bools that default to false when unset.
            /// </summary>
            public bool _abstract { get; set; }  //  [1]
            public bool bulk { get; set; }  //  [1]
            public String packageId { get; set; }  //  [0 .. 1]
        }
        public class ObjTypeCreateResponse
        {
            public ObjTypeInfo objTypeInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeCreateAnnotationRequest
        {
            public String annotationTypeId { get; set; }  //  [1]
            /// <summary>
            /// targetType is a non-nullable enum, so it is always present in the request.
            /// annotationTypeId, targetId and name are the required strings.
            /// </summary>
            public AnnotationTargetType targetType { get; set; }  //  [1]
            public String targetId { get; set; }  //  [1]
            public String name { get; set; }  //  [1]
            public String description { get; set; }  //  [0 .. 1]
            public String packageId { get; set; }  //  [0 .. 1]
        }
        public class ObjTypeCreateAnnotationResponse
        {
            public AnnotationInfo createdAnnotation { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeCreateAttrDefRequest
        {
            public String id { get; set; }  //  [1]
            public String attrDefName { get; set; }  //  [1]
            public String attrDefDisplayName { get; set; }  //  [0 .. 1]
            public String attrDefDescription { get; set; }  //  [0 .. 1]
            /// <summary>
            /// attrDefStorageType is a required enum, so it always has a value, while attrTypeId is
            /// an optional string that stays null unless set.
            /// </summary>
            public AttrStorageType attrDefStorageType { get; set; }  //  [1]
            public String attrTypeId { get; set; }  //  [0 .. 1]
        }
        public class ObjTypeCreateAttrDefResponse
        {
            /// <summary>
            /// The lower-case string keyword and the String used elsewhere are the same
            /// System.String type.
            /// </summary>
            public string attrDefId { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeDestroyRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjTypeDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeGetConnectableObjTypesRequest
        {
            public String id { get; set; }  //  [1]
            public RelDirection relDirection { get; set; }  //  [1]
        }
        public class ObjTypeGetConnectableObjTypesResponse
        {
            public List<RelTypeInfo> relTypeList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeGetDetailsRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// inherited is a Boolean that defaults to false, so a caller that never sets it sends
            /// false.
            /// </summary>
            public Boolean inherited { get; set; }  //  [1]
        }
        public class ObjTypeGetDetailsResponse
        {
            public ObjTypeInfo objTypeInfo { get; set; }  //  [1]
            /// <summary>
            /// Supertypes, subtypes and attribute definitions come back as three separate lists
            /// alongside objTypeInfo. Each list is null until filled, so readers check them
            /// independently.
            /// </summary>
            public List<ObjTypeInfo> supertypesList { get; set; }  //  [0 .. n]
            public List<ObjTypeInfo> subtypesList { get; set; }  //  [0 .. n]
            public List<AttrDefInfo> attrDefList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeGetExtendedRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class ObjTypeGetExtendedResponse
        {
            public Boolean extended { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeGetInfoRequest
        {
            public String id { get; set; }  //  [1] The id of an object type.          
        }
        public class ObjTypeGetInfoResponse
        {
            public ObjTypeInfo objTypeInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeGetInfoByNameRequest
        {
            public String name { get; set; }  //  [1] The name of an object type.          
        }
        public class ObjTypeGetInfoByNameResponse
        {
            public ObjTypeInfo objTypeInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeGetRolesRequest
        {
            public String id { get; set; }  //  [1]
            public RelDirection relDirection { get; set; }  //  [1]
            /// <summary>
            /// Both relDirection and inherited are value types, so an unset request still sends the
            /// enum's zero value and false.
            /// </summary>
            public Boolean inherited { get; set; }  //  [1]
        }
        public class ObjTypeGetRolesResponse
        {
            public List<RelTypeInfo> relTypeList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeMoveAttrDefRequest
        {
            /// <summary>
            /// The move names only the attribute definition and the target object type; the request
            /// carries no id for the type it moves from.
            /// </summary>
            public String attrDefId { get; set; }  //  [1]
            public String targetObjTypeId { get; set; }  //  [1]
        }
        public class ObjTypeMoveAttrDefResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeMoveToRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// packageId is optional and stays null unless assigned.
            /// </summary>
            public String packageId { get; set; }  //  [0 .. 1]
        }
        public class ObjTypeMoveToResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeRemoveAttrDefRequest
        {
            public String id { get; set; }  //  [1]
            public String attrDefId { get; set; }  //  [1]
        }
        public class ObjTypeRemoveAttrDefResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeRemoveSupertypeRequest
        {
            public String id { get; set; }  //  [1]
            public String supertypeId { get; set; }  //  [1]
        }
        public class ObjTypeRemoveSupertypeResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeSetAttrDefIndicesRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// Unlike most lists in this file, attrDefIds is annotated as needing at least one
            /// entry.
            /// </summary>
            public List<String> attrDefIds { get; set; }  //  [1 .. n]
        }
        public class ObjTypeSetAttrDefIndicesResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeSetExtendedRequest
        {
            public String id { get; set; }  //  [1]
            public Boolean extended { get; set; }  //  [1]
        }
        public class ObjTypeSetExtendedResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeUpdateRequest
        {
            public ObjTypeInfo objTypeInfo { get; set; }  //  [1]
        }
        public class ObjTypeUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class ObjTypeUpdateAttrDefRequest
        {
            public String id { get; set; }  //  [1]
            public String attrDefId { get; set; }  //  [1]
            public String attrDefName { get; set; }  //  [0 .. 1]
            public String attrDefDisplayName { get; set; }  //  [0 .. 1]
            public String attrDefDescription { get; set; }  //  [0 .. 1]
            /// <summary>
            /// Although annotated as optional, this non-nullable enum cannot be absent from the
            /// object; when the caller does not set it, it holds the enum's zero value and is sent
            /// like any other value.
            /// </summary>
            public AttrStorageType attrDefStorageType { get; set; }  //  [0 .. 1]
        }
        public class ObjTypeUpdateAttrDefResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageAddDependencyRequest
        {
            public String id { get; set; }  //  [1]
            /// <summary>
            /// Both ids are required strings; the request names the package by id and the other
            /// package by toPackageId.
            /// </summary>
            public String toPackageId { get; set; }  //  [1]
        }
        public class PackageAddDependencyResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageCreateRequest
        {
            public String name { get; set; }  //  [1] The new package's name.            
            public String displayName { get; set; }  //  [0 .. 1] The new package's display name.          
            public String description { get; set; }  //  [0 .. 1] The new package's description.          
            /// <summary>
            /// version is a required free-form String; nothing in this type checks its format.
            /// </summary>
            public String version { get; set; }  //  [1] The new package's version.            
        }
        public class PackageCreateResponse
        {
            public String id { get; set; }  //  [1] The id of the created package.          
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageDestroyRequest
        {
            public String id { get; set; }  //  [1] The id of a package.          
        }
        public class PackageDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageExportXmlRequest
        {
            public String id { get; set; }  //  [1] The id of a package that should be exported.          
        }
        public class PackageExportXmlResponse
        {
            /// <summary>
            /// As with the object export, the whole package file travels as one in-memory string.
            /// </summary>
            public String xmlContent { get; set; }  //  [1] The content of an XML package file.          
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetAnnotationObjectsRequest
        {
            public String packageId { get; set; }  //  [1]
        }
        public class PackageGetAnnotationObjectsResponse
        {
            public List<AnnotationInfo> annotations { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetAttrTypesRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class PackageGetAttrTypesResponse
        {
            public List<AttrTypeInfo> attrTypeList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetDependenciesRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class PackageGetDependenciesResponse
        {
            /// <summary>
            /// This list and dependentPackages in PackageGetDependentPackagesResponse both hold
            /// PackageInfo, so the two queries return results of the same shape.
            /// </summary>
            public List<PackageInfo> dependencies { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetDependentPackagesRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class PackageGetDependentPackagesResponse
        {
            public List<PackageInfo> dependentPackages { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetInfoRequest
        {
            public String id { get; set; }  //  [1] The id of a package.          
        }
        public class PackageGetInfoResponse
        {
            public PackageInfo packageInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetInfoByNameRequest
        {
            public String name { get; set; }  //  [1] The name of a package.          
        }
        public class PackageGetInfoByNameResponse
        {
            public PackageInfo packageInfo { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        /// <summary>
        /// Like NumberRangeGetListRequest, this empty class still gives the call a typed request
        /// object.
        /// </summary>
        public class PackageGetListRequest
        {
            // No parameters
        }
        public class PackageGetListResponse
        {
            public List<PackageInfo> packageList { get; set; }  //  [0 .. n] 
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetObjTypesRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class PackageGetObjTypesResponse
        {
            public List<ObjTypeInfo> objTypeList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageGetRelTypesRequest
        {
            public String id { get; set; }  //  [1]
        }
        public class PackageGetRelTypesResponse
        {
            public List<RelTypeInfo> relTypeList { get; set; }  //  [0 .. n]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageImportXmlRequest
        {
            public String xmlContent { get; set; }  //  [1] The content of an XML package file.          
            /// <summary>
            /// All four flags are bools that default to false. A request with only xmlContent set
            /// therefore has updatePackage false, which under its annotation means no repository
            /// changes are made.
            /// </summary>
            public Boolean updatePackage { get; set; }  //  [1] If set to false no repository object modifications are performed. Instead the import steps are created, from which an upgrade project could be generated.            
            public Boolean useAnalysis { get; set; }  //  [1]            
            public Boolean allowMainTypeTravel { get; set; }  //  [1]            
            public Boolean allowAttributeTravel { get; set; }  //  [1]          
        }
        public class PackageImportXmlResponse
        {
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public class PackageIsDependentOnPackageRequest
        {
            public String id { get; set; }  //  [1] The id of a package.        
            /// <summary>
            /// The package is named by id and the one checked against by dependency, both as
            /// strings.
            /// </summary>
            public String dependency { get; set; }  //  [1] The dependency that is checed.          
        }
        public class PackageIsDependentOnPackageResponse
        {
            /// <summary>
            /// isDependent defaults to false, so a response in which it was never set reads the
            /// same as a real "not dependent"; serviceResult is what separates the two.
            /// </summary>
            public Boolean isDependent { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        /// <summary>
        /// Carries the same xmlContent and three analysis flags as PackageImportXmlRequest but no
        /// updatePackage, and its response returns the outcome as a single htmlReport string.
        /// </summary>
        public class PackagePreviewUpdateStepRequest
        {
            public String xmlContent { get; set; }  //  [1] The content of an XML package file.          
            public Boolean useAnalysis { get; set; }  //  [1]          
            public Boolean allowMainTypeTravel { get; set; }  //  [1]            
            public Boolean allowAttributeTravel { get; set; }  //  [1]
        }
        public class PackagePreviewUpdateStepResponse
        {
            public String htmlReport { get; set; }  //  [1]
            public ServiceResult serviceResult { get; set; }  //  [1]
        }
        public partial class PackagePreviewXmlRequest
        {
            /// <summary>
            /// This request carries only xmlContent and useAnalysis, a subset of the
            /// PackagePreviewUpdateStepRequest inputs; useAnalysis defaults to false when unset.
            /// </summary>
            public String xmlContent { get; set; }  //  [1] The content of an XML package file.          
            public Boolean useAnalysis { get; set; }  //  [1]          
        }
    }
}
