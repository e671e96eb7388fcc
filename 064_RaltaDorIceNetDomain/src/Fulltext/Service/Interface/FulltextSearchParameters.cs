using System.Web.Services;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// Suchoptionen für die Volltextsuche.
    /// </summary>
    public class FulltextSearchParameters
    {
        /// <summary>
        /// Suchausdruck (beliebige Wörter den zu durchsuchenden Daten).
        /// </summary>
        /// <value>Suchausdruck (beliebige Wörter den zu durchsuchenden Daten).</value>
        public string QueryString { get; set; }

        /// <summary>
        /// Sonderzeichen für Benutzer entschärfen.
        /// </summary>
        /// <value><b>true</b> wenn Sonderzeichen entschärft werden solle, sonst <b>false</b>.</value>
        public bool EscapeQueryString { get; set; }

        /// <summary>
        /// Ausgabe beginnt ab diesem Treffer.
        /// </summary>
        /// <value>Ausgabe beginnt ab diesem Treffer.</value>
        public int Offset { get; set; }

        /// <summary>
        /// Anzahl der Treffer, die eigentlich ausgegeben werden sollen.
        /// </summary>
        /// <value>Anzahl der Treffer, die eigentlich ausgegeben werden sollen.</value>
        public int MaxResults { get; set; }

        /// <summary>
        /// Gibt an, ob Vorschau angefordert wird.
        /// </summary>
        /// <value><b>true</b> wenn die Vorschau angefordert wird, sonst <b>false</b>.</value>
        public bool RequestPreview { get; set; }

        /// <summary>
        /// Gibt die Länge des angeforderten Vorschaubereiches an, es werden eventuell mehrere Bereiche angefordert.
        /// Nur wirksam wenn <see cref="RequestPreview"/> <b>true</b> ist.
        /// <remarks>Es wird dabei der nächste Satzanfang gesucht.</remarks>
        /// </summary>
        /// <value>Die Länge des angeforderten Vorschaubereiches.</value>
        public int FragmentLength { get; set; }

        /// <summary>
        /// Anzahl der angeforderten Vorschaubereiche.
        /// <remarks>Abhängig von dem unterstützten Index-System können diese Bereiche von einander getrennt werden.</remarks>
        /// </summary>
        /// <value>Anzahl der angeforderten Vorschaubereiche.</value>
        public int FragmentsCount { get; set; }

        /// <summary>
        /// (Unqualifizierte) Datentypnamen der Objekte, nach denen gesucht werden soll.
        /// </summary>
        /// <value>(Unqualifizierte) Datentypnamen der Objekte, nach denen gesucht werden soll.</value>
        public string[] ObjTypes { get; set; }

        /// <summary>
        /// Bezeichner der Rechteobjekte in denen der Benutzer gesucht werden soll.
        /// </summary>
        /// <value>Bezeichner der Rechteobjekte in denen der Benutzer gesucht werden soll.</value>
        public string[] Memberships { get; set; }
    }
}
