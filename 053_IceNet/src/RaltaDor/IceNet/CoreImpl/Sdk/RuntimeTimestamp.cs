/*
 * Caches the RUNTIME timestamp of each database by Id for five seconds, the same way
 * ModelTimestamp handles MODEL, but a missing stamp yields qwqhkk.sjfjjl instead of an error.
 * ModelCache.Get reads it to decide whether its model is stale. MetaDb.SetRuntimeMode clears the
 * whole cache after changing the stamp so the change is seen at once.
 */
namespace RaltaDor.IceNet.CoreImpl.Sdk
{
	using RaltaDor.IceNet.Core.Database.Implementation;
	using RaltaDor.IceNet.CoreImpl.Base;
	using System;
	using System.Collections.Concurrent;

	internal class RuntimeTimestamp
	{
		private const string TS_RUNTIME = "RUNTIME";
		private const int TS_TIMEOUT_SECONDS = 5;

		private static ConcurrentDictionary<string, RuntimeTimestamp> _runtimeTimestamps = new ConcurrentDictionary<string, RuntimeTimestamp>();

		private string _databaseId;
		private DateTime _databaseTimestamp;
		private DateTime _timeout;

		internal string DatabaseId
		{
			get { return _databaseId; }
			private set { _databaseId = value; }
		}
		internal DateTime DatabaseTimestamp
		{
			get { return _databaseTimestamp; }
			private set { _databaseTimestamp = value; }
		}
		internal DateTime Timeout
		{
			get { return _timeout; }
			private set { _timeout = value; }
		}

		private RuntimeTimestamp(string databaseId, DateTime databaseTimestamp, DateTime timeout)
		{
			DatabaseId = databaseId;
			DatabaseTimestamp = databaseTimestamp;
			Timeout = timeout;
		}

		internal static DateTime GetTimestampRuntimeLocalCache(IDatabase database)
		{
			_runtimeTimestamps.TryGetValue(database.Id, out RuntimeTimestamp? timestamp);

			// Compared in UTC, matching how the timeout is computed when the entry is stored.
			if (timestamp != null && timestamp.Timeout < DateTime.UtcNow)
			{
				timestamp = null;
			}

			if (timestamp == null)
			{
				database.TimestampGet(TS_RUNTIME, out bool exists, out DateTime dbTimestamp);
				if (!exists)
				{
					// A missing RUNTIME timestamp means development mode and maps to
					// qwqhkk.sjfjjl, so callers always get a value.
					dbTimestamp = qwqhkk.sjfjjl;
				}
				// The fallback value is cached too, so design mode costs one database read per
				// five seconds.
				timestamp = new RuntimeTimestamp(database.Id, dbTimestamp, DateTime.UtcNow.AddSeconds(TS_TIMEOUT_SECONDS));
				_runtimeTimestamps[database.Id] = timestamp;
			}
			return timestamp.DatabaseTimestamp;
		}

		internal static void ResetTimestampRuntimeCache()
		{
			// Clears the entries for every database, unlike ModelTimestamp's per-database reset.
			_runtimeTimestamps.Clear();
		}
	}
}
