namespace RaltaDor.IceNet.Core.Model;

public enum AttrValueType
{
    String = 0,
    Enum = 1,
    Bool = 2,
    Integer = 3,
    Real = 4,
    DateTime = 5,
    Boolean = Bool,
    Int = Integer,
    Int64 = Integer,
    Long = Integer,
    Double = Real,
    Float = Real,
    Date = DateTime,
    Datetime = DateTime,
    Enumeration = Enum,
    Text = String,
    AttrTypeString = String,
    AttrTypeBool = Bool,
    AttrTypeInt = Integer,
    AttrTypeFloat = Real,
    AttrTypeDate = DateTime,
    AttrValueTypeEnumeration = Enum,
    AttrValueType_ENUM = Enum,
    STRING = String,
    BOOL = Bool,
    INT = Integer,
    Integer32 = Integer,
    DOUBLE = Real,
    Dbl = Real,
    DATETIME = DateTime,
    Timestamp = DateTime,
    ltString = String,
    ltBoolean = Bool,
    ltInteger = Integer,
    ltFloat = Real,
    ltDateTime = DateTime,
    CString = String,
    CBoolean = Bool,
    CLong = Integer,
    CDouble = Real,
    CDateTime = DateTime,
    IceString = String,
    IceInt = Integer,
    IceFloat = Real,
    IceDateTime = DateTime,
    ttString = String
}

public enum AttrStorageType
{
    Standard = 0,
    Bulk = 1,
    Table = 2,
    Normal = Standard,
    Default = Standard,
    StorageBulk = Bulk,
    TableEntry = Table,
    AttrStorageTypeInObject = Standard,
    Single = Standard,
    SingleValue = Standard,
    ltBulk = Bulk,
    ltTable = Table
}

public enum RelDirection
{
    Forward = 0,
    Reverse = 1,
    To = Forward,
    Out = Forward,
    Outgoing = Forward,
    Output = Forward,
    Target = Forward,
    From = Reverse,
    In = Reverse,
    Incoming = Reverse,
    Input = Reverse,
    Source = Reverse,
    Backward = Reverse,
    AtoB = Forward,
    leftToRight = Forward,
    RELDIR_OUT = Forward,
    ToTarget = Forward,
    BtoA = Reverse,
    rightToLeft = Reverse,
    RELDIR_IN = Reverse,
    FROM = Reverse
}

public enum Direction
{
    From = 0,
    To = 1,
    Source = From,
    Target = To,
    DirectionFrom = From,
    left = From,
    DirectionTo = To,
    right = To
}

public enum Cardinality
{
    Aggregation = 0,
    C1 = 1,
    C0_1 = 2,
    C0_n = 3,
    C1_n = 4,
    One = C1,
    ZeroOrOne = C0_1,
    ZeroToOne = C0_1,
    ZeroOrN = C0_n,
    ZeroOrMany = C0_n,
    OneOrN = C1_n,
    OneOrMany = C1_n,
    CARD_ONE = C1,
    CARD_ZERO_TO_ONE = C0_1,
    ZeroToMax = C0_n,
    CARD_ONE_TO_MANY = C1_n
}
