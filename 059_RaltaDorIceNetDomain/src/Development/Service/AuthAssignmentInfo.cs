namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Authorization assignment of a party
    /// </summary>
    public struct AuthAssignmentInfo
    {
        /// <summary>
        /// The ID of the authorized party
        /// </summary>
        public string PartyId;
        /// <summary>
        /// The name of the authorized party
        /// </summary>
        public string PartyName;
        /// <summary>
        /// The type of the authorized party
        /// </summary>
        public PartyType PartyType;
        /// <summary>
        /// The access right level
        /// </summary>
        public int Authorization;
    }
}
