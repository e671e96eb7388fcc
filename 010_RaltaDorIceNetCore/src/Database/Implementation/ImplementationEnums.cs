namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// Declared without explicit values, so inserting a member renumbers all that follow.
/// </summary>
public enum ParameterType
{
    Int,
    Long,
    Double,
    String,
    NString,
    Timestamp,
    Blob,
    Char,
}

public enum PartyRole
{
    All,
    User,
    Group,
    Role,
    Team,
    Member,
    Super,
    Sub,
}

public enum ObjTypeRole
{
    All,
    Base,
    Derived,
    Descendants,
    DescendantsAndSelf,
    Super,
    Sub,
    Proper,
}
