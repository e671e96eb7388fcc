/*
 * Names database engines with fixed numbers; an unset value defaults to SqlServer, which is 0.
 */
namespace RaltaDor.IceNet.Core.Database.Implementation;

public enum DatabaseFamily
{
    SqlServer = 0,
    Oracle = 1,
    Postgres = 2,
    SqLite = 3,
    MySql = 4,
}
