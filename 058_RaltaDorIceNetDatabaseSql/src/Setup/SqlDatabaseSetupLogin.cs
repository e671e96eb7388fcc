/*
 * Exposes login settings publicly by forwarding each property get and set to an implementation
 * object, keeping no values itself.
 */
using RaltaDor.IceNet.CoreImpl.Database.Sql.Setup;

namespace RaltaDor.IceNet.Database.Sql.Setup {
	public class SqlDatabaseSetupLogin {
		#region Private Data
		private ISqlDatabaseSetupLoginImpl m_pImpl	= null;
		#endregion

		#region Constructor
		/// <summary>
		/// Internal, so only this assembly can create one; the passed implementation backs all
		/// three properties.
		/// </summary>
		internal SqlDatabaseSetupLogin(ISqlDatabaseSetupLoginImpl pImpl) {
			m_pImpl		= pImpl;
		}
		#endregion
		
		#region Public Properties
		public bool UseTrustedConnection {
			get { return m_pImpl.UseTrustedConnection; }
			set { m_pImpl.UseTrustedConnection = value; }
		}

		public string Name {
			get { return m_pImpl.Name; }
			set { m_pImpl.Name = value; }
		}

		public string Password {
			get { return m_pImpl.Password; }
			set { m_pImpl.Password = value; }
		}
		#endregion

	}
}
