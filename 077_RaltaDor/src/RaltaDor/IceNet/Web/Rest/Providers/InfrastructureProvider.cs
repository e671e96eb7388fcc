using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Database;


namespace RaltaDor.IceNet.Web.Rest.Providers
{
	/// <summary>
	/// Provider for the IceNet infrastructure system.
	/// This is used by the SDK to access services from within IceNet.
	/// </summary>
	internal class InfrastructureProvider : IInfrastructureProvider
	{
		#region ***** Private Fields *****
		/// <summary>
		/// Controller of the current request; both properties read through it, so each value
		/// follows the request that created this provider.
		/// </summary>
		IceNetApiController apiCtrl;
		#endregion


		#region ***** Construction Code *****
		/// <summary>
		/// Construction.
		/// </summary>
		public InfrastructureProvider(IceNetApiController apiCtrl)
		{
			this.apiCtrl = apiCtrl;
		}
		#endregion


		#region ***** #require RaltaDor.IceNet.Sdk.Service.IInfrastructureProvider *****
		/// <summary>
		/// Get the name of the current user.
		/// </summary>
		public string IceNetUserName
		{
			get
			{
				// Read on each access rather than copied at construction.
				return apiCtrl.IceNetUserName;
			}
		}


		/// <summary>
		/// Get the repository.
		/// </summary>
		public IDatabaseRepository Repository
		{
			get
			{
				// Read on each access from the controller, not cached here.
				return apiCtrl.Repository;
			}
		}
		#endregion
	}
}
