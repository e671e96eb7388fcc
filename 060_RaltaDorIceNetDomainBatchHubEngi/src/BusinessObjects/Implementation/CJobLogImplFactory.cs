using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;

    /// <summary>
    ///Stores the log of Jobs executed by the Job Engine.
    ///</summary>
    [ObjectImplAttribute(ObjTypeName = "IceNet.BatchHub.JobLog",Interface = typeof(IJobLog))]
    public class CJobLogImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// schafft eine Instanz einer implementierung
        /// </summary>
        /// <param name="pBaseImpl">
        /// eine standard implementation
        /// damit lässt dann mit den vereinbarten schnittstellen dirket auf alle dorthin transformierten ergebnisobjekt-attribute zugreifen
        /// </param>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // Wraps the generic base implementation in CJobLogImpl.
            return new CJobLogImpl(pRepository, pBaseImpl);
        }
    }
}
