/*
 * Describes a login that is to be given access when a SQL Server database is created. It is either
 * a Windows login, given by name only, or a SQL login with a name and password, and it can carry a
 * database user name. Values are fixed at construction. Two static properties lazily create and
 * cache logins for well-known Windows accounts, whose names come from helper libraries.
 */
using System;

namespace RaltaDor.IceNet.Sdk.Database.Sql
{
	/// <summary>
	/// SqlDatabaseSetup.CreateDatabase maps WindowsLogin to the implementation's Windows login and
	/// any other value to its SQL login.
	/// </summary>
	public enum SqlDatabaseLoginKind
	{
		WindowsLogin,
		SqlLogin,
	}

	public sealed class SqlDatabaseLogin
	{
		#region Variable declarations

		private SqlDatabaseLoginKind	m_loginKind;
		private string					m_name;
		private string					m_password;
		private string                  m_databaseUserName;

		private static SqlDatabaseLogin s_pLocalUsers;
		private static SqlDatabaseLogin s_pLocalAspNetWP;

		#endregion

		#region Object creation and destruction

		/// <summary>
		/// Windows login overload: the password and database user name default to empty strings.
		/// </summary>
		public SqlDatabaseLogin(string name)
			: this(SqlDatabaseLoginKind.WindowsLogin, name, "", "")
		{
		}

		/// <summary>
		/// SQL login overload: the database user name is left empty.
		/// </summary>
		public SqlDatabaseLogin(string name, string password)
			: this(SqlDatabaseLoginKind.SqlLogin, name, password, "")
		{
		}

        public SqlDatabaseLogin(SqlDatabaseLoginKind loginKind, string name, string password, string databaseUserName)
		{
			m_loginKind = loginKind;
			m_name = name;
			m_password = password;
            m_databaseUserName = databaseUserName;
		}

		static SqlDatabaseLogin()
		{
		}

		#endregion

		#region Properties

		public SqlDatabaseLoginKind LoginKind
		{
			get { return m_loginKind; }
		}

		public string Name
		{
			get { return m_name; }
		}

		public string Password
		{
			get { return m_password; }
		}

        public string DatabaseUserName
        {
            get { return m_databaseUserName; }
        }

		public static SqlDatabaseLogin LocalUsers
		{
			get
			{
				// The login is built on first access and then reused; the Windows account gets a
				// null password and a fixed database user name.
				if (s_pLocalUsers == null)
				{
					s_pLocalUsers = new SqlDatabaseLogin(
						SqlDatabaseLoginKind.WindowsLogin, Database.Sql.CoreLib.GetLocalUsersGroup(), null, "ICERCUSER");
				}

				return s_pLocalUsers;
			}
		}

		public static SqlDatabaseLogin LocalAspNetWP
		{
			get
			{
				if (s_pLocalAspNetWP == null)
				{
					// Cached in the same way as LocalUsers, with the account name taken from
					// AccountLib.
					s_pLocalAspNetWP = new SqlDatabaseLogin(
						SqlDatabaseLoginKind.WindowsLogin, Database.Sql.AccountLib.GetLocalAspNetAccount(), null, "ASPNET");
				}

				return s_pLocalAspNetWP;
			}
		}

		#endregion
	}
}
