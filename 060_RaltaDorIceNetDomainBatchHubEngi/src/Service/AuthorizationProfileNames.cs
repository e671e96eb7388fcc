namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    /// <summary>
    /// Names of the system authorization profiles the BatchHub service checks.
    /// </summary>
    internal static class AuthorizationProfileNames
    {
        /// <summary>
        /// The profile that covers the whole system, as the other checks of the service name it.
        /// </summary>
        public const string All = "System.All";
    }
}
