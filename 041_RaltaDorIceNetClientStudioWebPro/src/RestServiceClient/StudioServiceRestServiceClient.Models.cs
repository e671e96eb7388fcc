using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Domain;
using RestSharp;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
	public partial class StudioServiceRestServiceClient
	{

		/// <summary>
		/// Object Order Relationships request DTO.
		/// </summary>
		public partial class ObjectOrderRelationshipsRequest
		{
			/// <summary>
			/// The IDs of the relationships to order
			/// </summary>
			public List<String> orderesRelationshipIds { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjectOrderRelationshipsRequest
			/// </summary>
			public ObjectOrderRelationshipsRequest() { }
		}

		/// <summary>
		/// Object Order Relationships request response.
		/// </summary>
		public class ObjectOrderRelationshipsResponse
		{
			/// <summary>
			/// The status of the Object Order Relationships request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Set Attribute Values request DTO.
		/// </summary>
		public class ObjectSetAttrValuesRequest
		{
			/// <summary>
			/// The specified object's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The names, types and values for the list of attributes to set.
			/// </summary>
			public List<AttrValueInfo> attrValueList { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjectSetAttrValuesRequest
			/// </summary>
			public ObjectSetAttrValuesRequest() { }
		}

		/// <summary>
		/// Object Set Attribute Values request response.
		/// </summary>
		public class ObjectSetAttrValuesResponse
		{
			/// <summary>
			/// The status of the Object Set Attribute Values request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Set TableAttribute Values request DTO.
		/// </summary>
		public class ObjectSetTableAttrValuesRequest
		{
			/// <summary>
			/// The specified object's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The names and values for the list of table attributes to set
			/// </summary>
			public List<TableAttrValueRowInfo> tableAttrValues { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjectSetTableAttrValuesRequest
			/// </summary>
			public ObjectSetTableAttrValuesRequest() { }
		}

		/// <summary>
		/// Object Set TableAttribute Values request response.
		/// </summary>
		public class ObjectSetTableAttrValuesResponse
		{
			/// <summary>
			/// The status of the Object Set TableAttribute Values request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Unlock request DTO.
		/// </summary>
		public class ObjectUnLockRequest
		{
			/// <summary>
			/// The specified object's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjectUnLockRequest
			/// </summary>
			public ObjectUnLockRequest() { }
		}

		/// <summary>
		/// Object Unlock request response.
		/// </summary>
		public class ObjectUnLockResponse
		{
			/// <summary>
			/// The status of the Object Unlock request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Update request DTO.
		/// </summary>
		public class ObjectUpdateRequest
		{
			/// <summary>
			/// The information of the Object to update
			/// </summary>
			public ObjectInfoEx objectInfo { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjectUpdateRequest
			/// </summary>
			public ObjectUpdateRequest() { }
		}

		/// <summary>
		/// Object Update request response.
		/// </summary>
		public class ObjectUpdateResponse
		{
			/// <summary>
			/// The status of the Object Update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Add Supertype request DTO.
		/// </summary>
		public class ObjTypeAddSupertypeRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The ID of the supertype
			/// </summary>
			public String supertypeId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeAddSupertypeRequest
			/// </summary>
			public ObjTypeAddSupertypeRequest() { }
		}

		/// <summary>
		/// Object Type Add Supertype request response.
		/// </summary>
		public class ObjTypeAddSupertypeResponse
		{
			/// <summary>
			/// The status of the Object Type AddSupertype request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Create request DTO.
		/// </summary>
		public class ObjTypeCreateRequest
		{
			/// <summary>
			/// The ObjectType name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The ObjectType displayname
			/// </summary>
			public String displayName { get; set; }
			/// <summary>
			/// The comments attached to the ObjectType
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// ObjectType is abstract
			/// </summary>
			public Boolean _abstract { get; set; }
			/// <summary>
			/// ObjectType is bulk
			/// </summary>
			public Boolean bulk { get; set; }
			/// <summary>
			/// The ID of the Package for the new ObjectType. The class has no initializers, so like
			/// every String here it is null unless the caller sets it.
			/// </summary>
			public String packageId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeCreateRequest
			/// </summary>
			public ObjTypeCreateRequest() { }
		}

		/// <summary>
		/// Object Type Create request response.
		/// </summary>
		public class ObjTypeCreateResponse
		{
			/// <summary>
			/// The information of the created ObjectType
			/// </summary>
			public ObjTypeInfo objTypeInfo { get; set; }
			/// <summary>
			/// The status of the Object Type Create request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Create Annotation request DTO.
		/// </summary>
		public class ObjTypeCreateAnnotationRequest
		{
			/// <summary>
			/// The annotation type id
			/// </summary>
			public String annotationTypeId { get; set; }
			/// <summary>
			/// Which kind of target the annotation is attached to. This is an AnnotationTargetType
			/// enum, so an instance that never sets it carries the enum's zero value.
			/// </summary>
			public AnnotationTargetType targetType { get; set; }
			/// <summary>
			/// The ID of the target that targetType names. Set it together with targetType, because
			/// the two are separate properties and the class does not tie them together.
			/// </summary>
			public String targetId { get; set; }
			/// <summary>
			/// The name of the new annotation. It is null unless set.
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The comments attached to the new annotation. It is null unless set.
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// The ID of the Package for the new annotation. It uses the same name and type as
			/// packageId on ObjTypeCreateRequest.
			/// </summary>
			public String packageId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeCreateAnnotationRequest
			/// </summary>
			public ObjTypeCreateAnnotationRequest() { }
		}

		/// <summary>
		/// Object Type Create Annotation request response.
		/// </summary>
		public class ObjTypeCreateAnnotationResponse
		{
			/// <summary>
			/// The AnnotationInfo read from the reply. It stays null if the reply does not carry
			/// it, so check serviceResult before using it.
			/// </summary>
			public AnnotationInfo createdAnnotation { get; set; }
			/// <summary>
			/// The status of the Object Type Create Annotation request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Create Attribute Definition DTO.
		/// </summary>
		public class ObjTypeCreateAttrDefRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The AttributeDefinition name
			/// </summary>
			public String attrDefName { get; set; }
			/// <summary>
			/// The AttributeDefinition displayname
			/// </summary>
			public String attrDefDisplayName { get; set; }
			/// <summary>
			/// The AttributeDefinition comments
			/// </summary>
			public String attrDefDescription { get; set; }
			/// <summary>
			/// The AttributeDefinition storage type
			/// </summary>
			public AttrStorageType attrDefStorageType { get; set; }
			/// <summary>
			/// The AttributeDefinitions type ID
			/// </summary>
			public String attrTypeId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeCreateAttrDefRequest
			/// </summary>
			public ObjTypeCreateAttrDefRequest() { }
		}

		/// <summary>
		/// Object Type Create Attribute Definition Response
		/// </summary>
		public class ObjTypeCreateAttrDefResponse
		{
			/// <summary>
			/// The id of the new attribute definition.
			/// </summary>
			public String attrDefId { get; set; }
			/// <summary>
			/// The status of the Object Type Create Attribute Definition request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Destroy request DTO.
		/// </summary>
		public class ObjTypeDestroyRequest
		{
			/// <summary>
			/// Id of the ObjectType to destroy
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeDestroyRequest
			/// </summary>
			public ObjTypeDestroyRequest() { }
		}

		/// <summary>
		/// Object Type Destroy request response.
		/// </summary>
		public class ObjTypeDestroyResponse
		{
			/// <summary>
			/// The status of the Object Type Destroy request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Get Connectable Object Types request DTO.
		/// </summary>
		public class ObjTypeGetConnectableObjTypesRequest
		{
			/// <summary>
			/// The specified ObjectType ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The RelDirection enum value for the query. An instance that never sets it carries
			/// the enum's zero value, not an empty or absent value.
			/// </summary>
			public RelDirection relDirection { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeGetConnectableObjTypesRequest
			/// </summary>
			public ObjTypeGetConnectableObjTypesRequest() { }
		}

		/// <summary>
		/// Object Type Get Connectable Object Types request response.
		/// </summary>
		public class ObjTypeGetConnectableObjTypesResponse
		{
			/// <summary>
			/// The RelTypeInfo list from the reply. The property has no initializer, so it is null,
			/// not an empty list, when the reply does not carry it.
			/// </summary>
			public List<RelTypeInfo> relTypeList { get; set; }
			/// <summary>
			/// The status of the Object Type Get Connectable Object Types request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Get Details request DTO.
		/// </summary>
		public class ObjTypeGetDetailsRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// This Boolean defaults to false, so the request sends false unless the caller sets it
			/// to true.
			/// </summary>
			public Boolean inherited { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeGetDetailsRequest
			/// </summary>
			public ObjTypeGetDetailsRequest() { }
		}

		/// <summary>
		/// Object Type Get Details request response.
		/// </summary>
		public class ObjTypeGetDetailsResponse
		{
			/// <summary>
			/// The specified ObjectType information
			/// </summary>
			public ObjTypeInfo objTypeInfo { get; set; }
			/// <summary>
			/// A list of the supertypes
			/// </summary>
			public List<ObjTypeInfo> supertypesList { get; set; }
			/// <summary>
			/// A list of the subtypes
			/// </summary>
			public List<ObjTypeInfo> subtypesList { get; set; }
			/// <summary>
			/// A list of the specific and inherited attribute definitions
			/// </summary>
			public List<AttrDefInfo> attrDefList { get; set; }
			/// <summary>
			/// The status of the Object Type GetDetails request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Get Extended request DTO.
		/// </summary>
		public class ObjTypeGetExtendedRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeGetExtendedRequest
			/// </summary>
			public ObjTypeGetExtendedRequest() { }
		}

		/// <summary>
		/// Object Type Get Extended request response.
		/// </summary>
		public class ObjTypeGetExtendedResponse
		{
			/// <summary>
			/// Flag indicating if the ObjectType info is extended
			/// </summary>
			public Boolean extended { get; set; }
			/// <summary>
			/// The status of the Object Type GetExtended request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// ObjectType Get Information request DTO.
		/// </summary>
		public class ObjTypeGetInfoRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeGetInfoRequest
			/// </summary>
			public ObjTypeGetInfoRequest() { }
		}

		/// <summary>
		/// ObjectType Get Information request response.
		/// </summary>
		public class ObjTypeGetInfoResponse
		{
			/// <summary>
			/// The information for the ObjectType.
			/// </summary>
			public ObjTypeInfo objTypeInfo { get; set; }
			/// <summary>
			/// The status of the Get ObjectType info request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// ObjectType Get Information by name request DTO.
		/// </summary>
		public class ObjTypeGetInfoByNameRequest
		{
			/// <summary>
			/// The specified ObjectType's name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeGetInfoByNameRequest
			/// </summary>
			public ObjTypeGetInfoByNameRequest() { }
		}

		/// <summary>
		/// ObjectType Get Information by name request response.
		/// </summary>
		public class ObjTypeGetInfoByNameResponse
		{
			/// <summary>
			/// The information for the ObjectType.
			/// </summary>
			public ObjTypeInfo objTypeInfo { get; set; }
			/// <summary>
			/// The status of the Get ObjectType info by name request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Get Roles request DTO.
		/// </summary>
		public class ObjTypeGetRolesRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The RelDirection enum value for the query. Unset, it carries the enum's zero value,
			/// the same as relDirection on ObjTypeGetConnectableObjTypesRequest.
			/// </summary>
			public RelDirection relDirection { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set. The name and type match inherited on
			/// ObjTypeGetDetailsRequest.
			/// </summary>
			public Boolean inherited { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeGetRolesRequest
			/// </summary>
			public ObjTypeGetRolesRequest() { }
		}

		/// <summary>
		/// Object Type Get Roles request response.
		/// </summary>
		public class ObjTypeGetRolesResponse
		{
			/// <summary>
			/// The RelTypeInfo list from the reply. It is null rather than empty when the reply
			/// does not carry it, the same as relTypeList on ObjTypeGetConnectableObjTypesResponse.
			/// </summary>
			public List<RelTypeInfo> relTypeList { get; set; }
			/// <summary>
			/// The status of the Object Type Get Roles request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Move an AttributeDefinition to a potentially new ObjectType
		/// </summary>
		public class ObjTypeMoveAttrDefRequest
		{
			/// <summary>
			/// The ID of the AttributeDefinition to move
			/// </summary>
			public String attrDefId { get; set; }
			/// <summary>
			/// The ID of the new target ObjectType
			/// </summary>
			public String targetObjTypeId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeMoveAttrDefRequest
			/// </summary>
			public ObjTypeMoveAttrDefRequest() { }
		}

		/// <summary>
		/// Response from moving an AttributeDefinition to another ObjectType
		/// </summary>
		public class ObjTypeMoveAttrDefResponse
		{
			/// <summary>
			/// The status of the Move AttributeDefinition to another ObjectType request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Move To request DTO.
		/// </summary>
		public class ObjTypeMoveToRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The ID of the Package to move the specified ObjectType into
			/// </summary>
			public String packageId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeMoveToRequest
			/// </summary>
			public ObjTypeMoveToRequest() { }
		}

		/// <summary>
		/// Object Type Move To request response.
		/// </summary>
		public class ObjTypeMoveToResponse
		{
			/// <summary>
			/// The status of the Object Type Move To request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Remove Attribute Definition DTO.
		/// </summary>
		public class ObjTypeRemoveAttrDefRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The ID of the AttributeDefinition to remove.
			/// </summary>
			public String attrDefId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeRemoveAttrDefRequest
			/// </summary>
			public ObjTypeRemoveAttrDefRequest() { }
		}

		/// <summary>
		/// Object Type Remove Attribute Definition Response
		/// </summary>
		public class ObjTypeRemoveAttrDefResponse
		{
			/// <summary>
			/// The status of the Object Type Remove Attribute Definition request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Remove Supertype request DTO.
		/// </summary>
		public class ObjTypeRemoveSupertypeRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The ID of the supertype
			/// </summary>
			public String supertypeId { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeRemoveSupertypeRequest
			/// </summary>
			public ObjTypeRemoveSupertypeRequest() { }
		}

		/// <summary>
		/// Object Type Remove Supertype request response.
		/// </summary>
		public class ObjTypeRemoveSupertypeResponse
		{
			/// <summary>
			/// The status of the Object Type Remove Supertype request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Attribute Definition Indices Set request DTO.
		/// </summary>
		public class ObjTypeSetAttrDefIndicesRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The AttributeDefinition IDs for the ObjectType named by id. A List keeps insertion
			/// order, so the IDs are sent in the order they were added. It is null unless assigned.
			/// </summary>
			public List<String> attrDefIds { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeSetAttrDefIndicesRequest
			/// </summary>
			public ObjTypeSetAttrDefIndicesRequest() { }
		}

		/// <summary>
		/// Object Type Attribute Definition Indices Set request response.
		/// </summary>
		public class ObjTypeSetAttrDefIndicesResponse
		{
			/// <summary>
			/// The status of the Object Type Attribute Definition Indices Set request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Set Extended request DTO.
		/// </summary>
		public class ObjTypeSetExtendedRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Flag indicating if the ObjectType should be set to extended
			/// </summary>
			public Boolean extended { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeSetExtendedRequest
			/// </summary>
			public ObjTypeSetExtendedRequest() { }
		}

		/// <summary>
		/// Object Type Set Extended request response.
		/// </summary>
		public class ObjTypeSetExtendedResponse
		{
			/// <summary>
			/// The status of the Object Type Set Extended request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// ObjectType Update request DTO.
		/// </summary>
		public class ObjTypeUpdateRequest
		{
			/// <summary>
			/// The information for the ObjectType to update.
			/// </summary>
			public ObjTypeInfo objTypeInfo { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeUpdateRequest
			/// </summary>
			public ObjTypeUpdateRequest() { }
		}

		/// <summary>
		/// ObjectType Update request response.
		/// </summary>
		public class ObjTypeUpdateResponse
		{
			/// <summary>
			/// The status of the ObjectType Update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Object Type Update Attribute Definition DTO.
		/// </summary>
		public class ObjTypeUpdateAttrDefRequest
		{
			/// <summary>
			/// The specified ObjectType's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The AttributeDefinition's ID
			/// </summary>
			public String attrDefId { get; set; }
			/// <summary>
			/// The AttributeDefinition name
			/// </summary>
			public String attrDefName { get; set; }
			/// <summary>
			/// The AttributeDefinition displayname
			/// </summary>
			public String attrDefDisplayName { get; set; }
			/// <summary>
			/// The AttributeDefinition comments
			/// </summary>
			public String attrDefDescription { get; set; }
			/// <summary>
			/// The AttributeDefinition storage type
			/// </summary>
			public AttrStorageType attrDefStorageType { get; set; }
			/// <summary>
			/// Initializes a new instance of ObjTypeUpdateAttrDefRequest
			/// </summary>
			public ObjTypeUpdateAttrDefRequest() { }
		}

		/// <summary>
		/// AttrDef Update request response.
		/// </summary>
		public class ObjTypeUpdateAttrDefResponse
		{
			/// <summary>
			/// The status of the AttrDef update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Add Dependency request DTO.
		/// </summary>
		public class PackageAddDependencyRequest
		{
			/// <summary>
			/// The specified Package ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The ID of the Package that'll become a dependency.
			/// </summary>
			public String toPackageId { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageAddDependencyRequest
			/// </summary>
			public PackageAddDependencyRequest() { }
		}

		/// <summary>
		/// Package Add Dependency request response.
		/// </summary>
		public class PackageAddDependencyResponse
		{
			/// <summary>
			/// Status of Package Add Dependency request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Create request DTO.
		/// </summary>
		public class PackageCreateRequest
		{
			/// <summary>
			/// The Package name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The Package displayname
			/// </summary>
			public String displayName { get; set; }
			/// <summary>
			/// The Package comments
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// The Package version
			/// </summary>
			public String version { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageCreateRequest
			/// </summary>
			public PackageCreateRequest() { }
		}

		/// <summary>
		/// Package Create request response.
		/// </summary>
		public class PackageCreateResponse
		{
			/// <summary>
			/// The id of the created Package
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The status of the Package Create request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Destroy request DTO.
		/// </summary>
		public class PackageDestroyRequest
		{
			/// <summary>
			/// Id of the Package to destroy
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageDestroyRequest
			/// </summary>
			public PackageDestroyRequest() { }
		}

		/// <summary>
		/// Package Destroy request response.
		/// </summary>
		public class PackageDestroyResponse
		{
			/// <summary>
			/// The status of the Package Destroy request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Export Xml request DTO.
		/// </summary>
		public class PackageExportXmlRequest
		{
			/// <summary>
			/// The specified Package ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageExportXmlRequest
			/// </summary>
			public PackageExportXmlRequest() { }
		}

		/// <summary>
		/// Package Export Xml request response.
		/// </summary>
		public class PackageExportXmlResponse
		{
			/// <summary>
			/// The XML text from the reply, or null if the reply does not carry it. The name and
			/// String type match xmlContent on PackageImportXmlRequest and the four preview
			/// requests.
			/// </summary>
			public String xmlContent { get; set; }
			/// <summary>
			/// Status of Package Export Xml request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Annotation Objects DTO.
		/// </summary>
		public class PackageGetAnnotationObjectsRequest
		{
			/// <summary>
			/// The Package ID for the query. Every other Package request in this class names the
			/// Package as id, so code that builds requests by that name will not fill this one.
			/// </summary>
			public String packageId { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetAnnotationObjectsRequest
			/// </summary>
			public PackageGetAnnotationObjectsRequest() { }
		}

		/// <summary>
		/// Package Get Annotation Objects request response.
		/// </summary>
		public class PackageGetAnnotationObjectsResponse
		{
			/// <summary>
			/// The AnnotationInfo list from the reply. It is null, not empty, when the reply does
			/// not carry it.
			/// </summary>
			public List<AnnotationInfo> annotations { get; set; }
			/// <summary>
			/// Status of Package Get Annotation Objects request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Attribute Types request DTO.
		/// </summary>
		public class PackageGetAttrTypesRequest
		{
			/// <summary>
			/// The specified Package ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetAttrTypesRequest
			/// </summary>
			public PackageGetAttrTypesRequest() { }
		}

		/// <summary>
		/// Package Get Attribute Types request response.
		/// </summary>
		public class PackageGetAttrTypesResponse
		{
			/// <summary>
			/// The AttrTypeInfo list from the reply. It has no initializer, so it is null when the
			/// reply does not carry it.
			/// </summary>
			public List<AttrTypeInfo> attrTypeList { get; set; }
			/// <summary>
			/// Status of Package Get Attribute Types request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Dependencies request DTO.
		/// </summary>
		public class PackageGetDependenciesRequest
		{
			/// <summary>
			/// ID of the specified Package
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetDependenciesRequest
			/// </summary>
			public PackageGetDependenciesRequest() { }
		}

		/// <summary>
		/// Package Get Dependencies request response.
		/// </summary>
		public class PackageGetDependenciesResponse
		{
			/// <summary>
			/// List of the dependencies
			/// </summary>
			public List<PackageInfo> dependencies { get; set; }
			/// <summary>
			/// Status of Package Get Dependencies request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Dependent Packages request DTO.
		/// </summary>
		public class PackageGetDependentPackagesRequest
		{
			/// <summary>
			/// The specified Package ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetDependentPackagesRequest
			/// </summary>
			public PackageGetDependentPackagesRequest() { }
		}

		/// <summary>
		/// Package Get Dependent Packages request response.
		/// </summary>
		public class PackageGetDependentPackagesResponse
		{
			/// <summary>
			/// List of the dependent packages
			/// </summary>
			public List<PackageInfo> dependentPackages { get; set; }
			/// <summary>
			/// Status of Package Get Dependent Packages request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Information request DTO.
		/// </summary>
		public class PackageGetInfoRequest
		{
			/// <summary>
			/// The specified Package's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetInfoRequest
			/// </summary>
			public PackageGetInfoRequest() { }
		}

		/// <summary>
		/// Package Get Information request response.
		/// </summary>
		public class PackageGetInfoResponse
		{
			/// <summary>
			/// The information for the Package.
			/// </summary>
			public PackageInfo packageInfo { get; set; }
			/// <summary>
			/// The status of the Get Package info request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Information by name request DTO.
		/// </summary>
		public class PackageGetInfoByNameRequest
		{
			/// <summary>
			/// The specified Package's name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetInfoByNameRequest
			/// </summary>
			public PackageGetInfoByNameRequest() { }
		}

		/// <summary>
		/// Package Get Information by name request response.
		/// </summary>
		public class PackageGetInfoByNameResponse
		{
			/// <summary>
			/// The information for the Package.
			/// </summary>
			public PackageInfo packageInfo { get; set; }
			/// <summary>
			/// The status of the Get Package info by name request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get List request DTO.
		/// </summary>
		public class PackageGetListRequest
		{
			/// <summary>
			/// Initializes a new instance of PackageGetListRequest
			/// </summary>
			public PackageGetListRequest() { }
		}

		/// <summary>
		/// Package Get List request response.
		/// </summary>
		public class PackageGetListResponse
		{
			/// <summary>
			/// A list of packages
			/// </summary>
			public List<PackageInfo> packageList { get; set; }
			/// <summary>
			/// The status of the Package Get List request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Object Types request DTO.
		/// </summary>
		public class PackageGetObjTypesRequest
		{
			/// <summary>
			/// The specified Package ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetObjTypesRequest
			/// </summary>
			public PackageGetObjTypesRequest() { }
		}

		/// <summary>
		/// Package Get Object Types request response.
		/// </summary>
		public class PackageGetObjTypesResponse
		{
			/// <summary>
			/// The ObjTypeInfo list from the reply. It is null rather than an empty list when the
			/// reply does not carry it.
			/// </summary>
			public List<ObjTypeInfo> objTypeList { get; set; }
			/// <summary>
			/// Status of Package Get Object Types request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Get Relationship Types request DTO.
		/// </summary>
		public class PackageGetRelTypesRequest
		{
			/// <summary>
			/// The specified Package ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageGetRelTypesRequest
			/// </summary>
			public PackageGetRelTypesRequest() { }
		}

		/// <summary>
		/// Package Get Relationship Types request response.
		/// </summary>
		public class PackageGetRelTypesResponse
		{
			/// <summary>
			/// The RelTypeInfo list from the reply. It is null rather than an empty list when the
			/// reply does not carry it.
			/// </summary>
			public List<RelTypeInfo> relTypeList { get; set; }
			/// <summary>
			/// Status of Package Get Relationship Types request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Import Xml request DTO.
		/// </summary>
		public class PackageImportXmlRequest
		{
			/// <summary>
			/// The XML text to import. It has the same name and type as xmlContent on
			/// PackageExportXmlResponse. It is null unless set.
			/// </summary>
			public String xmlContent { get; set; }
			/// <summary>
			/// This Boolean defaults to false. Only the import request has it; the preview requests
			/// carry the other three flags but not this one.
			/// </summary>
			public Boolean updatePackage { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set. The same flag appears on all four
			/// preview requests.
			/// </summary>
			public Boolean useAnalysis { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set. The same flag appears on all four
			/// preview requests.
			/// </summary>
			public Boolean allowMainTypeTravel { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set. The same flag appears on all four
			/// preview requests.
			/// </summary>
			public Boolean allowAttributeTravel { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageImportXmlRequest
			/// </summary>
			public PackageImportXmlRequest() { }
		}

		/// <summary>
		/// Package Import Xml request response.
		/// </summary>
		public class PackageImportXmlResponse
		{
			/// <summary>
			/// Status of Package Import Xml request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Is Dependent on Package request DTO.
		/// </summary>
		public class PackageIsDependentOnPackageRequest
		{
			/// <summary>
			/// ID of the specified Package
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// ID to test if the Package is dependent upon
			/// </summary>
			public String dependency { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageIsDependentOnPackageRequest
			/// </summary>
			public PackageIsDependentOnPackageRequest() { }
		}

		/// <summary>
		/// Package Is Dependent on Package request response.
		/// </summary>
		public class PackageIsDependentOnPackageResponse
		{
			/// <summary>
			/// This Boolean defaults to false, so a reply that does not carry it reads the same as
			/// a plain no. Check serviceResult before trusting a false value.
			/// </summary>
			public Boolean isDependent { get; set; }
			/// <summary>
			/// Status of Package Is Dependent on Package request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Update request DTO.
		/// </summary>
		public class PackageUpdateRequest
		{
			/// <summary>
			/// The information for the Package to update.
			/// </summary>
			public PackageInfo packageInfo { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageUpdateRequest
			/// </summary>
			public PackageUpdateRequest() { }
		}

		/// <summary>
		/// Package Update request response.
		/// </summary>
		public class PackageUpdateResponse
		{
			/// <summary>
			/// The status of the Package Update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Preview UpdateStep request DTO.
		/// </summary>
		public class PackagePreviewUpdateStepRequest
		{
			/// <summary>
			/// The XML text to preview. It is null unless set.
			/// </summary>
			public String xmlContent { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set. It matches the flag of the same name on
			/// PackageImportXmlRequest.
			/// </summary>
			public Boolean useAnalysis { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set. It matches the flag of the same name on
			/// PackageImportXmlRequest.
			/// </summary>
			public Boolean allowMainTypeTravel { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set. It matches the flag of the same name on
			/// PackageImportXmlRequest.
			/// </summary>
			public Boolean allowAttributeTravel { get; set; }
			/// <summary>
			/// Initializes a new instance of PackagePreviewUpdateStepRequest
			/// </summary>
			public PackagePreviewUpdateStepRequest() { }
		}

		/// <summary>
		/// Package Preview UpdateStep request response.
		/// </summary>
		public class PackagePreviewUpdateStepResponse
		{
			/// <summary>
			/// The report from the reply as one String. It is null if the reply does not carry it.
			/// The Ex variant returns a list of report lines instead.
			/// </summary>
			public String htmlReport { get; set; }
			/// <summary>
			/// Status of Package Preview UpdateStep request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Preview UpdateStepEx request DTO.
		/// </summary>
		public class PackagePreviewUpdateStepExRequest
		{
			/// <summary>
			/// The XML text to preview. It is null unless set.
			/// </summary>
			public String xmlContent { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean useAnalysis { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean allowMainTypeTravel { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean allowAttributeTravel { get; set; }
			/// <summary>
			/// Initializes a new instance of PackagePreviewUpdateStepExRequest
			/// </summary>
			public PackagePreviewUpdateStepExRequest() { }
		}

		/// <summary>
		/// Package Preview UpdateStepEx request response.
		/// </summary>
		public class PackagePreviewUpdateStepExResponse
		{
			/// <summary>
			/// The ModelUpdateReportLineInfo list from the reply. It is null, not empty, when the
			/// reply does not carry it.
			/// </summary>
			public List<ModelUpdateReportLineInfo> report { get; set; }
			/// <summary>
			/// Status of Package Preview UpdateStepEx request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Preview Xml request DTO.
		/// </summary>
		public class PackagePreviewXmlRequest
		{
			/// <summary>
			/// The XML text to preview. It is null unless set.
			/// </summary>
			public String xmlContent { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean useAnalysis { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean allowMainTypeTravel { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean allowAttributeTravel { get; set; }
			/// <summary>
			/// Initializes a new instance of PackagePreviewXmlRequest
			/// </summary>
			public PackagePreviewXmlRequest() { }
		}

		/// <summary>
		/// Package Preview Xml request response.
		/// </summary>
		public class PackagePreviewXmlResponse
		{
			/// <summary>
			/// The report from the reply as one String. It is null if the reply does not carry it.
			/// PackagePreviewXmlExResponse returns report lines instead.
			/// </summary>
			public String htmlReport { get; set; }
			/// <summary>
			/// Status of Package Preview Xml request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Preview XmlEx request DTO.
		/// </summary>
		public class PackagePreviewXmlExRequest
		{
			/// <summary>
			/// The XML text to preview. It is null unless set.
			/// </summary>
			public String xmlContent { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean useAnalysis { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean allowMainTypeTravel { get; set; }
			/// <summary>
			/// This Boolean defaults to false when not set.
			/// </summary>
			public Boolean allowAttributeTravel { get; set; }
			/// <summary>
			/// Initializes a new instance of PackagePreviewXmlExRequest
			/// </summary>
			public PackagePreviewXmlExRequest() { }
		}

		/// <summary>
		/// Package Preview XmlEx request response.
		/// </summary>
		public class PackagePreviewXmlExResponse
		{
			/// <summary>
			/// The ModelUpdateReportLineInfo list from the reply. It is null, not empty, when the
			/// reply does not carry it.
			/// </summary>
			public List<ModelUpdateReportLineInfo> report { get; set; }
			/// <summary>
			/// Status of Package Preview XmlEx request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Package Remove Dependency request DTO.
		/// </summary>
		public class PackageRemoveDependencyRequest
		{
			/// <summary>
			/// The specified Package ID. This property and toPackageId have the same names and
			/// types as on PackageAddDependencyRequest, so the same pair of values is used for
			/// adding and for removing.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The ID of the Package on the other side of the dependency. It is null unless set.
			/// </summary>
			public String toPackageId { get; set; }
			/// <summary>
			/// Initializes a new instance of PackageRemoveDependencyRequest
			/// </summary>
			public PackageRemoveDependencyRequest() { }
		}

		/// <summary>
		/// Package Remove Dependency request response.
		/// </summary>
		public class PackageRemoveDependencyResponse
		{
			/// <summary>
			/// Status of Package Remove Dependency request
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Change Password request DTO.
		/// </summary>
		public class PartyChangePwdRequest
		{
			/// <summary>
			/// The party ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The new password
			/// </summary>
			public String password { get; set; }
			/// <summary>
			/// Flag indicating if the Party has no password
			/// </summary>
			public Boolean noPassword { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyChangePwdRequest
			/// </summary>
			public PartyChangePwdRequest() { }
		}

		/// <summary>
		/// Party Change Password request response.
		/// </summary>
		public class PartyChangePwdResponse
		{
			/// <summary>
			/// The status of the Party Change Password request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Create request DTO.
		/// </summary>
		public class PartyCreateRequest
		{
			/// <summary>
			/// The party name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The party type
			/// </summary>
			public PartyType partyType { get; set; }
			/// <summary>
			/// The comments attached to the party
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// The party password
			/// </summary>
			public String password { get; set; }
			/// <summary>
			/// Flag indicating if the Party has no password
			/// </summary>
			public Boolean noPassword { get; set; }
			/// <summary>
			/// The external ID for the party
			/// </summary>
			public String externalId { get; set; }
			/// <summary>
			/// Flag indicating if the Party is inactive
			/// </summary>
			public Boolean isInactive { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyCreateRequest
			/// </summary>
			public PartyCreateRequest() { }
		}

		/// <summary>
		/// Party Create request response.
		/// </summary>
		public class PartyCreateResponse
		{
			/// <summary>
			/// The id of the new Party.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The status of the Party Create request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Delete request DTO.
		/// </summary>
		public class PartyDeleteRequest
		{
			/// <summary>
			/// The Party ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyDeleteRequest
			/// </summary>
			public PartyDeleteRequest() { }
		}

		/// <summary>
		/// Party Delete request response.
		/// </summary>
		public class PartyDeleteResponse
		{
			/// <summary>
			/// The status of the Party Delete request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Get Information request DTO.
		/// </summary>
		public class PartyGetInfoRequest
		{
			/// <summary>
			/// The specified Party's ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyGetInfoRequest
			/// </summary>
			public PartyGetInfoRequest() { }
		}

		/// <summary>
		/// Party Get Information request response.
		/// </summary>
		public class PartyGetInfoResponse
		{
			/// <summary>
			/// The information for the Party.
			/// </summary>
			public PartyInfo partyInfo { get; set; }
			/// <summary>
			/// The status of the Get Party info request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Get Information by name request DTO.
		/// </summary>
		public class PartyGetInfoByNameRequest
		{
			/// <summary>
			/// The specified Party's name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyGetInfoByNameRequest
			/// </summary>
			public PartyGetInfoByNameRequest() { }
		}

		/// <summary>
		/// Party Get Information by name request response.
		/// </summary>
		public class PartyGetInfoByNameResponse
		{
			/// <summary>
			/// The information for the Party.
			/// </summary>
			public PartyInfo partyInfo { get; set; }
			/// <summary>
			/// The status of the Get Party info by name request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Get List request DTO.
		/// </summary>
		public class PartyGetListRequest
		{
			/// <summary>
			/// The PartyRole enum value for the query. An instance that never sets it carries the
			/// enum's zero value.
			/// </summary>
			public PartyRole queryRole { get; set; }
			/// <summary>
			/// The Party ID for the query. It is null unless set.
			/// </summary>
			public String partyId { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyGetListRequest
			/// </summary>
			public PartyGetListRequest() { }
		}

		/// <summary>
		/// Party Get List request response.
		/// </summary>
		public class PartyGetListResponse
		{
			/// <summary>
			/// This holds a list even though the name is singular. The single-Party responses use
			/// the same name for one PartyInfo, so the two cannot be swapped. It is null when the
			/// reply does not carry it.
			/// </summary>
			public List<PartyInfo> partyInfo { get; set; }
			/// <summary>
			/// The status of the Party Get List request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Include request DTO.
		/// </summary>
		public class PartyIncludeRequest
		{
			/// <summary>
			/// The Party ID of the including Party. It has the same name as on PartyRemoveRequest.
			/// </summary>
			public String includingPartyId { get; set; }
			/// <summary>
			/// The Party ID of the included Party. It has the same name as on PartyRemoveRequest.
			/// </summary>
			public String includedPartyId { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyIncludeRequest
			/// </summary>
			public PartyIncludeRequest() { }
		}

		/// <summary>
		/// Party Include request response.
		/// </summary>
		public class PartyIncludeResponse
		{
			/// <summary>
			/// The status of the Party Include request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Remove request DTO.
		/// </summary>
		public class PartyRemoveRequest
		{
			/// <summary>
			/// The Party ID of the including Party
			/// </summary>
			public String includingPartyId { get; set; }
			/// <summary>
			/// The Party ID of the included Party
			/// </summary>
			public String includedPartyId { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyRemoveRequest
			/// </summary>
			public PartyRemoveRequest() { }
		}

		/// <summary>
		/// Party Remove request response.
		/// </summary>
		public class PartyRemoveResponse
		{
			/// <summary>
			/// The status of the Party Remove request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Party Update request DTO.
		/// </summary>
		public class PartyUpdateRequest
		{
			/// <summary>
			/// The information for the Party to update
			/// </summary>
			public PartyInfo partyInfo { get; set; }
			/// <summary>
			/// Initializes a new instance of PartyUpdateRequest
			/// </summary>
			public PartyUpdateRequest() { }
		}

		/// <summary>
		/// Party Update request response.
		/// </summary>
		public class PartyUpdateResponse
		{
			/// <summary>
			/// The status of the Party Update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Test connectivity ping request DTO.
		/// </summary>
		public class PingRequest
		{
			/// <summary>
			/// Initializes a new instance of PingRequest
			/// </summary>
			public PingRequest() { }
		}

		/// <summary>
		/// Test connectivity ping request response.
		/// </summary>
		public class PingResponse
		{
			/// <summary>
			/// The status of Ping.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Add Object request DTO.
		/// </summary>
		public class PolicyAddObjectRequest
		{
			/// <summary>
			/// The Policy ID. This pair of properties has the same names and types as on
			/// PolicyRemoveObjectRequest.
			/// </summary>
			public String policyId { get; set; }
			/// <summary>
			/// The ID of the object paired with the Policy. It is null unless set.
			/// </summary>
			public String objectId { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyAddObjectRequest
			/// </summary>
			public PolicyAddObjectRequest() { }
		}

		/// <summary>
		/// Policy Add Object request response.
		/// </summary>
		public class PolicyAddObjectResponse
		{
			/// <summary>
			/// The status of the Policy Add Object request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Class Create request DTO.
		/// </summary>
		public class PolicyClassCreateRequest
		{
			/// <summary>
			/// The policy class name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The policy class displayname
			/// </summary>
			public String displayName { get; set; }
			/// <summary>
			/// The policy class comments
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyClassCreateRequest
			/// </summary>
			public PolicyClassCreateRequest() { }
		}

		/// <summary>
		/// Policy Class Create request response.
		/// </summary>
		public class PolicyClassCreateResponse
		{
			/// <summary>
			/// The id of the created policy class
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The status of the Policy Class Create request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Class Destroy request DTO.
		/// </summary>
		public class PolicyClassDestroyRequest
		{
			/// <summary>
			/// Id of the policy class to destroy
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyClassDestroyRequest
			/// </summary>
			public PolicyClassDestroyRequest() { }
		}

		/// <summary>
		/// Policy Class Destroy request response.
		/// </summary>
		public class PolicyClassDestroyResponse
		{
			/// <summary>
			/// The status of the Policy Class Destroy request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Class Get By Identifier request DTO.
		/// </summary>
		public class PolicyClassGetByIdRequest
		{
			/// <summary>
			/// The specified PolicyClass's ID.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyClassGetByIdRequest
			/// </summary>
			public PolicyClassGetByIdRequest() { }
		}

		/// <summary>
		/// Policy Class Get By Identifier request response.
		/// </summary>
		public class PolicyClassGetByIdResponse
		{
			/// <summary>
			/// The PolicyClassInfo from the reply. It is null if the reply does not carry it.
			/// </summary>
			public PolicyClassInfo policyClass { get; set; }
			/// <summary>
			/// The status of the Policy Class Get By Identifier request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Class Get List request DTO.
		/// </summary>
		public class PolicyClassGetListRequest
		{
			/// <summary>
			/// Initializes a new instance of PolicyClassGetListRequest
			/// </summary>
			public PolicyClassGetListRequest() { }
		}

		/// <summary>
		/// Policy Class Get List request response.
		/// </summary>
		public class PolicyClassGetListResponse
		{
			/// <summary>
			/// The PolicyClassInfo list from the reply. It is null, not empty, when the reply does
			/// not carry it.
			/// </summary>
			public List<PolicyClassInfo> policyClassList { get; set; }
			/// <summary>
			/// The status of the Policy Class Get List request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Class Get Policies request DTO.
		/// </summary>
		public class PolicyClassGetPoliciesRequest
		{
			/// <summary>
			/// The specified PolicyClass's ID.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyClassGetPoliciesRequest
			/// </summary>
			public PolicyClassGetPoliciesRequest() { }
		}

		/// <summary>
		/// Policy Class Get Policies request response.
		/// </summary>
		public class PolicyClassGetPoliciesResponse
		{
			/// <summary>
			/// The PolicyInfo list from the reply. It is null, not empty, when the reply does not
			/// carry it.
			/// </summary>
			public List<PolicyInfo> policyList { get; set; }
			/// <summary>
			/// The status of the Policy Class Get Policies request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Class Update request DTO.
		/// </summary>
		public class PolicyClassUpdateRequest
		{
			/// <summary>
			/// The policy class Id.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The PolicyClassInfo values sent with id. It is a separate property from id and is
			/// null unless assigned.
			/// </summary>
			public PolicyClassInfo policyClassUpdate { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyClassUpdateRequest
			/// </summary>
			public PolicyClassUpdateRequest() { }
		}

		/// <summary>
		/// PolicyClass Update request response.
		/// </summary>
		public class PolicyClassUpdateResponse
		{
			/// <summary>
			/// The status of the PolicyClass update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Create request DTO.
		/// </summary>
		public class PolicyCreateRequest
		{
			/// <summary>
			/// The Policy name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The Policy comments
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// The policy class Id
			/// </summary>
			public String policyClassId { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyCreateRequest
			/// </summary>
			public PolicyCreateRequest() { }
		}

		/// <summary>
		/// Policy Create request response.
		/// </summary>
		public class PolicyCreateResponse
		{
			/// <summary>
			/// The id of the created Policy
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The status of the Policy Create request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Destroy request DTO.
		/// </summary>
		public class PolicyDestroyRequest
		{
			/// <summary>
			/// Id of the Policy to destroy
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyDestroyRequest
			/// </summary>
			public PolicyDestroyRequest() { }
		}

		/// <summary>
		/// Policy Destroy request response.
		/// </summary>
		public class PolicyDestroyResponse
		{
			/// <summary>
			/// The status of the Policy Destroy request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Get By Identifier request DTO.
		/// </summary>
		public class PolicyGetByIdRequest
		{
			/// <summary>
			/// The specified Policy's ID.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyGetByIdRequest
			/// </summary>
			public PolicyGetByIdRequest() { }
		}

		/// <summary>
		/// Policy Get By Identifier request response.
		/// </summary>
		public class PolicyGetByIdResponse
		{
			/// <summary>
			/// The PolicyInfo from the reply. It is null if the reply does not carry it.
			/// </summary>
			public PolicyInfo policy { get; set; }
			/// <summary>
			/// The status of the Policy Get By Identifier request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Get List request DTO.
		/// </summary>
		public class PolicyGetListRequest
		{
			/// <summary>
			/// Initializes a new instance of PolicyGetListRequest
			/// </summary>
			public PolicyGetListRequest() { }
		}

		/// <summary>
		/// Policy Get List request response.
		/// </summary>
		public class PolicyGetListResponse
		{
			/// <summary>
			/// The PolicyInfo list from the reply. It is null, not empty, when the reply does not
			/// carry it.
			/// </summary>
			public List<PolicyInfo> policyList { get; set; }
			/// <summary>
			/// The status of the Policy Get List request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Get Objects request DTO.
		/// </summary>
		public class PolicyGetObjectsRequest
		{
			/// <summary>
			/// The Policy ID
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// This is an Int32, so it is 0 when not set and cannot go above 2,147,483,647.
			/// </summary>
			public Int32 maxCount { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyGetObjectsRequest
			/// </summary>
			public PolicyGetObjectsRequest() { }
		}

		/// <summary>
		/// Policy Get Objects request response.
		/// </summary>
		public class PolicyGetObjectsResponse
		{
			/// <summary>
			/// The ObjectInfoEx list from the reply. It is null, not empty, when the reply does not
			/// carry it.
			/// </summary>
			public List<ObjectInfoEx> objectList { get; set; }
			/// <summary>
			/// This value is read from the reply on its own and is not computed from objectList, so
			/// it can differ from objectList.Count. For example, it can be 250 while the list holds
			/// 100 entries. It is 0 if the reply does not carry it.
			/// </summary>
			public Int32 totalCount { get; set; }
			/// <summary>
			/// The status of the Policy Get Objects request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Remove Object request DTO.
		/// </summary>
		public class PolicyRemoveObjectRequest
		{
			/// <summary>
			/// The Policy ID. It has the same name and type as on PolicyAddObjectRequest.
			/// </summary>
			public String policyId { get; set; }
			/// <summary>
			/// The object ID. It has the same name and type as on PolicyAddObjectRequest.
			/// </summary>
			public String objectId { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyRemoveObjectRequest
			/// </summary>
			public PolicyRemoveObjectRequest() { }
		}

		/// <summary>
		/// Policy Remove Object request response.
		/// </summary>
		public class PolicyRemoveObjectResponse
		{
			/// <summary>
			/// The status of the Policy Remove Object request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Policy Update request DTO.
		/// </summary>
		public class PolicyUpdateRequest
		{
			/// <summary>
			/// The policy Id.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The PolicyInfo values sent with id. It is a separate property from id and is null
			/// unless assigned.
			/// </summary>
			public PolicyInfo policyUpdate { get; set; }
			/// <summary>
			/// Initializes a new instance of PolicyUpdateRequest
			/// </summary>
			public PolicyUpdateRequest() { }
		}

		/// <summary>
		/// Policy Update request response.
		/// </summary>
		public class PolicyUpdateResponse
		{
			/// <summary>
			/// The status of the Policy update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Test connectivity pong request DTO.
		/// </summary>
		public class PongRequest
		{
			/// <summary>
			/// Initializes a new instance of PongRequest
			/// </summary>
			public PongRequest() { }
		}

		/// <summary>
		/// Test connectivity pong request response.
		/// </summary>
		public class PongResponse
		{
			/// <summary>
			/// The String from the reply. It is null if the reply does not carry it.
			/// </summary>
			public String message { get; set; }
			/// <summary>
			/// The status of Pong.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Profile Create request DTO.
		/// </summary>
		public class ProfileCreateRequest
		{
			/// <summary>
			/// The profile name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The profile comments
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// Initializes a new instance of ProfileCreateRequest
			/// </summary>
			public ProfileCreateRequest() { }
		}

		/// <summary>
		/// Profile Create request response.
		/// </summary>
		public class ProfileCreateResponse
		{
			/// <summary>
			/// The id of the created Profile
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The status of the Profile Create request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Profile Destroy request DTO.
		/// </summary>
		public class ProfileDestroyRequest
		{
			/// <summary>
			/// Id of the Profile to destroy
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of ProfileDestroyRequest
			/// </summary>
			public ProfileDestroyRequest() { }
		}

		/// <summary>
		/// Profile Destroy request response.
		/// </summary>
		public class ProfileDestroyResponse
		{
			/// <summary>
			/// The status of the Profile Destroy request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Profile Get List request DTO.
		/// </summary>
		public class ProfileGetListRequest
		{
			/// <summary>
			/// Initializes a new instance of ProfileGetListRequest
			/// </summary>
			public ProfileGetListRequest() { }
		}

		/// <summary>
		/// Profile Get List request response.
		/// </summary>
		public class ProfileGetListResponse
		{
			/// <summary>
			/// A list of profiles.
			/// </summary>
			public List<ProfileInfo> profileList { get; set; }
			/// <summary>
			/// The status of the Profile Get List request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Profile Update request DTO.
		/// </summary>
		public class ProfileUpdateRequest
		{
			/// <summary>
			/// The information for the Profile to update.
			/// </summary>
			public ProfileInfo profileInfo { get; set; }
			/// <summary>
			/// Initializes a new instance of ProfileUpdateRequest
			/// </summary>
			public ProfileUpdateRequest() { }
		}

		/// <summary>
		/// Profile Update request response.
		/// </summary>
		public class ProfileUpdateResponse
		{
			/// <summary>
			/// The status of the Profile Update request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Qualification Create request DTO.
		/// </summary>
		public class QualificationCreateRequest
		{
			/// <summary>
			/// The qualification name
			/// </summary>
			public String name { get; set; }
			/// <summary>
			/// The qualification displayname
			/// </summary>
			public String displayName { get; set; }
			/// <summary>
			/// The qualification comments
			/// </summary>
			public String description { get; set; }
			/// <summary>
			/// Initializes a new instance of QualificationCreateRequest
			/// </summary>
			public QualificationCreateRequest() { }
		}

		/// <summary>
		/// Qualification Create request response.
		/// </summary>
		public class QualificationCreateResponse
		{
			/// <summary>
			/// The id of the created qualification
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// The status of the Qualification Create request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Qualification Destroy request DTO.
		/// </summary>
		public class QualificationDestroyRequest
		{
			/// <summary>
			/// Id of the qualification to destroy
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of QualificationDestroyRequest
			/// </summary>
			public QualificationDestroyRequest() { }
		}

		/// <summary>
		/// Qualification Destroy request response.
		/// </summary>
		public class QualificationDestroyResponse
		{
			/// <summary>
			/// The status of the Qualification Destroy request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Qualification Get Assignments request DTO.
		/// </summary>
		public class QualificationGetAssignmentsRequest
		{
			/// <summary>
			/// The AuthorizedItemType enum value for the query. An instance that never sets it
			/// carries the enum's zero value.
			/// </summary>
			public AuthorizedItemType authItemType { get; set; }
			/// <summary>
			/// The ID for the query, read together with authItemType. It is null unless set.
			/// </summary>
			public String id { get; set; }
			/// <summary>
			/// Initializes a new instance of QualificationGetAssignmentsRequest
			/// </summary>
			public QualificationGetAssignmentsRequest() { }
		}

		/// <summary>
		/// Qualification Get Assignments request response.
		/// </summary>
		public class QualificationGetAssignmentsResponse
		{
			/// <summary>
			/// This holds QualificationAssignmentInfo items, not QualificationInfo. It is null, not
			/// empty, when the reply does not carry it.
			/// </summary>
			public List<QualificationAssignmentInfo> qualificationEntryList { get; set; }
			/// <summary>
			/// The status of the Qualification Get Assignments request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Qualification Get List request DTO.
		/// </summary>
		public class QualificationGetListRequest
		{
			/// <summary>
			/// Initializes a new instance of QualificationGetListRequest
			/// </summary>
			public QualificationGetListRequest() { }
		}

		/// <summary>
		/// Qualification Get List request response.
		/// </summary>
		public class QualificationGetListResponse
		{
			/// <summary>
			/// The QualificationInfo list from the reply. It is null, not empty, when the reply
			/// does not carry it.
			/// </summary>
			public List<QualificationInfo> qualificationList { get; set; }
			/// <summary>
			/// The status of the Qualification Get List request.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

	}
}
