using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    /// <summary>
    /// Defines an abstract base class for installation commands.
    /// </summary>
    public abstract class InstallCommandBase<Args> : CommandBase<Args>
        where Args : InstallCommandBase<Args>.CommandLineArgumentsBase, new()
    {
        /// <summary>
        /// Every exception handler below writes to this log before printing to the console.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        /// <summary>
        /// Extends the abstract base class CommandLineArgumentsBase and adds
        /// the common command line arguments.
        /// </summary>
        public abstract class CommandLineArgumentsBase
        {
            // Defines the argument setting the Help property
            [Argument(ArgumentType.AtMostOnce, LongName = "help", ShortName = "h")]
            public bool Help;

            // Defines the argument setting the NoLogo property
            [Argument(ArgumentType.AtMostOnce, LongName = "nologo",
                HelpText = "Suppress program version information output.")]
            public bool NoLogo;
        }

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the InstallCommandBase's class.
        /// </summary>
        public InstallCommandBase(string[] args) : base(args)
        {
        }

        #endregion Construction and Destruction
        #region Operations

        /// <summary>
        /// Executes the class.
        /// </summary>
        /// <returns>Zero if the class was executed without errors, otherwise a non-zero value.</returns>
        public override int Execute()
        {
            // Every exception from DoExecute is turned into a console message and exit code -1, so
            // the commands never let an exception escape to the caller.
            try
            {
                return DoExecute();
            }
            catch (IceNetException pEx)
            {
                s_pLog.Error(pEx.Message, pEx);
                // Product exceptions are shown with their error code, as "ICE-<code>: <message>".
                Console.WriteLine("ICE-{0}: {1}", pEx.ErrorCode, pEx.Message);
                return -1;
            }
            catch (UnauthorizedAccessException ex)
                when (ex.HResult == -2147024891)
            {
                // The filter matches HRESULT 0x80070005, E_ACCESSDENIED; other
                // UnauthorizedAccessExceptions fall through to the general handler.
                s_pLog.Error(ex.Message, ex);
                Console.WriteLine("Access denied (possibly running without administrative permissions): {0}", ex.Message);
                return -1;
            }
            catch (Exception ex)
            {
                s_pLog.Error(ex.Message, ex);
                Console.WriteLine("{0}", ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
        protected abstract int DoExecute();

        #endregion Operations
    }
}
