/*
 * Extracts plain text from a file for indexing, choosing a source by lower-cased extension in a
 * fixed order: extensions configured as raw text are read directly, then the additional filters,
 * then the general filter. CanGetRawText checks the same three sources in the same order.
 */
using System;
using System.IO;
using System.Text;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Filter
{
    public static class FilterAdapter
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

        public static string  GetRawText(string filename)
        {
            s_pLog.DebugFormat("GetRawText(filename = [{0}]...", filename);

            StringBuilder pBuilder = new StringBuilder();

            // A null or empty filename yields an empty string and nothing is read.
            if (!string.IsNullOrEmpty(filename))
            {
                if (pBuilder.Length > 0) pBuilder.AppendLine();

                // Path.GetExtension keeps the leading dot, so the checks below compare forms such
                // as ".txt".
                string pExtension = Path.GetExtension(filename).ToLower();

                if (FulltextServiceConfig.Settings.RawTextFileExtensions.Contains(pExtension))
                {
                    // File.ReadAllText falls back to UTF-8 when the file has no byte-order mark.
                    pBuilder.Append(File.ReadAllText(filename));
                }
                else if (AdditionalFilters.ContainsFilter(pExtension))
                {
                    pBuilder.Append(AdditionalFilters.GetRawText(filename));
                }
                else
                {
                    pBuilder.Append(Filter.GetRawText(filename));
                }

                s_pLog.Debug("... Length of raw text = " + pBuilder.Length);
            }

            return pBuilder.ToString();
        }

        /// <summary>
        /// The extension is not lower-cased here, so callers must pass it lower-cased and with its
        /// dot for the answer to match what GetRawText does.
        /// </summary>
        public static bool CanGetRawText(string extension)
        {
            s_pLog.Debug("CanGetRawText(extension = " + extension + ") ...");

            bool result = false;
            if (FulltextServiceConfig.Settings.RawTextFileExtensions.Contains(extension))
            {
                result = true;
            }
            else if (AdditionalFilters.ContainsFilter(extension))
            {
                result = true;
            }
            else
            {
                result = Filter.filterExists(extension);
            }

            s_pLog.Debug("... CanGetRawText result = " + result.ToString());
            return result;
        }
    }
}
