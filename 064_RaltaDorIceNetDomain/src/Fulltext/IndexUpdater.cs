/*
 * Maintains a Lucene full-text index kept in an "index" subfolder of the base path. It turns a
 * FulltextIndexItem and its extracted text into a Lucene document, adds it, deletes documents by
 * key or by object id, and reads back storage ids. At most one of a cached IndexWriter or a cached
 * IndexReader is open at a time: writing closes the reader, and reading or deleting closes the
 * writer, since a writer and a deleting reader cannot both hold Lucene's write lock. Deletions
 * made through the reader are written when that reader closes, on the next write or on Dispose.
 * Add, update and delete are tied together by a key made of object id, "_" and file version.
 */
using System;
using System.IO;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.FullText;
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Sdk.Implementation;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis;


namespace RaltaDor.IceNet.Domain.FullText
{
    /// <summary>
    /// Класс обеспечивает управление индексом полнотекстового поиска
    /// </summary>
    public class IndexUpdater : IDisposable
    {

        /// <summary>
        /// Folder that holds the index; the Lucene files themselves live in its "index" subfolder.
        /// </summary>
        private string m_basePath;

        /// <summary>
        /// Opened lazily by GetIndexWriter and kept open across AddItem calls; it is set back to
        /// null whenever it is closed, so null means no writer is open.
        /// </summary>
        private IndexWriter m_pIndexWriter;

        //кэширование для поиска
        private IndexReader m_pIndexReader;

        static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.dm.ft" );

        /// <summary>
        /// Pairs a Lucene field name with how it is stored and indexed; the static instances form
        /// the schema used by CreateDocument. Key and ObjectId are Keyword fields, so the
        /// exact-term lookups in DeleteFile, DeleteObject and GetStorageId match the whole stored
        /// value.
        /// </summary>
        public class FieldDefinition
        {
            public static FieldDefinition Key = new FieldDefinition( FieldType.Keyword, "key" );
            public static FieldDefinition StorageId = new FieldDefinition( FieldType.Text, "storageid" );
            public static FieldDefinition ObjectType = new FieldDefinition( FieldType.Text, "type" );
            public static FieldDefinition ObjectTypeVisableName = new FieldDefinition( FieldType.Text, "typevis" );
            public static FieldDefinition ObjectId = new FieldDefinition( FieldType.Keyword, "objectid" );
            public static FieldDefinition ObjectName = new FieldDefinition( FieldType.Text, "objectname" );
            public static FieldDefinition ObjectDescription = new FieldDefinition( FieldType.Text, "object_description" );
            public static FieldDefinition DocVersion = new FieldDefinition( FieldType.Text, "file_version" );
            public static FieldDefinition DocSize = new FieldDefinition( FieldType.Text, "file_size" );
            public static FieldDefinition DocChangedOn = new FieldDefinition( FieldType.Text, "file_changed" );
            public static FieldDefinition DocName = new FieldDefinition( FieldType.Text, "title" );
            /// <summary>
            /// The extracted text is searchable but not stored, so it cannot be read back from a
            /// found document.
            /// </summary>
            public static FieldDefinition DocContent = new FieldDefinition( FieldType.UnStored, "text" );
            public static FieldDefinition DocContentUuid = new FieldDefinition( FieldType.Text, "contetn_uuid" );
            public static FieldDefinition DocDescription = new FieldDefinition( FieldType.Text, "file_description" );
            public static FieldDefinition AuthorizedUser = new FieldDefinition( FieldType.Text, "authorized_user" );

