/*
 * Implements the job commands of a command-line tool, one nested class per command. Each command
 * declares its options as attributed fields in a nested CommandLineArguments type, opens a
 * BatchHub service in a using block, calls one or more service operations, passes each result
 * through CheckResult, and writes the outcome to the console. The shared CreatePropsFromArgs turns
 * name=value arguments into property objects taken from a queue's property template; create, list
 * and setprops use it. Attachment content either travels inline through the service or, when an
 * HTTP-capable vault is involved, is streamed by IceVaultClient to or from URLs that the service
 * hands out.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Collections.Generic;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.PowerTools.VaultClient;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	/// <summary>
	/// Groups the job commands; CreatePropsFromArgs is the one helper shared by the nested command
	/// classes.
	/// </summary>
	[Subject("job", Description = "Operations on jobs.")]
	public class JobSubject
	{
		/// <summary>
		/// Builds a job's property list by matching each name=value argument against the queue's
		/// property template. A null or empty argument array returns an empty array without
		/// contacting the service. Each match marks its template entry as assigned, stores the raw
		/// string value and adds the entry to the result in argument order. An unknown name or an
		/// argument without '=' throws ApplicationException, so a partial list is never returned.
		/// </summary>
		internal static BatchJobPropertyInfo[] CreatePropsFromArgs(BatchHub batchHub, string queueName, string[] argumentsProperties)
		{
			if (argumentsProperties != null && argumentsProperties.Length > 0)
			{

				BatchJobPropertyInfo[] paramProps = null;
				// The template supplies the properties the queue defines; only the entries named
				// in the arguments end up in the result.
				batchHub.Service.BatchQueueGetPropertyTemplate(queueName, out paramProps).CheckResult();

				var props = new List<BatchJobPropertyInfo>();
				foreach (var propArg in argumentsProperties)
				{

					// Splitting into at most two parts keeps any later '=' in the value:
					// 'path=a=b' gives name 'path' and value 'a=b', while 'path' alone yields one
					// part and reaches the syntax error.
					var arrPropArg = propArg.Split(new[] { '=' }, 2);

					if (arrPropArg.Length == 2)
					{

						var pName = arrPropArg[0];
						var pValue = arrPropArg[1];

						// String == is an ordinal, case-sensitive comparison, so 'Path' does not
						// match 'path'. A repeated name finds the same template entry again,
						// overwrites its Value and is added to the result a second time.
						var propIdx = Array.FindIndex(paramProps, p => p.Name == pName);
						if (propIdx < 0)
						{
							throw new ApplicationException($"Property [Name={pName}] not found.");
						}

						// IsValueAssigned is set alongside Value to mark the entry as carrying a
						// caller-supplied value; the value stays as text and is not type-checked
						// here.
						paramProps[propIdx].IsValueAssigned = true;
						paramProps[propIdx].Value = pValue;

						props.Add(paramProps[propIdx]);
					}
					else
					{
						throw new ApplicationException($"Property syntax error.");
					}

				}

				return props.ToArray();

			}
			else
			{
				return new BatchJobPropertyInfo[0];
			}
		}

		#region Add Attachment

		/// <summary>
		/// Attaches a local file to a job, either inline or through a vault upload, depending on
		/// whether --vault is given.
		/// </summary>
		[Command("addattachment", Description = "Adds an attachment to a job.")]
		public class AddAttachmentCommand : ServiceCommandBase<AddAttachmentCommand.CommandLineArguments>
		{
			public AddAttachmentCommand(string[] args) : base(args) { }

			/// <summary>
			/// Without a vault name, the whole file is read into memory and sent in the attachment
			/// request. With a vault name, the file is first streamed to the vault and the
			/// attachment then only references the returned content UUID, so the upload must finish
			/// before BatchJobAddAttachment runs.
			/// </summary>
			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{

					// VaultName defaults to an empty string, so omitting --vault selects this
					// inline branch.
					if (string.IsNullOrEmpty(Arguments.VaultName))
					{

						batchHub.Service.BatchJobAddAttachment(Arguments.JobId, new BatchJobAttachmentCreateInfo
						{
							Name = Arguments.Name,
							FileName = Path.GetFileName(Arguments.FilePath),
							Content = File.ReadAllBytes(Arguments.FilePath),
						}).CheckResult();

					}
					else
					{

						BatchHubVaultInfo[] vaults;
						batchHub.Service.BatchHubGetVaults(out vaults).CheckResult();
						// Vault names are matched exactly, and the first match is used.
						var vault = vaults.FirstOrDefault(v => v.Name == Arguments.VaultName);
						if (vault == null)
						{
							throw new ApplicationException($"Vault [{Arguments.VaultName}] not found.");
						}
						// Only vaults with an HTTP/S interface can take the streamed upload below,
						// so any other vault is rejected before content is created.
						if (!vault.IsHttpSupported)
						{
							throw new ApplicationException($"Vault [{Arguments.VaultName}] does not support HTTP/S interface.");
						}

						// Length and hash are computed from the file before the upload and passed
						// to the service, which returns the upload URLs and the content UUID.
						long contentLength = new FileInfo(Arguments.FilePath).Length;
						var contentHash = FileUtils.CalculateHash(Arguments.FilePath);

						FileContentUploadUrlInfo uploadUrlInfo;
						batchHub.Service.BatchHubCreateFileContent(Arguments.VaultName, contentLength, contentHash, out uploadUrlInfo).CheckResult();
						// The upload below goes through IceVaultClient, so any other interface
						// type is refused before data is sent.
						if (uploadUrlInfo.VaultInterfaceType != "IceVault")
						{
							throw new ApplicationException($"Vault interface type [IceVault] supported only.");
						}

						Console.WriteLine(NewLine + $"{nameof(uploadUrlInfo.ContentUuid)} = {uploadUrlInfo.ContentUuid}");
						// UploadUrls must hold at least one entry. A second entry, when present,
						// is printed as the append URL; otherwise '-/-' is printed in its place.
						Console.WriteLine(NewLine + $"CreateUrl   = {uploadUrlInfo.UploadUrls[0]}");
						Console.WriteLine(NewLine + $"AppendUrl   = {(uploadUrlInfo.UploadUrls.Length > 1 ? uploadUrlInfo.UploadUrls[1] : "-/-")}");

						// The file is opened again as a stream. CreateFileContent receives the
						// create URL, the append URL or null, and the vault's MaxRequestSize
						// narrowed to int.
						using (var fs = File.OpenRead(Arguments.FilePath))
						{

							var vaultClient = new IceVaultClient();
							vaultClient.LogPerformance = true;

							vaultClient.CreateFileContent(uploadUrlInfo.UploadUrls[0], uploadUrlInfo.UploadUrls.Length > 1 ? uploadUrlInfo.UploadUrls[1] : null, (int)vault.MaxRequestSize, fs);

						}

						// Only the content UUID is sent here, which links the job attachment to
						// the content already uploaded to the vault.
						batchHub.Service.BatchJobAddAttachment(Arguments.JobId, new BatchJobAttachmentCreateInfo
						{
							Name = Arguments.Name,
							FileName = Path.GetFileName(Arguments.FilePath),
							ContentUuid = uploadUrlInfo.ContentUuid,
						}).CheckResult();

					}

				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.Required, HelpText = "The attachment name.", LongName = "name", ShortName = "n")]
				public String Name;

				[Argument(ArgumentType.Required, HelpText = "The file to be attached.", LongName = "file", ShortName = "f")]
				public String FilePath;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Optional vault name. Use this to upload large files to a vault with HTTP/S support.", LongName = "vault")]
				public String VaultName = "";
			}
		}

		#endregion



		#region Add Dependencies

		/// <summary>
		/// Passes every --depid value to the service in a single BatchJobAddDependencies call, and
		/// prints the confirmation only after the result check.
		/// </summary>
		[Command("adddep", Description = "Adds a dependency to another job.")]
		public class AddDependenciesCommand : ServiceCommandBase<AddDependenciesCommand.CommandLineArguments>
		{
			public AddDependenciesCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{
					batchHub.Service.BatchJobAddDependencies(Arguments.JobId, Arguments.Dependencies).CheckResult();

					Console.WriteLine(NewLine + "Added dependencies to job [ID={0}].", Arguments.JobId);
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.Required | ArgumentType.Multiple, HelpText = "Dependency Job ID. Multiple dependency arguments are possible.", LongName = "depid")]
				public String[] Dependencies;
			}
		}

		#endregion

		#region Complete

		/// <summary>
		/// Sends the job ID and the parsed completion status enum in one service call.
		/// </summary>
		[Command("complete", Description = "Marks a job as completed and assign a completion status.")]
		public class CompleteCommand : ServiceCommandBase<CompleteCommand.CommandLineArguments>
		{
			public CompleteCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{
					batchHub.Service.BatchJobComplete(Arguments.JobId, Arguments.CompletionStatus).CheckResult();

					Console.WriteLine(NewLine + "Completed job [ID={0}].", Arguments.JobId);
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.Required, HelpText = "Job completion status.", LongName = "completionstatus", ShortName = "cs")]
				public BatchJobCompletionStatus CompletionStatus;
			}
		}

		#endregion

		#region Create

		/// <summary>
		/// Resolves properties against the chosen queue's template before the job is created, so an
		/// unknown property name aborts before anything is created.
		/// </summary>
		[Command("create", Description = "Creates and optionally submits a job.")]
		public class CreateCommand : ServiceCommandBase<CreateCommand.CommandLineArguments>
		{
			public CreateCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{
				using (var batchHub = BatchHub.AccessService())
				{

					var props = CreatePropsFromArgs(batchHub, Arguments.QueueName, Arguments.Properties);

					BatchJobInfo job;

					// DeferSubmit is passed to the service and also picks the console wording. The
					// created job comes back through the out parameter, and its Id is used below.
					batchHub.Service.BatchJobCreate(
						Arguments.QueueName,
						Arguments.Lane,
						Arguments.Description,
						Arguments.Priority,
						Arguments.SubmittedBy,
						props,
						null,
						null,
						null,
						Arguments.DeferSubmit,
						out job).CheckResult();

					Console.WriteLine("Created " + (Arguments.DeferSubmit ? "" : "and submitted ") + "job [" + job.Id + "].");

					// The job ID is written only after creation succeeded; File.WriteAllText
					// replaces any existing contents of that file.
					if (!string.IsNullOrEmpty(Arguments.JobIdFilePath))
					{
						File.WriteAllText(Arguments.JobIdFilePath, job.Id);
					}
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.AtMostOnce, HelpText = "Queue name. Defaults to 'Default'.", LongName = "queuename", ShortName = "q")]
				public String QueueName = "Default";

				[Argument(ArgumentType.AtMostOnce, HelpText = "Job priority. Defaults to Normal.", LongName = "priority", ShortName = "p")]
				public BatchJobPriority Priority = BatchJobPriority.Normal;

				/// <summary>
				/// Lane defaults to 0 here, unlike list and receive, where -1 means no lane is
				/// given.
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, HelpText = "Lane number. Defaults to 0.", LongName = "lane", ShortName = "l")]
				public Int64 Lane = 0;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Job creator. Defaults to 'Unknown'.", LongName = "creator", ShortName = "c")]
				public String SubmittedBy = "Unknown";

				[Argument(ArgumentType.Multiple, HelpText = "Properties in the format <name>=<value>.", LongName = "property", ShortName = "prop")]
				public String[] Properties;

				[Argument(ArgumentType.AtMostOnce, HelpText = "File that contains data items in the format <name>=<value>.", LongName = "datafile", ShortName = "f")]
				public String DataFilePath;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Display info for the job.", LongName = "description", ShortName = "d")]
				public String Description = "-/-";

				[Argument(ArgumentType.AtMostOnce, HelpText = "File to write the job ID to.", LongName = "jobidfile", ShortName = "j")]
				public String JobIdFilePath;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Defer submitting the job. Defaults to false.", LongName = "defersubmit", ShortName = "ds")]
				public Boolean DeferSubmit;

			}

		}

		#endregion

		#region Delete

		/// <summary>
		/// Sends the required status together with the job ID to BatchJobDelete.
		/// </summary>
		[Command("delete", Description = "Deletes a job.")]
		public class DeleteCommand : ServiceCommandBase<DeleteCommand.CommandLineArguments>
		{
			public DeleteCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{
					batchHub.Service.BatchJobDelete(Arguments.JobId, Arguments.Status).CheckResult();

					Console.WriteLine(NewLine + "Deleted job [ID={0}].", Arguments.JobId);
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.Required, HelpText = "Job status.", LongName = "status", ShortName = "s")]
				public BatchJobStatus Status;
			}
		}

		#endregion

		#region List

		[Command("list", Description = "Retrieves a list ob jobs.")]
		public class ListCommand : ServiceCommandBase<ListCommand.CommandLineArguments>
		{
			public ListCommand(string[] args) : base(args) { }

			/// <summary>
			/// Builds a filter in which each Filter* flag turns on one criterion. An option left
			/// unset leaves its flag false, so that criterion is not applied.
			/// </summary>
			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{

					var filter = new BatchJobFilterInfo();

					if (!string.IsNullOrEmpty(Arguments.QueueName))
					{
						filter.FilterQueue = true;
						filter.QueueName = Arguments.QueueName;
					}

					// -1 is the default and means no lane filter. Any lane of 0 or above is
					// filtered on; for example, --lane 2 sets FilterLane and Lane = 2.
					if (Arguments.Lane >= 0)
					{
						filter.FilterLane = true;
						filter.Lane = Arguments.Lane;
					}

					// Status is always filtered, so without --status only jobs in Waiting status
					// are listed.
					filter.FilterStatus = true;
					filter.Status = Arguments.Status;

					if (!string.IsNullOrEmpty(Arguments.SubmittedBy))
					{
						filter.FilterSubmittedBy = true;
						filter.SubmittedBy = Arguments.SubmittedBy;
					}

					if (!string.IsNullOrEmpty(Arguments.DependingOn))
					{
						filter.FilterDependingOn = true;
						filter.DependingOn = Arguments.DependingOn;
					}

					if (!string.IsNullOrEmpty(Arguments.DependenciesOf))
					{
						filter.FilterDependenciesOf = true;
						filter.DependenciesOf = Arguments.DependenciesOf;
					}

					// Properties are checked against the template of QueueName, which stays null
					// when --queuename is omitted. With no --property arguments, no template is
					// fetched and the filter gets an empty property array.
					var props = CreatePropsFromArgs(batchHub, Arguments.QueueName, Arguments.Properties);
					// The filter uses Like, so each value is matched as a
					// pattern rather than an exact value.
					filter.Properties = props.Select(p => new BatchJobFilterPropertyInfo
					{
						ConstraintType = BatchJobFilterConstraintType.Like,
						PropertyName = p.Name,
						PropertyValue = p.Value,
					}).ToArray();

					BatchJobInfo[] jobs;
					// MaxResults, 100 by default, is passed as the result limit. Each returned job
					// is printed followed by a separator line.
					batchHub.Service.BatchJobGetList(filter, Arguments.MaxResults, out jobs).CheckResult();

					foreach (var job in jobs)
					{
						WriteJob(job);
						Console.WriteLine(NewLine);
					}

				}

				return 0;
			}
			
			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.AtMostOnce, HelpText = "Queue name. Defaults to 'Default'.", LongName = "queuename", ShortName = "q")]
				public String QueueName;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Lane number.", LongName = "lane", ShortName = "l")]
				public Int64 Lane = -1;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Job status. Defaults to 'Waiting'.", LongName = "status", ShortName = "s")]
				public BatchJobStatus Status = BatchJobStatus.Waiting;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Job creator.", LongName = "creator", ShortName = "c")]
				public String SubmittedBy;

				[Argument(ArgumentType.Multiple, HelpText = "Properties in the format <name>=<value>.", LongName = "property", ShortName = "prop")]
				public String[] Properties;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Depending on job ID.", LongName = "dependingon", ShortName = "don")]
				public String DependingOn;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Dependencies of job ID.", LongName = "dependenciesof", ShortName = "dof")]
				public String DependenciesOf;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Maximum job results.", LongName = "maxresults", ShortName = "max", DefaultValue = 100)]
				public Int32 MaxResults = 100;
			}
		}

		#endregion

		#region Log

		/// <summary>
		/// Appends one line to a job's log.
		/// </summary>
		[Command("log", Description = "Marks a job as completed and assign a completion status.")]
		public class LogCommand : ServiceCommandBase<LogCommand.CommandLineArguments>
		{
			public LogCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{
					// A newline is added to each message, so successive log calls land on separate
					// lines when the log is read back.
					batchHub.Service.BatchJobAppendLog(Arguments.JobId, Arguments.LogMessage + "\n").CheckResult();

					Console.WriteLine(NewLine + "Appended log of job [ID={0}].", Arguments.JobId);
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.Required, HelpText = "Log message.", LongName = "log", ShortName = "l")]
				public String LogMessage;
			}
		}

		#endregion

		#region Read Attachment

		[Command("readattachment", Description = "Reads a job attachment into a file.")]
		public class ReadAttachmentCommand : ServiceCommandBase<ReadAttachmentCommand.CommandLineArguments>
		{
			public ReadAttachmentCommand(string[] args) : base(args) { }

			/// <summary>
			/// Looks up the attachment by exact name, then the vault recorded on it. The vault's
			/// HTTP support decides whether the content is streamed from a URL or returned whole by
			/// the service.
			/// </summary>
			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{

					BatchJobAttachmentInfo[] attachments;
					batchHub.Service.BatchJobGetAttachments(Arguments.JobId, out attachments).CheckResult();
					var attachment = attachments.FirstOrDefault(a => a.Name == Arguments.Name);
					if (attachment == null)
					{
						throw new ApplicationException($"Attachment [{Arguments.Name}] not found.");
					}

					BatchHubVaultInfo[] vaults;
					batchHub.Service.BatchHubGetVaults(out vaults).CheckResult();
					var vault = vaults.FirstOrDefault(v => v.Name == attachment.VaultName);
					if (vault == null)
					{
						throw new ApplicationException($"Vault [{attachment.VaultName}] not found.");
					}

					// For HTTP-capable vaults, the service only supplies a URL, and IceVaultClient
					// streams the content from it into the file.
					if (vault.IsHttpSupported)
					{

						string attachmentUrl;
						batchHub.Service.BatchJobGetAttachmentUrl(Arguments.JobId, Arguments.Name, out attachmentUrl).CheckResult();

						Console.WriteLine(NewLine + $"AttachmentUrl   = {attachmentUrl}");

						// File.Create overwrites any existing file at the target path, and the
						// using block closes the file after the read.
						using (var fs = File.Create(Arguments.FilePath))
						{

							var vaultClient = new IceVaultClient();
							vaultClient.LogPerformance = true;

							vaultClient.ReadFileContent(attachmentUrl, fs);
						}

					}
					else
					{

						byte[] content;
						// Otherwise the whole content arrives as a byte array, and
						// File.WriteAllBytes replaces any existing file.
						batchHub.Service.BatchJobReadAttachment(Arguments.JobId, Arguments.Name, out content).CheckResult();
						File.WriteAllBytes(Arguments.FilePath, content);

					}

				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.Required, HelpText = "The attachment name.", LongName = "name", ShortName = "n")]
				public String Name;

				[Argument(ArgumentType.Required, HelpText = "The file to be written to.", LongName = "file", ShortName = "f")]
				public String FilePath;
			}

		}

		#endregion


		#region Read Log

		[Command("readlog", Description = "Prints the log of a job.")]
		public class ReadLogCommand : ServiceCommandBase<ReadLogCommand.CommandLineArguments>
		{
			public ReadLogCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{
					// The empty initial value is always replaced, because the called method must
					// assign its out parameter before returning.
					var log = "";
					batchHub.Service.BatchJobReadLog(Arguments.JobId, out log).CheckResult();

					Console.WriteLine(NewLine + log);

				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;
			}
		}

		#endregion

		#region Receive

		[Command("receive", Description = "Dequeues a job.")]
		public class ReceiveCommand : ServiceCommandBase<ReceiveCommand.CommandLineArguments>
		{
			public ReceiveCommand(string[] args) : base(args) { }

			/// <summary>
			/// Asks the service for one job from the queue. The lane flag is derived from the lane
			/// value: the default -1 passes false, so no specific lane is requested, while --lane 3
			/// passes true and 3.
			/// </summary>
			protected override Int32 DoExecute()
			{
				using (var batchHub = BatchHub.AccessService())
				{

					Boolean isReceived;
					BatchJobInfo job;

					batchHub.Service.BatchJobReceive(
						Arguments.QueueName,
						Arguments.Lane >= 0,
						Arguments.Lane,
						Arguments.WorkerName,
						30,
						out isReceived,
						out job).CheckResult();

					// isReceived tells a received job apart from none being available. The job is
					// printed and written to JobIdFilePath only when it is true, and both outcomes
					// return 0.
					if (isReceived)
					{

						Console.WriteLine(NewLine + "Received job [" + job.Id + "]:");

						Console.WriteLine(NewLine);
						WriteJob(job);

						if (!string.IsNullOrEmpty(Arguments.JobIdFilePath))
						{
							File.WriteAllText(Arguments.JobIdFilePath, job.Id);
						}

					}
					else
					{

						Console.WriteLine(NewLine + "No job available.");

					}

				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.AtMostOnce, HelpText = "Queue name. Defaults to 'Default'.", LongName = "queuename", ShortName = "q")]
				public String QueueName = "Default";

				[Argument(ArgumentType.AtMostOnce, HelpText = "Lane number. Defaults to -1 (no specific lane).", LongName = "lane", ShortName = "l")]
				public Int64 Lane = -1;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Worker name.", LongName = "workername", ShortName = "w")]
				public String WorkerName = "Unknown";

				[Argument(ArgumentType.AtMostOnce, HelpText = "File that contains data items in the format <name>=<value>.", LongName = "datafile", ShortName = "f")]
				public String DataFilePath;

				[Argument(ArgumentType.AtMostOnce, HelpText = "File to write the job ID to.", LongName = "jobidfile", ShortName = "j")]
				public String JobIdFilePath;
			}

		}

		#endregion

		#region Resubmit

		/// <summary>
		/// Resubmission prints nothing on success and returns 0.
		/// </summary>
		[Command("resubmit", Description = "Resubmits an existing job. The job must be in [Waiting], [Processing] or [Completed] state.")]
		public class ResubmitCommand : ServiceCommandBase<ResubmitCommand.CommandLineArguments>
		{
			public ResubmitCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{
					batchHub.Service.BatchJobResubmit(Arguments.JobId, Arguments.SubmittedBy).CheckResult();
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Job submitter. Defaults to 'Unknown'.", LongName = "submitter", ShortName = "s")]
				public String SubmittedBy = "Unknown";
			}
		}

		#endregion

		#region Set Properties

		[Command("setprops", Description = "Sets one or more job properties.")]
		public class SetPropertiesCommand : ServiceCommandBase<SetPropertiesCommand.CommandLineArguments>
		{
			public SetPropertiesCommand(string[] args) : base(args) { }

			/// <summary>
			/// The job's details are fetched first to learn its queue name, because property names
			/// are validated against that queue's template.
			/// </summary>
			protected override Int32 DoExecute()
			{
				using (var batchHub = BatchHub.AccessService())
				{

					BatchJobInfo currJob;
					BatchJobPropertyInfo[] currProps;
					batchHub.Service.BatchJobGetDetails(Arguments.JobId, out currJob, out currProps).CheckResult();

					var props = CreatePropsFromArgs(batchHub, currJob.QueueName, Arguments.Properties);

					// Only the properties named in the arguments are sent; with no --property
					// arguments, the service receives an empty array.
					batchHub.Service.BatchJobSetProperties(Arguments.JobId, props).CheckResult();

					Console.WriteLine(NewLine + "Updated job [ID={0}].", Arguments.JobId);
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.Multiple, HelpText = "Properties in the format <name>=<value>.", LongName = "property", ShortName = "prop")]
				public String[] Properties;
			}
		}

		#endregion

		#region Submit

		/// <summary>
		/// Like resubmit, submission prints nothing on success and returns 0.
		/// </summary>
		[Command("submit", Description = "Enqueues an existing job. The job must be in [Inactive] state.")]
		public class SubmitCommand : ServiceCommandBase<SubmitCommand.CommandLineArguments>
		{
			public SubmitCommand(string[] args) : base(args) { }

			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{
					batchHub.Service.BatchJobSubmit(Arguments.JobId, Arguments.SubmittedBy).CheckResult();
				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;

				[Argument(ArgumentType.AtMostOnce, HelpText = "Job submitter. Defaults to 'Unknown'.", LongName = "submitter", ShortName = "s")]
				public String SubmittedBy = "Unknown";
			}
		}

		#endregion

		#region View

		[Command("view", Description = "Shows the details of a job.")]
		public class ViewCommand : ServiceCommandBase<ViewCommand.CommandLineArguments>
		{
			public ViewCommand(string[] args) : base(args) { }

			/// <summary>
			/// Prints the job summary, then each property as name = value, then the full log. This
			/// takes two service calls: details first, then the log.
			/// </summary>
			protected override Int32 DoExecute()
			{

				using (var batchHub = BatchHub.AccessService())
				{

					BatchJobPropertyInfo[] props;
					BatchJobInfo job;
					batchHub.Service.BatchJobGetDetails(Arguments.JobId, out job, out props).CheckResult();

					WriteJob(job);

					Console.WriteLine(NewLine + "--- Properties:");
					foreach (var prop in props)
					{
						Console.WriteLine(NewLine + string.Format("{0} = {1}", prop.Name, prop.Value));
					}

					String log;
					Console.WriteLine(NewLine + "--- Log:");
					batchHub.Service.BatchJobReadLog(Arguments.JobId, out log).CheckResult();
					Console.WriteLine(NewLine + log);

				}

				return 0;
			}

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, HelpText = "Job ID.", LongName = "id")]
				public String JobId;
			}
		}

		#endregion

	}
}
