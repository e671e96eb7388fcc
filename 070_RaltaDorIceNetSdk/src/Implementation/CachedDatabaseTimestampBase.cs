using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using System;
using System.Collections.Concurrent;

namespace RaltaDor.IceNet.Sdk.Implementation
{
	/// <summary>
	/// Helper class to retrieve database timestamp with caching features
	/// Retrieval is expensive and in 99% not necessary
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class CachedDatabaseTimestampBase<T> where T : CachedDatabaseTimestampBase<T>, new()
	{
		class CachedTimestamp
		{
			internal string RepositoryId { get; private set; }
			internal DateTime Timestamp { get; private set; }
			internal DateTime ValidUntil { get; private set; }

			internal CachedTimestamp(string repositoryId, DateTime timestamp, DateTime validUntil)
			{
				RepositoryId = repositoryId;
				Timestamp = timestamp;
				ValidUntil = validUntil;
			}
		}


		/// <summary>
		/// One helper instance per closed type T supplies RetrieveTimestamp and Latency; the new()
		/// constraint makes this possible.
		/// </summary>
		static T _cachingHelper = new T();

		/// <summary>
		/// Static per T, so the cache is shared by all callers for that T and keyed by repository
		/// id only.
		/// </summary>
		static ConcurrentDictionary<string, CachedTimestamp> _cache = new ConcurrentDictionary<string, CachedTimestamp>();

		/// <summary>
		/// Describes how and where to retrieve a timestamp
		/// </summary>
		/// <param name="pRepository">the database repository</param>
		/// <returns>the timestamp</returns>
		protected abstract DateTime RetrieveTimestamp(IDatabaseRepository pRepository);

		/// <summary>
		/// The number of seconds after we will try to retrieve the timestamp again
		/// </summary>
		protected abstract int Latency { get; }


		/// <summary>
		/// Not atomic: concurrent callers with an expired or missing entry can each retrieve the
		/// timestamp, and the last write wins.
		/// </summary>
		public static DateTime GetTimestamp(IDatabaseRepository pRepository)
		{
			CachedTimestamp cache;
			_cache.TryGetValue(pRepository.Id, out cache);
			// An entry stays valid through the instant ValidUntil is reached; e.g. Latency 30
			// keeps a value cached for 30 seconds after retrieval.
			if (cache != null && cache.ValidUntil < DateTime.UtcNow)
				cache = null;

			if (cache == null)
			{
				DateTime timestamp = _cachingHelper.RetrieveTimestamp(pRepository);

				// Expiry uses UTC so local clock changes do not affect it; Latency 0 or negative
				// makes every later call retrieve again.
				cache = new CachedTimestamp(pRepository.Id, timestamp, DateTime.UtcNow.AddSeconds(_cachingHelper.Latency));

				_cache[pRepository.Id] = cache;
			}


			return cache.Timestamp;
		}

		internal static void ClearCacheFor(IDatabaseRepository pRepository)
		{
			CachedTimestamp cache;
			// Removing an id that is not cached does nothing.
			_cache.TryRemove(pRepository.Id, out cache);
		}

		internal static void ClearCache()
		{
			_cache.Clear();
		}

	}

}
