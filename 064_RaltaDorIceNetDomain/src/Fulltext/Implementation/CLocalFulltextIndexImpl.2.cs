/*
 * Local fulltext index that uses Lucene.Net under a base folder. Add, update and delete requests
 * do not touch the index here: each one is wrapped in a FulltextIndexTask and written as an XML
 * file into the queue subfolder. Search reads the index subfolder through one IndexSearcher that
 * all instances share, and reopens it when its reader is no longer current. Hits are turned into
 * FulltextSearchResult objects. When a preview is requested, the item's raw text is read back from
 * the data subfolder and run through a Lucene Highlighter, whose ResultFormatter collects the
 * highlighted fragments.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Highlight;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.FullText.Implementation
{
    public class CLocalFulltextIndexImpl : IFulltextIndex
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

        private string m_basePath;
        /// <summary>
        /// SimpleAnalyzer both parses queries and tokenizes preview text, so highlighting splits
        /// text the same way the query terms were analyzed.
        /// </summary>
        private Analyzer m_pAnalyzer = new SimpleAnalyzer();

        /// <summary>
        /// Shared by all instances and swapped under s_pSyncObject when the index changes. It stays
        /// null until the first successful open.
        /// </summary>
        private static IndexSearcher s_IndexSearcher = null;
        internal static object s_pSyncObject = new object();

        public CLocalFulltextIndexImpl(string basePath)
        {
            s_pLog.Debug("Creates FulltextIndex (base path = " + basePath + ")");

            m_basePath = PathUtils.GetAbsolutePathRelativeToApplication(basePath);
        }

        /// <summary>
        /// Only writes the task file and does not change the index. The path is base/queue plus the
        /// name from FulltextIndexTask.GenerateFilename.
        /// </summary>
        public void AddItem(FulltextIndexItem pItem)
        {
            s_pLog.Debug("Add 'Add' task(ObjectId = " + pItem.ObjectId + ") to queue ...");

            FulltextIndexTask pTask = new FulltextIndexTask(FulltextIndexTask.TaskType.Add, pItem);
            var taskFilePath = GetQueueFilePath(pTask);
            FulltextIndexTask.WriteToXml(taskFilePath, pTask);

            s_pLog.Debug("...done(" + taskFilePath + ")");
        }
        public void UpdateItem(FulltextIndexItem pItem)
        {
            s_pLog.Debug("Add 'Update' task(ObjectId = " + pItem.ObjectId + ") to queue ...");

            FulltextIndexTask pTask = new FulltextIndexTask(FulltextIndexTask.TaskType.Update, pItem);
            var taskFilePath = GetQueueFilePath(pTask);
            FulltextIndexTask.WriteToXml(taskFilePath, pTask);

            s_pLog.Debug("...done(" + taskFilePath + ")");
        }
        /// <summary>
        /// Delete tasks carry an item that holds only ObjectId. DeleteFile also sets FileVersion
        /// and uses TaskType.DeleteVersion to target one version.
        /// </summary>
        public void DeleteObject(string objectId)
        {
            s_pLog.Debug("Add 'Delete' task(ObjectId = " + objectId + ") to queue ...");

            FulltextIndexItem pItem = new FulltextIndexItem();
            pItem.ObjectId = objectId;

            FulltextIndexTask pTask = new FulltextIndexTask(FulltextIndexTask.TaskType.Delete, pItem);
            var taskFilePath = GetQueueFilePath(pTask);
            FulltextIndexTask.WriteToXml(taskFilePath, pTask);

            s_pLog.Debug("...done(" + taskFilePath + ")");
        }
        public void DeleteFile(string objectId, int version)
        {
            s_pLog.Debug("Add 'Delete' task(ObjectId = " + objectId + " version = " + version + ") to queue ...");

            FulltextIndexItem pItem = new FulltextIndexItem();
            pItem.ObjectId = objectId;
            pItem.FileVersion = version;

            FulltextIndexTask pTask = new FulltextIndexTask(FulltextIndexTask.TaskType.DeleteVersion, pItem);

            var taskFilePath = GetQueueFilePath(pTask);

            FulltextIndexTask.WriteToXml(taskFilePath, pTask);

            s_pLog.Debug("...done(" + taskFilePath + ")");
        }
        /// <summary>
        /// Returns an empty list, not null, for an empty query or when no searcher can be opened.
        /// </summary>
        public List<FulltextSearchResult> Search(FulltextSearchParameters pParameters)
        {
            if (string.IsNullOrEmpty(pParameters.QueryString))
            {
                s_pLog.Debug("...done(QueryString was empty, Results count = 0)");
                return new List<FulltextSearchResult>();
            }

            var pIndexSearcher = GetIndexSearcher();
            if (pIndexSearcher == null)
            {
                s_pLog.Debug("...done(Results count = 0)");
                return new List<FulltextSearchResult>();
            }

            s_pLog.Debug("Search (QueryString = " + pParameters.QueryString + ") ...");

            List<FulltextSearchResult> results;

            Query query;

            // With authorization on, both the query text and the user name must match. The user
            // name is escaped so query syntax in it cannot change the query. A null user name
            // matches nothing.
            if (XmlConfig<FulltextConfig>.Settings.AuthorizationRequired)
            {
                string userName = pParameters.UserName == null ? null : QueryParser.Escape(pParameters.UserName);
                if (userName == null)
                {
                    s_pLog.Debug("...done(Results count = 0)");
                    return new List<FulltextSearchResult>();
                }
                // Field names and query strings pair up by position: the query text searches
                // DocContent and the escaped user name searches AuthorizedUser. Both are MUST
                // clauses, so a hit has to match both.
                string[] fields = new string[] { IndexUpdater.FieldDefinition.DocContent.Name, IndexUpdater.FieldDefinition.AuthorizedUser.Name };
                string[] queries = new string[] { pParameters.QueryString, userName };
                BooleanClause.Occur[] clauses = new BooleanClause.Occur[] { BooleanClause.Occur.MUST, BooleanClause.Occur.MUST };

                query = MultiFieldQueryParser.Parse(queries, fields, clauses, m_pAnalyzer);
            }
            else
            {
                // Without authorization, only DocContent is searched. The query string is parsed
                // as Lucene query syntax, and a ParseException from malformed input is not caught
                // in Search.
                QueryParser qp = new QueryParser(IndexUpdater.FieldDefinition.DocContent.Name, m_pAnalyzer);
                query = qp.Parse(pParameters.QueryString);
            }

            s_pLog.Debug("Query: " + query.ToString());

            // Paging works by collecting the top Offset plus page-size hits and keeping the window
            // after Offset. For example, MaxResults 10 with Offset 20 collects 30 hits and keeps
            // indices 20 to 29; with 20 or fewer hits the page is empty. A MaxResults of 0 or less
            // uses MaxDoc as the page size, which means all documents.
            var maxDocuments = pParameters.MaxResults > 0 ? pParameters.MaxResults : pIndexSearcher.MaxDoc();
            var offset = pParameters.Offset;
            var topDocCollector = new TopDocCollector(maxDocuments + pParameters.Offset);

            pIndexSearcher.Search(query, topDocCollector);
            var scoreDocs = new List<ScoreDoc>();
            var topScoreDocs = topDocCollector.TopDocs().scoreDocs;
            for (int i = offset; i < topScoreDocs.Length && i < offset + maxDocuments; i++)
            {
                var item = topScoreDocs[i];

                scoreDocs.Add(item);
            }

            // GetTotalHits counts every match, not just the page. A page past the end still takes
            // this branch, with an empty scoreDocs list, and yields an empty result.
            if (topDocCollector.GetTotalHits() > 0)
            {
                results = CreateFulltextSearchResults(query, pIndexSearcher, scoreDocs, pParameters);
            }
            else
            {
                results = new List<FulltextSearchResult>();
            }

            s_pLog.Debug("...done(Results count = " + results.Count + ")");

            return results;
        }


        private string GetQueueFilePath(FulltextIndexTask newFulltextIndexTask)
        {
            return PathUtils.Combine(m_basePath, "queue", FulltextIndexTask.GenerateFilename(newFulltextIndexTask));
        }

        /// <summary>
        /// Opens the shared searcher on first use and refreshes it later. The unlocked check avoids
        /// taking the lock while the reader is current, and the checks are repeated inside the lock
        /// so only one thread opens a new searcher. Each new searcher is fully built and a memory
        /// barrier is issued before it is published. The old searcher is closed only after the
        /// swap.
        /// </summary>
        private IndexSearcher GetIndexSearcher()
        {
            try
            {
              if ((s_IndexSearcher == null) || (s_IndexSearcher != null &&  !s_IndexSearcher.Reader.IsCurrent()))
                {
                    lock (s_pSyncObject)
                    {
                      if (s_IndexSearcher == null)
                        {
                          var localSearcher = new IndexSearcher(Path.Combine(m_basePath, "index"));
                          Thread.MemoryBarrier();
                          s_IndexSearcher = localSearcher;
                                }
                        else if (!s_IndexSearcher.Reader.IsCurrent())
                                {
                            var lastSearcher = s_IndexSearcher;
                            var localSearcher = new IndexSearcher(Path.Combine(m_basePath, "index"));
                            Thread.MemoryBarrier();
                            s_IndexSearcher = localSearcher;
                            lastSearcher.Close();
                            lastSearcher = null;
                        }
                    }
                }

                return s_IndexSearcher;
            }
            catch (FileNotFoundException)
            {
              // If opening the index throws FileNotFoundException, this returns null, and Search
              // turns that into an empty result.
              return null;
            }
            catch (IOException)
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the stored fields of a hit into a new item. Convert.ToInt64 and Convert.ToInt32
        /// turn a missing field, which reads as null, into 0. A preview needs StorageId, because
        /// GenerateDataPath takes its prefix.
        /// </summary>
        private FulltextSearchResult CreateFulltextSearchResult(Document document)
        {
            FulltextSearchResult result = new FulltextSearchResult();
            result.Item = new FulltextIndexItem();


            result.Item.StorageId = document.Get(IndexUpdater.FieldDefinition.StorageId.Name);
            result.Item.FileContentSize = System.Convert.ToInt64(document.Get(IndexUpdater.FieldDefinition.DocSize.Name));
            result.Item.FileContentUuid = document.Get(IndexUpdater.FieldDefinition.DocContentUuid.Name);
            result.Item.FileDescription = document.Get(IndexUpdater.FieldDefinition.DocDescription.Name);
            result.Item.FileName = document.Get(IndexUpdater.FieldDefinition.DocName.Name);
            result.Item.FileVersion = System.Convert.ToInt32(document.Get(IndexUpdater.FieldDefinition.DocVersion.Name));
            result.Item.ObjectChangedOn = DateTimeUtils.ParseUtc(document.Get(IndexUpdater.FieldDefinition.DocChangedOn.Name));
            result.Item.ObjectDescription = document.Get(IndexUpdater.FieldDefinition.ObjectDescription.Name);
            result.Item.ObjectId = document.Get(IndexUpdater.FieldDefinition.ObjectId.Name);
            result.Item.ObjectName = document.Get(IndexUpdater.FieldDefinition.ObjectName.Name);
            result.Item.ObjectType = document.Get(IndexUpdater.FieldDefinition.ObjectType.Name);
            result.Item.ObjectTypeDisplayName = document.Get(IndexUpdater.FieldDefinition.ObjectTypeVisableName.Name);

            return result;
        }

        /// <summary>
        /// Loads each hit's stored document in page order. When RequestPreview is set, each result
        /// also reads a text file from disk and runs the highlighter, so preview cost grows with
        /// page size.
        /// </summary>
        private List<FulltextSearchResult> CreateFulltextSearchResults(Query query, IndexSearcher searcher, List<ScoreDoc> scoreDocs, FulltextSearchParameters pParameters)
        {
            List<FulltextSearchResult> results = new List<FulltextSearchResult>();

            foreach (ScoreDoc scoreDoc in scoreDocs)
            {
                Document document = searcher.Doc(scoreDoc.doc);

                FulltextSearchResult result = CreateFulltextSearchResult(document);

                if (pParameters.RequestPreview)
                {
                    result.Preview = GetBestFragments(result.Item, query, pParameters);
                }

                results.Add(result);
            }

            return results;
        }

        /// <summary>
        /// The string returned by the highlighter is discarded; the fragments come from the
        /// ResultFormatter, which records tokens as the highlighter calls it. The raw text is
        /// tokenized under the DocContent field name so QueryScorer matches the query terms on that
        /// field. If the item has no text file, the text is empty.
        /// </summary>
        private List<FulltextSearchResult.Fragment> GetBestFragments(FulltextIndexItem Item, Query query, FulltextSearchParameters pParameters)
        {
            StringBuilder sb = new StringBuilder();

            var strValue = GetRawText(Item);
            if (!string.IsNullOrEmpty(strValue))
            {
                if (sb.Length > 0) { sb.AppendLine(); }
                sb.Append(strValue);
            }

            ResultFormatter fmt = new ResultFormatter(pParameters);

            Highlighter hl = new Highlighter(fmt, new QueryScorer(query));

            var ts = m_pAnalyzer.TokenStream(IndexUpdater.FieldDefinition.DocContent.Name, new StringReader(sb.ToString()));

            hl.GetBestFragments(ts, sb.ToString(), pParameters.FragmentsCount);

            return fmt.Fragments;
        }

        /// <summary>
        /// Swaps the .icetfitem suffix of GenerateFilename for .txt and looks for that file in the
        /// item's data folder. Returns an empty string when the file does not exist.
        /// </summary>
        private string GetRawText(FulltextIndexItem pItem)
        {
            string sDataPath = GenerateDataPath(pItem);

            string pFilePath = PathUtils.Combine(sDataPath, FulltextIndexItem.GenerateFilename(pItem).Replace(".icetfitem", ".txt"));

            if (!File.Exists(pFilePath))
            {
                return "";
            }

            string fileContent = null;

            using (StreamReader rd = new StreamReader(pFilePath))
            {
                fileContent = rd.ReadToEnd();
            }

            return fileContent;
        }

        /// <summary>
        /// Groups data by StorageId prefix: a StorageId of "ab12xyz" maps to data/ab/ab12 under the
        /// base path. StorageId needs at least four characters, or Substring throws. Both directory
        /// levels are created if missing, so reading a preview can also create folders.
        /// </summary>
        internal string GenerateDataPath(FulltextIndexItem pItem)
        {
            string result;

            string storageId = pItem.StorageId;

            string basePath = PathUtils.Combine(m_basePath, "data", storageId.Substring(0, 2));
            result = Path.Combine(basePath, storageId.Substring(0, 4));

            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }

            if (!Directory.Exists(result))
            {
                Directory.CreateDirectory(result);
            }

            return result;
        }

        /// <summary>
        /// Lucene formatter that leaves the text unchanged. It builds up to FragmentsCount
        /// fragments of at most FragmentLenght, each a list of text items flagged as highlighted or
        /// not. A rolling buffer of recent tokens, sized at about 30% of the fragment length,
        /// supplies leading context when a fragment is started or reset at a match.
        /// </summary>
        class ResultFormatter : Formatter
        {
            public List<FulltextSearchResult.Fragment> Fragments;
            private FulltextSearchResult.Fragment  m_pFragmentBefore;
            private int m_fragmentsCount;
            private int m_fragmentLenght;
            private int m_fragmentBeforeLenght;
            private int m_fragmentNo;
            private bool m_currentFragmentIsHighlighted;

            public ResultFormatter(FulltextSearchParameters pParameters) 
            {
                m_fragmentsCount = pParameters.FragmentsCount;
                m_fragmentLenght = pParameters.FragmentLenght;
                // The context limit is 30% of the fragment length, truncated: a length of 100
                // gives 30, and a length of 5 gives 1.
                m_fragmentBeforeLenght = (int)(m_fragmentLenght * 0.3);

                m_pFragmentBefore = new FulltextSearchResult.Fragment();
                m_pFragmentBefore.TextItems = new List<FulltextSearchResult.TextFragmentItem>();

                Fragments = new List<FulltextSearchResult.Fragment>();
                // Fragment 0 exists from the start, so Fragments is never empty, even if
                // HighlightTerm is never called.
                Fragments.Add(new FulltextSearchResult.Fragment());
                Fragments[m_fragmentNo].TextItems = new List<FulltextSearchResult.TextFragmentItem>();
            }

            public virtual string HighlightTerm(string originalText, TokenGroup group)
            {
                // Once all requested fragments are used, tokens are ignored and passed back
                // unchanged.
                if (m_fragmentNo >= m_fragmentsCount)
                {
                    return originalText;
                }

                FulltextSearchResult.TextFragmentItem textItem = null;

                // A token without a match is kept in the current fragment only while it fits. If
                // it does not fit, it still enters the context buffer below.
                if (group.GetTotalScore() <= 0)
                {
                    textItem = new FulltextSearchResult.TextFragmentItem(originalText, false);

                    if (Fragments[m_fragmentNo].FragmentLenght + originalText.Length <= m_fragmentLenght) 
                    {
                        // Nur als Vorbereitung für kommendes Fragment
                        Fragments[m_fragmentNo].TextItems.Add(textItem);
                    }
                }
                else
                {
                    // A match that would overflow the current fragment is handled in one of two
                    // ways. If the fragment already holds a match, a new fragment is started and
                    // seeded with the context buffer. If it holds none, its content is replaced by
                    // the context buffer. For example, with a length of 100, a fragment at 95 that
                    // already holds a match meets a 10-character match, so a new fragment opens
                    // with the recent context followed by that match.
                    if (Fragments[m_fragmentNo].FragmentLenght + originalText.Length > m_fragmentLenght)
                    {
                        if (m_currentFragmentIsHighlighted)
                        {
                            m_fragmentNo++;
                            if (m_fragmentNo >= m_fragmentsCount)
                            {
                                return originalText;
                            }
                            Fragments.Add(new FulltextSearchResult.Fragment());
                            Fragments[m_fragmentNo].TextItems = new List<FulltextSearchResult.TextFragmentItem>();
                            Fragments[m_fragmentNo].TextItems.AddRange(m_pFragmentBefore.TextItems);
                        }
                        else
                        {
                            Fragments[m_fragmentNo].TextItems.Clear();
                            Fragments[m_fragmentNo].TextItems.AddRange(m_pFragmentBefore.TextItems);
                        }

                        m_currentFragmentIsHighlighted = false;
                    }

                    textItem = new FulltextSearchResult.TextFragmentItem(originalText, true);

                    Fragments[m_fragmentNo].TextItems.Add(textItem);
                    m_currentFragmentIsHighlighted = true;
                }

                // Every processed token enters the context buffer. At most one oldest item is
                // removed per call, so after a long token the buffer can stay above the limit for
                // several calls.
                m_pFragmentBefore.TextItems.Add(textItem);
                if (m_pFragmentBefore.FragmentLenght > m_fragmentBeforeLenght)
                {
                    m_pFragmentBefore.TextItems.RemoveAt(0);
                }

                // The original text is returned unchanged, so the highlighter's string output is
                // plain; all highlighting information lives in Fragments.
                return originalText;
            }
        }
    }
}
