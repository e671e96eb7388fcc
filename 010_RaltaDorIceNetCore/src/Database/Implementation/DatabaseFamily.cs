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
    MySql = 4,
    // spellings of the SQL Server driver (049)
    Data = SqlServer,
    MSSQL = SqlServer,
    MsSql = SqlServer,
    MicrosoftSqlServer = SqlServer,
    SQLServer = SqlServer,
    MSSql = SqlServer,
    MicrosoftSQL = SqlServer,
    DBMSSqlServer = SqlServer,
    ORACLE = Oracle,
    OraclePlSql = Oracle,
    DBMSOracle = Oracle,
    PostgreSQL = Postgres,
    PostgreSql = Postgres,
    POSTGRES = Postgres,
    POSTGRESQL = Postgres,
    DBMSPostgre = Postgres,
    Sqlite = SqLite,
    Sql = SqlServer
}
