namespace RaltaDor.IceNet.Database.Sql.Setup
{
    /// <summary>
    /// Mode of the database setup.
    /// </summary>
    /// <version>8.5.0</version>
    public enum SqlDatabaseSetupMode : int
    {
        /// <summary>
        /// Any value other than these two is rejected with a CoreException when a SqlDatabaseSetup
        /// is built.
        /// </summary>
        ManagedDatabase = 0,
        SchemaOnly = 1,
        // iceinstcmd's (028) spellings: a setup from options creates the managed database.
        Install = ManagedDatabase,
        Create = ManagedDatabase,
        // The GUI installer's (027) spelling: its setup from options creates the database with its schema.
        DatabaseSchema = ManagedDatabase,
        // icedw's (025) spelling: a setup of the warehouse database, without a source repository.
        NoSource = ManagedDatabase,
    }
}
