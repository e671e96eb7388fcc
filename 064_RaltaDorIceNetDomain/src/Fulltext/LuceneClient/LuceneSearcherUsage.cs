/*
 * Shares one IndexSearcher per process across callers, counting how many usages hold it. Acquire
 * runs under a static lock: it replaces the searcher when the index has changed, marking the old
 * instance obsolete, and hands out a usage. Every Acquire must be paired with exactly one Dispose.
 * The last Dispose of an obsolete instance closes its searcher, while the current instance stays
 * open at a count of zero for reuse.
 */
using System;
using System.IO;
using Lucene.Net.Search;
using Lucene.Net.Store;



namespace RaltaDor.IceNet.Domain.Fulltext.LuceneClient
{
    class LuceneSearcherUsage : IDisposable
    {
        #region helper classes

        private class SearcherInstance
        {
            public SearcherInstance(IndexSearcher pIndexSearcher)
            {
                m_pReference = pIndexSearcher;
            }

            internal int m_referenceCounter;
            internal IndexSearcher m_pReference;
            internal bool m_isObsolete;
        }

        #endregion helper classes
        
        /// <summary>
        /// Only called inside the lock in Acquire, which keeps the increment safe.
        /// </summary>
        private LuceneSearcherUsage(SearcherInstance pInstance)
        {
            m_pInstance = pInstance;
            m_pInstance.m_referenceCounter++;
        }

        public void Dispose()
        {
            lock (s_pSyncObject)
            {
                m_pInstance.m_referenceCounter--;
                // The count is decremented before the check; the searcher is closed only when it
                // is both obsolete and no longer held.
                if (m_pInstance.m_referenceCounter == 0 && m_pInstance.m_isObsolete)
                {
                    m_pInstance.m_pReference.Dispose();
                }
            }
        }
        
        public IndexSearcher Searcher 
        {
            get
            {
                return m_pInstance.m_pReference;
            }
        }

        public static LuceneSearcherUsage Acquire(string indexBasePath)
        {
            LuceneSearcherUsage pResult = null;

            lock (s_pSyncObject)
            {
                // IsCurrent is false once the index has changed since the reader was opened.
                if (s_pSearcher != null && !s_pSearcher.m_pReference.IndexReader.IsCurrent())
                {
                    s_pSearcher.m_isObsolete = true;
                    // Closed right away if nobody holds it; otherwise the last Dispose closes it.
                    if (s_pSearcher.m_referenceCounter == 0)
                    {
                        s_pSearcher.m_pReference.Dispose();
                    }
                    s_pSearcher = null;
                }
                if (s_pSearcher == null)
                {
                    // Opens the "index" subfolder read-only.
                    var pSearcher = new IndexSearcher(FSDirectory.Open(Path.Combine(indexBasePath, "index")), true);
                    s_pSearcher = new SearcherInstance(pSearcher);
                }

                pResult = new LuceneSearcherUsage(s_pSearcher);
            }
            return pResult;
        }

        #region fields

        /// <summary>
        /// The current shared instance; it stays null until the first Acquire.
        /// </summary>
        private static SearcherInstance s_pSearcher = null;

        private static object s_pSyncObject = new object();

        private SearcherInstance m_pInstance;

        #endregion fields



    }
}
