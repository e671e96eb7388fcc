using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public partial class BatchHubService : IceNetService, IBatchHubService
    {
        /// <summary>
        /// Checks the read authorization (level 10) of the specified profile (system item), as the
        /// Studio service does with its own one-argument check. Missing authorization throws.
        /// </summary>
        private void CheckAuthorization(string profileName)
        {
            CheckAuthorization(profileName, AuthorizationLevel.Read);
        }
    }
}
