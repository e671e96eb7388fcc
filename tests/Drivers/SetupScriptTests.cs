using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using NUnit.Framework;

namespace Drivers.Tests
{
    /// <summary>
    /// The setup scripts of the SQL Server (049) and Oracle (047) drivers, read from the built assemblies, define every stored
    /// procedure the driver's C# calls, with each parameter the call binds, in its direction (no server is needed).
    /// </summary>
    [TestFixture]
    public class SetupScriptTests
    {
        /// <summary>A procedure call of the driver: procedure name and the bound parameters with their direction (true: output).</summary>
        record Call(string Procedure, List<(string Name, bool Output)> Parameters, string Where);

        /// <summary>
        /// Walks up from the test's bin directory to the folder holding IceNet.sln, because the
        /// driver sources are read from the source tree.
        /// </summary>
        static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "IceNet.sln"))) dir = dir.Parent;
            Assert.IsNotNull(dir, "IceNet.sln not found above the test directory");
            return dir.FullName;
        }

        static string Resource(Assembly assembly, string name)
        {
            // GetManifestResourceStream gives null for an unknown name; the assertion reports
            // which name it was.
            using var stream = assembly.GetManifestResourceStream(name);
            Assert.IsNotNull(stream, name);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Alternatives, in this order: verbatim and interpolated verbatim strings with doubled
        /// quotes, regular strings with backslash escapes, line comments, block comments, and #if
        /// SQL_REPEAT regions. Strings come first, so a "//" inside a literal is not taken for a
        /// comment. Singleline lets "." span lines in block comments and regions.
        /// </summary>
        static readonly Regex Tokens = new Regex(@"(?:\$@|@\$|@)""(?:[^""]|"""")*""|\$?""(?:[^""\\\n]|\\.)*""|//[^\n]*|/\*.*?\*/|#if SQL_REPEAT.*?#endif",
            RegexOptions.Singleline);

        /// <summary>
        /// The procedure calls in the compiled C# files of a driver part: after the procedure's name (a string literal, or a
        /// constant holding it), the parameters added by a helper call (command, "name", type[, value]). A helper whose
        /// name says Output, or one with no value argument, adds an output parameter.
        /// </summary>
        static List<Call> DriverCalls(string part, string procedurePattern, string parameterPattern)
        {
            string root = Path.Combine(RepositoryRoot(), part);
            string csproj = File.ReadAllText(Directory.GetFiles(root, "*.csproj").Single());
            // Files named in Compile Remove (a semicolon-separated list) are not compiled, so
            // their calls must not count. Paths are made absolute so they compare with the files
            // found below src.
            var removed = Regex.Matches(csproj, @"<Compile Remove=""([^""]+)""").SelectMany(m => m.Groups[1].Value.Split(';'))
                .Select(p => Path.GetFullPath(Path.Combine(root, p))).ToHashSet();
            var calls = new List<Call>();
            foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories).Where(f => !removed.Contains(Path.GetFullPath(f))))
            {
                // comments and left-out regions become blanks; string literals stay
                string s = Tokens.Replace(File.ReadAllText(file), m => m.Value.StartsWith("//") || m.Value.StartsWith("/*") || m.Value.StartsWith("#")
                    ? new string(' ', m.Length) : m.Value);
                var sites = new List<(int At, string Procedure)>();
                foreach (Match m in Regex.Matches(s, "\"" + procedurePattern + "\""))
                {
                    // Looks back at most 100 characters for "string NAME =" ending right at the
                    // literal, which makes the literal a constant. Math.Min keeps the window
                    // inside s: a literal at index 30 looks at characters 0 to 29.
                    var constant = Regex.Match(s.Substring(Math.Max(0, m.Index - 100), Math.Min(100, m.Index)), @"string\s+(\w+)\s*=\s*@?$");
                    if (!constant.Success) { sites.Add((m.Index, m.Groups[1].Value)); continue; }
                    string rest = s.Substring(m.Index + m.Length);
                    // A constant's scope ends where the same name is declared again, so methods
                    // that reuse a local name do not share call sites.
                    var next = Regex.Match(rest, @"string\s+" + constant.Groups[1].Value + @"\s*=");
                    string scope = next.Success ? rest.Substring(0, next.Index) : rest;
                    // A use is the constant as the second of two arguments, e.g. "(connection,
                    // ProcName)"; its position is made absolute in s.
                    foreach (Match use in Regex.Matches(scope, @"\(\s*\w+\s*,\s*" + constant.Groups[1].Value + @"\s*\)"))
                        sites.Add((m.Index + m.Length + use.Index, m.Groups[1].Value));
                }
                // Tuples sort by position first, so each site's segment runs up to the next site.
                sites.Sort();
                for (int i = 0; i < sites.Count; i++)
                {
                    int end = i + 1 < sites.Count ? sites[i + 1].At : s.Length;
                    string segment = s.Substring(sites[i].At, end - sites[i].At);
                    // A segment also ends at the next method declaration, so parameters added in a
                    // later method are not counted for this call.
                    var method = Regex.Match(segment, @"\n\s*(public|internal|private|protected)\s[^;=]*\(");
                    if (method.Success) segment = segment.Substring(0, method.Index);
                    // m.Index plus the helper name's length is where the helper's '(' follows.
                    // With three arguments (command, name, type) there is no value, so the
                    // parameter is an output.
                    var parameters = Regex.Matches(segment, @"(\w+)\s*\(\s*[\w.]+\s*,\s*@?""(" + parameterPattern + @")""")
                        .Select(m => (m.Groups[2].Value, m.Groups[1].Value.Contains("Output") || ArgumentCount(segment, m.Index + m.Groups[1].Length) == 3))
                        .ToList();
                    calls.Add(new Call(sites[i].Procedure, parameters, Path.GetFileName(file)));
                }
            }
            return calls;
        }

        /// <summary>The number of arguments of the call whose '(' follows at or after index.</summary>
        static int ArgumentCount(string s, int index)
        {
            // count starts at 1, since a single argument has no comma. Only commas at depth 1
            // count, so nested calls, indexers and initializers are not split. Quoted text is
            // jumped over.
            int depth = 0, count = 1;
            for (int i = s.IndexOf('(', index); i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"') { i = s.IndexOf('"', i + 1); continue; }
                if (c == '(' || c == '[' || c == '{') depth++;
                else if (c == ')' || c == ']' || c == '}') { if (--depth == 0) return count; }
                else if (c == ',' && depth == 1) count++;
            }
            return count;
        }

        /// <summary>Every call names a defined procedure, binds only its parameters in their direction, and binds all of them.</summary>
        static void AssertCallsMatch(List<Call> calls, Dictionary<string, Dictionary<string, bool>> defined, string driver)
        {
            var problems = new List<string>();
            foreach (var call in calls)
            {
                if (!defined.TryGetValue(call.Procedure, out var parameters)) { problems.Add($"{call.Procedure} ({call.Where}) is not defined"); continue; }
                foreach (var (name, output) in call.Parameters)
                {
                    if (!parameters.TryGetValue(name, out bool isOutput)) problems.Add($"{call.Procedure} has no parameter {name}");
                    else if (isOutput != output) problems.Add($"{call.Procedure}: {name} is {(isOutput ? "an output" : "an input")}");
                }
                // Every declared parameter must be bound, including ones the script gives a
                // default.
                foreach (string name in parameters.Keys.Where(p => call.Parameters.All(c => c.Name != p)))
                    problems.Add($"{call.Procedure} ({call.Where}) does not bind {name}");
            }
            int called = calls.Select(c => c.Procedure).Distinct().Count();
            TestContext.WriteLine($"{driver}: {calls.Count} calls of {called} procedures; {defined.Count} procedures defined");
            // If the patterns stopped matching, no calls and no problems would pass silently; more
            // than 200 distinct procedures shows they were found.
            Assert.That(called, Is.GreaterThan(200), "the driver's calls were not found");
            Assert.IsEmpty(problems, string.Join(Environment.NewLine, problems));
        }

        [Test]
        public void SqlServerScriptsDefineEveryProcedureTheDriverCalls()
        {
            var assembly = typeof(RaltaDor.IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup).Assembly;
            var defined = new Dictionary<string, Dictionary<string, bool>>();
            foreach (string script in new[] { "db_schema.sql", "db_procs.sql", "db_data.sql", "db_upgrade.sql", "db_drop.sql" })
            {
                // the batches the setup sends: the lines up to a line starting with GO, whole-line comments left out
                string text = Resource(assembly, "RaltaDor.IceNet.CoreImpl.Database.Sql.Setup." + script);
                var batch = new List<string>();
                foreach (string line in text.Split('\n').Select(l => l.TrimEnd('\r')))
                {
                    // Only a line beginning with GO ends a batch. Whole-line comments are dropped
                    // before parsing.
                    if (!line.StartsWith("GO")) { if (!line.TrimStart(' ', '\t').StartsWith("--")) batch.Add(line); continue; }
                    var fragment = new TSql160Parser(true).Parse(new StringReader(string.Join("\n", batch)), out IList<ParseError> errors);
                    Assert.IsEmpty(errors.Select(e => $"{script}: {e.Message} (line {e.Line} of the batch)"));
                    foreach (var procedure in ((TSqlScript)fragment).Batches.SelectMany(b => b.Statements).OfType<ProcedureStatementBody>())
                        defined[procedure.ProcedureReference.Name.BaseIdentifier.Value] = procedure.Parameters
                            .ToDictionary(p => p.VariableName.Value, p => p.Modifier == Microsoft.SqlServer.TransactSql.ScriptDom.ParameterModifier.Output);
                    batch.Clear();
                }
                // Text after the last GO would never be parsed, so it is refused instead of being
                // silently ignored.
                Assert.IsTrue(batch.All(l => l.Trim().Length == 0), script + " has text after its last GO");
            }
            AssertCallsMatch(DriverCalls("049_IceNet", @"(up_spdm_\w+)", @"@\w+"), defined, "SQL Server");
        }

        [Test]
        public void OracleScriptsDefineEveryProcedureTheDriverCalls()
        {
            var assembly = typeof(RaltaDor.IceNet.CoreImpl.Database.OracleMD.OracleDatabaseSetup).Assembly;
            string prefix = "RaltaDor.IceNet.CoreImpl.Database.OracleMD.Setup.";
            // These scripts are only checked to exist and be non-empty.
            foreach (string script in new[] { "spdm_schema.pdc", "spdm_data.pdc", "spdm_upgrade.sql", "spdm_drop.pdc" })
                Assert.IsNotEmpty(Resource(assembly, prefix + script));
            // Comments are stripped so that commented-out procedures and parameters are not
            // counted.
            string spec = Regex.Replace(Resource(assembly, prefix + "spdm_procs.spc"), "--[^\n]*", "");
            string body = Regex.Replace(Resource(assembly, prefix + "spdm_procs.bdy"), "--[^\n]*", "");
            var defined = new Dictionary<string, Dictionary<string, bool>>();
            foreach (Match m in Regex.Matches(spec, @"PROCEDURE\s+(\w+)\s*(?:\(([^;]*)\))?\s*;"))
            {
                // "IN OUT" is tried before "IN" so it is not read as an input. Both OUT and IN OUT
                // count as output.
                defined[m.Groups[1].Value] = Regex.Matches(m.Groups[2].Value, @"(\w+)\s+(IN\s+OUT|IN|OUT)\s+\w+")
                    .ToDictionary(p => p.Groups[1].Value, p => p.Groups[2].Value != "IN");
                // the body implements the procedure with the specification's parameters
                var implementation = Regex.Match(body, @"PROCEDURE\s+" + m.Groups[1].Value + @"\s*(\(([^;]*?)\))?\s*IS\b");
                Assert.IsTrue(implementation.Success, m.Groups[1].Value + " is not in the package body");
                // Whitespace is collapsed, so only layout may differ between spec and body. A
                // procedure without parameters compares "" with "".
                Assert.AreEqual(Regex.Replace(m.Groups[2].Value, @"\s+", " "), Regex.Replace(implementation.Groups[2].Value, @"\s+", " "), m.Groups[1].Value);
            }
            // Calls name the package-qualified procedure; only the name after "spdm_procs." is
            // compared.
            AssertCallsMatch(DriverCalls("047_OracleOci64", @"spdm_procs\.(up_spdm_\w+)", @"p_\w+|io_cursor\w*"), defined, "Oracle");
        }
    }
}
