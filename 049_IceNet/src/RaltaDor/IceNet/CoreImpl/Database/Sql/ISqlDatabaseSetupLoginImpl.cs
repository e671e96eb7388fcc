namespace RaltaDor.IceNet.CoreImpl.Database.Sql.Setup
{
    /// <summary>
    /// The setup login behind the facade's SqlDatabaseSetupLogin (058), which reads and writes these
    /// properties straight through.
    /// </summary>
    public interface ISqlDatabaseSetupLoginImpl
    {
        bool UseTrustedConnection { get; set; }
        string Name { get; set; }
        string Password { get; set; }
    }
}
