/*
 * Shares one process-wide IndexSearcher over the index directory and replaces it once the index
 * has changed since its reader was opened. Callers take a counted usage from Acquire and dispose
 * it when done. A replaced reader is disposed only when its last usage is released. Every change
 * to the counter and the obsolete flag happens under s_pSyncObject.
 */
using System;
using System.IO;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient
{
	// -------------------------------------------------------------------------------------------------------
	internal class LuceneSearcherUsage : IDisposable
	{
		private SearcherInstance m_pInstance;

		private LuceneSearcherUsage( SearcherInstance pInstance )
		{
			m_pInstance = pInstance;
			// The increment has no lock of its own. It relies on Acquire, the only caller, already
			// holding s_pSyncObject.
			m_pInstance.m_referenceCounter++;
		}

		public void Dispose()
		{
			lock ( s_pSyncObject ) {
				m_pInstance.m_referenceCounter--;
				// Only an obsolete instance is closed when its last user leaves. A current
				// instance stays open with zero users so the next Acquire can reuse it.
				if ( m_pInstance.m_referenceCounter == 0 && m_pInstance.m_isObsolete )
					m_pInstance.m_pReaderReference.Dispose();
			}
		}

		public IndexSearcher Searcher
		{
			get { return m_pInstance.m_pSearcherReference; }
		}

		public static LuceneSearcherUsage Acquire( string indexBasePath )
		{
			LuceneSearcherUsage pUsage = null;
			lock ( s_pSyncObject ) {
				// check, if existing index searcher is obsolete (index made some changes in meantime)
				if ( s_pSearcher != null ) {
					// IsCurrent is false once new commits exist since the reader opened. For
					// example, if the instance still has 2 users it is only marked obsolete, and
					// the second Dispose that brings the counter to 0 closes the reader.
					if ( !s_pSearcher.m_pReaderReference.IsCurrent() ) {
						// mark existing instance as obsolete, ...
						s_pSearcher.m_isObsolete = true;
						if ( s_pSearcher.m_referenceCounter == 0 )
							s_pSearcher.m_pReaderReference.Dispose();
						// ... remove reference on existing instance
						s_pSearcher = null;
					}
				}
				// create new instance
				if ( s_pSearcher == null ) {
					// indexBasePath is used only when a new instance is created. While an instance
					// is current, later calls reuse it whatever path they pass.
					FSDirectory pFSDirectory = FSDirectory.Open( Path.Combine( indexBasePath, "index" ) );
					DirectoryReader pReader = DirectoryReader.Open( pFSDirectory );
					IndexSearcher pSearcher = new IndexSearcher( pReader );
					s_pSearcher = new SearcherInstance( pReader, pSearcher );
				}
				// create usage reference
				pUsage = new LuceneSearcherUsage( s_pSearcher );
			}
			return pUsage;
		}

		/// <summary>
		/// Holds the current shared instance. It is null before the first Acquire and after an
		/// obsolete instance has been dropped.
		/// </summary>
		private static SearcherInstance s_pSearcher = null;

		private static object s_pSyncObject = new object();

		private class SearcherInstance
		{
			internal int m_referenceCounter;
			internal DirectoryReader m_pReaderReference;
			internal IndexSearcher m_pSearcherReference;
			internal bool m_isObsolete;

			public SearcherInstance( DirectoryReader pDirectoryReader, IndexSearcher pIndexSearcher )
			{
				m_pReaderReference = pDirectoryReader;
				m_pSearcherReference = pIndexSearcher;
			}
		}
		// -------------------------------------------------------------------------------------------------------
	}
}
