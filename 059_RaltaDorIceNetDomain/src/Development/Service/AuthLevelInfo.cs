namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// IceNet access right level info
    /// </summary>
    public struct AuthLevelInfo
    {
        /// <summary>
        /// The name of the access right level
        /// </summary>
        public string Name;
        /// <summary>
        /// The integer representation of the access right level
        /// </summary>
        public int Authorization;
    }
}
