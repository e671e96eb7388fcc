/*
 * Represents one attribute definition attached to a relationship type, holding its id, naming
 * text, storage type and value type, plus a list of child stored objects that serve as
 * annotations. Property setters validate the input and ask the owning repository, reached through
 * the relationship type, to confirm the package can be changed before they assign. Destroy
 * detaches the definition from its relationship type and drops its values from each relationship
 * in that repository. All annotation lookups go through one private filter over the child list,
 * optionally narrowed by an object type given directly or resolved by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[DebuggerDisplay("Name:[{RelType.Name},{Name}], Id:[{Id}]")]
public class RelAttrDef : MarshalByRefObject, IRelAttrDef, IAnnotationTarget, IChildContainer
{
    /// <summary>
    /// These backing fields are public, so writing them directly skips the validation and
    /// mutability checks done by the property setters.
    /// </summary>
    public string IdValue;
    public string NameValue;
    public string DisplayNameValue;
    public string DescriptionValue;
    public AttrStorageType StorageTypeValue;

    /// <summary>
    /// The relationship type is the route to the owning repository and package used by every
    /// mutating member, so it must be set before any setter, Destroy or ChangeAttrType runs.
    /// </summary>
    public RelationshipType RelTypeRef;
    public AttrType AttrTypeRef;

    public List<StoredObject> Children
    {
        get { return children; }
    }
    /// <summary>
    /// The getter hands out this live list, so callers who add to it change what the annotation
    /// methods return.
    /// </summary>
    private readonly List<StoredObject> children = new List<StoredObject>();

    public RelAttrDef(string id, 
                      string name, 
                      string displayName, 
                      string descr, 
                      AttrStorageType storageType, 
                      RelationshipType pRelType, 
                      AttrType pAttrType)
    {
        IdValue = id;
        NameValue = name;
        DisplayNameValue = displayName;
        DescriptionValue = descr;
        StorageTypeValue = storageType;
        RelTypeRef = pRelType;
        AttrTypeRef = pAttrType;
    }

    // ---------------------------------------------------
    // Attributes
    // ---------------------------------------------------

    // -- Id
    public string Id
    {
        get 
        {
            return IdValue;
        }
    }
    // -- Name
    public string Name
    {
        get 
        {
            return NameValue;
        }
        set 
        {
            ArgumentGuard.RequireValidString("Name", value, true);
            ArgumentGuard.RequireMaxLength("Name", value, DefaultValues.MaxNameLength);
            // Mutability is checked before the equality short-circuit, so even assigning the
            // unchanged name requires a mutable package.
            RelTypeRef.OwningRepository.EnsurePackageMutable(RelTypeRef.OwningPackage);
            // Returning early when the name is unchanged keeps the duplicate search below from
            // finding this definition itself in AttrDefList.
            if (NameValue == value)
            {
                return;
            }
            ArgumentGuard.RequireInteger("Name", value);
            ArgumentGuard.RequireValidIdentifier("Name", value);
            // If another definition on the same relationship type already has the requested name,
            // it is passed to ModelErrors.ovdrvuahggqk with the type's name and the new value. The
            // comparison uses string ==, so it is case-sensitive.
            if (RelTypeRef.AttrDefList.Find(x => x.Name == value) != null)
            {
                ModelErrors.ovdrvuahggqk(null, RelTypeRef.Name, value);
            }
            NameValue = value;
        }
    }
    // -- DisplayName
    public string DisplayName
    {
        get 
        {
            return DisplayNameValue;
        }
        set 
        {
            ArgumentGuard.RequireValidString("DisplayName", value, true);
            ArgumentGuard.RequireMaxLength("DisplayName", value, DefaultValues.MaxDisplayNameLength);
            RelTypeRef.OwningRepository.EnsurePackageMutable(RelTypeRef.OwningPackage);
            ArgumentGuard.RequireInteger("DisplayName", value);
            DisplayNameValue = value;
        }
    }
    // -- Description
    public string Description
    {
        get 
        {
            return DescriptionValue;
        }
        set 
        {
            ArgumentGuard.RequireValidString("Description", value, false);
            ArgumentGuard.RequireMaxLength("Description", value, DefaultValues.MaxDescriptionLength);
            RelTypeRef.OwningRepository.EnsurePackageMutable(RelTypeRef.OwningPackage);
            ArgumentGuard.RequireInteger("Description", value);
            DescriptionValue = value;
        }
    }
    // -- StorageType
    public AttrStorageType StorageType
    {
        get 
        {
            return StorageTypeValue;
        }
        set 
        {
            RelTypeRef.OwningRepository.EnsurePackageMutable(RelTypeRef.OwningPackage);
            // Table is the only storage value rejected here; any other value is stored once the
            // package is mutable.
            if (value == AttrStorageType.Table)
            {
                ModelErrors.ovdrvuahggnz(null, "Storage type [Table] is not allowed for relationship attributes.");
            }
            StorageTypeValue = value;
        }
    }
    // -- AttrType
    public IAttrType AttrType
    {
        get 
        {
            return GetAttrType();
        }
    }
    // -- RelType
    public IRelType RelType
    {
        get 
        {
            return GetRelType();
        }
    }

    // -- IsValid
    public bool IsValid
    {
        get
        {
            return true;
        }
    }

    // -- Initialize
    public void Initialize()
    {
    }

    // ---------------------------------------------------
    // Methods
    // ---------------------------------------------------

    // -- Destroy
    public void Destroy()
    {
        RelTypeRef.OwningRepository.EnsurePackageMutable(RelTypeRef.OwningPackage);

        // The definition is removed from its relationship type's list first. Then each
        // relationship in the repository has the entry keyed by this definition's IdValue removed,
        // and relationships with a null value map are skipped.
        RelTypeRef.AttrDefList.Remove(this);

        foreach (Relationship relationship in RelTypeRef.OwningRepository.RelationshipsById.Values)
        {
            if (relationship.AttrValueMap != null)
            {
                relationship.AttrValueMap.Remove(IdValue);
            }
        }
    }
    // -- GetRelType
    public IRelType GetRelType()
    {
        return RelTypeRef;
    }
    // -- GetAttrType
    public IAttrType GetAttrType()
    {
        return AttrTypeRef;
    }
    // -- ChangeAttrType
    public void ChangeAttrType(IAttrType pAttrType)
    {
        ArgumentGuard.RequireNotNull("pAttrType", pAttrType);
        RelTypeRef.OwningRepository.EnsureAttrTypeBelongs(pAttrType);
        // The ownership and dependency checks run before the value-type comparison, so a type from
        // another repository is rejected before its ValueType is read.
        RelTypeRef.OwningRepository.Dependencies.VerifyRelAttrDefAttrType(this, pAttrType);
        
        // A replacement is accepted only when its ValueType equals the current type's. Differing
        // ValueTypes go to ModelErrors.ovdrvuahggql with the relationship type, attribute and new
        // type names.
        if (pAttrType.ValueType != AttrTypeRef.ValueType)
        {
            ModelErrors.ovdrvuahggql(null, RelType.Name, NameValue, pAttrType.Name);
        }
        // The cast requires the concrete AttrType class; any other IAttrType implementation would
        // throw InvalidCastException here.
        AttrTypeRef = (AttrType)pAttrType;
    }

    // -- GetAnnotations
    private IObject[] GetAnnotationsCore(IObjType objType)
    {
        // With a null objType every child is returned. Otherwise a child is kept only when
        // IsOf(objType) is true, and the result is always a new array.
        var annotations = Children.AsEnumerable<IObject>();

        if (objType != null)
        {
            // Если objType указан
            annotations = children.Where(
                delegate(StoredObject storedObject) { return storedObject.IsOf(objType); });
        }

        return annotations.ToArray();
    }

    // -- GetAnnotations
    private T[] GetAnnotationsAs<T>(IObjType objType) where T : class, IObject
    {
        // Each object is converted with its Cast<T>() call after the type filter has been applied.
        return GetAnnotationsCore(objType).Select(z => z.Cast<T>()).
                ToArray();
    }

    // -- GetAnnotations
    public IObject[] GetAnnotations()
    {
        // Passing null to the core method means no type filter, so every child is returned.
        return GetAnnotationsCore(null);
    }

    // -- GetAnnotations
    public IObject[] GetAnnotations(IObjType objType)
    {
        // The argument is passed to ModelErrors.ovdrvuahggns with its parameter name before the
        // lookup runs.
        ModelErrors.ovdrvuahggns(nameof(objType), objType);

        return GetAnnotationsCore(objType);
    }

    // -- GetAnnotations
    public IObject[] GetAnnotations(string objTypeName)
    {
        ModelErrors.ovdrvuahggnr(nameof(objTypeName), objTypeName, true);

        // The name is resolved through the owning repository, and the resulting object type is
        // used as the filter.
        IObjType objType = RelTypeRef.OwningRepository.GetObjTypeByName(objTypeName);
        return GetAnnotationsCore(objType);
    }

    // -- GetAnnotationsAsT
    public T[] GetAnnotations<T>(IObjType objType) where T : class, IObject
    {
        ModelErrors.ovdrvuahggns(nameof(objType), objType);

        return this.GetAnnotationsAs<T>(objType);
    }

    // -- GetAnnotationsAsT
    public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
    {
        ModelErrors.ovdrvuahggnr(nameof(objTypeName), objTypeName, true);

        IObjType objType = RelTypeRef.OwningRepository.GetObjTypeByName(objTypeName);
        return this.GetAnnotationsAs<T>(objType);
    }
}
