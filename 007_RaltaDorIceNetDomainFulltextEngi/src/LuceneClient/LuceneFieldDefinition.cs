/*
 * Fixed set of Lucene field descriptors, each giving a field name, whether its value is stored,
 * whether it is indexed, and whether it is analyzed. LuceneIndexUpdater.AddFieldValue picks the
 * Lucene field type from these flags when building documents, and LuceneSearch filters on the
 * indexed fields and reads the stored ones back by name. Only TextContent is analyzed, and it is
 * also the only field that is not stored.
 */
using System;
using Lucene.Net.Documents;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient
{
    public class LuceneFieldDefinition
    {
        /// <summary>
        /// Private constructor, so the static instances below are the only definitions.
        /// </summary>
        private LuceneFieldDefinition(string name, Field.Store store, bool index, bool analyze)
        {
            Name = name;
            Store = store;
            Index = index;
            Analyze = analyze;
        }

        public string Name { get; private set; }
        public Field.Store Store { get; private set; }
        public bool Index { get; private set; }
        public bool Analyze { get; private set; }

        /// <summary>
        /// Object ID and file version are indexed as single unanalyzed terms, so the exact-term
        /// deletes in LuceneIndexUpdater.DeleteItem match the whole value.
        /// </summary>
        public static readonly LuceneFieldDefinition ObjectId = new LuceneFieldDefinition("object_id", Field.Store.YES, true, false);
        public static readonly LuceneFieldDefinition FileVersion = new LuceneFieldDefinition("file_version", Field.Store.YES, true, false);
        public static readonly LuceneFieldDefinition ObjectName = new LuceneFieldDefinition("object_name", Field.Store.YES, false, false);
        public static readonly LuceneFieldDefinition ObjectDescription = new LuceneFieldDefinition("object_description", Field.Store.YES, false, false);
        public static readonly LuceneFieldDefinition TypeName = new LuceneFieldDefinition("type_name", Field.Store.YES, true, false);
        public static readonly LuceneFieldDefinition TypeDisplayName = new LuceneFieldDefinition("type_dispname", Field.Store.YES, false, false);
        public static readonly LuceneFieldDefinition FileName = new LuceneFieldDefinition("file_name", Field.Store.YES, false, false);
        public static readonly LuceneFieldDefinition FileSize = new LuceneFieldDefinition("file_size", Field.Store.YES, false, false);
        public static readonly LuceneFieldDefinition ChangedOn = new LuceneFieldDefinition("changed_on", Field.Store.YES, false, false);
        /// <summary>
        /// A document may hold several values of this field, one per authorization, and search
        /// filters on each exact value.
        /// </summary>
        public static readonly LuceneFieldDefinition Authorizations = new LuceneFieldDefinition("authorizations", Field.Store.YES, true, false);
        /// <summary>
        /// Not stored, so a search preview has to reload the raw text from storage instead of
        /// reading it from the hit.
        /// </summary>
        public static readonly LuceneFieldDefinition TextContent = new LuceneFieldDefinition("text", Field.Store.NO, true, true);
    }
}
