/*
 * Holds one package of an in-process model repository: its identity fields, the attribute, object
 * and relationship types it owns, its annotation and child objects, and its links to other
 * packages. Property setters check the new value and pass through the repository's mutability
 * check before storing it. Dependency links are kept in two mirrored lists, which AddDependency
 * and RemoveDependency update as a pair. Destroy first checks that no other package depends on
 * this one or references its types, then destroys instances and types in dependency order, and
 * finally unregisters the package from the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[System.Diagnostics.DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
public class Package : MarshalByRefObject, IPackage, IAnnotationTarget, IChildContainer {
  public string PackageId;
  public string PackageName;
  public string PackageDisplayName;
  public string PackageDescription;
  public string PackageVersion;
  /// <summary>
  /// Packages this one depends on; Dependents holds the reverse edges, so each link appears once in
  /// each of the two packages' lists.
  /// </summary>
  public List<Package> Dependencies = new List<Package>();
  public List<Package> Dependents = new List<Package>();
  /// <summary>
  /// Used for the mutability and membership checks and for the repository-wide lookups in Name,
  /// Destroy and GetAnnotations.
  /// </summary>
  public CInProcRepository Repository;
  public List<AttrType> AttrTypes = new List<AttrType>();
  public List<ObjectType> ObjTypes = new List<ObjectType>();
  public List<RelationshipType> RelTypes = new List<RelationshipType>();
  public List<StoredObject> AnnotationObjects = new List<StoredObject>();
  /// <summary>
  /// The GetAnnotations overloads read this list, while GetAnnotationObjects reads
  /// AnnotationObjects instead.
  /// </summary>
  private readonly List<StoredObject> children = new List<StoredObject>();

  public Package(CInProcRepository pRepository,
    string id, string name, string displayName, string descr,
    string version) {
    PackageId = id;
    PackageName = name;
    PackageDisplayName = displayName;
    PackageDescription = descr;
    PackageVersion = version;
    Repository = pRepository;
  }

  public List<StoredObject> Children { get { return children; } }

  #region IPackage Members

  public string Id { get { return PackageId; } }

  public string Name {
    get { return PackageName; }
    set {
      ArgumentGuard.RequireValidString("Name", value, true);
      ArgumentGuard.RequireMaxLength("Name", value, DefaultValues.MaxNameLength);
      // The mutability check runs before the early return, so assigning an unchanged name still
      // goes through it.
      Repository.EnsurePackageMutable(this);
      if (PackageName == value) return;
      ArgumentGuard.RequireInteger("Name", value);
      ArgumentGuard.RequireValidIdentifier("Name", value);
      // The scan over all packages runs only when the name actually changes, so the package never
      // collides with its own current name.
      foreach (Package package in Repository.PackagesById.Values) {
        if (package.Name == value) ModelErrors.DuplicatePackageName(null, value);
      }
      PackageName = value;
    }
  }

  public string DisplayName {
    get { return PackageDisplayName; }
    set {
      ArgumentGuard.RequireValidString("DisplayName", value, true);
      ArgumentGuard.RequireMaxLength("DisplayName", value, DefaultValues.MaxDisplayNameLength);
      Repository.EnsurePackageMutable(this);
      ArgumentGuard.RequireInteger("DisplayName", value);
      PackageDisplayName = value;
    }
  }

  public string Description {
    get { return PackageDescription; }
    set {
      ArgumentGuard.RequireValidString("Description", value, false);
      ArgumentGuard.RequireMaxLength("Description", value, DefaultValues.MaxDescriptionLength);
      Repository.EnsurePackageMutable(this);
      ArgumentGuard.RequireInteger("Description", value);
      PackageDescription = value;
    }
  }

  public string Version {
    get { return PackageVersion; }
    set {
      ArgumentGuard.RequireValidString("Version", value, false);
      ArgumentGuard.RequireMaxLength("Version", value, 64);
      Repository.EnsurePackageMutable(this);
      ArgumentGuard.RequireInteger("Version", value);
      PackageVersion = value;
    }
  }

  public bool IsValid { get { return true; } }  // vorlaeufig noch keine Validierung

  public void Refresh() {  // vorlaeufig noch keine Validierung
  }

  /// <summary>
  /// Each value goes through its property setter in this order; if a later setter throws, the
  /// fields already assigned keep their new values.
  /// </summary>
  public void Update(string name, string displayName, string descr,
    string version) {
    Name = name;
    DisplayName = displayName;
    Description = descr;
    Version = version;
  }

  public void Destroy() {
    // Check 00
    Repository.EnsurePackageMutable(this);
    // Any dependent package blocks destruction, and only the first one is named in the error.
    IPackage[] dependents = GetDependentPackages();
    if (dependents.Length > 0)
      ModelErrors.PackageHasDependents(null, Name, dependents[0].Name);

    // Check 01
    foreach (IAttrType attrType in GetAttrTypes()) {
      IAttrDef[] attrDefs;
      IRelAttrDef[] relAttrDefs;
      // Returns the attribute definitions on object types and on relationship types that use this
      // attribute type; any owner in another package blocks destruction.
      attrType.GetWhereUsedList(out attrDefs, out relAttrDefs);

      foreach (IAttrDef attrDef in attrDefs) {
        if (attrDef.ObjType.Package != this)
          ModelErrors.PackageReferencedByOther(null, attrDef.ObjType.Package.Name, Name,
            "ObjType " + attrDef.ObjType.Name + " -> AttrType " + attrType.Name);
      }
      foreach (IRelAttrDef relAttrDef in relAttrDefs) {
        if (relAttrDef.RelType.Package != this)
          ModelErrors.PackageReferencedByOther(null, relAttrDef.RelType.Package.Name, Name,
            "RelType " + relAttrDef.RelType.Name + " -> AttrType " + attrType.Name);
      }
    }

    // Check 02
    foreach (IObjType objType in GetObjTypes()) {
      // A subtype in another package blocks destruction, so after this check every subtype reached
      // in the teardown loop below belongs to this package.
      foreach (IObjType subtype in objType.GetSubtypes()) {
        if (subtype.Package != this)
          ModelErrors.PackageReferencedByOther(null, subtype.Package.Name, Name,
            "ObjType " + subtype.Name + " -> ObjType " + objType.Name);
      }

      // Relationship types attached to the object type are checked in both directions, and any
      // owned by another package blocks destruction.
      foreach (RelDirection d in new RelDirection[] { RelDirection.Reverse, RelDirection.Forward }) {
        foreach (IRelType relType in objType.GetRelTypes(d, false)) {
          if (relType.Package != this)
            ModelErrors.PackageReferencedByOther(null, relType.Package.Name, Name,
              "RelType " + relType.Name + " -> ObjType " + objType.Name);
        }
      }
    }

    // The loop runs over a copy, so it stays valid even if destroying an annotation removes it
    // from AnnotationObjects.
    new List<StoredObject>(AnnotationObjects).ForEach( annotation => annotation.Destroy() );
    // Instances go before types: first the relationships whose type belongs to this package, then
    // the objects, each selection materialised with ToList before anything is destroyed.
    Repository.RelationshipsById.Values.ToList<Relationship>().Where( relationship => relationship.RelType.Package.Id == PackageId ).ToList().ForEach( relationship => relationship.Destroy() );
    Repository.ObjectsById.Values.Where( storedObject => storedObject.ObjType.Package.Id == PackageId ).ToList().ForEach( storedObject => storedObject.Destroy() );
    // Destroy RelTypes
    foreach (IRelType relType in GetRelTypes())
      relType.Destroy();
    // Destroy ObjTypes
    IObjType[] objTypes = GetObjTypes();
    // Types are removed leaf first: starting from the first object type, the loop follows the
    // first subtype down until it reaches a type with no subtypes, destroys it and re-reads the
    // list. For A with subtype B, which has subtype C, C is destroyed first, then B, then A.
    while (objTypes.Length > 0) {
      IObjType leaf = objTypes[0];
      IObjType[] subtypes = leaf.GetSubtypes();
      while (subtypes.Length > 0) {
        leaf = subtypes[0];
        subtypes = leaf.GetSubtypes();
      }

      leaf.Destroy();
      objTypes = GetObjTypes();
    }
    // Destroy AttrTypes
    foreach (IAttrType attrType in GetAttrTypes())
      attrType.Destroy();
    // Destroy Dependencies
    foreach (IPackage dependency in GetDependencies())
      RemoveDependency(dependency);

    // The package with id "Repository" is emptied but stays registered.
    if (Id != "Repository") Repository.PackagesById.Remove(PackageId);
  }

  public void AddDependency(IPackage pToPackage) {
    ArgumentGuard.RequireNotNull("pToPackage", pToPackage);
    Repository.EnsurePackageBelongs(pToPackage);
    Repository.EnsurePackageMutable(this);
    Package package = (Package)pToPackage;
    // Rejects a link to itself and a link to any package that already depends on this one,
    // directly or transitively. For example, if B depends on A, then A.AddDependency(B) fails
    // because B.IsDependentOn(A, true) is true.
    if (this == pToPackage || pToPackage.IsDependentOn(this, true)) // dieser Fall wird verboten, wg. Ladekonflikt beim Klienten
      ModelErrors.CyclicPackageDependency(null, PackageName, pToPackage.Name);
    // A link that already exists is rejected rather than added twice.
    if (Dependencies.Contains(package)) ModelErrors.DependencyAlreadyExists(null, PackageName, pToPackage.Name);
    Dependencies.Add(package);
    package.Dependents.Add(this);
  }

  public void RemoveDependency(IPackage pToPackage) {
    ArgumentGuard.RequireNotNull("pToPackage", pToPackage);
    Repository.EnsurePackageBelongs(pToPackage);
    Repository.EnsurePackageMutable(this);
    // The repository verifies the removal before either list changes.
    Repository.Dependencies.VerifyDependencyRemoval(this, pToPackage);
    Package package = (Package)pToPackage;
    if (!Dependencies.Contains(package)) ModelErrors.DependencyNotFound(null, PackageName, pToPackage.Name);
    Dependencies.Remove(package);
    package.Dependents.Remove(this);
  }

  public IPackage[] GetDependencies() {
    return CollectionExtensions.CastToArray<Package, IPackage>(Dependencies);
  }

  /// <summary>
  /// Checks the direct links first and, if recursive is set, searches depth first through each
  /// dependency. The search ends because AddDependency refuses to create cycles.
  /// </summary>
  public bool IsDependentOn(IPackage pPackage, bool recursive) {
    ArgumentGuard.RequireNotNull("pPackage", pPackage);
    Repository.EnsurePackageBelongs(pPackage);
    Package package = (Package)pPackage;
    bool result = Dependencies.Contains(package);
    if (!result && recursive) {
      foreach (Package dependency in Dependencies) {
        if (dependency.IsDependentOn(pPackage, true)) {
          result = true;
          break;
        }
      }
    }

    return result;
  }

  public IPackage[] GetDependentPackages() {
    return CollectionExtensions.CastToArray<Package, IPackage>(Dependents);
  }

  public IAttrType[] GetAttrTypes() {
    return CollectionExtensions.CastToArray<AttrType, IAttrType>(AttrTypes);
  }

  public IObjType[] GetObjTypes() {
    return CollectionExtensions.CastToArray<ObjectType, IObjType>(ObjTypes);
  }

  public IRelType[] GetRelTypes() {
    return CollectionExtensions.CastToArray<RelationshipType, IRelType>(RelTypes);
  }

  public IObject[] GetAnnotationObjects() {
    IObject[] result = AnnotationObjects.ToArray();
    return result;
  }

  /// <summary>
  /// A null objType returns every child; otherwise only the children for which IsOf(objType) is
  /// true.
  /// </summary>
  private IObject[] GetAnnotationsOfType(IObjType objType) {
    IEnumerable<IObject> result = Children;
    if (objType != null)
      result = Children.Where( child => child.IsOf( objType ) );
    return result.ToArray();
  }

  private T[] GetAnnotationsOfType<T>(IObjType objType) where T : class, IObject {
    return GetAnnotationsOfType(objType).Select( annotation => annotation.Cast<T>() ).ToArray();
  }

  public IObject[] GetAnnotations() {
    return GetAnnotationsOfType(null);
  }

  public IObject[] GetAnnotations(IObjType objType) {
    ModelErrors.CheckNotNull("objType", objType);
    return GetAnnotationsOfType(objType);
  }

  public IObject[] GetAnnotations(string objTypeName) {
    ModelErrors.CheckString("objTypeName", objTypeName, true);
    // The name is resolved through the repository, and the resulting type goes through the same
    // filter as the IObjType overload.
    IObjType objType = Repository.GetObjTypeByName(objTypeName);
    return GetAnnotationsOfType(objType);
  }

  public T[] GetAnnotations<T>(IObjType objType) where T : class, IObject {
    ModelErrors.CheckNotNull("objType", objType);
    return GetAnnotationsOfType<T>(objType);
  }

  public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject {
    ModelErrors.CheckString("objTypeName", objTypeName, true);
    IObjType objType = Repository.GetObjTypeByName(objTypeName);
    return GetAnnotationsOfType<T>(objType);
  }

  #endregion
}
