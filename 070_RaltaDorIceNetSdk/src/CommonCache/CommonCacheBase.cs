namespace RaltaDor.IceNet.Sdk.CommonCache
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Utils;
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;

    /// <summary>
    /// An abstract base class for managing common cache resources. Inherit from this class to
    /// create your own common cache data. The data type itself doesn't incorporate any
    /// already-compiled knowledge about the data source (database) to access the
    /// data - instead, it employs a serializable representation of the data.
    /// </summary>
    [Serializable]
    public abstract class CommonCacheBase<TData>
        where TData : CommonCacheBase<TData>, new()
    {
        /// <summary>
        /// The <see cref="ILogger"/> used in this class.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.sk.cc" );

        /// <summary>
        /// The default cache expiration time.
        /// </summary>
        private static readonly TimeSpan s_defaultExpiration = TimeSpan.FromHours( 24 );

        /// <summary>
        /// Invalid UUID of cached data serialization version. Chosen such that it doesn't occur in practice.
        /// </summary>
        private static readonly byte[] s_aInvalidBinaryUuid = Guid.Empty.ToByteArray();

        /// <summary>
        /// Format version key suffix of cached data serialized into common cache.
        /// </summary>
        private const string c_formatKey = "b";

        /// <summary>
        /// An abstract method that, when implemented in a derived class, instructs
        /// the derived class to load its data from the specified <see paramref="pRepository"/>.
        /// This method is called by <see cref="CommonCacheBase{TData}.Load(IDatabaseRepository,string)"/>
        /// whenever the cache is empty, updates are required, or the object is called for the first time.
        /// </summary>
        /// <param name="pRepository">
        /// Database to load the data from.
        /// </param>
        /// <param name="context">
        /// A context used on loading the cache.
        /// </param>
        protected abstract void ReadFromRepository(
            IDatabaseRepository pRepository,
            string context );

        /// <summary>
        /// Makes sure that the cached data can be accessed.
        /// If the underlying platform supports local memory caching (like XMLCONFIG or TCPSERVERCONFIG),
        /// local memory caching will be automatically enabled (Attribute <see cref="CommonCacheAttribute.UseMemoryCache"/>).
        /// </summary>
        /// <param name="pRepository">
        /// Repository that provides the data to be deserialized/un-shared.
        /// </param>
        /// <param name="context">
        /// An optional custom string added to the cache key. Allows to have different common cache instances
        /// (differing only by context) even with the same TData type.
        /// </param>
        public static TData Load( IDatabaseRepository pRepository, string context = null )
        {
            // Common cache key
            string cacheKey = BuildKey( pRepository, context );
            // The version key differs from the data key only by a "$" after the type name.
            // Example: "ccbs:b:Foo.Bar:ctx" and "ccbs:b:Foo.Bar$:ctx".
            string cacheVersionKey = BuildKey( pRepository, context, true );
            // Kept until a version is read from or written to the common cache. This is the value
            // stored with a new memory-cache entry.
            byte[] cacheVersionValue = s_aInvalidBinaryUuid;

            // Only logged; the load still runs inside the transaction.
            if ( pRepository.TransactionContext != null )
                s_pLog.WarnFormat( "Accessing CommonCache [Key={0}] inside database transaction.", cacheKey );

            // Try to find the CC instance in the memory cache.
            TData copy = null;
            TimeSpan expiration = s_defaultExpiration;
            bool useLocalMemoryCache = false;
            double memoryCacheDelay = 0.0;
            // Inherit is false, so an attribute placed on a base class of TData is ignored.
            // AllowMultiple is false, so at most one attribute is found.
            CommonCacheAttribute[] ccAttrs = typeof( TData ).GetCustomAttributes(
                    typeof( CommonCacheAttribute ), false )
                .Select( x => (CommonCacheAttribute)x ).ToArray();

            // Get cache settings
            if ( ccAttrs.Length == 1 )
            {
                CommonCacheAttribute ccAttr = ccAttrs[0];
                // Example: Expiration = 3600 keeps both the common cache entries and the memory
                // entry for one hour.
                expiration = TimeSpan.FromSeconds( ccAttr.Expiration );
                useLocalMemoryCache = ccAttr.UseMemoryCache;
                memoryCacheDelay = ccAttr.DelayMemorySync;
            }

            // Flag: successfully read from or written to common cache
            bool readFromCache = false;
            // Flag: in-memory copy is up-to-date
            bool writeToCache = false;

            // Declared outside the try. If GetCacheProvider throws, provider stays null, which
            // skips both the common cache write and the memory cache write below.
            ICommonCacheProvider provider = null;
            try
            {
                // Common cache provider.
                provider = GetCacheProvider( pRepository );

                // Memory cache (in-memory copy of the data/version). State is stored in the cached object.
                if ( useLocalMemoryCache
                    && MemoryCacheUtils.TryGetValue( cacheKey, out object cc ) )
                {
                    // An entry of any other type under this key is ignored and the common cache is
                    // consulted instead.
                    if ( cc is CachedDataWithVersion ccc )
                    {
                        // In-memory cached data exists
                        if ( memoryCacheDelay > 0.0 )
                        {
                            // Check timestamp for staleness: no need to query the data version in the common cache.
                            if ( DateTime.FromBinary( Interlocked.Read( ref ccc.m_lastSyncTicks ) )
                                .AddSeconds( memoryCacheDelay )
                                    > DateTime.UtcNow )
                            {
                                copy = ccc.m_cachedData;
                                readFromCache = true;
                                writeToCache = true;
                            }
                        }

                        // Support for zero delay or timestamp in memory expired: memory copy is still valid if unchanged on cache server.
                        if ( copy == null
                            && provider.TryGetValue( cacheVersionKey, out cacheVersionValue )
                            && cacheVersionValue.SequenceEqual( ccc.m_CacheVersion ) )
                        {
                            copy = ccc.m_cachedData;
                            readFromCache = true;
                            writeToCache = true;

                            // Update timestamp (may have changed due to parallel updates)
                            Interlocked.Exchange( ref ccc.m_lastSyncTicks, DateTime.UtcNow.ToBinary() );
                        }
                    }
                }

                // Common Cache
                if ( copy == null && provider.TryGetValue( cacheKey, out var buffer ) )
                {
                    // Data is used only if its version key also exists. Otherwise copy stays null,
                    // the data is reloaded from the repository, and both keys are rewritten under
                    // a new version.
                    if ( provider.TryGetValue( cacheVersionKey, out cacheVersionValue ) )
                    {
                        copy = BinaryDeserialize<TData>( buffer );
                        readFromCache = true;
                    }
                }
            }
            catch ( Exception pException )
            {
                // Cache failures are only logged. Load then falls back to the repository, so a
                // broken cache never fails a call.
                s_pLog.ErrorFormat( pException, "Error retrieving [Key={0}] from CommonCache: {1}", cacheKey, pException.Message );
            }

            // LoadFromRepository rethrows, so a repository error is the only failure that
            // propagates out of Load.
            if ( copy == null )
            {
                // (Re)load from repository
                copy = LoadFromRepository( pRepository, context );
            }

            // Update common cache
            if ( !readFromCache && provider != null )
            {
                try
                {
                    // readFromCache false means the data came from the repository, or an earlier
                    // cache step failed.
                    byte[] buffer = BinarySerialize( copy );
                    // A fresh GUID on every write marks this data as new for all processes holding
                    // memory copies.
                    cacheVersionValue = Guid.NewGuid().ToByteArray();
                    // The data is written before its version, and both use the same expiration.
                    provider.SetValue( cacheKey, buffer, expiration );
                    provider.SetValue( cacheVersionKey, cacheVersionValue, expiration );
                    // Lets the memory cache be filled below. Data that never reached the common
                    // cache is not kept in memory.
                    readFromCache = true;
                }
                catch ( Exception pException )
                {
                    s_pLog.ErrorFormat( pException, "Error writing [Key={0}] to CommonCache: {1}", cacheKey, pException.Message );
                }
            }

            // Update memory cache
            if ( useLocalMemoryCache && !writeToCache && readFromCache ) // (Re)add to memory cache after changes
            {
                try
                {
                    CachedDataWithVersion ccc = new CachedDataWithVersion
                    {
                        m_cachedData = copy,
                        m_lastSyncTicks = DateTime.UtcNow.ToBinary(),
                        m_CacheVersion = cacheVersionValue
                    };
                    // Absolute expiration. Example: a default 24 h expiration evicts the entry 24
                    // hours after this write.
                    MemoryCacheUtils.SetValue( cacheKey, ccc, DateTime.UtcNow.Add( expiration ) );
                    writeToCache = true;
                }
                catch ( Exception pException )
                {
                    s_pLog.ErrorFormat( pException, "Error writing [Key={0}] to MemoryCache: {1}", cacheKey, pException.Message );
                }
            }

            return copy;
        }

        /// <summary>
        /// Deletes the cached state from shared cache.
        /// </summary>
        /// <param name="pRepository">Repository providing the cache.</param>
        /// <param name="context">
        /// An optional custom string added to the cache key. Allows to have different common cache instances
        /// (differing only by context) even with the same TData type.
        /// </param>
        public static void Reset( IDatabaseRepository pRepository, string context = null )
        {
            // Asynchronously reset common cache in case of writable transaction
            if ( pRepository.TransactionContext != null )
            {
                // This will be invoked only on successful commit - see PreCommit rule in Repository.
                pRepository.TransactionContext.RegisterPostCommitAction(
                    new CacheResetPostCommitAction( pRepository, context ) );
            }
            else
                ResetCacheImplementation( pRepository, context );
        }

        /// <summary>
        /// Serializes the specified object.
        /// </summary>
        /// <param name="o">Data to be serialized</param>
        /// <returns>Serialized data</returns>
        private static byte[] BinarySerialize<T>( T o )
        {
            byte[] result;
            using ( var ms = new MemoryStream() )
            {
                new BinaryFormatter().Serialize( ms, o );
                result = ms.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Deserializes the specified data.
        /// </summary>
        /// <param name="aBinary">Data to be deserialized</param>
        /// <returns>
        /// The deserialized object.
        /// </returns>
        private static T BinaryDeserialize<T>( byte[] aBinary )
        {
            T result = default;
            using ( var ms = new MemoryStream( aBinary ) )
            {
                result = (T)new BinaryFormatter().Deserialize( ms );
            }
            return result;
        }

        /// <summary>
        /// Gets the cache provider configured for the underlying repository.
        /// </summary>
        /// <param name="pRepository">Repository that provides the cache.</param>
        private static ICommonCacheProvider GetCacheProvider( IDatabaseRepository pRepository )
        {
            // ProviderFactory throws if CommonCache is disabled. In Load that is caught and
            // logged; in Reset it propagates.
            return CommonCacheConfig.Settings[pRepository].ProviderFactory.CreateCacheProvider();
        }

        /// <summary>
        /// Builds cache key.
        /// </summary>
        /// <param name="pRepository">Repository.</param>
        /// <param name="context">Additional custom context field.</param>
        /// <param name="isVersionKey">
        /// Whether a version key for client memory cache is built.
        /// </param>
        private static string BuildKey( IDatabaseRepository pRepository, string context, bool isVersionKey = false )
        {
            return BuildKey( pRepository, c_formatKey, context, isVersionKey );
        }

        /// <summary>
        /// Builds cache key.
        /// </summary>
        /// <param name="pRepository">Repository.</param>
        /// <param name="formatKey">Format version key.</param>
        /// <param name="context">Additional custom context field.</param>
        /// <param name="isVersionKey">
        /// Whether a version key for client memory cache is built.
        /// </param>
        private static string BuildKey(
            IDatabaseRepository pRepository,
            string formatKey,
            string context,
            bool isVersionKey )
        {
            // A null or empty context yields the same key, so the two share one cache instance.
            return "ccbs:"
                + formatKey + ":"
                + typeof( TData ).FullName + ( isVersionKey ? "$" : "" )
                + ( string.IsNullOrEmpty( context ) ? "" : ":" + context );
        }

        /// <summary>
        /// Loads the cache data from the repository.
        /// </summary>
        private static TData LoadFromRepository( IDatabaseRepository pRepository, string context )
        {
            try
            {
                // The new() constraint gives each repository load a fresh instance.
                TData cc = new TData();
                cc.ReadFromRepository( pRepository, context );
                return cc;
            }
            catch ( Exception pException )
            {
                s_pLog.ErrorFormat( pException,
                    "Error reading common cache data [Type={0}] from repository: {1}",
                    typeof( TData ).FullName, pException.Message );
                throw;
            }
        }

        /// <summary>
        /// Resets the common cache for the current cache data - if a common cache is available.
        /// </summary>
        /// <param name="pRepository">Repository providing the cache.</param>
        /// <param name="context">Optional context string.</param>
        private static void ResetCacheImplementation( IDatabaseRepository pRepository, string context = null )
        {
            // Removes version and data keys under both the "j" and the c_formatKey prefixes.
            ICommonCacheProvider provider = GetCacheProvider( pRepository );
            provider.RemoveValue( BuildKey( pRepository, "j", context, true ) );
            provider.RemoveValue( BuildKey( pRepository, "j", context, false ) );
            provider.RemoveValue( BuildKey( pRepository, c_formatKey, context, true ) );
            provider.RemoveValue( BuildKey( pRepository, c_formatKey, context, false ) );
        }

        /// <summary>
        /// Discards the local memory cache, e.g. after the common cache was reset by another process.
        /// </summary>
        /// <param name="pRepository">Repository that provides the cache.</param>
        /// <param name="context">
        /// An optional custom string. Must be the same as in <see cref="Load(IDatabaseRepository,string)"/>.
        /// </param>
        public static void DiscardMemoryCache( IDatabaseRepository pRepository, string context = null )
        {
            // Only the data key is used in the memory cache, so removing it discards the local
            // copy; the common cache is left unchanged.
            MemoryCacheUtils.RemoveValue( BuildKey( pRepository, context, false ) );
        }

        /// <summary>
        /// Class for holding in-memory data and CC version/timestamp (merged to reduce RAM used).
        /// </summary>
        internal class CachedDataWithVersion
        {
            /// <summary>
            /// The fields are public fields rather than properties so that m_lastSyncTicks can be
            /// passed by ref to Interlocked.
            /// </summary>
            public TData m_cachedData;
            public long m_lastSyncTicks;
            public byte[] m_CacheVersion;
        }

        /// <summary>
        /// Post-commit handler for resetting common cache.
        /// </summary>
        private class CacheResetPostCommitAction : IPostCommitAction
        {
            /// <summary>
            /// Repository and context are captured at registration and used unchanged after commit.
            /// </summary>
            private IDatabaseRepository m_repository;
            private string m_context;

            public CacheResetPostCommitAction( IDatabaseRepository pRepository, string context )
            {
                m_repository = pRepository;
                m_context = context;
            }

            /// <summary>
            /// Resets the common cache after the distributed transaction is completed
            /// without error.
            /// </summary>
            public void Execute()
            {
                ResetCacheImplementation( m_repository, m_context );
            }
        }
    }
}
