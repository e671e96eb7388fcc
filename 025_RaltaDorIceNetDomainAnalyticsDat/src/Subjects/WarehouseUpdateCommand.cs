/*
 * Implements the update command, which rebuilds the warehouse in a freshly named temporary
 * database and then puts it in place of the configured one. The old database is dropped only after
 * the new copy has its schema, data and indexes, so the old data stays available until then. The
 * final step moves the build to the configured name.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Subjects
{
    public partial class Warehouse
    {
        [Command(
            "update",
            Description = "(Updates or creates new data warehouse if it not exists)")]
        public class UpdateCommand : WarehouseCommandBase<UpdateCommand.CommandLineArguments>
        {
            public class CommandLineArguments : WarehouseCommandBase<UpdateCommand.CommandLineArguments>.CommandLineArgumentsBase
            {
            }

            public UpdateCommand(string[] args)
                : base(args)
            {
            }

            public override int DoExecute()
            {
                // Create warehouse database
                var setup = new DataWarehouseSetup();

                string sTempDatabaseName = null;

                try
                {
                    var now = DateTime.UtcNow;
                    var iDayForDbName = (now - new DateTime(2000, 1, 1).ToUniversalTime()).Days;
                    // This is the seconds since midnight UTC, halved, in the range 0 to 43199. At
                    // 12:00:30 it is (43200 + 30) / 2 = 21615, which gives a name like
                    // Dw_9000_21615 for database Dw on day 9000.
                    var iTimeForDbName = (now.Hour * 3600 + now.Minute * 60 + now.Second) / 2;

                    sTempDatabaseName = $"{Config.DatabaseName}_{iDayForDbName}_{iTimeForDbName}";

                    // Two runs within the same two-second window produce the same name, so any
                    // existing database with that name is removed before the build starts.
                    setup.DropDatabase(sTempDatabaseName);

                    setup.CreateDatabase(sTempDatabaseName);

                    setup.CreateSchema(sTempDatabaseName);

                    setup.FillDatabase(sTempDatabaseName);

                    setup.CreateIndexes(sTempDatabaseName);

                    setup.DropDatabase(Config.DatabaseName);   // New database replaces old database

                    var sBuiltDatabaseName = sTempDatabaseName;
                    sTempDatabaseName = null;   // Keep the built database if the move fails

                    setup.MoveDatabase(sBuiltDatabaseName, Config.DatabaseName);
                }
                finally
                {
                    // Always runs, so a failed build leaves no temporary database; once the live
                    // database is dropped, the temporary database is kept.
                    if (!string.IsNullOrEmpty(sTempDatabaseName)) setup.DropDatabase(sTempDatabaseName);
                }

                return 0;
            }
        }
    }
}