            private const string c_DOCNAME = "title";
            private const string c_CONTENT = "text";
            private const string c_FILEVERSION = "file_version";
            private const string c_KEY = "key";
            private const string c_STORAGE_ID = "storageid";
            private const string c_OBJECTTYPE = "type";
            private const string c_OBJECTTYPEVIS = "typevis";
            private const string c_OBJECTID = "objectid";
            private const string c_OBJECTNAME = "objectname";
            private const string c_OBJECT_DESCRIPTION = "object_description";
            private const string c_FILESIZE = "file_size";
            private const string c_FILECHANGEDON = "file_changed";
            private const string c_CONTENT_UUID = "contetn_uuid";
            private const string c_FILE_DESCRIPTION = "file_description";
            private const string c_AUTHORIZED_USER = "authorized_user";

            private string m_name;
            public string Name
            {
                get
                {
                    return this.m_name;
                }
            }

            private FieldType m_type;
            public FieldType Type
            {
                get
                {
                    return this.m_type;
                }
            }

            public FieldDefinition( FieldType type, string name )
            {
                this.m_name = name;
                this.m_type = type;
            }


        }
        /// <summary>
        /// Mapped in CreateDocument: Keyword is stored and indexed as one untokenized term, Text is
        /// stored and tokenized, UnStored is tokenized but not stored, and UnIndexed is stored but
        /// not searchable.
        /// </summary>
        public enum FieldType
        {
            Keyword,
            Text,
            UnIndexed,
            UnStored
        }

        /// <summary>
        /// One value to write into a document under a field definition; the same definition may
        /// appear several times, as authorized users do.
        /// </summary>
        class FieldValue
        {
            private FieldDefinition m_pFieldDef;

            public FieldDefinition FieldDef
            {
                get
                {
                    return this.m_pFieldDef;
                }
            }

            private string m_fieldvalue;

            public string Value
            {
                get
                {
                    return this.m_fieldvalue;
                }
            }


            public FieldValue( FieldDefinition pFieldDef, string fieldvalue )
            {
                this.m_pFieldDef = pFieldDef;

                // Null and empty both become an empty string, so every field added in
                // CreateDocument gets a non-null value.
                if( string.IsNullOrEmpty( fieldvalue ) )
                {
                    this.m_fieldvalue = "";
                    return;
                }

                this.m_fieldvalue = fieldvalue;
            }


        }

        #region Construct
        /// <summary>
        /// Создает экземпляр индекса
        /// </summary>
        /// <param name="basePath">Полный путь к хранилищу индекса</param>
        public IndexUpdater( String basePath )
        {
            // Only remembers the path; no index files are opened or created until the first add,
            // delete, lookup, count or optimize.
            s_pLog.Debug( "Creates Index (base path = " + basePath + ")" );
            m_basePath = basePath;
        }
        ~IndexUpdater()
        {
            Dispose( false );
        }
        #endregion//Construct


        #region Dispose
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
        private bool m_disposed = false;

        /// <summary>
        /// Closes whichever of writer or reader is open: closing the reader writes pending
        /// deletions and closing the writer commits added documents. The flag makes a second call
        /// do nothing, and the finalizer path runs the same closing steps.
        /// </summary>
        private void Dispose( bool disposing )
        {

            if( !m_disposed )
            {
                if( m_pIndexWriter != null )
                    CloseIndexWriter();

                if( m_pIndexReader != null )
                    CloseIndexReader();

                m_disposed = true;
            }
        }
        #endregion//Dispose

        /// <summary>
        /// Treats the index as present only when a file named segments exists under the index
        /// subfolder; this decides whether GetIndexWriter creates a new index and whether lookups
        /// and deletes return early.
        /// </summary>
        private bool Exists
        {
            get
            {
                return File.Exists( Path.Combine( Path.Combine( this.m_basePath, "index" ), "segments" ) );
            }
        }

        /// <summary>
        /// Добавляет параметры индексации в объект индекса
        /// </summary>
        /// <param name="pItem">Параметры индексации</param>
        /// <param name="rawText">Сырой текст</param>
        public void AddItem( FulltextIndexItem pItem, string rawText )
        {
            s_pLog.Debug( "Index.Add(ObjectId = " + pItem.ObjectId + " FileName = " + pItem.FileName + ")..." );

            // The document is built before any writer is opened; opening the writer also closes a
            // cached reader, which writes deletions made earlier, for example by UpdateItem.
            Document doc = CreateDocument( pItem, rawText );

            if( m_pIndexWriter == null )
                m_pIndexWriter = GetIndexWriter();

            m_pIndexWriter.AddDocument( doc );

            s_pLog.Debug( "...done." );

        }//AddItem()

