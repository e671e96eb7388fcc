using System;

using RaltaDor.IceNet.Core.Database;


namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Utilities for RepositoryMode maintenance
    /// </summary>
    public static class RepositoryModeUtils
    {
        /// <summary>
        /// Sets the repository mode
        /// While switching off from Development to other mode,
        /// last model and runtime definitions are loaded from database tables.
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="mode"></param>
        public static void SetRepositoryMode(IDatabaseRepository pRepository, RepositoryMode mode)
        {
            // The setter runs inside the delegate passed to DbHelper.RunAsTransaction,
            // so the mode change belongs to that transaction on the repository's database. Calling
            // the setter outside the delegate would write the mode without it.
            CoreImpl.Base.DbHelper.RunAsTransaction(pRepository.Database,
                delegate()
                {
                    RaltaDor.IceNet.CoreImpl.Sdk.MetaDb.SetRuntimeMode(
                        pRepository.Database,
                        mode
                        );
                }
            );
        }

        /// <summary>
        /// Gets the repository mode
        ///		while in Development mode, 
        ///		'ReflectionToolsUtils.ModelTimestamp_Get' and 
        ///		'ReflectionToolsUtils.RuntimeTimestamp_Get' functions return the current timestamp,
        ///		because they are stored in memory.
        ///		Runtime LastModification timestamp is not implemented, and it's value will always be MinValue	
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="mode"></param>
        /// <param name="databaseTimestamp"></param>
        /// <param name="runtimeTimestamp"></param>
        /// <param name="modelTimestamp"></param>
        public static void GetRepositoryStatus(IDatabaseRepository pRepository, out RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            // All five out values are filled by this one call on the repository's database. This
            // wrapper supplies no defaults of its own. Per the summary, the runtime timestamp
            // stays at DateTime.MinValue.
            RaltaDor.IceNet.CoreImpl.Sdk.MetaDb.GetTimestamps(pRepository.Database, out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
        }



    } // end class
} // end namespace
