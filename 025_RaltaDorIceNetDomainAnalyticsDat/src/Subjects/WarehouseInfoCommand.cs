/*
 * Implements two commands, schema and index, that generate the warehouse's SQL schema script or
 * index script and write it to standard output. Both still pass through the base class, so a
 * configuration with a database server is needed before they print anything. The text is written
 * with Console.Write, so the verbosity filter does not affect it.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Subjects
{
    public partial class Warehouse
    {
        [Command(
            "schema",
            Description = "(Generates warehouse database schema and dumps to standart output)")]
        public class SchemaCommand : WarehouseCommandBase<SchemaCommand.CommandLineArguments>
        {
            public class CommandLineArguments : WarehouseCommandBase<Warehouse.SchemaCommand.CommandLineArguments>.CommandLineArgumentsBase
            {
            }

            public SchemaCommand(string[] args)
                : base(args)
            {
            }

            public override int DoExecute()
            {
                var setup = new DataWarehouseSetup();

                // The script goes straight to standard output, so it can be redirected to a file.
                Console.Write(setup.GetSqlSchema());

                return 0;
            }
        }

        [Command(
            "index",
            Description = "(Generates warehouse database indexes and dumps to standart output)")]
        public class IndexCommand : WarehouseCommandBase<IndexCommand.CommandLineArguments>
        {
            public class CommandLineArguments : WarehouseCommandBase<Warehouse.IndexCommand.CommandLineArguments>.CommandLineArgumentsBase
            {
            }

            public IndexCommand(string[] args)
                : base(args)
            {
            }

            public override int DoExecute()
            {
                var setup = new DataWarehouseSetup();

                Console.Write(setup.GetSqlIndexes());

                return 0;
            }
        }
    }
}
