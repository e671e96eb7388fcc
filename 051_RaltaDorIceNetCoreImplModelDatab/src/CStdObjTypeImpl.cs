using RaltaDor.IceNet.CoreImpl.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
  /// <summary>
  /// Object type of the database structure (server-based).
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
  public class CStdObjTypeImpl : aqdjtm, IObjType, IAnnotationTarget
  {
    void aqdjtm.kvktxw() => Invalidate();
    void aqdjtm.kvktxx(aqdjtm pSubtype) => _AddSubtype2(pSubtype);
    void aqdjtm.kvktxy(aqdjtm pSubtype) => _RemoveSubtype2(pSubtype);
    void aqdjtm.kvktxz(aqdjth role) => AddRole(role);
    void aqdjtm.kvktya(aqdjth role) => RemoveRole(role);
    aqdjtp aqdjtm.kvktye(ObjectRecord sRecord) => _CreateObject(sRecord);
    IObject aqdjtm.kvktyf(AnnotationRecord sRecord) => _CreateAnnotation(sRecord);
    ObjectStorageType aqdjtm.yempfp => StorageType;
    bool aqdjtm.yempfq { get => IsExtended; set => IsExtended = value; }
    void aqdjtm.kvktyb(IAttrDef pAttrDef) => _AddAttrDef(pAttrDef);
    void aqdjtm.kvktyd(IAttrDef pAttrDef) => _RemoveAttrDef(pAttrDef);
    IDatabase aqdjtm.yempfr => Database;
    aqdjtv aqdjtm.yempfs => AnyRepository;
    private string mId;
    private string mName;
    private string mDisplayName;
    private string mDescription;
    private bool mIsValid;

    private bool mSupertypesRead = false;
    private List<IObjType> mSupertypes = new List<IObjType>();

    private bool mSubtypesRead = false;
    private List<IObjType> mSubtypes = new List<IObjType>();

    private bool mRelTypesOutputsRead = false;
    private List<IRelType> mRelTypesOutputs = new List<IRelType>();

    private bool mRelTypesInputsRead = false;
    private List<IRelType> mRelTypesInputs = new List<IRelType>();

    private bool mAttrDefsRead = false;
    private List<IAttrDef> mAttrDefs = new List<IAttrDef>();

    private bool mIsAbstract;
    private bool mIsBulk;
    private bool mIsExtended;

    private string mPackId;
    private aqdjtv mAnyRepository;


    /// <summary>
    /// CStdObjTypeImpl holds the information about a <b>ObjType</b> instance from the database.
    /// </summary>
    /// <param name="pRepository">The repository.</param>
    /// <param name="packId">The pack id.</param>
    /// <param name="id">The Id (primary key) of the database record.</param>
    /// <param name="name">Object type name.</param>
    /// <param name="displayName">Display name.</param>
    /// <param name="description">Description.</param>
    /// <param name="isAbstract">Abstract flag.</param>
    /// <param name="isBulk">Bulk flag.</param>
    /// <param name="isExtended">Extended flag.</param>
    /// <param name="isJustCreated">Indicates if the object is to be created.</param>
    public CStdObjTypeImpl(aqdjtv pRepository, string packId,
      string id, string name, string displayName, string description,
      bool isAbstract, bool isBulk, bool isExtended, bool isJustCreated)
    {
      mId = id;
      mName = name;
      mDisplayName = displayName;
      mDescription = description;
      mIsValid = true;

      mPackId = packId;
      mAnyRepository = pRepository;

      // A new type has no subtypes, relation types or attribute definitions in the database yet.
      // Marking these as read avoids a needless query, and the in-memory lists start out empty and
      // complete. Supertypes are still loaded, because creation links the type to a supertype.
      if (isJustCreated)
      {
        mSubtypesRead = true;
        mRelTypesOutputsRead = true;
        mRelTypesInputsRead = true;
        mAttrDefsRead = true;
      }

      mIsAbstract = isAbstract;
      mIsBulk = isBulk;
      mIsExtended = isExtended;
    }

    /// <summary>
    /// Invalidate is called if the item has been deleted somewhere else.
    /// </summary>
    public void Invalidate()
    {
      // The lists and the repository reference are dropped. After this, every method that uses
      // them, which is most of them, throws NullReferenceException. Callers must check IsValid
      // first.
      mIsValid = false;

      mSupertypes = null;
      mSubtypes = null;
      mRelTypesOutputs = null;
      mRelTypesInputs = null;
      mAttrDefs = null;

      mAnyRepository = null;
    }

    /// <summary>
    /// Gets the package.
    /// </summary>
    /// <returns>IPackage object.</returns>
    public IPackage GetPackage()
    {
      return AnyRepository.GetPackageById(mPackId);
    }

    /// <summary>
    /// Moves the object type to another package.
    /// </summary>
    /// <param name="pPackage">The target package.</param>
    public virtual void MoveToPackage(IPackage pPackage)
    {
      PObjectChecker.CheckParam("pPackage", pPackage);
      AnyRepository.CheckMatchingRepository(pPackage);

      PObjectChecker.CheckPackage(Package);
      PObjectChecker.CheckPackage(pPackage);

      // The move is logged before the database call. mPackId changes only if that call succeeds.
      AnyRepository.Dependencies.VerifyObjTypeMove(this, pPackage);

      try
      {
        Database.ObjTypeMoveToPackage(mId, pPackage.Id);
        mPackId = pPackage.Id;
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoRetval, () => PError.NoReturnValue(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }

    /// <summary>
    /// Deletes the object type together with its annotations.
    /// </summary>
    public virtual void Destroy()
    {
      PObjectChecker.CheckPackage(Package);

      try
      {
        if (this == AnyRepository.RootObjType)
          PError.ObjTypeDestroy1(null, mName);
        // A type with subtypes cannot be destroyed, because they would be left without their
        // parent.
        if (GetSubtypes().Length != 0)
          PError.ObjTypeDestroy2(null, mName);

        // Inherited relation types are included, so every extended relation type that can reach
        // this type through inheritance gets its role prepared for removal.
        foreach (aqdjtn relType in GetRelTypes(RelDirection.Forward, true))
        {
          if (relType.rcgyxt)
            Database.RelTypeDeleteRolePrepare_Xpm(relType.Id, Direction.From, new string[] { mId });
        }
        foreach (aqdjtn relType in GetRelTypes(RelDirection.Reverse, true))
        {
          if (relType.rcgyxt)
            Database.RelTypeDeleteRolePrepare_Xpm(relType.Id, Direction.To, new string[] { mId });
        }

        if (IsExtended)
          Database.ObjTypeDelete_Xpm(mId);

        // Each supertype's cached subtype list is updated locally. The rows themselves go away
        // together with the type in ObjTypeDelete.
        foreach (IObjType item in GetSupertypes())
          ((aqdjtm)item).kvktxy(this);

        // Annotations on the type and on its own attribute definitions are destroyed before the
        // type itself is deleted.
        foreach (IObject annotation in GetAnnotations())
          annotation.Destroy();

        foreach (IAttrDef attrDef in GetAttrDefs(false))
        {
          foreach (IObject annotation in attrDef.GetAnnotations())
            annotation.Destroy();
        }

        // After the row is deleted, the schema is refreshed and the repository drops the type from
        // its own lookup.
        Database.ObjTypeDelete(Id);
        AnyRepository.ResetMetadata();
        mAnyRepository.NotifyDeleteObjType(this);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }

    #region Properties (+ helpers) --------------------------------------

    /// <summary>
    /// Id corresponds to the GUID in the database (hexadecimal format).
    /// </summary>
    public string Id
    {
      get
      {
        return mId;
      }
    }

    /// <summary>
    /// Object type name used for rules, entries in the relational database,
    /// mapping directives and imports/exports.
    /// </summary>
    public string Name
    {
      get
      {
        return mName;
      }
      set
      {
        _SetProps(value, mDisplayName, mDescription, mIsAbstract, mIsBulk, mIsExtended);
      }
    }

    /// <summary>
    /// User-friendly name for the graphical user interface.
    /// </summary>
    public string DisplayName
    {
      get
      {
        return mDisplayName;
      }
      set
      {
        _SetProps(mName, value, mDescription, mIsAbstract, mIsBulk, mIsExtended);
      }
    }

    /// <summary>
    /// Description shown for the user in the graphical user interface.
    /// </summary>
    public string Description
    {
      get
      {
        return mDescription;
      }
      set
      {
        _SetProps(mName, mDisplayName, value, mIsAbstract, mIsBulk, mIsExtended);
      }
    }

    /// <summary>
    /// Package that the object type belongs to. You may change the package
    /// using the MoveToPackage method.
    /// </summary>
    public IPackage Package
    {
      get
      {
        return GetPackage();
      }
    }

    /// <summary>
    /// Abstract objects cannot be created. But we can find abstract objects during a query if one
    /// or more of its subtypes is a concrete subtype.
    /// </summary>
    public bool IsAbstract
    {
      get
      {
        return mIsAbstract;
      }
      set
      {
        _SetProps(mName, mDisplayName, mDescription, value, mIsBulk, mIsExtended);
      }
    }

    /// <summary>
    /// Indicates if attributes are bulk data (CLOB).
    /// This property is out-of-date. Use IAttrDef.StorageType instead.
    /// </summary>
    public bool IsBulk
    {
      get
      {
        return mIsBulk;
      }
      set
      {
        _SetProps(mName, mDisplayName, mDescription, mIsAbstract, value, mIsExtended);
      }
    }

    /// <summary>
    /// IsValid provides information if the item has been deleted from the database.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return mIsValid;
      }
    }

    #endregion Properties (+ helpers)


    #region Supertypes, Subtypes ----------------------------------------

    /// <summary>
    /// Gets the supertypes of the object type.
    /// </summary>
    /// <returns>The supertypes of the object type.</returns>
    public IObjType[] GetSupertypes()
    {
      IObjType[] arr;

      try
      {
        if (mSupertypesRead == false)
        {
          // Loaded once. After that, the in-memory list is the source and is kept current by
          // AddSupertype and RemoveSupertype. Contains keeps out entries that were added before
          // the first load.
          Database.ObjTypeGetList(ObjTypeRole.Base, this.Id, out ObjTypeRecord[] aRecords);
          IObjType[] arrSuper = Array.ConvertAll(aRecords, r => (IObjType)AnyRepository.GetObjType(r));
          foreach (IObjType item in arrSuper)
            if (!mSupertypes.Contains(item)) mSupertypes.Add(item);

          mSupertypesRead = true;
        }
        arr = mSupertypes.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex);
        throw;
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
      return arr;
    }


    /// <summary>
    /// Gets the subtypes of the object type.
    /// </summary>
    /// <returns>The subtypes of the object type.</returns>
    public IObjType[] GetSubtypes()
    {
      IObjType[] arr;

      try
      {
        if (mSubtypesRead == false)
        {
          Database.ObjTypeGetList(ObjTypeRole.Derived, this.Id, out ObjTypeRecord[] aRecords);
          IObjType[] arrSuper = Array.ConvertAll(aRecords, r => (IObjType)AnyRepository.GetObjType(r));
          foreach (IObjType item in arrSuper)
            if (!mSubtypes.Contains(item)) mSubtypes.Add(item);

          mSubtypesRead = true;
        }
        arr = mSubtypes.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex);
        throw;
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
      return arr;
    }


    /// <summary>
    /// Gets a value indicating whether the object type is subtype of the given object type.
    /// </summary>
    /// <returns>True if the object type is a (transitive) subtype of the given object
    /// type. An object is not a (transitive) subtype of itself.</returns>
    /// <param name="pPotentialSupertype">The potential supertype.</param>
    public bool IsSubtypeOf(IObjType pPotentialSupertype)
    {
      PObjectChecker.CheckParam("pPotentialSupertype", pPotentialSupertype);
      AnyRepository.CheckMatchingRepository(pPotentialSupertype);

      // A breadth-first walk up the hierarchy. Types are compared by Id, so two instances that
      // stand for the same type still match. The start type is never compared with itself, so a
      // type is not its own subtype. A type reached along two paths is enqueued twice, which adds
      // work but does not change the result.
      Queue<IObjType> prowl = new Queue<IObjType>();
      prowl.Enqueue(this);

      IObjType[] supertypes;

      while (prowl.Count > 0)
      {
        supertypes = prowl.Dequeue().GetSupertypes();
        foreach (IObjType item in supertypes)
        {
          if (item.Id == pPotentialSupertype.Id) return true;
          prowl.Enqueue(item);
        }
      }
      return false;
    }



    #endregion Supertypes, Subtypes


    #region Relation Types (due to StdObjectType) ----------------------

    /// <summary>
    /// Gets the relation types of the object type.
    /// </summary>
    /// <param name="direction">Direction of the relation type.</param>
    /// <param name="inherited">Indicates if also the inherited ones are to be considered.</param>
    /// <returns>
    /// An array of all relation types where the object type participates in the given direction.
    /// </returns>
    public IRelType[] GetRelTypes(RelDirection direction, bool inherited)
    {
      List<IRelType> relTypes = new List<IRelType>();
      IRelType[] arr;
      IRelType[] arrRel;

      try
      {
        if (direction == RelDirection.Forward)
        {
          if (mRelTypesOutputsRead == false)
          {
            // When the list is loaded, it replaces the cache, so roles added earlier through
            // AddRole are not kept twice.
            arrRel = AnyRepository.GetRelTypes(this, direction);
            mRelTypesOutputs.Clear();
            mRelTypesOutputs.AddRange(arrRel);
            mRelTypesOutputsRead = true;
          }
          relTypes.AddRange(mRelTypesOutputs);
        }
        else
        {
          if (mRelTypesInputsRead == false)
          {
            arrRel = AnyRepository.GetRelTypes(this, direction);
            mRelTypesInputs.Clear();
            mRelTypesInputs.AddRange(arrRel);
            mRelTypesInputsRead = true;
          }
          relTypes.AddRange(mRelTypesInputs);
        }


        // Supertypes' relation types are added recursively. Contains removes duplicates that come
        // in along several inheritance paths, and this type's own entries come first.
        if (inherited)
        {
          IObjType[] arrSupertypes = this.GetSupertypes();
          foreach (IObjType supertype in arrSupertypes)
          {
            arr = supertype.GetRelTypes(direction, true);
            foreach (IRelType item in arr)
            {
              if (!relTypes.Contains(item)) relTypes.Add(item);
            }
          }
        }

        arr = relTypes.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex);
        throw;
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
      return arr;
    }

    private void _AddSupertype_Rec(IObjType pItem, UniqueSet<IObjType> pSupertypes)
    {
      if (pSupertypes.Contains(pItem) == false)
      {
        pSupertypes.Add(pItem);
        IObjType[] arrSuper = pItem.GetSupertypes();
        foreach (IObjType item in arrSuper)
          _AddSupertype_Rec(item, pSupertypes);
      }
    }


    /// <summary>
    /// Adds further supertype to the current object type.
    /// </summary>
    /// <param name="pSupertype">The supertype to be added.</param>
    public virtual void AddSupertype(IObjType pSupertype)
    {
      PObjectChecker.CheckParam("pSupertype", pSupertype);
      AnyRepository.CheckMatchingRepository(pSupertype);

      PObjectChecker.CheckPackage(Package);

      AnyRepository.Dependencies.VerifySupertype(this, pSupertype);

      try
      {
        // Always call this method first to get authentication error texts
        // in the right order (using multi-lingual).
        // Otherwise you will get some other error message (language-dependant).
        GetSupertypes();

        // Checking parameter sanity:
        if (pSupertype == AnyRepository.RootObjType)
          PError.ObjTypeAddSupertype1(null, mName, pSupertype.Name);

        UniqueSet<IObjType> super = new UniqueSet<IObjType>();
        _AddSupertype_Rec(pSupertype, super);
        // Collects pSupertype and all of its ancestors. If this type is among them, the new link
        // would close a cycle in the hierarchy.
        if (super.Contains(this))
          PError.ObjTypeAddSupertype2(null, mName, pSupertype.Name);

        // When the new supertype brings in Core.Annotation but the type does not inherit it yet,
        // the type would become an annotation type. Existing instances, annotations, relation
        // types or extended subtypes block that change. Each subtype in the branch is checked,
        // since they all become annotation types too.
        if (super.Any(t => t.Name == "Core.Annotation") == true)
        {
          UniqueSet<IObjType> sub = new UniqueSet<IObjType>();
          _AddSupertype_Rec(this, sub);
          if (sub.Any(t => t.Name == "Core.Annotation") == false)
          {
            ObjectRecord[] objects;
            Database.ObjectGetList(mId, true, null, 1, out objects);
            AnnotationRecord[] annotations;
            Database.AnnotationGetList(mId, true, AnnotationTargetType.Package, null, null, out annotations);
            if (objects.Length > 0 || annotations.Length > 0)
              PError.ObjTypeAddSupertype3(null, mName);

            foreach (IObjType item in ModelUtils.GetTypeAndAllSubtypes(this, true))
            {
              if (item.GetRelTypes(RelDirection.Forward, true).Length > 0 || item.GetRelTypes(RelDirection.Reverse, true).Length > 0)
                PError.ObjTypeAddSupertype4(null, item.Name);
              if (AnyRepository.IsExtended(item))
                PError.ObjTypeAddSupertype5(null, item.Name);
            }
          }
        }


        Database.ObjTypeCreateInherit(pSupertype.Id, this.Id);
        AnyRepository.ResetMetadata();

        // A type whose only parent was the root is moved off it once it has a real supertype. The
        // new link is created before the root link is removed, so the type always has at least one
        // supertype row.
        if (mSupertypes.Contains(AnyRepository.RootObjType))
        {
          Database.ObjTypeDeleteInherit(AnyRepository.RootObjType.Id, this.Id);
          AnyRepository.ResetMetadata();

          mSupertypes.Remove(AnyRepository.RootObjType);
          ((aqdjtm)AnyRepository.RootObjType).kvktxy(this);
        }

        mSupertypes.Add(pSupertype);

        ((aqdjtm)pSupertype).kvktxx(this);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.InheritanceAlreadyExists, () => PError.ObjTypeAddSupertype1(ex, mName, pSupertype.Name));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }


    /// <summary>
    /// Internal implementation use only!
    /// </summary>
    /// <param name="pSubtype">The subtype.</param>
    public void _AddSubtype2(aqdjtm pSubtype)
    {
      mSubtypes.Add(pSubtype);
    }


    /// <summary>
    /// Internal implementation use only!
    /// </summary>
    /// <param name="pSubtype">The subtype.</param>
    public void _RemoveSubtype2(aqdjtm pSubtype)
    {
      mSubtypes.Remove(pSubtype);
    }


    private void _RemoveSupertype_Rec(IObjType pItem, UniqueSet<IObjType> pSupertypes, UniqueSet<IRelType> pRelTypes, UniqueSet<IRelType> pRelTypeInputs)
    {
      _RemoveSupertype_Rec(pItem, pSupertypes, pRelTypes, pRelTypeInputs, null, null);
    }


    /// <summary>
    /// Collects pItem and every type reachable from it through supertype links into pSupertypes,
    /// and gathers the directly declared output and input relation types of each type it visits.
    /// When pSubtype and pSupertype are given, the single edge from pSubtype up to pSupertype is
    /// skipped, which shows what stays reachable once that edge is gone. The Contains check stops
    /// repeated visits in diamond-shaped hierarchies.
    /// </summary>
    private void _RemoveSupertype_Rec(IObjType pItem, UniqueSet<IObjType> pSupertypes, UniqueSet<IRelType> pRelTypes, UniqueSet<IRelType> pRelTypeInputs, IObjType pSubtype, IObjType pSupertype)
    {
      if (pSupertypes.Contains(pItem) == false)
      {
        pSupertypes.Add(pItem);

        foreach (var item in pItem.GetRelTypes(RelDirection.Forward, false))
          pRelTypes.Add(item);
        foreach (var item in pItem.GetRelTypes(RelDirection.Reverse, false))
          pRelTypeInputs.Add(item);

        foreach (var item in pItem.GetSupertypes())
          if (pItem != pSubtype || item != pSupertype)
            _RemoveSupertype_Rec(item, pSupertypes, pRelTypes, pRelTypeInputs, pSubtype, pSupertype);
      }
    }


    /// <summary>
    /// Walks pItem and every subtype below it. For each type it compares what is reachable now
    /// (sub, rt, rtin) with what stays reachable once the edge from pSuper is dropped (sub_new,
    /// rt_new, rtin_new). The types and relation types that would be lost are handed to the
    /// database so it can prepare for the removal. pSupertypes marks visited types so that a type
    /// reached along several paths is handled only once.
    /// </summary>
    private void _RemoveSubtype_Rec(IObjType pSuper, IObjType pItem, UniqueSet<IObjType> pSupertypes)
    {
      if (pSupertypes.Contains(pItem) == false)
      {
        pSupertypes.Add(pItem);

        UniqueSet<IObjType> sub = new UniqueSet<IObjType>();
        UniqueSet<IRelType> rt = new UniqueSet<IRelType>();
        UniqueSet<IRelType> rtin = new UniqueSet<IRelType>();
        _RemoveSupertype_Rec(pItem, sub, rt, rtin);

        UniqueSet<IObjType> sub_new = new UniqueSet<IObjType>();
        UniqueSet<IRelType> rt_new = new UniqueSet<IRelType>();
        UniqueSet<IRelType> rtin_new = new UniqueSet<IRelType>();
        // The root type is walked too, so whatever it provides counts as still reachable.
        // RemoveSupertype re-links a type to the root when it loses its last supertype, so
        // root-provided types and relation types must not be prepared for deletion.
        IObjType v = AnyRepository.RootObjType;
        // The edge to skip is passed as (this, pSuper). At the top call pItem is this, so the
        // skipped link is this object type's own link to pSuper. Subtypes reached deeper down
        // reach pSuper through this, so that path is cut for them as well.
        _RemoveSupertype_Rec(pItem, sub_new, rt_new, rtin_new, this, pSuper);
        _RemoveSupertype_Rec(v, sub_new, rt_new, rtin_new, this, pSuper);

        List<IObjType> sub_del = new List<IObjType>();
        List<IRelType> rt_del = new List<IRelType>();
        List<IRelType> rtin_del = new List<IRelType>();

        // Set differences: anything reachable before but not after is lost. For example, with sub
        // = {T, A, B, Root} and sub_new = {T, B, Root}, sub_del is {A}.
        foreach (var item in sub)
          if (!sub_new.Contains(item))
            sub_del.Add(item);
        foreach (var item in rt)
          if (!rt_new.Contains(item))
            rt_del.Add(item);
        foreach (var item in rtin)
          if (!rtin_new.Contains(item))
            rtin_del.Add(item);

        string[] subIds = sub_del.Select(s => s.Id).ToArray();
        string[] rtIds = rt_del.Select(s => s.Id).ToArray();
        string[] rtinIds = rtin_del.Select(s => s.Id).ToArray();

        Database.ObjTypeDeleteInheritPrepare(pItem.Id, subIds, rtIds, rtinIds);

        // Only the lost items flagged as extended go to the _Xpm preparation step. The full lists
        // have already gone to ObjTypeDeleteInheritPrepare.
        string[] extendSub = sub_del.Where(s => AnyRepository.IsExtended(s) == true).Select(s => s.Id).ToArray();
        string[] extendRt = rt_del.Where(s => AnyRepository.IsExtended(s) == true).Select(s => s.Id).ToArray();
        string[] extendRtin = rtin_del.Where(s => AnyRepository.IsExtended(s) == true).Select(s => s.Id).ToArray();

        Database.ObjTypeDeleteInheritPrepare_Xpm(pItem.Id, extendSub, extendRt, extendRtin);


        foreach (IObjType item in pItem.GetSubtypes())
          _RemoveSubtype_Rec(pSuper, item, pSupertypes);
      }

    }


    /// <summary>
    /// Removes a supertype from the current object type.
    /// </summary>
    /// <param name="pSupertype">The supertype to be removed. This must be a direct supertype: You cannot remove an indirect supertype.</param>
    /// <remarks><para>The supertype to be removed must be a direct supertype of the current object type: You cannot remove indirect supertypes.</para></remarks>
    public virtual void RemoveSupertype(IObjType pSupertype)
    {
      PObjectChecker.CheckParam("pSupertype", pSupertype);
      AnyRepository.CheckMatchingRepository(pSupertype);

      PObjectChecker.CheckPackage(Package);

      try
      {
        // Always call this method first to get authentication error texts
        // in the right order (using multi-lingual).
        // Otherwise you will get some other error message (language-dependant).
        GetSupertypes();

        // Checking parameter sanity:
        if (pSupertype == AnyRepository.RootObjType)
          PError.ObjTypeRemoveSupertype1(null, mName);
        if (!mSupertypes.Contains(pSupertype))
          PError.ObjTypeRemoveSupertype2(null, mName, pSupertype.Name);

        UniqueSet<IObjType> sup = new UniqueSet<IObjType>();
        _AddSupertype_Rec(this, sup);
        if (sup.Any(t => t.Name == "Core.Annotation") == true)
        {
          UniqueSet<IObjType> sub = new UniqueSet<IObjType>();
          UniqueSet<IRelType> outp = new UniqueSet<IRelType>();
          UniqueSet<IRelType> inp = new UniqueSet<IRelType>();
          // Passing (this, pSupertype) with this as the start walks the hierarchy as if the edge
          // to pSupertype were already gone. The walk thus shows whether the type would still
          // derive from Core.Annotation after the removal.
          _RemoveSupertype_Rec(this, sub, outp, inp, this, pSupertype);
          // When the type would stop being an annotation type, existing instances or annotations
          // of it block the removal. The object query asks for at most one row, since only whether
          // one exists matters.
          if (sub.Any(t => t.Name == "Core.Annotation") == false)
          {
            ObjectRecord[] objects;
            Database.ObjectGetList(mId, true, null, 1, out objects);
            AnnotationRecord[] annotations;
            Database.AnnotationGetList(mId, true, AnnotationTargetType.Package, null, null, out annotations);
            if (objects.Length > 0 || annotations.Length > 0)
              PError.ObjTypeRemoveSupertype3(null, mName);
          }
        }

        UniqueSet<IObjType> supertypes = new UniqueSet<IObjType>();
        // The preparation runs before any inheritance row is changed. It depends on the current
        // hierarchy to tell what will become unreachable.
        _RemoveSubtype_Rec(pSupertype, this, supertypes);


        ((aqdjtm)pSupertype).kvktxy(this);

        // A count of 1 means pSupertype is the only supertype, so the type would be left with
        // none. The root is linked first so the type is never without a supertype in the database.
        if (mSupertypes.Count == 1)
        {
          aqdjtm root = (aqdjtm)AnyRepository.RootObjType;
          mSupertypes.Add(root);
          root.kvktxx(this);

          Database.ObjTypeCreateInherit(root.Id, this.Id);
          AnyRepository.ResetMetadata();
        }

        // The old link is deleted only after the root link exists. mSupertypes is trimmed last so
        // it keeps matching the database if an earlier call throws.
        Database.ObjTypeDeleteInherit(pSupertype.Id, this.Id);
        AnyRepository.ResetMetadata();

        mSupertypes.Remove(pSupertype);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.InheritanceNotFound, () => PError.ObjTypeRemoveSupertype2(ex, mName, pSupertype.Name));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }


    /// <summary>
    /// Adds a relation type.
    /// </summary>
    /// <param name="role">The relation type role.</param>
    public void AddRole(aqdjth role)
    {
      // Any direction other than Output counts as input.
      if (role.Direction == Direction.From)
        mRelTypesOutputs.Add(role.RelType);
      else
        mRelTypesInputs.Add(role.RelType);
    }

    /// <summary>
    /// Removes a relation type.
    /// </summary>
    /// <param name="role">The relation type role.</param>
    public void RemoveRole(aqdjth role)
    {
      if (role.Direction == Direction.From)
        mRelTypesOutputs.Remove(role.RelType);
      else
        mRelTypesInputs.Remove(role.RelType);
    }


    #endregion Relation Types (due to StdObjectType)


    #region AttrDefs ----------------------------------------------------

    /// <summary>
    /// Creates a new attribute definition for the current object type.
    /// </summary>
    /// <param name="name">Name of the attribute definition.</param>
    /// <param name="displayName">The shown name.</param>
    /// <param name="description">Description of the attribute definition.</param>
    /// <param name="pAttrType">The attribute type.</param>
    /// <returns>Created AttrDef.</returns>
    public virtual IAttrDef CreateAttrDef(string name, string displayName, string description, IAttrType pAttrType)
    {
      // Parameters.
      PObjectChecker.CheckParamString("name", name, true);
      PObjectChecker.CheckParamString("displayName", displayName, true);
      PObjectChecker.CheckParamString("description", description, false);
      PObjectChecker.CheckParam("pAttrType", pAttrType);
      AnyRepository.CheckMatchingRepository(pAttrType);
      PObjectChecker.CheckCharacters("name", name);
      PObjectChecker.CheckCharacters("displayName", displayName);
      PObjectChecker.CheckCharacters("description", description);
      PObjectChecker.CheckReservedWord("name", name);

      PObjectChecker.CheckPackage(Package);

      AnyRepository.Dependencies.VerifyObjTypeAttrType(this, pAttrType);

      try
      {
        IAttrDef attrDef = null;

        string defId;
        Database.ObjTypeCreateAttrDef(mId, pAttrType.Id, name, displayName, description,
          AttrStorageType.Standard, false, -1, out defId);
        attrDef = new aqdjry(defId, name, displayName, description,
          AttrStorageType.Standard, false, this, pAttrType);

        mAttrDefs.Add(attrDef);

        if (mIsExtended == true)
        {
          Database.ObjTypeCreateAttrDef_Xpm(mId, attrDef.Id, pAttrType.ValueType);
        }

        return attrDef;
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.Conflict, () => PError.ConflictError(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.ObjAttrDefAlreadyExists, () => PError.ObjTypeCreateAttrDef3(ex, mName, name));
        PObjectChecker.Treat(ex);
        throw;
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }


    /// <summary>
    /// Gets an attribute definition by name.
    /// </summary>
    /// <param name="name">Name of the attribute definition.</param>
    /// <returns>IAttrDef object.</returns>
    /// <exception cref="Exception">If the attribute is not defined.</exception>
    public IAttrDef GetAttrDefByName(string name)
    {
      PObjectChecker.CheckParamString("name", name, true);

      // get attrdef
      IAttrDef res;
      if (TryGetAttrDefByName(name, out res) == false)
      {
        PError.ObjTypeGetAttrDefByName1(null, mName, name);
      }
      return res;
    }


    /// <summary>
    /// Gets an attribute definition by name.
    /// </summary>
    /// <param name="name">Name of the attribute definition.</param>
    /// <param name="pResult">IAttrDef object.</param>
    /// <returns>True if AttrDef found, false otherwise.</returns>
    public bool TryGetAttrDefByName(string name, out IAttrDef pResult)
    {
      PObjectChecker.CheckParamString("name", name, true);

      pResult = null;
      // There is no early exit, so if several definitions share a name, the last one wins.
      foreach (var item in GetAttrDefs(false))
        if (item.Name == name) pResult = item;
      return pResult != null;
    }


    /// <summary>
    /// Gets all attribute definitions.
    /// </summary>
    /// <param name="inherited">Indicates if also the inherited ones are to be considered.</param>
    /// <returns>Array of AttrDefs objects.</returns>
    public IAttrDef[] GetAttrDefs(bool inherited)
    {
      List<IAttrDef> defs = new List<IAttrDef>();
      IAttrDef[] arr;

      try
      {
        // Inherited definitions come first, then this type's own, so the result runs from base to
        // derived.
        if (inherited == true)
        {
          IObjType[] arrSuper = this.GetSupertypes();
          foreach (IObjType type in arrSuper)
          {
            arr = type.GetAttrDefs(true);
            foreach (IAttrDef item in arr)
            {
              if (defs.Contains(item) == false)
                defs.Add(item);
            }
          }
        }

        if (mAttrDefsRead == false)
        {
          ObjAttrDefRecord[] records;
          Database.ObjTypeGetAttrDefs(mId, out records);
          foreach (ObjAttrDefRecord record in records)
          {
            bool found = false;
            // Definitions already cached, for example through CreateAttrDef or _AddAttrDef before
            // the first load, are matched by Id and not built again.
            foreach (IAttrDef item in mAttrDefs)
            {
              if (item.Id == record.Id) found = true;
            }
            if (found == false)
            {
              IAttrDef def = new aqdjry(record.Id, record.Name,
                record.DisplayName, record.Description, record.StorageType,
                record.IsIndexed, this, mAnyRepository.GetAttrTypeById(record.AttrType.Id));
              mAttrDefs.Add(def);
            }
          }
          mAttrDefsRead = true;
        }
        defs.AddRange(mAttrDefs);

        arr = defs.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex);
        throw;
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
      return arr;
    }


    /// <summary>
    /// Internal implementation use only!
    /// </summary>
    /// <param name="pAttrDef">"AttrDef attribute.</param>
    public void _AddAttrDef(IAttrDef pAttrDef)
    {
      mAttrDefs.Add(pAttrDef);
    }


    /// <summary>
    /// Internal implementation use only!
    /// </summary>
    /// <param name="pAttrDef">AttrDef attribute.</param>
    public void _RemoveAttrDef(IAttrDef pAttrDef)
    {
      mAttrDefs.Remove(pAttrDef);
    }


    /// <summary>
    /// Internal implementation use only!
    /// </summary>
    /// <param name="attrDefId">The attr def id.</param>
    public void _RemoveAttrDef(string attrDefId)
    {
      // Walks backward so RemoveAt does not shift the indices still to be checked. Every entry
      // with a matching Id is removed.
      for (int intDef = mAttrDefs.Count - 1; intDef >= 0; intDef--)
      {
        if (mAttrDefs[intDef].Id == attrDefId)
        {
          mAttrDefs.RemoveAt(intDef);
        }
      }
    }


    /// <summary>
    /// Sets a new database index for an attribute definition.
    /// </summary>
    /// <param name="pAttrDef">Attribute definition to be moved.</param>
    /// <param name="index">New index in the order of attributes.</param>
    public void SetAttrDefIndex(IAttrDef pAttrDef, int index)
    {
      PObjectChecker.CheckParam("pAttrDef", pAttrDef);
      AnyRepository.CheckMatchingRepository(pAttrDef);

      PObjectChecker.CheckPackage(Package);

      try
      {
        // Only this type's own definitions can be reordered. The index runs from 0 to Count-1. For
        // example, with [a, b, c], moving c to 0 gives [c, a, b].
        IAttrDef[] defs = this.GetAttrDefs(false);
        if (mAttrDefs.Contains(pAttrDef) == false)
        {
          PError.ObjTypeSetAttrDefIndex1(null, mName, pAttrDef.ObjType.Name, pAttrDef.Name);
        }
        if (index < 0 || index >= mAttrDefs.Count)
        {
          PError.ObjTypeSetAttrDefIndex2(null, mName, 0, mAttrDefs.Count - 1);
        }

        List<IAttrDef> tempDefs = new List<IAttrDef>(defs);
        tempDefs.Remove(pAttrDef);
        tempDefs.Insert(index, pAttrDef);
        // Writes the new order back into defs, which has the same length, before the positions are
        // saved.
        tempDefs.CopyTo(defs);

        this.SetAttrDefIndices(defs);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.Deadlock, () => PError.ConcurrencyError(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }


    /// <summary>
    /// Sets new database indices for all attribute definitions.
    /// </summary>
    /// <param name="aAttrDefs">Attribute definitions to be moved in the correct order.</param>
    public void SetAttrDefIndices(IAttrDef[] aAttrDefs)
    {
      PObjectChecker.CheckParam("aAttrDefs", aAttrDefs);

      Array.ForEach(aAttrDefs, delegate(IAttrDef item) { PObjectChecker.CheckParam("aAttrDefs[i]", item); });
      Array.ForEach(aAttrDefs, item => AnyRepository.CheckMatchingRepository(item));

      PObjectChecker.CheckPackage(Package);

      try
      {
        this.GetAttrDefs(false);

        // The array must be an exact reordering of the type's own definitions: the same count, and
        // every member present once.
        if (aAttrDefs.Length != mAttrDefs.Count)
        {
          PError.ObjTypeSetAttrDefIndices1(null, mName, aAttrDefs.Length, mAttrDefs.Count);
        }
        foreach (IAttrDef item in aAttrDefs)
        {
          if (mAttrDefs.Contains(item) == false || Array.IndexOf(aAttrDefs, item) != Array.LastIndexOf(aAttrDefs, item))
          {
            PError.ObjTypeSetAttrDefIndex1(null, mName, item.ObjType.Name, item.Name);
          }
        }

        int index = 0;
        foreach (IAttrDef item in aAttrDefs)
        {
          Database.ObjTypeSetAttrDefPos(item.Id, index);
          index++;
        }

        // The cache is replaced only after every position has been written. A failure partway
        // through leaves the cache in the old order.
        mAttrDefs.Clear();
        mAttrDefs.AddRange(aAttrDefs);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.Deadlock, () => PError.ConcurrencyError(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }

    #endregion AttrDefs


    #region Objects -----------------------------------------------------

    /// <summary>
    /// Creates new object of the current object type.
    /// </summary>
    /// <param name="pFolder">Folder for the object.</param>
    /// <param name="name">Name of the object.</param>
    /// <param name="description">Description of the object.</param>
    /// <returns>Created object.</returns>
    public virtual IObject CreateObject(IFolder pFolder, string name, string description)
    {
      PObjectChecker.CheckParam("pFolder", pFolder);
      PObjectChecker.CheckParamString("name", name, true);
      PObjectChecker.CheckParamString("description", description, false);

      AnyRepository.CheckMatchingRepository(pFolder);
      PObjectChecker.CheckCharacters("name", name);
      PObjectChecker.CheckCharacters("description", description);

      // Abstract types and annotation types cannot have plain objects. Annotations are made
      // through CreateAnnotation.
      if (mIsAbstract == true)
        PError.ObjTypeCreateObject1(null, mName);
      if (IsSubtypeOf(AnyRepository.GetObjTypeByName("Core.Annotation")))
        PError.ObjTypeCreateObject2(null, mName);

      IObject obj = null;
      try
      {
        string id;
        AnyRepository.Database.ObjectCreate(pFolder.Id, this.Id, name, description, out id);
        obj = AnyRepository.GetObject(id);

        qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}] created by user [Name={3}].", obj.Id, obj.Name, mName, AnyRepository.UpdateContext.UserName);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.DuplicateObject, () => PError.DuplicateObject(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex);
        throw;
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }

      // Runs outside the try block, so exceptions from AfterCreate handlers are not wrapped as
      // database errors.
      _AfterCreate(obj);

      return obj;
    }


    private void _AfterCreate(IObject pTarget)
    {
      CStdObjectImpl impl = pTarget as CStdObjectImpl;

      if (pTarget is CStdObjectImpl == false)
        PError.UnspecifiedError(null, "Creating object [ID=" + pTarget.Id + "] did not result in a CStdObjectImpl instance.");

      List<IObjectEventCreateImpl> impls = impl.GetEventImpls<IObjectEventCreateImpl>();
      if (impls != null)
      {
        // Handlers are called in reverse order of registration.
        for (int i = impls.Count - 1; i >= 0; i--)
          impls[i].AfterCreate();
      }
    }



    /// <summary>
    /// Creates an object of the given type. The created object must be type-compatible with the given type.
    /// When dynamic casting, the method will return null if the created object is not type-compatible.
    /// </summary>
    /// <typeparam name="T">Type of the requested object. The type must be built either on top of <see cref="IObject"/> or on top of the type represented by the collection.</typeparam>
    /// <param name="pFolder">Folder for the object.</param>
    /// <param name="name">Name of the object.</param>
    /// <param name="description">Description of the object.</param>
    /// <returns>Created object.</returns>
    public virtual T Create<T>(IFolder pFolder, string name, string description)
      where T : class, IObject
    {
      // IObject itself needs no registration. Any other T must be a class registered for this
      // object type.
      if (typeof(T) != typeof(IObject) && AnyRepository.ImplRegistry.GetObjectImplFactory(this, typeof(T)) == null)
        PError.ObjTypeCreateStaticTyped1(null, mName, typeof(T).FullName);

      return CreateObject(pFolder, name, description).Cast<T>();
    }


    /// <summary>
    /// Produces an object.
    /// </summary>
    /// <param name="sRecord">Object record.</param>
    /// <returns>The object.</returns>
    public virtual aqdjtp _CreateObject(ObjectRecord sRecord)
    {
      return new CStdObjectImpl(this, sRecord.FolderId, sRecord.ObjId,
        sRecord.Name, sRecord.Description,
        sRecord.CreatedBy, sRecord.CreatedOn,
        sRecord.ChangedBy, sRecord.ChangedOn,
        sRecord.LockedBy, sRecord.LockedOn);
    }


    /// <summary>
    /// Produces an annotation.
    /// </summary>
    /// <param name="sRecord">Object record.</param>
    /// <returns>The annotation.</returns>
    public virtual IObject _CreateAnnotation(AnnotationRecord sRecord)
    {
      IAnnotationTarget target = AnyRepository.GetAnnotationTarget(sRecord.TargetType, sRecord.TargetId);
      return new DbObject(AnyRepository, this, sRecord.PackageId, target, sRecord.ObjId, sRecord.Name, sRecord.Description);
    }

    #endregion Objects



    private void _SetProps(string pName, string pDisplayName, string pDescription, bool pIsAbstract, bool pIsBulk, bool pIsExtended)
    {
      PObjectChecker.CheckParamString("name", pName, true);
      PObjectChecker.CheckParamString("displayName", pDisplayName, true);
      PObjectChecker.CheckParamString("description", pDescription, false);
      PObjectChecker.CheckName("name", pName, ModelUtils.MaxNameLength);
      PObjectChecker.CheckName("displayName", pDisplayName, ModelUtils.MaxNameLength);
      PObjectChecker.CheckName("description", pDescription, ModelUtils.MaxDescriptionLength);
      PObjectChecker.CheckCharacters("name", pName);
      PObjectChecker.CheckCharacters("displayName", pDisplayName);
      PObjectChecker.CheckCharacters("description", pDescription);
      PObjectChecker.CheckReservedWord("name", pName);

      PObjectChecker.CheckPackage(Package);

      // Switching IsBulk on is refused. Switching it off, or leaving it unchanged, is allowed.
      if (mIsBulk == false && pIsBulk == true)
        PError.UnspecifiedError(null, "Property [IObjType.IsBulk] is not supported as of version 6.0. Use [IAttrDef.StorageType] instead.");

      // Annotation types cannot become extended.
      if (mIsExtended == false && pIsExtended == true && this.IsSubtypeOf(AnyRepository.GetObjTypeByName("Core.Annotation")))
        PError.ObjTypeSetPropsIsExtended1(null, mName);

      try
      {
        // The database is updated first. The renaming in the repository and the change of extended
        // storage follow. The fields are assigned last, so a failure leaves the in-memory values
        // unchanged.
        Database.ObjTypeUpdate(mId, pName, pDisplayName, pDescription, pIsAbstract, pIsBulk, pIsExtended);

        if (pName != mName)
        {
          AnyRepository.NotifyRenameObjType(this, mName, pName);
        }

        if (pIsExtended != mIsExtended)
        {
          // When extended storage is turned off, the index settings are cleared before the switch.
          if (pIsExtended == false)
          {
            // Delete all index settings.
            foreach (IAttrDef item in this.GetAttrDefs(false))
              AnyRepository.SetIndexed(item, false);
          }
          Database.ObjTypeSwitchExtended_Xpm(mId, pIsExtended);
        }


        this.mName = pName;
        this.mDisplayName = pDisplayName;
        this.mDescription = pDescription;
        this.mIsAbstract = pIsAbstract;
        this.mIsBulk = pIsBulk;
        this.mIsExtended = pIsExtended;
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.ObjTypeAlreadyExists, () => PError.ObjTypeSetProps2(ex, pName));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
    }

    /// <summary>
    /// Creates an annotation for the current object type.
    /// </summary>
    /// <param name="pTarget">The target of the annotation. The target has to be built on top of IAnnotationTarget.</param>
    /// <param name="name">Name of the annotation.</param>
    /// <param name="description">Description of the annotation.</param>
    /// <param name="pPackage">Package where the annotation will be stored.</param>
    /// <returns>The new annotation.</returns>
    public IObject CreateAnnotation(IAnnotationTarget pTarget, string name, string description, IPackage pPackage)
    {
      PObjectChecker.CheckParam("pTarget", pTarget);
      PObjectChecker.CheckParamString("name", name, true);
      PObjectChecker.CheckParamString("description", description, false);
      PObjectChecker.CheckParam("pPackage", pPackage);
      AnyRepository.CheckMatchingRepository(pTarget);
      AnyRepository.CheckMatchingRepository(pPackage);
      PObjectChecker.CheckCharacters("name", name);
      PObjectChecker.CheckCharacters("description", description);
      PObjectChecker.CheckPackage(pPackage);

      AnyRepository.Dependencies.VerifyAnnotation(pTarget, this, pPackage);

      if (mIsAbstract)
        PError.ObjTypeCreateObject1(null, mName);
      if (!IsSubtypeOf(AnyRepository.GetObjTypeByName("Core.Annotation")))
        PError.ObjTypeCreateAnnotation2(null, mName);

      IObject obj = null;
      try
      {
        // The target kinds are checked in order, so an object that implements more than one
        // interface takes the first match. An unknown kind raises an error, so the Package default
        // is never sent.
        AnnotationTargetType targetType = AnnotationTargetType.Package;
        string targetId = null;
        if (pTarget is IPackage)
        {
          targetType = AnnotationTargetType.Package;
          targetId = ((IPackage)pTarget).Id;
        }
        else if (pTarget is IAttrType)
        {
          targetType = AnnotationTargetType.AttrType;
          targetId = ((IAttrType)pTarget).Id;
        }
        else if (pTarget is IObjType)
        {
          targetType = AnnotationTargetType.ObjType;
          targetId = ((IObjType)pTarget).Id;
        }
        else if (pTarget is IRelType)
        {
          targetType = AnnotationTargetType.RelType;
          targetId = ((IRelType)pTarget).Id;
        }
        else if (pTarget is IAttrDef)
        {
          targetType = AnnotationTargetType.ObjAttrDef;
          targetId = ((IAttrDef)pTarget).Id;
        }
        else if (pTarget is IRelAttrDef)
        {
          targetType = AnnotationTargetType.RelAttrDef;
          targetId = ((IRelAttrDef)pTarget).Id;
        }
        else
          PError.UnspecifiedError(null, "CreateAnnotation: AnnotationTargetType mismatch.");


        string res;
        AnyRepository.Database.AnnotationCreate(pPackage.Id, this.Id, targetType, targetId, name, description, out res);

        obj = AnyRepository.GetObject(res);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoRetval, () => PError.NoReturnValue(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.Conflict, () => PError.ConflictError(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.NoAuth, () => PError.NoAuthorization(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.UniqueViolation, () => PError.UniqueViolation(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.Deadlock, () => PError.ConcurrencyError(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex, DatabaseImplErrorCode.ReferentialIntegrity, () => PError.ReferentialIntegrity(ex, ex.InternalErrorValues[0]));
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
      return obj;
    }


    #region Annotations -------------------------------------------------

    /// <summary>
    /// Gets all annotations of this object type.
    /// </summary>
    /// <returns>Array of annotation objects.</returns>
    public IObject[] GetAnnotations()
    {
      IObject[] arr = null;

      try
      {
        AnnotationRecord[] records;

        // A null first argument with false as the second means the annotations are not filtered by
        // annotation type.
        Database.AnnotationGetList(null, false, AnnotationTargetType.ObjType, this.Id, null, out records);

        // On a DatabaseImplException, Treat handles the error. If it returns without throwing,
        // null is returned instead of an array.
        arr = records.Select(r => AnyRepository.GetObject(r)).ToArray();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
      return arr;
    }


    /// <summary>
    /// Gets all annotations of this object type.
    /// </summary>
    /// <param name="pObjType">Object type to get properties</param>
    /// <returns>Array of annotation objects.</returns>
    public IObject[] GetAnnotations(IObjType pObjType)
    {
      PObjectChecker.CheckParam("pObjType", pObjType);
      AnyRepository.CheckMatchingRepository(pObjType);

      IObject[] arr = null;

      try
      {
        AnnotationRecord[] records;

        Database.AnnotationGetList(pObjType.Id, true, AnnotationTargetType.ObjType, this.Id, null, out records);

        arr = records.Select(r => AnyRepository.GetObject(r)).ToArray();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException ex)
      {
        PObjectChecker.Treat(ex);
      }
      catch (System.Exception ex)
      {
        throw PError.UnspecifiedError(ex);
      }
      return arr;
    }


    /// <summary>
    /// Gets all annotations of this object type.
    /// </summary>
    /// <param name="objTypeName">Object type to get properties</param>
    /// <returns>Array of annotation objects.</returns>
    public IObject[] GetAnnotations(string objTypeName)
    {
      PObjectChecker.CheckParamString("objTypeName", objTypeName, true);
      return this.GetAnnotations(AnyRepository.GetObjTypeByName(objTypeName));
    }


    /// <summary>
    /// Gets all annotations of this object type.
    /// </summary>
    /// <typeparam name="T">Type of the requested object. The type must be built either on top of <see cref="IObject"/> or on top of the type represented by the collection.</typeparam>
    /// <param name="objTypeName">Object type to get properties</param>
    /// <returns>Array of annotation objects.</returns>
    public T[] GetAnnotations<T>(string objTypeName)
      where T : class, IObject
    {
      PObjectChecker.CheckParamString("objTypeName", objTypeName, true);
      return this.GetAnnotations(objTypeName).Select(t => t.Cast<T>()).ToArray();
    }


    /// <summary>
    /// Gets all annotations of this object type.
    /// </summary>
    /// <typeparam name="T">Type of the requested object. The type must be built either on top of <see cref="IObject"/> or on top of the type represented by the collection.</typeparam>
    /// <param name="pObjType">Object type to get properties</param>
    /// <returns>Array of annotation objects.</returns>
    public T[] GetAnnotations<T>(IObjType pObjType)
     where T : class, IObject
    {
      PObjectChecker.CheckParam("pObjType", pObjType);
      return this.GetAnnotations(pObjType).Select(t => t.Cast<T>()).ToArray();
    }




    /// <summary>
    /// Gets all annotations of this object type (inherited or not).
    /// </summary>
    /// <param name="inherited">Indicates if also the inherited ones are to be considered.</param>
    /// <returns>Array of annotation objects.</returns>
    public IObject[] GetAnnotations(bool inherited)
    {
      if (inherited == false) return this.GetAnnotations();

      // The set includes this type itself, so its own annotations come first, followed by those of
      // every ancestor, each ancestor taken once.
      UniqueSet<IObjType> supertypes = new UniqueSet<IObjType>();
      _AddSupertype_Rec(this, supertypes);

      List<IObject> annotations = new List<IObject>();
      foreach (IObjType item in supertypes)
      {
        annotations.AddRange(item.GetAnnotations());
      }
      return annotations.ToArray();
    }


    /// <summary>
    /// Gets all annotations of this object type (inherited or not).
    /// </summary>
    /// <param name="pObjType">Object type to get properties</param>
    /// <param name="inherited">Indicates if also the inherited ones are to be considered.</param>
    /// <returns>Array of annotation objects.</returns>
    public IObject[] GetAnnotations(IObjType pObjType, bool inherited)
    {
      PObjectChecker.CheckParam("pObjType", pObjType);
      if (inherited == false) return this.GetAnnotations(pObjType);

      UniqueSet<IObjType> supertypes = new UniqueSet<IObjType>();
      _AddSupertype_Rec(this, supertypes);

      List<IObject> annotations = new List<IObject>();
      foreach (IObjType item in supertypes)
      {
        annotations.AddRange(item.GetAnnotations(pObjType));
      }
      return annotations.ToArray();
    }


    /// <summary>
    /// Gets all annotations of this object type (inherited or not).
    /// </summary>
    /// <param name="objTypeName">Object type to get properties</param>
    /// <param name="inherited">Indicates if also the inherited ones are to be considered.</param>
    /// <returns>Array of annotation objects.</returns>
    public IObject[] GetAnnotations(string objTypeName, bool inherited)
    {
      PObjectChecker.CheckParamString("objTypeName", objTypeName, true);
      return this.GetAnnotations(AnyRepository.GetObjTypeByName(objTypeName), inherited);
    }


    /// <summary>
    /// Gets all annotations of this object type (inherited or not).
    /// </summary>
    /// <typeparam name="T">Type of the requested object. The type must be built either on top of <see cref="IObject"/> or on top of the type represented by the collection.</typeparam>
    /// <param name="pObjType">Object type to get properties</param>
    /// <param name="inherited">Indicates if also the inherited ones are to be considered.</param>
    /// <returns>Array of annotation objects.</returns>
    public T[] GetAnnotations<T>(IObjType pObjType, bool inherited)
      where T : class, IObject
    {
      PObjectChecker.CheckParam("pObjType", pObjType);
      return this.GetAnnotations(pObjType, inherited).Select(t => t.Cast<T>()).ToArray();
    }



    /// <summary>
    /// Gets all annotations of this object type (inherited or not).
    /// </summary>
    /// <typeparam name="T">Type of the requested object. The type must be built either on top of <see cref="IObject"/> or on top of the type represented by the collection.</typeparam>
    /// <param name="objTypeName">Object type to get properties</param>
    /// <param name="inherited">Indicates if also the inherited ones are to be considered.</param>
    /// <returns>Array of annotation objects.</returns>
    public T[] GetAnnotations<T>(string objTypeName, bool inherited)
      where T : class, IObject
    {
      PObjectChecker.CheckParamString("objTypeName", objTypeName, true);
      return this.GetAnnotations(objTypeName, inherited).Select(t => t.Cast<T>()).ToArray();
    }



    #endregion Annotations


    #region Additional object type properties ---------------------------------

    /// <summary>
    /// Yields the storage type of the object type.
    /// </summary>
    public ObjectStorageType StorageType
    {
      get
      {
        return AnyRepository.SqlBridge.GetObjectStorageType(this.Name);
      }
    }

    /// <summary>
    /// Indicates if extended type or not.
    /// </summary>
    public bool IsExtended
    {
      get
      {
        return this.mIsExtended;
      }
      set
      {
        _SetProps(mName, mDisplayName, mDescription, mIsAbstract, mIsBulk, value);
      }
    }


    /// <summary>
    /// Yields the internal database object.
    /// </summary>
    public IDatabase Database
    {
      get
      {
        return ((IDatabaseRepository)this.mAnyRepository).Database;
      }
    }

    /// <summary>
    /// Yields the repository.
    /// </summary>
    public aqdjtv AnyRepository
    {
      get
      {
        return mAnyRepository;
      }
    }

    #endregion Additional object type properties

  }
}
