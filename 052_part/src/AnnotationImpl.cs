/*
 * Exposes a repository object as an IAnnotation by decorating its base implementation. Both
 * properties read from the inner object cast to StoredObject, so the decorated object must be a
 * StoredObject or the cast throws.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

public class AnnotationImpl : ObjectDecorator, IAnnotation, IObject
{
    public AnnotationImpl(IRepository pRepository, IObjectImpl pBaseImpl)
        :base(pRepository, pBaseImpl)
    {
    }

    #region IAnnotation Members

    public IAnnotationTarget AnnotationTarget
    {
        get
        {
            return (IAnnotationTarget)((StoredObject)innerObject).Annotations;
        }
    }

    public IPackage Package
    {
        get
        { 
          return ((StoredObject) innerObject).LegacyAnnotations;
        }
    }

    #endregion
}
