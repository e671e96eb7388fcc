/*
 * Declares the data classes that the Studio service interface passes in and out: a ServiceResult
 * with success and error details, and descriptors for annotations, attribute definitions and
 * values, authorization, file content filters, object and type details, policies, profiles,
 * qualifications, queries, relation types, parameters and vault protocol settings. Apart from
 * ServiceResult, whose constructor sets defaults and whose IsPlatformException is computed, the
 * classes hold only auto-properties with no behavior. Several nest others, for example
 * ObjectDetail pairing an ObjectInfoEx with its AttrValueInfo array, and QueryInfo grouping
 * QueryAttrValueInfo criteria.
 */
using System.Diagnostics;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
	#region Result classes
	/// <summary>
	/// Makes the debugger show the outcome and error text of a result on one line instead of the
	/// type name.
	/// </summary>
	[DebuggerDisplay("Success:[{Success}], ErrorCategory:[{ErrorCategory}], ErrorMessage:[{ErrorMessage}]")]
	public class ServiceResult
	{
		public bool Success { get; set; }
		public ServiceErrorCategory ErrorCategory { get; set; }
		public string ErrorMessage { get; set; }
		/// <summary>
		/// This property can provide additional information how the error occured.
		/// Primarily intended as a means for technical support. Can be null or empty.
		/// </summary>
		public string DeveloperDetails { get; set; }
		/// <summary>
		/// Computed from PlatformErrorCode, so it cannot be set directly: a code of 42 gives true,
		/// while 8000 or the default -1 give false.
		/// </summary>
		public bool IsPlatformException => PlatformErrorCode >= 0 && PlatformErrorCode < 8000;
		public int PlatformErrorCode { get; set; }
		public string[] PlatformErrorValues { get; set; }

		/// <summary>
		/// A new result reports success with no platform error, so callers only need to change it
		/// on failure; -1 keeps IsPlatformException false until a real code is stored.
		/// </summary>
		public ServiceResult()
		{
			this.Success = true;
			this.PlatformErrorCode = -1;
		}
	}

	public class AnnotationInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string ObjTypeId { get; set; }
		public string ObjTypeName { get; set; }
		public string ObjTypeDisplayName { get; set; }
		public AnnotationTargetInfo Target { get; set; }
		public string PackageId { get; set; }
		public string PackageName { get; set; }
		public string PackageDisplayName { get; set; }
	}

	/// <summary>
	/// Each boolean flag is paired by name with a value property declared below it; setting a value
	/// here does not set its flag, so both must be filled in.
	/// </summary>
	public class AnnotationSearchOptions
	{
		public bool FilterByAnnotationType { get; set; }
		public bool FilterByContainerPackage { get; set; }
		public bool FilterByAnnotationTargetType { get; set; }
		public bool FilterByTargetItemPackage { get; set; }
		public string AnnotationTypeId { get; set; }
		public string ContainerPackageId { get; set; }
		public AnnotationTargetType[] TargetTypes { get; set; }
		public string TargetItemPackage { get; set; }
	}

	public class AnnotationTargetInfo
	{
		public AnnotationTargetType TargetType { get; set; }
		public string Id { get; set; }
		public string Name { get; set; }
	}

	public class AttrDefInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public AttrStorageType StorageType { get; set; }
		/// <summary>Only in the context where the ObjType object is already known.</summary>
		public string ObjTypeId { get; set; }
		public string AttrTypeId { get; set; }
		public string AttrTypeName { get; set; }
		public string AttrTypeDisplayName { get; set; }
		public string AttrTypeUom { get; set; }
		public string AttrTypeRangeSpec { get; set; }
		public AttrValueType AttrTypeValueType { get; set; }
	}

	/// <summary>
	/// Value is a string whatever AttrValueType says, and IsValueAssigned is a separate property
	/// from Value, so an unassigned value is not signalled through Value itself.
	/// </summary>
	public class AttrValueInfo
	{
		public string AttrDefId { get; set; }
		public string AttrTypeId { get; set; }
		public AttrValueType AttrValueType { get; set; }
		public bool IsValueAssigned { get; set; }
		public string Value { get; set; }			// Stringified value for UI display or useful for editing if not multi-line text.
	}

	public class AuthAssignmentInfo
	{
		public string PartyId { get; set; }
		public string PartyName { get; set; }
		public PartyType PartyType { get; set; }
		public int Authorization { get; set; }
	}

	/// <summary>
	/// Pairs a display name with the same integer Authorization value that AuthAssignmentInfo
	/// carries for a party.
	/// </summary>
	public class AuthLevelInfo
	{
		public string Name { get; set; }
		public int Authorization { get; set; }
	}

	/// <summary>
	/// As in AnnotationSearchOptions, each Filter flag goes with the value property after it,
	/// except FilterUnreferenced, which has no value; OlderThan and NewerThan are independent, so
	/// both can be set to give a time window.
	/// </summary>
	public class FileContentFilterInfo
	{
		public bool FilterOlderThan { get; set; }
		public System.DateTime OlderThan { get; set; }
		public bool FilterNewerThan { get; set; }
		public System.DateTime NewerThan { get; set; }
		public bool FilterHashEquals { get; set; }
		public string HashEquals { get; set; }
		public bool FilterHashStartsWith { get; set; }
		public string HashStartsWith { get; set; }
		public bool FilterUnreferenced { get; set; }
		public bool FilterUuidGreaterThan { get; set; }
		public string UuidGreaterThan { get; set; }
		public bool FilterUuidUuidStartsWith { get; set; }
		public string UuidStartsWith { get; set; }
	}

	public class FileContentUsageInfo
	{
		public ObjectInfoEx File { get; set; }
		public ContentVersionInfo Version { get; set; }
	}

	public class ObjectDetail
	{
		public ObjectInfoEx ObjInfo { get; set; }
		public AttrValueInfo[] AttrValues { get; set; }
	}

	public class ObjTypeDetails
	{
		public ObjTypeInfo ObjTypeInfo { get; set; }
		public ObjTypeInfo[] SuperTypes { get; set; }		// List is topdown, i.e. the "top" ancestor type is first.
		public AttrDefInfo[] AttrDefsInfo { get; set; }
	}

	public class PolicyInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public PolicyClassInfo PolicyClass { get; set; }
	}

	public class ProfileInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}

	public class QualificationAssignmentInfo
	{
		public PartyType PartyType { get; set; }
		public string PartyId { get; set; }
		public string PartyName { get; set; }
		public string QualificationId { get; set; }
		public string QualificationName { get; set; }
		public string QualificationDisplayName { get; set; }
	}

	public class QueryAttrValueInfo
	{
		/// <summary>API name of object type.</summary>
		public string AttrDefDeclTypeName { get; set; }
		/// <summary>API name of attribute definition.</summary>
		public string AttrDefName { get; set; }
		public AttrQueryType QueryType { get; set; }
		/// <summary>
		/// Only single-value queries are currently supported.
		/// Currently contains exatly one string value.
		/// </summary>
		public string[] AttrValues { get; set; }
	}
	/// <summary>
	/// ObjName and ObjDescription are single criteria of their own, while AttrQueries holds any
	/// number of further attribute criteria.
	/// </summary>
	public class QueryInfo
	{
		public string ObjTypeName { get; set; }
		public QueryAttrValueInfo ObjName { get; set; }
		public QueryAttrValueInfo ObjDescription { get; set; }
		public QueryAttrValueInfo[] AttrQueries { get; set; }
	}

	/// <summary>
	/// Has the same shape as AttrDefInfo, but carries RelTypeId where that class has ObjTypeId.
	/// </summary>
	public class RelAttrDefInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public AttrStorageType StorageType { get; set; }
		/// <summary>Only in the context where the RelType object is already known.</summary>
		public string RelTypeId { get; set; }
		public string AttrTypeId { get; set; }
		public string AttrTypeName { get; set; }
		public string AttrTypeDisplayName { get; set; }
		public string AttrTypeUom { get; set; }
		public string AttrTypeRangeSpec { get; set; }
		public AttrValueType AttrTypeValueType { get; set; }
	}

	public class RelTypeDetails
	{
		public RelTypeInfo RelTypeInfo { get; set; }
		public RelAttrDefInfo[] RelAttrDefsInfo { get; set; }
	}

	/// <summary>
	/// A simple name and value pair; both are strings, so any typed value has to be converted to
	/// text first.
	/// </summary>
	public class ReportParam
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}

	public class TableAttrValueRowInfo
	{
		public AttrValueInfo[] AttrValues { get; set; }		// parallel to TableAttrDefInfo.RowAttrDefsInfo
	}

	public class VaultParameter
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}

	public class VaultProtocolInfo
	{
		/// <summary>
		/// PartSizeMin and PartSizeMax are 64-bit, so the bounds can go beyond the int range.
		/// </summary>
		public long PartSizeMin { get; set; }
		public long PartSizeMax { get; set; }
		/// <summary>
		/// Attribute indicating whether the vault is made accessible through an HTTP-based interface.
		/// </summary>
		public bool IsHttpVault { get; set; }
		/// <summary>
		/// If the vault can be accessed through an HTTP-based interface,
		/// this attribute indicates the type of the HTTP interface.
		/// </summary>
		public string HttpInterfaceType { get; set; }
	}
	#endregion
}
