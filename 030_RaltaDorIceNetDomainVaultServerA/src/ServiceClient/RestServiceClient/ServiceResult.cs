/*
 * Outcome block carried as serviceResult by the Vault response classes. Its lowercase property
 * names differ from the PascalCase names of the other data classes.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public class ServiceResult
    {
        public bool success { get; set; }
        public ServiceErrorCategory errorCategory { get; set; }
        public string errorMessage { get; set; }
        public string developerDetails { get; set; }
        public int platformErrorCode { get; set; }
        public List<string> platformErrorValues { get; set; }
    }
}
