namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// Ergebniszeile von AllMastersWithNameSet
    /// </summary>
    public class AllMastersWithNameSetQueryResult
    {
        /// <summary>
        /// Id
        /// </summary>
        public string MasterId;
        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string MasterName;
        /// <summary>
        /// Objektart
        /// </summary>
        public string MasterType;
    }
}
