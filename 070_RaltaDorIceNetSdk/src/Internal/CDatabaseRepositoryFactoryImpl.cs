/*
 * Wraps a CDatabaseRepositoryFactory so it can be used through IDatabaseRepositoryFactory. Every
 * setting property and creation call is passed straight to the wrapped factory, and nothing is
 * stored here. The constructor subscribes to the wrapped factory's three request events. Each
 * handler re-raises its event on this wrapper with the wrapper as sender, so subscribers see the
 * object they registered with.
 */
using System;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Database;
using RaltaDor.IceNet.CoreImpl.Database.Base;
using RaltaDor.IceNet.CoreImpl.Modules;
using RaltaDor.IceNet.CoreImpl.Contexts;

namespace RaltaDor.IceNet.Sdk.Internal
{
    internal class CDatabaseRepositoryFactoryImpl : IDatabaseRepositoryFactory
    {
        /// <summary>
        /// Created once in the constructor; every property and method delegates to it.
        /// </summary>
        internal CDatabaseRepositoryFactory m_pImpl;
        
        /// <summary>
        /// The event hookup has to happen here, before any repository is created, or the inner
        /// factory's requests would reach no handler.
        /// </summary>
        public CDatabaseRepositoryFactoryImpl()
        {
            m_pImpl = new CDatabaseRepositoryFactory();
            m_pImpl.RequestImplAssemblies += Impl_RequestImplAssemblies;
            m_pImpl.RequestImplFactories += Impl_RequestImplFactories;
            m_pImpl.RequestVaultProtocol += Impl_RequestVaultProtocol;
        }
        
        #region IDatabaseRepositoryFactory interface implementations    //============
        
        /// <summary>
        /// The settings are read and written on the wrapped factory, so values set through either
        /// object are the same values.
        /// </summary>
        public string DatabaseService
        {
            get { return m_pImpl.DatabaseService; }
            set { m_pImpl.DatabaseService = value; }
        }
        public string DatabaseConnectString
        {
            get { return m_pImpl.DatabaseConnectString; }
            set { m_pImpl.DatabaseConnectString = value; }
        }
        public bool IsCoreEditable
        {
            get { return m_pImpl.IsCoreEditable; }
            set { m_pImpl.IsCoreEditable = value; }
        }
        public bool EnforceDependencies
        {
            get { return m_pImpl.EnforceDependencies; }
            set { m_pImpl.EnforceDependencies = value; }
        }
        public string LicenseFilePath
        {
            get { return m_pImpl.LicenseFilePath; }
            set { m_pImpl.LicenseFilePath = value; }
        }
        public Core.Database.SqlBridge.SqlBridgeConfiguration SqlBridgeConfiguration
        {
            get { return m_pImpl.SqlBridgeConfiguration; }
            set { m_pImpl.SqlBridgeConfiguration = value; }
        }
        public string UserName
        {
            get { return m_pImpl.UserName; }
            set { m_pImpl.UserName = value; }
        }
        
        
        /// <summary>
        /// Subscribers receive the same EventArgs object the inner factory raised, so data they set
        /// on it is visible to the inner factory after the call.
        /// </summary>
        public event RequestImplAssembliesEventHandler RequestImplAssemblies;
        public event RequestImplFactoriesEventHandler RequestImplFactories;
        public event RequestVaultProtocolEventHandler RequestVaultProtocol;
        
        public RaltaDor.IceNet.Core.Database.Implementation.IDatabase CreateUnlicensedDatabase()
        {
            return m_pImpl.CreateUnlicensedDatabase();
        }
        
        public IDatabaseRepository CreateRepository()
        {
            return m_pImpl.CreateRepository();
        }
        
        /// <summary>
        /// When nothing is subscribed the request goes unanswered and e is left as the inner
        /// factory created it.
        /// </summary>
        internal void Impl_RequestImplAssemblies(object sender, RequestImplAssembliesEventArgs e)
        {
            if (RequestImplAssemblies != null)
            {
                RequestImplAssemblies(this, e);
            }
        }
        
        internal void Impl_RequestImplFactories(object sender, RequestImplFactoriesEventArgs e)
        {
            if (RequestImplFactories != null)
            {
                RequestImplFactories(this, e);
            }
        }
        
        internal void Impl_RequestVaultProtocol(object sender, RequestVaultProtocolEventArgs e)
        {
            if (RequestVaultProtocol != null)
            {
                RequestVaultProtocol(this, e);
            }
        }
        
        #endregion
        
        #region IInProcRepositoryFactory interface implementations    //============
        
        /// <summary>
        /// Static: it calls the static CDatabaseRepositoryFactory.DiscardCache and does not depend
        /// on any instance.
        /// </summary>
        public static void DiscardCache()
        {
            CDatabaseRepositoryFactory.DiscardCache();
        }
        
        public void SetRepositoryMode(RepositoryMode mode)
        {
             m_pImpl.SetRepositoryMode(mode);
        }
        
        /// <summary>
        /// Passes all five out values through from the wrapped factory unchanged.
        /// </summary>
        public void GetRepositoryStatus(out RepositoryMode mode, out DateTime databaseTimestamp, 
            out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            m_pImpl.GetRepositoryStatus(out mode, out databaseTimestamp, out runtimeTimestamp, 
                out modelTimestamp, out configTimestamp);
        }
        #endregion
    
    }
}