        /// <summary>
        /// Удаляет из индекса все записи для указанного объекта
        /// </summary>
        /// <param name="objectId">Код объекта, записи о котором требуется удалить</param>
        public string[] DeleteObject( string objectId )
        {
            s_pLog.Debug( "Index.Delete(ObjectId = " + objectId + ")..." );

            // ObjectId is an untokenized Keyword field, so this removes every version of every
            // file indexed under that object id and returns their storage ids.
            String[] ret = DeleteDocument( new Term( FieldDefinition.ObjectId.Name, objectId ) );

            s_pLog.Debug( "...done" );

            return ret;
        }

        /// <summary>
        /// Удаляет из индекса конкретный файл (ObjectId) и версию для указанного объекта
        /// </summary>
        /// <param name="objectId">Код объекта (папки), часть записей о котором требуется удалить</param>
        /// <param name="versionId">Код версии файла документа</param>
        public string[] DeleteFile( string objectId, int versionId )
        {
            s_pLog.Debug( "Index.Delete(ObjectId = " + objectId + " VersionId = " + versionId + ")..." );

            // Built the same way as GetKey, so objectId "42" with versionId 3 gives "42_3" and
            // matches only the document added for that version.
            string key = objectId + "_" + versionId;
            String[] ret = DeleteDocument( new Term( FieldDefinition.Key.Name, key ) );

            s_pLog.Debug( "...done" );

            return ret;
        }

        /// <summary>
        /// Обновляет параметры индексации в объекте индекса, удаляя старое значение
        /// </summary>
        /// <param name="pItem">Параметры индексации</param>
        /// <param name="rawText">Сырой текст</param>
        public string[] UpdateItem( FulltextIndexItem pItem, string rawText )
        {
            s_pLog.Debug( "Index.Update(ObjectId = " + pItem.ObjectId + " FileName = " + pItem.FileName + ")..." );


            // The old document is deleted through the reader first; AddItem then opens the writer,
            // which closes the reader and writes that deletion before the new document goes in, so
            // only the new document carries the key. The result is null when the index did not
            // exist yet.
            string key = GetKey( pItem );
            string[] storageids = DeleteDocument( new Term( FieldDefinition.Key.Name, key ) );

            AddItem( pItem, rawText );

            s_pLog.Debug( "...done" );

            return storageids;

        }//UpdateItem

        /// <summary>
        /// Возвращает количество записей в индексе
        /// </summary>
        /// <returns>Количество записей в индексе</returns>
        public int Count()
        {
            // Returns 0 before any index exists. A separate short-lived reader is used, so
            // documents still buffered in an open writer may not be counted.
            if( !this.Exists )
                return 0;

            IndexReader pIndexReader = IndexReader.Open( Path.Combine( m_basePath, "index" ) );
            try
            {
                return pIndexReader.NumDocs();
            }
            finally
            {
                pIndexReader.Close();
            }

        }//Count()

        /// <summary>
        /// Goes through GetIndexWriter, so a cached reader is closed first, and the writer stays
        /// open and cached until a later read, delete or Dispose closes it.
        /// </summary>
        public void Optimize()
        {
            IndexWriter pIndexWriter = GetIndexWriter();

            pIndexWriter.Optimize();
        }

