using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// CAnnotation : 'Core::Annotation' interface implementation

public class CAnnotation : CBaseObjectImpl, IAnnotation
{
  public CAnnotation(IRepository pRepository, IObjectImpl pBaseImpl)
      : base(pRepository, pBaseImpl)
  {}

  // CAnnotation : 'Core::Annotation' interface implementation

  public IAnnotationTarget AnnotationTarget
  {
    get {      
      return this.GetAnnotationTarget();
    }
  }

  public Core.Model.IPackage Package
  {
    get {
      return this.GetPackage();
    } 
  }

  // CAnnotation : Internal operations

  // CAnnotation.GetAnnotationTarget

  private IAnnotationTarget GetAnnotationTarget()
  {
    IAnnotationTarget target = null;

    if (this.Repository is IDbRepository) {
      // The database repository keeps target and package in its internal annotation state keyed by
      // this object's id, not in the object itself.
      object annState = ((IDbRepository)(this.Repository)).InternalObjState.Annotations[this.Id].TargetState;

      // The order of checks matters only if a state object implements more than one target
      // interface; the first match wins.
      if (annState is IAnnotationPkgTarget) {
        target = this.Repository.GetPackageById(((IAnnotationPkgTarget)annState).PackageId);
      
      } else if (annState is IAnnotationAttrTypeTarget) {
        target = this.Repository.GetAttrTypeById(((IAnnotationAttrTypeTarget)annState).AttrTypeId);
      
      } else if (annState is IAnnotationObjTypeTarget) {
        target = this.Repository.GetObjTypeById(((IAnnotationObjTypeTarget)annState).ObjTypeId);
      
      } else if (annState is IAnnotationRelTypeTarget) {
        target = this.Repository.GetRelTypeById(((IAnnotationRelTypeTarget)annState).RelTypeId);
      
      } else if (annState is IAnnotationObjAttrDefTarget) {
        target = this.Repository.GetObjAttrDefById(((IAnnotationObjAttrDefTarget)annState).ObjAttrDefId);
      
      } else if (annState is IAnnotationRelAttrDefTarget) {
        target = this.Repository.GetRelAttrDefById(((IAnnotationRelAttrDefTarget)annState).RelAttrDefId);
      
      } else {
        // Any unknown target state throws rather than returning null.
        CCore.Throw(null, string.Format("CAnnotationImpl.GetAnnotationTarget error: Invalid target type."));
      }

    } else if (this.Repository is IMemRepository) {
      // The memory repository keeps target and package on the base object, which must implement
      // IAnnObject.
      IObject pObject = this.Cast<IObject>();
      if (!(pObject is IAnnObject)) {
        CCore.Throw(null, "CAnnotationImpl.GetAnnotationTarget error: base object is not of class CAnnObjectImpl.");
      }
      target = ((IAnnObject)pObject).Target;

    } else {
      // Repositories that are neither database nor memory kinds are rejected.
      CCore.Throw(null, "CAnnotationImpl.GetAnnotationTarget error: repository class mismatch.");
    }
    return target;
  }

  // CAnnotation.GetPackage
  
  private IPackage GetPackage()
  {
    IPackage pkg = null;

    if (this.Repository is IDbRepository) {
      string pkgId = ((IDbRepository)(this.Repository)).InternalObjState.Annotations[this.Id].PackageState.PackageId;
      // The package is looked up by id on every access; nothing is cached here.
      pkg = this.Repository.GetPackageById(pkgId);

    } else if (this.Repository is IMemRepository) {
      IObject pObject = this.Cast<IObject>();
      if (!(pObject is IAnnObject)) {
        CCore.Throw(null, "CAnnotationImpl.GetPackage error: base object is not of class CAnnObjectImpl.");
      }
      string pkgId = ((IAnnObject)pObject).PackageId;
      pkg = this.Repository.GetPackageById(pkgId);

    } else {
      CCore.Throw(null, "CAnnotationImpl.GetPackage error: repository class mismatch.");
    }
    return pkg;
  }
}

// CAnnotationImplFactory

[ObjectImpl(ObjTypeName = "Core.Annotation", Interface = typeof(Core.Model.IAnnotation))]
public class CAnnotationImplFactory : IObjectImplFactory
{
  // CAnnotationImplFactory : Public operations

  // CAnnotationImplFactory.CreateObject

  public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
  {
    // Registered through the attribute above for the "Core.Annotation" object type.
    return new CAnnotation(pRepository, pBaseImpl);
  }
}
}
