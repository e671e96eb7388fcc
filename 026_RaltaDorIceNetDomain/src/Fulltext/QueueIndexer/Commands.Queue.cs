/*
 * Provides the "queue" command-line subject, whose commands put fulltext index tasks into a queue,
 * print the queue, and apply it to a Lucene index. The createitem, updateitem, deleteitem and
 * deleteversionitem commands each build one FulltextIndexTask and submit it through the
 * FulltextService adapter. Print and process read the *.icefttask files from a "queue" folder
 * under the configured index base path, sort their names and parse each with
 * FulltextIndexTask.ReadFromXml. Process takes write mode, then works in batches that each share
 * one repository access scope and one LuceneIndexUpdater, deleting every task file once its tasks
 * are handled. A failed task is copied, with a .error report, into an "error" folder, and the
 * failure counts toward an optional stop limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Storage;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Filter;
using RaltaDor.IceNet.Sdk.Utils;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using RaltaDor.IceNet.Domain.Fulltext.Engine;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
	/// <summary>
	/// Groups the nested command classes under the "queue" subject; each nested class parses its
	/// own CommandLineArguments through FulltextCommandBase.
	/// </summary>
	[Subject("queue", Description = "Operations on queue.")]
	public class QueueSubject
	{

		#region createitem

		/// <summary>
		/// Always submits an Update task of item type FileVersion. It neither loads the object nor
		/// checks that it is a file.
		/// </summary>
		[Command("createitem", Description = "Creates 'add' item task in queue.")]
		public class CreateItemCommand : FulltextCommandBase<CreateItemCommand.CommandLineArguments>
		{
			public CreateItemCommand(string[] args)
				: base(args)
			{
			}

			public override int DoExecute()
			{
				using (IceNetApplication.AccessRepository())
				{
					// The item type stays FileVersion even when no version was given, so the task
					// carries the default -1 as its version.
					FulltextIndexTask task = new FulltextIndexTask(FulltextIndexTaskType.Update, FulltextIndexItemType.FileVersion, Arguments.ObjectId, Arguments.Version);
					task.AdditionalText = Arguments.AdditionalText;

					// submit task
					IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSubmitIndexTasks(new FulltextIndexTask[] { task }.ToList());
				}
				return 0;
			}

			public class CommandLineArguments
			{
				[Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
				public String ObjectId;

				[Argument(ArgumentType.Normal, LongName = "additional_text", ShortName = "a", HelpText = "Additional text.")]
				public String AdditionalText;

				/// <summary>
				/// The default -1 marks "no version given".
				/// </summary>
				[Argument(ArgumentType.Normal, LongName = "version", ShortName = "v", HelpText = "If version is not specified, the latest version is indexed.")]
				public Int64 Version = -1;
			}
		}

		#endregion

		#region updateitem

		/// <summary>
		/// Loads the object first so that the item type can follow what the object actually is.
		/// </summary>
		[Command("updateitem", Description = "Creates 'update' item task in queue.")]
		public class UpdateItemCommand : FulltextCommandBase<UpdateItemCommand.CommandLineArguments>
		{
			public UpdateItemCommand(string[] args)
				: base(args)
			{
			}

			public override int DoExecute()
			{
				using (IceNetApplication.AccessRepository())
				{
					// Runs inside the repository scope opened above, which Get needs in order to
					// load the object.
					IObject obj = IceNetApplication.Repository.Get<IObject>(Arguments.ObjectId);

					IFile file;
					// Files get File or FileVersion tasks depending on the version argument; for
					// example, "-v 3" gives FileVersion with version 3, and no -v gives File with
					// -1. Any other object gets an Object task with version -1.
					if (obj.TryCast<IFile>(out file))
					{
						// get version number
						ContentVersion tVersion = file.GetContentVersion(Arguments.Version);

						// create task
						FulltextIndexTask task = new FulltextIndexTask(FulltextIndexTaskType.Update,
																		 Arguments.Version >= 0 ? FulltextIndexItemType.FileVersion : FulltextIndexItemType.File,
						                                                 file.Id,
						                                                 Arguments.Version);

						task.AdditionalText = Arguments.AdditionalText;

						// submit task
						IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSubmitIndexTasks(new FulltextIndexTask[] { task }.ToList());
					}
					else
					{
						// create task
						FulltextIndexTask task = new FulltextIndexTask(FulltextIndexTaskType.Update,
						                                                 FulltextIndexItemType.Object,
						                                                 obj.Id,
						                                                 -1);

						// This branch ignores the version argument, because a non-file object has
						// no content versions.
						task.AdditionalText = Arguments.AdditionalText;

						// submit task
						IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSubmitIndexTasks(new FulltextIndexTask[] { task }.ToList());
					}
				}
				return 0;
			}

			public class CommandLineArguments
			{
				[Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
				public String ObjectId;

				[Argument(ArgumentType.Normal, LongName = "additional_text", ShortName = "a", HelpText = "Additional text.")]
				public String AdditionalText;

				/// <summary>
				/// Int32 here, while the other commands declare the version as Int64.
				/// </summary>
				[Argument(ArgumentType.Normal, LongName = "version", ShortName = "v", HelpText = "If version is not specified, the latest version is indexed.")]
				public Int32 Version = -1;
			}
		}

		#endregion

		#region deleteitem

		/// <summary>
		/// Builds the task straight from the given id, without opening repository access, so the
		/// object does not have to exist any more.
		/// </summary>
		[Command("deleteitem", Description = "Creates 'delete' item task in queue.")]
		public class DeleteItemCommand : FulltextCommandBase<DeleteItemCommand.CommandLineArguments>
		{
			public DeleteItemCommand(string[] args)
				: base(args)
			{
			}

			public override int DoExecute()
			{
				// Item type Object with version -1 describes the whole object rather than one
				// version.
				FulltextIndexTask task = new FulltextIndexTask(FulltextIndexTaskType.Delete, FulltextIndexItemType.Object, Arguments.ObjectId, -1);

				// submit task
				IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSubmitIndexTasks(new FulltextIndexTask[] { task }.ToList());

				return 0;
			}

			public class CommandLineArguments
			{
				[Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
				public String ObjectId;
			}
		}

		#endregion

		#region deleteversionitem

		[Command("deleteversionitem", Description = "Creates 'delete version' task in queue.")]
		public class DeleteVersionItemCommand : FulltextCommandBase<DeleteVersionItemCommand.CommandLineArguments>
		{
			public DeleteVersionItemCommand(string[] args)
				: base(args)
			{
			}

			public override int DoExecute()
			{
				// Uses the FileVersion item type with the required version, so only that version's
				// entry is targeted.
				FulltextIndexTask task = new FulltextIndexTask(FulltextIndexTaskType.Delete, FulltextIndexItemType.FileVersion, Arguments.ObjectId, Arguments.Version);

				// submit task
				IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSubmitIndexTasks(new FulltextIndexTask[] { task }.ToList());

				return 0;
			}

			public class CommandLineArguments
			{
				[Argument(ArgumentType.Required, LongName = "objectid", ShortName = "id")]
				public String ObjectId;

				/// <summary>
				/// Required, so the -1 default only applies if the parser leaves the field
				/// untouched.
				/// </summary>
				[Argument(ArgumentType.Required, LongName = "version", ShortName = "v")]
				public Int64 Version = -1;
			}
		}

		#endregion

		#region print

		[Command("print", Description = "Prints all queue items.")]
		public class PrintCommand : FulltextCommandBase<PrintCommand.CommandLineArguments>
		{
			public PrintCommand(string[] args)
				: base(args)
			{
			}

			public override int DoExecute()
			{
				// Uses the same base path and queue folder as ProcessQueueCommand, so it prints
				// exactly the files that process would handle, in the same order.
				var basePath = PathUtils.GetAbsolutePathRelativeToApplication(XmlConfigBase<FulltextEngineConfig>.Settings.IndexBasePath);
				var queuePath = Path.Combine(basePath, "queue");

				var taskFilePaths = Directory.GetFiles(queuePath, "*.icefttask", SearchOption.TopDirectoryOnly);
				Array.Sort(taskFilePaths); // Sort by timestamp

				foreach (var taskFilePath in taskFilePaths)
				{
					// print filename
					Console.WriteLine();
					Console.WriteLine("===");
					Console.WriteLine("=== " + System.IO.Path.GetFileName(taskFilePath));
					Console.WriteLine("===");

					// read tasks from file
					var tasks = FulltextIndexTask.ReadFromXml(taskFilePath);

					foreach (var task in tasks)
					{
						Console.WriteLine();
						// One summary line per task: task type, item type, object id and file
						// version.
						Console.WriteLine("+++ " + task.TaskType + " " + task.ItemType + " " + task.ObjectId + " " + task.FileVersion);
						if (Arguments.Verbose)
						{
							Console.WriteLine();
							// In verbose mode the full task is also written as XML to the console.
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(FulltextIndexTask));
							ser.Serialize(Console.Out, task);
							Console.WriteLine();
						}
					}
				}

				Console.WriteLine();
				Console.WriteLine("Done.");
				return 0;
			}

			public class CommandLineArguments
			{
				[Argument(ArgumentType.Normal, LongName = "verbose", ShortName = "v", HelpText = "Verbose output.")]
				public Boolean Verbose;
			}
		}

		#endregion

		#region process

		[Command("process", Description = "Updates fulltext index from queued items.")]
		public class ProcessQueueCommand : FulltextCommandBase<ProcessQueueCommand.CommandLineArguments>
		{
			/// <summary>
			/// Set at the start of DoExecute and used by the task handlers as the root of the data,
			/// temp and error folders.
			/// </summary>
			private String m_basePath;		// full path
			/// <summary>
			/// Counts failed tasks over the whole run. Both task handlers increment it, and
			/// TooManyErrors reads it.
			/// </summary>
			private Int32 m_failureCount;

			public ProcessQueueCommand(string[] args)
				: base(args)
			{
			}

			public override int DoExecute()
			{
				// Taken before any queue file is read or the index is opened.
				AcquireWriteMode();

				m_basePath = PathUtils.GetAbsolutePathRelativeToApplication(XmlConfigBase<FulltextEngineConfig>.Settings.IndexBasePath);
				// GetFullPath turns the resolved path into one absolute form before every other
				// folder is combined with it.
				m_basePath = Path.GetFullPath(m_basePath);			// normalize path

				var queuePath = Path.Combine(m_basePath, "queue");
				var lucenePath = Path.Combine(m_basePath, "index");

				Console.WriteLine("Start processing queue [" + queuePath + "]...");
				Stopwatch sw = new Stopwatch();
				sw.Start();

				var taskFilePaths = Directory.GetFiles(queuePath, "*.icefttask", SearchOption.TopDirectoryOnly);
				Array.Sort(taskFilePaths);	// Sort by timestamp

				Console.WriteLine("...found {0} task files.", taskFilePaths.Length);

				// The file index is shared by the outer and inner loops, so each new batch resumes
				// at the first file the previous batch did not reach.
				Int32 i = 0;
				while (i < taskFilePaths.Length && !TooManyErrors)
				{
					// A new repository scope and index updater are opened for each batch and
					// disposed when the batch ends.
					using (IceNetApplication.AccessRepository())
					{
						using (LuceneIndexUpdater indexer = new LuceneIndexUpdater(lucenePath))
						{
							Int32 count;
							// count adds up tasks, not files, and is checked only before a file
							// starts, so a file is never split and a batch can go over BatchSize;
							// with BatchSize 1000 and two files of 600 tasks, both go into one
							// batch (0, then 600, then 1200).
							for (count = 0; i < taskFilePaths.Length && count < Arguments.BatchSize && !TooManyErrors; i++)
							{
								string taskFilePath = taskFilePaths[i];

								Console.WriteLine("Processing task file " + Path.GetFileName(taskFilePath) + "...");

								var tasks = FulltextIndexTask.ReadFromXml(taskFilePath);

								Console.WriteLine("...found {0} tasks.", tasks.Count);

								foreach (var task in tasks)
								{
									if (task.TaskType == FulltextIndexTaskType.Delete)
									{
										ProcessDeleteTask(task, indexer);
									}
									else if (task.TaskType == FulltextIndexTaskType.Update)
									{
										ProcessUpdateTask(task, indexer);
									}
									else
									{
										// This throw is outside the per-task error handling, so it
										// leaves DoExecute and the current task file is not
										// deleted.
										throw new ApplicationException("Internal error: wrong task type.");
									}
								}
								// Deleted even if some of its tasks failed, because every failed
								// task was already copied to the error folder by its handler.
								File.Delete(taskFilePath);

								// Adds the file's task count after the file is handled; the loop
								// condition compares it with BatchSize before the next file.
								count += tasks.Count;
							}
						}
					}
				}

				Console.WriteLine("Done.");
				Console.WriteLine("Elapsed time : " + sw.ElapsedMilliseconds.ToString() + " ms.");

				if (TooManyErrors)
				{
					Console.WriteLine("Processing terminated because of too many errors.");
				}
				if (m_failureCount > 0)
				{
					Console.WriteLine("Some errors occurred while processing. For more details see error folder.");
					Console.WriteLine("Number of errors = " + m_failureCount.ToString());
				}

				// Returns 0 even when tasks failed or the run stopped early; failures are only
				// reported on the console and in the error folder.
				return 0;
			}

			private bool TooManyErrors
			{
				// A limit of 0 or less turns it off. With a limit of 3 it turns true after the
				// third failure, but it is only checked between files, so the rest of the current
				// file still runs.
				get { return Arguments.StopAfterErrors > 0 && (m_failureCount >= Arguments.StopAfterErrors); }
			}

			/// <summary>
			/// Removes the stored data files for the object or version, then its index entry. Any
			/// exception is turned into an error-folder entry and is not rethrown.
			/// </summary>
			private void ProcessDeleteTask(FulltextIndexTask pTask, LuceneIndexUpdater indexer)
			{
				// delete data files and all versions

				StringBuilder details = new StringBuilder();

				try
				{
					Console.WriteLine("Processing task [{0}/{1}/{2}]...", pTask.TaskType, pTask.ObjectId, pTask.FileVersion);
					if (Arguments.Verbose)
					{
						Console.WriteLine(XmlUtils.SerializeToXmlString(pTask));
					}

					// delete data files

					List<String> filesToDelete;
					// Files that could not be deleted come back through the out list; a non-empty
					// list makes the whole task fail.
					StorageUtils.DeleteDataFiles(m_basePath, pTask.ObjectId, pTask.FileVersion, out filesToDelete);
					if (filesToDelete.Count > 0)
					{
						foreach (String fpath in filesToDelete)
						{
							details.AppendLine("Failed to delete file [" + fpath + "].");
						}

						throw new ApplicationException("Failed to delete one or more data files.");
					}

					// delete item from index
					indexer.DeleteItem(pTask.ObjectId, pTask.FileVersion);
				}
				catch (Exception ex)
				{
					// Every exception in this task, whether from storage, the index or the
					// console, lands here and counts as one failure.
					m_failureCount++;

					// move the task into error folder

					var errorFolder = Path.Combine(m_basePath, "error");
					// The .icefttask copy and the .error report share this name, which pairs them
					// in the error folder.
					var errorName = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString();		// more or less unique name based on datetime and guid
					// Writes a task file holding only the failed task, in the same XML format as
					// the queue files.
					FulltextIndexTask.WriteToXml(Path.Combine(errorFolder, errorName + ".icefttask"), new FulltextIndexTask[] { pTask }.ToList());


					// The report has three sections: message, collected details (for example paths
					// that could not be deleted) and stack trace.
					using (TextWriter writer = new StreamWriter(Path.Combine(errorFolder, errorName + ".error")))
					{
						writer.WriteLine("ERROR MESSAGE:");
						writer.WriteLine();
						writer.WriteLine(ex.Message);
						writer.WriteLine("-----------------------------------------------------------------");
						writer.WriteLine("ERROR DETAILS:");
						writer.WriteLine();
						writer.WriteLine(details.ToString());
						writer.WriteLine("-----------------------------------------------------------------");
						writer.WriteLine("STACK TRACE:");
						writer.WriteLine();
						writer.WriteLine(ex.StackTrace);
					}
				}
			}

			/// <summary>
			/// Handles an update as delete-then-add: it clears old data files and the index entry,
			/// rebuilds the item from the repository, extracts text, writes new data files and adds
			/// the item to the index.
			/// </summary>
			private void ProcessUpdateTask(FulltextIndexTask pTask, LuceneIndexUpdater indexer)
			{
				StringBuilder details = new StringBuilder();

				// Holds every file written during this task, both the temp copy and the data
				// files, so the catch block can remove them if a later step fails.
				List<String> temp = new List<String>();		// temp folder

				try
				{
					Console.WriteLine("Processing task [{0}/{1}/{2}]...", pTask.TaskType, pTask.ObjectId, pTask.FileVersion);
					if (Arguments.Verbose)
					{
						Console.WriteLine(XmlUtils.SerializeToXmlString(pTask));
					}

					// delete data files and all versions

					List<String> filesToDelete;
					// Old data files go first; leftovers fail the task before the index is
					// touched.
					StorageUtils.DeleteDataFiles(m_basePath, pTask.ObjectId, pTask.FileVersion, out filesToDelete);
					if (filesToDelete.Count > 0)
					{
						foreach (String fpath in filesToDelete)
						{
							details.AppendLine("Failed to delete file [" + fpath + "].");
						}


						throw new ApplicationException("Failed to delete one or more data files.");
					}

					// delete item in index
					indexer.DeleteItem(pTask.ObjectId, pTask.FileVersion);

					// read the object
					IObject obj = IceNetApplication.Repository.GetObject(pTask.ObjectId);

					// get the file and content version
					IFile file = null;
					// Stays default for non-file items; only File and FileVersion items set it
					// below.
					ContentVersion cv = default(ContentVersion);

					// File tasks use the latest content version (-1), and FileVersion tasks use
					// the version stored in the task.
					if (pTask.ItemType == FulltextIndexItemType.File || pTask.ItemType == FulltextIndexItemType.FileVersion)
					{
						file = obj.Cast<IFile>();
						cv = file.GetContentVersion(pTask.ItemType == FulltextIndexItemType.FileVersion ? pTask.FileVersion : -1);
					}

					// create new item 
					FulltextIndexItem item = (file != null) ? new FulltextIndexItem(file, cv.Version) : new FulltextIndexItem(obj);
					item.AuthorizationTarget = pTask.AuthorizationTarget;
					// Copies the task's profile list into a new list for the item.
					item.AuthorizationProfiles = pTask.AuthorizationProfiles.Select(s => s).ToList();
					item.AuthorizationPath = pTask.AuthorizationPath;

					// create additional fields
					item.AdditionalFields = GetAdditionalFieldValues(obj, pTask);

					// get authorized parties
					var authorized = ItemAuthUtils.GetAuthorizedParties(IceNetApplication.Repository, item.ObjectId, item.AuthorizationTarget, item.AuthorizationProfiles, item.AuthorizationPath);

					// concatenate additional text
					String plainText = item.AdditionalFields.Aggregate("", (current, field) => current + field.Value + Environment.NewLine);
					plainText = plainText + pTask.AdditionalText + Environment.NewLine;

					if (file != null)
					{
						// check filter options

						if (cv.ContentSize > XmlConfigBase<FulltextEngineConfig>.Settings.FilterMaxFileSize)
						{
							String exceptionMessage = String.Format("File content is to large [> {0} bytes].", XmlConfigBase<FulltextEngineConfig>.Settings.FilterMaxFileSize);
							details.AppendLine("FileContent.Size = [" + cv.ContentSize.ToString() + " bytes]");
							throw new ApplicationException(exceptionMessage);
						}
						if (!Filter.CanGetRawText(Path.GetExtension(cv.FileName)))
						{
							String exceptionMessage = String.Format("File extension [{0}] is not supported. No suitable filter found.", Path.GetExtension(cv.FileName));
							details.AppendLine("-/-");
							throw new ApplicationException(exceptionMessage);
						}

						// write original file content into temp folder
						// extractor needs physical access to the original file

						Byte[] byteArray;
						// The whole content version is read into memory before it is written out.
						file.ReadContent(cv.Version, out byteArray);

						// The random name keeps the original extension, which matches the
						// extension check just above that decides whether a filter exists.
						String tempFile = Path.Combine(m_basePath, "temp", Guid.NewGuid().ToString() + Path.GetExtension(cv.FileName));
						File.WriteAllBytes(tempFile, byteArray);
						temp.Add(tempFile);

						// extract plain text
						var result = Filter.GetRawText(tempFile);

						// A filter failure fails the whole task; its details go into the error
						// report.
						if (result.Status != FilterResultStatus.Success)
						{
							details.AppendLine(result.ErrorDetails);
							throw new ApplicationException(result.ErrorMessage);
						}

						// append plain text
						plainText = plainText + result.Text + Environment.NewLine;

						// delete temp file
						try
						{
							// A failed delete is only logged; the path stays in the temp list, so
							// a later failure in this task retries the delete.
							File.Delete(tempFile);
						}
						catch (Exception delException)
						{
							Error(delException, "Unable to delete original file [{0}]: {1}.", tempFile, delException.Message);
						}
					}

					// save item

					var itemPath = StorageUtils.EnsureDataFilePath(m_basePath, item) + ".iceftitem";
					// The item, authorization and text files share one base path from
					// EnsureDataFilePath, with different extensions. Each is added to the temp
					// list right after it is written.
					FulltextIndexItem.WriteToXml(itemPath, item);
					temp.Add(itemPath);

					var authPath = StorageUtils.EnsureDataFilePath(m_basePath, item) + ".iceftauth";
					File.WriteAllLines(authPath, authorized);
					temp.Add(authPath);

					// The index is updated only after all three files exist, so if AddItem throws,
					// the catch block removes them.
					var textPath = StorageUtils.EnsureDataFilePath(m_basePath, item) + ".txt";
					File.WriteAllText(textPath, plainText);
					temp.Add(textPath);

					// update index

					indexer.AddItem(item, plainText, authorized);
				}
				catch (Exception ex)
				{
					// From here the handling matches ProcessDeleteTask, and also removes the files
					// listed in temp.
					m_failureCount++;

					// move the task into error folder

					var errorFolder = Path.Combine(m_basePath, "error");
					var errorName = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString();		// more or less unique name based on datetime and guid
					FulltextIndexTask.WriteToXml(Path.Combine(errorFolder, errorName + ".icefttask"), new FulltextIndexTask[] { pTask }.ToList());

					// remove data files from data folder

					foreach (var f in temp)
					{
						// Checks existence first, because the temp copy may already have been
						// removed after extraction.
						if (File.Exists(f))
						{
							try
							{
								File.Delete(f);
							}
							catch (Exception delException)
							{
								// A cleanup failure is logged and the loop goes on, so the error
								// report is still written.
								Error(delException, "Unable to cleanup file [{0}].", f);
							}
						}
					}

					// write error details onto error folder

					using (TextWriter writer = new StreamWriter(Path.Combine(errorFolder, errorName + ".error")))
					{
						writer.WriteLine("ERROR MESSAGE:");
						writer.WriteLine();
						writer.WriteLine(ex.Message);
						writer.WriteLine("-----------------------------------------------------------------");
						writer.WriteLine("ERROR DETAILS:");
						writer.WriteLine();
						writer.WriteLine(details.ToString());
						writer.WriteLine("-----------------------------------------------------------------");
						writer.WriteLine("STACK TRACE:");
						writer.WriteLine();
						writer.WriteLine(ex.StackTrace);
					}
				}
			}

			/// <summary>
			/// Builds new field objects from the task's field definitions. Type and attribute
			/// identity are copied, and Value is read from the current state of the object.
			/// </summary>
			private List<FulltextIndexField> GetAdditionalFieldValues(IObject pObject, FulltextIndexTask pTask)
			{
				List<FulltextIndexField> fields = new List<FulltextIndexField>();

				foreach (FulltextIndexField f in pTask.AdditionalFields)
				{
					FulltextIndexField nf = new FulltextIndexField();
					nf.FieldType = f.FieldType;
					nf.AttrDefDeclTypeName = f.AttrDefDeclTypeName;
					nf.AttrDefName = f.AttrDefName;

					switch (f.FieldType)
					{
						case FulltextIndexFieldType.Name:
							nf.Value = pObject.Name;
							break;

						case FulltextIndexFieldType.Description:
							nf.Value = pObject.Description;
							break;

						case FulltextIndexFieldType.TypeDisplayName:
							nf.Value = pObject.ObjType.DisplayName;
							break;

						case FulltextIndexFieldType.FolderName:
							nf.Value = pObject.Folder.Name;
							break;

						case FulltextIndexFieldType.CreatedBy:
							nf.Value = pObject.CreatedBy;
							break;

						case FulltextIndexFieldType.ChangedBy:
							nf.Value = pObject.ChangedBy;
							break;

						case FulltextIndexFieldType.FileName:
							// Always uses the latest content version's file name, whatever version
							// the task targets.
							nf.Value = pObject.Cast<IFile>().GetContentVersion(-1).FileName;
							break;

						case FulltextIndexFieldType.Attribute:
							// The attribute value is turned into a string with ToString.
							nf.Value = pObject.GetAttrValue(f.AttrDefDeclTypeName, f.AttrDefName).ToString();
							break;

						default:
							// An unknown field type throws; ProcessUpdateTask catches it and
							// records the task as failed.
							throw new ApplicationException("GetAdditionalFieldValues: invalid FulltextIndexFieldType.");
					}

					fields.Add(nf);
				}

				return fields;
			}

			public class CommandLineArguments
			{
				/// <summary>
				/// The default of 0 means no limit (see TooManyErrors).
				/// </summary>
				[Argument(ArgumentType.Normal, LongName = "stopaftererror", ShortName = "sae", HelpText = "Processing stops after a specified number of failed tasks.")]
				public Int32 StopAfterErrors;

				[Argument(ArgumentType.Normal, LongName = "verbose", ShortName = "v", HelpText = "Verbose output.")]
				public Boolean Verbose;

				/// <summary>
				/// Counts tasks, not files, and is checked only before each file starts, so batches
				/// can exceed it.
				/// </summary>
				[Argument(ArgumentType.Normal, LongName = "batchsize", ShortName = "bs")]
				public Int32 BatchSize = 1000;
			}
		}

		#endregion
	}
}
