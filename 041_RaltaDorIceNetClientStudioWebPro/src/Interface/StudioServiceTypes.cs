using System.Diagnostics;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Interface
{
	// The data types of the Studio service contract (IStudioService), one per type of the domain's
	// StudioService (Domain.Development.Service); the Database and REST clients convert member by member.
	[DebuggerDisplay("Success:[{Success}], ErrorCategory:[{ErrorCategory}], ErrorMessage:[{ErrorMessage}]")]
	public class ServiceResult
	{
		/// <summary>
		/// The REST client copies out parameters only after the server reports success, so a result
		/// that was never successful leaves them null.
		/// </summary>
		public bool Success { get; set; }
		/// <summary>
		/// The constructor does not set this, so a fresh or successful result holds the enum's zero
		/// value. Read it only when Success is false.
		/// </summary>
		public ServiceErrorCategory ErrorCategory { get; set; }
		/// <summary>
		/// Starts as null because the constructor leaves it unset. Code that prints it must allow
		/// for null.
		/// </summary>
		public string ErrorMessage { get; set; }
		/// <summary>
		/// This property can provide additional information how the error occured.
		/// Primarily intended as a means for technical support. Can be null or empty.
		/// </summary>
		public string DeveloperDetails { get; set; }
		/// <summary>
		/// Treats codes 0 through 7999 as platform errors, so 0 and 7999 count but 8000 does not.
		/// The default of -1 keeps a fresh result out of this range.
		/// </summary>
		public bool IsPlatformException => PlatformErrorCode >= 0 && PlatformErrorCode < 8000;
		public int PlatformErrorCode { get; set; }
		/// <summary>
		/// Starts as null and is set apart from PlatformErrorCode, so a platform code can arrive
		/// with no values.
		/// </summary>
		public string[] PlatformErrorValues { get; set; }

		public ServiceResult()
		{
			// A new result starts out successful, so a failing path must clear this flag itself.
			this.Success = true;
			// Set to -1 so that a result nobody filled in never reads as a platform exception.
			// Zero would fall inside the platform range.
			this.PlatformErrorCode = -1;
		}
	}


	/// <summary>
	/// The object type and the package appear both as ids and as name strings. Target is a nested
	/// object and is null unless it is set.
	/// </summary>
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
	/// Each Filter flag is a separate bool next to its value, so a value can be present while its
	/// flag is false, and the other way round. TargetTypes is an array and starts as null.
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
		public string ObjTypeId { get; set; }
		public string AttrTypeId { get; set; }
		public string AttrTypeName { get; set; }
		public string AttrTypeDisplayName { get; set; }
		public string AttrTypeUom { get; set; }
		public string AttrTypeRangeSpec { get; set; }
		public AttrValueType AttrTypeValueType { get; set; }
	}

	public class AttrTypeInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public string PackageId { get; set; }
		public AttrValueType ValueType { get; set; }
		public string Uom { get; set; }
		public string RangeSpec { get; set; }
	}

	public class AttrValueInfo
	{
		public string AttrDefId { get; set; }
		public string AttrTypeId { get; set; }
		public AttrValueType AttrValueType { get; set; }
		/// <summary>
		/// This is kept apart from Value, so an unassigned attribute does not have to be encoded in
		/// the string. Value alone cannot tell unassigned from empty.
		/// </summary>
		public bool IsValueAssigned { get; set; }
		public string Value { get; set; }
	}

	public class AuthAssignmentInfo
	{
		public string PartyId { get; set; }
		public string PartyName { get; set; }
		public PartyType PartyType { get; set; }
		public int Authorization { get; set; }
	}

	public class AuthLevelInfo
	{
		public string Name { get; set; }
		public int Authorization { get; set; }
	}

	public class ContentVersionInfo
	{
		public long Version { get; set; }
		public string Description { get; set; }
		public string FileName { get; set; }
		public string VaultName { get; set; }
		public string CreatedBy { get; set; }
		/// <summary>
		/// Timestamps here are strings, not DateTime, so their format is whatever the sender
		/// writes. PartyInfo.LastActiveOn and the filter bounds are DateTime instead.
		/// </summary>
		public string CreatedOn { get; set; }
		public string ChangedBy { get; set; }
		public string ChangedOn { get; set; }
		public string Uuid { get; set; }
		/// <summary>
		/// Size is a long, so content larger than the int maximum of 2,147,483,647 bytes still
		/// fits.
		/// </summary>
		public long Size { get; set; }
		public string Hash { get; set; }
	}

	public class DocumentationInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string FolderId { get; set; }
		public string FolderName { get; set; }
	}

	/// <summary>
	/// OlderThan and NewerThan are non-nullable DateTime, so when unset they hold
	/// DateTime.MinValue. Only the Filter flags can mark a bound as unset.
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

	public class FileContentInfo
	{
		public string Uuid { get; set; }
		public string VaultName { get; set; }
		public long Size { get; set; }
		public string Hash { get; set; }
		public string CreatedBy { get; set; }
		public string CreatedOn { get; set; }
		public string ChangedBy { get; set; }
		public string ChangedOn { get; set; }
	}

	public class FileContentUsageInfo
	{
		public ObjectInfoEx File { get; set; }
		public ContentVersionInfo Version { get; set; }
	}

	public class FolderInfoEx
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string CreatedBy { get; set; }
		public string CreatedOn { get; set; }
		public string ChangedBy { get; set; }
		public string ChangedOn { get; set; }
	}

	public class ModelUpdateReportLineInfo
	{
		public int Level { get; set; }
		public bool IsHighlighted { get; set; }
		public string Text { get; set; }
	}

	public class NumberRangeInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Both bounds are longs, so a range can reach 9,223,372,036,854,775,807.
		/// </summary>
		public long MinValue { get; set; }
		public long MaxValue { get; set; }
	}

	public class ObjTypeDetails
	{
		public ObjTypeInfo ObjTypeInfo { get; set; }
		/// <summary>
		/// Both arrays are null unless set, which is distinct from an empty list of supertypes or
		/// attribute definitions.
		/// </summary>
		public ObjTypeInfo[] SuperTypes { get; set; }
		public AttrDefInfo[] AttrDefsInfo { get; set; }
	}

	public class ObjTypeInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public bool IsAbstract { get; set; }
		public bool IsBulk { get; set; }
		public string PackageId { get; set; }
	}

	public class ObjectDetail
	{
		public ObjectInfoEx ObjInfo { get; set; }
		public AttrValueInfo[] AttrValues { get; set; }
	}

	public class ObjectInfoEx
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string ObjTypeId { get; set; }
		public string ObjTypeName { get; set; }
		public string ObjTypeDisplayName { get; set; }
		public string FolderId { get; set; }
		public string CreatedBy { get; set; }
		public string CreatedOn { get; set; }
		public string ChangedBy { get; set; }
		public string ChangedOn { get; set; }
		public string LockedBy { get; set; }
		public string LockedOn { get; set; }
		public bool IsFile { get; set; }
	}

	public class PackageInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public string Version { get; set; }
	}

	public class PartyInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public PartyType PartyType { get; set; }
		public bool IsInactive { get; set; }
		public string Description { get; set; }
		public string ExternalId { get; set; }
		/// <summary>
		/// This is a DateTime, so a party that was never filled in reads as DateTime.MinValue
		/// rather than null, unlike the string timestamps below.
		/// </summary>
		public System.DateTime LastActiveOn { get; set; }
		public string CreatedBy { get; set; }
		public string CreatedOn { get; set; }
		public string ChangedBy { get; set; }
		public string ChangedOn { get; set; }
	}

	public class PolicyClassInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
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

	public class QualificationInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
	}

	public class QueryAttrValueInfo
	{
		public string AttrDefDeclTypeName { get; set; }
		public string AttrDefName { get; set; }
		public AttrQueryType QueryType { get; set; }
		public string[] AttrValues { get; set; }
	}

	public class QueryInfo
	{
		public string ObjTypeName { get; set; }
		public QueryAttrValueInfo ObjName { get; set; }
		public QueryAttrValueInfo ObjDescription { get; set; }
		public QueryAttrValueInfo[] AttrQueries { get; set; }
	}

	public class RelAttrDefInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public AttrStorageType StorageType { get; set; }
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

	public class RelTypeInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public string PackageId { get; set; }
		public string RoleDescrFrom { get; set; }
		public string RoleDescrTo { get; set; }
		public Cardinality CardinalityFrom { get; set; }
		public Cardinality CardinalityTo { get; set; }
		public bool IsOrderedFrom { get; set; }
		public bool IsOrderedTo { get; set; }
		/// <summary>
		/// From and To each have their own role description, cardinality, ordering flag and type
		/// list. Changing one end means changing all four members of that end together.
		/// </summary>
		public ObjTypeInfo[] ObjTypesFrom { get; set; }
		public ObjTypeInfo[] ObjTypesTo { get; set; }
	}

	public class RelationshipInfo
	{
		public string Id { get; set; }
		public string Description { get; set; }
		public string RelTypeId { get; set; }
		public string RelTypeName { get; set; }
		public string RelTypeDisplayName { get; set; }
		public ObjectInfoEx ObjFrom { get; set; }
		public ObjectInfoEx ObjTo { get; set; }
		public string CreatedBy { get; set; }
		public string CreatedOn { get; set; }
		public string ChangedBy { get; set; }
		public string ChangedOn { get; set; }
	}

	public class ReportParam
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}

	public class TableAttrValueRowInfo
	{
		public AttrValueInfo[] AttrValues { get; set; }
	}

	public class VaultInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public VaultType VaultType { get; set; }
	}

	public class VaultParameter
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}

	public class VaultProtocolInfo
	{
		public long PartSizeMin { get; set; }
		public long PartSizeMax { get; set; }
		public bool IsHttpVault { get; set; }
		public string HttpInterfaceType { get; set; }
	}
}