        /// <summary>
        /// Возвращяет ID объекта в файловом хранилище
        /// </summary>
        /// <param name="pItem">Параметры индексации</param>
        public string GetStorageId( FulltextIndexItem pItem )
        {
            string key = GetKey( pItem );

            if( !this.Exists )
            {
                s_pLog.Debug( "Index does not exist!" );
                return null;
            }


            // The writer is closed first so that documents added through it are committed and
            // visible to the reader opened next.
            if( m_pIndexWriter != null )
                CloseIndexWriter();

            if( m_pIndexReader == null )
                m_pIndexReader = IndexReader.Open( Path.Combine( m_basePath, "index" ) );

            // Only the first document with this key is read; null comes back when the key is not
            // found.
            TermPositions oPos = m_pIndexReader.TermPositions(
                new Term( FieldDefinition.Key.Name, key ) );

            if( !oPos.Next() )
                return null;

            Document doc = m_pIndexReader.Document( oPos.Doc() );

            // Every document built by CreateDocument has a stored storageid field, possibly empty.
            return doc.GetField( FieldDefinition.StorageId.Name ).StringValue();

        }


        #region Implement
        /// <summary>
        /// Returns the cached writer or opens a new one, and always closes a cached reader first.
        /// </summary>
        private IndexWriter GetIndexWriter()
        {

            if( m_pIndexReader != null )
                this.CloseIndexReader();

            if( m_pIndexWriter == null )
            {
                Analyzer analyzer;

                // Disabled stop words give SimpleAnalyzer, enabled with no words gives
                // StandardAnalyzer with its built-in stop list, and enabled with words gives
                // StopAnalyzer using exactly those words.
                if( !FulltextServiceConfig.Settings.StopWordsFilter.IsEnabled )
                {
                    analyzer = new SimpleAnalyzer();
                }
                else
                {
                    if( FulltextServiceConfig.Settings.StopWordsFilter.Words == null
                        || FulltextServiceConfig.Settings.StopWordsFilter.Words.Length == 0 )
                    {
                        analyzer = new StandardAnalyzer();
                    }
                    else
                    {
                        analyzer = new StopAnalyzer( FulltextServiceConfig.Settings.StopWordsFilter.Words );
                    }
                }

                // The third argument makes Lucene create a new index when no segments file was
                // found and open the existing one otherwise.
                m_pIndexWriter = new IndexWriter( Path.Combine( m_basePath, "index" ), analyzer, !this.Exists );
            }

            return m_pIndexWriter;

        }//GetIndexWriter()

        /// <summary>
        /// ObjectId "42" with FileVersion 3 gives key "42_3"; DeleteFile builds the same string
        /// from its own arguments.
        /// </summary>
        private static string GetKey( FulltextIndexItem pItem )
        {
            return pItem.ObjectId + "_" + pItem.FileVersion;
        }

