using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Sdk;

namespace RaltaDor.IceNet.Sdk
{
	/// <summary>
	/// Settings and calls of DatabaseRepositoryFactory, handed to the core's RepositoryConnector
	/// (driver by service name, licence by LicenseKey, schema check, user count).
	/// </summary>
	internal class DatabaseRepositoryFactoryImpl
	{
		private readonly RepositoryConnector m_connector = new RepositoryConnector();

		public string DatabaseService { get { return m_connector.ProviderName; } set { m_connector.ProviderName = value; } }
		public string DatabaseConnectionString { get { return m_connector.ConnectionString; } set { m_connector.ConnectionString = value; } }
		public bool IsCoreEditable { get { return m_connector.DatabaseOnlyOptionA; } set { m_connector.DatabaseOnlyOptionA = value; } }
		public bool EnforceDependencies { get { return m_connector.DatabaseOnlyOptionB; } set { m_connector.DatabaseOnlyOptionB = value; } }
		// The licence reader takes the configured path (file, builtinlicense:// or data: URI) as its key.
		public string LicenseFilePath { get { return m_connector.LicenseKey; } set { m_connector.LicenseKey = value; } }
		public SqlBridgeConfiguration SqlBridgeConfiguration { get { return m_connector.BridgeConfiguration; } set { m_connector.BridgeConfiguration = value; } }
		public string UserName { get { return m_connector.UserName; } set { m_connector.UserName = value; } }

		public event EventHandler<RequestImplAssembliesEventArgs> RequestImplAssemblies { add { m_connector.ImplAssembliesRequested += value; } remove { m_connector.ImplAssembliesRequested -= value; } }
		public event EventHandler<RequestImplFactoriesEventArgs> RequestImplFactories { add { m_connector.ImplFactoriesRequested += value; } remove { m_connector.ImplFactoriesRequested -= value; } }
		public event EventHandler<RequestVaultProtocolEventArgs> RequestVaultProtocol { add { m_connector.VaultProtocolRequested += value; } remove { m_connector.VaultProtocolRequested -= value; } }

		public IDatabaseRepository createRepository() { return m_connector.CreateRepository(); }

		public void setRepositoryMode(RepositoryMode mode) { m_connector.SetRepositoryMode(mode); }

		public void getRepositoryStatus(out RepositoryMode mode, out DateTime timestamp1, out DateTime timestamp2, out DateTime timestamp3, out DateTime timestamp4)
		{
			m_connector.GetRepositoryState(out mode, out timestamp1, out timestamp2, out timestamp3, out timestamp4);
		}

		/// <summary>
		/// The connector has no attribute auto review to switch off: nothing to do.
		/// </summary>
		public static void DisableAttributeAutoReview() { }
	}
}
