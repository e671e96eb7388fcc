using System;
using System.IO;
using System.Xml;
using NUnit.Framework;
using RaltaDor.PowerTools.CommandLine;
using RaltaDor.PowerTools.Excel.Xml;

namespace PowerTools.Tests
{
    /// <summary>
    /// Found by the registry when Run scans the test assembly; "files" is the first word of every
    /// command line below.
    /// </summary>
    [Subject("files", Description = "File commands.")]
    public class FilesSubject
    {
        public enum Mode { Fast, Safe }

        [Command("copy", Description = "Copies files.")]
        public class CopyCommand : CommandBase<CopyCommand.Args>
        {
            public class Args
            {
                [Argument(ArgumentType.Required, LongName = "target", ShortName = "t", HelpText = "Target folder.")] public string Target;
                [Argument(ArgumentType.Optional, LongName = "retries", DefaultValue = 3)] public int Retries;
                [Argument(ArgumentType.NoValue, LongName = "force")] public bool Force;
                [Argument(ArgumentType.MultipleUnique, LongName = "tag")] public string[] Tags;
                [Argument(ArgumentType.Value, LongName = "mode")] public Mode Mode;
                [DefaultArgument(ArgumentType.MultipleRequired, LongName = "files")] public string[] Files;
            }

            /// <summary>
            /// Set only by Execute, so it stays null when parsing fails and the command never runs.
            /// </summary>
            public static Args Last;
            public CopyCommand(string[] args) : base(args) { }
            public override int Execute() { Last = Arguments; return 7; }
        }
    }

    public class CommandLineTests
    {
        static string Run(out int rc, params string[] args)
        {
            // Cleared per run so a value left by an earlier test cannot pass the null check after
            // a failed parse.
            FilesSubject.CopyCommand.Last = null;
            TextWriter stdout = Console.Out, stderr = Console.Error;
            var text = new StringWriter();
            Console.SetOut(text);
            // Errors and usage go to the same writer as normal output, so one string holds
            // everything the tests look for.
            Console.SetError(text);
            // The finally restores both streams even if ExecuteCommand throws; otherwise later
            // tests would write into this writer.
            try { rc = new CommandRegistryEx("tool", typeof(CommandLineTests).Assembly).ExecuteCommand(args); }
            finally { Console.SetOut(stdout); Console.SetError(stderr); }
            return text.ToString();
        }

        [Test]
        public void CommandOfSubjectRunsWithParsedOptions()
        {
            // Both "/" and "-" prefixes, the short name "t" and a lower-case enum value are
            // accepted. "/tmp/b.txt" still lands in Files, and Retries keeps its default of 3.
            Run(out int rc, "files", "copy", "/t:out", "/force", "/tag:a", "/tag:b", "-mode:safe", "a.txt", "/tmp/b.txt");
            var a = FilesSubject.CopyCommand.Last;
            Assert.AreEqual(7, rc);
            Assert.AreEqual("out", a.Target);
            Assert.AreEqual(3, a.Retries);
            Assert.IsTrue(a.Force);
            Assert.AreEqual(new[] { "a", "b" }, a.Tags);
            Assert.AreEqual(FilesSubject.Mode.Safe, a.Mode);
            Assert.AreEqual(new[] { "a.txt", "/tmp/b.txt" }, a.Files);
        }

        [Test]
        public void MissingRequiredOptionIsReportedNotThrown()
        {
            // One run reports every parse error, here the repeated unique "a" and the absent
            // target, then returns -1 without calling Execute.
            string output = Run(out int rc, "files", "copy", "/tag:a", "/tag:a", "a.txt");
            Assert.AreEqual(-1, rc);
            Assert.IsNull(FilesSubject.CopyCommand.Last);
            StringAssert.Contains("Duplicate value 'a' for argument 'tag'.", output);
            StringAssert.Contains("Missing required argument 'target'.", output);
            StringAssert.Contains("Usage: tool files copy <Arguments>", output);
        }

        [Test]
        public void HelpPrintsUsageLines()
        {
            // With no arguments the subjects are listed with their descriptions.
            StringAssert.Contains("files  File commands.", Run(out int rc));
            string output = Run(out rc, "files", "copy", "/?");
            Assert.AreEqual(-1, rc);
            StringAssert.Contains("Copies files.", output);
            // The runs of spaces are the column padding of the help text, so changing the
            // alignment breaks these expectations.
            StringAssert.Contains("/target:<String>   Target folder. Short form: /t. Required.", output);
            StringAssert.Contains("/retries:<Int32>   Default: 3.", output);
            StringAssert.Contains("/mode:<Fast|Safe>", output);
            StringAssert.Contains("<files>            Required. May be repeated.", output);
        }

        [Test]
        public void ExcelXmlReadsSpreadsheetAsTables()
        {
            const string xml = "<Workbook xmlns='urn:schemas-microsoft-com:office:spreadsheet' xmlns:ss='urn:schemas-microsoft-com:office:spreadsheet'>"
                + "<Worksheet ss:Name='Sheet1'><Table><Row><Cell><Data ss:Type='String'>a</Data></Cell><Cell ss:Index='3'><Data ss:Type='Number'>3</Data></Cell></Row>"
                + "<Row ss:Index='3'><Cell><Data ss:Type='String'>x</Data></Cell></Row></Table></Worksheet></Workbook>";
            var tables = ExcelXml.GetData(XmlReader.Create(new StringReader(xml)));
            Assert.AreEqual("Sheet1", tables[0].Name);
            // ss:Index is 1-based and skipped positions are filled in. The cell at index 3 after
            // "a" gives { "a", "", "3" }, and row index 3 leaves row 2 as an empty array.
            Assert.AreEqual(new[] { new[] { "a", "", "3" }, new string[0], new[] { "x" } }, tables[0].Data);
        }
    }
}
