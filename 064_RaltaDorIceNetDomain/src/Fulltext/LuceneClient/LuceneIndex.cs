using System;
using System.IO;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.QueryParsers;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Directory = Lucene.Net.Store.Directory;

namespace RaltaDor.IceNet.Domain.Fulltext.LuceneClient
{
	/// <summary>
	/// Represents a lucene index field to store and query certain types of information.
	/// </summary>
	public class LuceneFieldDefinition
	{
		public string Name { get; private set; }

		public Field.Store Store { get; private set; }

		public Field.Index Index { get; private set; }

		private LuceneFieldDefinition(string name, Field.Store store, Field.Index index)
		{
			Name = name;
			Store = store;
			Index = index;
		}

		public static readonly LuceneFieldDefinition ObjectId = new LuceneFieldDefinition("object_id", Field.Store.YES, Field.Index.NOT_ANALYZED);
		public static readonly LuceneFieldDefinition FileVersion = new LuceneFieldDefinition("file_version", Field.Store.YES, Field.Index.NOT_ANALYZED);
		/// <summary>
		/// NOT_ANALYZED fields are indexed as one exact term, so a match needs the whole value with
		/// the same case.
		/// </summary>
		public static readonly LuceneFieldDefinition ObjectName = new LuceneFieldDefinition("object_name", Field.Store.YES, Field.Index.NOT_ANALYZED);
		public static readonly LuceneFieldDefinition ObjectDescription = new LuceneFieldDefinition("object_description", Field.Store.YES, Field.Index.NO);
		public static readonly LuceneFieldDefinition TypeName = new LuceneFieldDefinition("type_name", Field.Store.YES, Field.Index.NO);
		public static readonly LuceneFieldDefinition TypeDisplayName = new LuceneFieldDefinition("type_dispname", Field.Store.YES, Field.Index.NO);
		public static readonly LuceneFieldDefinition FileName = new LuceneFieldDefinition("file_name", Field.Store.YES, Field.Index.NOT_ANALYZED);
		public static readonly LuceneFieldDefinition FileSize = new LuceneFieldDefinition("file_size", Field.Store.YES, Field.Index.NO);
		public static readonly LuceneFieldDefinition ChangedOn = new LuceneFieldDefinition("changed_on", Field.Store.YES, Field.Index.NO);
		/// <summary>
		/// The text is analyzed but not stored. It can be searched by the analyzer's tokens, but it
		/// cannot be read back from a hit.
		/// </summary>
		public static readonly LuceneFieldDefinition TextContent = new LuceneFieldDefinition("text", Field.Store.NO, Field.Index.ANALYZED);
		/// <summary>
		/// Each authorization string is added as its own field instance, so each one is an exact
		/// term.
		/// </summary>
		public static readonly LuceneFieldDefinition Authorizations = new LuceneFieldDefinition("authorizations", Field.Store.YES, Field.Index.NOT_ANALYZED);
	}

	/// <summary>
	/// The index object provides functions to query and update a physical lucene index.
	/// 
	/// A index object must be closed explicitly in order to release resources like lock files
	/// that facilitiate concurrent access to the physical inestor.
	/// </summary>
	public class LuceneIndexUpdater : IDisposable
	{
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

		// Path where index data was stored
		private string m_indexPath;
		/// <summary>
		/// When true, the first writer replaces any existing index at the path instead of
		/// appending.
		/// </summary>
		private bool m_createIndex = false;

		// Used to store documents
		// and all other index elements
		private FSDirectory m_indexDirectory;

		// IndexWriter of LUCENE class library.
		private IndexWriter m_pIndexWriter;

		// makes class instances disposable
		// with explicit disposal
		private bool m_disposed;

		/// <summary>
		/// Only the directory is opened here. No writer or write lock exists until the first add,
		/// delete or optimize.
		/// </summary>
		public LuceneIndexUpdater(String indexPath, bool createIndex)
		{
			s_pLog.Debug("Creates Index (index path = " + indexPath + ")");

			m_indexPath = indexPath;
			m_createIndex = createIndex;
			// create lucene index directory
			m_indexDirectory = FSDirectory.Open(m_indexPath);
		}

		/// <summary>
		/// Dtor calling disposal without being explicity called.
		/// 
		/// This might happen with exceptions are raised.
		/// </summary>
		~LuceneIndexUpdater()
		{
			Dispose(false);
		}

		/// <summary>
		/// Implementation of IDisposable.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Release all resources used by an instance of the
		/// Lucene.Net.Index.IndexWriter class.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!m_disposed)
			{
				// dispose IndexWriter (closes index)
				if (m_pIndexWriter != null)
				{
					// The writer is disposed before the directory it writes into. Disposing it
					// commits pending adds and deletes and releases the write lock.
					m_pIndexWriter.Dispose();
					m_pIndexWriter = null;
				}

				// close index
				if (m_indexDirectory != null)
				{
					m_indexDirectory.Dispose();
					m_indexDirectory = null;
				}

				// Later Dispose calls do nothing.
				m_disposed = true;
			}
		}

		/// <summary>
		/// Adds a bo to the index
		/// </summary>
		public void AddItem(FulltextIndexItem pItem, String rawText, List<String> ltAuthorizations)
		{
			s_pLog.Debug("Index.Add(Object ID = " + pItem.ObjectId + " Version = " + pItem.FileVersion + ")...");

			Document pDocument = CreateDocument(pItem, rawText, ltAuthorizations);

			// add document to index
			if (m_pIndexWriter == null) m_pIndexWriter = GetIndexWriter();
			// The document is not visible to readers until the writer commits, which here happens
			// on Dispose.
			m_pIndexWriter.AddDocument(pDocument);

			s_pLog.Debug("...done.");
		}

