/*
 * Shared base for the warehouse subcommands. It declares the common -filename and -verbose
 * arguments, loads the XML configuration and then calls the subclass's DoExecute. That call sits
 * inside error handling that turns any exception into exit code -1. DoExecute runs only when
 * Config.DatabaseServer is set; a missing config file skips Config.Load, so the command then
 * depends on whatever that setting already holds.
 */
using System;
using System.IO;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Subjects
{
    [Subject("warehouse", Description = "")]
    public partial class Warehouse
    {
        public abstract class WarehouseCommandBase<T> 
            : CommandBase<T> where T : WarehouseCommandBase<T>.CommandLineArgumentsBase, new()
        {
            public WarehouseCommandBase(string[] args)
                : base(args)
            {
            }

            public abstract int DoExecute();

            public abstract class CommandLineArgumentsBase
            {
                [Argument(
                    ArgumentType.AtMostOnce,
                    DefaultValue = "config.icedw",
                    LongName = "filename",
                    ShortName = "f",
                    HelpText = "Configuration filename in XML format")]
                public string Filename;

                [Argument(
                    ArgumentType.AtMostOnce,
                    DefaultValue = 0,
                    LongName = "verbose",
                    ShortName = "v",
                    HelpText = "Sets the verbose mode level")]
                public int VerboseLevel;
            }

            void LoadSettingsFile()
            {
                // A missing file is reported here but not treated as an error; Execute decides by
                // checking Config.DatabaseServer. When the default name is missing, the message
                // adds guidance on creating the file or passing /filename.
                if (!File.Exists(Arguments.Filename))
                {
                    if (Arguments.Filename == "config.icedw")
                    {
                        Logger.Info("*** Config file '{0}' not found.", Arguments.Filename);
                        Logger.Info("*** Please create config file or pass the path to your config with /filename:<string> parameter.");
                    }
                    else
                    {
                        Logger.Info("*** Config file '{0}' not found. Exit.", Arguments.Filename);
                    }
                    Logger.Info("");
                    return;
                }
                Config.Load(Arguments.Filename);
                // This is assigned after Load, so the command-line verbosity wins over anything
                // Load may set. When the file is missing it is not applied at all.
                Config.VerboseLevel = Arguments.VerboseLevel;
            }

            public override int Execute()
            {
                LoadSettingsFile();

                int ret = 0;
                try
                {
                    if (!string.IsNullOrEmpty(Config.DatabaseServer))
                        ret = DoExecute();
                    else
                        ret = -1;  // No connection settings in config
                }
                catch (IceNetException ex)
                {
                    // The message goes out at level 0 and the stack trace at level 1, so the
                    // console shows the trace only with -verbose 1 or higher, while the runtime
                    // logger receives both.
                    Logger.Error("ICE-{0}: {1}", ex.ErrorCode, ex.Message);
                    Logger.Error(1,"ICE-{0}: {1}", ex.ErrorCode, ex.StackTrace);
                    return -1;
                }
                catch (Exception ex)
                {
                    Logger.Error("{0}", ex.Message);
                    Logger.Error(1,"{0}", ex.StackTrace);
                    return -1;
                }
                return ret;
            }
        }
    }
}
