using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// Each record type is a struct, so assigning or passing one copies every field and changing a copy
/// leaves the original as it was. One InheritRecord holds one supertype/subtype pair.
/// </summary>
public struct InheritRecord
{
    public string SupertypeId;
    public string SubtypeId;
}

public struct NumberRangeRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    /// <summary>
    /// Both bounds are long, the same type INumberRange hands out its values in.
    /// </summary>
    public long MinValue;
    public long MaxValue;
}

public struct ObjAttrDefRecord
{
    public string Id;
    public string ObjTypeId;
    public string AttrTypeId;
    public string Name;
    public string DisplayName;
    public string Description;
    public AttrStorageType StorageType;
    public bool IsIndexed;
    public AttrTypeRecord AttrType;
    public int Position;
}

public struct ObjTypeRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    public bool IsAbstract;
    public bool IsBulk;
    public string PackageId;
    public bool IsExtended;
}

public struct ObjectRecord
{
    public string ObjId;
    public string TypeId;
    public string FolderId;
    public string Name;
    public string Description;
    public string CreatedBy;
    /// <summary>
    /// Unset DateTime fields hold DateTime.MinValue and unset strings hold null, the struct
    /// defaults.
    /// </summary>
    public DateTime CreatedOn;
    public string ChangedBy;
    public DateTime ChangedOn;
    public string LockedBy;
    public DateTime LockedOn;
}

public struct PackageDependencyRecord
{
    public string DependencySourceId;
    public string DependencyTargetId;
}

public struct PackageRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    public string Version;
}

public struct PartyRecord
{
    public string Id;
    public string Name;
    public PartyType PartyType;
    public string Description;
    public string ExternalId;
    /// <summary>
    /// Hash and salt are kept as a pair; IUser.SetPassword(passwordHash, passwordSalt) takes them
    /// in the same order.
    /// </summary>
    public string PasswordHash;
    public string PasswordSalt;
    public bool IsInactive;
    public DateTime LastActiveOn;
    public string CreatedBy;
    public DateTime CreatedOn;
    public string ChangedBy;
    public DateTime ChangedOn;
}

public struct PolicyClassRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
}

public struct PolicyRecord
{
    public string Id;
    public string Name;
    public string Description;
    public string ClassId;
}

public struct QualificationAssignmentRecord
{
    public AuthorizedItemType ItemType;
    public string ItemId;
    public string PartyId;
    public string PartyName;
    public PartyType PartyType;
    public string QualificationId;
    public string QualificationName;
    public string QualificationDisplayName;
}

public struct QualificationRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
}

public struct RelArcRecord
{
    public string RelId;
    public string RelTypeId;
    public string RelDescription;
    public RelDirection Direction;
    public string CreatedBy;
    public DateTime CreatedOn;
    public string ChangedBy;
    public DateTime ChangedOn;
    /// <summary>
    /// The Obj fields mirror ObjectRecord field for field under an Obj prefix, so a field added to
    /// one usually belongs in the other.
    /// </summary>
    public string ObjId;
    public string ObjTypeId;
    public string ObjName;
    public string ObjDescription;
    public string ObjFolderId;
    public string ObjCreatedBy;
    public DateTime ObjCreatedOn;
    public string ObjChangedBy;
    public DateTime ObjChangedOn;
    public string ObjLockedBy;
    public DateTime ObjLockedOn;
}

public struct RelAttrDefRecord
{
    public string Id;
    public string RelTypeId;
    public string AttrTypeId;
    public string Name;
    public string DisplayName;
    public string Description;
    public AttrStorageType StorageType;
    public bool IsIndexed;
    public AttrTypeRecord AttrType;
    public int Position;
}

public struct RelAttrValueRecord
{
    public string RelId;
    public string AttrDefId;
    public AttrValueType ValueType;
    /// <summary>
    /// AttrValue is an object whose runtime type goes with ValueType; value types arrive boxed.
    /// </summary>
    public object AttrValue;
}

public struct RelRecord
{
    public string RelId;
    public string RelTypeId;
    /// <summary>
    /// From and To name the two ends; RelTypeRecord's CardinalityFrom/To and IsOrderedFrom/To
    /// follow the same naming.
    /// </summary>
    public string ObjIdFrom;
    public string ObjIdTo;
    public string Description;
    public string CreatedBy;
    public DateTime CreatedOn;
    public string ChangedBy;
    public DateTime ChangedOn;
}

public struct RelTypeRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    public string DescriptionFrom;
    public string DescriptionTo;
    public Cardinality CardinalityFrom;
    public Cardinality CardinalityTo;
    public bool IsOrderedFrom;
    public bool IsOrderedTo;
    public string PackageId;
    public bool IsExtended;
}

public struct RoleTypeRecord
{
    /// <summary>
    /// Repeats RelTypeRecord's fields under a RelType prefix, plus Direction.
    /// </summary>
    public string RelTypeId;
    public string RelTypeName;
    public string RelTypeDisplayName;
    public string RelTypeDescription;
    public string RelTypeDescriptionFrom;
    public string RelTypeDescriptionTo;
    public Cardinality RelTypeCardinalityFrom;
    public Cardinality RelTypeCardinalityTo;
    public bool RelTypeIsOrderedFrom;
    public bool RelTypeIsOrderedTo;
    public string RelTypePackageId;
    public bool RelTypeIsExtended;
    public RelDirection Direction;
}

public struct SysAuthItemRecord
{
    public string Id;
    public string Name;
    public string Description;
}

public struct UserCacheRecord
{
    public string UserId;
    public string PartyId;
}

public struct VaultRecord
{
    public string Id;
    public string Name;
    public string DisplayName;
    public string Description;
    public VaultType VaultType;
}
