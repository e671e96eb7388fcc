/*
 * Implements the "queue" command-line subject, a set of subcommands that clean up, purge, delete,
 * install, list, lock, unlock, configure, show and validate batch queues. Most commands first
 * require database mode and then work inside a BatchHubApplication.AccessRepository() scope,
 * reading and writing through BatchHubApplication.Repository; list, and the all-queues branch of
 * purge, fetch queue info through the BatchHub.AccessService() service instead. Cleanup and purge
 * delete jobs in loops: each pass opens a fresh repository scope, fetches at most ChunkSize jobs,
 * and destroys them in transactions of 100. Validate pages through two sources, scheduling records
 * and job objects, and walks them together by numeric object id to report records present in only
 * one of them or fields that disagree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Domain.BatchHub.Engine;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;

using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Xml;


namespace RaltaDor.IceNet.Domain.BatchHub.Command;


[Subject("queue", Description = "Operations on queues.")]
public class QueueSubject
{
    /// <summary>
    /// Logger shared by every nested command through the static WriteLine helper below.
    /// </summary>
    internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.cm");

    /// <summary>
    /// Sends debug messages to the log only; any other message goes to the log at info level and is
    /// also printed to the console.
    /// </summary>
    internal static void WriteLine(string message, bool debug = false)
    {
        if (debug)
        {
            s_pLog.Debug(message);
        }
        else
        {
            s_pLog.Info(message);            
            Console.WriteLine(message);
        }
    }

    // - Cleanup Command ---------------------------------------------------------------------------
    [Command("cleanup", Description = "Deletes all expired jobs.")]
    public class CleanupCommand : ServiceCommandBase<CleanupCommand.CommandLineArguments>
    {
        /// <summary>
        /// Hands the raw command-line tokens to the base class; DoExecute reads the resulting
        /// values through Arguments, typed by the nested CommandLineArguments class.
        /// </summary>
        public CleanupCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            /// <summary>
            /// Left null by default, so a run must either set this or set /allqueues, as DoExecute
            /// checks.
            /// </summary>
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name.")]
            public string? QueueName;

            /// <summary>
            /// When set, the queue list comes from the job type's subtypes and any /queuename value
            /// is ignored.
            /// </summary>
            [Argument(HelpText = "Cleanup all queues, overwrites /queuename.", LongName = "allqueues", ShortName = "aq")]
            public bool AllQueues;

            [Argument(LongName
                = "progressindicator", ShortName = "pi", HelpText = "Show a progress indicator.")]
            public bool ProgressIndicator;

            /// <summary>
            /// Zero, the default, or any negative value means no limit, because every check on it
            /// tests for greater than zero.
            /// </summary>
            [Argument(LongName
                = "maxjobs", ShortName = "m", HelpText = "Maximum number of jobs to be deleted. Defaults to all expired jobs.")]
            public int MaxItems;

            /// <summary>
            /// Number of expired jobs fetched per repository scope. With MaxItems 2500 and
            /// ChunkSize 1000, the passes ask for 1000, 1000 and then 500 jobs.
            /// </summary>
            [Argument(LongName
                = "chunksize", ShortName = "cs", HelpText = "Maximum number of jobs to be deleted before memory buffer reset. Defaults to 1000.")]
            public int ChunkSize = 1000;
        }

        /// <summary>
        /// Collects the queue names first, then for each queue repeats fetch-and-delete passes
        /// until no expired job is returned or MaxItems is reached, and returns 0 when all queues
        /// are done.
        /// </summary>
        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The cleanup command is available on database mode only.");
            }

            // An empty string counts as missing here, the same as null.
            if (String.IsNullOrEmpty(Arguments.QueueName)
                && !Arguments.AllQueues)
            {
                throw new ApplicationException("Either the /queuename or the /allqueues argument must be specificed.");
            }

            // The names are gathered inside a short repository scope of their own; each deletion
            // pass later opens a separate scope.
            var pQueueList = new List<string>();

            using (BatchHubApplication.AccessRepository())
            {
                if (Arguments.AllQueues)
                {
                    // This command uses GetAllSubtypes, while lock, unlock, showconfig and
                    // validate use GetSubtypes to build their all-queues lists.
                    pQueueList.AddRange(
                        BatchHubApplication.Repository.GetObjTypeByName("IceNet.BatchHub.Job").GetAllSubtypes().Select(q => q.Name));
                }
                else
                {
                    // QueueName is non-empty here, because the check above throws when it is empty
                    // and AllQueues is false.
                    pQueueList.Add(Arguments.QueueName!);
                }
            }

            foreach (var queueName in pQueueList)
            {
                Console.WriteLine("Cleanup Queue [Name={0}]...", queueName);

                // Counts deleted jobs across all passes for this queue; it numbers the log lines
                // and is compared against MaxItems.
                var totalCount = 0;
                var exit = false;
                // Every pass opens and disposes its own repository scope, which is the
                // memory-buffer reset that the chunksize help text refers to.
                while (!exit)
                {
                    try
                    {
                        using (BatchHubApplication.AccessRepository())
                        {
                            // clean up expired jobs
                            var numJobs = Arguments.MaxItems > 0
                                ? Math.Min(Arguments.ChunkSize, Arguments.MaxItems - totalCount)
                                : Arguments.ChunkSize;
                            // Asks for at most numJobs expired jobs of this queue; an empty result
                            // ends the loop below.
                            var job = BatchHubUtils.GetExpiredJobs(BatchHubApplication.Repository, queueName, numJobs);

                            if (job.Count > 0)
                            {
                                // Pairs each job with its position and groups by position divided
                                // by 100, so a chunk of 250 jobs becomes groups 0, 1 and 2 holding
                                // 100, 100 and 50 jobs.
                                foreach (var group in
                                         job.Select((job, i) => new { Index = i, Job = job }).GroupBy(x => x.Index / 100))
                                {
                                    // Each group of at most 100 deletions runs in its own
                                    // transaction, and the COMMIT line is printed as the last step
                                    // inside it.
                                    BatchHubApplication.Repository.ExecuteTransaction(new Transactional(() =>
                                    {
                                        foreach (var queueJob in group)
                                        {
                                            WriteLine($"[{totalCount,5}] Deleting job [ID={queueJob.Job.Name}], Status: {queueJob.Job.Status}...");
                                            queueJob.Job.Destroy();
                                            // The lambda captures totalCount, so this increment
                                            // updates the counter seen by the MaxItems check after
                                            // the groups.
                                            totalCount++;
                                        }
                                        WriteLine("*** COMMIT ***");
                                    }));
                                }
                            }
                            else
                            {
                                // No expired jobs remain for this queue.
                                exit = true;
                            }

                            // Stops once the cap is reached; because numJobs never asks for more
                            // than what remains, totalCount normally lands exactly on MaxItems.
                            if (Arguments.MaxItems > 0 && totalCount >= Arguments.MaxItems)
                            {
                                exit = true;
                            }
                        }
                    }
                    catch (ModelException mx) when (mx.ErrorCode == 2800)
                    {
                        WriteLine($"Cleanup info: Job Object [ID={mx.ErrorValues[0]}] not found => cleanup skipped for this job.");
                    }
                }
                // Goes through WriteLine, so the summary is both logged and printed.
                WriteLine($"Deleted {totalCount} jobs from Queue [Name={queueName}].");
            }
            return 0;
        }
    }

    // - Delete Command ----------------------------------------------------------------------------
    [Command("delete", Description = "Deletes a queue.")]
    public class DeleteCommand : ServiceCommandBase<DeleteCommand.CommandLineArguments>
    {
        public DeleteCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            /// <summary>
            /// Used as given when /queuename is omitted.
            /// </summary>
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name. Defaults to 'Default'.")]
            public string QueueName = "Default";

            [Argument(HelpText = "Actually delete the queue. If /force is not set, the deletion is just reported.", ShortName = "f", LongName = "force")]
            public bool Force;
        }

        /// <summary>
        /// With /force the queue is removed through DeleteQueue; without it only GetQueueByName is
        /// called and the output is marked as report only.
        /// </summary>
        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The delete command is available on database mode only.");
            }

            using (BatchHubApplication.AccessRepository())
            {
                if (Arguments.Force)
                {
                    BatchHubUtils.DeleteQueue(BatchHubApplication.Repository, Arguments.QueueName!);
                    // NewLine comes from the base class and is prepended to the message.
                    Console.WriteLine(NewLine + "Deleted Queue [Name={0}].", Arguments.QueueName);
                }
                else
                {
                    BatchHubUtils.GetQueueByName(BatchHubApplication.Repository, Arguments.QueueName!);
                    Console.WriteLine(NewLine + "Deleted Queue [Name={0}] (report only).", Arguments.QueueName);
                }
            }
            return 0;
        }
    }


    // - Install Command ----------------------------------------------------------------------------
    [Command("install", Description = "Installs or updates queues from one or multiple .icequeue file(s).")]
    public class InstallCommand : ServiceCommandBase<InstallCommand.CommandLineArguments>
    {
        public InstallCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            /// <summary>
            /// Declared both required and repeatable, which the null-forgiving use of FileNames in
            /// DoExecute relies on.
            /// </summary>
            [Argument(ArgumentType.Required | ArgumentType.Multiple, HelpText = "Queue file name. Argument can be specified more than once.", LongName = "file", ShortName = "f")]
            public string[]? FileNames;
        }

        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The install command is available on database mode only.");
            }

            // A single repository scope covers every file; an exception while reading or importing
            // one file ends the loop, so later files are not processed.
            using (BatchHubApplication.AccessRepository())
            {
                foreach (string fileName in Arguments.FileNames!)
                {
                    Console.WriteLine("Installing [" + fileName + "]...");

                    // The whole file is read into memory and handed to a new importer, one
                    // importer per file.
                    var content = File.ReadAllBytes(fileName);
                    QueueModelImporter importer = new QueueModelImporter(BatchHubApplication.Repository);
                    importer.Import(content);

                    Console.WriteLine("...done.");
                }
            }
            return 0;
        }
    }

    // - List ---------------------------------------------------------------------------------
    [Command("list", Description = "Lists all queues.")]
    public class ListCommand : ServiceCommandBase<ListCommand.CommandLineArguments>
    {
        public ListCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
        }

        /// <summary>
        /// Has no database-mode check, because it asks the service for the queue list; CheckResult
        /// is applied to the call's return value, and each queue prints as
        /// Name|DisplayName|Description.
        /// </summary>
        protected override int DoExecute()
        {
            using (var batchHubAccess = BatchHub.AccessService())
            {
                batchHubAccess.Service.BatchQueueGetList(out var queues).CheckResult();

                foreach (var queue in queues)
                {
                    Console.WriteLine(queue.Name + "|" + queue.DisplayName + "|" + queue.Description);
                }
            }
            return 0;
        }
    }

    // - LockCommand -------------------------------------------------------------------------------------
    [Command("lock", Description = "Sets the scheduling lock for a specific queue or all queues.")]
    public class LockCommand : ServiceCommandBase<LockCommand.CommandLineArguments>
    {
        public LockCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            /// <summary>
            /// Used when /all is not given.
            /// </summary>
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name. Defaults to 'Default'.")]
            public string QueueName = "Default";

            [Argument(HelpText = "Lock all queues.", ShortName = "a", LongName = "all")]
            public bool All;
        }

        /// <summary>
        /// Builds the target list from either the job type's subtypes or the single queue name,
        /// then sets each queue's scheduling lock inside its own transaction.
        /// </summary>
        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The lock command is available on database mode only.");
            }

            using (BatchHubApplication.AccessRepository())
            {
                var queues = new List<string>();

                if (Arguments.All)
                {
                    queues.AddRange(BatchHubApplication.Repository.GetObjTypeByName("IceNet.BatchHub.Job").GetSubtypes().Select(q => q.Name));
                }
                else
                {
                    queues.Add(Arguments.QueueName!);
                }

                foreach (string queueName in queues)
                {
                    // The config object is fetched outside the transaction and then changed inside
                    // it.
                    var config = BatchHubUtils.GetQueueConfig(BatchHubApplication.Repository, queueName);

                    BatchHubApplication.Repository.ExecuteTransaction(new Transactional(() =>
                    {
                        config.SchedulingLock = true;
                        // Called inside the same transaction as the change, after the property has
                        // been set.
                        ConfigUtils.UpdatedConfig(BatchHubApplication.Repository);
                    }));

                    Console.WriteLine("Locked Queue [Name={0}].", queueName);
                }
            }

            return 0;
        }
    }

    // - UnlockCommand -------------------------------------------------------------------------------------
    [Command("unlock", Description = "Releases the scheduling lock for a specific queue or all queues.")]
    public class UnlockCommand : ServiceCommandBase<UnlockCommand.CommandLineArguments>
    {
        public UnlockCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            /// <summary>
            /// Used when /all is not given.
            /// </summary>
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name. Defaults to 'Default'.")]
            public string QueueName = "Default";

            [Argument(HelpText = "Unlock all queues.", ShortName = "a", LongName = "all")]
            public bool All;
        }

        /// <summary>
        /// Works the same way as lock, looping over one queue or all subtypes, and clears
        /// IsSchedulingLockAssigned on each queue's config inside its own transaction.
        /// </summary>
        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The unlock command is available on database mode only.");
            }

            using (BatchHubApplication.AccessRepository())
            {
                var queues = new List<string>();

                if (Arguments.All)
                {
                    queues.AddRange(BatchHubApplication.Repository.GetObjTypeByName("IceNet.BatchHub.Job").GetSubtypes().Select(q => q.Name));
                }
                else
                {
                    queues.Add(Arguments.QueueName!);
                }

                foreach (string queueName in queues)
                {
                    var config = BatchHubUtils.GetQueueConfig(BatchHubApplication.Repository, queueName);
                    BatchHubApplication.Repository.ExecuteTransaction(new Transactional(() =>
                    {
                        config.IsSchedulingLockAssigned = false;
                        ConfigUtils.UpdatedConfig(BatchHubApplication.Repository);
                    }));

                    Console.WriteLine("Unlocked Queue [Name={0}].", queueName);
                }
            }

            return 0;
        }
    }

    // - PurgeCommand -------------------------------------------------------------------------------
    [Command("purge", Description = "Deletes all jobs from the queue.")]
    public class PurgeCommand : ServiceCommandBase<PurgeCommand.CommandLineArguments>
    {
        public PurgeCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            /// <summary>
            /// Defaults to an empty string, so the queue-name check in DoExecute throws unless this
            /// or /allqueues is set.
            /// </summary>
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name.")]
            public string QueueName = "";

            [Argument(HelpText = "Purge all queues, overwrites /queuename.", LongName = "allqueues", ShortName = "aq")]
            public bool AllQueues;

            /// <summary>
            /// Without this flag, PurgeQueue only lists the jobs of the first chunk and deletes
            /// nothing.
            /// </summary>
            [Argument(HelpText = "Actually delete the selected jobs. If /force is not set, the jobs are just reported.", ShortName = "f", LongName = "force")]
            public bool Force;

            [Argument(LongName
                = "progressindicator", ShortName = "pi", HelpText = "Show a progress indicator.")]
            public bool ProgressIndicator;

            /// <summary>
            /// Zero or a negative value means no limit, as only values above zero are checked.
            /// </summary>
            [Argument(LongName
                = "maxjobs", ShortName = "m", HelpText = "Maximum number of jobs to be deleted. Defaults to all jobs.")]
            public int MaxItems;

            /// <summary>
            /// Number of jobs fetched per repository scope in PurgeQueue.
            /// </summary>
            [Argument(LongName
                = "chunksize", ShortName = "cs", HelpText = "Maximum number of jobs to be deleted before memory buffer reset. Defaults to 1000.")]
            public int ChunkSize = 1000;
        }

        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The purge command is available on database mode only.");
            }

            if (String.IsNullOrEmpty(Arguments.QueueName)
                && !Arguments.AllQueues)
            {
                throw new ApplicationException("Either the /queuename or the /allqueues argument must be specificed.");
            }

            // In the all-queues case the names come from the service, and each PurgeQueue call
            // then opens its own repository scopes.
            if (Arguments.AllQueues)
            {
                BatchQueueInfo[] queues;
                using (var batchHubAccess = BatchHub.AccessService())
                {
                    batchHubAccess.Service.BatchQueueGetList(out queues).CheckResult();
                }

                foreach (var queue in queues)
                {
                    Console.WriteLine(NewLine + "=== Purging queue [" + queue.Name + "] ===");
                    PurgeQueue(queue.Name);
                    Console.WriteLine(NewLine);
                }
            }
            else
            {
                PurgeQueue(Arguments.QueueName);
            }

            return 0;
        }

        /// <summary>
        /// Deletes or reports the jobs of one queue in chunks. Each pass opens a new repository
        /// scope, looks the queue up again, fetches at most numJobs objects of its type, and in
        /// force mode destroys them in transactions of 100. totalCount carries across passes for
        /// numbering and the MaxItems cap.
        /// </summary>
        void PurgeQueue(string queueName)
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The purge command is available on database mode only.");
            }

            var totalCount = 0;

            // purge jobs
            var exit = false;
            while (!exit)
            {
                using (BatchHubApplication.AccessRepository())
                {
                    // purge jobs
                    var queue = BatchHubUtils.GetQueueByName(BatchHubApplication.Repository, queueName);
                    var numJobs = Arguments.MaxItems > 0
                        ? Math.Min(Arguments.ChunkSize, Arguments.MaxItems - totalCount)
                        : Arguments.ChunkSize;
                    // numJobs caps how many objects one pass loads; with MaxItems 1500 and
                    // ChunkSize 1000, the first pass asks for 1000 and the second for 500.
                    var jobs = ModelUtils.GetObjectsOfType(BatchHubApplication.Repository, queue, false, FindRange.Global, null, numJobs);

                    if (jobs.Length > 0)
                    {
                        // Unlike cleanup, this path has no catch around Destroy, so any exception
                        // from it ends the purge.
                        if (Arguments.Force)
                        {
                            foreach (var group in
                                     jobs.Select((job, i) => new { Index = i, Job = job }).GroupBy(x => x.Index / 100))
                            {
                                BatchHubApplication.Repository.ExecuteTransaction(new Transactional(() =>
                                {
                                    foreach (var queueJob in group)
                                    {
                                        Console.WriteLine(NewLine + "[{0,7}] Deleting job [ID={1}]...", totalCount, queueJob.Job.Name);
                                        queueJob.Job.Destroy();
                                        totalCount++;
                                    }
                                    Console.WriteLine(NewLine + "*** COMMIT ***");
                                }));
                            }
                        }
                        else
                        {
                            // Report mode only numbers and prints the jobs of the first chunk,
                            // then sets exit. If that chunk was full, for example 1000 of 1000,
                            // the note about skipped jobs is printed as well.
                            foreach (var job in jobs)
                            {
                                Console.WriteLine(NewLine + "[{0,7}] Deleting job [ID={1}]... (report only)", totalCount, job.Name);
                                totalCount++;
                            }
                            // totalCount is still zero before this loop in report mode, so after
                            // it totalCount equals the number of jobs listed and can be compared
                            // with numJobs.
                            if (totalCount == numJobs)
                            {
                                Console.WriteLine(NewLine + "Skipping further jobs in report mode.");
                            }
                            exit = true;
                        }
                    }
                    else
                    {
                        exit = true;
                    }

                    // Stops after the pass that reaches MaxItems, even if the queue still holds
                    // jobs.
                    if (Arguments.MaxItems > 0 && totalCount >= Arguments.MaxItems)
                    {
                        exit = true;
                    }
                }
            }
            WriteLine("");
            // In report mode this count is the number of jobs listed, not the number destroyed.
            WriteLine(String.Format(NewLine + "Deleted {0} jobs from Queue [Name={1}].", totalCount, queueName));
        }
    }



    // - SetConfigCommand -------------------------------------------------------------------------------------
    [Command("setconfig", Description = "Sets a configuration setting of a specific queue.")]
    public class SetConfigCommand : ServiceCommandBase<SetConfigCommand.CommandLineArguments>
    {
        public SetConfigCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name. Defaults to 'Default'.")]
            public string QueueName = "Default";

            /// <summary>
            /// Must match an attribute definition on the queue config object's type, because it is
            /// looked up through GetAttrDefByName.
            /// </summary>
            [Argument(ArgumentType.Required, HelpText = "Setting name.", LongName = "settingname", ShortName = "sn")]
            public string? SettingName;

            /// <summary>
            /// Given as text and converted to the attribute's value type inside the transaction.
            /// </summary>
            [Argument(ArgumentType.Required, HelpText = "Setting value.", LongName = "settingvalue", ShortName = "sv")]
            public string? SettingValue;
        }

        /// <summary>
        /// Looks up the queue's config object and the named attribute definition, then converts the
        /// text value, stores it and calls ConfigUtils.UpdatedConfig, all in one transaction.
        /// </summary>
        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The showconfig command is available on database mode only.");
            }

            using (BatchHubApplication.AccessRepository())
            {
                var configObject = BatchHubUtils.GetQueueConfig(BatchHubApplication.Repository, Arguments.QueueName!);
                var attrDef = configObject.ObjType.GetAttrDefByName(Arguments.SettingName!);

                BatchHubApplication.Repository.ExecuteTransaction(new Transactional(() =>
                {
                    // The conversion uses the attribute's declared value type, so the same text
                    // can become a different model value depending on the setting.
                    var value = XmlAttrValueConvert.ToModelAttrValue(attrDef.AttrType.ValueType, Arguments.SettingValue!);
                    configObject.SetAttrValue(attrDef, value);
                    ConfigUtils.UpdatedConfig(BatchHubApplication.Repository);
                }));
            }

            return 0;
        }
    }


    // - ViewConfigCommand -------------------------------------------------------------------------------------
    [Command("showconfig", Description = "Shows the configuration of a specific queue or all queues.")]
    public class ViewConfigCommand : ServiceCommandBase<ViewConfigCommand.CommandLineArguments>
    {
        public ViewConfigCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            /// <summary>
            /// Used when /all is not given.
            /// </summary>
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name. Defaults to 'Default'.")]
            public string QueueName = "Default";

            [Argument(HelpText = "View all queues.", ShortName = "a", LongName = "all")]
            public bool All;
        }

        /// <summary>
        /// Prints each selected queue's scalar settings as padded "name = value" lines, followed by
        /// every scheduling timeslot, for example "SchedulingTimeslot.0.Day   = ...", and a blank
        /// separator after each queue.
        /// </summary>
        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The showconfig command is available on database mode only.");
            }

            using (BatchHubApplication.AccessRepository())
            {
                var queues = new List<string>();

                if (Arguments.All)
                {
                    queues.AddRange(BatchHubApplication.Repository.GetObjTypeByName("IceNet.BatchHub.Job").GetSubtypes().Select(q => q.Name));
                }
                else
                {
                    queues.Add(Arguments.QueueName!);
                }

                foreach (string queueName in queues)
                {
                    var config = BatchHubUtils.GetQueueConfig(BatchHubApplication.Repository, queueName);

                    // The padded literal keeps the equals signs of all setting lines in one
                    // column.
                    Console.WriteLine(NewLine + $"{"Name                      "} = {config.Name}");
                    Console.WriteLine(NewLine + $"{"PollingInterval           "} = {config.PollingInterval}");
                    Console.WriteLine(NewLine + $"{"ProcessingDuration        "} = {config.ProcessingDuration}");
                    Console.WriteLine(NewLine + $"{"RetentionPeriod           "} = {config.RetentionPeriod}");
                    Console.WriteLine(NewLine + $"{"RetentionPeriodWarning    "} = {config.RetentionPeriodWarning}");
                    Console.WriteLine(NewLine + $"{"RetentionPeriodError      "} = {config.RetentionPeriodError}");
                    Console.WriteLine(NewLine + $"{"SchedulingLock            "} = {config.SchedulingLock}");
                    Console.WriteLine(NewLine + $"{"SchedulingTimeslotTimezone"} = {config.SchedulingTimeslotTimezone}");

                    // Each table row is one timeslot, printed with its zero-based index as the
                    // middle part of the key.
                    var scheduleTimeSlots = config.GetTableAttributes();

                    for (int i = 0; i < scheduleTimeSlots.Count; i++)
                    {
                        Console.WriteLine(NewLine + $"SchedulingTimeslot.{i}.{"Day  "} = {scheduleTimeSlots[i].SchedulingTimeslotDay}");
                        Console.WriteLine(NewLine + $"SchedulingTimeslot.{i}.{"Start"} = {scheduleTimeSlots[i].SchedulingTimeslotStart}");
                        Console.WriteLine(NewLine + $"SchedulingTimeslot.{i}.{"End  "} = {scheduleTimeSlots[i].SchedulingTimeslotEnd}");
                    }
                    Console.WriteLine(NewLine);
                }
            }

            return 0;
        }
    }

    // - ValidateCommand -------------------------------------------------------------------------------
    [Command("validate", Description = "Validates the jobs of the queues and checks for inconsistencies in the scheduling data structures.")]
    public class ValidateCommand : ServiceCommandBase<ValidateCommand.CommandLineArguments>
    {
        public ValidateCommand(string[] args) : base(args)
        {
        }

        public class CommandLineArguments : ServiceCommandLineArgumentsBase
        {
            [Argument(LongName = "queuename", ShortName = "q", HelpText = "Queue name.")]
            public string? QueueName;

            [Argument(HelpText = "Validate all queues, overwrites /queuename.", LongName = "allqueues", ShortName = "aq")]
            public bool AllQueues;

            [Argument(LongName
                = "progressindicator", ShortName = "pi", HelpText = "Show a progress indicator.")]
            public bool ProgressIndicator;

            [Argument(LongName
                = "chunksize", ShortName = "cs", HelpText = "Maximum number of jobs to be processed before memory buffer reset. Defaults to 1000.")]
            public int ChunkSize = 1000;
        }

        /// <summary>
        /// For each queue it pages through scheduling records and job objects in ChunkSize pieces
        /// and walks both buffers in step by object id, reporting objects with no scheduling
        /// record, scheduling records with no object, and field mismatches. It only prints; nothing
        /// is changed, and it always returns 0.
        /// </summary>
        protected override int DoExecute()
        {
            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("The validate command is available on database mode only.");
            }

            if (String.IsNullOrEmpty(Arguments.QueueName)
                && !Arguments.AllQueues)
            {
                throw new ApplicationException("Either the /queuename or the /allqueues argument must be specificed.");
            }

            var pQueueList = new List<string>();

            using (BatchHubApplication.AccessRepository())
            {
                if (Arguments.AllQueues)
                {
                    pQueueList.AddRange(
                        BatchHubApplication.Repository.GetObjTypeByName("IceNet.BatchHub.Job").GetSubtypes().Select(q => q.Name));
                }
                else
                {
                    pQueueList.Add(Arguments.QueueName!);
                }
            }

            foreach (var queueName in pQueueList)
            {
                Console.WriteLine("Validate Queue [Name={0}]...", queueName);

                // get queue UUID
                string queueId;
                // The queue's Id is fetched in a short scope and then used as the QueueId filter
                // of the scheduling query.
                using (BatchHubApplication.AccessRepository())
                {
                    queueId = BatchHubUtils.GetQueueByName(BatchHubApplication.Repository, queueName).Id;
                }

                // load all jobs from the queue
                var objectLast = "";
                var schedulingLast = "";
                var objectsComplete = false;
                var schedulingComplete = false;

                var schedulingRecords = new Queue<ListJobsQuerySpecification.Result.JobRecord>();
                var objectRecords = new Queue<JobObjectRecord>();
                // Despite its name, loadMore is the loop's stop flag: it is set to true only when
                // both sources are exhausted and both buffers are empty.
                var loadMore = false;
                while (!loadMore)
                {
                    // load scheduling data if buffer is empty
                    if (!schedulingRecords.Any() && !schedulingComplete)
                    {
                        using (BatchHubApplication.AccessRepository())
                        {
                            var query = new ListJobsQuerySpecification();
                            ListJobsQuerySpecification.Parameters p = (ListJobsQuerySpecification.Parameters)query.GetParameters();
                            p.QueueId = queueId;
                            p.PreviousObjectId = schedulingLast;
                            // PreviousObjectId tells the query where to resume, and MaxResults
                            // caps the page at ChunkSize.
                            p.MaxResults = Arguments.ChunkSize;

                            var result = (ListJobsQuerySpecification.Result)
                                BatchHubApplication.Repository.ExecuteQuery(query, p);

                            if (result.Jobs.Any())
                            {
                                foreach (var job in result.Jobs)
                                {
                                    schedulingRecords.Enqueue(job);
                                    schedulingLast = job.ObjectId;
                                }
                            }
                            else
                            {
                                // An empty page marks this source as finished, so it is not
                                // queried again for this queue.
                                schedulingComplete = true;
                            }
                        }
                    }

                    // load queue objects if buffer is empty
                    if (!objectRecords.Any() && !objectsComplete)
                    {
                        using (BatchHubApplication.AccessRepository())
                        {
                            // SecurityElement.Escape keeps quotes or angle brackets in the queue
                            // name from breaking the XML attribute. The query matches the exact
                            // queue type, asks for ids greater than previousId, sorts by Id, and
                            // its seven Field entries map in order to row.Items[0] through
                            // row.Items[6] below.
                            FindQuerySpecification objectQuery = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='FindJobObjects' ObjTypeName='" + SecurityElement.Escape(queueName) + @"' IsExactType='true' Range='Global'>
			                            <Constraint ItemType='Object' FieldType='Id' ConstraintType='Greater' Parameter0Name='previousId' />

                                        <Field Name='Id'                ItemType='Object' FieldType='Id' SortPriority='1' />
			                            <Field Name='Lane'              ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchHub.Job' AttrDefName='Lane' />
                                        <Field Name='Uuid'              ItemType='Object' FieldType='Name' />
			                            <Field Name='Priority'          ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchHub.Job' AttrDefName='Priority' />
                                        <Field Name='Status'            ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchHub.Job' AttrDefName='Status' />
                                        <Field Name='CompletionStatus'  ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchHub.Job' AttrDefName='CompletionStatus' />
                                        <Field Name='SubmittedOn'       ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchHub.Job' AttrDefName='SubmittedOn' />
		                            </FindQuery>");

                            var p = (FindQueryParameters)objectQuery.GetParameters();
                            // On the first page objectLast is empty, so "-1" is passed as the
                            // lower bound for the Greater constraint.
                            p.ConstraintValues.Add(new FindConstraintValue("previousId", !String.IsNullOrEmpty(objectLast) ? objectLast : "-1"));

                            DbTable dataResult = (DbTable)BatchHubApplication.Repository.ExecuteQuery(objectQuery, p);

                            if (dataResult.Rows.Any())
                            {
                                // A null column falls back to an empty string, 0 or
                                // DateTimeUtils.MinValueUtc, so a missing value shows up as a
                                // mismatch instead of a null.
                                foreach (DbTableRow row in dataResult.Rows)
                                {
                                    // load data
                                    objectRecords.Enqueue(new JobObjectRecord()
                                    {
                                        ObjectId            = row.Items[0] != null ? (string)row.Items[0] : "",
                                        QueueId             = queueId,
                                        Lane                = row.Items[1] != null ? (long)row.Items[1] : 0,
                                        Uuid                = row.Items[2] != null ? (string)row.Items[2] : "",
                                        Priority            = row.Items[3] != null ? (long)row.Items[3] : 0,
                                        Status              = row.Items[4] != null ? (string)row.Items[4] : "",
                                        CompletionStatus    = row.Items[5] != null ? (string)row.Items[5] : "",
                                        SubmittedOn         = row.Items[6] != null ? (DateTime)row.Items[6] : DateTimeUtils.MinValueUtc
                                    });

                                    // Advances the cursor to this row's id; the query sorts by Id,
                                    // so the last row holds the highest id of the page.
                                    objectLast = (string)row.Items[0];
                                }
                            }
                            else
                            {
                                objectsComplete = true;
                            }
                        }
                    }

                    // analyze if complete
                    if (!schedulingRecords.Any() && !objectRecords.Any())
                    {
                        loadMore = true;
                        continue;
                    }

                    // check for queue objects without scheduling record
                    if (!schedulingRecords.Any())
                    {
                        var item = objectRecords.Dequeue();

                        Console.WriteLine("Job " + ("[OID=" + item.ObjectId + "]").PadRight(15) + " [ID=" + item.Uuid + "]: Object without scheduling record.");
                        continue;
                    }
                    // check for scheduling records without queue objects
                    if (!objectRecords.Any())
                    {
                        // Likewise, with the object source exhausted, every remaining scheduling
                        // record lacks an object.
                        var item = schedulingRecords.Dequeue();

                        Console.WriteLine("Job " + ("[OID=" + item.ObjectId + "]").PadRight(15) + " [ID=" + item.Uuid + "]: Scheduling record without object.");
                        continue;
                    }

                    // compare object ids
                    var obj = objectRecords.Peek();
                    var sched = schedulingRecords.Peek();

                    if (obj.ObjectId == sched.ObjectId)
                    {
                        // object and scheduling record have matching ids
                        if (Arguments.Verbose)
                        {
                            Console.WriteLine("Job " + ("[OID=" + obj.ObjectId + "]").PadRight(15) + " [ID=" + obj.Uuid + "]: Match.");
                        }

                        // compare records
                        if (obj.Uuid != sched.Uuid)
                        {
                            Console.WriteLine("Job " + ("[OID=" + obj.ObjectId + "]").PadRight(15) + " [ID=" + obj.Uuid + "]: Job ID mismatch to scheduling record [ID=" + sched.Uuid + "].");
                        }
                        if (obj.Lane != sched.Lane)
                        {
                            Console.WriteLine("Job " + ("[OID=" + obj.ObjectId + "]").PadRight(15) + " [ID=" + obj.Uuid + "]: Lane mismatch.");
                        }
                        if (obj.Priority != sched.Priority)
                        {
                            Console.WriteLine("Job " + ("[OID=" + obj.ObjectId + "]").PadRight(15) + " [ID=" + obj.Uuid + "]: Priority mismatch.");
                        }
                        // The scheduling record stores status as a number: Inactive must be 0,
                        // Waiting 1, Processing 2, Completed with CompletionStatus Error 2, and
                        // any other Completed 3. An object status outside these four values is
                        // never reported here.
                        if ((obj.Status == "Inactive"                                   && sched.Status != 0)
                         || (obj.Status == "Waiting"                                    && sched.Status != 1)
                         || (obj.Status == "Processing"                                 && sched.Status != 2)
                         || (obj.Status == "Completed" && obj.CompletionStatus == "Error"   && sched.Status != 2)
                         || (obj.Status == "Completed" && obj.CompletionStatus != "Error"  && sched.Status != 3))
                        {
                            Console.WriteLine("Job " + ("[OID=" + obj.ObjectId + "]").PadRight(15) + " [ID=" + obj.Uuid + "]: Status mismatch: [" + obj.Status + "], [" + obj.CompletionStatus + "] =/= [" + sched.Status + "].");
                        }

                        // remove item from queues
                        objectRecords.Dequeue();
                        schedulingRecords.Dequeue();
                    }
                    else if (Int32.Parse(obj.ObjectId, CultureInfo.InvariantCulture) < Int32.Parse(sched.ObjectId, CultureInfo.InvariantCulture))
                    {
                        Console.WriteLine("Job " + ("[OID=" + obj.ObjectId + "]").PadRight(15) + " [ID=" + obj.Uuid + "]: Object without scheduling record.");

                        // remove only object from queue
                        objectRecords.Dequeue();
                    }
                    else
                    {
                        // Here the scheduling record has the lower id, so the object stream has no
                        // entry for it.
                        Console.WriteLine("Job " + ("[OID=" + sched.ObjectId + "]").PadRight(15) + " [ID=" + sched.Uuid + "]: Scheduling record without object.");

                        // remove only scheduling record from queue
                        schedulingRecords.Dequeue();
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// One row of the FindQuery above, plus the queue's Id, held in the object buffer while the
        /// two sources are compared; ObjectId is compared against the scheduling record's id as an
        /// integer.
        /// </summary>
        public class JobObjectRecord
        {
            public string ObjectId;
            public string QueueId;
            public long Lane;
            public string Uuid;
            public string Status;
            public string CompletionStatus;
            public long Priority;
            public DateTime SubmittedOn;
        }
    }
}
