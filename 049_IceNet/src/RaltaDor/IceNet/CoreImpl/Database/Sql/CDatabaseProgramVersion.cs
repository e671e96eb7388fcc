namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    /// <summary>
    /// Database schema version of this driver: the DBSCHEMA row of t_version that the setup writes and
    /// checks (SqlDatabaseSetup.GetDatabaseStatus), the same as the driver's DATABASE_VERSION.
    /// </summary>
    internal static class CDatabaseProgramVersion
    {
        internal const string databaseVersion = "8.2.0.0";
    }
}
