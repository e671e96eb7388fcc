/*
 * Provides the "worker" command-line subject as five nested commands. Each command parses its own
 * CommandLineArguments class through ServiceCommandBase and does its work in DoExecute. The list
 * and view commands query the BatchHub service opened by AccessService and print workers or jobs
 * to the console. The notify, register and unregister commands work directly on the repository
 * held open by AccessRepository, and they stop with an ApplicationException in any mode other than
 * Database. Register and unregister change worker configs inside one transaction and then call
 * ConfigUtils.UpdatedConfig; every command returns Success once DoExecute completes.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// The commands are nested classes, named for the command line by their Subject and Command
    /// attributes.
    /// </summary>
    [Subject("worker", Description = "Operations on workers.")]
    public class WorkerSubject
    {
        [Command("list", Description = "Lists all workers.")]
        public class ListCommand : ServiceCommandBase<ListCommand.CommandLineArguments>
        {
            public ListCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                using (BatchHub service = BatchHub.AccessService())
                {
                    service.Service.BatchWorkerGetList(out BatchWorkerInfo[] workers).CheckResult();

                    foreach (BatchWorkerInfo worker in workers)
                    {
                        WriteWorker(worker);
                        Console.WriteLine(NewLine);
                    }
                }
                
                return (int)Errorcode.Success;
            }

            public class CommandLineArguments : ServiceCommandLineArgumentsBase { }
        }

        [Command("notify", Description = "Notifies by email about worker failure status.")]
        public class NotifyCommand : ServiceCommandBase<NotifyCommand.CommandLineArguments>
        {
            public NotifyCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                // Notify reads worker configs straight from the repository, so any service mode
                // other than Database is rejected before the repository is opened.
                if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
                {
                    throw new ApplicationException("The notify command is available on database mode only.");
                }

                using (BatchHubApplication.AccessRepository())
                {
                    IObjType wcType = BatchHubApplication.Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig");

                    // All objects of the type "IceNet.BatchHub.WorkerConfig" are fetched, and each
                    // is cast to IWorkerConfig in the loop below.
                    IObject[] worker_objs = ModelUtils.GetObjectsOfType(BatchHubApplication.Repository, wcType, false, FindRange.Global, null, -1);
                    List<Pair<IWorkerConfig, Status>> worker_status_pairs = new List<Pair<IWorkerConfig, Status>>();

                    foreach (IWorkerConfig wc in worker_objs.Select(o => o.Cast<IWorkerConfig>()))
                    {
                        // A zero interval means the worker is not judged. It stays zero when the
                        // interval is unassigned or empty. TimeSpan.Parse throws FormatException
                        // on text it cannot read, such as "15 minutes" instead of "00:15:00".
                        TimeSpan intv = TimeSpan.Zero;
                        if (wc.IsNotificationIntervalAssigned && !string.IsNullOrEmpty(wc.NotificationInterval))
                        {
                            intv = TimeSpan.Parse(wc.NotificationInterval);
                        }
                        IWorkerStatus ws = wc.WorkerStatus;

                        // Status stays None unless the interval is positive, so zero or negative
                        // intervals give None. A worker is Alive when it has a status and its last
                        // activity plus the interval is not earlier than the current UTC time;
                        // otherwise it is Dead, including when it has no status. Example: last
                        // active 10:00 with interval 00:15:00 gives 10:15, so at 10:10 the worker
                        // is Alive and at 10:20 it is Dead.
                        Status status = Status.None;
                        if (intv > TimeSpan.Zero)
                        {
                            if (ws != null && ws.LastActive.Add(intv) >= DateTime.UtcNow)
                            {
                                status = Status.Alive;
                            }
                            else
                            {
                                status = Status.Dead;
                            }
                        }

                        worker_status_pairs.Add(Pair.Make(wc, status));
                    }

                    StringBuilder sb = new StringBuilder();

                    foreach (Pair<IWorkerConfig, Status> ws in worker_status_pairs)
                    {
                        // Each line holds the worker name left-aligned and padded to 20
                        // characters, then " -- " and the status name. Names longer than 20
                        // characters are not cut.
                        sb.AppendLine($"{ws.First.Name,-20} -- {ws.Second}");
                    }

                    Console.WriteLine(sb);
                }

                return (int)Errorcode.Success;
            }

            /// <summary>
            /// None marks workers without a positive notification interval. Alive and Dead come
            /// from the last-activity check in DoExecute.
            /// </summary>
            internal enum Status
            {
                None,
                Alive,
                Dead,
            }

            public class CommandLineArguments : ServiceCommandLineArgumentsBase
            {
                [Argument(ArgumentType.MultipleMandatory, ShortName = "m", LongName = "mailto", HelpText = "Notification mail recepients.")]
                public string[] MailTo;
            }
        }

        [Command("register", Description = "Registers a worker and sets/updates the monitoring settings.")]
        public class RegisterCommand : ServiceCommandBase<RegisterCommand.CommandLineArguments>
        {
            public RegisterCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
                {
                    throw new ApplicationException("The install command is available on database mode only.");
                }

                using (BatchHubApplication.AccessRepository())
                {
                    // Lookup, creation, updates and the UpdatedConfig call all run in one
                    // repository transaction.
                    BatchHubApplication.Repository.ExecuteTransaction(() =>
                    {
                        // SkipExisting only matters when the worker already exists. A newly
                        // created worker always has its settings applied.
                        bool skip_exist = Arguments.SkipExisting;
                        if (!BatchHubUtils.TryGetWorkerConfig(BatchHubApplication.Repository, Arguments.WorkerName, out IWorkerConfig wc))
                        {
                            skip_exist = false;
                            wc = BatchHubUtils.CreateWorkerConfig(BatchHubApplication.Repository, Arguments.WorkerName, Arguments.Description);
                        }

                        // An empty Description or NotificationInterval leaves the stored value as
                        // it is. Because Description defaults to "", leaving out -d never clears
                        // an existing description. The notify command reads the interval with
                        // TimeSpan.Parse, so it can read text such as "00:15:00".
                        if (!skip_exist)
                        {
                            if (!string.IsNullOrEmpty(Arguments.Description))
                            {
                                wc.Description = Arguments.Description;
                            }

                            if (!string.IsNullOrEmpty(Arguments.NotificationInterval))
                            {
                                wc.NotificationInterval = Arguments.NotificationInterval;
                            }
                        }

                        // UpdatedConfig runs on every path, even when an existing worker was left
                        // untouched.
                        ConfigUtils.UpdatedConfig(BatchHubApplication.Repository);
                    });
                }

                return (int)Errorcode.Success;
            }

            public class CommandLineArguments : ServiceCommandLineArgumentsBase
            {
                [Argument(ArgumentType.MandatoryUnique, ShortName = "w", LongName = "workername", HelpText = "Worker name.")]
                public string WorkerName;

                [Argument(ArgumentType.Optional, ShortName = "d", LongName = "description", HelpText = "Worker description.")]
                public string Description = "";

                [Argument(ArgumentType.Optional, ShortName = "ni", LongName = "notintv", HelpText = "Notification interval.")]
                public string NotificationInterval;

                [Argument(ArgumentType.Optional, ShortName = "se", LongName = "skipexisting", HelpText = "Leave worker settings untouched, if it already exists. Defaults to false.")]
                public bool SkipExisting = false;
            }
        }

        [Command("unregister", Description = "Removes a worker from the monitoring table.")]
        public class UnregisterCommand : ServiceCommandBase<UnregisterCommand.CommandLineArguments>
        {
            public UnregisterCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
                {
                    throw new ApplicationException("The install command is available on database mode only.");
                }

                using (BatchHubApplication.AccessRepository())
                {
                    // Looking up the config, destroying it and calling UpdatedConfig all happen
                    // inside one repository transaction.
                    BatchHubApplication.Repository.ExecuteTransaction(() =>
                    {
                        IWorkerConfig wc = BatchHubUtils.GetWorkerConfig(BatchHubApplication.Repository, Arguments.WorkerName);
                        wc.Destroy();

                        ConfigUtils.UpdatedConfig(BatchHubApplication.Repository);
                    });
                }

                return (int)Errorcode.Success;
            }

            public class CommandLineArguments : ServiceCommandLineArgumentsBase
            {
                [Argument(ArgumentType.MandatoryUnique, ShortName = "w", LongName = "workername", HelpText = "Worker name.")]
                public string WorkerName;
            }
        }

        [Command("view", Description = "Shows the jobs processed by a specific worker.")]
        public class ViewCommand : ServiceCommandBase<ViewCommand.CommandLineArguments>
        {
            public ViewCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                using (BatchHub service = BatchHub.AccessService())
                {
                    // The filter always keeps only jobs processed by the named worker, and with -p
                    // it also keeps only jobs in Processing status. Each value is set together
                    // with its matching Filter flag.
                    BatchJobFilterInfo filter = new BatchJobFilterInfo();
                    filter.FilterProcessedBy = true;
                    filter.ProcessedBy = Arguments.WorkerName;

                    if (Arguments.ProcessingOnly)
                    {
                        filter.FilterStatus = true;
                        filter.Status = BatchJobStatus.Processing;
                    }

                    // The filter and 1000 are passed to BatchJobGetList. Each returned job is
                    // written by WriteJob and followed by an empty line.
                    service.Service.BatchJobGetList(filter, 1000, out BatchJobInfo[] jobs).CheckResult();

                    foreach (BatchJobInfo job in jobs)
                    {
                        WriteJob(job);
                        Console.WriteLine();
                    }
                }

                return (int)Errorcode.Success;
            }

            public class CommandLineArguments : ServiceCommandLineArgumentsBase
            {
                [Argument(ArgumentType.MandatoryUnique, ShortName = "w", LongName = "workername", HelpText = "Worker name.")]
                public string WorkerName;

                [Argument(ArgumentType.Optional, ShortName = "p", LongName = "processing", HelpText = "Show only jobs with processing status.")]
                public bool ProcessingOnly;
            }
        }
    }
}
