/*
 * Adapts a general IDatabase to the common cache interface. Each of the four cache operations
 * (set, get, delete, and clean by expiration) is forwarded unchanged to the wrapped database, so
 * all storage behaviour comes from that object.
 */
using System;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Database.OracleOci64;

namespace RaltaDor.IceNet.Database.OracleOci64.CommonCache
{
	public class OracleOci64CommonCacheDatabase : ICommonCacheDatabase
	{
		#region [ Public Methods ]

		/// <summary>
		/// The database is stored without a null check, so a null value fails only at the first
		/// cache call.
		/// </summary>
		public OracleOci64CommonCacheDatabase(IDatabase pDatabase)
		{
			m_pDatabase = pDatabase;
		}

		public void CommonCacheDataSet(string key, DateTime expiration, byte[] data)
			{ m_pDatabase.CommonCacheDataSet(key, expiration, data); }

		public void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data)
			{ m_pDatabase.CommonCacheDataGet(key, out isFound, out expiration, out data); }

		public void CommonCacheDataDelete(string key)
			{ m_pDatabase.CommonCacheDataDelete(key); }

		public void CommonCacheDataClean(DateTime expiration)
		{ m_pDatabase.CommonCacheDataClean(expiration); }

		#endregion

		#region [ Private Elements ]

		IDatabase m_pDatabase;

		#endregion
	}
}
