/*
 * Builds TService instances bound to a given repository and user name instead of to
 * application-wide state. The attached handler supplies an IdentityServiceAdapter holding both
 * values.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Sdk.Service
{
	public static class RepositoryServiceAdapter<TService> where TService : IceNetService, new()
	{
		public static TService Instance(IDatabaseRepository pRepository)
		{
			// The user name is read from UpdateContext at this call, so later changes to it do not
			// reach the service.
			return Instance(pRepository, pRepository.UpdateContext.UserName);
		}

		public static TService Instance(IDatabaseRepository pRepository, string userName)
		{
			TService service = ServiceFactory.CreateService<TService>();
			// Each service gets its own adapter, built when the service first asks for
			// infrastructure.
			service.RequestInfrastructureProvider += (source, e) => e.InfrastructureProvider = new IdentityServiceAdapter(pRepository, userName);

			return service;
		}

		/// <summary>
		/// Returns the stored repository and user name unchanged.
		/// </summary>
		internal class IdentityServiceAdapter : IInfrastructureProvider
		{
			internal IDatabaseRepository _pRepository;
			internal string _userName;

			internal IdentityServiceAdapter(IDatabaseRepository pRepository, string userName)
			{
				_pRepository = pRepository;
				_userName = userName;
			}

			public IDatabaseRepository Repository
			{
				get { return _pRepository; }
			}

			public string IceNetUserName
			{
				get { return _userName; }
			}
		}
	}
}