        /// <summary>
        /// Создает структуру полей документа в индексе
        /// должно всегда содержать имя файла документа, для корректной отработки механизма удаления
        /// </summary>
        private Document CreateDocument( FulltextIndexItem pItem, string rawText )
        {
            string key = GetKey( pItem );

            Document doc = new Document();

            // One FieldValue per item property is collected first and then turned into Lucene
            // fields by type in the loop below.
            List<FieldValue> fvs = new List<FieldValue>();

            fvs.Add( new FieldValue( FieldDefinition.Key, key ) );
            fvs.Add( new FieldValue( FieldDefinition.StorageId, pItem.StorageId ) );
            fvs.Add( new FieldValue( FieldDefinition.DocContent, rawText ) );
            fvs.Add( new FieldValue( FieldDefinition.DocContentUuid, pItem.FileContentUuid ) );
            fvs.Add( new FieldValue( FieldDefinition.DocDescription, pItem.FileDescription ) );
            fvs.Add( new FieldValue( FieldDefinition.DocVersion, pItem.FileVersion.ToString() ) );
            fvs.Add( new FieldValue( FieldDefinition.DocSize, pItem.FileContentSize.ToString() ) );
            fvs.Add( new FieldValue( FieldDefinition.DocChangedOn, DateTimeUtils.SerializeUtc( pItem.ObjectChangedOn.ToLocalTime() ) ) );
            fvs.Add( new FieldValue( FieldDefinition.DocName, pItem.FileName ) );
            fvs.Add( new FieldValue( FieldDefinition.ObjectId, pItem.ObjectId ) );
            fvs.Add( new FieldValue( FieldDefinition.ObjectName, pItem.ObjectName ) );
            fvs.Add( new FieldValue( FieldDefinition.ObjectType, pItem.ObjectType ) );
            fvs.Add( new FieldValue( FieldDefinition.ObjectDescription, pItem.ObjectDescription ) );
            fvs.Add( new FieldValue( FieldDefinition.ObjectTypeVisableName, pItem.ObjectTypeDisplayName ) );

            // Each authorized user becomes a separate authorized_user field under the same name,
            // so a search on that field matches any one of them.
            foreach( string foUser in pItem.AuthorizedUsers )
            {
                fvs.Add( new FieldValue( FieldDefinition.AuthorizedUser, foUser ) );
            }


            foreach( FieldValue fv in fvs )
            {
                string val = fv.Value;

                switch( fv.FieldDef.Type )
                {
                    case FieldType.Keyword:
                        doc.Add( new Field( fv.FieldDef.Name, val, Field.Store.YES, Field.Index.UN_TOKENIZED ) );
                        break;

                    case FieldType.Text:
                        doc.Add( new Field( fv.FieldDef.Name, val, Field.Store.YES, Field.Index.TOKENIZED ) );
                        break;

                    case FieldType.UnStored:
                        doc.Add( new Field( fv.FieldDef.Name, val, Field.Store.NO, Field.Index.TOKENIZED ) );
                        break;

                    case FieldType.UnIndexed:
                        doc.Add( new Field( fv.FieldDef.Name, val, Field.Store.YES, Field.Index.NO ) );
                        break;

                    default:
                        break;
                }
            }//foreach

            return doc;

        }//CreateDocument

        /// <summary>
        /// Nulling the field lets later calls reopen lazily and tell an open writer from a closed
        /// one.
        /// </summary>
        private void CloseIndexWriter()
        {
            m_pIndexWriter.Close();
            m_pIndexWriter = null;
        }

        private void CloseIndexReader()
        {
            m_pIndexReader.Close();
            m_pIndexReader = null;
        }

        /// <summary>
        /// Метод уаляет из индекса документ согласно указанному term, также метод возвращает коллекцию тех идентификаторов в файловом хранилище,
        /// которые были найдены (для указанного term)
        /// </summary>
        /// <param name="term">Условие поиска удаляемых документов</param>
        /// <returns>Список найденных объектов в файловом хранилище (по указанному term)</returns>
        private string[] DeleteDocument( Term term )
        {
            // Returns null, not an empty array, when no index exists; when the index exists but
            // nothing matches, the result is an empty array.
            if( !this.Exists )
            {
                s_pLog.Debug( "Index does not exist!" );
                return null;
            }

            // Closing the writer commits its added documents, so they can be found and deleted by
            // the reader opened next.
            if( m_pIndexWriter != null )
                CloseIndexWriter();

            if( m_pIndexReader == null )
                m_pIndexReader = IndexReader.Open( Path.Combine( m_basePath, "index" ) );

            List<string> storageids = new List<string>();

            // Storage ids are read before the delete, because deleted documents can no longer be
            // loaded through this reader.
            TermDocs oPos = m_pIndexReader.TermDocs( term );

            while( oPos.Next() )
            {
                Document doc = m_pIndexReader.Document( oPos.Doc() );

                storageids.Add( doc.GetField( FieldDefinition.StorageId.Name ).StringValue() );
            }//while

            // Marks every document holding the term as deleted; the change is written only when
            // this cached reader is closed, on the next write or on Dispose.
            m_pIndexReader.DeleteDocuments( term );

            return storageids.ToArray();
        }

        #endregion//Implement
    }



}
