/*
 * Adds a model subject with five commands that work on packages of the repository model. importxpm
 * and exportxpm share a three-column CSV layout of item type, item name and a flag cell. Export
 * writes each package row followed by its object types, their Standard-storage attributes, its
 * relationship types and their Standard-storage attributes, and import reads that back, setting
 * types extended and attributes indexed. export and import move whole packages as XML through the
 * factory's model exporter and updater. countinstances runs one count query per object type and
 * per relationship type and prints each result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
    [Subject("model", Description = "Operations on ice.NET models.")]
    public class ModelSubject
    {
        [Command("importxpm", Description = "Imports XMP setting from selected file.")]
        public class ImportXPMCommand : ServiceCommandBase<ImportXPMCommand.CommandLineArguments>
        {
			public enum Format
			{
				Csv, CsvDE
			}

			public ImportXPMCommand(string[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
				// CsvDE uses ';' as separator and '"' as delimiter, while Csv uses the CsvWriter
				// defaults, so a file must be read in the format it was written with.
				char separator = Arguments.Format == Format.CsvDE ? ';' : CsvWriter.DefaultSeparator;
				char delimiter = Arguments.Format == Format.CsvDE ? '"' : CsvWriter.DefaultDelimiter;

				// The whole file is read and applied inside one repository transaction, and an
				// exception from any row stops the import at that row.
				Repository.ExecuteTransaction(new Transactional(() =>
				{
					using (TextReader tr = File.OpenText(Arguments.FileName))
					{
						using (CsvReader reader = new CsvReader(tr, separator, delimiter))
						{
							// These hold the state of the package block being read: the open
							// package and four maps from item to the flag read for it. All are
							// null until the first Package row, which the type and attribute cases
							// check for.
							IPackage currentPackage = null;
							Dictionary<IObjType, bool> objTypes = null;
							Dictionary<IAttrDef, bool> objAttrDefs = null;
							Dictionary<IRelType, bool> relTypes = null;
							Dictionary<IRelAttrDef, bool> relAttrDefs = null;

							// The first row is a header and is skipped without looking at its
							// contents.
							bool firstLine = true;
							foreach (List<string> row in reader)
                            {
								if (firstLine)
                                {
									firstLine = false;
									continue;
								}

								// Rows whose first cell matches no case are ignored. The type and
								// attribute cases read row[1] and row[2], so their rows need at
								// least three cells.
								string itemType = row[0];

								#region Process Row
								switch (itemType)
								{
									case "Package":
										// close current package if any
										IPackage newPackage = Repository.GetPackageByName(row[1]);
										// A Package row naming the package that is already open
										// keeps the current maps, so that package's rows may be
										// split over consecutive blocks. A package met again after
										// a different one starts with empty maps and is applied a
										// second time.
										if (newPackage == currentPackage)
                                        {
											break;
                                        }
										if (currentPackage != null)
										{
											// The previous package is applied before its maps are
											// replaced, because UpdatePackage sets every item that
											// has no entry back to false.
											UpdatePackage(currentPackage, objTypes, objAttrDefs, relTypes, relAttrDefs);
										}
										// start new package
										objTypes = new Dictionary<IObjType, bool>();
										objAttrDefs = new Dictionary<IAttrDef, bool>();
										relTypes = new Dictionary<IRelType, bool>();
										relAttrDefs = new Dictionary<IRelAttrDef, bool>();
										currentPackage = newPackage;
										break;

									case "ObjType":
										if (objTypes == null)
                                        {
											throw new ApplicationException("Package row is missing before object type");
                                        }
										IObjType objType = Repository.GetObjTypeByName(row[1]);
										// Each item must belong to the open package, otherwise the
										// import stops with an exception naming both.
										if (objType.Package != currentPackage)
                                        {
											throw new ApplicationException(string.Format("Object type [{0}] is not part of package [{1}]", objType.Name, currentPackage.Name));
                                        }
										// Dictionary.Add throws on a second row for the same item,
										// so a duplicate within one package block aborts the
										// import.
										objTypes.Add(objType, IsTrue(row[2]));
										break;

									case "ObjAttrDef":
										if (objAttrDefs == null)
										{
											throw new ApplicationException("Package row is missing before object attribute definition");
										}
										// The name cell holds 'owner type,attribute', for example
										// 'Order,Amount'. Anything that does not split into
										// exactly two parts is rejected, so a name containing a
										// comma cannot be given here.
										string[] items = row[1].Split(',');
										if (items.Length != 2)
                                        {
											throw new ApplicationException("Format mismatch for object attribute definition");
                                        }
										IObjType ownerObjType = Repository.GetObjTypeByName(items[0]);
										IAttrDef attrDef = ownerObjType.GetAttrDefByName(items[1]);
										// Membership is checked through the attribute's own object
										// type, not through the owner named in the cell.
										if (attrDef.ObjType.Package != currentPackage)
										{
											throw new ApplicationException(string.Format("Object attribute definition [{0}] is not part of package [{1}]", row[1], currentPackage.Name));
										}
										objAttrDefs.Add(attrDef, IsTrue(row[2]));
										break;

									case "RelType":
										if (relTypes == null)
                                        {
											throw new ApplicationException("Package row is missing before relationship type");
                                        }
										IRelType relType = Repository.GetRelTypeByName(row[1]);
										if (relType.Package != currentPackage)
										{
											throw new ApplicationException(string.Format("Relationship type [{0}] is not part of package [{1}]", relType.Name, currentPackage.Name));
										}
										relTypes.Add(relType, IsTrue(row[2]));
										break;

									case "RelAttrDef":
										if (relAttrDefs == null)
										{
											throw new ApplicationException("Package row is missing before relationship attribute definition");
										}
										// This reuses the items array from the ObjAttrDef case,
										// and the same 'owner,attribute' layout applies.
										items = row[1].Split(',');
										if (items.Length != 2)
										{
											throw new ApplicationException("Format mismatch for relationship attribute definition");
										}
										IRelType ownerRelType = Repository.GetRelTypeByName(items[0]);
										IRelAttrDef relAttrDef = ownerRelType.GetAttrDefByName(items[1]);
										if (relAttrDef.RelType.Package != currentPackage)
										{
											throw new ApplicationException(string.Format("Relationship attribute definition [{0}] is not part of package [{1}]", row[1], currentPackage.Name));
										}
										relAttrDefs.Add(relAttrDef, IsTrue(row[2]));
										break;
								}
								#endregion
							}
							// close current package if any
							if (currentPackage != null)
							{
								// The last open package has no following Package row to close it,
								// so it is applied here. A file with no Package row changes
								// nothing.
								UpdatePackage(currentPackage, objTypes, objAttrDefs, relTypes, relAttrDefs);
							}
						}
					}
				}));

				Console.WriteLine("Done.");
				return 0;
            }

			/// <summary>
			/// Compares each object type, relationship type and their attributes in the package
			/// with the flags read from the file and prints every difference. An item without a row
			/// counts as false, so leaving it out of the file turns extended or indexed off. In
			/// preview mode only the console line is written; otherwise the repository setter is
			/// called as well.
			/// </summary>
			private void UpdatePackage(IPackage package, Dictionary<IObjType, bool> objTypes, Dictionary<IAttrDef, bool> objAttrDefs, Dictionary<IRelType, bool> relTypes, Dictionary<IRelAttrDef, bool> relAttrDefs)
			{
				foreach (IObjType objType in package.GetObjTypes())
				{
					bool oldExtended = Repository.IsExtended(objType);
					bool newExtended = objTypes.ContainsKey(objType) ? objTypes[objType] : false;
					if (oldExtended != newExtended)
					{
						Console.WriteLine(string.Format("Object type [{0}] new value: {1}", objType.Name, newExtended ? "extended" : "not extended"));
                        if (!Arguments.Preview)
                        {
							Repository.SetExtended(objType, newExtended);
						}
					}

					// Attributes from GetAttrDefs(false) are compared whatever their storage type.
					// One that exportxpm leaves out for its storage type has no row, so it is set
					// to not indexed here.
					foreach (IAttrDef attrDef in objType.GetAttrDefs(false))
					{
						bool oldIndexed = Repository.IsIndexed(attrDef);
						bool newIndexed = objAttrDefs.ContainsKey(attrDef) ? objAttrDefs[attrDef] : false;
						if (oldIndexed != newIndexed)
						{
							// Attributes are printed as 'type,attribute', the same form the import
							// file uses.
							Console.WriteLine(string.Format("Object attribute definition [{0}] new value: {1}", objType.Name + "," + attrDef.Name, newIndexed ? "indexed" : "not indexed"));
							if (!Arguments.Preview)
                            {
								Repository.SetIndexed(attrDef, newIndexed);
							}
						}
					}
				}

				foreach (IRelType relType in package.GetRelTypes())
				{
					bool oldExtended = Repository.IsExtended(relType);
					bool newExtended = relTypes.ContainsKey(relType) ? relTypes[relType] : false;
					if (oldExtended != newExtended)
					{
						Console.WriteLine(string.Format("Relationship type [{0}] new value: {1}", relType.Name, newExtended ? "extended" : "not extended"));
						if (!Arguments.Preview)
						{
							Repository.SetExtended(relType, newExtended);
						}
					}

					foreach (IRelAttrDef relAttrDef in relType.GetAttrDefs())
					{
						bool oldIndexed = Repository.IsIndexed(relAttrDef);
						bool newIndexed = relAttrDefs.ContainsKey(relAttrDef) ? relAttrDefs[relAttrDef] : false;
						if (oldIndexed != newIndexed)
						{
							Console.WriteLine(string.Format("Relationship attribute definition [{0}] new value: {1}", relType.Name + "," + relAttrDef.Name, newIndexed ? "indexed" : "not indexed"));
							if (!Arguments.Preview)
							{
								Repository.SetIndexed(relAttrDef, newIndexed);
							}
						}
					}
				}
			}

			/// <summary>
			/// Null, blank, 'false', 'no' and '-' read as false, in any letter case and with any
			/// surrounding whitespace; every other text reads as true. For example, 'X' and ' 0 '
			/// both give true, while ' No ' gives false.
			/// </summary>
			private bool IsTrue(string cell)
            {
				if (cell == null)
                {
					return false;
                }
				cell = cell.Trim();
				if (cell.Length == 0)
                {
					return false;
                }
                if (String.Equals(cell, "false", StringComparison.OrdinalIgnoreCase) ||
					String.Equals(cell, "no", StringComparison.OrdinalIgnoreCase) ||
					String.Equals(cell, "-", StringComparison.OrdinalIgnoreCase))
                {
					return false;
                }
				return true;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
				[Argument(ArgumentType.Required,
					LongName = "file",
					ShortName = "f",
					HelpText = "Import filename. Extension should be .icexpm.")]
                public string FileName;

                [Argument(ArgumentType.AtMostOnce,
					LongName = "format",
					ShortName = "fmt",
					HelpText = "Import format. CsvDE is the Middle-European CSV variant with ';' as separator.")]
                public Format Format = Format.Csv;

				/// <summary>
				/// Preview still runs the import inside the transaction, so the row checks and
				/// their exceptions still apply; only the setters are skipped.
				/// </summary>
				[Argument(ArgumentType.AtMostOnce,
					LongName = "preview",
					ShortName = "prv",
					HelpText = "Preview mode. Changes will be only written to console.")]
				public bool Preview;
            }
        }

		[Command("exportxpm", Description = "Exports XMP settings from selected packages.")]
        public class ExportXPMCommand : ServiceCommandBase<ExportXPMCommand.CommandLineArguments>
        {
			public enum Format
			{
				Csv,
				CsvDE
			}

			public ExportXPMCommand(string[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
                // All packages are looked up before the output file is created, so a lookup that
                // throws does so before anything is written.
                List<IPackage> packages = new List<IPackage>();
                foreach (string packageName in Arguments.PackageNames)
                {
                    packages.Add(Repository.GetPackageByName(packageName));
                }

				// Every data row is an array as long as this header.
				List<string> columnNames = new List<string>
				{
					"ItemType",
					"ItemName",
					"Extended/Indexed"
				};

				char separator = Arguments.Format == Format.CsvDE ? ';' : CsvWriter.DefaultSeparator;
				char delimiter = Arguments.Format == Format.CsvDE ? '"' : CsvWriter.DefaultDelimiter;
				// File.CreateText replaces any existing file at this path.
				using (StreamWriter fileStream = File.CreateText(Arguments.FileName))
                {
                    using (CsvWriter cw = new CsvWriter(fileStream, separator, delimiter))
                    {
						cw.WriteLine(columnNames.ToArray());

						foreach (IPackage package in packages)
                        {
							string[] row = new string[columnNames.Count];
							// Package rows leave the flag cell null. ConvertAll turns it into an
							// empty string so that the row still has three cells.
							row[0] = "Package";
							row[1] = package.Name;
							row = Array.ConvertAll(row, cell => cell ?? "");
							cw.WriteLine(row);

							foreach (IObjType objType in package.GetObjTypes())
                            {
								row = new string[columnNames.Count];
								row[0] = "ObjType";
								row[1] = objType.Name;
								// 'X' marks an extended type and an empty cell a type that is not
								// extended, and IsTrue on import reads these back as true and
								// false.
								row[2] = Repository.IsExtended(objType) ? "X": "";
								row = Array.ConvertAll(row, cell => cell ?? "");
								cw.WriteLine(row);

                                foreach (IAttrDef attrDef in objType.GetAttrDefs(false))
                                {
                                    // Only attributes with Standard storage are written.
                                    if (attrDef.StorageType == AttrStorageType.Standard)
                                    {
										row = new string[columnNames.Count];
										row[0] = "ObjAttrDef";
										row[1] = objType.Name + "," + attrDef.Name;
										row[2] = Repository.IsIndexed(attrDef) ? "X" : "";
										row = Array.ConvertAll(row, cell => cell ?? "");
										cw.WriteLine(row);
									}
								}
							}

							foreach (IRelType relType in package.GetRelTypes())
							{
								row = new string[columnNames.Count];
								row[0] = "RelType";
								row[1] = relType.Name;
								row[2] = Repository.IsExtended(relType) ? "X" : "";
								row = Array.ConvertAll(row, cell => cell ?? "");
								cw.WriteLine(row);

								foreach (IRelAttrDef relAttrDef in relType.GetAttrDefs())
                                {
									if (relAttrDef.StorageType == AttrStorageType.Standard)
									{
										row = new string[columnNames.Count];
										row[0] = "RelAttrDef";
										row[1] = relType.Name + "," + relAttrDef.Name;
										row[2] = Repository.IsIndexed(relAttrDef) ? "X" : "";
										row = Array.ConvertAll(row, cell => cell ?? "");
										cw.WriteLine(row);
									}
								}
							}
						}
                    }
                }

				Console.WriteLine("Done.");
				return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required,
                    LongName = "file", ShortName = "f",
                    HelpText = "Export filename. Extension should be .icexpm.")]
                public string FileName;

                [Argument(ArgumentType.AtMostOnce,
					LongName = "format", ShortName = "fmt",
					HelpText = "Export format. CsvDE is the Middle-European CSV variant with ';' as separator.")]
                public Format Format = Format.Csv;

                [Argument(ArgumentType.Required | ArgumentType.MultipleUnique,
                    LongName = "packagename", ShortName = "p",
                    HelpText = "Package names to export.")]
                public string[] PackageNames;
            }
        }

        [Command("export", Description = "Exports selected packages.")]
        public class ExportCommand : ServiceCommandBase<ExportCommand.CommandLineArguments>
        {
            public ExportCommand(string[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
                List<IPackage> packages = new List<IPackage>();
                foreach (string packageName in Arguments.PackageNames)
                {
                    packages.Add(Repository.GetPackageByName(packageName));
                }

                XmlDocument doc = new XmlDocument();
                // The exporter writes under a root element named D5. The document is then saved to
                // FileName, replacing any existing file.
                XmlElement elemD5 = doc.CreateElement("D5");
                doc.AppendChild(elemD5);
                XmlFactory.CreateModelExporter(Repository).ExportModel(packages.ToArray(), elemD5);
                doc.Save(Arguments.FileName);
                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                /// <summary>
                /// Neither FileName nor PackageNames is required here, unlike in exportxpm, where
                /// both are required.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce,
                    LongName = "file", ShortName = "f",
                    HelpText = "Export filename. Extension should be .icemodel.")]
                public string FileName;
                
                [Argument(ArgumentType.Multiple,
                    LongName = "packagename", ShortName = "p",
                    HelpText = "Package to be exported (multiple).")]
                public string[] PackageNames;
            }
        }

        [Command("import", Description = "Imports a model file.")]
        public class ImportCommand : ServiceCommandBase<ImportCommand.CommandLineArguments>
        {
            public ImportCommand(string[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
                XmlDocument xdModel = new XmlDocument();
                xdModel.Load(Arguments.FileName);

                IXmlModelUpdater pUpdater = XmlFactory.CreateModelUpdater(Repository);
                pUpdater.AllowPackageSorting = true;
                pUpdater.UseAdvancedAnalysis = true;
                pUpdater.AllowMainTypeTravel = false;
                pUpdater.AllowAttributeTravel = false;
                Repository.ExecuteTransaction(new Transactional(() =>
                {
                    // Only the root's first child element named Model is passed to the updater,
                    // inside one repository transaction.
                    pUpdater.UpdateModel(xdModel.DocumentElement["Model"]);
                }));

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.AtMostOnce,
                    LongName = "file", ShortName = "f",
                    HelpText = "Import filename. Extension should be .icemodel.")]
                public string FileName;
            }
        }

        [Command("countinstances", Description = "Counts instances per object type.")]
        public class CountInstancesCommand : ServiceCommandBase<CountInstancesCommand.CommandLineArguments>
        {
            public CountInstancesCommand(string[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
				// select packages
				List<IPackage> packages = new List<IPackage>();
				// Without package names, every package in the repository is counted.
				if (Arguments.PackageNames == null || Arguments.PackageNames.Length == 0)
                {
					packages.AddRange(Repository.GetPackages());
				}
                else
                {
					// Each name is looked up in the given order, so the output follows the command
					// line.
					packages.AddRange(Arguments.PackageNames.Select(packageName => Repository.GetPackageByName(packageName)));
				}
				
				// count instances
				Repository.CommandTimeout = 3600;
				foreach (IPackage package in packages)
				{
					foreach (IObjType objType in package.GetObjTypes())
					{
						FindQuerySpecification objSpecification = IceNetSdk.CreateFindQuerySpecification();
						objSpecification.Name = "InstanceQuery";
						objSpecification.IsCount = true;
						objSpecification.ObjTypeName = objType.Name;
						// With exact type and global range, each count covers instances of exactly
						// this type across the repository. The count is printed right-aligned in
						// ten columns, for example 'O         42 : TypeName'.
						objSpecification.IsExactType = true;
						objSpecification.Range = FindRange.Global;
						// The query engine takes no query without a field: the count is over the object ids.
						objSpecification.Fields.Add(new FindField());
						objSpecification.Fields[0].Name = "Id";
						objSpecification.Fields[0].ItemType = FindItemType.Object;
						objSpecification.Fields[0].FieldType = FindFieldType.Id;
						// The result is cast to FindCountQueryResult because IsCount is set.
						FindCountQueryResult objResult = (FindCountQueryResult)Repository.ExecuteQuery(objSpecification, objSpecification.GetParameters());
						Console.WriteLine("O {0,10} : {1}", objResult.Count, objType.Name);
					}
					// An empty line separates a package's object counts from its relationship
					// counts, and another empty line ends the package.
					Console.WriteLine();
					foreach (IRelType relType in package.GetRelTypes())
					{
						FindQuerySpecification relSpecification = IceNetSdk.CreateFindQuerySpecification();
						relSpecification.Name = "InstanceQuery";
						relSpecification.IsCount = true;
						// Relationships are counted by starting from any object (Core.Object, with
						// exact type off) and stepping forward along the relationship type. Both
						// the constraint and the counted field are on the relationship id of that
						// step.
						relSpecification.ObjTypeName = "Core.Object";
						relSpecification.IsExactType = false;
						relSpecification.Range = FindRange.Global;
						relSpecification.Constraints.Add(new FindConstraint());
						relSpecification.Constraints[0].Name = "RelationshipIdConstraint";
						relSpecification.Constraints[0].ItemType = FindItemType.Relationship;
						relSpecification.Constraints[0].FieldType = FindFieldType.Id;
						relSpecification.Constraints[0].ConstraintType = FindConstraintType.Symbol;
						relSpecification.Constraints[0].AddSteps = new List<FindAddStep>();
						relSpecification.Constraints[0].AddSteps.Add(new FindAddStep());
						relSpecification.Constraints[0].AddSteps[0].RelTypeName = relType.Name;
						relSpecification.Constraints[0].AddSteps[0].RelDirection = RelDirection.Forward;
						relSpecification.Fields.Add(new FindField());
						relSpecification.Fields[0].Name = "RelationshipId";
						relSpecification.Fields[0].ItemType = FindItemType.Relationship;
						relSpecification.Fields[0].FieldType = FindFieldType.Id;
						relSpecification.Fields[0].AddSteps = new List<FindAddStep>();
						relSpecification.Fields[0].AddSteps.Add(new FindAddStep());
						relSpecification.Fields[0].AddSteps[0].RelTypeName = relType.Name;
						relSpecification.Fields[0].AddSteps[0].RelDirection = RelDirection.Forward;
						FindCountQueryResult relResult = (FindCountQueryResult)Repository.ExecuteQuery(relSpecification, relSpecification.GetParameters());
						Console.WriteLine("R {0,10} : {1}", relResult.Count, relType.Name);
					}
					Console.WriteLine();
				}
				return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Multiple,
                    LongName = "packagename", ShortName = "p",
                    HelpText = "Folder ID.")]
                public string[] PackageNames;
            }
        }
    }
}
