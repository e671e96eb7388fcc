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
    Text = String
}

public enum AttrStorageType
{
    Standard = 0,
    Bulk = 1,
    Table = 2,
    Normal = Standard,
    Default = Standard,
    StorageBulk = Bulk,
    TableEntry = Table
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
    Backward = Reverse
}

public enum Direction
{
    From = 0,
    To = 1,
    Source = From,
    Target = To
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
    OneOrMany = C1_n
}
