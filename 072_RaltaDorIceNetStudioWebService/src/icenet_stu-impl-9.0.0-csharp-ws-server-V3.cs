/*
 * Declares the web service's transport types. These are classes made only of public fields, which
 * nest one another by reference, and enums whose members are numbered from zero in declaration
 * order. For the types the Convert class handles, such as RelTypeInfo, ReportParam and
 * VaultProtocolInfo, each record is copied field by field to a core type and back. The enums it
 * handles, such as RepositoryMode and SyncMode, are mapped member by member by name through a
 * switch that throws ArgumentException on any unlisted value. None of the classes has a
 * constructor, so a new instance starts with null strings, arrays and nested records, false flags
 * and zero numbers.
 */
namespace RaltaDor.IceNet.Studio.Web.Service
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    /// <remarks/>
    public class AnnotationInfo {
        /// <summary>
        /// Besides its own id and name, the record repeats the id, name and display name of its
        /// object type and of its package. Target holds the annotated item as a nested
        /// AnnotationTargetInfo, null until set.
        /// </summary>
        public string Id;
        public string Name;
        public string Description;
        public string ObjTypeId;
        public string ObjTypeName;
        public string ObjTypeDisplayName;
        public AnnotationTargetInfo Target;
        public string PackageId;
        public string PackageName;
        public string PackageDisplayName;
    }
    
    /// <remarks/>
    public class AnnotationSearchOptions {
        /// <summary>
        /// Each of the four Filter flags has a matching value field below: AnnotationTypeId,
        /// ContainerPackageId, the TargetTypes array and TargetItemPackage. All four flags start
        /// false on a new instance.
        /// </summary>
        public bool FilterByAnnotationType;
        public bool FilterByContainerPackage;
        public bool FilterByAnnotationTargetType;
        public bool FilterByTargetItemPackage;
        public string AnnotationTypeId;
        public string ContainerPackageId;
        public AnnotationTargetType[] TargetTypes;
        public string TargetItemPackage;
    }
    
    /// <remarks/>
    public class AnnotationTargetInfo {
        /// <summary>
        /// Package is member 0, so a target whose TargetType was never set reads as a package
        /// target.
        /// </summary>
        public AnnotationTargetType TargetType;
        public string Id;
        public string Name;
    }
    
    /// <remarks/>
    public class AttrDefInfo {
        /// <summary>
        /// Has the same fields as RelAttrDefInfo, except that it holds ObjTypeId where that one
        /// holds RelTypeId. The AttrType fields repeat the attribute type's name, display name,
        /// Uom, RangeSpec and value type beside its id.
        /// </summary>
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public AttrStorageType StorageType;
        public string ObjTypeId;
        public string AttrTypeId;
        public string AttrTypeName;
        public string AttrTypeDisplayName;
        public string AttrTypeUom;
        public string AttrTypeRangeSpec;
        public AttrValueType AttrTypeValueType;
    }
    
    /// <remarks/>
    public class AttrTypeInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public string PackageId;
        /// <summary>
        /// AttrValueType numbers its members from String = 0 to DateTime = 5, so an unset ValueType
        /// reads as String.
        /// </summary>
        public AttrValueType ValueType;
        public string Uom;
        public string RangeSpec;
    }
    
    /// <remarks/>
    public class AttrValueInfo {
        public string AttrDefId;
        public string AttrTypeId;
        public AttrValueType AttrValueType;
        /// <summary>
        /// A bool cannot be null, so this flag starts false on a new instance whatever Value holds.
        /// </summary>
        public bool IsValueAssigned;
        public string Value;
    }
    
    /// <remarks/>
    public class AuthAssignmentInfo {
        public string PartyId;
        public string PartyName;
        /// <summary>
        /// PartyType numbers User = 0, Group = 1 and Role = 2, so an unset PartyType reads as User.
        /// Authorization is a plain int, here as in AuthLevelInfo, and this type keeps it to no
        /// range.
        /// </summary>
        public PartyType PartyType;
        public int Authorization;
    }
    
    /// <remarks/>
    public class AuthLevelInfo {
        public string Name;
        public int Authorization;
    }
    
    /// <remarks/>
    public class ContentVersionInfo {
        /// <summary>
        /// Version and Size are 64-bit. The created and changed times are strings, unlike the
        /// DateTime fields of PartyInfo and FileContentFilterInfo.
        /// </summary>
        public long Version;
        public string Description;
        public string FileName;
        public string VaultName;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
        public string Uuid;
        public long Size;
        public string Hash;
    }
    
    /// <remarks/>
    public class KeyValuePair_String_String {
        /// <summary>
        /// A plain pair of strings, shaped like ReportParam and VaultParameter.
        /// </summary>
        public string Key;
        public string Value;
    }
    
    /// <remarks/>
    public class DocumentationInfo {
        public string Id;
        public string Name;
        public string Description;
        public string FolderId;
        public string FolderName;
    }
    
    /// <remarks/>
    public class FileContentFilterInfo {
        /// <summary>
        /// Each Filter flag pairs with the value field after it, except FilterUnreferenced, which
        /// has no value. The last flag is named FilterUuidUuidStartsWith and pairs with
        /// UuidStartsWith. OlderThan and NewerThan are DateTime and hold DateTime.MinValue when
        /// unset.
        /// </summary>
        public bool FilterOlderThan;
        public System.DateTime OlderThan;
        public bool FilterNewerThan;
        public System.DateTime NewerThan;
        public bool FilterHashEquals;
        public string HashEquals;
        public bool FilterHashStartsWith;
        public string HashStartsWith;
        public bool FilterUnreferenced;
        public bool FilterUuidGreaterThan;
        public string UuidGreaterThan;
        public bool FilterUuidUuidStartsWith;
        public string UuidStartsWith;
    }
    
    /// <remarks/>
    public class FileContentInfo {
        public string Uuid;
        public string VaultName;
        public long Size;
        public string Hash;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }
    
    /// <remarks/>
    public class FileContentUsageInfo {
        /// <summary>
        /// Pairs a file's ObjectInfoEx with one ContentVersionInfo. Both references start null.
        /// </summary>
        public ObjectInfoEx File;
        public ContentVersionInfo Version;
    }
    
    /// <remarks/>
    public class FolderInfoEx {
        public string Id;
        public string Name;
        public string Description;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }
    
    /// <remarks/>
    public class ModelUpdateReportLineInfo {
        public int Level;
        public bool IsHighlighted;
        public string Text;
    }
    
    /// <remarks/>
    public class NumberRangeInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        /// <summary>
        /// Both bounds are 64-bit, and nothing in this type requires MinValue to be at most
        /// MaxValue.
        /// </summary>
        public long MinValue;
        public long MaxValue;
    }
    
    /// <remarks/>
    public class ObjectDetail {
        /// <summary>
        /// Combines an object's ObjectInfoEx with the AttrValueInfo array of its attribute values.
        /// </summary>
        public ObjectInfoEx ObjInfo;
        public AttrValueInfo[] AttrValues;
    }
    
    /// <remarks/>
    public class ObjectInfoEx {
        public string Id;
        public string Name;
        public string Description;
        public string ObjTypeId;
        public string ObjTypeName;
        public string ObjTypeDisplayName;
        public string FolderId;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
        public string LockedBy;
        public string LockedOn;
        /// <summary>
        /// IsFile is the only field of ObjectInfoEx that is not a string, and it starts false.
        /// </summary>
        public bool IsFile;
    }
    
    /// <remarks/>
    public class ObjTypeDetails {
        public ObjTypeInfo ObjTypeInfo;
        public ObjTypeInfo[] SuperTypes;
        public AttrDefInfo[] AttrDefsInfo;
    }
    
    /// <remarks/>
    public class ObjTypeInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public bool IsAbstract;
        public bool IsBulk;
        public string PackageId;
    }
    
    /// <remarks/>
    public class PackageInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public string Version;
    }
    
    /// <remarks/>
    public class PartyInfo {
        public string Id;
        public string Name;
        public PartyType PartyType;
        public bool IsInactive;
        public string Description;
        public string ExternalId;
        /// <summary>
        /// LastActiveOn is a DateTime, not a string like the created and changed times beside it,
        /// and it is DateTime.MinValue on a new instance.
        /// </summary>
        public System.DateTime LastActiveOn;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }
    
    /// <remarks/>
    public class PolicyClassInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }
    
    /// <remarks/>
    public class PolicyInfo {
        public string Id;
        public string Name;
        public string Description;
        /// <summary>
        /// PolicyClass nests a whole PolicyClassInfo rather than an id.
        /// </summary>
        public PolicyClassInfo PolicyClass;
    }
    
    /// <remarks/>
    public class ProfileInfo {
        public string Id;
        public string Name;
        public string Description;
    }
    
    /// <remarks/>
    public class QualificationAssignmentInfo {
        public PartyType PartyType;
        public string PartyId;
        public string PartyName;
        public string QualificationId;
        public string QualificationName;
        public string QualificationDisplayName;
    }
    
    /// <remarks/>
    public class QualificationInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }
    
    /// <remarks/>
    public class QueryAttrValueInfo {
        public string AttrDefDeclTypeName;
        public string AttrDefName;
        /// <summary>
        /// QueryType defaults to None, value 0. AttrValues is a string array, so one query can
        /// carry several values.
        /// </summary>
        public AttrQueryType QueryType;
        public string[] AttrValues;
    }
    
    /// <remarks/>
    public class QueryInfo {
        public string ObjTypeName;
        /// <summary>
        /// The object's name and description are queried with the same QueryAttrValueInfo shape as
        /// the attribute queries in AttrQueries.
        /// </summary>
        public QueryAttrValueInfo ObjName;
        public QueryAttrValueInfo ObjDescription;
        public QueryAttrValueInfo[] AttrQueries;
    }
    
    /// <remarks/>
    public class RelationshipInfo {
        public string Id;
        public string Description;
        public string RelTypeId;
        public string RelTypeName;
        public string RelTypeDisplayName;
        /// <summary>
        /// ObjFrom and ObjTo hold the two ends as whole ObjectInfoEx records.
        /// </summary>
        public ObjectInfoEx ObjFrom;
        public ObjectInfoEx ObjTo;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }
    
    /// <remarks/>
    public class RelAttrDefInfo {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public AttrStorageType StorageType;
        public string RelTypeId;
        public string AttrTypeId;
        public string AttrTypeName;
        public string AttrTypeDisplayName;
        public string AttrTypeUom;
        public string AttrTypeRangeSpec;
        public AttrValueType AttrTypeValueType;
    }
    
    /// <remarks/>
    public class RelTypeDetails {
        public RelTypeInfo RelTypeInfo;
        public RelAttrDefInfo[] RelAttrDefsInfo;
    }
    
    /// <remarks/>
    public class RelTypeInfo {
        /// <summary>
        /// ToCore_RelTypeInfo and ToWS_RelTypeInfo set all thirteen fields of this record. A field
        /// added here crosses at its default until both of them set it.
        /// </summary>
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public string PackageId;
        public string RoleDescrFrom;
        public string RoleDescrTo;
        public Cardinality CardinalityFrom;
        public Cardinality CardinalityTo;
        public bool IsOrderedFrom;
        public bool IsOrderedTo;
        public ObjTypeInfo[] ObjTypesFrom;
        public ObjTypeInfo[] ObjTypesTo;
    }
    
    /// <remarks/>
    public class ReportParam {
        /// <summary>
        /// Both directions copy Name and Value with no other step.
        /// </summary>
        public string Name;
        public string Value;
    }
    
    /// <remarks/>
    public class TableAttrValueRowInfo {
        public AttrValueInfo[] AttrValues;
    }
    
    /// <remarks/>
    public class VaultProtocolInfo {
        /// <summary>
        /// Both converter directions copy all four fields, and nothing here keeps PartSizeMin at
        /// most PartSizeMax.
        /// </summary>
        public long PartSizeMin;
        public long PartSizeMax;
        public bool IsHttpVault;
        public string HttpInterfaceType;
    }
    
    /// <remarks/>
    public enum AnnotationTargetType {
        /// <summary>
        /// Has the same six member names, in the same order, as DocumentableItemType, so each
        /// member has the same number, 0 to 5, in both. The two are still distinct types and need a
        /// cast to exchange values.
        /// </summary>
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef,
    }
    
    /// <remarks/>
    public enum AttrQueryType {
        /// <summary>
        /// Members run from None = 0 to GreaterEqual = 7.
        /// </summary>
        None,
        Equal,
        Like,
        Between,
        Less,
        LessEqual,
        Greater,
        GreaterEqual,
    }
    
    /// <remarks/>
    public enum AttrStorageType {
        /// <summary>
        /// Standard = 0, Bulk = 1, Table = 2, so an unset StorageType reads as Standard.
        /// </summary>
        Standard,
        Bulk,
        Table,
    }
    
    /// <remarks/>
    public enum AttrValueType {
        String,
        Enum,
        Bool,
        Integer,
        Real,
        DateTime,
    }
    
    /// <remarks/>
    public enum AuthorizedItemType {
        Object,
        Folder,
        Package,
        Party,
        Policy,
        Profile,
    }
    
    /// <remarks/>
    public enum Cardinality {
        /// <summary>
        /// Aggregation is 0, so a RelTypeInfo whose CardinalityFrom or CardinalityTo was never set
        /// reads as Aggregation. C1 to C1_n are 1 to 4.
        /// </summary>
        Aggregation,
        C1,
        C0_1,
        C0_n,
        C1_n,
    }
    
    /// <remarks/>
    public enum Direction {
        /// <summary>
        /// Direction and RelDirection each have two members, numbered 0 and 1, under different
        /// names.
        /// </summary>
        From,
        To,
    }
    
    /// <remarks/>
    public enum DocumentableItemType {
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef,
    }
    
    /// <remarks/>
    public enum DocumentionFormat {
        Html,
        XslFo,
    }
    
    /// <remarks/>
    public enum PartyRole {
        /// <summary>
        /// PartyRole has six members and is a separate type from PartyType, whose three members
        /// share none of its names.
        /// </summary>
        All,
        Users,
        Roles,
        Groups,
        Super,
        Sub,
    }
    
    /// <remarks/>
    public enum PartyType {
        User,
        Group,
        Role,
    }
    
    /// <remarks/>
    public enum RelDirection {
        Forward,
        Reverse,
    }
    
    /// <remarks/>
    public enum RepositoryMode {
        /// <summary>
        /// ToCore_RepositoryMode maps Design and Runtime by name to the Db enum. Inserting a member
        /// before Runtime moves Runtime from 1 to 2, and the new member throws in the converter
        /// until a case is added for it.
        /// </summary>
        Design,
        Runtime,
    }
    
    /// <remarks/>
    public enum SyncMode {
        /// <summary>
        /// AddNothing = 0 to Complex = 3. Reordering changes the numbers but not the converters,
        /// which match by name.
        /// </summary>
        AddNothing,
        Complete,
        AddToComplete,
        Complex,
    }
}
