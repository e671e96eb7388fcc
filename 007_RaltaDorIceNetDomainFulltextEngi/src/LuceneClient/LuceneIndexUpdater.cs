/*
 * Adds documents to and removes them from a Lucene index in a directory on disk. The constructor
 * only opens the directory. One IndexWriter is created lazily on the first AddItem, DeleteItem or
 * Optimize call and is kept until Dispose, which disposes the writer and then the directory.
 * CreateDocument maps a FulltextIndexItem to a Lucene document, and AddFieldValue chooses each
 * field's Lucene type from the LuceneFieldDefinition flags. Count opens its own directory and
 * reader, so it sees only what has been committed to disk, not pending changes in the open writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient
{
    public class LuceneIndexUpdater : IDisposable
    {
        private string m_indexPath;
        /// <summary>
        /// When true, the first writer opens with OpenMode.CREATE, which replaces any index already
        /// at the path.
        /// </summary>
        private bool m_createIndex;
        private FSDirectory m_indexDirectory;
        
        private IndexWriter m_pIndexWriter;
        private bool m_disposed;

        /// <summary>
        /// Opens an existing index for appending, or creates one if none exists.
        /// </summary>
        public LuceneIndexUpdater(string indexPath) : this(indexPath,false) { }

        public LuceneIndexUpdater(string indexPath, bool  createIndex)
        {
            s_pLog.Debug("Creates Index (index path = " + indexPath + ")");
            
            m_indexPath = indexPath;
            m_createIndex = createIndex;
            m_indexDirectory = FSDirectory.Open(m_indexPath);
        }

        ~LuceneIndexUpdater()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The m_disposed flag makes repeated calls do nothing. The writer is disposed before the
        /// directory it writes into.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (m_pIndexWriter != null)
                {
                    m_pIndexWriter.Dispose();
                    m_pIndexWriter = null;
                }

                if (m_indexDirectory != null)
                {
                    m_indexDirectory.Dispose();
                    m_indexDirectory = null;
                }
                
                m_disposed = true;
            }
        }

        /// <summary>
        /// Adds a new document without removing any existing one with the same object ID and
        /// version, so adding the same item twice leaves two documents unless DeleteItem runs
        /// first.
        /// </summary>
        public void AddItem(FulltextIndexItem pItem, string rawText, List<string> ltAuthorizations)
        {
            s_pLog.Debug("Index.Add(Object ID = " + pItem.ObjectId + " Version = " + pItem.FileVersion + ")...");

            var pDocument = CreateDocument(pItem, rawText, ltAuthorizations);
            if (m_pIndexWriter == null)
                m_pIndexWriter = GetIndexWriter();

            m_pIndexWriter.AddDocument(pDocument);

            s_pLog.Debug("...done.");
        }

        /// <summary>
        /// A negative version deletes every document of the object. Otherwise only documents whose
        /// object ID and file version both match are deleted: DeleteItem("A", 3) removes version 3
        /// of "A" and leaves version 2 in place.
        /// </summary>
        public void DeleteItem(string objectId,long  version)
        {
            s_pLog.Debug("IndexUpdater.Delete (Object ID = " + objectId + " Version = " + version + ")...");
            if (m_pIndexWriter == null)
                m_pIndexWriter = GetIndexWriter();

            if (version < 0)
            {
                m_pIndexWriter.DeleteDocuments(new Term(LuceneFieldDefinition.ObjectId.Name, objectId));
            }
            else
            {
                var pBooleanQuery = new BooleanQuery();
                Query pIdQuery = new TermQuery(new Term(LuceneFieldDefinition.ObjectId.Name, objectId));
                // The version is formatted with the invariant culture so the term equals the
                // string CreateDocument stored.
                Query pVerQuery = new TermQuery(new Term(LuceneFieldDefinition.FileVersion.Name, version.ToString(CultureInfo.InvariantCulture)));
                pBooleanQuery.Add(pIdQuery, Occur.MUST);
                pBooleanQuery.Add(pVerQuery, Occur.MUST);
                m_pIndexWriter.DeleteDocuments(pBooleanQuery);
            }
            s_pLog.Debug("...done");
        }

        /// <summary>
        /// Returns 0 when no index exists yet at the path. It uses a separate directory instance
        /// from the writer's.
        /// </summary>
        public int Count()
        {
            var numDocs = 0;

            using (var fsDirectory = FSDirectory.Open(m_indexPath))
            {
                if (DirectoryReader.IndexExists(fsDirectory))
                {
                    using (var indexReader = DirectoryReader.Open(fsDirectory))
                    {
                        numDocs = indexReader.NumDocs;
                    }
                }
            }

            return numDocs;
        }

        /// <summary>
        /// Merges the index down to at most 10 segments. It neither commits nor closes the writer.
        /// </summary>
        public void Optimize()
        {
            IndexWriter writer = GetIndexWriter();
            writer.ForceMerge(10);
        }

        /// <summary>
        /// Uses the same analyzer factory and configured stop words as LuceneSearch, so indexed
        /// text and query text are tokenized the same way.
        /// </summary>
        private IndexWriter GetIndexWriter()
        {
            if (m_pIndexWriter == null)
            {
                var analyzer = LuceneUtils.CreateAnalyzer(XmlConfigBase<FulltextEngineConfig>.Settings.StopWords);
                var config = new IndexWriterConfig(LuceneVersion.LUCENE_48, analyzer);
                // The open mode applies only when the writer is first created, which happens at
                // most once per instance.
                config.OpenMode = m_createIndex ? OpenMode.CREATE : OpenMode.CREATE_OR_APPEND;
                m_pIndexWriter = new IndexWriter(m_indexDirectory, config);
            }

            return m_pIndexWriter;
        }

        /// <summary>
        /// Indexed and analyzed gives a tokenized TextField. Indexed only gives a StringField
        /// holding one untokenized term. Anything else becomes a StoredField, which is stored
        /// whatever field.Store says; every non-indexed definition has Store.YES anyway.
        /// </summary>
        public static void AddFieldValue(Document document, LuceneFieldDefinition field, string value)
        {
            if (field.Index && field.Analyze)
            {
                document.Add(new TextField(field.Name, value, field.Store));
            }
            else if (field.Index)
            {
                document.Add(new StringField(field.Name, value, field.Store));
            }
            else
            {
                document.Add(new StoredField(field.Name, value));
            }
        }

        /// <summary>
        /// Numbers are written as invariant-culture strings and the change date through
        /// DateTimeUtils.SerializeUtc, which LuceneSearch reverses when it reads a hit. With an
        /// empty authorization list the document gets no authorizations field, so it never matches
        /// a membership filter in LuceneSearch.
        /// </summary>
        private static Document CreateDocument(FulltextIndexItem pItem, string rawText, List<string> ltAuthorizations)
        {
            var pDocument = new Document();
            AddFieldValue(pDocument, LuceneFieldDefinition.ObjectId, pItem.ObjectId);
            AddFieldValue(pDocument, LuceneFieldDefinition.FileVersion, pItem.FileVersion.ToString(CultureInfo.InvariantCulture));
            AddFieldValue(pDocument, LuceneFieldDefinition.ObjectName, pItem.ObjectName);
            AddFieldValue(pDocument, LuceneFieldDefinition.ObjectDescription, pItem.ObjectDescription);
            AddFieldValue(pDocument, LuceneFieldDefinition.TypeName, pItem.ObjectType);
            AddFieldValue(pDocument, LuceneFieldDefinition.TypeDisplayName, pItem.ObjectTypeDisplayName);
            // A null file name is stored as an empty string.
            AddFieldValue(pDocument, LuceneFieldDefinition.FileName, pItem.FileName ?? "");
            AddFieldValue(pDocument, LuceneFieldDefinition.FileSize, pItem.FileContentSize.ToString(CultureInfo.InvariantCulture));
            AddFieldValue(pDocument, LuceneFieldDefinition.ChangedOn, DateTimeUtils.SerializeUtc(pItem.ObjectChangedOn));
            AddFieldValue(pDocument, LuceneFieldDefinition.TextContent, rawText);

            foreach (var authorization in ltAuthorizations)
            {
                AddFieldValue(pDocument, LuceneFieldDefinition.Authorizations, authorization);
            }
            
            return pDocument;
        }

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");
    }
}
