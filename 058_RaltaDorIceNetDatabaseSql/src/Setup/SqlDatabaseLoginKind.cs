namespace RaltaDor.IceNet.Database.Sql.Setup
{
    /// <summary>
    /// Kind of a database login.
    /// </summary>
    /// <version>8.5.0</version>
    public enum SqlDatabaseLoginKind : int
    {
        /// <summary>
        /// These values are mapped by name, not by number, onto the inner login kind in
        /// SqlDatabaseSetup.CreateDatabase.
        /// </summary>
        WindowsLogin = 0,
        SqlLogin = 1,
        // Spellings of the installation library (003) and iceinstcmd (028).
        WindowsIntegratedSecurity = WindowsLogin,
        WinUser = WindowsLogin,
        // Spellings of the GUI installer (027).
        Windows = WindowsLogin,
        SqlServer = SqlLogin,
        // icedw's (025) spellings: a Windows account (an Access entry without password) or a SQL login.
        Basic = WindowsLogin,
        Sql = SqlLogin,
    }
}
