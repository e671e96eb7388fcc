/*
 * Creates a TService that reuses the calling service's infrastructure and authorization providers,
 * so the new service acts with the caller's repository and user name.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Sdk.Service
{
	public class ServiceAdapter<TService> where TService : IceNetService, new()
	{
        internal IceNetService _callingContext;
		internal ServiceAdapter(IceNetService pCallingContext)
		{
			_callingContext = pCallingContext;
		}

		internal TService _Instance
		{
			get
			{
                TService service = ServiceFactory.CreateService<TService>();
				// The handlers read the caller's providers only when the new service first needs
				// them, which may raise the caller's own events at that point.
				service.RequestInfrastructureProvider +=
					(object source, RequestInfrastructureProviderEventArgs e) =>
					e.InfrastructureProvider = _callingContext.InfrastructureProvider;
				service.RequestAuthorizationProvider +=
					(object source, RequestAuthorizationProviderEventArgs e) =>
					e.AuthorizationProvider = _callingContext.AuthorizationProvider;
				return service;
			}
		}

		public static TService Instance(IceNetService pCallingContext)
		{
			// A new adapter is built per call and stays reachable through the handlers' closures.
			return (new ServiceAdapter<TService>(pCallingContext))._Instance;
		}

	}
}
