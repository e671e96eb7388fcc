namespace RaltaDor.IceNet.Core.Database.SqlBridge;

/// <summary>
/// Members carry implicit values from 0 upward, so inserting or reordering one changes every later
/// member's number and anything cast from it.
/// </summary>
public enum SqlBridgeFindFieldType
{
    AttrDef,
    ObjID,
    ObjAttr,
    ObjName,
    ObjDescription,
    ObjectIds,
    BasicString,
    BasicObj,
    Regular,
    ObjectId,
    NormalAttrib,
    Expression
}

public enum FieldType
{
    ObjectId,
    ObjectName,
    NativeAttribute
}

public enum SqlBridgeFindConstraintType
{
    Equal,
    NotEqual,
    IsLessThan,
    IsGreaterThan,
    IsBetween,
    Like,
    IsLessThanOrEqual,
    IsGreaterThanOrEqual,
    SubTypeOf
}

public enum ObjectStorageType
{
    Standard,
    Table,
    SQLDatabase,
    Volatile,
    LowMemory,
}

public enum RelationshipStorageType
{
    Info,
    ExplicitTable,
    ImplicitProperty,
    Native,
    NativeHistorizable,
    External,
}
