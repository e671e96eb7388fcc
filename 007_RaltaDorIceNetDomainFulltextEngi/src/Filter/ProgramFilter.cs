/*
 * Extracts text by running a configured external converter as a child process. The converter is
 * told to write its output to a uniquely named file next to the source. The method waits up to the
 * configured timeout and captures standard output and error for diagnostics. It then rejects a
 * non-zero exit code, reads the result file and deletes it. Each failure step deletes the result
 * file where one may exist and returns ProcessFailed or ProcessTimeout instead of throwing. An
 * error from building the argument string, which happens before the try, is the exception to this
 * and propagates to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Filter
{
	public static class ProgramFilter
	{
		public static  FilterResult  GetRawText( FulltextEngineConfig.FilterConfig pConfig, string filename )
		{
			s_pLog.DebugFormat( "ProgramFilter.GetRawText()...", filename );

			// The working directory is later set to the drive root, so a relative path passed to
			// the converter would be resolved against that root.
			filename = Path.GetFullPath( filename ); // must be fully qualified

			// For example, C:\docs\a.pdf gives C:\docs\a_<guid>.rawtext. The GUID keeps concurrent
			// runs on the same source apart, and the source directory must be writable.
			string resultFile = Path.Combine( Path.GetDirectoryName( filename ),
				Path.GetFileNameWithoutExtension( filename ) + "_" + Guid.NewGuid().ToString() + ".rawtext" );

			string program = pConfig.Program;
			// Arguments is a string.Format pattern, so literal braces in the configuration must be
			// doubled. Otherwise a FormatException is thrown here, outside the try, and
			// Filter.GetRawText turns it into ProcessFailed.
			string arguments = string.Format( pConfig.Arguments, filename, resultFile ); // replace {0} with filename, {1} with resultFile

			s_pLog.DebugFormat( "    Program:   [{0}]", program );
			s_pLog.DebugFormat( "    Arguments: [{0}]", arguments );

			string resultText;
			using ( Process pProcess = new Process() ) {
				pProcess.StartInfo.FileName = program;
				pProcess.StartInfo.Arguments = arguments;
				pProcess.StartInfo.WorkingDirectory = Path.GetPathRoot( filename );
				// Redirecting the output streams requires UseShellExecute to be false, which is
				// set below.
				pProcess.StartInfo.RedirectStandardOutput = true;
				pProcess.StartInfo.RedirectStandardError = true;
				pProcess.StartInfo.UseShellExecute = false;
				pProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				pProcess.StartInfo.CreateNoWindow = true;
				StringBuilder sbStandardError = new StringBuilder();
				StringBuilder sbStandardOutput = new StringBuilder();
				// A null Data value marks the end of the stream, so the captured text ends with
				// "<Stream closed>" once the stream has closed.
				pProcess.OutputDataReceived += ( object s, DataReceivedEventArgs e ) => sbStandardOutput.AppendLine( e.Data != null ? e.Data : "<Stream closed>" );
				pProcess.ErrorDataReceived += ( object s, DataReceivedEventArgs e ) => sbStandardError.AppendLine( e.Data != null ? e.Data : "<Stream closed>" );
				try {
					pProcess.Start();
					pProcess.BeginOutputReadLine();
					pProcess.BeginErrorReadLine();
					// The timed wait returns false if the process is still running. After a true
					// result, the parameterless WaitForExit also waits for the asynchronous
					// readers to drain, so both buffers are complete before they are used.
					bool finished = pProcess.WaitForExit( XmlConfigBase<FulltextEngineConfig>.Settings.FilterTimeoutMillis );
					if ( finished ) pProcess.WaitForExit();

					if ( !finished ) {
						s_pLog.ErrorFormat( "Filter process timed out. Trying to terminate process..." );
						try {
							// Kill can fail, for example if the process exited in the meantime.
							// That failure is only logged, and the timeout result is returned
							// either way.
							pProcess.Kill();
						} catch ( Exception exc ) {
							s_pLog.ErrorFormat( exc, "...terminating process failed: {0}", exc.Message );
						}
						TryCleanupResultFile( resultFile );
						return new FilterResult {
							Status = FilterResultStatus.ProcessTimeout, ErrorMessage = "Filter process timed out.", ErrorDetails = GetErrorDetails( sbStandardOutput, sbStandardError ) };
					}
				} catch ( Exception exc ) {
					// Reached when, for example, the program cannot be started. The timeout branch
					// returns from inside the try, so it never gets here.
					s_pLog.ErrorFormat( exc, "Error executing filter process: {0}", exc.Message );
					TryCleanupResultFile( resultFile );
					return new FilterResult {
						Status = FilterResultStatus.ProcessFailed, ErrorMessage = "Error executing filter process: " + exc.Message, ErrorDetails = exc.ToString()};
				}
				// A non-zero exit code counts as failure even if the converter already wrote a
				// result file. That file is deleted.
				if ( pProcess.ExitCode != 0 ) {
					s_pLog.ErrorFormat( "Error executing filter process: Process exit code: [{0}].", pProcess.ExitCode );
					s_pLog.Error( "--- PROCESS OUTPUT" + Environment.NewLine + GetErrorDetails( sbStandardOutput, sbStandardError ) );
					TryCleanupResultFile( resultFile );
					return new FilterResult {
						Status = FilterResultStatus.ProcessFailed,
						ErrorMessage = "Error executing filter process: Process exit code: [" + pProcess.ExitCode.ToString() + "].",
						ErrorDetails = GetErrorDetails( sbStandardOutput, sbStandardError )
					};
				}
			}
			// There is nothing to clean up here because the file does not exist.
			if ( !File.Exists( resultFile ) ) {
				return new FilterResult {
					Status = FilterResultStatus.ProcessFailed, ErrorMessage = "Error executing filter process: Result file [" + resultFile + "] not found.", ErrorDetails = "-/-" };
			}
			try {
				resultText = File.ReadAllText( resultFile );
			} catch ( Exception exc ) {
				s_pLog.ErrorFormat( "Error reading result file [{0}]: {1}.", resultFile, exc.Message );
				TryCleanupResultFile( resultFile );
				return new FilterResult {
					Status = FilterResultStatus.ProcessFailed,
					ErrorMessage = string.Format( "Error reading result file [{0}]: {1}.", resultFile, exc.Message ),
					ErrorDetails = exc.ToString() };
			}
			// Deletion errors are only logged and do not change the Success result.
			TryCleanupResultFile( resultFile );
			return new FilterResult { Status = FilterResultStatus.Success, Text = resultText };
		}

		private static bool TryCleanupResultFile( string filename )
		{
			try {
				if ( File.Exists( filename ) )
					File.Delete( filename );
			} catch ( Exception exc ) {
				s_pLog.ErrorFormat( "Error deleting filter result file [{0}]: {1}.", filename, exc.Message );
				// Every caller ignores this return value.
				return false; // signal only
			}
			return true;
		}

		// ----- ERROR HANDLING -----
		private static string GetErrorDetails( StringBuilder sbStandardOutput, StringBuilder sbStandardError )
		{
			// Labels both captured streams so the output and error text can be told apart in logs
			// and in ErrorDetails.
			return "--- Standard output:" + Environment.NewLine + sbStandardOutput.ToString() + Environment.NewLine +
				"--- Error output:" + Environment.NewLine + sbStandardError.ToString() + Environment.NewLine;
		}

		private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.dm.ft" );
	}
}
