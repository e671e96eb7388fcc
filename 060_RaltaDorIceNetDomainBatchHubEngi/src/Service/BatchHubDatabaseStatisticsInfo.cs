using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    /// <summary>
    /// Database statistics counters.
    /// </summary>
    [Description("Database statistics counters.")]
    public struct BatchHubDatabaseStatisticsInfo
    {
        /// <summary>
        /// Number of folders.
        /// </summary>
        [Description("Number of folders.")]
        public int FolderCount;

        /// <summary>
        /// Number of object instances.
        /// </summary>
        [Description("Number of object instances.")]
        public int ObjectCount;

        /// <summary>
        /// Number of relationships.
        /// </summary>
        [Description("Number of relationships.")]
        public int RelationshipCount;

        /// <summary>
        /// Number of database-managed attribute values (bulk and table attributes are not considered).
        /// </summary>
        [Description("Number of database-managed attribute values (bulk and table attributes are not considered).")]
        public int AttrValueCount;
    }
}
