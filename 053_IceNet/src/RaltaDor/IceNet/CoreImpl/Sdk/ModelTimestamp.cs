/*
 * Caches the MODEL timestamp of each database by Id for five seconds, so repeated lookups reach
 * the database at most once per window per entry. A missing or expired entry triggers a fresh
 * read, which reports runtime error 1001 when MODEL is absent. ResetModelTimestampCache forces a
 * reread for one database, and ModelTimestampCacheClear does so for all of them.
 */
namespace RaltaDor.IceNet.CoreImpl.Sdk
{
	using RaltaDor.IceNet.Core.Database.Implementation;
	using RaltaDor.IceNet.CoreImpl.Base;
	using System;
	using System.Collections.Concurrent;

	internal class ModelTimestamp
	{
		private const string TS_MODEL = "MODEL";
		private const int TS_TIMEOUT_SECONDS = 5;

		private static ConcurrentDictionary<string, ModelTimestamp> _modelTimestamps = new ConcurrentDictionary<string, ModelTimestamp>();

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

		private ModelTimestamp(string databaseId, DateTime databaseTimestamp, DateTime timeout)
		{
			DatabaseId = databaseId;
			DatabaseTimestamp = databaseTimestamp;
			Timeout = timeout;
		}

		internal static DateTime GetTimestampModelLocalCache(IDatabase database)
		{
			_modelTimestamps.TryGetValue(database.Id, out ModelTimestamp? modelTimestamp);

			// Example: a stamp read at t gets timeout t+5, so a call at t+6 discards the entry and
			// reads the database again.
			if (modelTimestamp != null && modelTimestamp.Timeout < DateTime.UtcNow)
			{
				modelTimestamp = null;
			}

			if (modelTimestamp == null)
			{
				database.TimestampGet(TS_MODEL, out bool exists, out DateTime timestamp);
				if (!exists)
					ExceptionHelper.ThrowRuntimeError1001(null, "Timestamp [MODEL] not set in database.");
				modelTimestamp = new ModelTimestamp(database.Id, timestamp, DateTime.UtcNow.AddSeconds(TS_TIMEOUT_SECONDS));
				// The indexer overwrites any expired entry still left in the dictionary.
				_modelTimestamps[database.Id] = modelTimestamp;
			}
			return modelTimestamp.DatabaseTimestamp;
		}

		internal static void ResetModelTimestampCache(IDatabase database)
		{
			// Removing an Id that is not cached does nothing.
			_modelTimestamps.TryRemove(database.Id, out ModelTimestamp _);
		}

		internal static void ModelTimestampCacheClear()
		{
			_modelTimestamps.Clear();
		}
	}
}
