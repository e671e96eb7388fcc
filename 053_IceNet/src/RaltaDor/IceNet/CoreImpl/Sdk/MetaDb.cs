/*
 * Records and reads the repository mode, using the presence of a RUNTIME timestamp in the database
 * as the flag. It also reads the current database time together with the RUNTIME, MODEL and CONFIG
 * timestamps in one call. Both methods handle failures the same way: IceNet runtime exceptions
 * pass through, database-layer exceptions go to CCheckImpl.LogAndThrow, and anything else is
 * wrapped as runtime error 1000.
 */
namespace RaltaDor.IceNet.CoreImpl.Sdk
{
	using RaltaDor.IceNet.Core.Database.Implementation;
	using RaltaDor.IceNet.CoreImpl.Base;
	using RaltaDor.IceNet.CoreImpl.Model.Database;
	using System;

	public static class MetaDb
	{
		private const string TS_RUNTIME = "RUNTIME";

		public static void SetRuntimeMode(IDatabase database, Core.Database.RepositoryMode mode)
		{
			try
			{
				database.TimestampGet(TS_RUNTIME, out bool exists, out DateTime _);
				if (mode == Core.Database.RepositoryMode.Runtime)
				{
					// Runtime mode stamps RUNTIME with the database's own clock; GetTimestamps
					// later reads its mere presence as Runtime.
					database.GetCurrentTimestamp(out DateTime timestamp);
					database.TimestampSet(TS_RUNTIME, timestamp);
				}
				else if (mode == Core.Database.RepositoryMode.Design)
				{
					// Design mode removes the stamp; any other mode value writes nothing but still
					// resets the cache below.
					database.TimestampDelete(TS_RUNTIME);
				}
				// The mode is read through the five-second timestamp cache; it is reset so that a
				// repository created next in this process already has the new mode.
				RuntimeTimestamp.ResetTimestampRuntimeCache();
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				// Caught first so that errors already of this type are not rewrapped by the
				// general handler below.
				throw;
			}
			catch (DatabaseImplException e)
			{
				CCheckImpl.LogAndThrow(e);
				throw;
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}

		public static void GetTimestamps(IDatabase database, out Core.Database.RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
		{
			try
			{
				database.GetCurrentTimestamp(out databaseTimestamp);

				database.TimestampGet(TS_RUNTIME, out bool exists, out runtimeTimestamp);
				mode = exists ? Core.Database.RepositoryMode.Runtime : Core.Database.RepositoryMode.Design;

				// The exists flag is overwritten and never checked here, so a missing MODEL or
				// CONFIG stamp raises no error in this method.
				database.TimestampGet("MODEL", out exists, out modelTimestamp);
				database.TimestampGet("CONFIG", out exists, out configTimestamp);
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				CCheckImpl.LogAndThrow(e);
				throw;
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}
	}
}
