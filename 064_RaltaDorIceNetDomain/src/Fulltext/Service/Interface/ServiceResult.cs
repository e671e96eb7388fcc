namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    [System.Diagnostics.DebuggerDisplay("Success:[{Success}], ErrorCategory:[{ErrorCategory}], ErrorMessage:[{ErrorMessage}]")]
    public class ServiceResult
    {
        /// <summary>
        /// Gibt an, ob die Ausführung erfolgreich war.
        /// </summary>
        /// <value><b>true</b> wenn die Ausführung erfolgreich war, sonst <b>false</b>.</value>
        public bool Success { get; set; }

        /// <summary>
        /// Die Fehlerkategory des Ergebnisses bzw. None wenn es keinen Fehler gab.
        /// </summary>
        /// <value>Die Fehlerkategory der Klasse bzw. None wenn keinen Fehler gab.</value>
        public ServiceErrorCategory ErrorCategory { get; set; }

        /// <summary>
        /// Typischerweise unverständliche Fehlermeldung, die nur für Fehlersuche verwendet werden soll.
        /// </summary>
        /// <value>Typischerweise unverständliche Fehlermeldung, die nur für Fehlersuche verwendet werden soll.</value>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Detaillierte Informationen innerhalb einer verschachtelten Struktur für den Entwickler.
        /// </summary>
        /// <value>Detaillierte Informationen innerhalb einer verschachtelten Struktur für den Entwickler.</value>
        public string DeveloperDetails { get; set; }

        /// <summary>
        /// Gibt an, ob es sich um einen Fehler de Platform handelt.
        /// </summary>
        /// <value><b>true</b>, wenn das Ergebnis einen Fehler der Platform repräsentiert, sonst <b>false</b>.</value>
        public bool IsPlatformException {
            get {
                // Codes 0 to 7999 count as platform errors; for example 7999 gives true, while
                // 8000 or the default -1 gives false.
                return (this.PlatformErrorCode >= 0
                    && this.PlatformErrorCode < 8000);
            }
        }

        /// <summary>
        /// Fehlercode der PlatformException.
        /// </summary>
        /// <value>Fehlercode der PlatformException.</value>
        public int PlatformErrorCode { get; set; }

        /// <summary>
        /// Fehler-Parameter der PlatformException.
        /// </summary>
        /// <value>Fehler-Parameter der PlatformException.</value>
        public string[] PlatformErrorValues { get; set; }

        public ServiceResult() {
            // A new result counts as successful, so error paths must set Success to false
            // themselves.
            Success = true;
            // -1 keeps IsPlatformException false until a code is set; the int default of 0 would
            // make every result look like a platform error.
            PlatformErrorCode = -1;
        }
    }
}
