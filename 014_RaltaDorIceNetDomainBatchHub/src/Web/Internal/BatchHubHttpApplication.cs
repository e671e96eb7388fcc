/*
 * Subclasses the shared HTTP application, overriding repository creation only to hand the user
 * name unchanged to the base implementation.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Internal
{
    public class BatchHubHttpApplication : IceNetHttpApplication
    {
        public override IDatabaseRepository CreateRepository(string userName)
        {
            return (base.CreateRepository(userName));
        }
    }
}
