using System.Data.Common;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
    /// <summary>
    /// Implementation class factory for business object 'BatchHub.Job'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.BatchHub.Job", Interface = typeof(IJob)),
     ObjectImpl(ObjTypeName = "IceNet.BatchHub.Job", Interface = typeof(IObjectEventDestroyImpl)),
     ObjectImpl(ObjTypeName = "IceNet.BatchHub.Job", Interface = typeof(IObjectEventMoveImpl))]
    public class CJobImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Method for creating object of type IJob
        /// </summary>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // The factory is declared for IJob and both event interfaces of IceNet.BatchHub.Job.
            // The CJobImpl it returns implements all three.
            return new CJobImpl(pRepository, pBaseImpl);
        }
    }

#if JOBIMPL_REPEAT // an older, emptier repeat of CJobImpl.cs (the one built)
    /// <summary>
    /// Implementation class for IJob
    /// </summary>
    public class CJobImpl : CJobImplBase, IJob, IJobBase
    {
        /// <summary>
        /// CJobImpl adds only the event hooks. Attributes and relationships come from CJobImplBase.
        /// </summary>
        public CJobImpl(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        /// <summary>
        /// Destroying a job runs no extra step here. Its attachment, dependency and log links are
        /// not cleared by this method.
        /// </summary>
        public override void BeforeDestroy()
        {
        }

        /// <summary>
        /// A move needs no follow-up here, and pPreviousFolder is not used.
        /// </summary>
        public override void AfterMove(IFolder pPreviousFolder)
        {
        }
    }
#endif
}
