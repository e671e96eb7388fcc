/*
 * Supplies worker configuration objects, building a new CWorkerConfigImpl from the given
 * repository and base implementation on each call.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;




namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation{
	/// <summary>
	/// One object type name is tied to three interfaces, so this factory also serves the destroy
	/// and update event hooks.
	/// </summary>
	[ObjectImpl(ObjTypeName = "IceNet.BatchHub.WorkerConfig", Interface = typeof(IWorkerConfig))]
	[ObjectImpl(ObjTypeName = "IceNet.BatchHub.WorkerConfig", Interface = typeof(IObjectEventDestroyImpl))]
	[ObjectImpl(ObjTypeName = "IceNet.BatchHub.WorkerConfig", Interface = typeof(IObjectEventUpdateImpl))]
	public class CWorkerConfigImplFactory: IObjectImplFactory{
		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
			return new CWorkerConfigImpl(pRepository, pBaseImpl);
		}
	}
}
