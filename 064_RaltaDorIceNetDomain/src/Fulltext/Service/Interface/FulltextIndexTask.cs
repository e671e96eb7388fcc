using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// Index-Auftrag.
    /// </summary>
    public class FulltextIndexTask
    {
        /// <summary>
        /// Index-Aktion.
        /// </summary>
        /// <value>Index-Aktion.</value>
        public FulltextIndexTaskType TaskType { get; set; }

        /// <summary>
        /// Whas ist zu durchsuchen.
        /// </summary>
        /// <value>Whas ist zu durchsuchen.</value>
        public FulltextIndexItemType ItemType { get; set; }

        /// <summary>
        /// Id des zu indizierenden Objektes.
        /// </summary>
        /// <value>Id des zu indizierenden Objektes.</value>
        public string ObjectId { get; set; }

        /// <summary>
        /// Version des zu indizierenden Dateiinhaltes des Objektes.
        /// <remarks>0 = neueste Version.</remarks>
        /// </summary>
        /// <value>0 = neueste Version.</value>
        public long FileVersion { get; set; }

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
        /// Optionaler Text der indiziert werden soll.
        /// </summary>
        /// <value>Optionaler Text der indiziert werden soll. Kann Null sein.</value>
        public string AdditionalText { get; set; }

        /// <summary>
        /// Optionale Zusatzfelder des Objektes. Kann Null sein.
        /// </summary>
        /// <value>Optionale Zusatzfelder des Objektes. Kann Null sein.</value>
        public List<FulltextIndexField> AdditionalFields { get; set; }
    }
}
