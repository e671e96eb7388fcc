namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// One hop of the authorization path: a relation type followed in the given direction.
    /// </summary>
    public class FulltextAuthorizationStep
    {
        /// <summary>
        /// Relationstyp der Rechtesteuerung.
        /// </summary>
        /// <value>Relationstyp der Rechtesteuerung.</value>
        public string RelTypeName { get; set; }

        /// <summary>
        /// Richtung des Übergangs.
        /// </summary>
        /// <value>Richtung des Übergangs.</value>
        public RelDirection Direction { get; set; }
    }
}
