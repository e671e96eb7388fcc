using System;
using System.Xml;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext
{
	/// <summary>
	///
	/// This class contains all parameter required to configure the behaviour
	/// of Ic's fulltext service. The parameters are read from app.config
	/// in section
	/// 
	/// <fulltext.service>
	///   <index basePath="index\dev" />	
	/// </fulltext.service>
	/// </summary>
	[ConfigComponent(Section = "fulltext.service", IsValidWithDefault = false)]
	public class FulltextServiceConfig : IceNetXmlConfigBase<FulltextServiceConfig>
	{
		public FulltextServiceConfig()
		{
		}

		/// <summary>
		/// Base path relative to application base path.
		/// </summary>
		public string IndexBasePath { get; set; }

		public bool CheckAuthorization { get; set; }

		public Dictionary<string, AdditionalFilterConfig> AdditionalFilters { get; set; }

		public StopWordsConfig StopWords { get; set; }

		public List<string> RawTextFileExtensions { get; set; }

		public long MaxFileSize { get; set; }

		/// <summary>
		/// Only the index element and its basePath are required. Every other element is optional,
		/// and Load gives it a default so no property is left null.
		/// </summary>
		protected override void Load(XmlElement xeConfig)
		{
			XmlElement xeIndex = XmlUtils.GetRequiredElement(xeConfig, "index");

			// parse index element attributes
			IndexBasePath = XmlUtils.GetRequiredAttribute(xeIndex, "basePath");
			// checkAuthorization is false when absent. bool.Parse accepts "true" or "false" in any
			// case and throws on any other text, which fails the load.
			CheckAuthorization = XmlUtils.GetOptionalAttribute<bool>(xeIndex, "checkAuthorization", delegate(string s) { return bool.Parse(s); }, false);

			// read rawTextFileExtensions
			XmlElement xeRawTextFileExtensions = xeConfig["rawTextFileExtensions"];
			if (xeRawTextFileExtensions != null)
			{
				string configFileExtensionsValue = xeRawTextFileExtensions.InnerText;
				// Only spaces separate entries, and empty entries are dropped: " .txt  .log "
				// gives two. Tabs or line breaks stay inside an entry.
				RawTextFileExtensions = new List<string>(configFileExtensionsValue.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
			else
			{
				// The list is never null after Load, so callers can test membership without a null
				// check.
				RawTextFileExtensions = new List<string>();
			}

			// Get the maximum file size for an object for which a fulltext update may be started.
			XmlElement xeMaxFileSize = xeConfig["maxFileSize"];
			if (xeMaxFileSize != null)
			{
				// an attribute is required
				MaxFileSize = Int64.Parse(XmlUtils.GetRequiredAttribute(xeMaxFileSize, "bytes"));
			}
			else
			{
				// defaults defined for server
				MaxFileSize = 134217728; // 128 MB
			}

			// process additional filters
			XmlElement xeAdditionalFilters = xeConfig["additionalFilters"];
			AdditionalFilters = new Dictionary<string, AdditionalFilterConfig>();
			if (xeAdditionalFilters != null)
			{
				foreach (XmlElement xeAdditionalFilter in xeAdditionalFilters.SelectNodes("additionalFilter"))
				{
					AdditionalFilterConfig pAdditionalFilter = new AdditionalFilterConfig(
						XmlUtils.GetRequiredAttribute(xeAdditionalFilter, "application"),
						XmlUtils.GetRequiredAttribute(xeAdditionalFilter, "argumentsPattern"));
					// A repeated extension makes Dictionary.Add throw and fails the load. Keys are
					// stored as written, but AdditionalFilters.GetRawText looks up the lowercased
					// extension with its leading dot, e.g. ".pdf".
					AdditionalFilters.Add(XmlUtils.GetRequiredAttribute(xeAdditionalFilter, "extension"), pAdditionalFilter);
				}
			}

			// process stop words
			// preconfigure to be disabled
			StopWords = new StopWordsConfig();
			StopWords.IsEnabled = false;
			// Words stays null whenever stop words are disabled.
			StopWords.Words = null;

			XmlElement xeStopWords = xeConfig["stopWords"];
			if (xeStopWords != null)
			{
				// Unlike checkAuthorization, this never throws on bad text: any value other than
				// "true" in any case means disabled.
				StopWords.IsEnabled = XmlUtils.GetRequiredAttribute<bool>(xeStopWords, "enabled", delegate(String s) { return String.Equals(s, "true", StringComparison.OrdinalIgnoreCase); });

				if (StopWords.IsEnabled)
				{
					String strStandardSet = XmlUtils.GetOptionalAttribute(xeStopWords, "standardSet", "");

					String strStopWords = xeStopWords.InnerText.Trim();

					// An explicit word list wins over standardSet. The standard set is used only
					// when the element body is empty or whitespace.
					if (!String.IsNullOrEmpty(strStopWords))
					{
						// take over the configured stop words
						StopWords.Words = strStopWords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					}
					else
					{
						// take over a predefined set of words
						if (String.Equals(strStandardSet, "en", StringComparison.OrdinalIgnoreCase))
						{
							StopWords.Words = StopWordsConfig.StandardEN.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						}
						else if (String.Equals(strStandardSet, "de", StringComparison.OrdinalIgnoreCase))
						{
							StopWords.Words = StopWordsConfig.StandardDE.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						}
						else throw new ApplicationException("With <stopWords enabled=\"true\"> either standardSet must be set to \"en\" or \"de\" or the <stopWords> element must contain a list of stop words.");
					}
				}
			}
		}

		public class AdditionalFilterConfig
		{
			public string Program { get; set; }

			public string ArgumentsPattern { get; set; }

			public AdditionalFilterConfig(String Program, String ArgumentsPattern)
			{
				this.Program = Program;
				this.ArgumentsPattern = ArgumentsPattern;
			}
		}

		public class StopWordsConfig
		{
			// stop word do not appear to hold much information
			// to be resposible when looking for some content
			// they are removed from searches and indices

			public const string StandardEN = "a an and are as at be but by for if in into is it no not of on or s such t that the their then there these they this to was will with";

			public const string StandardDE = "einer eine eines einem einen der die das dass daß du er sie es was wer wie wir und oder ohne mit am im in aus auf ist sein war wird ihr ihre ihres als für von dich dir mich mir mein kein durch wegen";

			/// <summary>
			///
			/// determines whether stop words are to be used or not
			/// </summary>
			public bool IsEnabled { get; set; }

			public String[] Words { get; set; }
		}

	}
}
