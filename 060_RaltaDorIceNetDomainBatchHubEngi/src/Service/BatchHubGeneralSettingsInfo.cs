/*
 * Carries the default vault name as the single, ServiceRequired general-settings field.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public class BatchHubGeneralSettingsInfo
    {
        [ServiceRequired]
        public string DefaultVaultName;
    }
}
