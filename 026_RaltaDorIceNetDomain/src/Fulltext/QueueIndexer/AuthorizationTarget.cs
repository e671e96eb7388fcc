using System;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
    /// <summary>
    /// Alle möglichen Authorization-Taget-Werte
    /// </summary>
    public enum AuthorizationTarget 
    {
        /// <summary>
        /// Berechtigungen auf das Objekt
        /// </summary>
        Object = 0,

        /// <summary>
        /// Berechtigungen auf die Ablage
        /// </summary>
        Folder = 1,
    }

}
