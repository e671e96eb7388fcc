/*
 * Runs a Python script file with IronPython against an IceNet repository. Main parses the command
 * line into CmdLineArguments, then fills the static IceNetApplication settings from a named
 * database service connection, then opens the repository. Inside that open repository it builds
 * the engine and exposes the repository, the business-objects loader and each /param value as
 * script variables, then compiles and executes the file. The static assembly list is filled when
 * scripts call the loader's Load and is read whenever the RequestImplAssemblies handler runs. Any
 * failure is written to standard error and returns -1; success returns 0.
 */
using System;
using System.Collections.Generic;

using Microsoft.Scripting.Hosting;
using Microsoft.Scripting;
using System.Reflection;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

using System.IO;
using System.Text;

namespace RaltaDor.IceNet.Tools.IcePy
{
    class Program
    {
        public class CmdLineArguments
        {
            /// <summary>
            /// The named connection is looked up in Main, and any connection type other than
            /// Database aborts with -1.
            /// </summary>
            [Argument(ArgumentType.Required, HelpText = "The name of the service connection. Must be a database connection. Use the ice.NET Studio SmartClient to edit the service connection settings.",
                LongName = "service", ShortName = "s")]
            public string ServiceName = "";

            [Argument(ArgumentType.AtMostOnce, HelpText = "Enable CLR debugging.", LongName = "debug", ShortName = "dbg")]
            public bool Debug;

            [Argument(ArgumentType.AtMostOnce, HelpText = "The Python runtime waits for a key press before starting. This enables attaching a debugger to icepy.exe. If the /wait parameter is set, debug mode (/debug) is automatically enabled.", LongName = "wait")]
            public bool Wait;

            [Argument(ArgumentType.AtMostOnce, LongName = "help", ShortName = "h")]
            public bool Help;

            /// <summary>
            /// Each value must have the form name=value and becomes a string variable in the script
            /// scope.
            /// </summary>
            [Argument(ArgumentType.Multiple, HelpText = "Parameters can be accessed as global variables in the script.",
                LongName = "parameter", ShortName = "param")]
            public string[] Parameters;

            /// <summary>
            /// Positional argument holding the path of the script that is compiled and executed.
            /// </summary>
            [DefaultArgument(ArgumentType.Required, LongName = "file")]
            public string FileName = "";
        }

        /// <summary>
        /// Handed to scripts as BusinessObjectsAssemblies, so a script can call Load to add
        /// assemblies to the list below.
        /// </summary>
        internal static BusinessObjectsAssemblyLoader s_pBusinessObjectsAssemblyLoader = new BusinessObjectsAssemblyLoader();
        internal static List<Assembly> s_ltBusinessObjectsAssemblies = new List<Assembly>();

