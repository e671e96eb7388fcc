using System;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Subscription.Notify {
    /// <summary>
    /// Base for the notify commands: runs DoExecute and turns any exception into a logged error, a
    /// console message and exit code -1.
    /// </summary>
    public abstract class NotificationCommandBase<Args> : CommandBase<Args>
        where Args : NotificationCommandLineArgumentsBase, new() {
        /// <summary>
        /// Set once a progress mark (Dot, Star, Cross) has been written, so the next NewLine ends
        /// that progress line.
        /// </summary>
        private bool m_needNewLine;
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nf.ml");

        #region Ctor

        /// <summary>
        ///  Initializes a new instance of the <see cref="NotificationCommandBase&lt;Args&gt;"/> class.
        /// </summary>
        /// <param name="args">The parsed arguments list from the command line.</param>
        public NotificationCommandBase(string[] args)
            : base(args) { }

        #endregion

        #region Command implementation

        /// <summary>
        ///  The actual command execution routine. Called by the Execute method
        ///  in order to handle repository initialization and execution context.
        /// </summary>
        protected abstract int DoExecute();

        /// <summary>
        ///  Executes the command by using the options specified when the command
        ///  instance has been created.
        /// </summary>
        /// <returns>
        ///  The exit code. O means success. Any other value indicates an error.
        /// </returns>
        public override int Execute() {
            int nRc;
            try {
                nRc = DoExecute();
            }
            catch ( IceNetException ex ) {
                // IceNetException output is prefixed with its error code as "ICE-<code>:
                // <message>"; other exceptions print only the message.
                s_pLog.Error( ex.Message, ex );
                Console.WriteLine( "ICE-{0}: {1}", ex.ErrorCode, ex.Message );
                // The full stack trace goes to the console only with --verbose; the log always
                // gets the exception.
                if ( Arguments.Verbose ) {
                    Console.WriteLine( "---" );
                    Console.WriteLine( ExceptionUtils.BuildCompleteStackTrace( ex ) );
                }

                return -1;
            }
            catch ( Exception ex ) {
                s_pLog.Error( ex.Message, ex );
                Console.WriteLine( "{0}", ex.Message );
                if ( Arguments.Verbose ) {
                    Console.WriteLine( "---" );
                    Console.WriteLine( ExceptionUtils.BuildCompleteStackTrace( ex ) );
                }

                return -1;
            }

            // Reached only when DoExecute returned normally, so its own code passes through
            // unchanged, including nonzero values.
            return nRc;
        }

        #endregion

        #region Command Support Functions

        /// <summary>
        ///  An auxiliary method to control output of new lines.
        /// </summary>
        protected string NewLine {
            // Yields a line break only once after progress marks and an empty string otherwise, so
            // output never gets blank lines.
            get {
                if ( m_needNewLine ) {
                    m_needNewLine = false;
                    return Environment.NewLine;
                }
                else {
                    return "";
                }
            }
        }

        /// <summary>
        /// Each progress mark flags that the current console line must be ended before further
        /// text.
        /// </summary>
        protected string Dot {
            get {
                m_needNewLine = true;
                return ".";
            }
        }

        protected string Star {
            get {
                m_needNewLine = true;
                return "*";
            }
        }

        protected string Cross {
            get {
                m_needNewLine = true;
                return "X";
            }
        }

        #endregion
    }
}
