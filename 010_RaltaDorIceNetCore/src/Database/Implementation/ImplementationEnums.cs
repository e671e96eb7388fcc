namespace RaltaDor.IceNet.Core.Database.Implementation;

public enum ParameterType
{
    Int,
    Long,
    Double,
    String,
    NString,
    Timestamp,
    Blob,
    Integer = Int,
    NumberInt32 = Int,
    DbInt = Int,
    NUMBER = Int,
    DbBigInt = Long,
    Real = Double,
    DbDouble = Double,
    DateTime = Timestamp,
    DATETIME = Timestamp,
    DbDateTime = Timestamp,
    DBBlob = Blob,
    VARCHAR = String,
    DbGeneralString = String,
    NVARCHAR = NString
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
    Sub
}

public enum ObjTypeRole
{
    All,
    Base,
    Derived,
    Descendants,
    DescendantsAndSelf
}
