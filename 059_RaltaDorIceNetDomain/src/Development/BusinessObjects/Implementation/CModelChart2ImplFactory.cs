using RaltaDor.IceNet.Core.Sdk;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;


using IceNet = RaltaDor.IceNet.Core;
using IceNetModel = RaltaDor.IceNet.Core.Model;
using IceNetImpl = RaltaDor.IceNet.Core.Model.Implementation;



//BegFuncExtends2Uses
// EndFuncExtends2Uses

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    /// <summary>
    /// This defines the object implementation factory for the concept 'Documentation.ModelChart2' to create a corresponding object.
    /// <para>
    /// Please do not change this class.
    /// </para>
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.ModelChart", Interface = typeof(IChart2))]
    public class CModelChart2ImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Creates a new instance of the class <see cref="CModelChart2Impl" />.
        /// </summary>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // The stored type name "IceNet.Development.ModelChart" maps to CModelChart2Impl,
            // exposed through IChart2, so the names differ on purpose and must not be aligned by
            // renaming. Each call builds a new object around the passed base implementation.
            return new CModelChart2Impl(pRepository, pBaseImpl);
        }
    }
}