        static int Main(string[] args)
        {
            System.Console.WriteLine("ice.NET Python Script Runner (icepy.exe) " + typeof (Program).Assembly.GetName().Version.ToString());
            System.Console.WriteLine("Copyright (c) RaltaDor AG. All rights reserved.");
            System.Console.WriteLine();

            CmdLineArguments pArg = new CmdLineArguments();
            // A failed parse and an explicit /help both print the usage text and the examples,
            // then return -1 without running anything.
            if (!RaltaDor.IceNet.Sdk.Utils.CommandLine.Parser.ParseArguments(args, pArg) || pArg.Help)
            {
                System.Console.WriteLine();
                System.Console.WriteLine("Options:");
                System.Console.WriteLine();
                System.Console.WriteLine(RaltaDor.IceNet.Sdk.Utils.CommandLine.Parser.ArgumentsUsage(typeof(CmdLineArguments)));

                System.Console.WriteLine("Usage examples:");
                System.Console.WriteLine();
                System.Console.WriteLine("    icepy.exe /s:ice4db test.py");
                System.Console.WriteLine();
                System.Console.WriteLine("    icepy.exe /s:ice4db /param:\"folderId=32563\" /param:\"objTypeName=Core.File\" test.py");

                return -1;
            }

            if (pArg.Wait)
            {
                System.Console.WriteLine("Waiting for debugger. Press any key to continue...");
                System.Console.ReadKey();
            }

            ScriptEngine pScriptEngine;
            try
            {
                // With an empty service name no connection settings are applied, and only the user
                // name default below takes effect.
                if(!string.IsNullOrEmpty(pArg.ServiceName))
                {
                    var pConnection = ConnectionSettings.GetConnection(pArg.ServiceName);
                    if(pConnection.ConnectionType != ConnectionSettings.ConnectionType.Database)
                        throw new ApplicationException("Only database connections are allowed for icepy.exe.");

                    IceNetApplication.DatabaseService = pConnection.DatabaseService;
                    IceNetApplication.DatabaseConnectionString = pConnection.DatabaseConnectionString;
                    IceNetApplication.LicenseFilePath = "builtinlicense://RaltaDor.IceNet.Tools.IcePy.license.xml,icepy";
                    IceNetApplication.IceNetUserName = pConnection.User;
                    // Each time IceNet raises this event it gets an array copy of the assemblies
                    // loaded so far, including any a script has already added through the loader.
                    IceNetApplication.RequestImplAssemblies += (sender, e) =>
                    {
                        e.Assemblies = s_ltBusinessObjectsAssemblies.ToArray();
                    };

                    IceNetApplication.RequestVaultProtocol += (sender, e) =>
                    {
                        e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
                    };
                }

                // This also covers a connection whose User is empty, which then runs as
                // "Administrator".
                if (string.IsNullOrEmpty(IceNetApplication.IceNetUserName))
                {
                    IceNetApplication.IceNetUserName = "Administrator";
                }
            }
            catch(Exception ex)
            {
                Console.Error.WriteLine(ex.ToString());
                return -1;
            }

            // Still null if creating the engine failed, which the syntax-error handler checks
            // before asking the engine to format the error.
            pScriptEngine = null;
            try
            {
                // The engine is created and the script runs inside this disposable block, so the
                // repository access ends after execution, also when an exception is thrown.
                using (IceNetApplication.AccessRepository())
                {
                    // /wait also turns on debug mode here, because Debug is set from either
                    // switch.
                    pScriptEngine = IronPython.Hosting.Python.CreateEngine(new Dictionary<string, object> { { "Debug", pArg.Debug || pArg.Wait } });
                    ((IronPython.Compiler.PythonCompilerOptions)pScriptEngine.GetCompilerOptions()).Optimized = false;

                    // Notwendig im IceNet für das Auflösen von Calendar.SpecialDates
                    pScriptEngine.Runtime.LoadAssembly(typeof(string).Assembly);

                    // Ausgaben umlenken.
                    pScriptEngine.Runtime.IO.SetErrorOutput(Console.OpenStandardError(), Encoding.Default);
                    pScriptEngine.Runtime.IO.SetOutput(Console.OpenStandardOutput(), Encoding.Default);

                    ScriptScope pScope = pScriptEngine.CreateScope();
                    // Read only after AccessRepository has been called, so the script receives the
                    // repository opened by the using block.
                    pScope.SetVariable("Repository", IceNetApplication.Repository);
                    pScope.SetVariable("BusinessObjectsAssemblies", s_pBusinessObjectsAssemblyLoader);

                    // Must run before Execute so that parameter variables exist when the script
                    // starts.
                    FeedParameters(pScriptEngine, pScope, pArg.Parameters);

                    pScriptEngine.CreateScriptSourceFromFile(pArg.FileName).Compile().Execute(pScope);
                }
            }
            catch (Microsoft.Scripting.SyntaxErrorException ex)
            {
                // Python syntax errors get a line and column summary plus the engine's own
                // formatting, whereas other exceptions fall through to the plain ToString output
                // below.
                System.Console.Error.WriteLine("Syntax error: line {0} column {1}: {2}", ex.Line, ex.Column, ex.Message);

                if(pScriptEngine != null)
                {
                    var eo = pScriptEngine.GetService<ExceptionOperations>();
                    var s = eo.FormatException(ex);

                    System.Console.Error.WriteLine();
                    System.Console.Error.WriteLine(s);
                }

                return -1;
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex.ToString());
                return -1;
            }

            return 0;
        }

        static void FeedParameters(ScriptEngine pScriptEngine, ScriptScope pScope, string[] parameters)
        {
            if(parameters != null)
            {
                foreach(var parameter in parameters)
                {
                    // The split count of 2 keeps later '=' in the value: "a=b=c" gives name "a"
                    // and value "b=c", while "flag" gives one item and is rejected.
                    var items = parameter.Split(new char[] { '=' }, 2);
                    // The exception leaves the using block and reaches Main's general catch, which
                    // returns -1 before the script runs.
                    if(items.Length != 2)
                        throw new ApplicationException("Malformed parameter expression: " + parameter);

                    // Values stay strings, so "folderId=32563" gives the script the text "32563",
                    // not a number.
                    pScope.SetVariable(items[0], items[1]);
                }
            }

        }

    }
}
