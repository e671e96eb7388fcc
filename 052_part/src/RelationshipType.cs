/*
 * Represents one relationship type in an in-process model repository. It holds each end's
 * description, cardinality and ordering flag, the object types allowed at each end, and an ordered
 * list of attribute definitions. Setters and mutating methods validate their arguments and require
 * the owning package to be mutable before changing state. Creating a relationship checks both
 * objects against the allowed end types and the single-valued cardinalities, then links it into
 * both objects and the repository's id index. Destroy and RemoveObjType delete relationships of
 * this type, and annotations are read from Children, filtered by object type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
public class RelationshipType : MarshalByRefObject, IRelType, IAnnotationTarget, IXmlRelationshipCreator, IChildContainer
{
    /// <summary>
    /// Returned by Id and used as the key in the repository's RelTypesById; IsOwnRelationship
    /// matches relationships to this type by comparing against it.
    /// </summary>
    public string TypeId;
    /// <summary>
    /// Key of this type in the repository's RelTypesByName. Only the Name setter keeps that index
    /// in step, so assigning this field directly leaves the index pointing at the old name.
    /// </summary>
    public string TypeName;
    public string DisplayLabel;
    public string DescriptionText;
    public string FromDescriptionText;
    public string ToDescriptionText;
    /// <summary>
    /// C0_1, C1 and Aggregation are treated as single-valued by CreateRelationshipCore; other
    /// values are not checked there.
    /// </summary>
    public Cardinality FromCardinality;
    public Cardinality ToCardinality;
    public bool FromOrdered;
    public bool ToOrdered;
    public Package OwningPackage;
    public CInProcRepository OwningRepository;

    /// <summary>
    /// Object types allowed at the From end. AddObjType mirrors each entry into that type's
    /// ForwardRelTypes; ToObjTypes is mirrored into ReverseRelTypes.
    /// </summary>
    public List<ObjectType> FromObjTypes = new List<ObjectType>();
    public List<ObjectType> ToObjTypes = new List<ObjectType>();
    /// <summary>
    /// Its order is the order GetAttrDefs returns. SetAttrDefIndex reorders it in place, while
    /// SetAttrDefIndices replaces the list object.
    /// </summary>
    public List<RelAttrDef> AttrDefList = new List<RelAttrDef>();

    /// <summary>
    /// Annotation objects attached to this type, read by the GetAnnotations overloads.
    /// </summary>
    private readonly List<StoredObject> children = new List<StoredObject>();
    public List<StoredObject> Children { get { return children; } }

    /// <summary>
    /// Set only while the repository is frozen; from then on GetAttrDefs returns this same array
    /// instance.
    /// </summary>
    private IRelAttrDef[] cachedAttrDefs;

    /// <summary>
    /// Stores the values as given, with no validation, and registers the type in neither the
    /// package nor the repository indexes.
    /// </summary>
    public RelationshipType(CInProcRepository pRepository, Package pPackage,
        string id, string name, string displayName, string description, string descrFrom, string descrTo,
        Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo)
    {
        TypeId = id;
        TypeName = name;
        DisplayLabel = displayName;
        DescriptionText = description;
        FromDescriptionText = descrFrom;
        ToDescriptionText = descrTo;
        FromCardinality = cardFrom;
        ToCardinality = cardTo;
        FromOrdered = isOrderedFrom;
        ToOrdered = isOrderedTo;

        OwningPackage = pPackage;
        OwningRepository = pRepository;
    }

    public string Id { get { return TypeId; } }

    public string Name
    {
        get { return TypeName; }
        set
        {
            ArgumentGuard.RequireValidString("Name", value, true);
            ArgumentGuard.RequireMaxLength("Name", value, DefaultValues.MaxNameLength);

            // The mutability check comes before the equality test, so even assigning the current
            // name fails on a package that cannot be changed.
            OwningRepository.EnsurePackageMutable(OwningPackage);

            // Returning early matters: without it, the duplicate check below would find this type
            // under its own name and throw.
            if (TypeName == value)
                return;

            ArgumentGuard.RequireInteger("Name", value);
            ArgumentGuard.RequireValidIdentifier("Name", value);

            // The duplicate check runs before the old key is removed, so a failure leaves the
            // index and TypeName unchanged.
            if (OwningRepository.RelTypesByName.ContainsKey(value))
                ModelErrors.ThrowDuplicateRelTypeName(null, value);

            // The old key is removed before the new one is added, so the type is never indexed
            // under two names.
            OwningRepository.RelTypesByName.Remove(TypeName);
            TypeName = value;
            OwningRepository.RelTypesByName[TypeName] = this;
        }
    }

    public string DisplayName
    {
        get { return DisplayLabel; }
        set
        {
            // Unlike Name, there is no identifier check, no index to update and no same-value
            // shortcut.
            ArgumentGuard.RequireValidString("DisplayName", value, true);
            ArgumentGuard.RequireMaxLength("DisplayName", value, DefaultValues.MaxDisplayNameLength);

            OwningRepository.EnsurePackageMutable(OwningPackage);

            ArgumentGuard.RequireInteger("DisplayName", value);
            DisplayLabel = value;
        }
    }

    public string Description
    {
        get { return DescriptionText; }
        set
        {
            ArgumentGuard.RequireValidString("Description", value, false);
            ArgumentGuard.RequireMaxLength("Description", value, DefaultValues.MaxDescriptionLength);

            OwningRepository.EnsurePackageMutable(OwningPackage);

            ArgumentGuard.RequireInteger("Description", value);
            DescriptionText = value;
        }
    }

    public IPackage Package { get { return GetPackage(); } }

    public bool IsValid { get { return true; } }

    public void Validate()
    {
    }

    public IPackage GetPackage()
    {
        return OwningPackage;
    }

    public void MoveToPackage(IPackage pPackage)
    {
        // The cast to Package further down relies on this check passing and on
        // EnsurePackageBelongs.
        ArgumentGuard.RequireNotNull("pPackage", pPackage);
        OwningRepository.EnsurePackageBelongs(pPackage);

        // Both the current and the target package must be mutable.
        OwningRepository.EnsurePackageMutable(OwningPackage);
        OwningRepository.EnsurePackageMutable(pPackage);

        // The dependency check runs before any list changes, so if it throws the type stays in its
        // old package.
        OwningRepository.Dependencies.VerifyRelTypeMove(this, pPackage);

        OwningPackage.RelTypes.Remove(this);
        OwningPackage = (Package)pPackage;
        OwningPackage.RelTypes.Add(this);
    }

    public void Destroy()
    {
        OwningRepository.EnsurePackageMutable(OwningPackage);

        // Matching relationships are copied into a new list before each is destroyed, so the loop
        // does not enumerate the dictionary while entries are removed.
        OwningRepository.RelationshipsById.Values
            .FindAllInto(new List<Relationship>(), IsOwnRelationship)
            .ForEach(relationship => relationship.Destroy());

        // After the relationships are gone, the back-links from every end type are cleared, then
        // the type leaves its package and both repository indexes.
        foreach (var objType in FromObjTypes)
            objType.ForwardRelTypes.Remove(this);

        foreach (var objType in ToObjTypes)
            objType.ReverseRelTypes.Remove(this);

        OwningPackage.RelTypes.Remove(this);
        OwningRepository.RelTypesById.Remove(TypeId);
        OwningRepository.RelTypesByName.Remove(TypeName);
    }

    public string DescriptionFrom
    {
        get { return FromDescriptionText; }
        set
        {
            ArgumentGuard.RequireValidString("DescriptionFrom", value, false);
            ArgumentGuard.RequireMaxLength("DescriptionFrom", value, DefaultValues.MaxDescriptionLength);

            OwningRepository.EnsurePackageMutable(OwningPackage);

            ArgumentGuard.RequireInteger("DescriptionFrom", value);
            FromDescriptionText = value;
        }
    }

    public string DescriptionTo
    {
        get { return ToDescriptionText; }
        set
        {
            ArgumentGuard.RequireValidString("DescriptionTo", value, false);
            ArgumentGuard.RequireMaxLength("DescriptionTo", value, DefaultValues.MaxDescriptionLength);

            OwningRepository.EnsurePackageMutable(OwningPackage);

            ArgumentGuard.RequireInteger("DescriptionTo", value);
            ToDescriptionText = value;
        }
    }

    public Cardinality CardinalityFrom
    {
        get { return FromCardinality; }
        set
        {
            OwningRepository.EnsurePackageMutable(OwningPackage);
            FromCardinality = value;
        }
    }

    public Cardinality CardinalityTo
    {
        get { return ToCardinality; }
        set
        {
            OwningRepository.EnsurePackageMutable(OwningPackage);
            ToCardinality = value;
        }
    }

    public bool IsOrderedFrom
    {
        get { return FromOrdered; }
        set
        {
            OwningRepository.EnsurePackageMutable(OwningPackage);

            FromOrdered = value;
        }
    }

    public bool IsOrderedTo
    {
        get { return ToOrdered; }
        set
        {
            OwningRepository.EnsurePackageMutable(OwningPackage);

            ToOrdered = value;
        }
    }

    public string GetDescription(Direction dir)
    {
        // Any direction other than From yields the To description.
        return dir == Direction.From ? FromDescriptionText : ToDescriptionText;
    }

    public IObjType[] GetRelatedTypes(Direction direction)
        => (direction == Direction.From ? FromObjTypes : ToObjTypes)
            .ToArrayOf<ObjectType, IObjType>();

    public void AddObjType(IObjType pObjType, Direction direction)
    {
        ArgumentGuard.RequireNotNull("pObjType", pObjType);
        OwningRepository.EnsureObjTypeBelongs(pObjType);

        OwningRepository.EnsurePackageMutable(OwningPackage);
        OwningRepository.Dependencies.VerifyRelatedType(this, pObjType);

        // The Core.Annotation object type can never be used as a relationship end.
        if (DefaultValues.AreSameObjType(pObjType, OwningRepository.GetObjTypeByName("Core.Annotation")))
            ModelErrors.ThrowAnnotationTypeNotAllowed(null, pObjType.Name);

        var objType = (ObjectType)pObjType;

        var objTypes = direction == Direction.From
            ? FromObjTypes : ToObjTypes;

        // Adding the same type twice to one end throws rather than being ignored.
        if (objTypes.Contains(objType))
            ModelErrors.ThrowObjTypeAlreadyAssigned(null, TypeName, pObjType.Name, direction);

        // The link is stored on both sides: From pairs with the object type's ForwardRelTypes, To
        // with ReverseRelTypes.
        objTypes.Add(objType);

        (direction == Direction.From ? objType.ForwardRelTypes : objType.ReverseRelTypes).Add(this);
    }

    public void RemoveObjType(IObjType pObjType, Direction direction)
    {
        ArgumentGuard.RequireNotNull("pObjType", pObjType);
        OwningRepository.EnsureObjTypeBelongs(pObjType);

        // A type not currently at this end is not rejected; the Remove calls below just find
        // nothing.
        OwningRepository.EnsurePackageMutable(OwningPackage);

        var objType = (ObjectType)pObjType;
        var objTypes = direction == Direction.From
            ? FromObjTypes : ToObjTypes;

        // The type is removed from the end list first, so the filter below tests relationships
        // only against the types that remain.
        objTypes.Remove(objType);

        (direction == Direction.From ? objType.ForwardRelTypes : objType.ReverseRelTypes)
            .Remove(this);

        // Destroys relationships of this type whose object at this end is no longer of any
        // remaining type. For example, with From types {A, B}, removing B destroys a relationship
        // whose From object is only of type B but keeps one whose From object is of type A. If the
        // list becomes empty, Any is false and every relationship of this type is destroyed.
        OwningRepository.RelationshipsById.Values
            .FindAllInto(new List<Relationship>(),
                relationship => IsOwnRelationship(relationship) && !objTypes.Any(remaining => relationship.GetObject(direction).IsOf(remaining)))
            .ForEach(relationship => relationship.Destroy());
    }

    public virtual IRelAttrDef CreateAttrDef(string name, string displayName, string description,
        IAttrType pAttrType)
    {
        ArgumentGuard.RequireValidString("name", name, true);
        ArgumentGuard.RequireValidString("displayName", displayName, true);
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireNotNull("pAttrType", pAttrType);

        ArgumentGuard.RequireMaxLength("name", name, DefaultValues.MaxNameLength);
        ArgumentGuard.RequireMaxLength("displayName", displayName, DefaultValues.MaxDisplayNameLength);
        ArgumentGuard.RequireMaxLength("description", description, DefaultValues.MaxDescriptionLength);

        OwningRepository.EnsureAttrTypeBelongs(pAttrType);

        // All checks finish before the package mutability and dependency checks, and none of them
        // changes state.
        ArgumentGuard.RequireInteger("name", name);
        ArgumentGuard.RequireInteger("displayName", displayName);
        ArgumentGuard.RequireInteger("description", description);
        ArgumentGuard.RequireValidIdentifier("name", name);

        OwningRepository.EnsurePackageMutable(OwningPackage);
        OwningRepository.Dependencies.VerifyRelTypeAttrType(this, pAttrType);

        // Names are compared with ordinary case-sensitive string equality in TryGetAttrDefByName.
        if (TryGetAttrDefByName(name, out var pExisting))
            ModelErrors.ThrowDuplicateAttrDefName(null, TypeName, name);

        // Each definition gets a new GUID id and Standard storage, and is appended at the end of
        // the order.
        var pAttrDef = new RelAttrDef(Guid.NewGuid().ToString(), name, displayName, description,
            AttrStorageType.Standard, this, (AttrType)pAttrType);

        AttrDefList.Add(pAttrDef);

        return pAttrDef;
    }

    public IRelAttrDef GetAttrDefByName(string name)
    {
        IRelAttrDef result = null;
        if (!TryGetAttrDefByName(name, out result))
            ModelErrors.ThrowAttrDefNotFound(null, TypeName, name);

        return result;
    }

    /// <summary>
    /// Scans GetAttrDefs linearly. The output is null and the result false when nothing matches; if
    /// several entries matched, the last one would be kept.
    /// </summary>
    public bool TryGetAttrDefByName(string name, out IRelAttrDef pResult)
    {
        pResult = null;

        foreach (var attrDef in GetAttrDefs())
        {
            if (attrDef.Name == name)
                pResult = attrDef;
        }

        return pResult != null;
    }

    public IRelAttrDef[] GetAttrDefs()
    {
        // Until the repository is frozen, each call builds a new array from AttrDefList.
        if (cachedAttrDefs != null)
            return cachedAttrDefs;

        var result = AttrDefList.ToArrayOf<RelAttrDef, IRelAttrDef>();

        if (OwningRepository.Frozen)
            cachedAttrDefs = result;

        return result;
    }

    /// <summary>
    /// The index is the final position after the move. For example, with [a, b, c], moving a to 2
    /// removes it, giving [b, c], and inserts it at 2, giving [b, c, a]. After the removal the list
    /// holds Count-1 items, so every index up to Count-1 is still a valid insert position.
    /// </summary>
    public void SetAttrDefIndex(IRelAttrDef pAttrDef, int index)
    {
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);

        OwningRepository.EnsureRelAttrDefBelongs(pAttrDef);
        OwningRepository.EnsurePackageMutable(OwningPackage);

        var attrDef = (RelAttrDef)pAttrDef;
        if (!AttrDefList.Contains(attrDef))
            ModelErrors.ThrowAttrDefNotOwned(null, TypeName, pAttrDef.RelType.Name, pAttrDef.Name);

        if (index < 0 || index >= AttrDefList.Count)
            ModelErrors.ThrowIndexOutOfRange(null, TypeName, 0, AttrDefList.Count - 1);

        AttrDefList.Remove(attrDef);
        AttrDefList.Insert(index, attrDef);
    }

    public void SetAttrDefIndices(IRelAttrDef[] aAttrDefs)
    {
        ArgumentGuard.RequireNotNull("aAttrDefs", aAttrDefs);

        // Null entries are rejected before the ownership check runs.
        Array.ForEach(aAttrDefs, attrDef => ArgumentGuard.RequireNotNull("aAttrDefs[i]", attrDef));
        Array.ForEach(aAttrDefs, EnsureAttrDefBelongs);

        OwningRepository.EnsurePackageMutable(OwningPackage);

        // The new order must name exactly as many definitions as are currently held, and each one
        // must already belong to this type and appear once.
        if (aAttrDefs.Length != AttrDefList.Count)
            ModelErrors.ThrowAttrDefCountMismatch(null, TypeName, aAttrDefs.Length, AttrDefList.Count);

        foreach (var attrDef in aAttrDefs)
        {
            // Comparing IndexOf with LastIndexOf detects an entry that appears more than once.
            // With equal lengths, no duplicates and every entry already held, the array is a
            // permutation of the current list.
            if (!AttrDefList.Contains((RelAttrDef)attrDef) || Array.IndexOf(aAttrDefs, attrDef) != Array.LastIndexOf(aAttrDefs, attrDef))
                ModelErrors.ThrowAttrDefNotOwned(null, TypeName, attrDef.RelType.Name, attrDef.Name);
        }

        AttrDefList = aAttrDefs.ConvertInto(new List<RelAttrDef>(aAttrDefs.Length), attrDef => (RelAttrDef)attrDef);
    }

    public IRelationship CreateRelationship(IObject pObjFrom, IObject pObjTo, string description)
    {
        // The id is a new GUID, so no duplicate check is made, unlike the overload that takes an
        // explicit id.
        var id = Guid.NewGuid().ToString();

        return CreateRelationshipCore(pObjFrom, pObjTo, id, description);
    }

    public IRelationship CreateRelationship(IObject pObjFrom, IObject pObjTo, string id, string description)
    {
        // Explicit ids must not already be in use; CreateRelationshipCore then checks the
        // remaining arguments.
        if (OwningRepository.RelationshipsById.ContainsKey(id))
            ModelErrors.ThrowModelError(null, $"Duplicate relationship [ID={id}].");

        return CreateRelationshipCore(pObjFrom, pObjTo, id, description);
    }

    private IRelationship CreateRelationshipCore(IObject pObjFrom, IObject pObjTo, string id,
        string description)
    {
        ArgumentGuard.RequireNotNull("pObjFrom", pObjFrom);
        ArgumentGuard.RequireNotNull("pObjTo", pObjTo);
        ArgumentGuard.RequireValidString("id", id, true);
        ArgumentGuard.RequireValidString("description", description, false);

        ArgumentGuard.RequireMaxLength("description", description, DefaultValues.MaxDescriptionLength);

        OwningRepository.EnsureObjectBelongs(pObjFrom);
        OwningRepository.EnsureObjectBelongs(pObjTo);

        ArgumentGuard.RequireInteger("description", description);

        // An object is accepted at an end if its type is one of that end's types or a subtype of
        // one.
        if (!FromObjTypes.Any(objType
            => pObjFrom.ObjType == objType || pObjFrom.ObjType.IsSubtypeOf(objType)))
            ModelErrors.ThrowInvalidFromObjType(null, TypeName, pObjFrom.Id, pObjFrom.ObjType.Name);

        if (!ToObjTypes.Any(objType
            => pObjTo.ObjType == objType || pObjTo.ObjType.IsSubtypeOf(objType)))
            ModelErrors.ThrowInvalidToObjType(null, TypeName, pObjTo.Id, pObjTo.ObjType.Name);

        // A single-valued From cardinality means the To object may have at most one incoming
        // relationship of this type. For example, with CardinalityFrom C1, if object X is already
        // the To end of one such relationship, making X the To end of another throws.
        if (CardinalityFrom == Cardinality.C0_1
            || CardinalityFrom == Cardinality.C1
            || CardinalityFrom == Cardinality.Aggregation)
        {
            var pExisting = default(IRelationship);
            if (pObjTo.TryGetSingleRelationship(this, RelDirection.Reverse, out pExisting))
                ModelErrors.ThrowFromCardinalityViolated(null, TypeName, pObjTo.Id, pObjTo.ObjType.Name);
        }

        // The same rule applies in the other direction: a single-valued To cardinality limits the
        // From object to one outgoing relationship of this type.
        if (CardinalityTo == Cardinality.C0_1
            || CardinalityTo == Cardinality.C1
            || CardinalityTo == Cardinality.Aggregation)
        {
            var pExisting = default(IRelationship);
            if (pObjFrom.TryGetSingleRelationship(this, RelDirection.Forward, out pExisting))
                ModelErrors.ThrowToCardinalityViolated(null, TypeName, pObjFrom.Id, pObjFrom.ObjType.Name);
        }

        // The repository's own StoredObject instances are looked up by id rather than casting the
        // arguments, so the links are added to the stored objects.
        var pObjFromImpl = (StoredObject)OwningRepository.GetObject(pObjFrom.Id);
        var pObjToImpl = (StoredObject)OwningRepository.GetObject(pObjTo.Id);

        // The relationship is added to the From object's forward list, the To object's reverse
        // list and the repository's id index.
        var pResult = new Relationship(this, pObjFromImpl, pObjToImpl, id, description);
        pObjFromImpl.ForwardRelationships.Add(pResult);
        pObjToImpl.ReverseRelationships.Add(pResult);

        OwningRepository.RelationshipsById[id] = pResult;

        return pResult;
    }

    /// <summary>
    /// A null type means no filter, which is how the parameterless GetAnnotations returns every
    /// child.
    /// </summary>
    private IObject[] GetAnnotationsOfType(IObjType annotationObjType)
        => Children
            .Where(annotation => annotationObjType == null || annotation.IsOf(annotationObjType)).ToArray<IObject>();

    /// <summary>
    /// Filters first, then converts each match with Cast&lt;T&gt;.
    /// </summary>
    private T[] GetAnnotationsAs<T>(IObjType annotationObjType)
        where T : class, IObject
        => GetAnnotationsOfType(annotationObjType).Select(annotation => annotation.Cast<T>()).ToArray();

    public IObject[] GetAnnotations()
        => GetAnnotationsOfType(null);

    public IObject[] GetAnnotations(IObjType annotationObjType)
    {
        ModelErrors.CheckNotNull("annotationObjType", annotationObjType);

        return GetAnnotationsOfType(annotationObjType);
    }

    public IObject[] GetAnnotations(string annotationObjTypeName)
    {
        ModelErrors.CheckNotNull("annotationObjTypeName", annotationObjTypeName);

        var annotationObjType = OwningRepository.GetObjTypeByName(annotationObjTypeName);

        return GetAnnotationsOfType(annotationObjType);
    }

    public T[] GetAnnotations<T>(IObjType annotationObjType) where T : class, IObject
    {
        ModelErrors.CheckNotNull("annotationObjType", annotationObjType);

        return GetAnnotationsAs<T>(annotationObjType);
    }

    public T[] GetAnnotations<T>(string annotationObjTypeName) where T : class, IObject
    {
        ModelErrors.CheckNotNull("annotationObjTypeName", annotationObjTypeName);

        var annotationObjType = OwningRepository.GetObjTypeByName(annotationObjTypeName);

        return GetAnnotationsAs<T>(annotationObjType);
    }

    /// <summary>
    /// Relationships are matched by type id, not by object reference.
    /// </summary>
    private bool IsOwnRelationship(Relationship relationship)
        => relationship.RelType.Id == TypeId;

    private void EnsureAttrDefBelongs(IRelAttrDef attrDef)
    {
        OwningRepository.EnsureRelAttrDefBelongs(attrDef);
    }
}
