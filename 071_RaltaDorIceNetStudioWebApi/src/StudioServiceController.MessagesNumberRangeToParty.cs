using System.Web.Http.Description;
using RaltaDor.IceNet.Web.Rest;


namespace RaltaDor.IceNet.Studio.Web.Api
{
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http;
    using System.ComponentModel.DataAnnotations;


    public partial class StudioServiceController : IceNetApiController
    {
       

        #region NumberRangeController


        /// <summary>
        /// The preview values come back as a long array, one entry per previewed value.
        /// </summary>
        public class NumberRangeGetNextValuePreviewsResponse
{
    /// <summary>
    /// The preview values
    /// </summary>
    public long[] previewValues { get; set; }

    /// <summary>
    /// Same service result as the other responses. The codes listed elsewhere are not contiguous,
    /// because 3 is not among them.
    /// </summary>
    public ServiceResult serviceResult { get; set; }

}


        public class NumberRangeResetRequest
        {
            /// <summary>
            /// The ID of the number range status.
            /// </summary>
            public string id { get; set; }

        }
        public class NumberRangeResetResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// The comment on numberRangeInfo describes the id inside NumberRangeInfo. A null or empty
        /// id there means create; otherwise the range is updated.
        /// </summary>
        public class NumberRangeUpdateRequest
        {
            /// <summary>
            /// The id of the number range status.
            /// If an id is present the corresponding number range is changed according to the values.
            /// If no id or an empty id, i.e. empty string, ist given a new number range is created.
            /// </summary>
            public NumberRangeInfo numberRangeInfo { get; set; }

        }
        public class NumberRangeUpdateResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        
        #endregion NumberRangeController



        #region ObjAttrDefController


        public class ObjAttrDefGetIndexedRequest
        { 
            public string id { get; set; }
            
        }
        public class ObjAttrDefGetIndexedResponse
        {
            /// <summary>
            /// The boolean value is true if the attribute name is contained by objectinfo.
            /// </summary>
            public bool indexed { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjAttrDefSetIndexedRequest
        {
            public string id { get; set; }
            /// <summary>
            /// The new indexed state. When omitted it binds as false, so a missing field turns
            /// indexing off rather than leaving it as it is.
            /// </summary>
            public bool indexed { get; set; }

        }
        public class ObjAttrDefSetIndexedResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }

        #endregion ObjAttrDefController 



        #region ObjectController

        /// <summary>
        /// Changes the object given by id to the type given by objTypeId.
        /// </summary>
        public class ObjectChangeObjTypeRequest
        {

            public string id { get; set; }
            public string objTypeId { get; set; }
        }
        public class ObjectChangeObjTypeResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class ObjectCreateRequest
        {
            /// <summary>
            /// The container or folder where the new object is placed.
            /// </summary>
            public string folderId { get; set; }
            /// <summary>
            /// Name of object.<br/> 
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// Description.
            /// </summary>
            /// <example></example>
            public string description { get; set; }

            /// <summary>
            /// The object type of the new object.
            /// </summary>
            public string objTypeId { get; set; }

        }
        public class ObjectCreateResponse
        {
            public ObjectInfoEx objectInfo { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }
        }
        

        /// <summary>
        /// Adds key to the object given by id. The same pair shape is used for deletion in
        /// ObjectDeleteKeyRequest.
        /// </summary>
        public class ObjectCreateKeyRequest
        {
            public string id { get; set; }
            public string key { get; set; }
        }
        public class ObjectCreateKeyResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }
        }
        



