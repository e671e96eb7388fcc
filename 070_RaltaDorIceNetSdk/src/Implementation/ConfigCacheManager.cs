using System;
using System.Collections.Concurrent;
using static RaltaDor.IceNet.Sdk.IceNetConfig;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Implementation {
    internal class ConfigCacheManager {
		private const string c_repTimestampKey = "CONFIG";
		private static DateTime s_repLocalCacheTimestamp = DateTimeUtils.MinValueUtc;

		internal class CachedDbTimestamp : CachedDatabaseTimestampBase<CachedDbTimestamp> {
			/// <summary>
			/// A database timestamp read is reused for this many seconds, so changes made elsewhere
			/// can take up to about five seconds to be seen.
			/// </summary>
			const int VALID_SECONDS = 5;
			protected override DateTime RetrieveTimestamp(IDatabaseRepository pRepository) {
				var ret = DateTimeUtils.MinValueUtc;
				try {
					var exact = false;
					pRepository.Database.TimestampGet(c_repTimestampKey, out exact, out ret);
					// A missing or inexact stored timestamp counts as the minimum date, so any
					// cached config is treated as current until a change is recorded.
					if(!exact) {
						// no exact value -> set it to minimum utc date 
						ret = DateTimeUtils.MinValueUtc;
					}
				}
				// let IceNetRuntimeException pass through
				catch(IceNetRuntimeException) { throw; }
				// database exceptions are rethrown as handled runtime exceptions
				catch(DatabaseImplException dbiEx) { CoreImpl.Model.Database.CCheckImpl.LogAndThrow(dbiEx); }
				// all other exception are internal errors
				catch(Exception ex) { throw ExceptionUtils.CreateInternalError(ex); }
				return ret;
			}

			protected override int Latency {
				get {
					return VALID_SECONDS;
				}
			}
		}

		/// <summary>
		/// Repositories without a database share one process-wide timestamp, so an update to any of
		/// them invalidates the cached settings of all of them.
		/// </summary>
		internal static DateTime GetRepositoryTimestamp(IRepository pRepository) {
			var ret = DateTimeUtils.MinValueUtc;
			var dbRep = pRepository as IDatabaseRepository;
			if(dbRep != null) {
				ret = CachedDbTimestamp.GetTimestamp(dbRep);
			}
			else {
				ret = s_repLocalCacheTimestamp;
			}
			return ret;
		}

		internal static void UpdatedConfig(IRepository pRepository) {
			var dbRep = pRepository as IDatabaseRepository;

			if(dbRep != null) {
				// repository datatabase
				// update timstamp in database if found
				// don't forget time diffs between database server and clients -> 
				// wait till data base clock time changes, the set the found time (tick)

				// get clock time at beginning
				var isExact_orig = false;
				var timestamp_orig = DateTimeUtils.MinValueUtc;
				dbRep.Database.TimestampGet(c_repTimestampKey, out isExact_orig, out timestamp_orig);
				// wait for clock time to change
				DateTime timestamp_now;
				dbRep.Database.GetCurrentTimestamp(out timestamp_now);
				// The new timestamp must differ from the stored one; otherwise readers holding
				// configs stamped with the old value would not see them as outdated.
				while(timestamp_now == timestamp_orig) {
					// interval for dbms clock ticks -> 1/10 second
					Thread.Sleep(100);
					dbRep.Database.GetCurrentTimestamp(out timestamp_now);
				}
				// The database clock is used instead of the local clock so that all clients
				// compare against the same time base.
				dbRep.Database.TimestampSet(c_repTimestampKey, timestamp_now);
			}
			else {
				s_repLocalCacheTimestamp = DateTime.UtcNow;
			}
		}
		
		internal static void DiscardCache() { 
			CachedDbTimestamp.ClearCache();
		}
	}
}
