/*
 * Runs a Lucene query against an index kept under a base folder and turns the hits into
 * FulltextSearchResult objects. When authorization checking is configured, only documents carrying
 * at least one of the caller's membership keys can match. Results are paged by Offset and
 * MaxResults. Each result is built from stored fields and can carry an XML preview of highlighted
 * fragments taken from the raw text file kept beside the index. The searcher is borrowed through
 * LuceneSearcherUsage and returned at the end of the using block, so an outdated index can be
 * closed once nobody holds it.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.XPath;

using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Search.Highlight;
using Lucene.Net.Store;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.LuceneClient
{
    public class LuceneSearch
    {
        /// <summary>
        /// The path is resolved against the application folder; the same root must hold the "index"
        /// folder the searcher opens and the "data" folder the preview text is read from.
        /// </summary>
        public LuceneSearch(string basePath)
        {
            s_pLog.Debug("Creates FulltextIndex (Base Path = " + basePath + ")");
            m_basePath = PathUtils.GetAbsolutePathRelativeToApplication(basePath);
        }
                
        public List<FulltextSearchResult> Search(FulltextSearchParameters pParameters)
        {
            s_pLog.Debug("Search...");
            // A null or empty query returns an empty list without opening the index.
            if (string.IsNullOrEmpty(pParameters.QueryString))
            {
                s_pLog.Debug("...done (QueryString was empty, Results count = 0).");
                return new List<FulltextSearchResult>();
            }

            s_pLog.Debug("Search (QueryString = " + pParameters.QueryString + ") ...");
            var results = new List<FulltextSearchResult>();
            using (var pSearcherUsage = LuceneSearcherUsage.Acquire(m_basePath))
            {
                Query query;
                if (FulltextServiceConfig.Settings.CheckAuthorization)
                {
                    // The membership part passes a document when any one key term matches. With no
                    // memberships it has no clauses and so matches no document.
                    var keyQuery = new BooleanQuery();
                    keyQuery.MinimumNumberShouldMatch = 1;
                    foreach (var key in pParameters.Memberships)
                    {
                        // TermQuery is not analysed, so a key must equal the stored authorization
                        // token exactly.
                        Query subQuery = new TermQuery(new Term(LuceneFieldDefinition.Authorizations.Name, key));
                        keyQuery.Add(subQuery, Occur.SHOULD);
                    }
                    // QueryParser throws ParseException on invalid query syntax; bare terms search
                    // the text content field.
                    var textQuery = new QueryParser(LuceneUtils.LuceneVersion, LuceneFieldDefinition.TextContent.Name, m_pAnalyzer)
                    .Parse(pParameters.QueryString);    
                
                    var combinedQuery = new BooleanQuery();
                    combinedQuery.Add(keyQuery, Occur.MUST);
                    combinedQuery.Add(textQuery, Occur.MUST);
                    query = combinedQuery;
                }
                else
                {
                    query = new QueryParser(LuceneUtils.LuceneVersion, LuceneFieldDefinition.TextContent.Name, m_pAnalyzer)
                        .Parse(pParameters.QueryString);
                    
                }
                s_pLog.Debug("Query: " + query.ToString());

                
                // MaxResults of zero or less falls back to 20. Lucene is asked for the top
                // Offset+max hits, and the page is cut out afterwards. For example, Offset 40 and
                // MaxResults 20 request 60 hits, skip 40 and keep hits 41 to 60. With fewer hits
                // the page is short or empty.
                var maxRes = pParameters.MaxResults > 0 ? pParameters.MaxResults : 20;
                var startIndex = pParameters.Offset;
                var searcher = pSearcherUsage.Searcher;
                TopDocs foundDocs = searcher.Search(query, maxRes + pParameters.Offset);
                var pItemsInVisibleRange = new List<ScoreDoc>();     
                foreach (var scoreDoc in foundDocs.ScoreDocs.Skip(startIndex).Take(maxRes))
                {
                    pItemsInVisibleRange.Add(scoreDoc);
                }

                foreach (var scoreDoc in pItemsInVisibleRange)
                {
                    // Loads the stored fields of the hit by its internal document number.
                    var document = searcher.Doc(scoreDoc.Doc);
                    var result = CreateFulltextSearchResult(document);
                    if (pParameters.RequestPreview)
                    {
                        // Returns an empty string when no raw text file exists for the item, and
                        // that yields no fragments.
                        var txtRaw = LuceneUtils.GetRawText(m_basePath, result.Item);
                        // The scorer uses the same query that found the hit. The encoder escapes
                        // text, and the formatter adds the only markup: h tags around matched
                        // terms.
                        var highlighter = new Highlighter(new XmlFormatter(), new XmlEncoder(), new QueryScorer(query))
                        {
                            TextFragmenter = new SimpleFragmenter(pParameters.FragmentLength)
                        };

                        // Returns up to FragmentsCount fragments, each about FragmentLength
                        // characters.
                        string[] fragments = highlighter.GetBestFragments(m_pAnalyzer, LuceneFieldDefinition.TextContent.Name, txtRaw, pParameters.FragmentsCount);

                        // Builds a preview of the form p, then one f element per fragment, with h
                        // elements inside for matched terms; with no fragments it is just an empty
                        // p element.
                        var sbFragments = new StringBuilder();
                        sbFragments.Append("<p>");
                        foreach (var fragment in fragments)
                        {
                            sbFragments.Append("<f>");
                            sbFragments.Append(fragment);
                            sbFragments.Append("</f>");
                        }
                        sbFragments.Append("</p>");

                        var xml = sbFragments.ToString();
                        // Parsing throws an XmlException if the built string is not well-formed
                        // XML, so a malformed preview fails the search.
                        var doc = new XPathDocument(new StringReader(xml));
                        var htmlText = doc.CreateNavigator().OuterXml;

                        result.PreviewXml = xml;
                    }
                    results.Add(result);
                }

                s_pLog.Debug("...done(Results count = " + results.Count + ")");
            }

            return results;
        }
                
        /// <summary>
        /// Copies stored fields into a new item. Convert.ToInt64 on a missing field returns 0.
        /// </summary>
        private FulltextSearchResult CreateFulltextSearchResult(Document document)
        {
            var result = new FulltextSearchResult();
            result.Item = new FulltextIndexItem();
            result.Item.ObjectId = document.Get(LuceneFieldDefinition.ObjectId.Name);
            result.Item.ObjectDescription = document.Get(LuceneFieldDefinition.ObjectDescription.Name);
            result.Item.ObjectName = document.Get(LuceneFieldDefinition.ObjectName.Name);
            result.Item.ObjectType = document.Get(LuceneFieldDefinition.TypeName.Name);
            result.Item.ObjectTypeDisplayName = document.Get(LuceneFieldDefinition.TypeDisplayName.Name);
            result.Item.ObjectChangedOn = DateTimeUtils.ParseUtc(document.Get(LuceneFieldDefinition.ChangedOn.Name));
            result.Item.FileVersion = Convert.ToInt64(document.Get(LuceneFieldDefinition.FileVersion.Name));
            result.Item.FileName = document.Get(LuceneFieldDefinition.FileName.Name);
            result.Item.FileContentSize = Convert.ToInt64(document.Get(LuceneFieldDefinition.FileSize.Name));

            return result;
        }

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

        #region fields

        private readonly string m_basePath;
        /// <summary>
        /// One analyzer per instance, built from the stop-word settings and shared by query parsing
        /// and fragment analysis, so both tokenize the same way.
        /// </summary>
        private readonly Analyzer m_pAnalyzer = LuceneUtils.CreateAnalyzer(XmlConfigBase<FulltextServiceConfig>.Settings.StopWords);

        /// <summary>
        /// Needed to create from indexed lucene text a result (preview) in xml format
        /// </summary>
        private class XmlEncoder : IEncoder
        {
            #region IEncoder Members

            /// <summary>
            /// Drops every character illegal in XML text, but only when at least one is present.
            /// Then it escapes ampersand, angle brackets and quotes, so indexed text cannot inject
            /// tags.
            /// </summary>
            public string EncodeText(string originalText)
            {
                if (!XmlUtils.IsLegalXmlText(originalText))
                {
                    var chars = originalText.Where(c => XmlUtils.IsLegalXmlChar(c)).ToArray();
                    originalText = new string(chars);
                }

                return SecurityElement.Escape(originalText);
            }
            
            #endregion
        }

        /// <summary>
        /// Needed to create from indexed lucene text a result (preview) in xml format
        /// </summary>
        private class XmlFormatter : IFormatter
        {
            #region IFormatter Members

            /// <summary>
            /// Wraps a token group in an h element only when it scored above zero, that is, when it
            /// matched the query.
            /// </summary>
            public virtual string HighlightTerm(string originalText, TokenGroup group)
            {
                if (group.TotalScore > 0)
                {
                    return "<h>" + originalText + "</h>";
                }
                else
                {
                    return originalText;
                }
            }

            #endregion
        }

        #endregion fields
    }
}
