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
    Char,
    // spellings of the SQL Server driver (049)
    BigInt = Long,
    VarBinary = Blob,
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
    NVARCHAR = NString,
    Int32 = Int,
    PAR_IN = Int,
    Number = Int,
    DBNUMBER = Int,
    Int64 = Long,
    UnicodeString = NString,
    // spellings of the Oracle driver (047)
    CString = Char,
    VarChar = String,
    NVarChar = NString,
    LongInt = Long,
    Float = Double,
    // spellings of the web base (075)
    AnsiString = String,
    WideString = NString,
    AnsiStringFixedLength = Char,
    Ansi6StringFixedLength = Char,
    WideVarChar = NString,
    Signed = Int,
    Binary = Blob,
    // spellings of the BatchHub engine (060)
    IdChar = Int,
    AsciiString = String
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
    // spellings of the SQL Server driver (049)
    AllParties = All,
    SuperParties = Super,
    SubParties = Sub,
    Any = All,
    IsMemberIn = Super,
    TeamMember = Super,
    // spellings of the Oracle driver (047)
    Users = User,
    Teams = Team,
    Groups = Group,
    Roles = Role,
    Superiors = Super,
    Subordinates = Sub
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
    Supertype = Super,
    Supertypes = Super,
    Subtype = Sub,
    Subtypes = Sub,
    StructuralBase = Base
}
