namespace RaltaDor.IceNet.Core.Database.SqlBridge;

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
    // spelling of the Studio site (073): a type the SQL bridge stores
    SqlBridge = SQLDatabase
}

public enum RelationshipStorageType
{
    Info,
    ExplicitTable,
    ImplicitProperty,
    Native,
    NativeHistorizable,
    External,
    Default = Info,
    // Spelling of 051's relationship attribute manager: a relationship type that the bridge does not store.
    NotInUse = Info
}
