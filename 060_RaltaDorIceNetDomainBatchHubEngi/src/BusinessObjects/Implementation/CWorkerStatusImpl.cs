/*
 * Concrete worker-status object that only forwards construction to CWorkerStatusImplBase, which
 * supplies the LastActive attribute and the reverse link to the owning worker config.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;

using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
	public class CWorkerStatusImpl : CWorkerStatusImplBase, IWorkerStatus
	{
		/// <summary>
		/// Passes the repository and wrapped object straight to the base without extra setup.
		/// </summary>
		public CWorkerStatusImpl(IRepository pRepository, IObjectImpl pObject)
			: base(pRepository, pObject)
		{
			
		}
	}
}
