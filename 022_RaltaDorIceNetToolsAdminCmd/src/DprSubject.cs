/*
 * Scans repository objects, either all objects or one type with its subtypes, for traces of one
 * named user, and writes one CSV row per match. AnalyzeCommand ("dpr analyze") works out which
 * findings to check and settles the user's exact stored name. It then opens the output, writes the
 * header row and hands everything to an Analyzer. Analyzer.Iterate first counts the objects for
 * progress display. It then pages through them in ascending Id order, 1000 per query, and passes
 * each object to AnalyzeObject, which tests every relevant finding on its own. The writer,
 * separator and delimiter given to the Analyzer are the same ones used for the header, so header
 * and rows share one CSV dialect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
    #region Data Protection Regulation Subject

    [SubjectAttribute("dpr", Description="Operations for data protection regulation purposes.")]
    public class DprSubject
    {
        #region Analyze

        [CommandAttribute("analyze", Description="")]
        public class AnalyzeCommand : ServiceCommandBase<AnalyzeCommand.CommandLineArguments>
        {
            #region Types

            /// <summary>
            /// Chooses the CSV dialect. Csv uses the CsvWriter defaults, and CsvDE uses ';' between
            /// fields and '"' around them.
            /// </summary>
            public enum Format
            { Csv, CsvDE }

            /// <summary>
            /// Extends the arguments of ServiceCommandBase with the analysis options below.
            /// </summary>
            public class CommandLineArguments : ServiceCommandBase<CommandLineArguments>.CommandLineArgumentsBase
            {
                /// <summary>
                /// When the option is absent, the field keeps the enum default, Csv.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, ShortName = "fmt", LongName = "format",
                    HelpText = "Export format. CsvDE is the Middle-European CSV variant with ';' as separator.")]
                public Format Format;

                /// <summary>
                /// A null or empty path sends all output, header included, to the console.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, ShortName = "o", LongName = "outfile",
                    HelpText = "Output file path. Default is standard output (console).")]
                public string OutputFilePath;

                /// <summary>
                /// Matched exactly first. If that fails, DoExecute tries a case-insensitive match
                /// and may replace this value with the stored casing.
                /// </summary>
                [Argument(ArgumentType.Required, ShortName = "au", LongName = "analyzedusername",
                    HelpText = "User to be analyzed.")]
                public string AnalyzedUsername;

                /// <summary>
                /// Becomes the type name of both queries in Iterate. Null or empty keeps
                /// Core.Object, and because IsExactType is false, subtypes are included either way.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, ShortName = "ot", LongName = "objecttype",
                    HelpText = "Object type filter.")]
                public string ObjectType = null;


                /// <summary>
                /// Combined with ExcludeFinding in DoExecute. Finding.All here stands for every
                /// Finding value.
                /// </summary>
                [Argument(ArgumentType.MultipleUnique, ShortName = "if", LongName = "includefinding",
                    HelpText = "Include analyzer finding.")]
                public Finding[] IncludeFinding;

                /// <summary>
                /// Finding.All here overrides every include and leaves nothing to check.
                /// </summary>
                [Argument(ArgumentType.MultipleUnique, ShortName = "ef", LongName = "excludefinding",
                    HelpText = "Exclude analyzer finding.")]
                public Finding[] ExcludeFinding;
            }

            #endregion

            /// <summary>
            /// Fixed once in the constructor from Format and reused for the header and for every
            /// row.
            /// </summary>
            private char m_separator;
            private char m_delimiter;
            /// <summary>
            /// Points either at the created file or at Console.Out. It is set only inside
            /// DoExecute's using block.
            /// </summary>
            private TextWriter m_output;

            /// <summary>
            /// Rebuilt from scratch on every DoExecute, then handed to the Analyzer.
            /// </summary>
            public List<Finding> RelevantAnalyzers { get; set; }


            public AnalyzeCommand(string[] args)
                : base(args)
            {
                ImplAssemblies.Add(ReflectionUtils.LoadAssembly("RaltaDor.IceNet.Domain"));

                // Arguments is already filled in by the base constructor at this point, so the
                // dialect can be fixed here. CsvDE gives ';' and '"', and any other format gives
                // the CsvWriter defaults.
                m_separator = (Arguments.Format == Format.CsvDE) ? ';' : CsvWriter.DefaultSeparator;
                m_delimiter = (Arguments.Format == Format.CsvDE) ? '"' : CsvWriter.DefaultDelimiter;
            }

            protected override int DoExecute()
            {
                RelevantAnalyzers = new List<Finding>();

                // Excluding All wins over any include and leaves the list empty. Every object is
                // still scanned, but only the header row is written.
                if (Arguments.ExcludeFinding.Any(x => x == Finding.All))
                {
                    RelevantAnalyzers.Clear();
                }
                else
                {
                    if (Arguments.IncludeFinding.Contains(Finding.All))
                    {
                        // Including All expands to every Finding value minus the excluded ones, so
                        // "-if All -ef Name" checks everything except Name. All itself stays in
                        // the list, but AnalyzeObject never tests for it.
                        RelevantAnalyzers = Enum.GetValues(typeof(Finding)).OfType<Finding>().Except(Arguments.ExcludeFinding).ToList();
                    }
                    else
                    {
                        // Otherwise the result is a plain set difference: including Name and
                        // ChangedBy while excluding ChangedBy leaves only Name. With no includes,
                        // the list is empty.
                        RelevantAnalyzers = Arguments.IncludeFinding.Except(Arguments.ExcludeFinding).ToList();
                    }
                }


                IUser curUser;
                if (!Repository.TryGetUserByName(Arguments.AnalyzedUsername, out curUser))
                {
                    // The fallback scans all users ignoring case. Exactly one hit replaces the
                    // given name with the stored casing, which matters because the ChangedBy,
                    // CreatedBy, LockedBy, ACL and qualification checks compare with Equals. Zero
                    // or several hits end the command with -1 before any output is opened.
                    var vsUsers =
                        Repository.GetUsers().Where(
                                     u => u.Name.Equals(Arguments.AnalyzedUsername, StringComparison.InvariantCultureIgnoreCase)).ToArray();
                    if (vsUsers.Length == 1)
                    {
                        Console.WriteLine("User was found, but with different casing. Using correct casing [{0}].", vsUsers.First().Name);
                        Arguments.AnalyzedUsername = vsUsers.First().Name;
                    }
                    else
                    {
                        if (vsUsers.Length == 0)
                            Console.WriteLine("No user with this name [{0}] was found.", Arguments.AnalyzedUsername);
                        else
                            Console.WriteLine("More than one user with this name [{0}] was found.", Arguments.AnalyzedUsername);
                        return -1;
                    }
                }

                // File.CreateText creates or overwrites the file, and the using closes it at the
                // end of the block. With no path the using holds null, so nothing is disposed and
                // Console.Out stays open.
                using (var outfile = !string.IsNullOrEmpty(Arguments.OutputFilePath) ? File.CreateText(Arguments.OutputFilePath) : null)
                {
                    m_output = outfile ?? Console.Out;

                    // The header columns follow the same order as every row AnalyzeObject writes:
                    // object Id, folder Id, type name, object name, analysed user and finding
                    // label.
                    m_output.WriteLine(
                        CsvWriter.Join(
                            new string[]
                                {
                                    "OID",
                                    "FID",
                                    "Type",
                                    "Name",
                                    "User",
                                    "Finding"
                                }, m_separator, m_delimiter));

                    // The Analyzer receives the same writer, separator and delimiter as the
                    // header. Its setters are internal, so the command fills them through this
                    // initializer.
                    var analyzer = new Analyzer(Repository)
                                       {
                                           RelevantAnalyzers = RelevantAnalyzers,
                                           Output = m_output,
                                           Delimiter = m_delimiter,
                                           Seperator = m_separator,
                                           ObjectType = Arguments.ObjectType,
                                           AnalyzedUsername = Arguments.AnalyzedUsername
                                       };

                    // Runs inside the using block, so the output file stays open for every row the
                    // scan writes.
                    analyzer.Iterate();
                }

                return 0;
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Holds the repository and the settings of one scan. Iterate drives the paging, and
    /// AnalyzeObject writes findings to Output using Seperator and Delimiter.
    /// </summary>
    public class Analyzer
    {
        private IDatabaseRepository m_pRepository;

        #region Properties

        public List<Func<IObject, bool>> AnalyzerFunctions { get; set; }

        public string ObjectType { get; set; }

        /// <summary>
        /// Must be filled before Iterate, because AnalyzeObject calls Contains on it for every
        /// finding of every object.
        /// </summary>
        public List<Finding> RelevantAnalyzers { get; internal set;  }

        public TextWriter Output { get; internal set; }

        public char Seperator { get; internal set; }

        public char Delimiter { get; internal set; }

        public string AnalyzedUsername { get; internal set; }

        #endregion

        #region Constructors

        public Analyzer(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;

            AnalyzerFunctions = new List<Func<IObject, bool>>();
        }

        #endregion


        /// <summary>
        /// Runs one count query, then repeated batch queries until a batch comes back empty. It
        /// prints progress on a single console line and ends with totals and elapsed time.
        /// </summary>
        public void Iterate()
        {
            Console.WriteLine("Preparing...");

            // Prepare count query
            var pCountQuery = IceNetSdk.CreateFindQuerySpecification();
            // IsCount with only the Id field asks for the number of matching objects. That number
            // is used only as the denominator of the progress percentage.
            pCountQuery.IsPaged = false;
            pCountQuery.IsCount = true;
            pCountQuery.Range = FindRange.Global;

            // The count query uses the same type filter as the batch queries, so the count covers
            // the same set of objects that the loop pages through.
            pCountQuery.ObjTypeName = "Core.Object";
            if (!string.IsNullOrEmpty(ObjectType))
            {
                pCountQuery.ObjTypeName = ObjectType;
            }
            pCountQuery.IsExactType = false;

            pCountQuery.Fields.Add(new FindField());
            pCountQuery.Fields[0].Name = "Id";
            pCountQuery.Fields[0].ItemType = FindItemType.Object;
            pCountQuery.Fields[0].FieldType = FindFieldType.Id;


            int iTotal = ((FindCountQueryResult)m_pRepository.ExecuteQuery(pCountQuery,
                                                                           pCountQuery.GetParameters())).Count;

            Console.WriteLine("Start analyzing...");

            long iCurrent = 0;
            DateTime dtBegin = DateTime.Now;
            // Holds the lower bound of the next batch. It starts at "-1", and after each batch it
            // takes the last Id returned.
            string sCursorId = "-1";
            DbTable table;
            do
            {
                // The specification is rebuilt on every pass. Only the ProcessedId value changes
                // between passes.
                var pQuery = IceNetSdk.CreateFindQuerySpecification();
                pQuery.IsPaged = false;
                pQuery.IsCount = false;
                pQuery.Range = FindRange.Global;

                pQuery.ObjTypeName = "Core.Object";
                if (!string.IsNullOrEmpty(ObjectType))
                {
                    pQuery.ObjTypeName = ObjectType;
                }
                pQuery.IsExactType = false;

                pQuery.Fields.Add(new FindField());
                pQuery.Fields[0].Name = "Id";
                pQuery.Fields[0].ItemType = FindItemType.Object;
                pQuery.Fields[0].FieldType = FindFieldType.Id;
                // Sorting by Id is what makes the cursor work: the last row carries the highest
                // Id, so the next Greater-than query starts right after it without repeating or
                // skipping objects.
                pQuery.Fields[0].SortPriority = 1;

                pQuery.Fields.Add(new FindField());
                pQuery.Fields[1].Name = "Object";
                pQuery.Fields[1].ItemType = FindItemType.Object;
                pQuery.Fields[1].FieldType = FindFieldType.Object;

                pQuery.Constraints.Add(new FindConstraint()
                {
                    Name = "IdConstraint",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Id,
                    ConstraintType = FindConstraintType.Greater, // Note: performance tweak here!
                    Parameter0Name = "ProcessedId"
                });

                FindQueryParameters pQueryParameters = (FindQueryParameters)pQuery.GetParameters();
                // Caps each batch at 1000. For 2500 objects the batches hold 1000, 1000 and 500
                // rows, and a fourth, empty batch ends the loop.
                pQueryParameters.MaxResults = 1000;

                pQueryParameters.ConstraintValues.Add(new FindConstraintValue("ProcessedId", sCursorId));

                table = (DbTable)m_pRepository.ExecuteQuery(pQuery, pQueryParameters);

                foreach (DbTableRow row in table.Rows)
                {
                    // Items[1] holds the Object field, the second field added to the query.
                    // Items[0] would hold the Id.
                    var pObject = (IObject)row.Items[1];

                    AnalyzeObject(pObject);
                }

                // For 2500 objects against a count of 2500, the progress line reads 40%, 80%, 100%
                // and again 100% after the empty batch.
                iCurrent += table.Rows.Count();
                if (table.Rows.Any())
                {
                    // The cursor is advanced only when the batch had rows. An empty batch leaves
                    // it unchanged, and the loop condition then stops.
                    sCursorId = ((IObject)table.Rows.Last().Items[1]).Id;
                }

                // Called once per batch, after the batch's objects have been analysed and the
                // cursor has been read from them.
                m_pRepository.ResetBuffer();


                // The leading \r rewrites the same console line, and "0.##" keeps up to two
                // decimals, so 1234 of 5000 prints 24.68%.
                System.Console.Write("\r{0:0.##}% completed...",
                                     ((iCurrent / (double)iTotal) * 100));
            } while (table.Rows.Any());

            Console.WriteLine("...done.");
            Console.WriteLine("Processed {0} objects.", iCurrent);
            Console.WriteLine("Elapsed time: {0:c}.", DateTime.Now - dtBegin);
        }

        /// <summary>
        /// Each finding is tested on its own, so one object can produce several rows: an object
        /// whose name contains the user and that the user created yields both ObjectName and
        /// CreatedBy rows. Name, Description, attribute, table-attribute and audit-trail checks
        /// look for the name anywhere, ignoring case, so user "ann" also matches a name such as
        /// "Joanna". The other checks compare the whole value with Equals.
        /// </summary>
        private void AnalyzeObject(IObject pObject)
        {
            if (RelevantAnalyzers.Contains(Finding.Name) && pObject.Name.IndexOf(AnalyzedUsername, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "ObjectName"
                                                    }, Seperator, Delimiter));
            }

            if (RelevantAnalyzers.Contains(Finding.Description) && pObject.Description.IndexOf(AnalyzedUsername, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "Description"
                                                    }, Seperator, Delimiter));
            }

            if (RelevantAnalyzers.Contains(Finding.ChangedBy) && pObject.ChangedBy.Equals(AnalyzedUsername))
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "ChangedBy"
                                                    }, Seperator, Delimiter));
            }

            if (RelevantAnalyzers.Contains(Finding.CreatedBy) && pObject.CreatedBy.Equals(AnalyzedUsername))
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "CreatedBy"
                                                    }, Seperator, Delimiter));
            }

            if (RelevantAnalyzers.Contains(Finding.LockedBy) && pObject.LockedBy.Equals(AnalyzedUsername))
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "LockedBy"
                                                    }, Seperator, Delimiter));
            }

            // Only assigned string values are searched. Any number of matching attributes still
            // yields a single row for the object.
            if (RelevantAnalyzers.Contains(Finding.Attribute) && pObject.GetAttrValues().Any(
                v => v.IsValueAssigned && v.Value is string &&
                    ((string)v.Value).IndexOf(AnalyzedUsername, StringComparison.InvariantCultureIgnoreCase) >= 0))
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "Attributes"
                                                    }, Seperator, Delimiter));
            }


            // The permission check sits in the else branch. It runs only when ObjectACL is not
            // relevant or no ACL entry names the user, so an object reported under ObjectACL is
            // never also reported under ObjectPermission.
            if (RelevantAnalyzers.Contains(Finding.ObjectACL) && m_pRepository.GetAuthorizations(pObject).Any(
                entry => entry.PartyName.Equals(AnalyzedUsername)))
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "ObjectACL"
                                                    }, Seperator, Delimiter));
            }
            else if (RelevantAnalyzers.Contains(Finding.ObjectPermission))
            {
                if (m_pRepository.HasAuthorization(pObject, AnalyzedUsername, 1 /* see right */))
                {
                    Output.WriteLine(CsvWriter.Join(new string[]
                                                        {
                                                            pObject.Id,
                                                            pObject.Folder.Id,
                                                            pObject.ObjType.Name,
                                                            pObject.Name,
                                                            AnalyzedUsername,
                                                            "ObjectPermission"
                                                        }, Seperator, Delimiter));
                }
            }

            if (RelevantAnalyzers.Contains(Finding.ObjectQualification))
            {
                if (m_pRepository.GetQualifications(pObject).Any(entry => entry.PartyName.Equals(AnalyzedUsername)))
                {
                    Output.WriteLine(CsvWriter.Join(new string[]
                                                        {
                                                            pObject.Id,
                                                            pObject.Folder.Id,
                                                            pObject.ObjType.Name,
                                                            pObject.Name,
                                                            AnalyzedUsername,
                                                            "ObjectQualification"
                                                        }, Seperator, Delimiter));
                }
            }

            // The same ACL-or-permission pairing applies to the object's folder. Every object in
            // such a folder reports the folder finding again under its own Id.
            if (RelevantAnalyzers.Contains(Finding.FolderACL) && m_pRepository.GetAuthorizations(pObject.Folder).Any(
                entry => entry.PartyName.Equals(AnalyzedUsername)))
                    {
                        Output.WriteLine(CsvWriter.Join(new string[]
                                                            {
                                                                pObject.Id,
                                                                pObject.Folder.Id,
                                                                pObject.ObjType.Name,
                                                                pObject.Name,
                                                                AnalyzedUsername,
                                                                "FolderACL"
                                                            }, Seperator, Delimiter));
                    }
                    else if (RelevantAnalyzers.Contains(Finding.FolderPermission))
                    {
                         if (m_pRepository.HasAuthorization(pObject.Folder, AnalyzedUsername, 1 /* see right */))
                         {
                            Output.WriteLine(CsvWriter.Join(new string[]
                                                                {
                                                                    pObject.Id,
                                                                    pObject.Folder.Id,
                                                                    pObject.ObjType.Name,
                                                                    pObject.Name,
                                                                    AnalyzedUsername,
                                                                    "FolderPermission"
                                                                }, Seperator, Delimiter));
                         }
                    }

            // The folder's qualification entries must name the user exactly.
            if (RelevantAnalyzers.Contains(Finding.FolderQualification))
            {
                if (m_pRepository.GetQualifications(pObject.Folder).Any(entry => entry.PartyName.Equals(AnalyzedUsername)))
                {
                    Output.WriteLine(CsvWriter.Join(new string[]
                                                        {
                                                            pObject.Id,
                                                            pObject.Folder.Id,
                                                            pObject.ObjType.Name,
                                                            pObject.Name,
                                                            AnalyzedUsername,
                                                            "FoilderQualification"
                                                        }, Seperator, Delimiter));
                }
            }

            // GetTableAttrValues yields one sequence of values per table entry. Any assigned
            // string value in any of them that contains the name counts, and the object yields at
            // most one TableAttributes row.
            if (RelevantAnalyzers.Contains(Finding.TableAttributes) && pObject.GetTableAttrValues().Any(
                 x => x.Any(v => v.IsValueAssigned && v.Value is string &&
                        ((string)v.Value).IndexOf(AnalyzedUsername, StringComparison.InvariantCultureIgnoreCase) >= 0)))
            {
                Output.WriteLine(CsvWriter.Join(new string[]
                                                    {
                                                        pObject.Id,
                                                        pObject.Folder.Id,
                                                        pObject.ObjType.Name,
                                                        pObject.Name,
                                                        AnalyzedUsername,
                                                        "TableAttributes"
                                                    }, Seperator, Delimiter));
            }

            ITraceable pTraceable;
            // Only objects that cast to ITraceable are checked. Their audit trail for "__root" is
            // decoded as UTF-8 and searched as plain text, so the name may match anywhere in the
            // XML, including tags and attribute values.
            if (RelevantAnalyzers.Contains(Finding.AuditTrail) && pObject.TryCast(out pTraceable))
            {
                var content = pTraceable.GetAuditTrailXmlContent("__root");
                string sContent = Encoding.UTF8.GetString(content);
                if (sContent.IndexOf(AnalyzedUsername, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    Output.WriteLine(CsvWriter.Join(new string[]
                                                {
                                                    pObject.Id,
                                                    pObject.Folder.Id,
                                                    pObject.ObjType.Name,
                                                    pObject.Name,
                                                    AnalyzedUsername,
                                                    "AuditTrail"
                                                }, Seperator, Delimiter));
                }
            }
        }
    }
}
