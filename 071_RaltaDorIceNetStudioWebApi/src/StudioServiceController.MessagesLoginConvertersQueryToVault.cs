/*
 * Declares the request and response shapes nested in the controller for a group of service
 * operations, and the private converters that move data between the web types (alias ws) and the
 * service and database types (aliases svc and db). Converters come in mirrored pairs: ToCore turns
 * lower-camel web properties into Pascal-case core properties, and ToWS does the reverse.
 * Composite types are copied field by field, and each field goes through the converter for its own
 * type, so a nested object passes through several converters. Array converters turn a null array
 * into an empty one. Enum converters match named members and throw ArgumentException for any other
 * value. No instance state is shared; the only field is the static logger.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Rest;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using ws = RaltaDor.IceNet.Studio.Web.Api;
using svc = RaltaDor.IceNet.Domain.Development.Service;
using db = RaltaDor.IceNet.Core.Database;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Http.Controllers;

namespace RaltaDor.IceNet.Studio.Web.Api {
	public partial class StudioServiceController : IceNetApiController {

		/// <summary>
		/// Static, so a single logger serves every controller instance. It is fetched once, when
		/// the type is initialised, under a fixed category name.
		/// </summary>
		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");

		#region ServiceMethodImpl

		#region Version
		/// <summary>
		/// Carries a service name and a version string, with no serviceResult, unlike the other
		/// response classes here.
		/// </summary>
		public class VersionResponse {
			public string service {
				get;
				set;
			}
			public string version {
				get;
				set;
			}
		}
		#endregion

		#region Login
		/// <summary>
		/// Carries the credentials for a login call as two plain string properties, with no
		/// validation attributes.
		/// </summary>
		public class LoginRequest {
			public string userName {
				get;
				set;
			}
			public string password {
				get;
				set;
			}
		}
		/// <summary>
		/// Echoes the user name and returns a ticket string. The outcome of the call is reported in
		/// serviceResult.
		/// </summary>
		public class LoginResponse {
			public string userName {
				get;
				set;
			}
			public string ticket {
				get;
				set;
			}
			/// <summary>
			/// Each response class here except VersionResponse pairs its payload with a
			/// ServiceResult, so a caller can read the outcome even when the payload is empty.
			/// </summary>
			public ServiceResult serviceResult {
				get;
				set;
			}
		}
		#endregion

		#region AnnotationSearch
		/// <summary>
		/// Wraps a single AnnotationSearchOptions object, so every search criterion travels inside
		/// searchOptions rather than as separate properties.
		/// </summary>
		public class AnnotationSearchRequest {
			public AnnotationSearchOptions searchOptions {
				get;
				set;
			}
		}
		/// <summary>
		/// searchResult holds the annotations that matched; its status is reported in
		/// serviceResult.
		/// </summary>
		public class AnnotationSearchResponse {
			public AnnotationInfo[] searchResult {
				get;
				set;
			}
			public ServiceResult serviceResult {
				get;
				set;
			}
		}
		#endregion

		#region AnnotationTargetFindAnnotated
		/// <summary>
		/// Selects targets of one targetType that carry the annotation type named by
		/// annotationTypeId.
		/// </summary>
		public class AnnotationTargetFindAnnotatedRequest {
			public AnnotationTargetType targetType {
				get;
				set;
			}
			public string annotationTypeId {
				get;
				set;
			}
		}
		public class AnnotationTargetFindAnnotatedResponse {
			public AnnotationTargetInfo[] annotatedTargets {
				get;
				set;
			}
			public ServiceResult serviceResult {
				get;
				set;
			}
		}
		#endregion

		#region AnnotationTargetGetAnnotations
		/// <summary>
		/// Identifies one target by its id together with its type. A lookup needs both values,
		/// because an id alone does not say which kind of target is meant.
		/// </summary>
		public class AnnotationTargetGetAnnotationsRequest {
			public string targetId {
				get;
				set;
			}
			public AnnotationTargetType targetType {
				get;
				set;
			}
		}
		public class AnnotationTargetGetAnnotationsResponse {
			public AnnotationInfo[] annotations {
				get;
				set;
			}
			public ServiceResult serviceResult {
				get;
				set;
			}
		}
		#endregion

		#region AttrDefChangeAttrType
		/// <summary>
		/// Names an attribute definition and the attribute type it should now use. Both values are
		/// passed as string ids.
		/// </summary>
		public class AttrDefChangeAttrTypeRequest {
			public string attrDefId {
				get;
				set;
			}
			public string attrTypeId {
				get;
				set;
			}
		}
		/// <summary>
		/// Carries only a serviceResult, since a type change returns no data.
		/// </summary>
		public class AttrDefChangeAttrTypeResponse {
			public ServiceResult serviceResult {
				get;
				set;
			}
		}
		#endregion

		#region AttrDefGetInfo
		/// <summary>
		/// Asks for the details of one attribute definition by its string id.
		/// </summary>
		public class AttrDefGetInfoRequest {
			public string attrDefId {
				get;
				set;
			}
		}
		public class AttrDefGetInfoResponse {
			public AttrDefInfo attrDefInfo {
				get;
				set;
			}
			public ServiceResult serviceResult {
				get;
				set;
			}
		}
		#endregion

		#region AttrTypeAddEnumValue
		/// <summary>
		/// id names the attribute type, and enumValue is the single value to add to it.
		/// </summary>
		public class AttrTypeAddEnumValueRequest {
			public string id {
				get;
				set;
			}
			public string enumValue {
				get;
				set;
			}
		}
		/// <summary>
		/// Like the other change operations, returns only a status.
		/// </summary>
		public class AttrTypeAddEnumValueResponse {
			public ServiceResult serviceResult {
				get;
				set;
			}
		}
		#endregion

		#region AttrTypeCreate
		public partial class AttrTypeCreateRequest {
			/// <summary>
			/// name, displayName and description follow the same trio that the core info types
			/// below carry as Name, DisplayName and Description.
			/// </summary>
			public string name {
				get;
				set;
			}
			public string displayName {
				get;
				set;
			}
			public string description {
				get;
				set;
			}

		}
		#endregion

		#endregion ServiceMethodImpl

		#region Datatype converters
		/// <summary>
		/// Copies a core attribute query into its web form. The two names pass through unchanged,
		/// queryType goes through its enum converter, and a null AttrValues becomes an empty array.
		/// A null input throws, because its members are read directly.
		/// </summary>
		private ws.QueryAttrValueInfo Convert_ToWS_QueryAttrValueInfo(svc.QueryAttrValueInfo input) {
			ws.QueryAttrValueInfo output = new ws.QueryAttrValueInfo();
			output.attrDefDeclTypeName = Convert_ToWS_String(input.AttrDefDeclTypeName);
			output.attrDefName = Convert_ToWS_String(input.AttrDefName);
			output.queryType = Convert_ToWS_AttrQueryType(input.QueryType);
			output.attrValues = Convert_ToWS_Array_String(input.AttrValues);
			return output;
		}
		/// <summary>
		/// Array pattern used throughout this file: null gives a zero-length array, and otherwise
		/// each element is converted in index order through the single-item converter. Example: an
		/// input of 3 items gives an output of 3 items in the same order, and a null input gives
		/// length 0. Callers therefore never receive a null array, but they also cannot tell a null
		/// array from an empty one.
		/// </summary>
		private svc.QueryAttrValueInfo[] Convert_ToCore_Array_QueryAttrValueInfo(ws.QueryAttrValueInfo[] input) {
			if (input == null) return new svc.QueryAttrValueInfo[0];
			List<svc.QueryAttrValueInfo> output = new List<svc.QueryAttrValueInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_QueryAttrValueInfo(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Mirror of the ToCore array converter for the web direction, with the same rule that null
		/// becomes empty.
		/// </summary>
		private ws.QueryAttrValueInfo[] Convert_ToWS_Array_QueryAttrValueInfo(svc.QueryAttrValueInfo[] input) {
			if (input == null) return new ws.QueryAttrValueInfo[0];
			List<ws.QueryAttrValueInfo> output = new List<ws.QueryAttrValueInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_QueryAttrValueInfo(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Builds the core query with an object initialiser. objName and objDescription are single
		/// attribute queries, while attrQueries is an array, so a null attrQueries arrives as an
		/// empty array.
		/// </summary>
		private svc.QueryInfo Convert_ToCore_QueryInfo(ws.QueryInfo input) {
			return new svc.QueryInfo{ 
				ObjTypeName = Convert_ToCore_String(input.objTypeName), 
				ObjName = Convert_ToCore_QueryAttrValueInfo(input.objName), 
				ObjDescription = Convert_ToCore_QueryAttrValueInfo(input.objDescription), 
				AttrQueries = Convert_ToCore_Array_QueryAttrValueInfo(input.attrQueries)
			};
		}
		/// <summary>
		/// Reverse of the method above. objName and objDescription go through
		/// Convert_ToWS_QueryAttrValueInfo, which reads the members of its input directly.
		/// </summary>
		private ws.QueryInfo Convert_ToWS_QueryInfo(svc.QueryInfo input) {
			ws.QueryInfo output = new ws.QueryInfo();
			output.objTypeName = Convert_ToWS_String(input.ObjTypeName);
			output.objName = Convert_ToWS_QueryAttrValueInfo(input.ObjName);
			output.objDescription = Convert_ToWS_QueryAttrValueInfo(input.ObjDescription);
			output.attrQueries = Convert_ToWS_Array_QueryAttrValueInfo(input.AttrQueries);
			return output;
		}
		/// <summary>
		/// Copies a relationship into its core form. Both ends go through the ObjectInfoEx
		/// converter. createdOn and changedOn are strings on both sides, so dates are copied as
		/// text with no parsing or format checks.
		/// </summary>
		private svc.RelationshipInfo Convert_ToCore_RelationshipInfo(ws.RelationshipInfo input) {
			return new svc.RelationshipInfo{ 
				Id = Convert_ToCore_String(input.id), 
				Description = Convert_ToCore_String(input.description), 
				RelTypeId = Convert_ToCore_String(input.relTypeId), 
				RelTypeName = Convert_ToCore_String(input.relTypeName), 
				RelTypeDisplayName = Convert_ToCore_String(input.relTypeDisplayName), 
				ObjFrom = Convert_ToCore_ObjectInfoEx(input.objFrom), 
				ObjTo = Convert_ToCore_ObjectInfoEx(input.objTo), 
				CreatedBy = Convert_ToCore_String(input.createdBy), 
				CreatedOn = Convert_ToCore_String(input.createdOn), 
				ChangedBy = Convert_ToCore_String(input.changedBy), 
				ChangedOn = Convert_ToCore_String(input.changedOn)
			};
		}
		/// <summary>
		/// Field-for-field reverse of Convert_ToCore_RelationshipInfo. The audit fields stay as
		/// strings in this direction too.
		/// </summary>
		private ws.RelationshipInfo Convert_ToWS_RelationshipInfo(svc.RelationshipInfo input) {
			ws.RelationshipInfo output = new ws.RelationshipInfo();
			output.id = Convert_ToWS_String(input.Id);
			output.description = Convert_ToWS_String(input.Description);
			output.relTypeId = Convert_ToWS_String(input.RelTypeId);
			output.relTypeName = Convert_ToWS_String(input.RelTypeName);
			output.relTypeDisplayName = Convert_ToWS_String(input.RelTypeDisplayName);
			output.objFrom = Convert_ToWS_ObjectInfoEx(input.ObjFrom);
			output.objTo = Convert_ToWS_ObjectInfoEx(input.ObjTo);
			output.createdBy = Convert_ToWS_String(input.CreatedBy);
			output.createdOn = Convert_ToWS_String(input.CreatedOn);
			output.changedBy = Convert_ToWS_String(input.ChangedBy);
			output.changedOn = Convert_ToWS_String(input.ChangedOn);
			return output;
		}
		/// <summary>
		/// A relationship array converts element by element. An element that is null reaches
		/// Convert_ToCore_RelationshipInfo, which dereferences it.
		/// </summary>
		private svc.RelationshipInfo[] Convert_ToCore_Array_RelationshipInfo(ws.RelationshipInfo[] input) {
			if (input == null) return new svc.RelationshipInfo[0];
			List<svc.RelationshipInfo> output = new List<svc.RelationshipInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_RelationshipInfo(input[i]));
			}
			return output.ToArray();
		}
		private ws.RelationshipInfo[] Convert_ToWS_Array_RelationshipInfo(svc.RelationshipInfo[] input) {
			if (input == null) return new ws.RelationshipInfo[0];
			List<ws.RelationshipInfo> output = new List<ws.RelationshipInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_RelationshipInfo(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Copies a relationship attribute definition, which repeats the fields of its attribute
		/// type (id, name, display name, unit of measure, range spec and value type) next to its
		/// own. storageType and attrTypeValueType go through enum converters that may throw.
		/// </summary>
		private svc.RelAttrDefInfo Convert_ToCore_RelAttrDefInfo(ws.RelAttrDefInfo input) {
			return new svc.RelAttrDefInfo{ 
				Id = Convert_ToCore_String(input.id), 
				Name = Convert_ToCore_String(input.name), 
				DisplayName = Convert_ToCore_String(input.displayName), 
				Description = Convert_ToCore_String(input.description), 
				StorageType = Convert_ToCore_AttrStorageType(input.storageType), 
				RelTypeId = Convert_ToCore_String(input.relTypeId), 
				AttrTypeId = Convert_ToCore_String(input.attrTypeId), 
				AttrTypeName = Convert_ToCore_String(input.attrTypeName), 
				AttrTypeDisplayName = Convert_ToCore_String(input.attrTypeDisplayName), 
				AttrTypeUom = Convert_ToCore_String(input.attrTypeUom), 
				AttrTypeRangeSpec = Convert_ToCore_String(input.attrTypeRangeSpec), 
				AttrTypeValueType = Convert_ToCore_AttrValueType(input.attrTypeValueType)
			};
		}
		/// <summary>
		/// Reverse mapping. An unmatched storage or value type throws here as well, so one bad
		/// definition aborts the whole conversion.
		/// </summary>
		private ws.RelAttrDefInfo Convert_ToWS_RelAttrDefInfo(svc.RelAttrDefInfo input) {
			ws.RelAttrDefInfo output = new ws.RelAttrDefInfo();
			output.id = Convert_ToWS_String(input.Id);
			output.name = Convert_ToWS_String(input.Name);
			output.displayName = Convert_ToWS_String(input.DisplayName);
			output.description = Convert_ToWS_String(input.Description);
			output.storageType = Convert_ToWS_AttrStorageType(input.StorageType);
			output.relTypeId = Convert_ToWS_String(input.RelTypeId);
			output.attrTypeId = Convert_ToWS_String(input.AttrTypeId);
			output.attrTypeName = Convert_ToWS_String(input.AttrTypeName);
			output.attrTypeDisplayName = Convert_ToWS_String(input.AttrTypeDisplayName);
			output.attrTypeUom = Convert_ToWS_String(input.AttrTypeUom);
			output.attrTypeRangeSpec = Convert_ToWS_String(input.AttrTypeRangeSpec);
			output.attrTypeValueType = Convert_ToWS_AttrValueType(input.AttrTypeValueType);
			return output;
		}
		/// <summary>
		/// Used by the RelTypeDetails converters to convert the attribute definitions of a
		/// relationship type as a whole.
		/// </summary>
		private svc.RelAttrDefInfo[] Convert_ToCore_Array_RelAttrDefInfo(ws.RelAttrDefInfo[] input) {
			if (input == null) return new svc.RelAttrDefInfo[0];
			List<svc.RelAttrDefInfo> output = new List<svc.RelAttrDefInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_RelAttrDefInfo(input[i]));
			}
			return output.ToArray();
		}
		private ws.RelAttrDefInfo[] Convert_ToWS_Array_RelAttrDefInfo(svc.RelAttrDefInfo[] input) {
			if (input == null) return new ws.RelAttrDefInfo[0];
			List<ws.RelAttrDefInfo> output = new List<ws.RelAttrDefInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_RelAttrDefInfo(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Maps by explicit comparison instead of a cast, so the result does not depend on the two
		/// enums sharing numeric values. Any value other than Forward or Reverse, such as an
		/// integer cast into the enum, throws ArgumentException naming "input".
		/// </summary>
		private svc.RelDirection Convert_ToCore_RelDirection(ws.RelDirection input) {
			if (input == ws.RelDirection.Forward) return svc.RelDirection.Forward;
			if (input == ws.RelDirection.Reverse) return svc.RelDirection.Reverse;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		/// <summary>
		/// Same rule for the reverse direction: only Forward and Reverse are accepted.
		/// </summary>
		private ws.RelDirection Convert_ToWS_RelDirection(svc.RelDirection input) {
			if (input == svc.RelDirection.Forward) return ws.RelDirection.Forward;
			if (input == svc.RelDirection.Reverse) return ws.RelDirection.Reverse;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		/// <summary>
		/// Combines one RelTypeInfo with its attribute definitions. A null relTypeInfo fails inside
		/// Convert_ToCore_RelTypeInfo, while a null relAttrDefsInfo becomes an empty array.
		/// </summary>
		private svc.RelTypeDetails Convert_ToCore_RelTypeDetails(ws.RelTypeDetails input) {
			return new svc.RelTypeDetails{ 
				RelTypeInfo = Convert_ToCore_RelTypeInfo(input.relTypeInfo), 
				RelAttrDefsInfo = Convert_ToCore_Array_RelAttrDefInfo(input.relAttrDefsInfo)
			};
		}
		/// <summary>
		/// Reverse of Convert_ToCore_RelTypeDetails, with the same split: the single info must be
		/// present, but the array may be null.
		/// </summary>
		private ws.RelTypeDetails Convert_ToWS_RelTypeDetails(svc.RelTypeDetails input) {
			ws.RelTypeDetails output = new ws.RelTypeDetails();
			output.relTypeInfo = Convert_ToWS_RelTypeInfo(input.RelTypeInfo);
			output.relAttrDefsInfo = Convert_ToWS_Array_RelAttrDefInfo(input.RelAttrDefsInfo);
			return output;
		}
		/// <summary>
		/// Converts a list of relationship types together with their attribute definitions, one
		/// element at a time.
		/// </summary>
		private svc.RelTypeDetails[] Convert_ToCore_Array_RelTypeDetails(ws.RelTypeDetails[] input) {
			if (input == null) return new svc.RelTypeDetails[0];
			List<svc.RelTypeDetails> output = new List<svc.RelTypeDetails>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_RelTypeDetails(input[i]));
			}
			return output.ToArray();
		}
		private ws.RelTypeDetails[] Convert_ToWS_Array_RelTypeDetails(svc.RelTypeDetails[] input) {
			if (input == null) return new ws.RelTypeDetails[0];
			List<ws.RelTypeDetails> output = new List<ws.RelTypeDetails>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_RelTypeDetails(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Copies a relationship type's description of both ends. Each end has its role text, a
		/// cardinality, an ordering flag and the object types allowed at that end. The
		/// cardinalities, flags and object type arrays go through their own converters, and a null
		/// object type array becomes empty.
		/// </summary>
		private svc.RelTypeInfo Convert_ToCore_RelTypeInfo(ws.RelTypeInfo input) {
			return new svc.RelTypeInfo{ 
				Id = Convert_ToCore_String(input.id), 
				Name = Convert_ToCore_String(input.name), 
				DisplayName = Convert_ToCore_String(input.displayName), 
				Description = Convert_ToCore_String(input.description), 
				PackageId = Convert_ToCore_String(input.packageId), 
				RoleDescrFrom = Convert_ToCore_String(input.roleDescrFrom), 
				RoleDescrTo = Convert_ToCore_String(input.roleDescrTo), 
				CardinalityFrom = Convert_ToCore_Cardinality(input.cardinalityFrom), 
				CardinalityTo = Convert_ToCore_Cardinality(input.cardinalityTo), 
				IsOrderedFrom = Convert_ToCore_Boolean(input.isOrderedFrom), 
				IsOrderedTo = Convert_ToCore_Boolean(input.isOrderedTo), 
				ObjTypesFrom = Convert_ToCore_Array_ObjTypeInfo(input.objTypesFrom), 
				ObjTypesTo = Convert_ToCore_Array_ObjTypeInfo(input.objTypesTo)
			};
		}
		/// <summary>
		/// Reverse of Convert_ToCore_RelTypeInfo. The From and To fields are kept paired, so the
		/// two ends are never swapped.
		/// </summary>
		private ws.RelTypeInfo Convert_ToWS_RelTypeInfo(svc.RelTypeInfo input) {
			ws.RelTypeInfo output = new ws.RelTypeInfo();
			output.id = Convert_ToWS_String(input.Id);
			output.name = Convert_ToWS_String(input.Name);
			output.displayName = Convert_ToWS_String(input.DisplayName);
			output.description = Convert_ToWS_String(input.Description);
			output.packageId = Convert_ToWS_String(input.PackageId);
			output.roleDescrFrom = Convert_ToWS_String(input.RoleDescrFrom);
			output.roleDescrTo = Convert_ToWS_String(input.RoleDescrTo);
			output.cardinalityFrom = Convert_ToWS_Cardinality(input.CardinalityFrom);
			output.cardinalityTo = Convert_ToWS_Cardinality(input.CardinalityTo);
			output.isOrderedFrom = Convert_ToWS_Boolean(input.IsOrderedFrom);
			output.isOrderedTo = Convert_ToWS_Boolean(input.IsOrderedTo);
			output.objTypesFrom = Convert_ToWS_Array_ObjTypeInfo(input.ObjTypesFrom);
			output.objTypesTo = Convert_ToWS_Array_ObjTypeInfo(input.ObjTypesTo);
			return output;
		}
		/// <summary>
		/// Converts each relationship type in input order; a null array becomes empty.
		/// </summary>
		private svc.RelTypeInfo[] Convert_ToCore_Array_RelTypeInfo(ws.RelTypeInfo[] input) {
			if (input == null) return new svc.RelTypeInfo[0];
			List<svc.RelTypeInfo> output = new List<svc.RelTypeInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_RelTypeInfo(input[i]));
			}
			return output.ToArray();
		}
		private ws.RelTypeInfo[] Convert_ToWS_Array_RelTypeInfo(svc.RelTypeInfo[] input) {
			if (input == null) return new ws.RelTypeInfo[0];
			List<ws.RelTypeInfo> output = new List<ws.RelTypeInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_RelTypeInfo(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// A report parameter is a name and value pair, both strings, copied unchanged.
		/// </summary>
		private svc.ReportParam Convert_ToCore_ReportParam(ws.ReportParam input) {
			return new svc.ReportParam{ 
				Name = Convert_ToCore_String(input.name), 
				Value = Convert_ToCore_String(input.value)
			};
		}
		private ws.ReportParam Convert_ToWS_ReportParam(svc.ReportParam input) {
			ws.ReportParam output = new ws.ReportParam();
			output.name = Convert_ToWS_String(input.Name);
			output.value = Convert_ToWS_String(input.Value);
			return output;
		}
		/// <summary>
		/// Order is kept, so a parameter list of 2 pairs comes out as the same 2 pairs in the same
		/// order. Duplicate names are not merged.
		/// </summary>
		private svc.ReportParam[] Convert_ToCore_Array_ReportParam(ws.ReportParam[] input) {
			if (input == null) return new svc.ReportParam[0];
			List<svc.ReportParam> output = new List<svc.ReportParam>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_ReportParam(input[i]));
			}
			return output.ToArray();
		}
		private ws.ReportParam[] Convert_ToWS_Array_ReportParam(svc.ReportParam[] input) {
			if (input == null) return new ws.ReportParam[0];
			List<ws.ReportParam> output = new List<ws.ReportParam>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_ReportParam(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Unlike most converters here, this one targets the db namespace rather than svc. Only
		/// Design and Runtime are accepted; any other value throws.
		/// </summary>
		private db.RepositoryMode Convert_ToCore_RepositoryMode(ws.RepositoryMode input) {
			if (input == ws.RepositoryMode.Design) return db.RepositoryMode.Design;
			if (input == ws.RepositoryMode.Runtime) return db.RepositoryMode.Runtime;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		/// <summary>
		/// Reverse mapping back from the database enum, with the same two accepted values.
		/// </summary>
		private ws.RepositoryMode Convert_ToWS_RepositoryMode(db.RepositoryMode input) {
			if (input == db.RepositoryMode.Design) return ws.RepositoryMode.Design;
			if (input == db.RepositoryMode.Runtime) return ws.RepositoryMode.Runtime;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		/// <summary>
		/// Identity conversion, so that string fields follow the same call pattern as every other
		/// type. null stays null, unlike in the array converters.
		/// </summary>
		private String Convert_ToCore_String(System.String input) {
			return input;
		}
		private System.String Convert_ToWS_String(String input) {
			return input;
		}
		/// <summary>
		/// Returns the caller's array itself rather than a copy, so later changes to it show on
		/// both sides. Only null is replaced, by a new empty array.
		/// </summary>
		private System.String[] Convert_ToCore_Array_String(System.String[] input) {
			if (input == null) return new System.String[0];
			return input;
		}
		/// <summary>
		/// Same behaviour as Convert_ToCore_Array_String: the array is shared, and null becomes
		/// empty.
		/// </summary>
		private System.String[] Convert_ToWS_Array_String(System.String[] input) {
			if (input == null) return new System.String[0];
			return input;
		}
		/// <summary>
		/// Accepts exactly four members (AddNothing, Complete, AddToComplete and Complex); any
		/// other value throws ArgumentException.
		/// </summary>
		private svc.SyncMode Convert_ToCore_SyncMode(ws.SyncMode input) {
			if (input == ws.SyncMode.AddNothing) return svc.SyncMode.AddNothing;
			if (input == ws.SyncMode.Complete) return svc.SyncMode.Complete;
			if (input == ws.SyncMode.AddToComplete) return svc.SyncMode.AddToComplete;
			if (input == ws.SyncMode.Complex) return svc.SyncMode.Complex;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		/// <summary>
		/// Reverse mapping, checking the same four members in the same order.
		/// </summary>
		private ws.SyncMode Convert_ToWS_SyncMode(svc.SyncMode input) {
			if (input == svc.SyncMode.AddNothing) return ws.SyncMode.AddNothing;
			if (input == svc.SyncMode.Complete) return ws.SyncMode.Complete;
			if (input == svc.SyncMode.AddToComplete) return ws.SyncMode.AddToComplete;
			if (input == svc.SyncMode.Complex) return ws.SyncMode.Complex;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		/// <summary>
		/// One table row is an array of attribute values, so a null row value list becomes an empty
		/// row rather than a null one.
		/// </summary>
		private svc.TableAttrValueRowInfo Convert_ToCore_TableAttrValueRowInfo(ws.TableAttrValueRowInfo input) {
			return new svc.TableAttrValueRowInfo{ 
				AttrValues = Convert_ToCore_Array_AttrValueInfo(input.attrValues)
			};
		}
		private ws.TableAttrValueRowInfo Convert_ToWS_TableAttrValueRowInfo(svc.TableAttrValueRowInfo input) {
			ws.TableAttrValueRowInfo output = new ws.TableAttrValueRowInfo();
			output.attrValues = Convert_ToWS_Array_AttrValueInfo(input.AttrValues);
			return output;
		}
		/// <summary>
		/// An array of rows forms a whole table. Rows keep their order, and each row's values are
		/// converted independently.
		/// </summary>
		private svc.TableAttrValueRowInfo[] Convert_ToCore_Array_TableAttrValueRowInfo(ws.TableAttrValueRowInfo[] input) {
			if (input == null) return new svc.TableAttrValueRowInfo[0];
			List<svc.TableAttrValueRowInfo> output = new List<svc.TableAttrValueRowInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_TableAttrValueRowInfo(input[i]));
			}
			return output.ToArray();
		}
		private ws.TableAttrValueRowInfo[] Convert_ToWS_Array_TableAttrValueRowInfo(svc.TableAttrValueRowInfo[] input) {
			if (input == null) return new ws.TableAttrValueRowInfo[0];
			List<ws.TableAttrValueRowInfo> output = new List<ws.TableAttrValueRowInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_TableAttrValueRowInfo(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Copies vault identity and text fields unchanged. vaultType goes through
		/// Convert_ToCore_VaultType, which throws on an unmatched value, so one bad type fails the
		/// whole VaultInfo.
		/// </summary>
		private svc.VaultInfo Convert_ToCore_VaultInfo(ws.VaultInfo input) {
			return new svc.VaultInfo{ 
				Id = Convert_ToCore_String(input.id), 
				Name = Convert_ToCore_String(input.name), 
				DisplayName = Convert_ToCore_String(input.displayName), 
				Description = Convert_ToCore_String(input.description), 
				VaultType = Convert_ToCore_VaultType(input.vaultType)
			};
		}
		/// <summary>
		/// Reverse of Convert_ToCore_VaultInfo, with the same risk of throwing on an unmatched
		/// vault type.
		/// </summary>
		private ws.VaultInfo Convert_ToWS_VaultInfo(svc.VaultInfo input) {
			ws.VaultInfo output = new ws.VaultInfo();
			output.id = Convert_ToWS_String(input.Id);
			output.name = Convert_ToWS_String(input.Name);
			output.displayName = Convert_ToWS_String(input.DisplayName);
			output.description = Convert_ToWS_String(input.Description);
			output.vaultType = Convert_ToWS_VaultType(input.VaultType);
			return output;
		}
		/// <summary>
		/// Converts vault descriptions one by one in input order.
		/// </summary>
		private svc.VaultInfo[] Convert_ToCore_Array_VaultInfo(ws.VaultInfo[] input) {
			if (input == null) return new svc.VaultInfo[0];
			List<svc.VaultInfo> output = new List<svc.VaultInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_VaultInfo(input[i]));
			}
			return output.ToArray();
		}
		private ws.VaultInfo[] Convert_ToWS_Array_VaultInfo(svc.VaultInfo[] input) {
			if (input == null) return new ws.VaultInfo[0];
			List<ws.VaultInfo> output = new List<ws.VaultInfo>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_VaultInfo(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Vault parameters map to the db namespace type, as plain string name and value pairs
		/// copied unchanged.
		/// </summary>
		private db.VaultParameter Convert_ToCore_VaultParameter(ws.VaultParameter input) {
			return new db.VaultParameter{ 
				Name = Convert_ToCore_String(input.name), 
				Value = Convert_ToCore_String(input.value)
			};
		}
		private ws.VaultParameter Convert_ToWS_VaultParameter(db.VaultParameter input) {
			ws.VaultParameter output = new ws.VaultParameter();
			output.name = Convert_ToWS_String(input.Name);
			output.value = Convert_ToWS_String(input.Value);
			return output;
		}
		/// <summary>
		/// A null parameter array becomes an empty one, so the database side always receives an
		/// array.
		/// </summary>
		private db.VaultParameter[] Convert_ToCore_Array_VaultParameter(ws.VaultParameter[] input) {
			if (input == null) return new db.VaultParameter[0];
			List<db.VaultParameter> output = new List<db.VaultParameter>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToCore_VaultParameter(input[i]));
			}
			return output.ToArray();
		}
		private ws.VaultParameter[] Convert_ToWS_Array_VaultParameter(db.VaultParameter[] input) {
			if (input == null) return new ws.VaultParameter[0];
			List<ws.VaultParameter> output = new List<ws.VaultParameter>();
			for(int i = 0; i < input.Length; i++) {
				output.Add(Convert_ToWS_VaultParameter(input[i]));
			}
			return output.ToArray();
		}
		/// <summary>
		/// Copies part size limits and HTTP settings. The limits pass through Int64 converters, and
		/// nothing here checks that partSizeMin is at most partSizeMax.
		/// </summary>
		private svc.VaultProtocolInfo Convert_ToCore_VaultProtocolInfo(ws.VaultProtocolInfo input) {
			return new svc.VaultProtocolInfo{ 
				PartSizeMin = Convert_ToCore_Int64(input.partSizeMin), 
				PartSizeMax = Convert_ToCore_Int64(input.partSizeMax), 
				IsHttpVault = Convert_ToCore_Boolean(input.isHttpVault), 
				HttpInterfaceType = Convert_ToCore_String(input.httpInterfaceType)
			};
		}
		/// <summary>
		/// Reverse of Convert_ToCore_VaultProtocolInfo, with no check on the size limits in this
		/// direction either.
		/// </summary>
		private ws.VaultProtocolInfo Convert_ToWS_VaultProtocolInfo(svc.VaultProtocolInfo input) {
			ws.VaultProtocolInfo output = new ws.VaultProtocolInfo();
			output.partSizeMin = Convert_ToWS_Int64(input.PartSizeMin);
			output.partSizeMax = Convert_ToWS_Int64(input.PartSizeMax);
			output.isHttpVault = Convert_ToWS_Boolean(input.IsHttpVault);
			output.httpInterfaceType = Convert_ToWS_String(input.HttpInterfaceType);
			return output;
		}
		/// <summary>
		/// Accepts only DatabaseVault, FileVault and CryptoVault; any other value throws.
		/// </summary>
		private svc.VaultType Convert_ToCore_VaultType(ws.VaultType input) {
			if (input == ws.VaultType.DatabaseVault) return svc.VaultType.DatabaseVault;
			if (input == ws.VaultType.FileVault) return svc.VaultType.FileVault;
			if (input == ws.VaultType.CryptoVault) return svc.VaultType.CryptoVault;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		/// <summary>
		/// Same three members in the reverse direction; anything else throws ArgumentException
		/// naming "input".
		/// </summary>
		private ws.VaultType Convert_ToWS_VaultType(svc.VaultType input) {
			if (input == svc.VaultType.DatabaseVault) return ws.VaultType.DatabaseVault;
			if (input == svc.VaultType.FileVault) return ws.VaultType.FileVault;
			if (input == svc.VaultType.CryptoVault) return ws.VaultType.CryptoVault;
			throw new System.ArgumentException("Unexpected value!", "input");
		}
		#endregion
	}
}