		/// <summary>
		/// Das Document mit der objectId löschen.
		/// </summary>
		public void DeleteItem(String objectId, long version)
		{
			s_pLog.Debug("IndexUpdater.Delete (Object ID = " + objectId + " Version = " + version + ")...");

			if (m_pIndexWriter == null) m_pIndexWriter = GetIndexWriter();

			{
				// A negative version deletes every version of the object. Otherwise only the
				// document where both fields match is deleted. The version is formatted
				// invariantly, the same way CreateDocument writes it.
				if (version < 0)
				{
					m_pIndexWriter.DeleteDocuments(new Term(LuceneFieldDefinition.ObjectId.Name, objectId));
				}
				else
				{
					BooleanQuery bqDocumentKey = new BooleanQuery();
					Query query1 = new TermQuery(new Term(LuceneFieldDefinition.ObjectId.Name, objectId));
					Query query2 = new TermQuery(new Term(LuceneFieldDefinition.FileVersion.Name, version.ToString(System.Globalization.CultureInfo.InvariantCulture)));

					bqDocumentKey.Add(query1, Occur.MUST);
					bqDocumentKey.Add(query2, Occur.MUST);

					m_pIndexWriter.DeleteDocuments(bqDocumentKey);
				}
			}

			s_pLog.Debug("...done");
		}

		/// <summary>
		/// Das Document mit der objectId updaten.
		/// 
		/// Verfahren: Das alte Document mit der objectId löschen. Anschliessend das neue Document hzinuzufügen.
		/// </summary>
		public void UpdateItem(FulltextIndexItem pItem, String rawText, List<String> ltAuthorizations)
		{
			s_pLog.Debug("Index.Update(Object ID = " + pItem.ObjectId + " Version = " + pItem.FileVersion + ")...");

			// das Document loeschen
			DeleteItem(pItem.ObjectId, pItem.FileVersion);

			// das Document neu hinzufuegen
			AddItem(pItem, rawText, ltAuthorizations);

			s_pLog.Debug("...done");
		}

		public int Count()
		{
			int count = 0;

			// Count uses its own directory and reader, so only committed documents count. This
			// writer's pending changes are not included.
			using (FSDirectory d = FSDirectory.Open(m_indexPath))
			{
				// zuerst wird auf Existenz geprueft, da sonst eine Exception geworfen wird !!!
				if (IndexReader.IndexExists(d))
				{
					using (IndexReader pReader = IndexReader.Open(d, true))
					{
						// Statistik
						count = pReader.NumDocs();
					}
				}
			}

			return count;
		}

		public void Optimize()
		{
			// GetIndexWriter keeps the writer in the field, so after Optimize the writer and its
			// lock stay open until Dispose.
			GetIndexWriter().Optimize();
		}

		private IndexWriter GetIndexWriter()
		{
			if (m_pIndexWriter == null)
			{
				// prepare stop words to be taken into account
				Analyzer analyzer = LuceneUtils.CreateAnalyzer(FulltextServiceConfig.Settings.StopWords);

				// The index is created when asked or when none exists yet, so the first use on an
				// empty directory works. LIMITED indexes at most 10,000 terms per field; terms
				// beyond that in long texts are not searchable.
				m_pIndexWriter = new IndexWriter(m_indexDirectory,
					analyzer, m_createIndex || !IndexReader.IndexExists(m_indexDirectory),
					IndexWriter.MaxFieldLength.LIMITED);
			}

			return m_pIndexWriter;
		}

		public static void AddFieldValue(Document document, LuceneFieldDefinition field, string value)
		{
			// Null or empty values add no field. An empty rawText leaves the document without a
			// text field, so its content cannot be found.
			if (!string.IsNullOrEmpty(value))
			{
				document.Add(new Field(field.Name, value, field.Store, field.Index));
			}
		}

		private Document CreateDocument(FulltextIndexItem pItem, String rawText, List<String> ltAuthorizations)
		{
			String strDocumentKey = LuceneUtils.GetIndexDocumentKey(pItem.ObjectId, pItem.FileVersion);

			// Create a document.
			Document pDocument = new Document();

			AddFieldValue(pDocument, LuceneFieldDefinition.ObjectId, pItem.ObjectId);
			AddFieldValue(pDocument, LuceneFieldDefinition.FileVersion, pItem.FileVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));

			AddFieldValue(pDocument, LuceneFieldDefinition.ObjectName, pItem.ObjectName);
			AddFieldValue(pDocument, LuceneFieldDefinition.ObjectDescription, pItem.ObjectDescription);
			AddFieldValue(pDocument, LuceneFieldDefinition.TypeName, pItem.ObjectType);
			AddFieldValue(pDocument, LuceneFieldDefinition.TypeDisplayName, pItem.ObjectTypeDisplayName);

			AddFieldValue(pDocument, LuceneFieldDefinition.FileName, pItem.FileName);
			AddFieldValue(pDocument, LuceneFieldDefinition.FileSize, pItem.FileContentSize.ToString());

			// The change time is stored in serialized UTC form.
			AddFieldValue(pDocument, LuceneFieldDefinition.ChangedOn, DateTimeUtils.SerializeUtc(pItem.ObjectChangedOn));

			AddFieldValue(pDocument, LuceneFieldDefinition.TextContent, rawText);

			// Authorizations - one field per authorization string
			foreach (String pAuthorization in ltAuthorizations)
			{
				AddFieldValue(pDocument, LuceneFieldDefinition.Authorizations, pAuthorization);
			}

			return pDocument;
		}
	}
}
