/*
 * Collects the text to index for an item: first the item's additional text, then the file's text.
 * The file's text is chosen by extension from the configured raw-text list, the extra filters or
 * the default filter, tried in that order. CanGetRawText answers whether that same chain has a
 * handler for a given extension.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.FullText.Filter
{
	public static class FilterAdapter
	{
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");


		public static string GetRawText(FulltextIndexItem pItem, string filename)
		{
			s_pLog.Debug("GetRawText(FulltextIndexItem.AdditionalText = "+(pItem != null ? pItem.AdditionalText : null)+" filename = "+filename+") ...");

			StringBuilder sb = new StringBuilder();


			// A null item or empty additional text is skipped; with no file name either, the
			// result is an empty string.
			if (pItem!=null && !string.IsNullOrEmpty(pItem.AdditionalText))
			{
				sb.Append(pItem.AdditionalText);
			}

			if (!string.IsNullOrEmpty(filename))
			{
				if (sb.Length > 0) sb.AppendLine();
				// Path.GetExtension keeps the leading dot, so the configured extensions are
				// compared in forms such as .txt.
				string ext = Path.GetExtension(filename).ToLower();
				if (XmlConfig<FulltextServiceConfig>.Settings.RawTextFileExtensions.Contains(ext))
				{
					using (TextReader tr = new StreamReader(filename))
					{
						string line;
						while ((line = tr.ReadLine()) != null)
						{
							// Add the raw source from the file to the index
							sb.AppendLine(line);
						}
					}
				}
				else if (AdditionalFilters.ContainsFilter(ext))
				{
					sb.Append(AdditionalFilters.GetRawText(filename));
				} 
				else
				{
					sb.Append(Filter.GetRawText(filename));
				}

                s_pLog.Debug("... Length of raw text = " + sb.Length);
			}

			return sb.ToString();
		}


		/// <summary>
		/// This matches the extension exactly as passed, while GetRawText lowercases its extension
		/// first.
		/// </summary>
		public static bool CanGetRawText(string extension)
		{
			s_pLog.Debug("CanGetRawText(extension = " + extension + ") ...");
			bool result=false;
			if (XmlConfig<FulltextServiceConfig>.Settings.RawTextFileExtensions.Contains(extension))
			{
				result= true;
			}
			else if (AdditionalFilters.ContainsFilter(extension))
			{
				result = true;
			} 
			else
			{
				result= Filter.filterExists(extension);
			}
            s_pLog.Debug("... CanGetRawText result = " + result);

			return result;
		}
	
	}
}
