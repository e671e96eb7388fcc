namespace RaltaDor.IceNet.Sdk.CommonCache
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Utils;

    /// <summary>
    /// The default values stay in effect when no configuration is found.
    /// </summary>
    [ConfigComponent( Key = "Config.IceNet.CommonCache", IsValidWithDefault = true )]
    /// <summary>
    /// Configuration Items for IceNet CommonCache component.
    /// </summary>
    public class CommonCacheConfig : RepositoryConfigBase<CommonCacheConfig>
    {
        /// <summary>
        /// The default provider factory class specification.
        /// </summary>
        private static readonly string cProviderFactoryDefault = typeof( DatabaseProviderFactory ).AssemblyQualifiedName;

        /// <summary>
        /// The <see cref="ILogger"/> used in this class.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.sk.cc" );

        /// <summary>
        /// Field training backing the <see cref="IsEnabled"/> property.
        /// </summary>
        private bool m_bEnabled = false;

        /// <summary>
        /// Field training backing the <see cref="ProviderFactoryClassSpecification"/> property.
        /// </summary>
        private string m_factoryClassSpec = null;

        /// <summary>
        /// Field training backing the <see cref="ProviderConnectionString"/> property.
        /// </summary>
        private string m_providerConnectionString = null;

        /// <summary>
        /// Field training backing the <see cref="ProviderFactory"/> property.
        /// </summary>
        private ICommonCacheProviderFactory m_factory = null;

        /// <summary>
        /// Gets a value indicating whether a configuration exists for CommonCache.
        /// If false, the common cache feature is not available, but can still be compiled in.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_bEnabled; }
        }

        /// <summary>
        /// Gets the Type of the configured Provider Factory.
        /// </summary>
        public string ProviderFactoryClassSpecification
        {
            get
            {
                // IsEnabled never throws. Check it before reading these properties, which all
                // throw while CommonCache is disabled.
                if ( !m_bEnabled )
                    ExceptionUtils.ThrowConfigurationError( null, "CommonCache is not enabled by configuration." );
                return m_factoryClassSpec;
            }
        }

        /// <summary>
        /// Gets the Type of the configured connection string.
        /// </summary>
        public string ProviderConnectionString
        {
            get
            {
                if ( !m_bEnabled )
                    ExceptionUtils.ThrowConfigurationError( null, "CommonCache is not enabled by configuration." );
                return m_providerConnectionString;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommonCacheProviderFactory"/> instance
        /// configured for the system.
        /// </summary>
        public ICommonCacheProviderFactory ProviderFactory
        {
            get
            {
                if ( !m_bEnabled )
                    ExceptionUtils.ThrowConfigurationError( null, "CommonCache is not enabled by configuration." );
                return m_factory;
            }
        }

        /// <summary>
        /// Method invked by base RepositoryConfigBase for reading the configuration.
        /// </summary>
        /// <param name="pRepository">
        /// Repository that contains the model that holds the configuration.
        /// </param>
        protected override void Load( IRepository pRepository )
        {
            s_pLog.Debug( "Loading IceNet.CommonCache configuration..." );

            // The configuration object is looked up only when the IceNet.Platform package exists.
            if ( ModelUtils.ExistsPackageName( pRepository, "IceNet.Platform" ) )
            {
                if ( pRepository.TryGetObjectByKey( ConfigKey, out var pConfig ) )
                {
                    pConfig.TryGetAttrValue( "IceNet.Platform.CommonCacheConfig", "ProviderFactoryClass", out m_factoryClassSpec );
                    pConfig.TryGetAttrValue( "IceNet.Platform.CommonCacheConfig", "ProviderConnectionString", out m_providerConnectionString );

                    // An empty factory class leaves CommonCache disabled here. For a database
                    // repository, the default configuration below then applies.
                    if ( !string.IsNullOrEmpty( m_factoryClassSpec ) )
                    {
                        InitializeProviderFactory( pRepository );
                    }
                }
                else
                    s_pLog.DebugFormat( "...Configuration object [Key={0}] not found.", ConfigKey );
            }
            else
                s_pLog.Debug( "...Model package [Name=IceNet.Platform] not found." );

            // Fall back to default configuration? May happen for SQL pre-deployment, requiring common cache to remain operational.
            if ( !m_bEnabled && pRepository is IDatabaseRepository pDatabaseRepository )
            {
                s_pLog.Debug( "...loading default configuration." );
                IceNet.Core.Database.Implementation.IDatabase pDatabase = ( (IDatabaseRepository)pRepository ).Database;
                m_factoryClassSpec = cProviderFactoryDefault;
                // Builds the "{service}|{connection string}" format that DatabaseProviderFactory
                // splits on '|'.
                m_providerConnectionString = string.Format( "{0}|{1}", pDatabase.Service, pDatabase.ConnectionString );
                InitializeProviderFactory( pRepository );
            }
        }

        /// <summary>
        /// Builds the common cache provider.
        /// </summary>
        /// <param name="pRepository"/>
        private void InitializeProviderFactory( IRepository pRepository )
        {
            // ICommonCacheProviderFactory has no fixed construction API (constructable without arguments).
            m_factory = ReflectionUtils.CreateInstance<ICommonCacheProviderFactory>( m_factoryClassSpec );
            // The connection string is assigned after construction because factories are created
            // through a parameterless constructor.
            m_factory.ConnectionString = m_providerConnectionString;
            // Set last, so that a failed CreateInstance leaves the component disabled.
            m_bEnabled = true;
        }
    }
}
