/*
 * Runs full-text queries against the index under a base path and turns the hits into
 * FulltextSearchResult objects. Search parses the query against the "text" field with the same
 * stop-word analyzer used for indexing, combines it with optional membership and type filters,
 * pages the hits by offset, and rebuilds each item from its stored fields. When a preview is
 * requested, the raw text is loaded through StorageUtils and passed to a Lucene Highlighter.
 * XmlFormatter marks matched terms with <h> and XmlEncoder escapes the remaining text, so the
 * <p><f>…</f></p> preview forms valid XML. Each call acquires a searcher through
 * LuceneSearcherUsage and releases it at the end of the using block.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using System.IO;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Storage;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Search.Highlight;
using Lucene.Net.Store;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Implementation;
using System.Text;
using Lucene.Net.Util;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient
{
    public class LuceneSearch
    {
        /// <summary>
        /// The Highlighter calls this on every piece of text it emits, so that extracted file text
        /// cannot break the preview XML.
        /// </summary>
        private class XmlEncoder : IEncoder
        {
            public string EncodeText(string originalText)
            {
                // Some text (extracted from files) may contain illegal XML characters and they should be removed before text object is escaped.
                originalText = XmlUtils.IsLegalXmlText(originalText) ? originalText : new String(originalText.Where(c => XmlUtils.IsLegalXmlChar(c)).ToArray());

                // SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities, so
                // "a<b" becomes "a&lt;b".
                return System.Security.SecurityElement.Escape(originalText);
            }
        }

        /// <summary>
        /// Wraps tokens with a positive score in &lt;h&gt; and returns all other text unchanged,
        /// since the encoder has already escaped it.
        /// </summary>
        private class XmlFormatter : IFormatter
        {
            public virtual string HighlightTerm(string originalText, TokenGroup group)
            {
                if (group.TotalScore > 0)
                    return "<h>" + originalText + "</h>";
                else
                    return originalText;
            }
        }
  
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

        private string m_basePath;

        /// <summary>
        /// Created once per instance and shared by query parsing and highlighting.
        /// </summary>
        private Analyzer m_pAnalyzer = LuceneUtils.CreateAnalyzer(XmlConfigBase<FulltextEngineConfig>.Settings.StopWords);

        public LuceneSearch(string basePath)
        {
            s_pLog.Debug("Creates FulltextIndex (Base Path = " + basePath + ")");
            // A relative base path is resolved against the application location.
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
            var ltResults = new List<FulltextSearchResult>();

            using (var pSearcherUsage = LuceneSearcherUsage.Acquire(m_basePath))
            {
                var ltBooleanQueries = new List<BooleanQuery>();

                // A hit must carry at least one of the caller's memberships as an exact
                // authorizations term.
                if (pParameters.Memberships != null && pParameters.Memberships.Length > 0)
                {
                    var pBoolQuery = new BooleanQuery();
                    pBoolQuery.MinimumNumberShouldMatch = 1;
                    foreach (var authorization in pParameters.Memberships)
                    {
                        Query pAuthQuery = new TermQuery(new Term(LuceneFieldDefinition.Authorizations.Name, authorization));
                        pBoolQuery.Add(pAuthQuery, Occur.SHOULD);
                    }

                    ltBooleanQueries.Add(pBoolQuery);
                }

                // A hit must have one of the given type names as an exact type_name term.
                if (pParameters.ObjTypes != null && pParameters.ObjTypes.Length > 0)
                {
                    var pBoolQuery = new BooleanQuery();
                    pBoolQuery.MinimumNumberShouldMatch = 1;
                    foreach (var objType in pParameters.ObjTypes)
                    {
                        Query pTypeQuery = new TermQuery(new Term(LuceneFieldDefinition.TypeName.Name, objType));
                        pBoolQuery.Add(pTypeQuery, Occur.SHOULD);
                    }

                    ltBooleanQueries.Add(pBoolQuery);
                }

                // With escaping on, query syntax characters are escaped but * and ? still work as
                // wildcards.
                var strQuery = pParameters.EscapeQueryString
                    ? EscapeWithoutWildcard(pParameters.QueryString)
                    : pParameters.QueryString;

                Query pQuery;
                // The parsed text query and each filter are all MUST clauses, so a hit must match
                // the text, one membership and one type.
                if (ltBooleanQueries.Count > 0)
                {
                    var pBoolQuery = new BooleanQuery();
                    // The classic QueryParser throws ParseException on malformed syntax, which is
                    // most likely when escaping is off.
                    Query pParsedQuery = new QueryParser(LuceneVersion.LUCENE_48, LuceneFieldDefinition.TextContent.Name,
                        m_pAnalyzer).Parse(strQuery);
                    pBoolQuery.Add(pParsedQuery, Occur.MUST);
                    foreach (var query in ltBooleanQueries)
                    {
                        pBoolQuery.Add(query, Occur.MUST);
                    }

                    pQuery = pBoolQuery;
                }
                else
                {
                    pQuery = new QueryParser(LuceneVersion.LUCENE_48, LuceneFieldDefinition.TextContent.Name, m_pAnalyzer).Parse(strQuery);
                }

                s_pLog.Debug("Query: " + pQuery);

                // A MaxResults of zero or less falls back to 20 hits.
                int maxResults = pParameters.MaxResults>0?pParameters.MaxResults:20;
                int offset = pParameters.Offset;
                // Fetches the top offset+max hits and then skips the first offset of them. With
                // Offset 40 and MaxResults 20, 60 hits are requested and hits 40 to 59 are
                // returned; if only 45 match, hits 40 to 44 are returned.
                TopDocs topDocs = pSearcherUsage.Searcher.Search(pQuery, maxResults+pParameters.Offset);
            
                var results = new List<ScoreDoc>();
                var resultDocs = topDocs.ScoreDocs;
                for (int i = offset; i < resultDocs.Length && i < (offset+maxResults); i++)
                {
                    results.Add(resultDocs[i]);
                }

                foreach (var scoreDoc in results)
                {
                    Document document = pSearcherUsage.Searcher.Doc(scoreDoc.Doc);
                    FulltextSearchResult fsResult = CreateFulltextSearchResult(document);

                    if (pParameters.RequestPreview)
                    {
                        // The text field is not stored in the index, so the preview source comes
                        // from storage.
                        var strRawText = StorageUtils.GetRawText(m_basePath, fsResult.Item);

                        // SimpleFragmenter cuts the text into fragments of about FragmentLength
                        // characters for the highlighter to score.
                        var pHighlighter = new Highlighter(new XmlFormatter(), new XmlEncoder(), new QueryScorer(pQuery))
                        {
                            TextFragmenter = new SimpleFragmenter(pParameters.FragmentLength)
                        };

                        // Returns at most FragmentsCount of the best-scoring fragments. With none,
                        // the preview is just "<p></p>".
                        var fragments = pHighlighter.GetBestFragments(m_pAnalyzer, LuceneFieldDefinition.TextContent.Name, strRawText, pParameters.FragmentsCount);
                        var pTocBuilder = new StringBuilder();
                        pTocBuilder.Append("<p>");
                        foreach (var fragment in fragments)
                        {
                            pTocBuilder.Append("<f>");
                            pTocBuilder.Append(fragment);
                            pTocBuilder.Append("</f>");
                        }
                        pTocBuilder.Append("</p>");

                        var tocRaw = pTocBuilder.ToString();

                        // Test whether escape sequence is well-formed.
                        new XPathDocument(new StringReader(tocRaw)).CreateNavigator().OuterXml.ToString();

                        // Reached only when the parse above succeeded. A parse failure throws out
                        // of Search and the whole result list is lost.
                        fsResult.PreviewXml = tocRaw;
                    }

                    ltResults.Add(fsResult);
                }

                s_pLog.Debug("...done(Results count = " + ltResults.Count + ")");
            }

            return ltResults;
        }

        /// <summary>
        /// Rebuilds the item from stored fields only, reversing the string conversions in
        /// LuceneIndexUpdater.CreateDocument. The version and size are parsed with Convert.ToInt64
        /// and the change date with DateTimeUtils.ParseUtc.
        /// </summary>
        private FulltextSearchResult CreateFulltextSearchResult(Document document)
        {
            var pFsResult = new FulltextSearchResult();
            pFsResult.Item = new FulltextIndexItem();
            pFsResult.Item.ObjectId = document.Get(LuceneFieldDefinition.ObjectId.Name);
            pFsResult.Item.ObjectDescription = document.Get(LuceneFieldDefinition.ObjectDescription.Name);
            pFsResult.Item.ObjectName = document.Get(LuceneFieldDefinition.ObjectName.Name);
            pFsResult.Item.ObjectType = document.Get(LuceneFieldDefinition.TypeName.Name);
            pFsResult.Item.ObjectTypeDisplayName = document.Get(LuceneFieldDefinition.TypeDisplayName.Name);
            pFsResult.Item.ObjectChangedOn = DateTimeUtils.ParseUtc(document.Get(LuceneFieldDefinition.ChangedOn.Name));
            pFsResult.Item.FileVersion = Convert.ToInt64(document.Get(LuceneFieldDefinition.FileVersion.Name));
            pFsResult.Item.FileName = document.Get(LuceneFieldDefinition.FileName.Name);
            pFsResult.Item.FileContentSize = Convert.ToInt64(document.Get(LuceneFieldDefinition.FileSize.Name));
            return pFsResult;
        }

        /// <summary>
        /// Prefixes each query-syntax character with a backslash but leaves * and ? alone, so "c++
        /// file*" becomes "c\+\+ file*". Throws ArgumentNullException for null.
        /// </summary>
        public static string EscapeWithoutWildcard(string s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            var resultBuilder = new StringBuilder();

            for (int i = 0; i < s.Length; ++i)
            {
                char currentCh = s[i];
                // These characters are part of the query syntax and must be escaped
                if (currentCh == '\\' || currentCh == '+' || currentCh == '-' || currentCh == '!' || currentCh == '(' || currentCh == ')' ||
                    currentCh == ':' || currentCh == '^' || currentCh == '[' || currentCh == ']' || currentCh == '\"' ||
                     currentCh == '{' || currentCh == '}' || currentCh == '~' || currentCh == '|' || currentCh == '&' ||
                     currentCh == '/')
                {
                    resultBuilder.Append('\\');
                }
                resultBuilder.Append(currentCh);
            }
            return resultBuilder.ToString();
        }
    }
}
