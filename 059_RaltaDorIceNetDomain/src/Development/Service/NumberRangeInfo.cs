namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development number range info.
    /// </summary>
    public struct NumberRangeInfo
    {
        /// <summary>
        /// Number range ID
        /// </summary>
        public string Id;
        /// <summary>
        /// Name
        /// </summary>
        public string Name;
        /// <summary>
        /// Display Name
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// Description
        /// </summary>
        public string Description;
        /// <summary>
        /// Min. value of the number range
        /// </summary>
        public long MinValue;
        /// <summary>
        /// Max. value of the number range
        /// </summary>
        public long MaxValue;
    }
}
