/*
 * Defines an attribute on an object type in an in-process model, kept in its owner's AttrDefs list
 * and identified by AttrId, which is also the key for values in each stored object's AttrValues.
 * Every setter and structural change first asks the owner's repository to confirm the owning
 * package is mutable, then applies its own checks before writing the field. Destroy, MoveToObjType
 * and ChangeAttrType keep the owner list, the repository dependencies and stored values in step.
 * Annotations are the StoredObject children, filtered by object type on request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// The debugger line reads through ObjType, so it shows the current owner's name after a move.
/// </summary>
[System.Diagnostics.DebuggerDisplay("Name:[{ObjType.Name},{Name}], Id:[{Id}]")]
public class AttributeDefinition
    : MarshalByRefObject,
    IAttrDef,
    IAnnotationTarget,
    IChildContainer

{
    /// <summary>
    /// AttrId never changes after construction, so stored values keyed by it survive renames and
    /// moves.
    /// </summary>
    public string AttrId;
    public string AttrName;
    public string AttrDisplayName;
    public string AttrDescription;
    /// <summary>
    /// Kept private, unlike the other fields, so writes go through the StorageType setter and its
    /// mutability check.
    /// </summary>
    private AttrStorageType storageType;
    /// <summary>
    /// Reassigned by MoveToObjType; the repository, package and sibling list are all reached
    /// through this reference.
    /// </summary>
    public ObjectType OwnerObjType;
    public AttrType AttrTypeRef;

    /// <summary>
    /// Annotation objects attached to this definition; the list instance is fixed, but callers can
    /// change its contents through Children.
    /// </summary>
    private readonly List<StoredObject> children = new List<StoredObject>();
    public List<StoredObject> Children => children;

    public AttributeDefinition(
       string id,
       string name,
       string displayName,
       string description,
       AttrStorageType storageType,
       ObjectType pObjType,
       AttrType pAttrType)
    {
        AttrId = id;
        AttrName = name;
        AttrDisplayName = displayName;
        AttrDescription = description;
        this.storageType = storageType;
        OwnerObjType = pObjType;
        AttrTypeRef = pAttrType;
    }


    #region IAttrDef

    public string Id
    {
        get { return AttrId; }
    }

    public string Name
    {
        get { return AttrName; }

        // Checks run cheapest-first: format and length, then package mutability, then the early
        // return, then identifier and uniqueness checks.
        set
        {
            var newName = value;

            ArgumentGuard.RequireValidString("Name", newName, true);
            ArgumentGuard.RequireMaxLength("Name", newName, DefaultValues.MaxNameLength);

            OwnerObjType.Repository.EnsurePackageMutable(OwnerObjType.OwningPackage);

            // Returning here is needed because the uniqueness search below would find this very
            // definition and report a clash when the name is set to its current value.
            if (AttrName == newName)
                return;

            ArgumentGuard.RequireInteger("Name", newName);

            ArgumentGuard.RequireValidIdentifier("Name", newName);
            // Compares against every definition of the owner, including this one; a match is
            // reported through ModelErrors.AttrNameAlreadyExists.
            if (OwnerObjType.AttrDefs.Find(attrDef =>
                attrDef.Name == newName) != null)
                ModelErrors.AttrNameAlreadyExists(null,
                    OwnerObjType.Name, newName);

            // modify
            AttrName = newName;
        }
    }

    public string DisplayName
    {
        get { return AttrDisplayName; }
        set
        {
            // Unlike Name, no identifier or uniqueness check follows, so two attributes may share
            // a display name.
            ArgumentGuard.RequireValidString("DisplayName", value, true);
            ArgumentGuard.RequireMaxLength("DisplayName", value, DefaultValues.MaxDisplayNameLength);

            OwnerObjType.Repository.EnsurePackageMutable(OwnerObjType.OwningPackage);

            ArgumentGuard.RequireInteger("DisplayName", value);

            // display name can be duplicate
            AttrDisplayName = value;
        }
    }

    public string Description
    {
        get { return AttrDescription; }
        set
        {
            // The false flag here differs from the true passed for Name and DisplayName.
            ArgumentGuard.RequireValidString("Description", value, false);
            ArgumentGuard.RequireMaxLength("Description", value, DefaultValues.MaxDescriptionLength);

            OwnerObjType.Repository.EnsurePackageMutable(OwnerObjType.OwningPackage);

            ArgumentGuard.RequireInteger("Description", value);

            // modify
            AttrDescription = value;
        }
    }

    public AttrStorageType StorageType
    {
        get { return storageType; }
        set
        {
            // The only rule for storage type is a mutable package; any enum value is accepted.
            OwnerObjType.Repository.EnsurePackageMutable(OwnerObjType.OwningPackage);
            storageType = value;
        }
    }

    public IAttrType AttrType
    {
        get { return GetAttrType(); }
    }

    public IObjType ObjType
    {
        get { return GetObjType(); }
    }

    /// <summary>
    /// Always true; this in-process definition never reports itself invalid.
    /// </summary>
    public bool IsValid
    {
        get { return true; }
    }

    /// <summary>
    /// Intentionally empty: state lives in memory, so there is nothing to reload.
    /// </summary>
    public void Refresh() { }

    /// <summary>
    /// Removes the AttrId entry from every stored object in the repository, not only those of the
    /// owner type; objects with null AttrValues are skipped.
    /// </summary>
    public void Destroy()
    {
        OwnerObjType.Repository.EnsurePackageMutable(OwnerObjType.OwningPackage);

        // update structure
        OwnerObjType.AttrDefs.Remove(this);

        // remove stored values
        foreach (var storedObject in OwnerObjType.Repository.ObjectsById.Values)
            if (storedObject.AttrValues != null)
                storedObject.AttrValues.Remove(AttrId);
    }

    /// <summary>
    /// Order matters: membership and both package mutability checks, then dependency verification,
    /// all before any list or owner change.
    /// </summary>
    public void MoveToObjType(IObjType pObjType)
    {
        #region Param checking
        ArgumentGuard.RequireNotNull("pObjType", pObjType);
        #endregion

        // can we move attributes?
        OwnerObjType.Repository.EnsureObjTypeBelongs(pObjType);

        OwnerObjType.Repository.EnsurePackageMutable(OwnerObjType.OwningPackage);
        OwnerObjType.Repository.EnsurePackageMutable(pObjType.Package);

        // update attr-links
        OwnerObjType.Repository.Dependencies.VerifyAttrDefMove(this, pObjType);

        // update structure
        OwnerObjType.AttrDefs.Remove(this);
        ((ObjectType)pObjType).AttrDefs.Add(this);

        // update owner
        var previousObjType = OwnerObjType;
        // previousObjType is captured first so the filter below can still select instances of the
        // old owner.
        OwnerObjType = (ObjectType)pObjType;

        // remove stored values
        foreach (var storedObject in CollectionExtensions.FindAllInto(
            OwnerObjType.Repository.ObjectsById.Values, 
            new List<StoredObject>(),
            candidate => 
                candidate.IsOf(previousObjType) &&
                !candidate.IsOf(pObjType)))
        {
            // Drops values only from objects that are of the old type but not of the new one; for
            // example, an object of a subtype of both keeps its value.
            if (storedObject.AttrValues != null)
                storedObject.AttrValues.Remove(AttrId);
        }
    }

    public IObjType GetObjType()
    {
        return OwnerObjType;
    }

    public IAttrType GetAttrType()
    {
        return AttrTypeRef;
    }

    /// <summary>
    /// Checks run before the assignment, so a rejected type leaves AttrTypeRef unchanged; a
    /// differing ValueType is reported through ModelErrors.
    /// </summary>
    public void ChangeAttrType(IAttrType pAttrType)
    {
        #region Param checking
        ArgumentGuard.RequireNotNull("pAttrType", pAttrType);
        #endregion

        // can we change attr-type?
        OwnerObjType.Repository.EnsureAttrTypeBelongs(pAttrType);

        // does the object type's package depend on the attr-type's?
        OwnerObjType.Repository.Dependencies.VerifyAttrDefAttrType(this, pAttrType);

        // changed value-type?
        if (pAttrType.ValueType != AttrTypeRef.ValueType)
            ModelErrors.AttrValueTypeMismatch(null, ObjType.Name, AttrName, pAttrType.Name);

        // update attr-type
        AttrTypeRef = (AttrType)pAttrType;
    }

    /// <summary>
    /// A null objType returns all children; otherwise only those where IsOf matches. ToArray
    /// returns a snapshot, not a live view.
    /// </summary>
    IObject[] QueryAnnotations(IObjType objType)
    {
        IEnumerable<IObject> annotations = Children;

        // query objtype only?
        if (objType != null)
            annotations =
                Children.Where(annotation =>
                    annotation.IsOf(objType));

        return annotations.ToArray();
    }

    /// <summary>
    /// Each filtered annotation is converted with Cast&lt;T&gt;, so the result length equals the
    /// untyped query's.
    /// </summary>
    T[] QueryAnnotations<T>(IObjType objType) where T : class, IObject
    {
        return
            QueryAnnotations(objType)
                .Select(annotation => annotation.Cast<T>())
                .ToArray();
    }
    #endregion

    #region IAnnotationTarget
    /// <summary>
    /// The parameterless form is the only public path that passes null and returns every
    /// annotation.
    /// </summary>
    public IObject[] GetAnnotations()
    {
        return QueryAnnotations(null);
    }

    public IObject[] GetAnnotations(
        IObjType objType)
    {
        #region Param checking
        ModelErrors.CheckArgumentNotNull("objType", objType);
        #endregion

        return QueryAnnotations(objType);
    }

    public IObject[] GetAnnotations(
        string objTypeName)
    {
        #region Param checking
        ModelErrors.CheckArgumentString("objTypeName", objTypeName, true);
        #endregion

        // The name is resolved through the owner's repository, so lookups follow the current owner
        // after a move.
        var objtype = OwnerObjType.Repository
            .GetObjTypeByName(objTypeName);

        return QueryAnnotations(objtype);
    }

    public T[] GetAnnotations<T>(
        IObjType objType)
        where T : class, IObject
    {
        #region Param checking
        ModelErrors.CheckArgumentNotNull("objType", objType);
        #endregion

        return QueryAnnotations<T>(objType);
    }

    public T[] GetAnnotations<T>(
        string objTypeName)
        where T : class, IObject
    {
        #region Param checking
        ModelErrors.CheckArgumentString("objTypeName", objTypeName, true);
        #endregion

        var objtype = OwnerObjType.Repository
            .GetObjTypeByName(objTypeName);

        return QueryAnnotations<T>(objtype);
    }
    #endregion

}
