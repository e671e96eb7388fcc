using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;

public class AnnotationImpl : ObjectBase, IAnnotation, IObject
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
            // Returns the stored object's Annotations cast to IAnnotationTarget; the cast throws
            // if the types do not match.
            return (IAnnotationTarget)((StoredObject)Impl).Annotations;
        }
    }

    public IPackage Package
    {
        get
        { 
          // Package comes from the stored object's LegacyAnnotations.
          return ((StoredObject) Impl).LegacyAnnotations;
        }
    }

    #endregion
}
