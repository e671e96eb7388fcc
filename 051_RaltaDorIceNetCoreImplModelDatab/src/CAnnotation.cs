/*
 * Exposes an annotation's target and package by wrapping a base object implementation in a
 * decorator and resolving both values on each property read. Both lookups branch on the runtime
 * class of the repository. For aqdjre the ids come from the repository's model cache entry for
 * this annotation's Id. For aqdjrx they come from the base object cast to DbObject. Any other
 * repository class raises runtime error 1001. Resolved ids become live objects through the
 * repository's Get...ById methods, so nothing is cached on the decorator.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// CAnnotation : 'Core::Annotation' interface implementation

public class CAnnotation : Base.ObjectDecorator, IAnnotation
{
  /// <summary>
  /// Only forwards both arguments to the decorator base; instances are built by the factory below.
  /// </summary>
  public CAnnotation(IRepository pRepository, IObjectImpl pBaseImpl)
      : base(pRepository, pBaseImpl)
  {}

  // CAnnotation : 'Core::Annotation' interface implementation

  public IAnnotationTarget AnnotationTarget
  {
    get {      
      // Recomputed on every read rather than stored on the decorator.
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
    // Stays null until one of the branches below assigns it.
    IAnnotationTarget target = null;

    if (this.Repository is aqdjre) {
      // The Full repository keeps target and package in its model cache keyed by this
      // object\'s id, not in the object itself.
      object annState = ((aqdjre)(this.Repository)).m_pModelCache.AnnotationsById[this.Id].Target;

      // The cache entry's Target is matched by its class, and its Id is resolved through the
      // repository lookup for that kind; e.g. a CModelCache.ObjType entry with Id "T1" yields
      // GetObjTypeById("T1"). Only these six kinds are accepted.
      if (annState is CModelCache.Package) {
        target = this.Repository.GetPackageById(((CModelCache.Package)annState).Id);
      
      } else if (annState is CModelCache.AttrType) {
        target = this.Repository.GetAttrTypeById(((CModelCache.AttrType)annState).Id);
      
      } else if (annState is CModelCache.ObjType) {
        target = this.Repository.GetObjTypeById(((CModelCache.ObjType)annState).Id);
      
      } else if (annState is CModelCache.RelType) {
        target = this.Repository.GetRelTypeById(((CModelCache.RelType)annState).Id);
      
      } else if (annState is CModelCache.ObjAttrDef) {
        target = this.Repository.GetObjAttrDefById(((CModelCache.ObjAttrDef)annState).Id);
      
      } else if (annState is CModelCache.RelAttrDef) {
        target = this.Repository.GetRelAttrDefById(((CModelCache.RelAttrDef)annState).Id);
      
      } else {
        ExceptionHelper.ThrowRuntimeError1001(null, string.Format("CAnnotationImpl.GetAnnotationTarget error: Invalid target type."));
      }

    } else if (this.Repository is aqdjrx) {
      // The DatabaseOnly repository keeps target and package on the base object, which must be
      // a DbObject.
      IObject pObject = this.Cast<IObject>();
      if (!(pObject is DbObject)) {
        ExceptionHelper.ThrowRuntimeError1001(null, "CAnnotationImpl.GetAnnotationTarget error: base object is not of class DbObject.");
      }
      // Here the DbObject already holds the resolved target, so no repository lookup is needed.
      target = ((DbObject)pObject).Target;

    } else {
      // Repositories of neither mode are rejected.
      ExceptionHelper.ThrowRuntimeError1001(null, "CAnnotationImpl.GetAnnotationTarget error: repository class mismatch.");
    }
    return target;
  }

  // CAnnotation.GetPackage
  
  private IPackage GetPackage()
  {
    IPackage pkg = null;

    if (this.Repository is aqdjre) {
      // Only the package id is read from the cache; the package object itself comes from
      // GetPackageById.
      string pkgId = ((aqdjre)(this.Repository)).m_pModelCache.AnnotationsById[this.Id].Package.Id;
      pkg = this.Repository.GetPackageById(pkgId);

    } else if (this.Repository is aqdjrx) {
      IObject pObject = this.Cast<IObject>();
      if (!(pObject is DbObject)) {
        ExceptionHelper.ThrowRuntimeError1001(null, "CAnnotationImpl.GetPackage error: base object is not of class DbObject.");
      }
      // The base object stores the package as an id string, which is resolved through the
      // repository as in the aqdjre branch.
      string pkgId = ((DbObject)pObject).packId;
      pkg = this.Repository.GetPackageById(pkgId);

    } else {
      ExceptionHelper.ThrowRuntimeError1001(null, "CAnnotationImpl.GetPackage error: repository class mismatch.");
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
    // The ObjectImpl attribute binds this factory to the "Core.Annotation" object type; each call
    // returns a new decorator over the given base implementation.
    return new CAnnotation(pRepository, pBaseImpl);
  }
}
}
