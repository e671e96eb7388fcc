/*
 * Hands out a TService whose repository and user name come from the static IceNetApplication. Each
 * read of Instance gets a new service from ServiceFactory and attaches a handler that supplies an
 * ApplicationServiceAdapter.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Sdk.Service
{
	public static class IceNetApplicationServiceAdapter<TService> where TService : IceNetService, new()
	{
		public static TService Instance
		{
			get
			{
                TService service = ServiceFactory.CreateService<TService>();
				// The handler runs only when the service first needs its infrastructure provider.
				// The adapter reads IceNetApplication on every property access.
				service.RequestInfrastructureProvider += (object source, RequestInfrastructureProviderEventArgs e) => e.InfrastructureProvider = new ApplicationServiceAdapter();
				return service;
			}
		}

		internal class ApplicationServiceAdapter : IInfrastructureProvider
		{
			public IDatabaseRepository Repository
			{
				get { return IceNetApplication.Repository; }
			}

			public string IceNetUserName
			{
				get { return IceNetApplication.IceNetUserName; }
			}
		}
	}
}