        public class ObjectDeleteKeyRequest
        {
            public string id { get; set; }   
            public string key { get; set; }   
        }
        public class ObjectDeleteKeyResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }
        }

        public class ObjectDestroyRequest
        {
            public string id { get; set; }

        }
        public class ObjectDestroyResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectExportDataXmlRequest
        {
            /// <summary>
            /// Id of the object to export
            /// </summary>
            public string id { get; set; }


        }
        public class ObjectExportDataXmlResponse
        {
            /// <summary>
            /// A string variable that contains the serialized content
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        
        

        public class ObjectGetDetailsRequest
        {
            public string id { get; set; }

        }
        public class ObjectGetDetailsResponse
        {
            /// <summary>
            /// Includes all data about an object.
            /// </summary>
            public ObjectDetail objectDetail { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectGetInfoRequest
        {
            public string id { get; set; }
        }
        public class ObjectGetInfoResponse
        {
            public ObjectInfoEx objectInfo { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// Looks up by key alone; no object id is sent.
        /// </summary>
        public class ObjectGetInfoByKeyRequest
        {
            public string key { get; set; }
        }
        public class ObjectGetInfoByKeyResponse
        {
            public ObjectInfoEx objectInfo { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectGetKeyListRequest
        {
            public string id { get; set; }

        }
        public class ObjectGetKeyListResponse
        {
            /// <summary>
            /// A string array that contains the resulting list of identifier keys
            /// </summary>
            public string[] keyList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }


        }
        

        public class ObjectGetLockRequest
        {
            public string id { get; set; }

        }
        public class ObjectGetLockResponse
        {
            public bool isLocked { get; set; }
            /// <summary>
            /// lockedBy and lockedOn are meaningful only when isLocked is true.
            /// </summary>
            public string lockedBy { get; set; }
            /// <summary>
            /// Timestamp
            /// </summary>
            public string lockedOn { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectGetPoliciesRequest
        {
            public string id { get; set; }

        }
        public class ObjectGetPoliciesResponse
        {
            public PolicyInfo[] policies { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// relTypeId is a plain string. Whether null or empty means all relation types is decided
        /// by the handler, not by this shape.
        /// </summary>
        public class ObjectGetRelationshipsRequest
        {
            public string id { get; set; }
            public string relTypeId { get; set; }

            /// <summary>
            /// This is an enum and not nullable. If it is omitted it binds as the enum's zero
            /// value, so the client cannot leave the direction unspecified.
            /// </summary>
            public RelDirection relDirection { get; set; }

        }
        public class ObjectGetRelationshipsResponse
        {
            /// <summary>
            /// Array of relations
            /// </summary>
            public RelationshipInfo[] relationshipInfoList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectGetTableAttrValuesRequest
        {
            public string id { get; set; }

        }
        public class ObjectGetTableAttrValuesResponse
        {
            /// <summary>
            /// The row list of the table attribute values
            /// </summary>
            public TableAttrValueRowInfo[] tableAttrValues { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectLockRequest
        {
            public string id { get; set; }

        }
        public class ObjectLockResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        /// <summary>
        /// Moves an object into the folder given by folderId.
        /// </summary>
        public class ObjectMoveToRequest
        {
            public string id { get; set; }
            public string folderId { get; set; }

        }
        public class ObjectMoveToResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        



        /// <summary>
        /// id, relTypeId and relDirection select the relationship list to reorder. The array gives
        /// the new order by relationship id.
        /// </summary>
        public class ObjectOrderRelationshipsRequest
        {
            public string id { get; set; }
            public string relTypeId { get; set; }

            public RelDirection relDirection { get; set; }
            /// <summary>
            /// The JSON name is exactly this spelling. If the property is renamed, clients that
            /// send the old name are silently ignored and the array binds as null.
            /// </summary>
            public string[] orderesRelationshipIds { get; set; }


        }
        public class ObjectOrderRelationshipsResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectSetAttrValuesRequest
        {
            public string id { get; set; }
            public AttrValueInfo[] attrValueList { get; set; }

        }
        public class ObjectSetAttrValuesResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjectSetTableAttrValuesRequest
        {
            public string id { get; set; }
            /// <summary>
            /// The row list of the table attribute values
            /// </summary>
            public TableAttrValueRowInfo[] tableAttrValues { get; set; }
        }
        public class ObjectSetTableAttrValuesResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        



        public class ObjectUnLockRequest
        {
            public string id { get; set; }

        }
        public class ObjectUnLockResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        
        

        public class ObjectUpdateRequest
        {
            /// <summary>
            /// The object to update comes whole. Which object is updated follows from the id inside
            /// objectInfo, because this request carries no separate id.
            /// </summary>
            public ObjectInfoEx objectInfo { get; set; }

        }
        public class ObjectUpdateResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        #endregion ObjectController 



        #region ObjTypeController

        /// <summary>
        /// Adds supertypeId as a supertype of the object type given by id.
        /// </summary>
        public class ObjTypeAddSupertypeRequest
        {
            public string id { get; set; }
            public string supertypeId { get; set; }
        }
        public class ObjTypeAddSupertypeResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
 

        public class ObjTypeCreateRequest
        {
            public string name { get; set; }

            public string displayName { get; set; }

            public string description { get; set; }

            /// <summary>
            /// The underscore is there because abstract is a C# keyword. Without a naming
            /// attribute, Newtonsoft.Json reads and writes this property as "_abstract", so clients
            /// must send that exact name.
            /// </summary>
            public bool _abstract { get; set; }
            public bool bulk { get; set; }
            public string packageId { get; set; }

        }
        public class ObjTypeCreateResponse
        {
            public ObjTypeInfo objTypeInfo { get; set; }

            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjTypeCreateAnnotationRequest
        {
            public string annotationTypeId { get; set; }
            /// <summary>
            /// Enum and not nullable; when omitted it binds as its zero value.
            /// </summary>
            public AnnotationTargetType targetType { get; set; }
            public string targetId { get; set; }
            public string name { get; set; }
            public string description { get; set; }
            public string packageId { get; set; }

        }
        public class ObjTypeCreateAnnotationResponse
        {
            /// <summary>
            /// The created annotation
            /// </summary>
            public AnnotationInfo createdAnnotation { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjTypeCreateAttrDefRequest
        {
            public string id { get; set; }

            public string attrDefName { get; set; }
            public string attrDefDisplayName { get; set; }

            /// <summary>
            /// The new description of the attribute definition.
            /// </summary>
            public string attrDefDescription { get; set; }
            /// <summary>
            /// Enum and not nullable. An omitted storage type binds as the zero value instead of
            /// being rejected.
            /// </summary>
            public AttrStorageType attrDefStorageType { get; set; }

            public string attrTypeId { get; set; }

        }
        public class ObjTypeCreateAttrDefResponse
        {
            /// <summary>
            /// Return the identifier of the new attribute definition.
            /// </summary>
            public string attrDefId { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }
        }
        

        public class ObjTypeDestroyRequest
        {
            public string id { get; set; }

        }
        public class ObjTypeDestroyResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class ObjTypeGetConnectableObjTypesRequest
        {
            public string id { get; set; }

            /// <summary>
            /// Enum and not nullable; when omitted it binds as its zero value.
            /// </summary>
            public RelDirection relDirection { get; set; }

        }
        public class ObjTypeGetConnectableObjTypesResponse
        {
            /// <summary>
            /// Array of relation types.
            /// </summary>
            public RelTypeInfo[] relTypeList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
       


        public class ObjTypeGetDetailsRequest
        {
            public string id { get; set; }
            /// <summary>
            /// When omitted this binds as false.
            /// </summary>
            public bool inherited { get; set; }

        }
        public class ObjTypeGetDetailsResponse
        {
            /// <summary>
            /// The object type.
            /// </summary>
            public ObjTypeInfo objTypeInfo { get; set; }
            /// <summary>
            /// Array of supetypes or null if the object type is an abstract type.
            /// </summary>
            public ObjTypeInfo[] supertypesList { get; set; }
            /// <summary>
            /// Array of subtypes or null if the object type isn't an abstract type.
            /// </summary>
            public ObjTypeInfo[] subtypesList { get; set; }
            /// <summary>
            /// Array of attribute definitions.
            /// </summary>
            public AttrDefInfo[] attrDefList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjTypeGetExtendedRequest
        {
            public string id { get; set; }

        }
        public class ObjTypeGetExtendedResponse
        {
            /// <summary>
            /// The value is true, if the name of the selected object type is view name otherwise false.
            /// </summary>
            public bool extended { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
       

        public class ObjTypeGetInfoRequest
        {
            public string id { get; set; }
        }
        public class ObjTypeGetInfoResponse
        {
            public ObjTypeInfo objTypeInfo { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// Looks up by name, not by id.
        /// </summary>
        public class ObjTypeGetInfoByNameRequest
        {
            public string name { get; set; }
        }
        public class ObjTypeGetInfoByNameResponse
        {
            public ObjTypeInfo objTypeInfo { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjTypeGetRolesRequest
        {
            public string id { get; set; }

            /// <summary>
            /// Enum and not nullable; when omitted it binds as its zero value.
            /// </summary>
            public RelDirection relDirection { get; set; }
            /// <summary>
            /// When omitted this binds as false.
            /// </summary>
            public bool inherited { get; set; }

        }
        public class ObjTypeGetRolesResponse
        {

            public RelTypeInfo[] relTypeList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        /// <summary>
        /// Moves an attribute definition to targetObjTypeId. The source type is not sent; only the
        /// attribute definition id identifies it.
        /// </summary>
        public class ObjTypeMoveAttrDefRequest
        {
            public string attrDefId { get; set; }

            public string targetObjTypeId { get; set; }

        }
        public class ObjTypeMoveAttrDefResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// Moves an object type into the package given by packageId.
        /// </summary>
        public class ObjTypeMoveToRequest
        {
            public string id { get; set; }

            public string packageId { get; set; }

        }
        public class ObjTypeMoveToResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjTypeRemoveAttrDefRequest
        {
            public string id { get; set; }
            public string attrDefId { get; set; }

        }
        public class ObjTypeRemoveAttrDefResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class ObjTypeRemoveSupertypeRequest
        {
            public string id { get; set; }

            public string supertypeId { get; set; }

        }
        public class ObjTypeRemoveSupertypeResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// attrDefIds is an ordered array of attribute definition ids for the object type given by
        /// id.
        /// </summary>
        public class ObjTypeSetAttrDefIndicesRequest
        {
            public string id { get; set; }

            public string[] attrDefIds { get; set; }

        }
        public class ObjTypeSetAttrDefIndicesResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class ObjTypeSetExtendedRequest
        {
            public string id { get; set; }
            /// <summary>
            /// When omitted it binds as false, which clears the flag.
            /// </summary>
            public bool extended { get; set; }

        }
        public class ObjTypeSetExtendedResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }

        public class ObjTypeUpdateRequest
        {
            /// <summary>
            /// The object type to update comes whole. Which type is updated follows from the id
            /// inside objTypeInfo.
            /// </summary>
            public ObjTypeInfo objTypeInfo { get; set; }

        }
        public class ObjTypeUpdateResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class ObjTypeUpdateAttrDefRequest
        {
            public string id { get; set; }
            public string attrDefId { get; set; }

            public string attrDefName { get; set; }
            public string attrDefDisplayName { get; set; }

            /// <summary>
            /// The new description of the attribute definition.
            /// </summary>
            public string attrDefDescription { get; set; }
            /// <summary>
            /// Enum and not nullable. On update, leaving this out sends the zero value, not
            /// "unchanged".
            /// </summary>
            public AttrStorageType attrDefStorageType { get; set; }


        }
        public class ObjTypeUpdateAttrDefResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        #endregion ObjTypeController 



        #region PackageController


        /// <summary>
        /// Adds a dependency from package id to toPackageId. The same pair shape is used for
        /// removal in PackageRemoveDependencyRequest.
        /// </summary>
        public class PackageAddDependencyRequest
        {
            public string id { get; set; }
            public string toPackageId { get; set; }

        }
        public class PackageAddDependencyResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        /// <summary>
        /// Create request for a package. Validation comes from the DataAnnotations attributes
        /// below: plain [Required] rejects both null and an empty string, because AllowEmptyStrings
        /// defaults to false.
        /// </summary>
        public class PackageCreateRequest
        {

            /// <summary>
            /// The name attribute of the package to update<br/>
            /// Required
            /// </summary>
            [Required]
            public string name { get; set; }

            /// <summary>
            /// The displayName attribute of the package to update<br/>
            /// Required
            /// </summary>
            [Required]
            public string displayName { get; set; }

            /// <summary>
            /// The description attribute of the package to update<br/>
            /// Required, but can be empty
            /// </summary>
            [Required(AllowEmptyStrings = true)]
            public string description { get; set; }

            /// <summary>
            /// The version attribute of the package to update<br/>
            /// Required
            /// </summary>
            [Required]
            public string version { get; set; }

        }
        /// <summary>
        /// [Required] here marks the field in the response shape. A client should still check
        /// serviceResult before relying on id.
        /// </summary>
        public class PackageCreateResponse
        {
            /// <summary>
            /// The ID of the new package
            /// </summary>
            [Required]
            public string id { get; set; }

            /// <summary>
            /// Same service result as the other responses. When this reports an error, id may be
            /// absent.
            /// </summary>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackageDestroyRequest
        {
            public string id { get; set; }

        }
        public class PackageDestroyResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }


        }
        


        public class PackageExportXmlRequest
        {
            public string id { get; set; }

        }
        public class PackageExportXmlResponse
        {
            /// <summary>
            /// A string variable that contains the serialized data
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackageGetAnnotationObjectsRequest
        {
            public string packageId { get; set; }

        }
        public class PackageGetAnnotationObjectsResponse
        {
            /// <summary>
            /// Array of annotations
            /// </summary>
            public AnnotationInfo[] annotations { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackageGetAttrTypesRequest
        {
            public string id { get; set; }
        }
        public class PackageGetAttrTypesResponse
        {
            public AttrTypeInfo[] attrTypeList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackageGetDependenciesRequest
        {
            public string id { get; set; }

        }
        public class PackageGetDependenciesResponse
        {
            public PackageInfo[] dependencies { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
       

        public class PackageGetDependentPackagesRequest
        {
            public string id { get; set; }

        }
        public class PackageGetDependentPackagesResponse
        {

            public PackageInfo[] dependentPackages { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class PackageGetInfoRequest
        {
            public string id { get; set; }
        }
        public class PackageGetInfoResponse
        {
            /// <summary>
            /// Package information class
            /// </summary>
            public PackageInfo packageInfo { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }


        /// <summary>
        /// Looks up by name, not by id.
        /// </summary>
        public class PackageGetInfoByNameRequest
        {
            public string name { get; set; }
        }
        public class PackageGetInfoByNameResponse
        {
            /// <summary>
            /// Package information class
            /// </summary>
            public PackageInfo packageInfo { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        /// <summary>
        /// This request has no fields, so the body may be empty or {}.
        /// </summary>
        public class PackageGetListRequest
        {

        }
        public class PackageGetListResponse
        {
            /// <summary>
            /// The list of packages
            /// </summary>
            public PackageInfo[] packageList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackageGetObjTypesRequest
        {
            public string id { get; set; }

        }
        public class PackageGetObjTypesResponse
        {
            public ObjTypeInfo[] objTypeList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackageGetRelTypesRequest
        {
            public string id { get; set; }
        }
        public class PackageGetRelTypesResponse
        {
            public RelTypeInfo[] relTypeList { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        /// <summary>
        /// Import request. The three analysis flags are plain bools, so any flag left out of the
        /// JSON body binds as false.
        /// </summary>
        public class PackageImportXmlRequest
        {
            /// <summary>
            /// A string variable that contains the serialized content
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// If the flag updatePackage is set, the containing model elements will be imported into an existing package or if unavailable it will be skipped.
            /// If the flag is false, the import of the package will be aborted if a package with this name already exists.
            /// </summary>
            public bool updatePackage { get; set; }

            /// <summary>
            /// By default, the Studio imports the XML file as delivered.
            /// That means object types that already exist are skipped.
            /// If the flag <em>useAnalysis</em> is set, the Studio analyses the import to avoid duplicates.
            /// e.g. email or similar structures.
            /// With the parameter <em>allowMainTypeTravel</em> you can activate the identification of
            /// a previously used object type. In this case, the Studio will use the existing object type. This is helpful if the imported object type
            /// has a preset attribute that might differ from the one already defined.
            /// With the flag <em>allowAttributeTravel</em> you can extend the identification to subordinate attribute definitions.
            /// If set the analyzer is trying to identify object types that are compatible to the definitions of the attribute definitions
            /// </summary>
            public bool useAnalysis { get; set; }

            /// <summary>
            /// With this parameter you can activate the identification of an already loaded object type. The Studio will use the existing object
            /// type. This is for example helpful if the imported object type has a preset attribute that may differ from the one already used.
            /// This flag is referring to the analysis performed through the XML import by default the studio analysis tool is performing such an analysis.
            /// </summary>
            public bool allowMainTypeTravel { get; set; }

            /// <summary>
            /// With this flag you can extend this functionality to the subordinate attribute definitions.
            /// If set the analyzer is trying to identify object types that are compatible to the definitions of the attribute definitions as well.
            /// </summary>
            public bool allowAttributeTravel { get; set; }
        }
        public class PackageImportXmlResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// The dependency field is a single string. The response comment allows it to be a package
        /// id or a package name.
        /// </summary>
        public class PackageIsDependentOnPackageRequest
        {
            public string id { get; set; }
            public string dependency { get; set; }
        }
        public class PackageIsDependentOnPackageResponse
        {
            /// <summary>
            /// True (package ID, package Name) or False
            /// </summary>
            public bool isDependent { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }
        }
        

        public class PackagePreviewUpdateStepRequest
        {

            /// <summary>
            /// The package definition.
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// By default, the Studio imports the XML file as delivered.<br />
            /// That means object types that already exist are skipped.
            /// If the flag <em>useAnalysis</em> is set, the Studio analyses the import to avoid duplicates.
            /// e.g. email or similar structures.<br />
            /// With the parameter <em>allowMainTypeTravel</em> you can activate the identification of
            /// a previously used object type. In this case, the Studio will use the existing object type. This is helpful if the imported object type
            /// has a preset attribute that might differ from the one already defined.<br />
            /// With the flag <em>allowAttributeTravel</em> you can extend the identification to subordinate attribute definitions.
            /// If set the analyzer is trying to identify object types that are compatible to the definitions of the attribute definitions
            /// </summary>
            public bool useAnalysis { get; set; }

            /// <summary>
            /// Left without a summary here; it has the same meaning as the flag of this name on
            /// PackageImportXmlRequest. It binds as false when omitted.
            /// </summary>
            public bool allowMainTypeTravel { get; set; }

            /// <summary>
            /// Same meaning as on PackageImportXmlRequest. It binds as false when omitted.
            /// </summary>
            public bool allowAttributeTravel { get; set; }

        }
        /// <summary>
        /// The report is tied to the model state at preview time, so a client must preview again
        /// after any model edit before applying.
        /// </summary>
        public class PackagePreviewUpdateStepResponse
        {
            /// <summary>
            /// HTML representation of the update report.
            /// <em>
            /// Editions of the model after the preview will reset the report and 
            /// you have to create a new preview before applying the update to the model.
            /// </em>
            /// </summary>
            public string htmlReport { get; set; }

            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        /// <summary>
        /// The Ex variants take the same input as their plain counterparts. They differ only in the
        /// response, which carries a line array instead of an HTML string.
        /// </summary>
        public class PackagePreviewUpdateStepExRequest
        {

            /// <summary>
            /// The package definition.
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// By default, the Studio imports the XML file as delivered.
            /// That means object types that already exist are skipped.
            /// If the flag <em>useAnalysis</em> is set, the Studio analyses the import to avoid duplicates.
            /// e.g. email or similar structures.
            /// With the parameter <em>allowMainTypeTravel</em> you can activate the identification of
            /// a previously used object type. In this case, the Studio will use the existing object type. This is helpful if the imported object type
            /// has a preset attribute that might differ from the one already defined.
            /// With the flag <em>allowAttributeTravel</em> you can extend the identification to subordinate attribute definitions.
            /// If set the analyzer is trying to identify object types that are compatible to the definitions of the attribute definitions
            /// </summary>
            public bool useAnalysis { get; set; }

            /// <summary>
            /// Same meaning as the flag of this name on PackageImportXmlRequest. It binds as false
            /// when omitted.
            /// </summary>
            public bool allowMainTypeTravel { get; set; }

            /// <summary>
            /// Same meaning as on PackageImportXmlRequest. It binds as false when omitted.
            /// </summary>
            public bool allowAttributeTravel { get; set; }

        }
        public class PackagePreviewUpdateStepExResponse
        {
            /// <summary>
            /// Preview update report<br />
            /// 
            /// </summary>
            public ModelUpdateReportLineInfo[] report { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackagePreviewXmlRequest
        {

            /// <summary>
            /// The package definition.
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// Same flags as PackageImportXmlRequest and the other preview requests. All three bind
            /// as false when omitted.
            /// </summary>
            public bool useAnalysis { get; set; }

            public bool allowMainTypeTravel { get; set; }

            public bool allowAttributeTravel { get; set; }

        }
        public class PackagePreviewXmlResponse
        {
            /// <summary>
            /// HTML representation of the update report.
            /// <em>
            /// Editions of the model after the preview will reset the report and 
            /// you have to create a new preview before applying the update to the model.
            /// </em>
            /// </summary>

            public string htmlReport { get; set; }

            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        


        public class PackagePreviewXmlExRequest
        {

            /// <summary>
            /// The package definition.
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// By default, the Studio imports the XML file as delivered. That means object types that already exist are skipped.
            /// If the flag <em>useAnalysis</em> is set, the Studio analyses the import to avoid duplicates. e.g. email or similar structures.
            /// With the parameter<em> allowMainTypeTravel </em>you can activate the identification of a previously used object type. In this
            /// case the Studio will use the existing object type. This is helpful if the imported object type has a preset attribute that
            /// might differ from the one already defined. With the flag <em>allowAttributeTravel</em> you can extend the identification to
            /// subordinate attribute definitions. If set the analyzer is trying to identify object types that are compatible to the definitions of
            /// the attribute definitions.
            /// </summary>
            public bool useAnalysis { get; set; }

            /// <summary>
            /// This flag is referring to the analysis performed through the XML import by default
            /// the studio analysis tool is performing such an analysis. With this parameter you can activate the identification of an already loaded object type.
            /// The Studio will use the existing object type. This is for example helpful if the imported object type has a preset attribute that may differ from
            /// the one already used.
            /// </summary>
            public bool allowMainTypeTravel { get; set; }

            /// <summary>
            /// With this flag you can extend this functionality to the subordinate attribute definitions.
            /// If set the analyzer is trying to identify object types that are compatible to the definitions of the attribute definitions as well.
            /// </summary>
            public bool allowAttributeTravel { get; set; }

        }
        public class PackagePreviewXmlExResponse
        {
            /// <summary>
            /// Preview update report
            /// </summary>
            public ModelUpdateReportLineInfo[] report { get; set; }
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        public class PackageRemoveDependencyRequest
        {
            public string id { get; set; }
            public string toPackageId { get; set; }


        }
        public class PackageRemoveDependencyResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        /// <summary>
        /// The package to update comes whole in packageInfo. [Required] fails validation only when
        /// the object is null; it checks none of the object's own fields.
        /// </summary>
        public class PackageUpdateRequest
        {
            /// <summary>
            /// Validation fails when packageInfo is missing from the body or is sent as JSON null.
            /// </summary>
            [Required]
            public PackageInfo packageInfo { get; set; }
        }
        public class PackageUpdateResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }

        }
        

        #endregion PackageController 



        #region PartyController

        /// <summary>
        /// password and noPassword are independent fields. Nothing in this shape stops a request
        /// from carrying both a password and noPassword = true, so the handler has to decide which
        /// one wins.
        /// </summary>
        public class PartyChangePwdRequest
        {
            public string id { get; set; }
            /// <summary>
            /// This is a plain string and travels in the request body as sent.
            /// </summary>
            public string password { get; set; }
            /// <summary>
            /// When omitted this binds as false.
            /// </summary>
            public bool noPassword { get; set; }
        }
        public class PartyChangePwdResponse
        {

            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }


        }


        /// <summary>
        /// partyType is an enum. If it is omitted it binds as the enum's zero value rather than
        /// failing.
        /// </summary>
        public class PartyCreateRequest
        {

            public string name { get; set; }
            public PartyType partyType { get; set; }
            public string description { get; set; }
            /// <summary>
            /// This is a plain string and travels in the request body as sent.
            /// </summary>
            public string password { get; set; }
            public bool noPassword { get; set; }
            /// <summary>
            /// ID from external system used by LDAP interface
            /// </summary>
            public string externalId { get; set; }
            /// <summary>
            /// When omitted this binds as false, so a party created without this field is active.
            /// </summary>
            public bool isInactive { get; set; }

        }
        public class PartyCreateResponse
        {
            /// <summary>
            /// ID of the new Party
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }


        }
        

        public class PartyDeleteRequest
        {
            public string id { get; set; }
        }
        public class PartyDeleteResponse
        {
            /// <summary>
            /// The service result of the operation
            /// </summary>
            /// <value>
            /// Success = 0, Error = 1, Warning = 2, Information = 4, UserFeedback = 5 and RuntimeError = 6
            /// </value>
            /// <example></example>
            public ServiceResult serviceResult { get; set; }


        }
        

        public class PartyGetInfoRequest
        {
            public string id { get; set; }
        }


        #endregion PartyController

    }
}
