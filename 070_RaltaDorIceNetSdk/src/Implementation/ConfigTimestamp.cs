/*
 * Keeps a "CONFIG" timestamp that marks the last configuration change. For database repositories
 * the timestamp is stored in the database: reads go through the nested ConfigDatabaseTimestamp,
 * which derives from CachedDatabaseTimestampBase, and UpdateTimestamp writes the database's
 * current time. Any other repository uses one static in-memory value shared by the whole process.
 * DiscardCache clears ConfigDatabaseTimestamp's cache.
 */
using System;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.CoreImpl.Model.Database;
using RaltaDor.IceNet.CoreImpl.Model.InProc;

namespace RaltaDor.IceNet.Sdk.Implementation
{
    internal class ConfigTimestamp
    {
        public ConfigTimestamp()
        {}

        private const string c_timestampName = "CONFIG";

        /// <summary>
        /// Stands in for the stored timestamp when the repository is not a database repository; it
        /// starts at MinValueUtc until the first update.
        /// </summary>
        private static DateTime s_databaseTimestampInProcDummy = Utils.DateTimeUtils.MinValueUtc;
        /// <summary>
        /// The database read goes through ConfigDatabaseTimestamp rather than reading the stored
        /// entry directly.
        /// </summary>
        internal static DateTime GetTimestamp(IRepository pRepository)
        {
            DateTime timestamp = Utils.DateTimeUtils.MinValueUtc;
            var pDbRep = pRepository as IDatabaseRepository;
            if (pDbRep != null)
            {
                timestamp = ConfigDatabaseTimestamp.GetTimestamp(pDbRep);
            }
            else
            {
                // in-proc
                timestamp = s_databaseTimestampInProcDummy;
            }
            return timestamp;
        }

        /// <summary>
        /// Makes the new timestamp differ from the stored one so readers comparing values see a
        /// change.
        /// </summary>
        internal static void UpdateTimestamp(IRepository pRepository)
        {
            var pDbRep = pRepository as IDatabaseRepository;
            if (pDbRep != null)
            {
                DateTime timestamp;
                bool found;
                pDbRep.Database.TimestampGet(c_timestampName, out found, out timestamp);
                DateTime currentDbTimestamp;
                pDbRep.Database.GetCurrentTimestamp(out currentDbTimestamp);
                // Polls the database clock every 100 ms until it moves past the stored value. If
                // both read the same value, the loop waits until the clock advances.
                while (currentDbTimestamp == timestamp)
                {
                    System.Threading.Thread.Sleep(100);
                    pDbRep.Database.GetCurrentTimestamp(out currentDbTimestamp);
                }
                pDbRep.Database.TimestampSet(RaltaDor.IceNet.Sdk.Implementation.ConfigTimestamp.c_timestampName, currentDbTimestamp);
            }
            else
            {
                // in-proc 
                s_databaseTimestampInProcDummy = DateTime.UtcNow;
            }
        }

        internal static void DiscardCache()
        {
            ConfigDatabaseTimestamp.ClearCache();
        }

        /// <summary>
        /// Supplies CachedDatabaseTimestampBase with the raw read of the CONFIG entry and a latency
        /// value.
        /// </summary>
        internal class ConfigDatabaseTimestamp : CachedDatabaseTimestampBase<ConfigDatabaseTimestamp>
        {
            private const int c_latency = 5;

            /// <summary>
            /// IceNetRuntimeException passes through unchanged, and any other non-database
            /// exception is wrapped as an internal error.
            /// </summary>
            protected override DateTime RetrieveTimestamp(IDatabaseRepository pRepository)
            {
                DateTime timestamp = Utils.DateTimeUtils.MinValueUtc;
                try
                {
                    bool found; 
                    pRepository.Database.TimestampGet(RaltaDor.IceNet.Sdk.Implementation.ConfigTimestamp.c_timestampName, out found, out timestamp);
                    // A missing entry reads as MinValueUtc rather than an error.
                    if (!found)
                        timestamp = Utils.DateTimeUtils.MinValueUtc;
                }
                catch(IceNetRuntimeException)
                {
                    throw;
                }
                catch(DatabaseImplException de)
                {
                    // Database errors are handed to CCheckImpl.LogAndThrow; if it returns,
                    // timestamp keeps whatever value it held when the error occurred.
                    CoreImpl.Model.Database.CCheckImpl.LogAndThrow(de);
                }
                catch (Exception ex)
                {
                    throw Utils.ExceptionUtils.CreateInternalError(ex);
                }

                return timestamp;
            }

            /// <summary>
            /// Hands the constant 5 to the base class as its latency.
            /// </summary>
            protected override int Latency
            {
                get
                {
                    return c_latency;
                }
            }
        }

    }
}
