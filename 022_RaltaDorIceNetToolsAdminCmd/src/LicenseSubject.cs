/*
 * Adds a license subject whose monthrep command counts the session entries the repository returns
 * since the start of the current UTC month and writes them as CSV separated by ';'. DoExecute
 * picks the target, either the console or a file opened for appending, and WriteReport fills it.
 * User names given as nonproductive are counted apart from all others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Net;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	[Subject("license", Description = "Operations on ice.NET licensing.")]
	public class LicenseSubject
	{
		[Command("monthrep", Description = "Generates monthly usage report.")]
		public class MonthRepCommand : ServiceCommandBase<MonthRepCommand.CommandLineArguments>
		{
			public MonthRepCommand(string[] args) : base(args)
			{
			}

			protected override int DoExecute()
			{
				if (String.IsNullOrEmpty(Arguments.FilePath))
                {
					// Console output is treated as a new file, so the header row is always
					// printed.
					WriteReport(Console.Out, true);
                }
                else
                {
					// The {DATE} placeholder becomes the current UTC year and two-digit month, so
					// all runs within one month append to the same file.
					string filePath = Arguments.FilePath.Replace("{DATE}", DateTime.UtcNow.ToString("yyyy-MM"));
					// The header row is written only when the file does not exist yet, and the
					// writer appends, so each later run adds just its own rows.
					bool isNewFile = !File.Exists(filePath);
					using (StreamWriter sw = new StreamWriter(filePath, true))
                    {
						WriteReport(sw, isNewFile);
					}
				}

				Console.WriteLine("Done.");
				return 0;
            }

			private void WriteReport(TextWriter sw, bool isNewFile)
            {
				DateTime timestampUtc = DateTime.UtcNow;
				// The window starts at midnight UTC on the first day of the current month.
				DateTime firstOfThisMonth = new DateTime(timestampUtc.Year, timestampUtc.Month, 1, 0, 0, 0, DateTimeKind.Utc);
				SessionEntry[] sessions = Repository.GetConcurrentSessions(firstOfThisMonth);
				HashSet<string> nonprodUsers = new HashSet<string>(Arguments.NonproductiveUsers);

				int prodUsers = 0;
				int nonprodUsersCount = 0;
				using (CsvWriter cw = new CsvWriter(sw, ';', '"'))
				{
					if (isNewFile)
                    {
						cw.WriteLine("Timestamp", "Host", "Users (prod)", "Users (nonprod)");
					}
					// Each entry counts once, with no merging by user name. The optional detail
					// rows have an empty first cell and come before the single summary row.
					foreach (SessionEntry se in sessions)
					{
						if (Arguments.Details)
                        {
							cw.WriteLine("", se.UserName, DateTimeUtils.SerializeUtc(se.Timestamp), nonprodUsers.Contains(se.UserName) ? "-" : "x");
						}

						if (nonprodUsers.Contains(se.UserName))
						{
							nonprodUsersCount++;
						}
						else
						{
							prodUsers++;
						}
					}
					// Counts are formatted with the invariant culture, and the host cell holds the
					// DNS host name resolved from the machine name.
					cw.WriteLine(DateTimeUtils.SerializeUtc(timestampUtc), Dns.GetHostEntry(Environment.MachineName).HostName, prodUsers.ToString(CultureInfo.InvariantCulture), nonprodUsersCount.ToString(CultureInfo.InvariantCulture));
				}
            }

            public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.AtMostOnce,
					LongName = "file", ShortName = "f",
					HelpText = "Output file path. Use the placeholder '{DATE}' to insert YYYY-MM. If not set, output goes to console.")]
                public string FilePath;

				[Argument(ArgumentType.AtMostOnce,
					LongName = "details", 
					HelpText = "Print individual users details.")]
                public bool Details = false;

				[Argument(ArgumentType.MultipleUnique,
					LongName = "nonprod", ShortName = "np",
					HelpText = "Nonproductive user names. Multiple entries possible.")]
				public string[] NonproductiveUsers;
			}
		}
	}
}
