using System;
using System.Linq;
using System.Reflection;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace RaltaDor.IceNet.Domain.Subscription.Notify
{
    public class Program : IceNetApplication
    {
        #region Variables
        /// <summary>
        /// A logger can be created by calling <see cref="LoggingUtils.GetLogger(string)"/> method.
        /// The log can be configure in the app.config file. The 'icenotify.exe.config' file can 
        /// also be used to configure the Logging.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nf.ml");
        #endregion

        #region Main Entry Point
        public static void Main(string[] args)
        {
            // Only the first argument selects service mode, and only as exactly "/s" or "-s" after
            // trimming; an empty argument list means interactive.
            bool asService = args.Any() && ( args[0].Trim() == "/s" || args[0].Trim() == "-s" );

            // in service mode we need no logo output.
            if ( !asService && Array.Find( args, ( arg ) => ( arg == "/nologo" || arg == "-nologo" ) ) == null ) {
                // Skipped in service mode, where there is no console to write to.
                Console.WriteLine( "ice.NET Notification Command (icenotify.exe) version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
                Console.WriteLine( "Copyright (c) ZALBEMEX GmbH. All rights reserved." );
                Console.WriteLine( "Runtime: " + RuntimeInformation.FrameworkDescription + "|" + RuntimeInformation.ProcessArchitecture.ToString() + "|" + RuntimeInformation.OSDescription + "|" + RuntimeInformation.OSArchitecture.ToString() );
                Console.WriteLine();
            }

            // Configure Transport Layer Security for all .net communication
            SecurityUtils.ConfigureNetSecurity();

            if ( asService ) {
                s_pLog.Info( "Starting in service mode." );
                try {
                    // Blocks until the service stops; exceptions here are only logged, so the
                    // process exits without signalling an error code.
                    ServiceBase.Run(new ServiceBase[] { new Service1() });
                } catch ( Exception ex ) {
                    s_pLog.ErrorFormat( ex, "Terminated with error: {0}", ex.Message );
                }
            }
            else {
                s_pLog.Info( "Starting in interactive mode." );
                // Its exit code becomes the process exit code in interactive mode.
                Environment.ExitCode = MainInteractive( args );
            }
        }

        /// <summary>
        /// Picks the command named on the command line from all commands in this assembly and
        /// returns that command's exit code.
        /// </summary>
        public static int MainInteractive(string[] args) {
            // Create the command registry encapsulating all commands from
            // the current assembly, i.e. this analysis package contains all commands.
            CommandRegistryEx registry = new CommandRegistryEx("icenotify.exe", Assembly.GetExecutingAssembly());

            // Run the program and parse the command line for which the
            // command name the code searches in the registry.
            // Found commands are created and initialized with the given
            // arguments from the command line.
            return registry.ExecuteCommand(args);
        }

        #endregion

    }
}
