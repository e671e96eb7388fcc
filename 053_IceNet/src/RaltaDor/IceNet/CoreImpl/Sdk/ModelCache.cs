/*
 * Keeps one built CModelCache per database Id and rebuilds it when the RUNTIME timestamp is newer
 * than the stamp stored with the entry. That timestamp is read through RuntimeTimestamp's
 * five-second cache. So after MetaDb.SetRuntimeMode stamps a later time, the next Get on that
 * database builds a fresh model through ModelCacheBuilder.
 */
namespace RaltaDor.IceNet.CoreImpl.Sdk
{
	using RaltaDor.IceNet.Core.Database;
	using RaltaDor.IceNet.Core.Database.Implementation;
	using RaltaDor.IceNet.Core.Runtime;
	using RaltaDor.IceNet.CoreImpl.Base;
	using RaltaDor.IceNet.CoreImpl.Model.Database;
	using System;
	using System.Collections.Concurrent;

	public static class ModelCache
	{
		private static ConcurrentDictionary<string, Entry> _entries = new ConcurrentDictionary<string, Entry>();

		private static readonly ILogger _logger = qwqhmi.semqkr("ic.sk.mc");

		public static CModelCache Get(IDatabase database)
		{
			DateTime modelTimestamp = RuntimeTimestamp.GetTimestampRuntimeLocalCache(database);
			if (_entries.TryGetValue(database.Id, out Entry? entry))
			{
				_logger.DebugFormat("ModelCache found for database [ID={0}].", database.Id);
				if (entry.ModelTimestamp < modelTimestamp)
				{
					_logger.DebugFormat("ModelCache expired: {0} < {1}", entry.ModelTimestamp, modelTimestamp);
					entry = null;
				}
			}
			if (entry == null)
			{
				// Two threads that miss at the same moment may both build; the later store wins.
				entry = new Entry(database.Id, modelTimestamp, LoadRuntimeModelFromDatabase(database));
				_entries[database.Id] = entry;
			}
			return entry.RuntimeModel;
		}

		private static CModelCache LoadRuntimeModelFromDatabase(IDatabase database)
		{
			return ModelCacheBuilder.BuildCache(database);
		}

		internal static void Clear()
		{
			// Drops every entry, so each database rebuilds its model on the next Get.
			_entries.Clear();
		}

		internal class Entry
		{
			internal string MetaDatabaseId { get; private set; }
			internal DateTime ModelTimestamp { get; private set; }
			internal CModelCache RuntimeModel { get; private set; }

			internal Entry(string metaDatabaseId, DateTime modelTimestamp, CModelCache runtimeModel)
			{
				MetaDatabaseId = metaDatabaseId;
				ModelTimestamp = modelTimestamp;
				RuntimeModel = runtimeModel;
			}
		}
	}
}
