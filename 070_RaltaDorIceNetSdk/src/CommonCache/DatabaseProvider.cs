namespace RaltaDor.IceNet.Sdk.CommonCache
{
    using RaltaDor.IceNet.Core.Database.Implementation;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Sdk.Utils;
    using System;

    /// <summary>
    /// An implementation of <see cref="ICommonCacheProvider"/> that reads/writes
    /// raw cache data from/to a database.
    /// </summary>
    public class DatabaseProvider : ICommonCacheProvider
    {
        /// <summary>
        /// The <see cref="ILogger"/> used in this class.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.cc.db" );

        /// <summary>
        /// Field training backing the <see cref="Database"/> property.
        /// </summary>
        private ICommonCacheDatabase m_pDatabase;

        /// <summary>
        /// Constructs a new instance of <see cref="DatabaseProvider"/> with the 
        /// specified <paramref name="pDatabase"/> instance.
        /// </summary>
        /// <param name="pDatabase">
        /// An instance of <see cref="ICommonCacheDatabase"/> that is to be used.
        /// </param>
        public DatabaseProvider( ICommonCacheDatabase pDatabase )
        {
            m_pDatabase = pDatabase;
        }

        /// <see cref="ICommonCacheProvider.SetValue(string,byte[],TimeSpan)"/>
        public bool SetValue( string key, byte[] data, TimeSpan expiration )
        {
            key = Obfuscate( key );
            s_pLog.DebugFormat( "CCDB SET [Key={0}, Size={1}]...", key, data.Length );
            // Expiration is stored as an absolute UTC time. Example: a 24 h expiration set at
            // 10:00 UTC expires at 10:00 UTC the next day.
            DateTime expirationTime = DateTime.UtcNow + expiration;
            m_pDatabase.CommonCacheDataSet( key, expirationTime, data );
            // Always true; database failures surface as exceptions instead.
            return true;
        }

        /// <see cref="ICommonCacheProvider.RemoveValue(string)"/>
        public bool RemoveValue( string key )
        {
            key = Obfuscate( key );
            s_pLog.DebugFormat( "CCDB REMOVE [Key={0}]...", key );
            m_pDatabase.CommonCacheDataDelete( key );
            return true;
        }

        /// <see cref="ICommonCacheProvider.TryGetValue(string,out byte[])"/>
        public bool TryGetValue( string key, out byte[] data )
        {
            data = null;
            key = Obfuscate( key );
            s_pLog.DebugFormat( "CCDB GET [Key={0}]...", key );
            // Expired rows are not deleted here. They only report false.
            m_pDatabase.CommonCacheDataGet( key, out bool getHasRow, out DateTime getExpiration, out data );

            if ( !getHasRow )
            {
                s_pLog.DebugFormat( "...MISSING [Key={0}].", key );
                return false;
            }

            // On expiry, data still holds the stored bytes, so callers must check the return value
            // before using data.
            if ( getExpiration < DateTime.UtcNow )
            {
                s_pLog.DebugFormat( "...EXPIRED [Key={0}, Size={1}].", key, data.Length );
                return false;
            }

            s_pLog.DebugFormat( "...FOUND [Key={0}, Size={1}].", key, data.Length );
            return true;
        }

        /// <summary>
        /// Modifies a cache key before being passed to/from cache. Not every character
        /// is allowed in cache key depending on specific cache servers.
        /// </summary>
        /// <param name="key">The cache key before passed to cache.</param>
        /// <returns>The cache key as it is passed to cache.</returns>
        private string Obfuscate( string key )
        {
            return key;
        }
    }
}
