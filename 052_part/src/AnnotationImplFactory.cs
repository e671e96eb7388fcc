/*
 * Its attribute registers it for the object type name Core.Annotation with the IAnnotation
 * interface. Each CreateObject call wraps the given base implementation in a new AnnotationImpl.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[ObjectImplAttribute (ObjTypeName = "Core.Annotation", Interface = typeof(IAnnotation))]
public class AnnotationImplFactory : IObjectImplFactory
{
    #region IObjectImplFactory Members

    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
        return new AnnotationImpl(pRepository, pBaseImpl);
    }

    #endregion
}
