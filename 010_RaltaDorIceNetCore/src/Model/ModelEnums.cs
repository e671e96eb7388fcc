namespace RaltaDor.IceNet.Core.Model;

/// <summary>
/// Binary = 6 has no counterpart in the BatchHub AttrValueType enums, which stop at DateTime = 5.
/// </summary>
public enum AttrValueType
{
    String = 0,
    Enum = 1,
    Bool = 2,
    Integer = 3,
    Real = 4,
    DateTime = 5,
    Binary = 6,
}

public enum AttrStorageType
{
    Standard = 0,
    Bulk = 1,
    Table = 2,
}

/// <summary>
/// RelDirection and Direction both use the numbers 0 and 1.
/// </summary>
public enum RelDirection
{
    Forward = 0,
    Reverse = 1,
}

public enum Direction
{
    From = 0,
    To = 1,
}

public enum Cardinality
{
    Aggregation = 0,
    C1 = 1,
    C0_1 = 2,
    C0_n = 3,
    C1_n = 4,
}
