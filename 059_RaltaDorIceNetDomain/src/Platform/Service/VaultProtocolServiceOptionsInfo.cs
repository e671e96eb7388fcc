/*
 * Carries two options for a vault protocol service call: a BatchHub flag and an optional
 * AppServerVault base URL. The Description attributes expose their meaning through
 * System.ComponentModel metadata.
 */
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    public class VaultProtocolServiceOptionsInfo
    {
        [Description("Determines whether the service method should be executed for a BatchHub vault.")]
        public bool IsBatchHubVault;
        [Description("The optional explicit Base URL used for generating presigned AppServerVault URLs. Only relevant for AppServerVault.")]
        public string AppServerVaultBaseUrl;
    }
}
