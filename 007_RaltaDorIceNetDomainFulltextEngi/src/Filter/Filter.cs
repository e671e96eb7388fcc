/*
 * Converts a file into plain text for full-text indexing. It first checks that the file exists and
 * is within the configured size limit. It then picks the first configured filter whose extension
 * list matches, and reads the file directly, goes through the Windows IFilter path, or runs an
 * external program through ProgramFilter. A missing file is the only case that throws. Other
 * failures come back as a FilterResult whose Status and ErrorMessage explain the outcome.
 * CanGetRawText runs the same configuration lookup without touching a file.
 */
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.IO;
using System.Linq;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Filter
{
	public static class Filter
	{
		public static FilterResult  GetRawText( string filename )
		{
			s_pLog.DebugFormat( "Filter.GetRawText(filename = [{0}])...", filename );

			FileInfo pInfo = new FileInfo( filename );
			if ( !pInfo.Exists ) {
				s_pLog.Debug( "--- File not found." );
				throw new ArgumentException( "File [" + filename + "] not found in method Filter.GetRawText(...).", "filename" );
			}
			// The comparison is strictly greater, so with a limit of 1000 a file of exactly 1000
			// bytes is still filtered.
			if ( pInfo.Length > XmlConfigBase<FulltextEngineConfig>.Settings.FilterMaxFileSize ) {
				s_pLog.DebugFormat( "--- File too big [Size={0}].", pInfo.Length );
				return new FilterResult { Status = FilterResultStatus.FileTooBig, ErrorMessage = string.Format( "File too big [Size={0}].", pInfo.Length ) };
			}

			// Path.GetExtension keeps the leading dot, so "a.PDF" yields ".PDF" and a name without
			// an extension yields "". The lookup compares this value exactly as returned, ignoring
			// case.
			string ext = Path.GetExtension( filename );
			s_pLog.DebugFormat( "--- Extension: [{0}]", ext );

			FulltextEngineConfig.FilterConfig pFilterConfig;
			if ( !TryGetFilter( ext, out pFilterConfig ) ) {
				s_pLog.DebugFormat( "--- No filter configuration found for extension [{0}].", ext );
				return new FilterResult { Status = FilterResultStatus.NoFilterConfigured, ErrorMessage = string.Format( "No filter configuration found for extension [" + ext + "].", ext ) };
			}
			s_pLog.DebugFormat( "--- Filter configuration found: [FilterType={0}]", pFilterConfig.FilterType );

			FilterResult pResult = null;
			// Any exception from the three filter paths, including one from WinIFilter when no
			// IFilter is registered, is turned into a ProcessFailed result here instead of
			// reaching the caller.
			try {
				if ( pFilterConfig.FilterType == FulltextEngineConfig.FilterType.Raw ) {
					string text = File.ReadAllText( filename );
					pResult = new FilterResult() {
						Status = FilterResultStatus.Success,
						Text = text
					};
				} else if ( pFilterConfig.FilterType == FulltextEngineConfig.FilterType.IFilter ) {
					string text = WinIFilter.GetRawText( filename );
					pResult = new FilterResult() {
						Status = FilterResultStatus.Success,
						Text = text
					};
				} else {
					// Every FilterType other than Raw and IFilter goes to ProgramFilter.
					// ProgramFilter builds its own result, including the ProcessTimeout status.
					pResult = ProgramFilter.GetRawText( pFilterConfig, filename );
				}
			} catch ( Exception exc ) {
				s_pLog.ErrorFormat( exc, "--- Filter exception: {0}", exc.Message );
				pResult = new FilterResult() {
					Status = FilterResultStatus.ProcessFailed,
					ErrorMessage = string.Format( "Filter processing error: {0}", exc.Message),
					ErrorDetails = exc.ToString()
				};
			}

			// Guards the rule that every branch above assigns a result before the status is logged
			// and returned.
			if ( pResult == null ) {
				throw new ApplicationException( "GetRawText internal error: result == (null)." );
			}

			if ( pResult.Status == FilterResultStatus.Success ) {
				s_pLog.DebugFormat( "--- Filtering completed, length of raw text: [{0}].", pResult.Text.Length );
			} else {
				s_pLog.DebugFormat( "--- Filtering failed, status: [{0}], error message: [{1}].", pResult.Status, pResult.ErrorMessage );
			}
			return pResult;
		}

		internal static bool TryGetFilter( string extension, out FulltextEngineConfig.FilterConfig pConfig )
		{
			// List.Find returns the first match in configuration order. A "*" entry listed before
			// a specific extension therefore captures every file, even one whose extension is "".
			pConfig = XmlConfigBase<FulltextEngineConfig>.Settings.Filters.Find( c => c.Extensions.Any( e => e == "*" || string.Equals( e, extension, StringComparison.OrdinalIgnoreCase ) ) );
			return pConfig != null;
		}

		/// <summary>
		/// Checks only whether a filter is configured for the extension. File existence and the
		/// size limit are checked only in GetRawText.
		/// </summary>
		public static bool CanGetRawText( string extension )
		{
			FulltextEngineConfig.FilterConfig pConfig;
			return TryGetFilter( extension, out pConfig );
		}




		private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.dm.ft" );
	}

	/// <summary>
	/// The string fields start as "" so callers can read them without null checks. Text is filled
	/// only on Success.
	/// </summary>
	public class FilterResult
	{
		public FilterResultStatus Status;
		public string Text = "";
		public string ErrorMessage = "";
		public string ErrorDetails = "";
		public FilterResult()
		{
		}
	}

	/// <summary>
	/// Of these values, ProcessTimeout is produced only by ProgramFilter.
	/// </summary>
	public enum FilterResultStatus
	{
		Success,
		FileTooBig,
		NoFilterConfigured,
		ProcessFailed,
		ProcessTimeout,
	}
}
