namespace RaltaDor.IceNet.Client.Studio.WebProxy;

/// <summary>
/// FolderInfo is the only record in this file marked Serializable.
/// </summary>
[System.Serializable]
public struct FolderInfo
{
    public string Id;
    public string Name;
    public string Description;
    public string CreatedBy;
    /// <summary>
    /// Timestamps are kept as strings, and nothing here parses or checks their format.
    /// </summary>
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
    /// <summary>
    /// The level is a plain int, the same type AuthRecord.Authorization uses.
    /// </summary>
    public int Authorization;
}

public enum AttrStorageType
{
    Standard,
    Bulk,
    Table
}

public enum AttrValueType
{
    String,
    Enum,
    Bool,
    Integer,
    Real,
    DateTime
}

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

public struct AttrValueInfo
{
    public string AttrDefId;
    public string AttrTypeId;
    public AttrValueType ValueType;
    /// <summary>
    /// This flag is kept apart from Value, so an unset attribute does not have to be inferred from
    /// the content of Value.
    /// </summary>
    public bool IsValueAssigned;
    /// <summary>
    /// Value is always text, whatever ValueType is. ValueType says how to interpret the text.
    /// </summary>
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
/// None is the first member, so default(AttrQueryType) and an uninitialised field both read as
/// None.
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
    GreaterEqual
}

public enum Cardinality {
    C0_n,
    C1_n,
    C0_1,
    C1,
    Aggregation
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

public enum Direction
{
    From,
    To
}

public struct ContentVersionInfo
{
    /// <summary>
    /// Version and Size are long while the other fields are strings, so they can be compared
    /// numerically without parsing.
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

public struct AuthRecord
{
    public string PartyId;
    public string PartyName;
    public PartyType PartyType;
    public int Authorization;
}

public delegate void CreateEventHandler(object sender, string e);

public delegate void CurrentFolderChangedEventHandler(object sender, System.EventArgs e);

public delegate void ContentTransferEventHandler(object sender, ContentTransferEventArgs e);
