namespace RaltaDor.IceNet.Tools.Installer
{
	/// <summary>
	/// Settings for a new SQL Server database, edited in the DatabaseCreateDialog and handed to the
	/// InitialSettings of the database setup when the installer creates the database. Sizes are in
	/// megabytes; with UseDefaultSettings the server's defaults are used and the other values are
	/// ignored (except SnapshotIsolation).
	/// </summary>
	public class DatabaseSetupSettings
	{
		public bool UseDefaultSettings = true;
		public string DatabaseDirectory = "";
		public int InitialDatabaseSize = 0;
		public int DatabaseGrowthSize = 0;
		public string LogFileDirectory = "";
		public int InitialLogSize = 0;
		public int LogGrowthSize = 0;
		public bool SnapshotIsolation = false;
	}
}
