/*
 * Reads a worker status report XML file, in the layout written by the monitorworkerstatus command,
 * and prints one console line per worker with its name, last status time and status text. The
 * report path from the required argument is its only input, and it returns 0 once every worker has
 * been printed.
 */
using System;
using System.Xml;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Command ("listworkers", Description = "Lists the status of all workers.")]
	public class ListWorkersCommand : ServiceCommandBase<ListWorkersCommand.CommandLineArguments>
	{
		#region Constructor methods

		public ListWorkersCommand (string[] args)
			: base (args)
		{
		}

		#endregion

		#region Implementation methods

		protected override int DoExecute ()
		{
			XmlDocument xDoc = new XmlDocument ();
			// With no resolver set, external entities and DTDs referenced by the report are not
			// fetched while it loads.
			xDoc.XmlResolver = null;

			xDoc.Load(Arguments.ReportFileLocation);

			// Matches the report/worker layout the monitor writes; a missing attribute prints as
			// an empty string.
			foreach (XmlElement xnode in xDoc.SelectNodes ("/report/worker"))
			{
				System.Console.WriteLine("Name=" + xnode.GetAttribute("name") + "  LastStatus="+ xnode.GetAttribute("lastStatus") + "   status=" + xnode.InnerText);
			}

			return 0;
		}

		#endregion

		#region Nested types

		public class CommandLineArguments : ServiceCommandBase<ListWorkersCommand.CommandLineArguments>.CommandLineArgumentsBase
		{
			#region Fields

			[Argument (ArgumentType.Required, ShortName = "r", LongName = "reportfile", HelpText = "The location of the worker-status-xml-file (from monitorworkerstatus)")]
			public string ReportFileLocation;

			#endregion

			#region Constructor methods

			public CommandLineArguments ()
			{
			}

			#endregion
		}

		#endregion
	}
}
