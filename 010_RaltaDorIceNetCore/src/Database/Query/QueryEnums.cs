namespace RaltaDor.IceNet.Core.Database.Query;

public enum FindFieldType
{
    AttrValue,
    EffectiveObjectQualifiedPartyId,
    TypeName,
    TypeDisplayName,
    CreatedBy,
    ModifiedBy,
    FileVersion,
    FileSize,
    TypeId,
    CreatedOn,
    ModifiedOn,
    LockedOn,
    ObjectQualifiedPartyId,
    Id,
    FolderName,
    Object,
    Description,
    FolderParentId,
    FileName,
    FileContentId,
    FileVaultId,
    FileUuid,
    FileHash,
    LockedBy,
    AliasId,
    FolderId,
    UserObjectRecord,
    Name,
    OObjectName,
    AttributeValue,
    Attr,
    PositionFrom,
    PositionTo,
    RelorgAttr,
    RelorgId,
    Dbase,
    RelorgIdDate,
    RelorgIdVersion,
    HasOwnedDatabase,
    HasDatabase,
    UseroId,
    OObjectDescription,
    UserObject,
    UserOwnedObjectOId,
    OwnedObjectOId,
    AllForeignObjectsConst,
    AllPersonalObjectsConst,
    AllForeignReachablesAttr,
    OObjectChangedBy,
    OObjectCreatedBy,
    OObjectLockedBy,
    OOid,
    UserfRid,
    ORid,
    UserOwnedObjectORid,
    OCreatedOn,
    OChangedOn,
    OLockedOn,
    UseroAttr,
    IndexJoinOwner,
    IObject = Object,
    IAttribute = AttrValue,
    Key = AliasId
}

public enum JoinFieldType
{
    Attribute,
    ObjTypeName,
    ObjTypeDisplayName,
    CreatedByLogin,
    ModifiedByLogin,
    TypeId,
    Object,
    Id,
    Description,
    CreatedOn,
    ModifiedOn,
    FolderName,
    FolderParentId,
    LockedByLogin,
    LockedOn,
    ContentVersion,
    ContentFilename,
    ContentId,
    ContentVaultId,
    ContentUuid,
    ContentSize,
    ContentChecksum,
    Alias,
    Name,
    FolderId,
    Position,
    PositionAlt,
    AttributeSetInstanceElementValue,
    PropertyId,
    ObjectName,
    ObjectTypeId,
    ObjectFolderId,
    AttrValueObjectId,
    RelatedObjectFolderId,
    RelatedObjectTypeId,
    ObjectId,
    ObjectDescription,
    ObjectCreatedBy,
    ObjectChangedBy,
    RelatedFileReference,
    RelatedObjectId,
    RelatedObjectName,
    RelatedObjectCreatedBy,
    ObjectRevisionFile,
    AttrValueObjectName,
    ObjectLockedBy,
    ObjectFileSize,
    RelatedObjectFileSize,
    ObjectRevision,
    RelatedObjectRevision,
    ObjectCreatedOn,
    ObjectChangedOn,
    RelatedObjectCreatedOn,
    AttrValue,
    ObjectIds,
    Column = Id,
    Attr3 = Attribute
}

public enum FindConstraintType
{
    Between,
    Equal,
    NotEqual,
    Symbol,
    Less,
    Greater,
    IsIncludedInSet,
    IsExcludedFromSet,
    TypeOf,
    Like,
    In,
    LessOrEqual,
    GreaterOrEqual,
    InSet,
    InSubquery = IsIncludedInSet,
    NotInSubquery = IsExcludedFromSet,
    Value = Equal
}

public enum JoinConstraintType
{
    Equal,
    Symbol,
    Range,
    NotEqual,
    IsIncludedInSet,
    IsExcludedFromSet,
    TypeOf,
    LessThan,
    GreaterThan,
    ValueIsEqualToOneOf,
    ValueIsBetween,
    LessThanOrEqual,
    GreaterThanOrEqual,
    InSet,
    NotSame,
    ValueIsLike,
    IsSubqueryResult = IsIncludedInSet,
    IsSubqueryResultNeg = IsExcludedFromSet
}

public enum ExpandConstraintType
{
    IsIncludedInSet,
    IsExcludedFromSet
}

public enum FindRange
{
    FolderTree,
    Folder,
    ChildFolders,
    ObjectOnly,
    FolderContent,
    SpecifiedFolderOnly = Folder,
    FindInFolder = Folder,
    SpecifiedFolderWithChildren = FolderTree,
    SubHierarchy = FolderTree,
    Direct = Folder,
    All = ObjectOnly,
    AllObjectsInModel = ObjectOnly,
    RepositoryRootFolder = ObjectOnly
}

public enum FindItemType
{
    Object,
    Relationship,
    ObjType = Object
}

public enum JoinItemType
{
    Object,
    Relationship,
    ObjType = Object,
    RelType = Relationship,
    ObjectID = Object
}

public enum ExpandItemType
{
    Object,
    Relationship,
    Link,
    ObjectID = Object
}

public enum ExpandFieldType
{
    Id,
    Name,
    Description,
    Attribute,
    Column = Id,
    Attr3 = Attribute
}

public enum JoinAnchorType
{
    Any,
    OneObject,
    All,
    Set,
    SingleObjectInObjectSet = OneObject,
    ObjectSet = Set,
    Template = OneObject
}

public enum ExpandAnchorType
{
    Any,
    All,
    Object = Any,
    SingleObjectInObjectSet = Any,
    AnchorIsFrom = Any,
    ObjectSet = All
}

public enum Aggregation
{
    None,
    Count,
    Sum,
    Min,
    Max,
    Avg,
    Undefined = None
}
