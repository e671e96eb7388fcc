namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// Zusatzfeld welches indiziert werden soll.
    /// </summary>
    public class FulltextIndexField
    {
        /// <summary>
        /// Art des Feldes
        /// </summary>
        /// <value>Art des Feldes</value>
        public FulltextIndexFieldType FieldType { get; set; }

        /// <summary>
        /// Vollständiger Bezeichner des AttributeDeclarationTypes der Definition des Attributs.
        /// </summary>
        /// <value>Vollständiger Bezeichner des AttributeDeclarationTypes der Definition des Attributs.</value>
        public string AttrDefDeclTypeName { get; set; }

        /// <summary>
        /// Bezeichner (Name) der Definition des Attributs.
        /// </summary>
        /// <value>Bezeichner (Name) der Definition des Attributs.</value>
        public string AttrDefName { get; set; }

        /// <summary>
        /// Wert des Attributs.
        /// </summary>
        /// <value>Wert des Attributs.</value>
        public string Value { get; set; }
    }
}
