/*
 * Provides the "uom" admin-command subject with two nested commands. The import command reads a
 * unit file and writes its units into the repository inside a single transaction, printing the
 * name of each unit returned. The validate command loads all dimensions, units and synonyms from
 * the unit-of-measure folder and prints errors and warnings for empty, duplicate or unlinked
 * entries. Both constructors add the assembly holding UnitOfMeasureUtils to ImplAssemblies. Both
 * commands return 0 whatever they find.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UnitOfMeasure;
using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;
using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.Collections.Generic;
using System.IO;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
    [Subject("uom", Description = "Operations on ice.NET units of measure.")]
    public class UoMSubject
    {
        #region [Commands]

        [Command("import", Description = "Imports units of measure.")]
        public class ImportCommand : ServiceCommandBase<ImportCommand.CommandLineArguments>
        {
            public ImportCommand(string[] args)
                : base(args) { ImplAssemblies.Add(typeof(UnitOfMeasureUtils).Assembly); }

            protected override int DoExecute()
            {
                // The file is opened before the transaction starts and stays open until
                // ExecuteTransaction returns, so a missing or unreadable file throws before any
                // repository work begins.
                using (var fileStream = File.OpenRead(Arguments.FilePath))
                {
                    // The folder lookup, the import and the printing all run inside the one
                    // Transactional passed here.
                    Repository.ExecuteTransaction(new Transactional(
                        () =>
                        {
                            var folder = Repository.GetFolderByKey("Config.IceNet.UnitOfMeasure");
                            // Arguments.Replace is passed straight through from the command line;
                            // the returned units are enumerated once, only to print their names.
                            var units = UnitOfMeasureUtils.ImportUnits(Repository, folder, fileStream, Arguments.Replace, false);
                            foreach (var unit in units)
                            {
                                Console.WriteLine(unit.Name);
                            }
                        }
                    ));
                }

                // Reached only if opening the file and running the transaction did not throw;
                // exceptions are not caught in this method.
                return 0;
            }

            /// <summary>
            /// Declared with new so it hides the inherited nested type of the same name; it adds a
            /// required file path and an optional replace flag to the base arguments.
            /// </summary>
            public new class CommandLineArguments : ServiceCommandBase<ImportCommand.CommandLineArguments>.CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "The file to be imported in .icedata format.")]
                public string FilePath;

                /// <summary>
                /// When the option is not given, the field keeps the bool default of false.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "replace", ShortName = "r", HelpText = "Indicates whether the import shpuld replace all existing units. Defaults to false..")]
                public bool Replace;
            }
        }

        [Command("validate", Description = "Validates the stored units of measure.")]
        public class ValidateCommand : ServiceCommandBase<ValidateCommand.CommandLineArguments>
        {
            public ValidateCommand(string[] args)
                : base(args) { ImplAssemblies.Add(typeof(UnitOfMeasureUtils).Assembly); }

            protected override int DoExecute()
            {
                // Dimensions, units and synonyms are all read using this one folder's Id; each
                // list is loaded once and then walked by the checks below.
                var folder = Repository.GetFolderByKey("Config.IceNet.UnitOfMeasure");

                var query0 = new FindAllDimensionsQuery(Repository);
                var dimensions = query0.Execute(folder.Id);

                var query1 = new FindAllUnitsQuery(Repository);
                var units = query1.Execute(folder.Id);

                var query2 = new FindAllSynonymsQuery(Repository);
                var synonyms = query2.Execute(folder.Id);

                var dimensionSymbols = new HashSet<String>(); // dimensionSymbols in Dimensions.
                var unitSymbols = new HashSet<String>(); // unit and synonyms symbols in Units and Synonyms.

                // An empty or null symbol is reported and never recorded; a repeated symbol is
                // reported as a duplicate, so the first occurrence wins. Example: symbols L, M, L
                // give one duplicate error, for the third dimension.
                foreach (var dimension in dimensions)
                {
                    if (String.IsNullOrEmpty(dimension.CatalogSymbol))
                    {
                        Console.WriteLine("Error: Dimension [ID={0}] has empty catalog symbol.", dimension.Id);
                    }
                    else if (dimensionSymbols.Contains(dimension.CatalogSymbol))
                    {
                        Console.WriteLine("Error: Dimension [ID={0}] has duplicate catalog symbol [{1}].", dimension.Id, dimension.CatalogSymbol);
                    }
                    else
                    {
                        dimensionSymbols.Add(dimension.CatalogSymbol);
                    }
                }

                foreach (var unit in units)
                {
                    if (String.IsNullOrEmpty(unit.CatalogSymbol))
                    {
                        Console.WriteLine("Error: Unit [ID={0}] has empty catalog symbol.", unit.Id);
                    }
                    else if (unitSymbols.Contains(unit.CatalogSymbol))
                    {
                        Console.WriteLine("Error: Unit [ID={0}] has duplicate catalog symbol [{1}].", unit.Id, unit.CatalogSymbol);
                    }
                    else
                    {
                        unitSymbols.Add(unit.CatalogSymbol);
                    }
                }

                // Synonyms share unitSymbols with units, so a synonym matching any unit symbol or
                // an earlier synonym is a duplicate; this relies on the unit loop running first.
                // Example: unit "m" plus synonym "m" reports an error citing the synonym's UnitId.
                foreach (var synonym in synonyms)
                {
                    if (String.IsNullOrEmpty(synonym.CatalogSymbol))
                    {
                        Console.WriteLine("Error: Unit [ID={0}] has a synonym with empty catalog symbol.", synonym.UnitId);
                    }
                    else if (unitSymbols.Contains(synonym.CatalogSymbol))
                    {
                        Console.WriteLine("Error: Unit [ID={0}] has a synonym with duplicate catalog symbol [{1}].", synonym.UnitId, synonym.CatalogSymbol);
                    }
                    else
                    {
                        unitSymbols.Add(synonym.CatalogSymbol);
                    }
                }


                // Holds the DimensionId of every unit that has one, so the next loop can find
                // dimensions that no unit refers to.
                var attachedDimensionIds = new HashSet<String>();

                foreach (var unit in units)
                {
                    if (String.IsNullOrEmpty(unit.DimensionId))
                    {
                        Console.WriteLine("Error: Unit [ID={0}] with catalog symbol [{1}] has no dimension attached.", unit.Id, unit.CatalogSymbol);
                    }
                    else
                    {
                        attachedDimensionIds.Add(unit.DimensionId);
                    }
                }

                // A dimension that no unit refers to is only a warning; dimensions with empty
                // symbols are still checked here.
                foreach (var dimension in dimensions)
                {
                    if (!attachedDimensionIds.Contains(dimension.Id))
                    {
                        Console.WriteLine("Warning: Dimension [ID={0}] with catalog symbol [{1}] has no unit attached .", dimension.Id, dimension.CatalogSymbol);
                    }
                }

                // Returns 0 even after errors were printed, so the outcome shows only in the
                // console output.
                return 0;
            }

            /// <summary>
            /// No options beyond those of the base arguments class.
            /// </summary>
            public new class CommandLineArguments : ServiceCommandBase<ValidateCommand.CommandLineArguments>.CommandLineArgumentsBase
            {

            }
        }

        #endregion
    }
}
