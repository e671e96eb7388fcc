/*
 * Exposes a repository and a way to drop the current one.
 */
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.NetCoreApp.DependencyInjection
{
	public interface IRepositoryProvider
	{
		IDatabaseRepository Repository { get; }

		void DiscardCurrentRepository();
	}
}
