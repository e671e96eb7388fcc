/*
 * Holds one database login as four settable values: kind, account name, password and database user
 * name. The copy and name-only constructors both pass their values through the four-argument
 * constructor.
 */
using RaltaDor.IceNet.Database.Sql.Setup;

namespace RaltaDor.IceNet.Tools.Installer
{
	public sealed class DatabaseAccess
	{
		public DatabaseAccess(DatabaseAccess pAccess) : this(pAccess.LoginKind, pAccess.Name, pAccess.Password, pAccess.DatabaseUserName) { ;}
		/// <summary>
		/// A bare name gives a Windows login whose password and database user name are empty
		/// strings, not null.
		/// </summary>
		public DatabaseAccess(string name) : this(SqlDatabaseLoginKind.Windows, name, "", "") { ;}
		public DatabaseAccess(SqlDatabaseLoginKind loginKind, string name, string password, string databaseUserName)
		{
			this.LoginKind = loginKind;
			this.Name = name;
			this.Password = password;
			this.DatabaseUserName = databaseUserName;
		}

		public SqlDatabaseLoginKind LoginKind
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public string Password
		{
			get;
			set;
		}

		public string DatabaseUserName
		{
			get;
			set;
		}
	}
}
