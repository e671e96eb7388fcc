/*
 * Reads the required "fulltext.engine" XML section into typed settings for the index location,
 * queue, content filters and stop words. Load looks up the section's XML by SectionName and raises
 * the section-not-found error if it is absent. It then fills each property from child elements,
 * falling back to built-in defaults where the XML leaves a value out. When debug logging is on,
 * the finished object is serialized to XML and logged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine
{
    [ConfigComponent(Section = "fulltext.engine", IsValidWithDefault = false)]
    public class FulltextEngineConfig : XmlConfigBase<FulltextEngineConfig>
    {
        private static readonly Core.Runtime.ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.cf");

        /// <summary>
        /// Holds the queue settings; Load always sets Mode to FileSystem and reads nothing from the
        /// XML for it.
        /// </summary>
        public class QueueConfig
        {
            public QueueMode Mode { get; set; }
        }

        /// <summary>
        /// Describes one &lt;filter&gt; element: the file extensions it covers, how their content
        /// is extracted, and, for Program filters only, the program and its arguments.
        /// </summary>
        public class FilterConfig
        {
            public string[] Extensions { get; set; }
            public FilterType FilterType { get; set; }
            public string Program { get; set; }
            public string Arguments { get; set; }
        }

        public class AdditionalFilterConfig
        {
          public string Program { get; set; }
          public string ArgumentsPattern { get; set; }

          public AdditionalFilterConfig(string Program, string ArgumentsPattern)
          {
            this.Program = Program;
            this.ArgumentsPattern = ArgumentsPattern;
          }
        }

        /// <summary>
        /// Stop-word settings. Words stays null unless the list is enabled, and it is then filled
        /// from the element text or from one of the two standard sets.
        /// </summary>
        public class StopWordsConfig
        {
          /// <summary>
          /// Space-separated list that Load splits into Words when standardSet is "en" and the
          /// element text is empty.
          /// </summary>
          public const string StandardEN = "a an and are as at be but by for if in into is it no not of on or s such t that the their then there these they this to was will with";
          public const string StandardDE = "einer eine eines einem einen der die das dass daß du er sie es was wer wie wir und oder ohne mit am im in aus auf ist sein war wird ihr ihre ihres als für von dich dir mich mir mein kein durch wegen";
          public bool IsEnabled { get; set; }
          public string[] Words { get; set; }
        }

        public enum FilterType
        {
          Raw,
          Program,
          IFilter
        }

        public enum QueueMode
        {
          FileSystem,
          MSMQ
        }

        public string IndexBasePath { get; set; }

        public QueueConfig Queue { get; set; }

        public long FilterMaxFileSize { get; set; }

        public int FilterTimeoutMillis { get; set; }

        public List<FilterConfig> Filters { get; set; }

        public StopWordsConfig StopWords { get; set; }

        /// <summary>
        /// Order matters here: each default is assigned before the XML is read, so that the
        /// optional-attribute lookups can fall back to it.
        /// </summary>
        protected override void Load()
        {
            s_pLog.Debug("Loading [fulltext.engine] configuration...");

            IceNetConfig.ComponentConfigXml pConfigXml;
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out pConfigXml))
            {
                XmlElement xeConfig = pConfigXml.ConfigXml;

                XmlElement xeIndex = XmlUtils.GetRequiredElement(xeConfig, "index");

                // basePath is required; an <index> element without it makes loading fail.
                IndexBasePath = XmlUtils.GetRequiredAttribute(xeIndex, "basePath");

                // A relative basePath is resolved against the application's location, so
                // IndexBasePath always ends up absolute, e.g. "ftindex" becomes a folder under the
                // application directory.
                if (! Path.IsPathRooted(IndexBasePath))
                {
                    IndexBasePath = PathUtils.GetAbsolutePathRelativeToApplication(IndexBasePath);
                }

                Queue = new QueueConfig();
                Queue.Mode = QueueMode.FileSystem;

                // Get filter configuration.
                Filters = new List<FilterConfig>();
                // Default timeout is 30000 ms (30 seconds); the default maximum size is 134217728
                // bytes (128 MiB). Both stay in effect when <filters> or its attributes are
                // absent.
                FilterTimeoutMillis = 30000;
                FilterMaxFileSize = 134217728L;

                XmlElement xeFilters = (XmlElement)xeConfig.SelectSingleNode("filters");

                if (xeFilters != null)
                {
                    FilterMaxFileSize = XmlUtils.GetOptionalAttribute(xeFilters, "maxFileSize",
                        delegate(string s)
                        {
                            return FileSizeConverter.Parse(s);
                        },
                        FilterMaxFileSize);

                    FilterTimeoutMillis = XmlUtils.GetOptionalAttribute(xeFilters, "timeout",
                        delegate(string s)
                        {
                            // The timeout is written as a TimeSpan string and converted to whole
                            // milliseconds, e.g. "00:01:00" gives 60000. Larger spans are cast
                            // from double to int.
                            return (int)TimeSpan.Parse(s).TotalMilliseconds;
                        },
                        FilterTimeoutMillis);

                    foreach (XmlElement xeFilter in xeFilters.SelectNodes("filter"))
                    {
                        FilterConfig filter = new FilterConfig();
                        // Extensions are separated by spaces or tabs, and empty entries are
                        // dropped, so ".doc  .docx" yields [".doc", ".docx"].
                        filter.Extensions = XmlUtils.GetRequiredAttribute(xeFilter, "extensions").Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        filter.FilterType = XmlUtils.GetRequiredAttribute(xeFilter, "type",
                            delegate(string s)
                            {
                                return CollectionUtils.ParseEnum<FilterType>(s, false);
                            });

                        // Program and arguments are read, and required, only for Program filters;
                        // for Raw and IFilter filters they stay null.
                        if (filter.FilterType == FilterType.Program)
                        {
                            filter.Program = XmlUtils.GetRequiredAttribute(xeFilter, "program");
                            filter.Arguments = XmlUtils.GetRequiredAttribute(xeFilter, "arguments");
                        }

                        Filters.Add(filter);
                    }
                }

                StopWords = new StopWordsConfig();
                StopWords.IsEnabled = false;
                StopWords.Words = null; // This is the default

                XmlElement xeStopWords = xeConfig["stopWords"];

                if (xeStopWords != null)
                {
                    // enabled must be present. Only "true" in any letter case turns stop words on,
                    // and any other value turns them off.
                    StopWords.IsEnabled = XmlUtils.GetRequiredAttribute(xeStopWords, "enabled",
                        delegate(string s)
                        {
                            return String.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
                        }
                    );

                    if (StopWords.IsEnabled == true)
                    {
                        // An empty default means a missing standardSet matches neither "en" nor
                        // "de".
                        string strStdSet = XmlUtils.GetOptionalAttribute(xeStopWords, "standardSet", "");

                        string strStopWords = xeStopWords.InnerText.Trim();

                        // An explicit word list in the element text takes precedence over
                        // standardSet, and its words are split on spaces.
                        if (! String.IsNullOrEmpty(strStopWords))
                        {
                            StopWords.Words = strStopWords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);                            
                        }
                        else if (String.Equals(strStdSet, "en", StringComparison.OrdinalIgnoreCase))
                        {
                            StopWords.Words = StopWordsConfig.StandardEN.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                        else if (String.Equals(strStdSet, "de", StringComparison.OrdinalIgnoreCase))
                        {
                            StopWords.Words = StopWordsConfig.StandardDE.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                        else
                        {
                            // Enabled stop words with no text and no recognised standardSet is a
                            // configuration error, not a silent empty list.
                            throw new ApplicationException("With <stopWords enabled=\"true\"> either standardSet must be set to \"en\" or \"de\" or the <stopWords> element must contain a list of stop words.");
                        }
                    }
                }
            }
            else
            {
                ThrowXmlSectionNotFound();
            }

            // The check comes first so that the whole object is serialized only when debug output
            // will actually be written.
            if (s_pLog.IsDebugEnabled)
            {
                s_pLog.Debug("...loading [fulltext.engine] configuration finished:" + Environment.NewLine +
                             XmlUtils.SerializeToXmlString(this));
            }
        }
    }
}
