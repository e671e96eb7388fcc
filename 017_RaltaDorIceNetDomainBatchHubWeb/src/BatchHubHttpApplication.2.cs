/*
 * Web application subclass whose only member overrides repository creation without changing its
 * behaviour.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.BatchHub.Web
{
	public class BatchHubHttpApplication: IceNetHttpApplication
	{
		public override RaltaDor.IceNet.Core.Database.IDatabaseRepository CreateRepository(string userName)
		{
			// Passes the user name unchanged to the base class, so the returned repository depends
			// entirely on the base implementation.
			return base.CreateRepository(userName);
		}
	}
}
