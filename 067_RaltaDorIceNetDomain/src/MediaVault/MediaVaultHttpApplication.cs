/*
 * Adds nothing to HttpApplication; it only gives the application its own named class.
 */
using System.Web;

namespace RaltaDor.IceNet.Domain.MediaVault
{
    public class MediaVaultHttpApplication : HttpApplication
    {
        public MediaVaultHttpApplication()
        {
        }
    }
}
