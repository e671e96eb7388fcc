namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// One hit of a full-text search: the indexed item and its preview snippets as XML.
    /// </summary>
    public class FulltextSearchResult
    {
        /// <summary>
        /// Datensatz der indiziert wurde. Enthält nur die Attribute die mit dem ersten Element im Pfad übereinstimmen.
        /// </summary>
        /// <value>Datensatz der indiziert wurde.</value>
        public FulltextIndexItem Item { get; set; }
        /// <summary>
        /// Vorschauausschnitte im XML Format auf das gefundene Objekt.
        /// </summary>
        /// <value>Vorschauausschnitte im XML Format auf das gefundene Objekt.</value>
        public string PreviewXml { get; set; }
    }
}
