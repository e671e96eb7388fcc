/*
 * Implements the fill command, which builds the warehouse inside the existing database named in
 * the configuration. It creates the schema, loads the data and then builds the indexes, in that
 * order, and returns 0. Any exception stops the sequence, and the base class Execute turns it into
 * exit code -1.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System.Data.OleDb;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Subjects
{
    public partial class Warehouse
    {
        [Command(
            "fill",
            Description = "(Fills data warehouse tables and indexes into an existing database)")]
        public class FillCommand : WarehouseCommandBase<FillCommand.CommandLineArguments>
        {
            public class CommandLineArguments : WarehouseCommandBase<Warehouse.FillCommand.CommandLineArguments>.CommandLineArgumentsBase
            {
            }

            public FillCommand(string[] args)
                : base(args)
            {
            }

            public override int DoExecute()
            {
                var warehouseSetup = new DataWarehouseSetup();

                // Nothing here creates or drops a database, so the configured database must
                // already exist.
                warehouseSetup.CreateSchema(Config.DatabaseName);

                warehouseSetup.FillDatabase(Config.DatabaseName);

                warehouseSetup.CreateIndexes(Config.DatabaseName);

                return 0;
            }
        }
    }
}
