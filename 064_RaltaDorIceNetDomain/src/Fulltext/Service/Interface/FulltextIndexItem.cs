using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// Indiziertes Objekt.
    /// </summary>
    public class FulltextIndexItem
    {
        /// <summary>
        /// Id des Objektes.
        /// </summary>
        /// <value>Id des Objektes.</value>
        public string ObjectId { get; set; }
        /// <summary>
        /// Name des Objektes.
        /// </summary>
        /// <value>Name des Objektes.</value>
        public string ObjectName { get; set; }
        /// <summary>
        /// Beschreibung des Objektes.
        /// </summary>
        /// <value>Beschreibung des Objektes.</value>
        public string ObjectDescription { get; set; }
        /// <summary>
        /// Typ des Objektes.
        /// </summary>
        /// <value>Typ des Objektes.</value>
        public string ObjectType { get; set; }
        /// <summary>
        /// Anzeigename des Typs des Objektes.
        /// </summary>
        /// <value>Anzeigename des Typs des Objektes.</value>
        public string ObjectTypeDisplayName { get; set; }
        /// <summary>
        /// Zeitpunkt der letzten Änderung des Objektes.
        /// </summary>
        /// <value>Zeitpunkt der letzten Änderung des Objektes.</value>
        public DateTime ObjectChangedOn { get; set; }
        /// <summary>
        /// Version des Inhaltes des Objektes.
        /// </summary>
        /// <value>Version des Inhaltes des Objektes.</value>
        public long FileVersion { get; set; }
        /// <summary>
        /// Dateiname des Inhaltes des Objektes.
        /// </summary>
        /// <value>Dateiname des Inhaltes des Objektes.</value>
        public string FileName { get; set; }
        /// <summary>
        /// Dateigröße des Inhaltes des Objektes.
        /// </summary>
        /// <value>Dateigröße des Inhaltes des Objektes.</value>
        public long FileContentSize { get; set; }
        /// <summary>
        /// Interne Id des Inhaltes des Objektes.
        /// </summary>
        /// <value>Interne Id des Inhaltes des Objektes.</value>
        public string FileContentUuid { get; set; }
        /// <summary>
        /// Wo beginnt die Rechtesteuerung.
        /// </summary>
        /// <value>Wo beginnt die Rechtesteuerung.</value>
        public FulltextAuthorizationTarget AuthorizationTarget { get; set; }
        /// <summary>
        /// Rechtesteuerungspfad.
        /// </summary>
        /// <value>Rechtesteuerungspfad.</value>
        public List<FulltextAuthorizationStep> AuthorizationPath { get; set; }
        /// <summary>
        /// Rechteprofile.
        /// </summary>
        /// <value>Rechteprofile.</value>
        public List<string> AuthorizationProfiles { get; set; }
        /// <summary>
        /// Zusatzfelder des Objektes.
        /// </summary>
        /// <value>Zusatzfelder des Objektes.</value>
        public List<FulltextIndexField> AdditionalFields { get; set; }
    }
}
