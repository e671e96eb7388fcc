/*
 * Command-line tool for a fulltext index kept under a base folder with data, error, index, queue
 * and temp subfolders. Main prints a banner and takes a named mutex so that a second running copy
 * exits at once. It then configures log4net, sets the user name and hands the arguments to a
 * command registry built from this assembly. The Subject and Command attributes give the words
 * typed on the command line, as in "icefix.exe index install /b:folder". Each command's Execute
 * reads its parsed Arguments and returns the exit code: 0, or 1 when a rebuild fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.FullText;
using RaltaDor.IceNet.Domain.Fulltext.QueueIndexer;

namespace RaltaDor.IceNet.Domain.FullText.QueueIndexer
{
	#region IndexSubject

	[Subject("index", Description = "Operations on index.")]
	public class IndexSubject
	{
		#region Install Comand

		[Command("install", Description = "Installs FulltextIndex folder structure.")]
		public class InstallCommand : CommandBase<InstallCommand.CommandLineArguments>
		{
			#region Constructors

			public InstallCommand(string[] args) : base(args)
			{
			}

			#endregion

			#region CommandLine arguments

			public class CommandLineArguments
			{
				[Argument(ArgumentType.Required, ShortName = "b", LongName = "basedir")]
				public string BaseDirectory;

			}

			#endregion

			private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");

			#region Overrides

			public override int Execute()
			{
				Console.WriteLine("Creating structure in " + Arguments.BaseDirectory + " folder.");
				// CreateDirectory leaves folders that already exist in place and also creates a
				// missing base folder, so install can be run again over an existing structure.
				Directory.CreateDirectory(Path.Combine(Arguments.BaseDirectory, "data"));
				Directory.CreateDirectory(Path.Combine(Arguments.BaseDirectory, "error"));
				Directory.CreateDirectory(Path.Combine(Arguments.BaseDirectory, "index"));
				Directory.CreateDirectory(Path.Combine(Arguments.BaseDirectory, "queue"));
				Directory.CreateDirectory(Path.Combine(Arguments.BaseDirectory, "temp"));
				Console.WriteLine("done.");

				return 0;
			}

			#endregion
		}

		#endregion

		#region Status Command

		[Command("status", Description = "Shows status of index.")]
		public class StatusCommand : CommandBase<StatusCommand.CommandLineArguments>
		{
			#region Constructors

			public StatusCommand(string[] args) : base(args)
			{
			}

			#endregion

			#region CommandLine arguments

			public class CommandLineArguments
			{

				[Argument(ArgumentType.Required, ShortName = "b", LongName = "basedir")]
				public string BaseDirectory;

			}

			#endregion

			private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");

			#region Overrides

			public override int Execute()
			{

				Console.WriteLine("Status [Base folder =" + Arguments.BaseDirectory + "] :");
				// The structure counts as present when the index and error folders exist;
				// otherwise the user is told which install command to run.
				if (Directory.Exists(Path.Combine(Arguments.BaseDirectory, "index")) &&
					Directory.Exists(Path.Combine(Arguments.BaseDirectory, "error")))
				{
					var errordir = new DirectoryInfo(Path.Combine(Arguments.BaseDirectory, "error"));
					// Tasks are files ending in .icefttask: the ones in error are counted as
					// errors and the ones in queue as pending items.
					var error = errordir.GetFiles("*.icefttask");
					var qdir = new DirectoryInfo(Path.Combine(Arguments.BaseDirectory, "queue"));
					var queue = qdir.GetFiles("*.icefttask");

					// The updater is opened on the same base folder only to read the indexed
					// document count, and is disposed after the counts are printed.
					IndexUpdater lindexer = new IndexUpdater(Arguments.BaseDirectory);
					Console.WriteLine("Number of indexed documents = " + lindexer.Count());
					Console.WriteLine("Number of items in queue    = " + queue.Length);
					Console.WriteLine("Number of errors            = " + error.Length);
					lindexer.Dispose();

				}
				else
				{
					Console.WriteLine("Folder structure does not exist or is not complete!");
					Console.WriteLine(" use: icefix.exe index install /b:\"" + Arguments.BaseDirectory + "\"");

				}
				return 0;
			}

			#endregion
		}

		#endregion

		#region SearchCommand

		[Command("search", Description = "Searches the fulltext index for text patterns.")]
		public class SearchCommand : CommandBase<SearchCommand.CommandLineArguments>
		{
			#region Constructors

			public SearchCommand(string[] args) : base(args)
			{
			}

			#endregion

			#region CommandLine arguments

			public class CommandLineArguments
			{
				/// <summary>
				/// When the option is left out the field stays 0, which the check further down
				/// turns into the default page size.
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, ShortName = "r", LongName = "results_on_page",
					HelpText = "Max results on page")]
				public int MaxResults;

				[Argument(ArgumentType.Required, ShortName = "s", LongName = "searchstring")]
				public string SearchString;
			}

			#endregion

			private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");

			#region Overrides

			public override int Execute()
			{
				Console.WriteLine("Searching for: " + Arguments.SearchString);

				// Each hit asks for a preview of up to 5 fragments of length 50, and paging starts
				// at offset 0.
				FulltextSearchParameters searchParameters = new FulltextSearchParameters(Arguments.SearchString)
				{
					RequestPreview = true,
					FragmentLenght = 50,
					FragmentsCount = 5,
					Offset = 0
				};

				// Any value of 0 or below gives 20 results per page: no /r option means 20, while
				// /r:5 means 5.
				if (Arguments.MaxResults > 0)
				{
					searchParameters.MaxResults = Arguments.MaxResults;
				}
				else
				{
					searchParameters.MaxResults = 20;
				}

				Console.WriteLine("Search Parameters [RequestPreview=" + searchParameters.RequestPreview +
					" FragmentLenght=" + searchParameters.FragmentLenght +
					" FragmentsCount=" + searchParameters.FragmentsCount + "]");
				List<FulltextSearchResult> result = null;
				Stopwatch watch = new Stopwatch();

				long resultCount = 0;
				// Each pass fetches one page starting at Offset, prints it, waits for a key and
				// moves Offset on by one page. The loop only continues after a full page, so a
				// shorter page ends it. With 45 hits and 20 per page, the passes print "Result 1 -
				// 20", "Result 21 - 40" and "Result 41 - 45", then stop.
				do
				{
					// The stopwatch is reset on every pass, so the elapsed time shown covers only
					// that page's Search call.
					watch.Reset();
					watch.Start();
					result = FulltextIndex.Search(searchParameters);
					watch.Stop();
					if (result.Count == 0)
					{
						Console.WriteLine("Found nothing.");
						Console.ReadKey();

					}
					else
					{
						foreach (var item in result)
						{
							Console.WriteLine("----------------");
							Console.WriteLine("ObjectId     : " + item.Item.ObjectId);
							Console.WriteLine("FileVersion  : " + item.Item.FileVersion);
							Console.WriteLine("Preview      : ");

							Console.WriteLine(PrintPreview(item.Preview));
							Console.WriteLine();
						}
						// The running total becomes the upper bound of the range shown on the next
						// line, while Offset + 1 gives the lower bound.
						resultCount = resultCount + result.Count;
						Console.WriteLine();
						Console.WriteLine("Result " + (searchParameters.Offset + 1) + " - " + resultCount +
										  " for \"" +
										  searchParameters.QueryString + "\". Elapsed time : "
										  + watch.ElapsedMilliseconds + " ms.");
						Console.WriteLine("Press any key to continue.");
						Console.ReadKey();
						searchParameters.Offset += searchParameters.MaxResults;
					}
				} while (result.Count != 0 && result.Count == searchParameters.MaxResults);

				if (resultCount > 0)
				{
					Console.WriteLine(resultCount + " result was found.");
				}

				return 0;
			}

			#endregion

			#region Private methods

			/// <summary>
			/// Builds one line from the preview fragments, with " ... " between fragments and each
			/// highlighted item wrapped in % signs. Every item is followed by a space, so a
			/// fragment holding "the" and a highlighted "cat" comes out as "the %cat% ".
			/// </summary>
			private string PrintPreview(List<FulltextSearchResult.Fragment> fragments)
			{
				var sb = new StringBuilder();
				// The flag keeps the separator from being written before the first fragment.
				bool firstfrag = true;
				foreach (var fragment in fragments)
				{
					if (!firstfrag)
					{
						sb.Append(" ... ");
					}
					else
					{
						firstfrag = false;
					}
					foreach (var item in fragment.TextItems)
					{
						if (item.IsHighlighted)
						{
							sb.Append("%");
							sb.Append(item.Text);
							sb.Append("% ");
						}
						else
						{
							sb.Append(item.Text + " ");
						}
					}
				}

				return sb.ToString();
			}

			#endregion
		}

		#endregion

		#region RebuildCommad

		[Command("rebuild", Description = "Rebuilds index.")]
		public class RebuildCommand : CommandBase<RebuildCommand.CommandLineArguments>
		{
			#region Constructors

			public RebuildCommand(string[] args) : base(args)
			{
			}

			#endregion

			#region CommandLine arguments

			public class CommandLineArguments
			{
				[Argument(ArgumentType.Required, ShortName = "b", LongName = "basedir")]
				public string BaseDirectory;

				/// <summary>
				/// The option may be given several times with distinct values and is passed to the
				/// rebuilder unchanged.
				/// </summary>
				[Argument(ArgumentType.MultipleUnique, LongName = "authorized_profile", ShortName = "ap")]
				public string[] AuthorizedProfiles;

				/// <summary>
				/// When no strategy is given, the rebuild uses Folder.
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, LongName = "acl_strategy", ShortName = "s")]
				public AuthorizationStrategy AclStrategy = AuthorizationStrategy.Folder;
			}

			#endregion

			private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");

			#region Overrides

			public override int Execute()
			{
				Console.WriteLine("Fulltext Indexer base path = " + Arguments.BaseDirectory);
				Console.WriteLine();
				// The steps run in a fixed order: copy data, rebuild with the chosen strategy and
				// profiles, then apply the result. An exception from any of them is printed and
				// logged, RestoreTempData is called and the command returns 1.
				IndexRebuilder ir = new IndexRebuilder(Arguments.BaseDirectory);
				try 
				{
					ir.CopyData();
					ir.Run(Arguments.AclStrategy, Arguments.AuthorizedProfiles);
					ir.ApplyRebuildedIndex();
				}
				catch (Exception e)
				{
					Console.WriteLine("Index could not be rebuilt!");
					Console.WriteLine("Error message: " + e.Message);
					s_pLog.Error(e.Message, e);
					ir.RestoreTempData();
					return 1;
				}
				Console.WriteLine("Index has been rebuilt successfully.");
				return 0;
			}

			#endregion
		}

		#endregion
		
		#region OptimizeCommand

		[Command("optimize", Description = "Optimizes index.")]
		public class OptimizeCommand : CommandBase<OptimizeCommand.CommandLineArguments>
		{
			#region Constructors

			public OptimizeCommand(string[] args) : base(args)
			{
			}

			#endregion

			#region CommandLine arguments

			public class CommandLineArguments
			{
				[Argument(ArgumentType.AtMostOnce, LongName = "basedir", ShortName = "b")]
				public string BaseDirectory;
			}

			private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");
			#endregion

			#region Overrides

			public override int Execute()
			{
				Console.WriteLine("Optimizing index...");
				// The configured index base path is used unless a non-empty /b value overrides it,
				// so /b:"" still falls back to the configuration.
				string esBase = XmlConfig<FulltextServiceConfig>.Settings.Index.BasePath; 
				if (!string.IsNullOrEmpty(Arguments.BaseDirectory))
				{
					esBase = Arguments.BaseDirectory;
				}
				IndexUpdater lindexer = new IndexUpdater(esBase);
				lindexer.Optimize();
				lindexer.Dispose();
				return 0;
			}

			#endregion
		}

		#endregion
	}
	#endregion

	#region Program

	public class Program : IceNetApplication
	{
		#region Main

		/// <summary>
		/// Application main.
		/// 
		/// </summary>
		/// <param name="args">Command Line arguments.</param>
		public static int Main(string[] args)
		{
			Console.WriteLine("ice.NET Fulltext Index Builder version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
			Console.WriteLine("Copyright (c) RaltaDor AG. All rights reserved.");
			Console.WriteLine();

			bool isNewApplication;
			// The mutex is created already owned; isNewApplication comes back false when another
			// process holds the same name, and this copy then exits with code 0.
			Mutex pMutex = new Mutex(true, "RaltaDor QueueIndexer [icefix.exe]", out isNewApplication);

			if (!isNewApplication)
			{
				Console.WriteLine("Another instance of this program is already running!");
				Console.WriteLine("Exit.");
				return 0;
			}

			// Logging is configured before any command runs, so commands can write to the log.
			log4net.Config.XmlConfigurator.Configure();
			// Sets the ice.NET user name that the commands run under.
			IceNetUserName = "Administrator";

			CommandRegistryEx commands = new CommandRegistryEx("icefix.exe",
			new Assembly[] { Assembly.GetExecutingAssembly() });

			int result = commands.ExecuteCommand(args);
			// Keeps the mutex object reachable until the command has finished, so that it is not
			// collected while the command is still running.
			GC.KeepAlive(pMutex);
			return result;
		}

		#endregion
	}

	#endregion


}
