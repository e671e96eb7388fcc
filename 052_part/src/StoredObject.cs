/*
 * Keeps one repository object entirely in memory: its identity, type and folder, its attribute
 * values in a dictionary keyed by attribute definition Id, table attribute rows, forward and
 * reverse relationship lists, keys, audit fields and an XMF byte buffer. Reads and writes validate
 * arguments through ArgumentGuard, check that types, attribute definitions and relationships
 * belong to the same repository, and report failures through ModelErrors. Extra behaviour comes
 * from factories in the repository's ImplRegistry and is cached per object, both for interface
 * lookups and for move, copy and destroy event handlers. MoveTo, CopyTo, ChangeObjType and Destroy
 * update the folder, the repository's id and key maps and the relationships, and call the cached
 * event handlers around these changes.
 */
#pragma warning disable 618,1591,0108

using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// State lives in public fields; the interface properties below are read-only views of those
/// fields, and the property setters validate before writing. Several interfaces are served by the
/// same members, for example the single XMF buffer behind the blob, audit trail and message data
/// methods.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("Type:[{ObjType.Name}], Id:[{Id}], Name:[{Name}]")]
public class StoredObject 
  : MarshalByRefObject
  , IObjectImpl
  , CObjectImpl
  , IBaseObject
  , IBlobObject
  , IObject
  , global::RaltaDor.IceNet.Core.Xml.IXmlAuditPropertyUpdater
  , IStoredObject
{
  /// <summary>
  /// Identity fields are filled by the constructor; only Name and Description have validating
  /// setters, and Id is read-only through the interface.
  /// </summary>
  public string ObjectId; // Id
  public string ObjectName; // Name
  public string ObjectDescription; // Description

  /// <summary>
  /// Audit fields start with the placeholder values shown and change only through UpdateCreated,
  /// UpdateChanged and UpdateLocked.
  /// </summary>
  public string CreatorName = "N/N";  // CreatedBy
  public DateTime CreatedTimestamp = DateDefaults.Undefined;  // CreatedOn
  public string ModifierName = "N/N";  // ChangedBy
  public DateTime ModifiedTimestamp = DateDefaults.Undefined;  // ChangedOn
  public string LockerName  = "";  // LockedBy
  public DateTime LockedTimestamp = DateDefaults.Undefined;  // LockedOn

  /// <summary>
  /// Set true by the constructor and cleared by Invalidate, which Destroy calls as its last step.
  /// </summary>
  private bool isValid; // IsValid
  /// <summary>
  /// Also the route to the repository used for every ownership check and lookup in this class;
  /// ChangeObjType replaces it.
  /// </summary>
  public ObjectType TypeDefinition; // ObjType
  public IRepositoryFolder ParentFolder; // Folder

  /// <summary>
  /// Holds assigned values only: a missing key means unassigned, and readers then substitute
  /// DefaultValues for the attribute's value type. Created lazily, so it may be null.
  /// </summary>
  public Dictionary<string, object> AttrValues; // AttrValues buffer
  /// <summary>
  /// Each row is an array with one AttrValue per table-storage column, in the column order set by
  /// the first row given to SetTableAttrValues; null until the table values are first read or
  /// written.
  /// </summary>
  public List<AttrValue[]> TableRows; // TableAttrValues buffer

  /// <summary>
  /// The order of these lists is the order GetRelationships reports, and SetRelationshipIndices
  /// changes it by moving entries to the end.
  /// </summary>
  public List<Relationship> ForwardRelationships = new List<Relationship>(); // list of outgoing relations
  public List<Relationship> ReverseRelationships = new List<Relationship>(); // list of incoming relations

  /// <summary>
  /// Mirrors this object's entries in the repository's ObjectsByKey map; AddKey and DeleteKey
  /// update both sides together.
  /// </summary>
  public List<string> KeyNames; // Object keys

  /// <summary>
  /// Null stands for no content; GetXmfContent turns it into an empty array.
  /// </summary>
  public byte[] XmfContent; // XmfContent
    
  // annotations
  public IChildContainer Annotations;
  /// <summary>
  /// Destroy removes annotation objects from both Annotations.Children and this package's
  /// AnnotationObjects, so both must be set for such objects.
  /// </summary>
  public Package LegacyAnnotations;

  // cached implementation objects
  private System.Collections.IDictionary interfaceImpls;
  private System.Collections.IDictionary baseImpls;
  private System.Collections.IDictionary eventImpls;

  /// <summary>
  /// Only fills the fields; it does not add the object to the folder's Objects list or to the
  /// repository's id map.
  /// </summary>
  public StoredObject(ObjectType pObjType, IRepositoryFolder pFolder, string id, string name, string description)
  {
    ObjectId = id;
    ObjectName = name;
    ObjectDescription = description;
    isValid = true;
    TypeDefinition = pObjType; 
    ParentFolder = pFolder;
  }

  #region IObject Members

  public string Id
  {
    get { return ObjectId; }
  }

  public string Name
  {
    get 
    {
      return ObjectName; 
    }
    set 
    {
      // Every check runs before the assignment, so a rejected value leaves ObjectName unchanged;
      // Name passes true as the flag where Description passes false.
      ArgumentGuard.RequireValidString("Name",value,true);
      ArgumentGuard.RequireMaxLength("Name",value,DefaultValues.MaxNameLength);
      ArgumentGuard.RequireInteger("Name",value);
      ObjectName = value; 
    }
  }

  public string Description
  {
    get 
    { 
      return ObjectDescription; 
    }
    set 
    {
      ArgumentGuard.RequireValidString("Description",value,false);
      ArgumentGuard.RequireMaxLength("Description",value,DefaultValues.MaxDescriptionLength);
      ArgumentGuard.RequireInteger("Description",value);
      ObjectDescription = value;
    }
  }

  public IObjType ObjType
  {
    get { return GetObjType(); }
  }

  public IFolder Folder
  {
    get { return GetFolder(); }
  }


  public bool IsValid
  {
    get { return isValid; }
  }

  /// <summary>
  /// Only clears the flag; fields, folder membership and repository map entries stay as they are.
  /// </summary>
  public void Invalidate()
  {
    isValid = false;
  }
  
  public void Reload()
  {
  }

  public IObjType GetObjType()
  {
    return TypeDefinition; 
  }

  public IFolder GetFolder()
  {
    return ParentFolder; 
  }

  public string CreatedBy
  {
    get { return CreatorName; }
  }

  public DateTime CreatedOn
  {
    get { return CreatedTimestamp; }
  }

  public string ChangedBy
  {
    get { return ModifierName; }
  }

  public DateTime ChangedOn
  {
    get { return ModifiedTimestamp; }
  }
    
  public string LockedBy
  {
    get { return LockerName; }
  }

  public DateTime LockedOn
  {
    get { return LockedTimestamp; }
  }

  public void Touch()
  {
  }

  /// <summary>
  /// Matches when the ids are equal or the stored type is a subtype of the given one; a type from
  /// another repository is rejected by EnsureObjTypeBelongs before any comparison.
  /// </summary>
  public bool IsOf(IObjType pObjType)
  {
    ArgumentGuard.RequireNotNull("pObjType",pObjType);
    TypeDefinition.Repository.EnsureObjTypeBelongs(pObjType);
    return TypeDefinition.Id == pObjType.Id || TypeDefinition.IsSubtypeOf(pObjType);
  }
    
  /// <summary>
  /// Resolves the name through the repository and delegates, so the same subtype rule applies;
  /// MoveTo, CopyTo, Destroy and the lock methods use this with the annotation type name.
  /// </summary>
  public bool IsOf(string objTypeName)
  {
    ArgumentGuard.RequireValidString("objTypeName",objTypeName,true);
    return IsOf(Repository.GetObjTypeByName(objTypeName));
  }

  /// <summary>
  /// Returns the event implementations of the given type for this object. They are created through the
  /// registered implementation factories on first access and cached afterwards.
  /// </summary>
  /// <returns>null if no factory is registered for the given event implementation type</returns>
  public List<TEventImpl> GetEventImpls<TEventImpl>()
  where TEventImpl : IObjectEventImpl
  {
    // Only non-null lists act as cache hits: when no factory is registered null is returned, and
    // if the dictionary already exists that null is stored, so the next call asks the registry
    // again.
    List<TEventImpl> results = null;
    Type implType = typeof(TEventImpl);

    if (eventImpls != null)
      results = (List<TEventImpl>) eventImpls[implType];
    if (results == null)
    {
      // Note: Load method for calling object event implementation factories and create objects.
      List<qwqhkr<IObjectImplFactory,string>> implFactories = TypeDefinition.Repository.ImplRegistry.GetObjectImplFactories(this.ObjType, implType);
      if (implFactories != null)
      {
        results = new List<TEventImpl>(implFactories.Count);
        for (int i = 0; i < implFactories.Count; i++)
        {
          IObject imp = implFactories[i].First.CreateObject (TypeDefinition.Repository, this);
          // Each created object is type-checked before the cast, so a factory returning the wrong
          // type throws an invalid implementation error and nothing is cached for this call.
          if (!implType.IsInstanceOfType (imp))
            ModelErrors.ThrowInvalidImplementationType(null,this.Id,this.ObjType.Name,implType.FullName,imp.GetType().FullName);
          results.Add((TEventImpl) (Object) imp);
        }
      }
      
      // store
      if (eventImpls == null && results != null)
        eventImpls = new System.Collections.Specialized.HybridDictionary();
      if (eventImpls != null)
        eventImpls[implType] = results;
    }
    return results;
  }

  /// <summary>
  /// FifoOrder runs handlers in the order the factories were listed; any other order runs them last
  /// to first. Handlers come from the GetEventImpls cache, and with none registered nothing
  /// happens.
  /// </summary>
  public void TriggerEvent<EventImpl,EventArgs>(EventArgs args, ObjectEventOrder order)
  where EventImpl : ICustomObjectEventImpl<EventArgs>
  {
    List<EventImpl> impList = this.GetEventImpls<EventImpl>();
    if (impList != null)
    {
      if (order == ObjectEventOrder.FifoOrder)
      {
        for (int i=0; i < impList.Count; i++)
          impList[i].Execute (args);
      }
      else
      {
        for (int i=impList.Count-1; i >= 0; i--)
          impList[i].Execute (args);
      }
    }
  }
  
  /// <summary>
  /// IObject itself yields this object; other interfaces come from the cache or, on a miss, from
  /// the factory the registry picks for this object and interface. A null result is stored but
  /// counts as a miss next time, and the type check below runs on every call, cached results
  /// included.
  /// </summary>
  public IObject QueryInterface (Type pInterfaceType)
  {
    ArgumentGuard.RequireNotNull("pInterfaceType",pInterfaceType);

    IObject result = null;

    if (pInterfaceType == typeof(IObject))
      result = this;
    else
    {
      if (interfaceImpls != null)
        result = (IObject) interfaceImpls[pInterfaceType];
    }

    if (result == null)
    {
      IObjectImplFactory factory = TypeDefinition.Repository.ImplRegistry.GetObjectImplFactory(this, pInterfaceType);
      if (factory != null)
        result = factory.CreateObject (TypeDefinition.Repository, this);
      
      // store
      if (interfaceImpls == null && result != null)
        interfaceImpls = new System.Collections.Specialized.HybridDictionary();
      if (interfaceImpls != null)
        interfaceImpls[pInterfaceType] = result;
    }

    if (result != null)
    {
      if (!pInterfaceType.IsInstanceOfType(result))
        ModelErrors.ThrowInvalidImplementationType(null,this.Id,this.ObjType.Name,pInterfaceType.FullName,result.GetType().FullName);
    }

    return result;
  }
  
  /// <summary>
  /// Returns null when no implementation exists; the cast cannot fail because QueryInterface has
  /// already checked the result against typeof(T).
  /// </summary>
  public T As<T>() 
  where T : class, IObject
  {
    return (T) QueryInterface(typeof(T));
  }
  
  public bool TryCast<T>(out T pObject) 
  where T : class, IObject
  {
    pObject = (T) QueryInterface(typeof(T));
    return pObject != null;
  }
  
  /// <summary>
  /// Unlike As, a missing implementation throws a cast-failed error instead of returning null.
  /// </summary>
  public T Cast<T>() 
  where T : class, IObject
  {
    T res;
    if (!TryCast<T> (out res))
      ModelErrors.ThrowCastFailed(null,this.Id,this.ObjType.Name,typeof(T).FullName);
    return res;
  }
  
  /// <summary>
  /// Returns null when TryCastBase finds nothing; errors raised inside TryCastBase still propagate.
  /// </summary>
  public T AsBase<T>(IObjType pObjType) 
  where T : class, IObject
  {
    T res;
    res = default(T);
    TryCastBase<T> (pObjType, out res);
    return res;
  }
  
  /// <summary>
  /// Looks up the implementation registered for the given object type rather than this object's own
  /// type, so asking for the same T with two different object types creates two cache entries. The
  /// Tuple key works in the dictionary because Tuple compares by its items.
  /// </summary>
  public bool TryCastBase<T>(IObjType pObjType, out T pBusinessObject) 
  where T : class, IObject
  {
    ArgumentGuard.RequireNotNull("pObjType",pObjType);
    TypeDefinition.Repository.EnsureObjTypeBelongs(pObjType);

    IObject imp = null;

    Type tt = typeof(T);

    if (tt == typeof(IObject))
      imp = this;
    else
    {
      if (baseImpls != null)
        imp = (IObject) baseImpls[Tuple.Create(tt,pObjType.Id)];
    }
    if (imp == null)
    {
      IObjectImplFactory factory = TypeDefinition.Repository.ImplRegistry.GetObjectImplFactory(pObjType,tt);
      if (factory != null)
        imp = factory.CreateObject (TypeDefinition.Repository, this);
      
      // store
      if (baseImpls == null && imp != null)
        baseImpls = new System.Collections.Specialized.HybridDictionary();
      if (baseImpls != null)
        baseImpls[Tuple.Create(tt,pObjType.Id)] = imp;
    }

    T ress = default(T);
    try 
    {
      // A null imp casts to null and makes the method return false; a non-null object of the wrong
      // type raises InvalidCastException, reported as an invalid implementation type with the
      // exception attached.
      ress = (T) (Object) imp; // C# specific cast required.
    }
    catch (InvalidCastException e)
    {
      ModelErrors.ThrowInvalidImplementationType(e,this.Id,pObjType.Name,tt.FullName,imp.GetType().FullName); 
    }
    pBusinessObject = ress;

    return pBusinessObject != null;
  }
  
  public T CastBase<T>(IObjType pObjType) 
  where T : class, IObject
  {
    T res;
    if (!TryCastBase<T> (pObjType, out res))
      ModelErrors.ThrowCastFailed(null,this.ObjectId,pObjType.Name,typeof(T).FullName);
    return res;
  }

  /// <summary>
  /// Builds the full ordered list for this relationship type by taking the current order, removing
  /// the relationship and reinserting it at index, then hands it to SetRelationshipIndices. For
  /// example current [R1,R2,R3] with R3 moved to index 0 gives [R3,R1,R2]. List.Insert throws
  /// ArgumentOutOfRangeException for an index below 0 or above count minus one.
  /// </summary>
  public void SetRelationshipIndex (RelDirection direction, IRelationship pRelationship, int index)
  {
    ArgumentGuard.RequireNotNull("pRelationship",pRelationship);
    TypeDefinition.Repository.EnsureRelationshipBelongs(pRelationship);
    
    IRelationship[] relationships = this.GetRelationships (pRelationship.RelType, direction);
    List<IRelationship> collection = new List<IRelationship> (relationships);
    if (!collection.Contains (pRelationship))
      ModelErrors.ThrowRelationshipNotConnected(null,ObjectId,pRelationship.Id,direction == RelDirection.Forward ? Direction.From : Direction.To);

    collection.Remove (pRelationship);
    collection.Insert (index, pRelationship);
    // Writing back into the array from GetRelationships is possible because one item was removed
    // and one inserted, so the length is unchanged.
    collection.CopyTo (relationships);

    this.SetRelationshipIndices (direction, relationships);
  }

  /// <summary>
  /// The array must list exactly the relationships of one type attached in the given direction:
  /// non-empty, no nulls, all from this repository, same RelType as the first element, connected at
  /// this object's end, and equal in count to the current set.
  /// </summary>
  public void SetRelationshipIndices (RelDirection direction, IRelationship[] aOrderedRelationships)
  {
    ArgumentGuard.RequireNotNull("aOrderedRelationships",aOrderedRelationships);
    if (aOrderedRelationships.Length == 0)
      ModelErrors.ThrowEmptyArgument(null,"aOrderedRelationships");
    Array.ForEach(aOrderedRelationships,(IRelationship pRel)=>
    {
      ArgumentGuard.RequireNotNull("aOrderedRelationships[i]",pRel);
    });
    
    Array.ForEach(aOrderedRelationships,new Action<IRelationship>(CheckRelationship));
    

    IRelType relType = aOrderedRelationships[0].RelType;
    // Forward ordering requires IsOrderedTo and reverse ordering requires IsOrderedFrom on the
    // relationship type; the first element's type is the one checked.
    if ((direction == global::RaltaDor.IceNet.Core.Model.RelDirection.Forward && !relType.IsOrderedTo) ||
      (direction == global::RaltaDor.IceNet.Core.Model.RelDirection.Reverse && !relType.IsOrderedFrom))
      ModelErrors.ThrowRelTypeNotOrdered(null,relType.Name,direction == RelDirection.Forward ? Direction.To : Direction.From);

    IRelationship[] currentRelationships = this.GetRelationships (relType, direction);

    if (currentRelationships.Length != aOrderedRelationships.Length)
      ModelErrors.ThrowRelationshipCountMismatch(null,ObjectId,aOrderedRelationships.Length, currentRelationships.Length);
    
    foreach (IRelationship aRelationship in aOrderedRelationships)
    {
      if (aRelationship.GetObject (direction == RelDirection.Forward ? Direction.From : Direction.To) != this)
        ModelErrors.ThrowRelationshipNotConnected(null,ObjectId,aRelationship.Id,direction == RelDirection.Forward ? Direction.From : Direction.To);
      
      if (aRelationship.RelType != relType)
        ModelErrors.ThrowRelTypeMismatch(null,ObjectId,aRelationship.Id,relType.Name);
      
      bool found = false;
      foreach (IRelationship currentRelationship in currentRelationships)
      {
        if (currentRelationship == aRelationship)
        {
          found = true;
          break;
        }
      }
      if (!found)
        ModelErrors.ThrowRelationshipNotConnected(null,ObjectId,aRelationship.Id,direction == RelDirection.Forward ? Direction.From : Direction.To);
    }

    // Reorders in place by moving each given relationship to the end of the shared list. Example:
    // cache [A1,B1,A2,A3] with order [A3,A1,A2] becomes [B1,A3,A1,A2], so other types keep their
    // relative order and GetRelationships for A then returns A3,A1,A2. The foreach casts each
    // element to the concrete Relationship type.
    List<Relationship> relationshipCache = (direction == RelDirection.Forward) ? ForwardRelationships : ReverseRelationships;

    foreach (Relationship relationship in aOrderedRelationships)
    {
      relationshipCache.Remove (relationship);
      relationshipCache.Add (relationship);
    }
  }

  /// <summary>
  /// The name overloads resolve the relationship type through the repository and delegate.
  /// </summary>
  public IRelationship GetSingleRelationship (string relTypeName, RelDirection direction)
  {
    return GetSingleRelationship (TypeDefinition.Repository.GetRelTypeByName(relTypeName), direction);
  }
  
  /// <summary>
  /// Throws a not-found error where the Try variant would return false.
  /// </summary>
  public IRelationship GetSingleRelationship (IRelType pRelType, RelDirection direction)
  {
    IRelationship pResult;
    if (!TryGetSingleRelationship (pRelType, direction, out pResult))
      ModelErrors.ThrowSingleRelationshipNotFound(null,Id,pRelType.Name,direction);
    return pResult;
  }
  
  public bool TryGetSingleRelationship (string relTypeName, RelDirection direction, out IRelationship pResult)
  {
    return TryGetSingleRelationship(TypeDefinition.Repository.GetRelTypeByName(relTypeName), direction, out pResult);
  }
  
  /// <summary>
  /// Scans the whole list without stopping, so when several relationships of the type exist the
  /// last one in list order is returned.
  /// </summary>
  public bool TryGetSingleRelationship (IRelType pRelType, RelDirection direction, out IRelationship pResult)
  {
    ArgumentGuard.RequireNotNull("pRelType",pRelType);
    TypeDefinition.Repository.EnsureRelTypeBelongs(pRelType);

    pResult = null;

    if (direction == RelDirection.Forward)
    {
      foreach (IRelationship rel in ForwardRelationships)
        if (rel.RelType == pRelType)
          pResult = rel;
    }
    else
    {
      foreach (IRelationship rel in ReverseRelationships)
        if (rel.RelType == pRelType)
          pResult = rel;
    }

    return pResult != null;
  }
  
  public IRelationship[] GetRelationships (string relTypeName, RelDirection direction)
  {
    return GetRelationships(TypeDefinition.Repository.GetRelTypeByName(relTypeName), direction);
  }
  
  /// <summary>
  /// Filters the chosen list by reference equality on RelType and returns a new array in list
  /// order, so changing the array does not change the lists.
  /// </summary>
  public IRelationship[] GetRelationships (IRelType pRelType, RelDirection direction)
  {
    ArgumentGuard.RequireNotNull("pRelType",pRelType);
    TypeDefinition.Repository.EnsureRelTypeBelongs(pRelType);

    List<IRelationship> results = new List<IRelationship>();
    List<Relationship> relationshipCache = (direction == RelDirection.Forward) ? ForwardRelationships : ReverseRelationships;
    foreach (IRelationship relationship in relationshipCache)
    {
      if (relationship.RelType == pRelType)
        results.Add (relationship);
    }
    return results.ToArray();
  }

  /// <summary>
  /// Returns relationships of every type in one direction, in list order.
  /// </summary>
  public IRelationship[] GetRelationships (RelDirection direction)
  {
    return CollectionExtensions.ConvertToArray<Relationship,IRelationship>((direction == RelDirection.Forward) ? ForwardRelationships : ReverseRelationships);
  }
  
  public object GetAttrValue (string declaringTypeName, string attrDefName)
  {
    bool isAssigned;
    return GetAttrValue (declaringTypeName, attrDefName, out isAssigned);
  }
  
  public object GetAttrValue (IAttrDef pAttrDef)
  {
    bool isAssigned;
    return GetAttrValue (pAttrDef, out isAssigned);
  }

  /// <summary>
  /// Resolves the definition by declaring type name and attribute name, then uses the definition
  /// overload.
  /// </summary>
  public object GetAttrValue (string declaringTypeName, string attrDefName, out bool isAssigned)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);
    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    return GetAttrValue (attrDef, out isAssigned);
  }

  /// <summary>
  /// Table-storage attributes are refused here; they are reachable only through the table methods.
  /// For an attribute never set, or set to null, the result is DefaultValues.GetDefaultValue for
  /// its value type and isAssigned is false.
  /// </summary>
  public object GetAttrValue (IAttrDef pAttrDef, out bool isAssigned)
  {
    ArgumentGuard.RequireNotNull("pAttrDef",pAttrDef);
    TypeDefinition.Repository.EnsureAttrDefBelongs(pAttrDef);

    if (pAttrDef.StorageType == AttrStorageType.Table)
      ModelErrors.ThrowStorageTypeNotSupported(null,ObjectId,pAttrDef.ObjType.Name,pAttrDef.Name);

    object result = null;
    object value = null;
    if (AttrValues != null && AttrValues.TryGetValue(pAttrDef.Id, out value))
    {
      result = value;
      isAssigned = true;
    }
    else 
    {
      result = DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
      isAssigned = false;
    }
    
    return result;
  }

  /// <summary>
  /// Returns the assigned flag, not whether the value is non-null; when false, value still holds
  /// the default.
  /// </summary>
  public bool TryGetAttrValue (IAttrDef pAttrDef, out object value)
  {
    bool isAssigned;
    value = GetAttrValue (pAttrDef, out isAssigned);
    return isAssigned;
  }

  public bool TryGetAttrValue (IAttrDef pAttrDef, out string value)
  {
    ArgumentGuard.RequireNotNull("pAttrDef",pAttrDef);

    // Enum attributes are stored as strings, so the string overload accepts both value types.
    if (pAttrDef.AttrType.ValueType != AttrValueType.String && 
      pAttrDef.AttrType.ValueType != AttrValueType.Enum)
      ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,pAttrDef.AttrType.ValueType,typeof(string));
    
    // The value type check above runs before the lookup, so a definition of another value type
    // throws even when nothing is assigned.
    bool isAssigned;
    object dbval = this.GetAttrValue (pAttrDef, out isAssigned);
    if (isAssigned)
    {
      // Note: this check is redundant for with each access the attribute has been properly checked upon assignment, by construction.
      // this is still an engineering check
      if (!(dbval is string))
        ModelErrors.ThrowInternalError(null,String.Format("CObjectImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                                              pAttrDef.ObjType.Name,pAttrDef.Name));
      value = (string) dbval;
      // this is not null. if null, isAssigned must be false.
    }
    else 
    {
      value = (string) DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
    }
    
    return isAssigned;
  }

  public bool TryGetAttrValue (IAttrDef pAttrDef, out bool value)
  {
    ArgumentGuard.RequireNotNull("pAttrDef",pAttrDef);
    
    if (pAttrDef.AttrType.ValueType != AttrValueType.Bool)
      ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,pAttrDef.AttrType.ValueType,typeof(bool));
    
    bool isAssigned;
    object dbval = this.GetAttrValue (pAttrDef, out isAssigned);
    if (isAssigned)
    {
      // Note: this check is redundant for with each access the attribute has been properly checked upon assignment, by construction.
      // this is still an engineering check
      if (!(dbval is bool))
        ModelErrors.ThrowInternalError(null,String.Format("CObjectImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                                              pAttrDef.ObjType.Name,pAttrDef.Name));
      value = (bool) dbval;
      // this is not null. if null, isAssigned must be false.
    }
    else 
    {
      // Unboxing to bool needs the default for Bool to be a boxed bool; the long, double and
      // DateTime overloads rely on the same for their types.
      value = (bool) DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
    }
    
    return isAssigned;
  }

  public bool TryGetAttrValue (IAttrDef pAttrDef, out long value)
  {
    ArgumentGuard.RequireNotNull("pAttrDef",pAttrDef);
    
    // Integer attributes are held as long; CheckAttrValue accepts only long on write, so the check
    // below matches it.
    if (pAttrDef.AttrType.ValueType != AttrValueType.Integer)
      ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,pAttrDef.AttrType.ValueType,typeof(long));
    
    bool isAssigned;
    object dbval = this.GetAttrValue (pAttrDef, out isAssigned);
    if (isAssigned)
    {
      // Note: this check is redundant for with each access the attribute has been properly checked upon assignment, by construction.
      // this is still an engineering check
      if (!(dbval is long))
        ModelErrors.ThrowInternalError(null,String.Format("CObjectImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                                              pAttrDef.ObjType.Name,pAttrDef.Name));
      value = (long) dbval;
      // this is not null. if null, isAssigned must be false.
    }
    else 
    {
      value = (long) DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
    }
    
    return isAssigned;
  }

  public bool TryGetAttrValue (IAttrDef pAttrDef, out double value)
  {
    ArgumentGuard.RequireNotNull("pAttrDef",pAttrDef);
    
    // Real values are held as double and were checked on write to be finite.
    if (pAttrDef.AttrType.ValueType != AttrValueType.Real)
      ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,pAttrDef.AttrType.ValueType,typeof(double));
    
    bool isAssigned;
    object dbval = this.GetAttrValue (pAttrDef, out isAssigned);
    if (isAssigned)
    {
      // Note: this check is redundant for with each access the attribute has been properly checked upon assignment, by construction.
      // this is still an engineering check
      if (!(dbval is double))
        ModelErrors.ThrowInternalError(null,String.Format("CObjectImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                                              pAttrDef.ObjType.Name,pAttrDef.Name));
      value = (double) dbval;
      // this is not null. if null, isAssigned must be false.
    }
    else 
    {
      value = (double) DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
    }
    return isAssigned;
  }

  public bool TryGetAttrValue (IAttrDef pAttrDef, out DateTime value)
  {
    ArgumentGuard.RequireNotNull("pAttrDef",pAttrDef);
    
    if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime)
      ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,pAttrDef.AttrType.ValueType,typeof(DateTime));
    
    bool isAssigned;
    object dbval = this.GetAttrValue (pAttrDef, out isAssigned);
    if (isAssigned)
    {
      // Note: this check is redundant for with each access the attribute has been properly checked upon assignment, by construction.
      // this is still an engineering check
      if (!(dbval is DateTime))
        ModelErrors.ThrowInternalError(null,String.Format("CObjectImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                                              pAttrDef.ObjType.Name,pAttrDef.Name));
      value = (DateTime) dbval;
      // this is not null. if null, isAssigned must be false.
    }
    else 
    {
      value = (DateTime) DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
    }
    return isAssigned;
  }

  /// <summary>
  /// Each name-based overload resolves the definition the same way and reuses the matching typed
  /// overload, so type and storage checks are the same.
  /// </summary>
  public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out object value)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);

    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    return TryGetAttrValue (attrDef, out value);
  }
  
  public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out string value)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);
    
    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    return TryGetAttrValue (attrDef, out value);
  }
  
  public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out bool value)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);
    
    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    return TryGetAttrValue (attrDef, out value);
  }
  
  public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out long value)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);
    
    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    return TryGetAttrValue (attrDef, out value);
  }
  
  public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out double value)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);
    
    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    return TryGetAttrValue (attrDef, out value);
  }
  
  public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out DateTime value)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);
    
    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    return TryGetAttrValue (attrDef, out value);
  }
  
  public void SetAttrValue (string declaringTypeName, string attrDefName, object value)
  {
    ArgumentGuard.RequireValidString("declaringTypeName",declaringTypeName,true);
    ArgumentGuard.RequireValidString("attrDefName",attrDefName,true);
    IAttrDef attrDef = TypeDefinition.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName); 
    this.SetAttrValue (attrDef, value);
  }
  
  /// <summary>
  /// Null clears the value so later reads report unassigned and return the default; any other value
  /// is type-checked by CheckAttrValue before being stored. The dictionary is created even when
  /// only removing.
  /// </summary>
  public void SetAttrValue (IAttrDef pAttrDef, object value)
  {
    ArgumentGuard.RequireNotNull("pAttrDef",pAttrDef);
    TypeDefinition.Repository.EnsureAttrDefBelongs(pAttrDef);
    
    if (AttrValues == null)
      AttrValues = new Dictionary<string,object>();
    if (value != null)
    {
      this.CheckAttrValue (pAttrDef, value);
      AttrValues[pAttrDef.Id] = value;
    }
    else
      AttrValues.Remove (pAttrDef.Id);
  }

  /// <summary>
  /// Produces one entry per non-table attribute definition from GetAttrDefs(true), in that order,
  /// with unassigned ones filled with defaults and IsValueAssigned false; CopyTo passes this array
  /// straight to the clone's SetAttrValues.
  /// </summary>
  public AttrValue[] GetAttrValues()
  {
    IAttrDef[] attrDefs = TypeDefinition.GetAttrDefs(true);

    List<AttrValue> results = new List<AttrValue> (attrDefs.Length);

    foreach (IAttrDef attrDef in attrDefs)
    {
      if (attrDef.StorageType != AttrStorageType.Table)
      {
        AttrValue value;
        value = new AttrValue();
        value.AttrDef = attrDef;
        object persVal = null;
        if (AttrValues != null && AttrValues.TryGetValue (attrDef.Id, out persVal))
        {
          value.Value = persVal;
          value.IsValueAssigned = true;
        }
        else
        {
          value.Value = DefaultValues.GetDefaultValue(attrDef.AttrType.ValueType);
          value.IsValueAssigned = false;
        }

        results.Add (value);
      }
    }
    return results.ToArray();
  }

  /// <summary>
  /// Enforces the held representation per value type: string for String and Enum, bool for Bool,
  /// long for Integer, double for Real and DateTime for DateTime. Value types not listed pass
  /// without checks.
  /// </summary>
  protected void CheckAttrValue (IAttrDef pAttrDef, object attrValue)
  {
    AttrValueType attrValueType = pAttrDef.AttrType.ValueType; 
    
    // string
    if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum)
    {
      if (!(attrValue is string))
        ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,attrValueType,attrValue.GetType());
      
      // The length limit applies only to Standard storage on types that are not bulk; other
      // storage kinds and bulk types skip it.
      if (pAttrDef.StorageType == AttrStorageType.Standard && !pAttrDef.ObjType.IsBulk)
        ArgumentGuard.RequireMaxLength("attrValue",(string)attrValue,DefaultValues.MaxAttrValueLength);
      ArgumentGuard.RequireInteger("attrValue",(string)attrValue);
    }
    // bool
    else if (attrValueType == AttrValueType.Bool)
    {
      if (!(attrValue is bool))
        ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,attrValueType,attrValue.GetType());
    }
    // long
    else if (attrValueType == AttrValueType.Integer)
    {
      if (!(attrValue is long))
        ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,attrValueType,attrValue.GetType());
    }
    // double
    else if (attrValueType == AttrValueType.Real)
    {
      if (!(attrValue is double))
        ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,attrValueType,attrValue.GetType());
      double d = (double)attrValue;
      // NaN and both infinities are refused, so Real values written through these setters are
      // finite.
      if (double.IsNaN (d) || double.IsNegativeInfinity (d) || double.IsPositiveInfinity (d))
        ModelErrors.ThrowInvalidDoubleValue(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name);
    }
    // DateTime
    else if (attrValueType == AttrValueType.DateTime)
    {
      if (!(attrValue is DateTime))
        ModelErrors.ThrowAttrValueTypeMismatch(null,Id,pAttrDef.ObjType.Name,pAttrDef.Name,attrValueType,attrValue.GetType());
    }
  }

  /// <summary>
  /// Validates every element first with CheckAttrValueArg, then writes one by one, so an element
  /// failing the membership or value check below leaves earlier elements already written.
  /// Unassigned elements remove the stored value, and an empty array changes nothing and leaves
  /// AttrValues null if it was.
  /// </summary>
  public void SetAttrValues (AttrValue[] aValues)
  {
    ArgumentGuard.RequireNotNull("aValues",aValues);
    Array.ForEach (aValues,new Action<AttrValue>(CheckAttrValueArg));

    IAttrDef[] attrDefs = TypeDefinition.GetAttrDefs(true);

    if (AttrValues == null && aValues.Length != 0)
      AttrValues = new Dictionary<string,object>();

    foreach (AttrValue pValues in aValues)
    {
      // Membership is by reference against this type's definitions, so a definition of an
      // unrelated type from the same repository is rejected here.
      if (Array.FindIndex(attrDefs,(IAttrDef attrDef)=>attrDef == pValues.AttrDef) < 0)
        ModelErrors.ThrowAttrDefNotOfObjType(null,this.Id,this.ObjType.Name,pValues.AttrDef.ObjType.Name,pValues.AttrDef.Name);

      if (pValues.AttrDef.StorageType == AttrStorageType.Table)
        ModelErrors.ThrowStorageTypeNotSupported(null,this.Id,pValues.AttrDef.ObjType.Name,pValues.AttrDef.Name);
    
      if (pValues.IsValueAssigned)
      {
        this.CheckAttrValue (pValues.AttrDef, pValues.Value);
        AttrValues[pValues.AttrDef.Id] = pValues.Value;
      }
      else
        AttrValues.Remove (pValues.AttrDef.Id);
    }
  }

  /// <summary>
  /// Returns copied rows with unassigned cells filled with the default for their value type; the
  /// defaults go into the copy only, so TableRows keeps its cells unassigned.
  /// </summary>
  public List<AttrValue[]> GetTableAttrValues()
  {
    if (TableRows == null)
      TableRows = new List<AttrValue[]>();
    List<AttrValue[]> results = CopyTableRows(TableRows);
    foreach (AttrValue[] thDefWithValues in results) 
    {
      for (int i = 0; i < thDefWithValues.Length; i++) 
      {
        AttrValue value = thDefWithValues[i];
        if (!value.IsValueAssigned)
          value.Value = DefaultValues.GetDefaultValue(value.AttrDef.AttrType.ValueType);
        thDefWithValues[i] = value;
      }
    }
    return results;
  }
  
  /// <summary>
  /// Gives one unassigned AttrValue with a null value per table-storage definition, in GetAttrDefs
  /// order, as a template for rows passed to SetTableAttrValues.
  /// </summary>
  public AttrValue[] GetTableAttrTemplateRow()
  {
    IAttrDef[] attrDefs = TypeDefinition.GetAttrDefs(true);

    List<IAttrDef> tableValuesList = new List<IAttrDef>();

    foreach (IAttrDef attrDef in attrDefs)
    {
      if (attrDef.StorageType == AttrStorageType.Table)
        tableValuesList.Add (attrDef);
    }
    return tableValuesList.ConvertAll(new Converter<IAttrDef,AttrValue>(delegate(IAttrDef pAttrDef) 
    {
      return new AttrValue(pAttrDef,null,false);
    })).ToArray();
  }

  /// <summary>
  /// All rows are validated before anything is stored, and the stored rows are a new list with new
  /// row arrays, so a failure leaves TableRows unchanged and later changes to the caller's list or
  /// arrays do not reach this object.
  /// </summary>
  public void SetTableAttrValues (List<AttrValue[]> ltValues)
  {
    ArgumentGuard.RequireNotNull("ltValues",ltValues);
    foreach (AttrValue[] dTableTuple in ltValues)
    {
      ArgumentGuard.RequireNotNull("ltValues[i]",dTableTuple);
      foreach (AttrValue pairs in dTableTuple)
      {
        TypeDefinition.Repository.EnsureAttrDefBelongs (pairs.AttrDef);
        if (pairs.IsValueAssigned)
          CheckAttrValue (pairs.AttrDef, pairs.Value);
      }
    }

    IAttrDef[] attrDefs = TypeDefinition.GetAttrDefs(true);
    List<string> attrDefIds = new List<string>(attrDefs.Length);

    // We must not write attributes over the persistent column storage attributes, of course.
    if (ltValues.Count > 0)
      for (int i = 0; i < ltValues[0].Length; i++) 
      {
        // The first row defines the columns: each must be table storage and belong to this type,
        // and its Ids are recorded in order.
        if (ltValues[0][i].AttrDef.StorageType != AttrStorageType.Table)
          ModelErrors.ThrowStorageTypeNotSupported(null,ObjectId,ltValues[0][i].AttrDef.ObjType.Name,ltValues[0][i].AttrDef.Name);
        if (Array.FindIndex(attrDefs,(IAttrDef attrDef)=>attrDef == ltValues[0][i].AttrDef) < 0)
          ModelErrors.ThrowAttrDefNotOfObjType(null,ObjectId,TypeDefinition.Name,ltValues[0][i].AttrDef.ObjType.Name,ltValues[0][i].AttrDef.Name);
        attrDefIds.Add (ltValues[0][i].AttrDef.Id);
      }
    
    // Every row, the first included, is compared column by column with those Ids; a row longer
    // than the first indexes past attrDefIds and throws ArgumentOutOfRangeException, while a
    // shorter row passes. An empty list stores no rows.
    foreach (AttrValue[] dTableTuple in ltValues)
    {
      for (int i=0; i < dTableTuple.Length; i++)
        if (dTableTuple[i].AttrDef.Id != attrDefIds[i])
          ModelErrors.ThrowTableColumnMismatch(null,ObjectId);
    }

    TableRows = CopyTableRows(ltValues);
  }

  /// <summary>
  /// Builds a new list and a new array per row holding the same elements.
  /// </summary>
  private List<AttrValue[]> CopyTableRows (List<AttrValue[]> rows)
  {
    return rows.ConvertAll(new Converter<AttrValue[],AttrValue[]>(delegate(AttrValue[] ltTableValues)
    {
      return Array.ConvertAll(ltTableValues,(AttrValue tableValue)=>tableValue);
    }));
  }

  
  /// <summary>
  /// Annotation objects and a target folder whose Id is "a.0" are refused before the ownership
  /// check. Both folders are cast to the concrete Folder type to reach their Objects lists.
  /// </summary>
  public void MoveTo (IFolder pFolder)
  {
    ArgumentGuard.RequireNotNull("pFolder",pFolder);
    if (IsOf("Core.Annotation") || pFolder.Id == "a.0")
      ModelErrors.ThrowOperationNotSupported(null,"IObject.MoveTo");
    TypeDefinition.Repository.EnsureFolderBelongs (pFolder);
    
    // Captured before ParentFolder changes so move handlers receive the folder the object came
    // from.
    IFolder sourceFolder = Folder;
    
    ((Folder) ParentFolder).Objects.Remove (this);
    ParentFolder = (Folder) pFolder;
    ((Folder) ParentFolder).Objects.Add (this);

    OnAfterMove (sourceFolder);
  }

  /// <summary>
  /// Move handlers run in list order, after the object is already in its new folder.
  /// </summary>
  private void OnAfterMove (IFolder sourceFolder)
  {
    List<IObjectEventMoveImpl> impList = this.GetEventImpls<IObjectEventMoveImpl>();
    if (impList != null)
    {
      foreach (IObjectEventMoveImpl p in impList)
        p.AfterMove (sourceFolder);
    }
  }

  /// <summary>
  /// Creates a new object of the same type in the target folder with this Name and Description,
  /// then copies the non-table attribute values; this method itself copies no table rows,
  /// relationships, keys or XMF content. Copy handlers then run on the clone.
  /// </summary>
  public virtual IObject CopyTo (IFolder pFolder)
  {
    ArgumentGuard.RequireNotNull("pFolder",pFolder);
    TypeDefinition.Repository.EnsureFolderBelongs (pFolder);

    if (IsOf("Core.Annotation") || pFolder.Id == "a.0")
      ModelErrors.ThrowOperationNotSupported(null,"IObject.CopyTo");
    
    IObject clone = TypeDefinition.CreateObject (pFolder, Name, Description);
    AttrValue[] attributes = GetAttrValues ();

    clone.SetAttrValues (attributes);
    OnAfterCopy (clone);
    return clone;
  }

  private void OnAfterCopy (IObject copiedObject)
  {
    StoredObject clone = copiedObject as StoredObject;
    // A clone that is not a StoredObject is an internal error, because the copy handlers are read
    // from StoredObject.GetEventImpls.
    if (!(copiedObject is StoredObject))
      ModelErrors.ThrowInternalError(null,"Cloning object [ID="+this.Id+"] did not result in a CObjectImpl instance.");
      
    // Handlers are taken from the clone, not the source, and run last to first; each receives the
    // source object.
    List<IObjectEventCopyImpl> impList = clone.GetEventImpls<IObjectEventCopyImpl>();
    if (impList != null)
    {
      for (int i=impList.Count-1; i >= 0; i--)
        impList[i].AfterCopy (this);
    }
  }

  /// <summary>
  /// Destroys every relationship whose type the new object type does not allow in that direction,
  /// clears the three implementation caches because their entries were resolved for the old type,
  /// and switches TypeDefinition. Old attribute values stay in AttrValues until
  /// RemoveObsoleteAttrValues removes those that no longer apply. Returns this same instance.
  /// </summary>
  public virtual IObject ChangeObjType (IObjType pObjType)
  {
    if (IsOf("Core.Annotation"))
      ModelErrors.ThrowOperationNotSupported(null,"IObject.ChangeObjType");
    
    ArgumentGuard.RequireNotNull("pObjType",pObjType);
    TypeDefinition.Repository.EnsureObjTypeBelongs (pObjType);

    IRelType[] aOutgoing = pObjType.GetRelTypes (RelDirection.Forward,true);
    IRelType[] aIncomig = pObjType.GetRelTypes (RelDirection.Reverse,true);
    
    // Iterates the array from GetRelationships rather than the list itself, so the loop does not
    // walk the list that Destroy calls may change.
    foreach (IRelationship relationship in GetRelationships (RelDirection.Forward))
    {
      IRelType relType = relationship.RelType;
      if (Array.IndexOf (aOutgoing, relType) < 0)
        relationship.Destroy();
    }

    foreach (IRelationship relationship in GetRelationships (RelDirection.Reverse))
    {
      IRelType relType = relationship.RelType;
      if (Array.IndexOf (aIncomig, relType) < 0)
        relationship.Destroy();
    }

    interfaceImpls = null;
    baseImpls = null;
    eventImpls = null;
    TypeDefinition = (ObjectType)pObjType;

    return this;
  }


  /// <summary>
  /// Order matters: destroy handlers run while the object is still fully connected, then
  /// relationships in both directions are destroyed, the object leaves its folder or annotation
  /// containers, its id and key entries leave the repository maps, and finally it is marked
  /// invalid. KeyNames itself is not cleared, so GetKeys still lists the old keys.
  /// </summary>
  public virtual void Destroy()
  {
    OnBeforeDestroy();
    foreach (IRelationship relationship in GetRelationships (RelDirection.Forward))
      relationship.Destroy();
    foreach (IRelationship relationship in GetRelationships (RelDirection.Reverse))
      relationship.Destroy();

    if (IsOf("Core.Annotation"))
    {
      Annotations.Children.Remove(this);
      LegacyAnnotations.AnnotationObjects.Remove(this);
    }
    else
      ((Folder) ParentFolder).Objects.Remove (this);

    // delete the id map entry
    TypeDefinition.Repository.ObjectsById.Remove(ObjectId);

    // delete the old keys
    if (KeyNames != null)
    {
      foreach (string key in KeyNames)
      {
        TypeDefinition.Repository.ObjectsByKey.Remove(key);
      }
    }

    Invalidate();
  }

  private void OnBeforeDestroy()
  {
    List<IObjectEventDestroyImpl> impList = this.GetEventImpls<IObjectEventDestroyImpl>();
    if (impList != null)
    {
      foreach (IObjectEventDestroyImpl p in impList)
        p.BeforeDestroy();
    }
  }

  /// <summary>
  /// Same relationship teardown as Destroy, without handlers and without removing the object
  /// itself.
  /// </summary>
  public virtual void DestroyRelationships()
  {
    foreach (IRelationship relationship in GetRelationships (RelDirection.Forward))
      relationship.Destroy();
    foreach (IRelationship relationship in GetRelationships (RelDirection.Reverse))
      relationship.Destroy();
  }

  /// <summary>
  /// Returns a new array, so callers cannot change KeyNames through it; an object without keys
  /// gives an empty array.
  /// </summary>
  public string[] GetKeys()
  {
    if (KeyNames == null)
    {
      return new string[0];
    }

    return KeyNames.ToArray();
  }

  /// <summary>
  /// Keys are unique across the repository: any existing entry in ObjectsByKey, even one already
  /// owned by this object, throws a duplicate key error. The repository map and KeyNames are then
  /// updated together.
  /// </summary>
  public void AddKey(string key)
  {
    ArgumentGuard.RequireValidString("key",key,true);
    ArgumentGuard.RequireMaxLength("key",key,DefaultValues.MaxKeyLength);
    ArgumentGuard.RequireInteger("key",key);
        

    if (TypeDefinition.Repository.ObjectsByKey.ContainsKey(key))
      ModelErrors.ThrowDuplicateKey(null,key);

    if (KeyNames == null)
      KeyNames = new List<string>();

    TypeDefinition.Repository.ObjectsByKey[key] = this;
    KeyNames.Add(key);
  }

  /// <summary>
  /// Only keys in this object's KeyNames can be deleted; otherwise a not-found error is raised and
  /// the repository map is untouched.
  /// </summary>
  public void DeleteKey(string key)
  {
    ArgumentGuard.RequireValidString("key",key,true);

    if (KeyNames == null || !KeyNames.Remove(key))
      ModelErrors.ThrowKeyNotFound(null,ObjectId,key);

    TypeDefinition.Repository.ObjectsByKey.Remove(key);
  }

  /// <summary>
  /// Always reports unlocked with an empty user and the undefined date, independent of LockerName
  /// and LockedTimestamp.
  /// </summary>
  public void GetLockInfo (out bool isLocked, out string userId, out DateTime timestamp)
  {
    isLocked = false;
    userId = "";
    timestamp = DateDefaults.Undefined;
  }

  public bool IsLocked
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Refuses annotation objects; for any other object no lock state changes here.
  /// </summary>
  public void Lock (string userId)
  {
    if (IsOf("Core.Annotation"))
      ModelErrors.ThrowOperationNotSupported(null,"IObject.Lock");
  }

  public void UnLock()
  {
    if (IsOf("Core.Annotation"))
      ModelErrors.ThrowOperationNotSupported(null,"IObject.Unlock");
  }

  #endregion

  #region IObjectImpl Members

  /// <summary>
  /// Concatenates onto existing content; the first call stores the caller's array reference itself
  /// rather than a copy.
  /// </summary>
  public void AppendXmfContent (byte[] aXmfContent)
  {
    ArgumentGuard.RequireNotNull("aXmfContent",aXmfContent);
    if (XmfContent != null)
      XmfContent = CollectionExtensions.ConcatArrays(XmfContent,aXmfContent);
    else 
      XmfContent = aXmfContent;
  }
  
  public void ClearXmfContent ()
  {
    XmfContent = null;
  }

  /// <summary>
  /// Returns the stored array itself when present, so changes made by the caller alter the buffer;
  /// no content gives a fresh empty array.
  /// </summary>
  public byte[] GetXmfContent ()
  {
    byte[] results = null;
    if (XmfContent != null)
      results = XmfContent;
    else 
      results = new byte[0];
    return results;
  }

  // The XMF content under the names of CObjectImpl, IBaseObject and IBlobObject.

  public void AppendAttrValue (byte[] aContent) { AppendXmfContent(aContent); }
  public void DeleteAttrValues () { ClearXmfContent(); }
  public byte[] GetMessagesData () { return GetXmfContent(); }

  /// <summary>
  /// Audit trail content is the same buffer: RetraceCreate starts it empty and each update appends
  /// to it.
  /// </summary>
  public void RetraceCreate () { ClearXmfContent(); }
  public void RetraceUpdateAuditTrailContent (byte[] aXmlContent) { AppendXmfContent(aXmlContent); }
  public byte[] RetraceReadAuditTrailContent () { return GetXmfContent(); }

  /// <summary>
  /// Replaces the content by clearing then appending; a null argument fails after the clear and
  /// leaves the buffer empty.
  /// </summary>
  public void SetBlob (byte[] aContent)
  {
    ClearXmfContent();
    AppendXmfContent(aContent);
  }
  public byte[] GetBlob () { return GetXmfContent(); }

  #endregion

  /// <summary>
  /// Taken from the current type definition, so it follows any ChangeObjType.
  /// </summary>
  public IRepository Repository
  {
    get { return TypeDefinition.Repository; }
  }

  #region IXmlPropertyUpdater Members

  /// <summary>
  /// Collects obsolete Ids into a separate list before removing, because removing from a Dictionary
  /// while enumerating its Keys throws. An Id is obsolete when its definition's declaring type is
  /// neither this object's type nor one of its supertypes, as can happen after ChangeObjType.
  /// </summary>
  public void RemoveObsoleteAttrValues()
  {
    if (AttrValues != null)
    {
      CollectionExtensions.CopyWhere<string,List<string>>(AttrValues.Keys,new List<string>(),new Predicate<string>(IsObsoleteAttrDefId)).ForEach(new Action<string>(RemoveAttrValue));
    }
  }

  #endregion

  #region IXmlAuditPropertyUpdater Members

  /// <summary>
  /// Audit setters store the values as given after validating the name; createdBy and changedBy
  /// pass the same flag as Name.
  /// </summary>
  public void UpdateCreated (string createdBy, DateTime createdOn)
  {
    ArgumentGuard.RequireValidString("createdBy",createdBy,true);
    this.CreatorName = createdBy;
    this.CreatedTimestamp = createdOn;
  }

  public void UpdateChanged (string changedBy, DateTime changedOn)
  {
    ArgumentGuard.RequireValidString("changedBy",changedBy,true);
    this.ModifierName = changedBy;
    this.ModifiedTimestamp = changedOn;
  }

  public void UpdateLocked (string lockedBy, DateTime lockedOn)
  {
    ArgumentGuard.RequireValidString("lockedBy",lockedBy,false);  // null value set for unlocked case as well
    this.LockerName = lockedBy;
    this.LockedTimestamp = lockedOn;
  }

  private void CheckRelationship (IRelationship pRelationship)
  {
    TypeDefinition.Repository.EnsureRelationshipBelongs(pRelationship);
  }

  /// <summary>
  /// Per-element checks for SetAttrValues: a definition is required, an assigned value must be
  /// non-null, table storage is refused and the definition must come from this repository. An
  /// unassigned element may carry any value, since it only causes removal.
  /// </summary>
  private void CheckAttrValueArg (AttrValue attrValue)
  {
    ArgumentGuard.RequireNotNull("aValues[i].AttrDef",attrValue.AttrDef);
    if (attrValue.IsValueAssigned)
      ArgumentGuard.RequireNotNull("aValues[i].Value",attrValue.Value);
    
    if (attrValue.AttrDef.StorageType == AttrStorageType.Table)
      ModelErrors.ThrowStorageTypeNotSupported(null,Id,attrValue.AttrDef.ObjType.Name,attrValue.AttrDef.Name);
    TypeDefinition.Repository.EnsureAttrDefBelongs (attrValue.AttrDef);
  }

  private bool IsObsoleteAttrDefId (string attrDefId)
  {
    return !IsOf(TypeDefinition.Repository.GetObjAttrDefById(attrDefId).ObjType);
  }

  private void RemoveAttrValue (string attrDefId)
  {
    AttrValues.Remove (attrDefId);
  }

  #endregion
}
