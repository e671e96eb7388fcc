/*
 * Registers the repository provider as scoped, so each service scope gets its own provider built
 * for the given user name.
 */
using Microsoft.Extensions.DependencyInjection;

namespace RaltaDor.IceNet.NetCoreApp.DependencyInjection
{
	public static class RepositoryProviderExtensions
	{
		public static IServiceCollection AddIceNetApplicationRepositoryProvider(this
		IServiceCollection services, string
		userName = "Administrator")
		{
			services.AddScoped<IRepositoryProvider>
			(s => new ApplicationRepositoryProvider(userName));
			return services;
		}
	}
}
