/*
 * Declares the plain data shapes, enums and event delegates that the studio service exchanges. The
 * structs hold public fields and carry dates as strings. Several enums give extra names to
 * existing members. An alias shares its member's number, so it is equal to that member and cannot
 * be told apart from it at run time.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy;

/// <summary>
/// Of the types declared here, only FolderInfo is marked serializable.
/// </summary>
[System.Serializable]
public struct FolderInfo
{
    public string Id;
    public string Name;
    public string Description;
    public string CreatedBy;
    public string CreatedOn;
    public string ChangedBy;
    public string ChangedOn;
}

public enum AuthItemType
{
    Folder,
    Package,
    Party,
    SystemItem,
    Object,
    Qualification,
    Policy
}

public struct AuthLevelInfo
{
    public string Name;
    public int Authorization;
}

/// <summary>
/// The members are numbered Standard 0, Bulk 1 and Table 2. A switch cannot have both case Default
/// and case Standard, because the two labels are the same constant.
/// </summary>
public enum AttrStorageType
{
    Standard,
    Bulk,
    Table,
    // spellings of the Studio controls (037)
    Default = Standard,
    Singular = Standard,
    asObject = Standard,
    LOCAL = Standard,
    asReference = Table,
    asStream = Bulk
}

/// <summary>
/// Because the members are numbered from zero, default(AttrDefInfo).AttrTypeValueType is String and
/// its StorageType is Standard.
/// </summary>
public enum AttrValueType
{
    String,
    Enum,
    Bool,
    Integer,
    Real,
    DateTime,
    // spellings of the Studio controls (037)
    TEXT = String,
    ENUM = Enum,
    BOOL = Bool,
    INT = Integer,
    REAL = Real,
    DATETIME = DateTime
}

/// <summary>
/// The struct copies the attribute type's fields, from AttrTypeName to AttrTypeValueType, next to
/// the definition, so one record describes both.
/// </summary>
public struct AttrDefInfo
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    public AttrStorageType StorageType;
    public string ObjTypeId;
    public string AttrTypeName;
    public string AttrTypeDisplayName;
    public string AttrTypeId;
    public string AttrTypeUom;
    public string AttrTypeRangeSpec;
    public AttrValueType AttrTypeValueType;
}

/// <summary>
/// IsValueAssigned records separately whether a value exists, since Value is only text whatever
/// ValueType says.
/// </summary>
public struct AttrValueInfo
{
    public string AttrDefId;
    public string AttrTypeId;
    public AttrValueType ValueType;
    public bool IsValueAssigned;
    public string Value;
}

public struct AttrTypeInfo
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    public AttrValueType ValueType;
    public string Uom;
    public string RangeSpec;
}

/// <summary>
/// None is 0, so an uninitialized query type means no condition.
/// </summary>
public enum AttrQueryType
{
    None,
    Equal,
    Like,
    Approx,
    Between,
    Less,
    LessEqual,
    Greater,
    GreaterEqual,
    // spellings of the Studio controls (037)
    EQUAL = Equal,
    LIKE = Like,
    Pattern = Like,
    APPROX = Approx,
    Approximately = Approx,
    BETWEEN = Between,
    LESS = Less,
    LESS_EQUAL = LessEqual,
    GREATER = Greater,
    GREATER_EQUAL = GreaterEqual
}

/// <summary>
/// The members are numbered C0_n 0, C1_n 1, C0_1 2, C1 3 and Aggregation 4. For example,
/// Cardinality.Many equals Cardinality.C0_n because both are 0.
/// </summary>
public enum Cardinality {
    C0_n,
    C1_n,
    C0_1,
    C1,
    Aggregation,
    // spellings of the Studio controls (037); the enum is mapped by member, never by name
    cardinalityZeroToN = C0_n,
    ZeroToMany = C0_n,
    Many = C0_n,
    _0N = C0_n,
    cardinalityOneToN = C1_n,
    OneToMany = C1_n,
    OneOrMany = C1_n,
    CollectionMandatory = C1_n,
    _1N = C1_n,
    cardinalityOneToZeroOpt = C0_1,
    ZeroToOne = C0_1,
    _N0 = C0_1,
    cardinalityOneToOne = C1,
    One = C1,
    _11 = C1,
    cardinalityAggregation = Aggregation,
    N1 = Aggregation,
    _N1 = Aggregation
}

public enum DocumentableItemType
{
    Package,
    AttrType,
    ObjType,
    RelType,
    ObjAttrDef,
    RelAttrDef
}

public struct DocumentationInfo
{
    public string Id;
    public string Name;
    public string Description;
    public string FolderId;
    public string FolderName;
}

/// <summary>
/// The members are numbered From 0 and To 1. Every alias collapses to one of these two values.
/// </summary>
public enum Direction
{
    From,
    To,
    // spellings of the Studio controls (037): From is the origin end of a link, To its destination end
    from = From,
    Source = From,
    Outgoing = From,
    Org = From,
    Org2Dst = From,
    to = To,
    Target = To,
    Incoming = To,
    Dst = To,
    Dst2Org = To
}

/// <summary>
/// Version and Size are long, while the timestamps stay strings as in FolderInfo.
/// </summary>
public struct ContentVersionInfo
{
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

/// <summary>
/// Authorization is a plain int here, as in AuthLevelInfo, with no range enforced by the type.
/// </summary>
public struct AuthRecord
{
    public string PartyId;
    public string PartyName;
    public PartyType PartyType;
    public int Authorization;
}

/// <summary>
/// CreateEventHandler passes its payload as a bare string rather than an EventArgs subclass.
/// </summary>
public delegate void CreateEventHandler(object sender, string e);

public delegate void CurrentFolderChangedEventHandler(object sender, System.EventArgs e);

public delegate void ContentTransferEventHandler(object sender, ContentTransferEventArgs e);
