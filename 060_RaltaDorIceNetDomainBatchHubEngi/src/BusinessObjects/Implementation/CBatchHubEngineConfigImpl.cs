using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
	/// <summary>
	/// CBatchHubEngineConfigImpl class.
	/// Users can modify this class to apply business logic.
	/// </summary>
	public class CBatchHubEngineConfigImpl : CBatchHubEngineConfigImplBase, IBatchHubEngineConfig
	{
		/// <summary>
		/// Business object for the engine settings; it adds no logic of its own and takes
		/// everything, including the DefaultVault attribute, from the generated base.
		/// </summary>
		public CBatchHubEngineConfigImpl(IRepository pRepository, IObjectImpl pObject) 
				: base(pRepository, pObject) {	}	
	}
}
