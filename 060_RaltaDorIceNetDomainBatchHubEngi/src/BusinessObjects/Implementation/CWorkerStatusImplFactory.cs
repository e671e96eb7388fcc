/*
 * Builds a new CWorkerStatusImpl from the repository and base implementation on each call; only
 * the IWorkerStatus interface is mapped, with no destroy or update event hooks.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;





namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation{
	[ObjectImpl(ObjTypeName="IceNet.BatchHub.WorkerStatus", Interface=typeof(IWorkerStatus))]
	public class CWorkerStatusImplFactory: IObjectImplFactory{
		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
			return new CWorkerStatusImpl(pRepository, pBaseImpl);
		}
	}
}
