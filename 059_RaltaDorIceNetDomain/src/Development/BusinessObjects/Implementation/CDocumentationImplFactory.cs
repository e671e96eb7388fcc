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
    /// This defines the object implementation factory for the concept 'Domain.Documentation' to create a corresponding object.
    /// <para>
    /// Please do not change this class.
    /// </para>
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.Documentation", Interface = typeof(IDocumentation))]
    public class CDocumentationImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Creates a new instance of the class <see cref="CDocumentationImpl" />.
        /// </summary>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // Each call returns a new CDocumentationImpl wrapped around the given base
            // implementation and repository, so the result is never shared or cached here. The
            // ObjectImpl attribute ties this factory to the stored type name
            // "IceNet.Development.Documentation", which must stay in step with that name for
            // loading to pick this factory.
            return new CDocumentationImpl(pRepository, pBaseImpl);
        }
    }
}
