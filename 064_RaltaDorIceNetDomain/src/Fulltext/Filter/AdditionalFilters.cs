/*
 * Extracts plain text from a file by running an external program chosen by the file's extension.
 * The program writes its result to a temporary file, which is read back and deleted. GetRawText
 * looks up the program and an argument pattern in the fulltext service settings. It starts the
 * process with its output captured and treats a nonzero exit code as failure. ContainsFilter lets
 * a caller check whether an extension is configured before calling it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.Fulltext.Filter
{
	class AdditionalFilters
	{
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

		public static string GetRawText(String filename)
		{
			filename = Path.GetFullPath(filename);

			string extension = Path.GetExtension(filename).ToLower();

			// The extension keeps its leading dot and is lower-cased, so "Report.PDF" looks up
			// ".pdf". An extension with no configured entry makes the dictionary indexer throw.
			string argsPattern = Filters[extension].ArgumentsPattern;

			// The output file sits beside the source with a GUID appended, so "C:\docs\a.pdf"
			// gives "C:\docs\a.pdf<guid>.rawtext" and concurrent runs on one file get distinct
			// names.
			String strRawTextFile = filename + Guid.NewGuid().ToString() + ".rawtext";
			// The pattern receives the source path as {0} and the output path as {1}.
			string args = String.Format(argsPattern, filename, strRawTextFile);

			using (Process pProcess = new Process())
			{
				pProcess.StartInfo.FileName = Filters[extension].Program;
				pProcess.StartInfo.Arguments = args;
				pProcess.StartInfo.WorkingDirectory = Path.GetPathRoot(filename);

				// StdOut und StdErr
				pProcess.StartInfo.RedirectStandardOutput = true;
				pProcess.StartInfo.RedirectStandardError = true;
				pProcess.StartInfo.UseShellExecute = false;
				pProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				pProcess.StartInfo.CreateNoWindow = true; 

				// Redirect StandardOutput and StandardError to write to event handlers rather than to a pipe.
				StringBuilder sbStandardError = new StringBuilder();
				StringBuilder sbStandardOutput = new StringBuilder();
				// Lines arrive on event threads after BeginOutputReadLine, and a null Data marks
				// the end of the stream.
				pProcess.OutputDataReceived += delegate(object s, DataReceivedEventArgs e)
				{
					sbStandardOutput.AppendLine(e.Data == null ? "<Stream closed>" : e.Data); // lets append the text to a StringBuilder for later output
				};
				pProcess.ErrorDataReceived += delegate(object s, DataReceivedEventArgs e)
				{
					sbStandardError.AppendLine(e.Data == null ? "<Stream closed>" : e.Data); // lets append the text to a StringBuilder for later output
				};

				// ausfuehren
				try
				{
					pProcess.Start();
					pProcess.BeginOutputReadLine();
					pProcess.BeginErrorReadLine();

					// warten auf ende
					pProcess.WaitForExit();
				}
				catch (Exception e)
				{
					throw new ApplicationException("Error executing filter process: " + e.Message);
				}

				// ExitCode is read after WaitForExit and before the process object is disposed.
				if (pProcess.ExitCode != 0)
				{
					throw new ApplicationException("Exit code: " + pProcess.ExitCode
						+ "\nStandardOutput: \n" + sbStandardOutput.ToString()
						+ "\nErrorOutput: \n" + sbStandardError.ToString());
				}
			}

			// get the text from the extracted document

			string rawText = null;
			// The delete runs only if the read succeeds, so a failed read leaves the temporary
			// file in place.
			rawText = System.IO.File.ReadAllText(strRawTextFile);
			System.IO.File.Delete(strRawTextFile);

			return rawText;
		}


		/// <summary>
		/// Read from the settings on every access rather than cached here.
		/// </summary>
		private static Dictionary<string, FulltextServiceConfig.AdditionalFilterConfig> Filters
		{ get { return FulltextServiceConfig.Settings.AdditionalFilters; } }

		internal static bool ContainsFilter(String extension)
		{
			return Filters.ContainsKey(extension);
		}
	}
}
