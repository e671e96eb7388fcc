/*
 * Models one type in an in-process repository, as a node in a supertype/subtype graph. It keeps
 * the type's own relationship-type lists, attribute definitions and annotations, and it is listed
 * in its package and in the repository's lookup maps. Each mutator runs the repository guards
 * first, then updates both ends of every link it touches, and most of them call
 * InvalidateImplementationReport at the end. The inherited queries for relationship types,
 * attribute definitions and annotations walk Supertypes recursively and merge the results without
 * duplicates. Plain types create objects in folders, annotation types create objects attached to a
 * target and a package, and both paths end by running create listeners in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[DebuggerDisplay( "Name:[{Name}], Id:[{Id}]" )]
public class ObjectType: MarshalByRefObject, IObjType, IAnnotationTarget, IXmlObjectCreator, IChildContainer {

    public string ObjectId;
    public string ObjectName;
    public string DisplayLabel;
    public string Summary;
    public bool IsAbstractFlag;
    public bool IsBulkFlag;
    public Package OwningPackage;
    public CInProcRepository Repository;
    /// <summary>
    /// Inherited attribute definitions are stored here only when GetAttrDefs(true) runs while
    /// Repository.Frozen is true; once set, every later inherited call returns this same array.
    /// </summary>
    private IAttrDef[] _cachedInheritedAttrDefs;

    /// <summary>
    /// Returns the same list object as _annotations, so anything added through IChildContainer
    /// lands directly in this type's own annotations. CreateAnnotation does this when the type is
    /// the annotation's context.
    /// </summary>
    public List<StoredObject> Children {
        get { return _annotations; }
    }

    /// <summary>
    /// Supertypes and Subtypes mirror each other: every add or remove in this class changes this
    /// list and the other type's opposite list together.
    /// </summary>
    public List<ObjectType> Supertypes = new List<ObjectType>();
    public List<ObjectType> Subtypes = new List<ObjectType>();
    /// <summary>
    /// Destroy removes this type from the FromObjTypes of each forward entry and from the
    /// ToObjTypes of each reverse entry.
    /// </summary>
    public List<RelationshipType> ForwardRelTypes = new List<RelationshipType>();
    public List<RelationshipType> ReverseRelTypes = new List<RelationshipType>();
    /// <summary>
    /// The order of this list is the order of own definitions returned by GetAttrDefs;
    /// SetAttrDefIndex and SetAttrDefIndices rearrange it.
    /// </summary>
    public List<AttributeDefinition> AttrDefs = new List<AttributeDefinition>();
    private readonly List<StoredObject> _annotations = new List<StoredObject>();

    /// <summary>
    /// Only stores the values given. It does not add the type to the package's ObjTypes or to any
    /// repository map, and it does not link any supertype.
    /// </summary>
    public ObjectType( CInProcRepository pRepository, Package pPackage, string id, string name, string displayName, string descr, bool isAbstract, bool isBulk ) {
        ObjectId = id;
        ObjectName = name;
        DisplayLabel = displayName;
        Summary = descr;
        IsAbstractFlag = isAbstract;
        IsBulkFlag = isBulk;

        OwningPackage = pPackage;
        Repository = pRepository;
    }

    public string Id {
        get { return ObjectId; }
    }

    public string Name {
        get { return ObjectName; }
        set {
            ArgumentGuard.RequireValidString( "Name", value, true );
            ArgumentGuard.RequireMaxLength( "Name", value, DefaultValues.MaxNameLength );
            Repository.EnsurePackageMutable( OwningPackage );
            // The same-name early return comes before the duplicate lookup, because the current
            // name is already a key in ObjTypesByName and would otherwise be reported as a
            // duplicate.
            if ( ObjectName == value ) {
                return;
            }

            ArgumentGuard.RequireInteger( "Name", value );
            ArgumentGuard.RequireValidIdentifier( "Name", value );
            if ( Repository.ObjTypesByName.ContainsKey( value ) ) {
                ModelErrors.ThrowDuplicateObjType( null, value );
            }
            // Re-keys the map: the old key is removed before the new one is stored, so the type
            // stays under exactly one name. For example, renaming "A" to "B" drops key "A" and
            // maps "B" to this.
            Repository.ObjTypesByName.Remove( ObjectName );
            ObjectName = value;
            Repository.ObjTypesByName[ ObjectName ] = this;
            Repository.InvalidateImplementationReport();
        }
    }

    public string DisplayName {
        get { return DisplayLabel; }
        set {
            ArgumentGuard.RequireValidString( "DisplayName", value, true );
            ArgumentGuard.RequireMaxLength( "DisplayName", value, DefaultValues.MaxDisplayNameLength );
            Repository.EnsurePackageMutable( OwningPackage );
            ArgumentGuard.RequireInteger( "DisplayName", value );
            DisplayLabel = value;
        }
    }

    public string Description {
        get { return Summary; }
        set {
            ArgumentGuard.RequireValidString( "Description", value, false );
            ArgumentGuard.RequireMaxLength( "Description", value, DefaultValues.MaxDescriptionLength );
            Repository.EnsurePackageMutable( OwningPackage );
            ArgumentGuard.RequireInteger( "Description", value );
            Summary = value;
        }
    }

    public IPackage Package {
        get { return GetPackage(); }
    }

    public bool IsAbstract {
        get { return IsAbstractFlag; }
        set {
            Repository.EnsurePackageMutable( OwningPackage );
            IsAbstractFlag = value;
        }
    }

    public bool IsBulk {
        get { return IsBulkFlag; }
        set {
            Repository.EnsurePackageMutable( OwningPackage );
            IsBulkFlag = value;
        }
    }

    public bool IsValid {
        get { return true; }
    }

    public void Initialize() {
    }

    public IPackage GetPackage() {
        return OwningPackage;
    }

    /// <summary>
    /// Both the current package and the target package must pass the mutability guard. The
    /// dependency check runs before any list changes, so a throw leaves the package membership
    /// untouched. The target must be this repository's Package class, because it is cast.
    /// </summary>
    public virtual void MoveToPackage( IPackage pPackage ) {
        ArgumentGuard.RequireNotNull( "pPackage", pPackage );
        Repository.EnsurePackageBelongs( pPackage );
        Repository.EnsurePackageMutable( OwningPackage );
        Repository.EnsurePackageMutable( pPackage );

        Repository.Dependencies.VerifyObjTypeMove( (IObjType)this, pPackage );

        OwningPackage.ObjTypes.Remove( this );
        OwningPackage = (Package)pPackage;
        OwningPackage.ObjTypes.Add( this );
    }

    /// <summary>
    /// Refuses the root type and any type that still has subtypes. It then destroys relationships
    /// that touch instances, then the instances, unlinks the type from relationship types and
    /// supertypes, and finally drops it from its package and both repository maps.
    /// </summary>
    public virtual void Destroy() {
        Repository.EnsurePackageMutable( OwningPackage );
        if ( this == Repository.RootObjType ) {
            ModelErrors.ThrowProtectedObjType( null, ObjectName );
        }
        if ( GetSubtypes().Length != 0 ) {
            ModelErrors.ThrowSubtypes( null, ObjectName );
        }

        // Matching relationships are copied into a new list before Destroy is called on each, so
        // RelationshipsById is not enumerated while it changes. A relationship matches when either
        // its From or its To object passes IsOf(this).
        CollectionExtensions.FindAllInto<Relationship, List<Relationship>>( Repository.RelationshipsById.Values, new List<Relationship>(), o => o.GetObject( Direction.From ).IsOf( this ) || o.GetObject( Direction.To ).IsOf( this ) ).ForEach( o => o.Destroy() );
        // Instances of annotation types are searched in every package's AnnotationObjects, where
        // CreateAnnotation puts them; instances of other types are searched in ObjectsById. In
        // both branches the matches are materialised before being destroyed.
        if ( IsSubtypeOf( Repository.GetObjTypeByName( "Core.Annotation" ) ) ) {
            Repository.PackagesById.Values.SelectMany( p => p.AnnotationObjects ).Where( a => a.IsOf( this ) ).ToList().ForEach( a => a.Destroy() );
        }
        else {
            CollectionExtensions.FindAllInto<StoredObject, List<StoredObject>>( Repository.ObjectsById.Values, new List<StoredObject>(), a => a.IsOf( this ) ).ForEach( a => a.Destroy() );
        }

        // Uses only this type's own relationship types (inherited false); entries inherited
        // through supertypes keep their lists.
        foreach ( IRelType rt in GetRelTypes( RelDirection.Forward, false ) ) {
            ( (RelationshipType)rt ).FromObjTypes.Remove( this );
        }
        foreach ( IRelType rt in GetRelTypes( RelDirection.Reverse, false ) ) {
            ( (RelationshipType)rt ).ToObjTypes.Remove( this );
        }
        // Only the supertypes' Subtypes need cleaning, because the guard above has already
        // required Subtypes to be empty.
        foreach ( IObjType ct in GetSupertypes() ) {
            ( (ObjectType)ct ).Subtypes.Remove( this );
        }
        OwningPackage.ObjTypes.Remove( this );
        Repository.ObjTypesById.Remove( ObjectId );
        Repository.ObjTypesByName.Remove( ObjectName );
        Repository.InvalidateImplementationReport();
    }

    public IObjType[] GetSupertypes() {
        return CollectionExtensions.ToArrayOf<ObjectType, IObjType>( Supertypes );
    }

    public IObjType[] GetSubtypes() {
        return CollectionExtensions.ToArrayOf<ObjectType, IObjType>( Subtypes );
    }

    /// <summary>
    /// The check is reflexive and runs depth-first over Supertypes. If C has supertype B and B has
    /// supertype A, then C.IsSubtypeOf(A) calls B.IsSubtypeOf(A), which matches A == A and returns
    /// true. Each recursive call repeats the ownership guard.
    /// </summary>
    public bool IsSubtypeOf( IObjType pPotentialSupertype ) {
        ArgumentGuard.RequireNotNull( "pPotentialSupertype", pPotentialSupertype );
        Repository.EnsureObjTypeBelongs( pPotentialSupertype );
        if ( this == pPotentialSupertype ) {
            return true;
        }
        foreach ( ObjectType ct in Supertypes ) {
            if ( ct.IsSubtypeOf( pPotentialSupertype ) ) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Own relationship types come first, followed by each supertype's fully inherited list.
    /// Entries already present are skipped, so a type reached through two paths of a diamond
    /// appears only once.
    /// </summary>
    public IRelType[] GetRelTypes( RelDirection direction, bool inherited ) {
        List<RelationshipType> relTypes = new List<RelationshipType>();
        if ( direction == RelDirection.Forward ) {
            relTypes.AddRange( ForwardRelTypes );
        }
        else {
            relTypes.AddRange( ReverseRelTypes );
        }
        if ( inherited ) {
            foreach ( IObjType st in GetSupertypes() ) {
                foreach ( IRelType rt in st.GetRelTypes( direction, true ) ) {
                    if ( !relTypes.Contains( (RelationshipType)rt ) ) {
                        relTypes.Add( (RelationshipType)rt );
                    }
                }
            }
        }
        return CollectionExtensions.ToArrayOf<RelationshipType, IRelType>( relTypes );
    }

    /// <summary>
    /// The set doubles as a visited set and includes the starting type itself; already-seen types
    /// are not expanded again, so shared ancestors are walked once.
    /// </summary>
    private void GetSupertypesRecursively( IObjType objType, UniqueSet<IObjType> list ) {
        if ( !list.Contains( objType ) ) {
            list.Add( objType );
            foreach ( IObjType os in objType.GetSupertypes() ) {
                GetSupertypesRecursively( os, list );
            }
        }
    }

    /// <summary>
    /// CoreObjectType cannot be added explicitly and is rejected as a duplicate. Apart from that,
    /// the call fails if the type is already a direct supertype or if adding it would close a
    /// cycle.
    /// </summary>
    public virtual void AddSupertype( IObjType pSupertype ) {
        ArgumentGuard.RequireNotNull( "pSupertype", pSupertype );
        Repository.EnsureObjTypeBelongs( pSupertype );
        Repository.EnsurePackageMutable( OwningPackage );
        Repository.Dependencies.VerifySupertype( (IObjType)this, pSupertype );

        ObjectType objType = (ObjectType)pSupertype;

        if ( pSupertype == Repository.CoreObjectType ) {
            ModelErrors.ThrowDuplicateSupertype( null, ObjectName, pSupertype.Name );
        }
        if ( Supertypes.Contains( objType ) ) {
            ModelErrors.ThrowDuplicateSupertype( null, ObjectName, pSupertype.Name );
        }
        // The closure of the new supertype contains that supertype and all of its ancestors. If A
        // already has supertype B, then B.AddSupertype(A) builds {A, B}, finds B and throws;
        // A.AddSupertype(A) builds {A} and throws the same way.
        UniqueSet<IObjType> supertypeClosure = new UniqueSet<IObjType>();
        GetSupertypesRecursively( pSupertype, supertypeClosure );
        if ( supertypeClosure.Contains( (IObjType)this ) ) {
            ModelErrors.ThrowCyclicInheritanceInsertion( null, ObjectName, pSupertype.Name );
        }
        // Once a real supertype is added, any link to CoreObjectType is dropped on both sides.
        if ( Supertypes.Contains( Repository.CoreObjectType ) ) {
            Supertypes.Remove( Repository.CoreObjectType );
            Repository.CoreObjectType.Subtypes.Remove( this );
        }

        Supertypes.Add( objType );
        objType.Subtypes.Add( this );
        Repository.InvalidateImplementationReport();
    }

    public virtual void RemoveSupertype( IObjType pSupertype ) {
        ArgumentGuard.RequireNotNull( "pSupertype", pSupertype );
        Repository.EnsureObjTypeBelongs( pSupertype );
        Repository.EnsurePackageMutable( OwningPackage );
        ObjectType objType = (ObjectType)pSupertype;

        if ( !Supertypes.Contains( objType ) ) {
            ModelErrors.ThrowSupertypeNotFound( null, ObjectName, objType.Name );
        }
        // If the link being removed is the last one, RootObjType is linked first, so Supertypes is
        // never empty after the removal.
        if ( Supertypes.Count == 1 ) {
            ObjectType rootObjType = (ObjectType)Repository.RootObjType;
            Supertypes.Add( rootObjType );
            rootObjType.Subtypes.Add( this );
        }

        Supertypes.Remove( objType );
        objType.Subtypes.Remove( this );

        // A changed inheritance can leave relationships and attribute values that no longer fit
        // the type. The filter r => true copies every relationship into a new list, so
        // DestroyIfOrphaned can remove entries without enumerating the dictionary it changes.
        CollectionExtensions.FindAllInto<Relationship, List<Relationship>>( Repository.RelationshipsById.Values, new List<Relationship>(), r => true ).ForEach( r => r.DestroyIfOrphaned() );
        foreach ( Relationship r in Repository.RelationshipsById.Values ) {
            r.RemoveForeignAttrValues();
        }
        foreach ( StoredObject o in Repository.ObjectsById.Values ) {
            o.RemoveObsoleteAttrValues();
        }

        Repository.InvalidateImplementationReport();
    }

    /// <summary>
    /// The duplicate-name check looks only at this type's own definitions (GetAttrDefs(false)), so
    /// a name already used by an inherited definition is accepted. The new definition gets a fresh
    /// GUID id and Standard storage and is appended at the end of AttrDefs.
    /// </summary>
    public virtual IAttrDef CreateAttrDef( string name, string displayName, string description, IAttrType pAttrType ) {
        ArgumentGuard.RequireValidString( "name", name, true );
        ArgumentGuard.RequireValidString( "displayName", displayName, true );
        ArgumentGuard.RequireValidString( "description", description, false );
        ArgumentGuard.RequireNotNull( "pAttrType", pAttrType );

        ArgumentGuard.RequireMaxLength( "name", name, DefaultValues.MaxNameLength );
        ArgumentGuard.RequireMaxLength( "displayName", displayName, DefaultValues.MaxDisplayNameLength );
        ArgumentGuard.RequireMaxLength( "description", description, DefaultValues.MaxDescriptionLength );

        Repository.EnsureAttrTypeBelongs( pAttrType );

        ArgumentGuard.RequireInteger( "name", name );
        ArgumentGuard.RequireInteger( "displayName", displayName );
        ArgumentGuard.RequireInteger( "description", description );

        ArgumentGuard.RequireValidIdentifier( "name", name );
        Repository.EnsurePackageMutable( OwningPackage );

        Repository.Dependencies.VerifyObjTypeAttrType( (IObjType)this, pAttrType );

        IAttrDef attrDef;
        if ( TryGetAttrDefByName( name, out attrDef ) ) {
            ModelErrors.ThrowDuplicateAttrDef( null, ObjectName, name );
        }
        AttributeDefinition pAttr = new AttributeDefinition( Guid.NewGuid().ToString(), name, displayName, description, AttrStorageType.Standard, this, (AttrType)pAttrType );
        AttrDefs.Add( pAttr );
        return pAttr;
    }

    public IAttrDef GetAttrDefByName( string name ) {
        IAttrDef pResult = null;
        if ( !TryGetAttrDefByName( name, out pResult ) ) {
            ModelErrors.ThrowAttrDefNotFound( null, ObjectName, name );
        }
        return pResult;
    }

    /// <summary>
    /// Scans all own definitions without stopping at the first match, so if two definitions share a
    /// name, the later one in the list is returned. Inherited definitions are not searched.
    /// </summary>
    public bool TryGetAttrDefByName( string name, out IAttrDef pResult ) {
        pResult = null;
        foreach ( IAttrDef pAttr in GetAttrDefs( false ) ) {
            if ( pAttr.Name == name ) {
                pResult = pAttr;
            }
        }
        return pResult != null;
    }

    /// <summary>
    /// Returns own definitions in list order, followed by each supertype's inherited definitions
    /// that are not already present (compared by reference). Only inherited results computed while
    /// the repository is frozen are cached.
    /// </summary>
    public IAttrDef[] GetAttrDefs( bool inherited ) {
        if ( inherited && _cachedInheritedAttrDefs != null ) {
            return _cachedInheritedAttrDefs;
        }

        List<AttributeDefinition> attrs = new List<AttributeDefinition>();
        attrs.AddRange( AttrDefs );
        if ( inherited ) {
            foreach ( IObjType st in GetSupertypes() ) {
                foreach ( IAttrDef sta in st.GetAttrDefs( true ) ) {
                    if ( !attrs.Contains( (AttributeDefinition)sta ) ) {
                        attrs.Add( (AttributeDefinition)sta );
                    }
                }
            }
        }
        IAttrDef[] returnAttrDefs = CollectionExtensions.ToArrayOf<AttributeDefinition, IAttrDef>( attrs );

        if ( inherited && Repository.Frozen ) {
            _cachedInheritedAttrDefs = returnAttrDefs;
        }
        return returnAttrDefs;
    }

    /// <summary>
    /// Only an own definition can be moved, and index must be in 0..Count-1. The definition is
    /// removed and then inserted at index. With [a, b, c], moving a to 2 gives [b, c] after the
    /// removal and [b, c, a] after the insert.
    /// </summary>
    public void SetAttrDefIndex( IAttrDef pAttrDef, int index ) {
        ArgumentGuard.RequireNotNull( "pAttrDef", pAttrDef );
        Repository.EnsureAttrDefBelongs( pAttrDef );
        Repository.EnsurePackageMutable( OwningPackage );
        AttributeDefinition attribute = (AttributeDefinition)pAttrDef;

        if ( !AttrDefs.Contains( attribute ) ) {
            ModelErrors.ThrowWrongAttrDef( null, ObjectName, pAttrDef.ObjType.Name, pAttrDef.Name );
        }
        if ( index < 0 || index >= AttrDefs.Count ) {
            ModelErrors.ThrowWrongListIndex( null, ObjectName, 0, AttrDefs.Count - 1 );
        }

        AttrDefs.Remove( attribute );
        AttrDefs.Insert( index, attribute );
    }

    /// <summary>
    /// The array must be a permutation of AttrDefs: same length, every entry an own definition, and
    /// no repeats. A repeat is caught when the first and last index of an entry differ. If any
    /// check fails, nothing is changed.
    /// </summary>
    public void SetAttrDefIndices( IAttrDef[] aAttrDefs ) {
        ArgumentGuard.RequireNotNull( "aAttrDefs", aAttrDefs );
        Array.ForEach( aAttrDefs, delegate ( IAttrDef attr ){
            ArgumentGuard.RequireNotNull( "aAttrDefs[i]", attr );
        } );
        Array.ForEach( aAttrDefs, attr => Repository.EnsureAttrDefBelongs( attr ) );
        Repository.EnsurePackageMutable( OwningPackage );

        if ( aAttrDefs.Length != AttrDefs.Count ) {
            ModelErrors.ThrowWrongNumberOfAttrDef( null, ObjectName, aAttrDefs.Length, AttrDefs.Count );
        }
        foreach ( IAttrDef attr in aAttrDefs ) {
            if ( !AttrDefs.Contains( (AttributeDefinition)attr ) || Array.IndexOf( aAttrDefs, attr ) != Array.LastIndexOf( aAttrDefs, attr ) ) {
                ModelErrors.ThrowWrongAttrDef( null, ObjectName, attr.ObjType.Name, attr.Name );
            }
        }

        // Builds a new list in the caller's order instead of reordering the existing one in place.
        AttrDefs = CollectionExtensions.ConvertInto<IAttrDef, AttributeDefinition, List<AttributeDefinition>>( aAttrDefs, new List<AttributeDefinition>( aAttrDefs.Length ), attr => (AttributeDefinition)attr );
    }

    /// <summary>
    /// Creates the id from a new GUID and skips the duplicate-id lookup that the overload taking a
    /// caller-supplied id performs.
    /// </summary>
    public virtual IObject CreateObject( IFolder pFolder, string name, string description ) {
        string id = Guid.NewGuid().ToString();
        return CreateObjectIntern( pFolder, id, name, description );
    }

    public virtual IObject CreateObject( IFolder pFolder, string id, string name, string description ) {
        if ( Repository.ObjectsById.ContainsKey( id ) ) {
            ModelErrors.ThrowDuplicateObject( null, String.Format( "Duplicate object [ID={0}].", id ) );
        }
        return CreateObjectIntern( pFolder, id, name, description );
    }

    /// <summary>
    /// Abstract types and annotation types are refused here; annotation types must go through
    /// CreateAnnotation. The object is added to its folder and registered in ObjectsById before the
    /// listeners run.
    /// </summary>
    private IObject CreateObjectIntern( IFolder pFolder, string id, string name, string description ) {
        ArgumentGuard.RequireNotNull( "pFolder", pFolder );
        ArgumentGuard.RequireValidString( "id", id, true );
        ArgumentGuard.RequireValidString( "name", name, true );
        ArgumentGuard.RequireValidString( "description", description, false );
        ArgumentGuard.RequireMaxLength( "name", name, DefaultValues.MaxObjectNameLength );
        ArgumentGuard.RequireMaxLength( "description", description, DefaultValues.MaxDescriptionLength );
        Repository.EnsureFolderBelongs( pFolder );
        ArgumentGuard.RequireInteger( "name", name );
        ArgumentGuard.RequireInteger( "description", description );
        if ( IsAbstractFlag ) {
            ModelErrors.ThrowAbstractObjTypeInstantiation( null, ObjectName );
        }
        if ( IsSubtypeOf( Repository.GetObjTypeByName( "Core.Annotation" ) ) ) {
            ModelErrors.ThrowAnnotationTypeInstantiation( null, ObjectName );
        }

        StoredObject pObj = new StoredObject( this, (Folder)pFolder, id, name, description );
        ( (Folder)pFolder ).Objects.Add( pObj );
        Repository.ObjectsById[ id ] = pObj;
        PostCreateObject( pObj );
        return pObj;
    }

    /// <summary>
    /// Runs the object's create listeners from last to first; a null list means there are none.
    /// </summary>
    private void PostCreateObject( StoredObject o ) {
        List<IObjectEventCreateImpl> lsnr = o.GetEventImpls<IObjectEventCreateImpl>();
        if ( lsnr != null ) {
            for ( int i = lsnr.Count - 1; i >= 0; i-- ) {
                lsnr[ i ].AfterCreate();
            }
        }
    }

    /// <summary>
    /// Requesting plain IObject skips the factory lookup; any other T needs an implementation
    /// factory registered for this type and T. The type check runs before any object is created.
    /// </summary>
    public virtual T Create<T>( IFolder pFolder, string name, string description ) where T : class, IObject {
        if ( typeof( T ) != typeof( IObject ) && Repository.ImplRegistry.GetObjectImplFactory( this, typeof( T ) ) == null ) {
            ModelErrors.ThrowModelClassessMismatch( null, ObjectName, typeof( T ).FullName );
        }
        return CreateObject( pFolder, name, description ).Cast<T>();
    }

    /// <summary>
    /// When inherited is set, the closure holds this type and all its ancestors, and each
    /// contributes only its own annotations, so no type is counted twice. Otherwise this type's
    /// Children are used. A non-null targetType keeps only annotations that
    /// DefaultValues.AreSameObjType matches.
    /// </summary>
    private IObject[] GetAnnotationsInternal( IObjType targetType, bool inherited ) {
        IEnumerable<IObject> annotations;
        if ( inherited ) {
            UniqueSet<IObjType> typeClosure = new UniqueSet<IObjType>();
            GetSupertypesRecursively( this, typeClosure );
            annotations = typeClosure.SelectMany( t => t.GetAnnotations( false ) );
        }
        else {
            annotations = Children;
        }
        // A null target means no filtering; every public overload without a type argument passes
        // null.
        if ( targetType == null ) {
            return annotations.ToArray();
        }
        return annotations.Where( x => DefaultValues.AreSameObjType( x.ObjType, targetType ) ).ToArray();
    }

    private T[] GetAnnotationsInternal<T>( IObjType targetType, bool inherited ) where T : class, IObject {
        return GetAnnotationsInternal( targetType, inherited ).Select( ( x ) => x.Cast<T>() ).ToArray();
    }

    public IObject[] GetAnnotations() {
        return GetAnnotationsInternal( null, false );
    }

    public IObject[] GetAnnotations( bool inherited ) {
        return GetAnnotationsInternal( null, inherited );
    }

    public IObject[] GetAnnotations( IObjType annotationObjType ) {
        ModelErrors.CheckNotNull( "annotationObjType", annotationObjType );
        return GetAnnotationsInternal( annotationObjType, false );
    }

    public IObject[] GetAnnotations( IObjType annotationObjType, bool inherited ) {
        ModelErrors.CheckNotNull( "annotationObjType", annotationObjType );
        return GetAnnotationsInternal( annotationObjType, inherited );
    }

    /// <summary>
    /// The name is resolved to a type through the repository before filtering.
    /// </summary>
    public IObject[] GetAnnotations( string annotationObjTypeName ) {
        ModelErrors.CheckValidString( "annotationObjTypeName", annotationObjTypeName, true );
        IObjType otype = Repository.GetObjTypeByName( annotationObjTypeName );
        return GetAnnotationsInternal( otype, false );
    }

    public IObject[] GetAnnotations( string annotationObjTypeName, bool inherited ) {
        ModelErrors.CheckValidString( "annotationObjTypeName", annotationObjTypeName, true );
        IObjType otype = Repository.GetObjTypeByName( annotationObjTypeName );
        return GetAnnotationsInternal( otype, inherited );
    }

    public T[] GetAnnotations<T>( IObjType annotationObjType ) where T : class, IObject {
        ModelErrors.CheckNotNull( "annotationObjType", annotationObjType );
        return GetAnnotationsInternal<T>( annotationObjType, false );
    }

    public T[] GetAnnotations<T>( IObjType objType, bool inherited ) where T : class, IObject {
        ModelErrors.CheckNotNull( "objType", objType );
        return GetAnnotationsInternal<T>( objType, inherited );
    }

    public T[] GetAnnotations<T>( string annotationObjTypeName ) where T : class, IObject {
        ModelErrors.CheckNotNull( "annotationObjTypeName", annotationObjTypeName );
        IObjType otype = Repository.GetObjTypeByName( annotationObjTypeName );
        return GetAnnotationsInternal<T>( otype, false );
    }

    public T[] GetAnnotations<T>( string annotationObjTypeName, bool inherited ) where T : class, IObject {
        ModelErrors.CheckNotNull( "annotationObjTypeName", annotationObjTypeName );
        IObjType otype = Repository.GetObjTypeByName( annotationObjTypeName );
        return GetAnnotationsInternal<T>( otype, inherited );
    }

    /// <summary>
    /// This type must be a concrete annotation type, context must implement IChildContainer, and
    /// package must be this repository's Package class. The object is placed in VirtualRootFolder
    /// and registered in ObjectsById. It is then added to the context's Children and the package's
    /// AnnotationObjects, and finally the create listeners run.
    /// </summary>
    public IObject CreateAnnotation( IAnnotationTarget context, string name, string description, IPackage package ) {
        ArgumentGuard.RequireNotNull( "context", context );
        ArgumentGuard.RequireValidString( "name", name, true );
        ArgumentGuard.RequireValidString( "description", description, false );
        ArgumentGuard.RequireNotNull( "package", package );
        ArgumentGuard.RequireInteger( "name", name );
        ArgumentGuard.RequireInteger( "description", description );
        if ( IsAbstractFlag ) {
            ModelErrors.ThrowAbstractObjTypeInstantiation( null, ObjectName );
        }
        if ( !IsSubtypeOf( Repository.GetObjTypeByName( "Core.Annotation" ) ) ) {
            ModelErrors.ThrowNoAnnotationType( null, ObjectName );
        }
        Repository.Dependencies.VerifyAnnotation( context, this, package );

        string id = Guid.NewGuid().ToString();
        StoredObject iObj = new StoredObject( this, Repository.VirtualRootFolder, id, name, description );
        Repository.ObjectsById.Add( iObj.Id, iObj );

        ( (IChildContainer)context ).Children.Add( iObj );
        // The object's Annotations field keeps the context container and LegacyAnnotations keeps
        // the package, so each list the object was added to is reachable from the object.
        iObj.Annotations = (IChildContainer)context;

        ( (Package)package ).AnnotationObjects.Add( iObj );
        iObj.LegacyAnnotations = (Package)package;

        PostCreateObject( iObj );
        return iObj;
    }
}
