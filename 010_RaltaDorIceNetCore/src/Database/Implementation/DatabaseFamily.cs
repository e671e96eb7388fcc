namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// Values are explicit so the stored numbers stay stable.
/// </summary>
public enum DatabaseFamily
{
    SqlServer = 0,
    Oracle = 1,
    Postgres = 2,
    SqLite = 3,
    MSSQL = SqlServer,
    MsSql = SqlServer,
    MicrosoftSqlServer = SqlServer,
    DBMSSqlServer = SqlServer,
    ORACLE = Oracle,
    OraclePlSql = Oracle,
    DBMSOracle = Oracle,
    PostgreSQL = Postgres,
    PostgreSql = Postgres,
    POSTGRES = Postgres,
    DBMSPostgre = Postgres,
    Sqlite = SqLite,
    // spellings of the web base (075)
    SQLServer = SqlServer,
    MicrosoftSQL = SqlServer
}
