/*
 * Shared base for the fulltext console commands. Execute runs a command's DoExecute, turns any
 * exception into console output and a -1 result, and releases the process-wide write mutex when
 * one was taken. Commands that change index files call AcquireWriteMode first, which uses a named
 * system mutex so only one write-mode instance runs at a time. BasePath resolves the configured
 * index base folder, and every command builds its subfolders on it.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Threading;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Filter;
using RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Storage;
using RaltaDor.IceNet.Domain.Fulltext.Engine;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
    public abstract class FulltextCommandBase<TArguments> : CommandBase<TArguments>
        where TArguments : new()
    {
        internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");

        /// <summary>
        /// Set by AcquireWriteMode and stays null for read-only commands, so Execute skips the
        /// release for them.
        /// </summary>
        private static Mutex s_mutexWrite = null; // singleton

        public abstract int DoExecute();

        internal FulltextCommandBase(string[] args)
            : base(args)
        {
        }

        public override int Execute()
        {
            s_pLog.Debug("Executing command...");

            int nResult = 0;

            try
            {
                nResult = DoExecute();

                // Reached only when DoExecute returned normally. When AcquireWriteMode threw
                // because the mutex already existed, this process never owned it, and the catch
                // path skips the release.
                if (s_mutexWrite != null)
                {
                    s_mutexWrite.ReleaseMutex();
                }
                
            }
            catch (Core.Runtime.IceNetRuntimeException ex)
            {
                Console.WriteLine("ICE-{0}: {1}", ex.ErrorCode, ex.Message);
                Console.WriteLine();
                Console.WriteLine(ex.ToString());
                nResult = -1;
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0}: {1}", ex.GetType().Name, ex.Message);
                Console.WriteLine();
                Console.WriteLine(ex.ToString());
                nResult = -1;
            }

            return nResult;
        }
        #region private

        protected string BasePath
        {
            get
            {
                // The configured IndexBasePath may be relative; it is resolved against the
                // application's location and then normalized to a full path.
                return System.IO.Path.GetFullPath(PathUtils.GetAbsolutePathRelativeToApplication(FulltextEngineConfig.Settings.IndexBasePath));
            
            }
        }
        protected void AcquireWriteMode()
        {
            bool bNew;
            // initiallyOwned is true, so the creating thread owns the mutex at once, and the
            // Global\ prefix makes the name visible across sessions. If the mutex already exists,
            // bNew is false and this call grants no ownership.
            s_mutexWrite = new System.Threading.Mutex(true, "Global\\icefix_singleton", out bNew);
            if (!bNew)
            {
                throw new ApplicationException("Another instance of this program is already running in write mode.");
            }
        }

        protected void Error(Exception ex, string messageFormat, params string[] messageArgs)
        {
            Console.WriteLine(messageFormat, messageArgs);
            s_pLog.ErrorFormat(ex, messageFormat, messageArgs);
        }
        protected void Error(string messageFormat, params string[] messageArgs)
        {
            Console.WriteLine(messageFormat, messageArgs);
            s_pLog.ErrorFormat(messageFormat, messageArgs);
        }

        #endregion
    }
}
