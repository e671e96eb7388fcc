/*
 * Represents one object type read from the repository's cached model, exposed through IObjType and
 * IAnnotationTarget with a read-only surface: the setters and most mutators ignore their arguments
 * and only hand the calling method to qwqhkm.gpnvzh. Supertypes, subtypes, relationship types, own
 * attribute definitions and annotations are each loaded on first request, from the repository or
 * from CModelCache, and then served from per-instance lists guarded by a loaded flag. Inherited
 * queries recurse through GetSupertypes, so a type's answer covers its whole ancestry.
 * CreateObject is the write path: it validates, inserts through the repository database, reads the
 * new object back and then notifies its create observers. The read and create paths share one
 * exception pattern: runtime exceptions pass through, database exceptions are logged and rethrown,
 * and anything else is wrapped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database;


[DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]

public class aqdjrh : aqdjtm, IObjType, IAnnotationTarget
{
    /// <summary>
    /// Stores identity and flags as given. isValid starts true and only kvktxw clears it. The
    /// package is kept only as an id and is looked up through pRepository when asked for.
    /// </summary>
    public aqdjrh(aqdjtv pRepository, string packId, string id, string name, string displayName, string description, bool isAbstract, bool isBulk, bool isExtended)
    {
        this.id = id;
        this.name = name;
        this.displayName = displayName;
        this.description = description;
        this.isAbstract = isAbstract;
        this.isBulk = isBulk;
        this.isValid = true;
        this.packageId = packId;
        this.repository = pRepository;
        this.isExtended = isExtended;
    }

    #region Public Properties

    private string id;
    private string name;
    private string displayName;
    private string description;
    private bool isAbstract;
    private bool isBulk;
    private bool isValid;

    public string Id
    {
        get { return this.id; }
    }

    public string Name
    {
        get { return this.name; }

        // The assigned value is ignored and no field changes; only the calling method is passed to
        // qwqhkm.gpnvzh. DisplayName, Description, IsAbstract, IsBulk and yempfq follow the same
        // pattern.
        set { qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod()); }
    }

    public string DisplayName
    {
        get { return this.displayName; }

        set { qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod()); }
    }

    public string Description
    {
        get { return this.description; }

        set { qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod()); }
    }

    private string packageId;
    private aqdjtv repository;
    public IPackage Package
    {
        // Resolved through the repository on every read, so it reflects whatever the repository
        // returns for packageId at that moment.
        get { return this.GetPackage(); }
    }

    public bool IsAbstract
    {
        get { return this.isAbstract; }

        set { qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod()); }
    }

    public bool IsBulk
    {
        get { return this.isBulk; }

        set { qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod()); }
    }

    public bool IsValid
    {
        get { return this.isValid; }
    }
    /// <summary>
    /// Marks this instance as no longer valid; IsValid is the only reader of the flag in this
    /// class.
    /// </summary>
    public void kvktxw()
    {
        this.isValid = false;
    }

    public IPackage GetPackage()
    {
        return this.repository.GetPackageById(this.packageId);
    }
    #endregion Public Properties

    #region Public Methods

    public virtual void MoveToPackage(IPackage pPackage)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    #endregion Public Methods

    #region Public Methods

    public virtual void Destroy()
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    #endregion Public Methods

    #region Supertypes and Subtypes

    private bool supertypesLoaded;
    private List<aqdjtm> supertypeCache = new List<aqdjtm>();

    /// <summary>
    /// Loads proper supertypes from the repository once, skipping duplicates, then returns a new
    /// IObjType array built from the cache by qwqhkh.ktywhs. The loaded flag is set only after the
    /// loop, so a repository failure leaves it false and the next call loads again, with Contains
    /// keeping earlier partial additions from doubling.
    /// </summary>
    public IObjType[] GetSupertypes()
    {
        if (!this.supertypesLoaded)
        {
            foreach (aqdjtm supertype in this.repository.GetProperObjTypes(this.id))
            {
                if (!this.supertypeCache.Contains(supertype))
                {
                    this.supertypeCache.Add(supertype);
                }
            }

            this.supertypesLoaded = true;
        }

        return qwqhkh.ktywhs<aqdjtm, IObjType>(this.supertypeCache);
    }

    private bool subtypesLoaded;
    private List<aqdjtm> subtypeCache = new List<aqdjtm>();

    /// <summary>
    /// Uses the same lazy pattern as GetSupertypes, but kvktxx and kvktxy can also edit this cache.
    /// The Contains check keeps a subtype added early through kvktxx from appearing twice once the
    /// repository list is merged in. Each element is cast to aqdjtm; any other implementation fails
    /// the cast and is wrapped by the general catch.
    /// </summary>
    public IObjType[] GetSubtypes()
    {
        try
        {
            if (!this.subtypesLoaded)
            {
                var subtypes = this.repository.GetDerivedObjTypes(this.id);
                for (var i = 0; i < subtypes.Length; i++)
                {
                    var subtype = (aqdjtm)subtypes[i];
                    if (!this.subtypeCache.Contains(subtype))
                    {
                        this.subtypeCache.Add(subtype);
                    }
                }

                this.subtypesLoaded = true;
            }

            return qwqhkh.ktywhs<aqdjtm, IObjType>(this.subtypeCache);
        }
        catch (IceNetRuntimeException _)
        {
            throw;
        }
        catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException ex)
        {
            CCheckImpl.LogAndThrow(ex);
            throw;
        }
        catch (Exception ex)
        {
            throw qwqhkm.gpnvzc(ex);
        }
    }

    /// <summary>
    /// Breadth-first walk up the supertype graph that compares by Id, so a different instance with
    /// the same Id still matches. This type itself is only dequeued, never compared, so a type is
    /// not its own subtype. Example: with C : B and B : A, IsSubtypeOf(A) dequeues C, sees B (no
    /// match, enqueued), dequeues B, sees A and returns true.
    /// </summary>
    public bool IsSubtypeOf(IObjType pPotentialSupertype)
    {
        CCheckImpl.CheckParamNotNull("pPotentialSupertype", pPotentialSupertype);
        // The candidate must come from this type's repository; the check runs before any supertype
        // is loaded.
        this.yempfs.CheckMatchingRepository(pPotentialSupertype);

        var queue = new Queue<IObjType>();
        queue.Enqueue(this);

        while (queue.Count > 0)
        {
            foreach (var supertype in queue.Dequeue().GetSupertypes())
            {
                if (supertype.Id == pPotentialSupertype.Id)
                {
                    return true;
                }

                queue.Enqueue(supertype);
            }
        }

        return false;
    }
    #endregion Supertypes and Subtypes

    #region Relationship Type Management

    private bool fromRelTypesLoaded;
    private bool toRelTypesLoaded;
    private List<aqdjtn> fromRelTypeCache = new List<aqdjtn>();
    private List<aqdjtn> toRelTypeCache = new List<aqdjtn>();

    /// <summary>
    /// Forward results and results for any other direction are cached separately, each loaded once
    /// by asking the repository with this type and the direction. With inherited set, each
    /// supertype is asked recursively with inherited true, and its results are appended after this
    /// type's own, skipping any already present. Example: own forward types [R1] plus a supertype
    /// answering [R1, R2] give [R1, R2].
    /// </summary>
    public IRelType[] GetRelTypes(RelDirection direction, bool inherited)
    {
        try
        {
            var relTypes = new List<aqdjtn>();

            if (direction == RelDirection.Forward)
            {
                if (!this.fromRelTypesLoaded)
                {
                    var from = this.repository.GetRelTypes(this, direction);
                    // Clearing first leaves the cache holding exactly the repository's answer.
                    this.fromRelTypeCache.Clear();
                    this.fromRelTypeCache.AddRange(from);

                    this.fromRelTypesLoaded = true;
                }

                relTypes.AddRange(this.fromRelTypeCache);
            }
            else
            {
                if (!this.toRelTypesLoaded)
                {
                    var to = this.repository.GetRelTypes(this, direction);
                    this.toRelTypeCache.Clear();
                    this.toRelTypeCache.AddRange(to);

                    this.toRelTypesLoaded = true;
                }

                relTypes.AddRange(this.toRelTypeCache);
            }

            if (inherited)
            {
                foreach (var supertype in this.GetSupertypes())
                {
                    var relTs = supertype.GetRelTypes(direction, true);
                    for (var i = 0; i < relTs.Length; i++)
                    {
                        // A supertype's rel types must be aqdjtn instances; any other
                        // implementation fails here and is wrapped by the general catch.
                        var relT = (aqdjtn)relTs[i];
                        if (!relTypes.Contains(relT))
                        {
                            relTypes.Add(relT);
                        }
                    }
                }
            }

            return qwqhkh.ktywhs<aqdjtn, IRelType>(relTypes);
        }
        catch (IceNetRuntimeException _)
        {
            throw;
        }
        catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException ex)
        {
            CCheckImpl.LogAndThrow(ex);
            throw;
        }
        catch (Exception ex)
        {
            throw qwqhkm.gpnvzc(ex);
        }
    }

    public virtual void AddSupertype(IObjType pSupertype)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    /// <summary>
    /// Adds straight to the subtype cache with no duplicate check and leaves subtypesLoaded
    /// unchanged, so a later GetSubtypes still merges the repository list in.
    /// </summary>
    public void kvktxx(aqdjtm pSubtype)
    {
        this.subtypeCache.Add(pSubtype);
    }

    /// <summary>
    /// List.Remove drops only the first equal entry.
    /// </summary>
    public void kvktxy(aqdjtm pSubtype)
    {
        this.subtypeCache.Remove(pSubtype);
    }

    public virtual void RemoveSupertype(IObjType pSupertype)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    public void kvktxz(aqdjth role)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    public void kvktya(aqdjth role)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    #endregion RelType Management

    #region AttrDef Management

    /// <summary>
    /// Unlike the other mutators, this one throws the exception that qwqhkm.gpnvzg returns, so it
    /// never returns a value.
    /// </summary>
    public virtual IAttrDef CreateAttrDef(string name, string displayName, string description,
        IAttrType pAttrType)
    {
        throw qwqhkm.gpnvzg(null, CCheckImpl.GetCallerMethod());
    }

    /// <summary>
    /// Searches only this type's own definitions through TryGetAttrDefByName. On no match,
    /// qwqhkm.gpnwaz receives this type's name and the requested name; if that call returns, the
    /// result is null.
    /// </summary>
    public IAttrDef GetAttrDefByName(string name)
    {
        CCheckImpl.CheckParamNotNull("name", name, true);
        IAttrDef result;
        if (!TryGetAttrDefByName(name, out result))
        {
            qwqhkm.gpnwaz(null, this.name, name);
        }

        return result;
    }

    /// <summary>
    /// Looks only at own definitions, because GetAttrDefs is called with false, so inherited ones
    /// are never found here. The loop does not stop at the first hit, so when two definitions share
    /// a name the last one wins. String equality makes the match case-sensitive.
    /// </summary>
    public bool TryGetAttrDefByName(string name, out IAttrDef pResult)
    {
        CCheckImpl.CheckParamNotNull("name", name, true);

        pResult = null;
        foreach (var attrDef in this.GetAttrDefs(false))
        {
            if (attrDef.Name == name)
            {
                pResult = attrDef;
            }
        }

        return pResult != null;
    }

    private bool attrDefsLoaded;
    private List<IAttrDef> ownAttrDefs = new List<IAttrDef>();

    /// <summary>
    /// With inherited set, ancestors' definitions come first, collected recursively and
    /// deduplicated, and this type's own are appended after them. Own definitions are built once
    /// from the cached model entry for this id. Each becomes an ObjAttrDef_DB whose attribute type
    /// is resolved through the repository. Ids already in ownAttrDefs are skipped, so a retry after
    /// a partial load adds nothing twice.
    /// </summary>
    public IAttrDef[] GetAttrDefs(bool inherited)
    {
        try
        {
            var attrDefs = new List<IAttrDef>();

            if (inherited)
            {
                foreach (var supertype in this.GetSupertypes())
                {
                    var atrDfs = supertype.GetAttrDefs(true);
                    for (var i = 0; i < atrDfs.Length; i++)
                    {
                        var attrDef = atrDfs[i];

                        if (!attrDefs.Contains(attrDef))
                        {
                            attrDefs.Add(attrDef);
                        }
                    }
                }
            }

            if (!this.attrDefsLoaded)
            {
                // The model cache must hold an entry for this type's id.
                foreach (var dbAttrDef in this.CachedModel.ObjTypesById[this.id].AttrDefs)
                {
                    var found = false;

                    foreach (var eAttrDef in this.ownAttrDefs)
                    {
                        if (eAttrDef.Id == dbAttrDef.Id)
                        {
                            found = true;
                        }
                    }

                    if (!found)
                    {
                        IAttrDef attrDef = new ObjAttrDef_DB(dbAttrDef.Id, dbAttrDef.Name, dbAttrDef.DisplayName, dbAttrDef.Description,
                            dbAttrDef.StorageType, dbAttrDef.IsIndexed, this, this.repository.GetAttrTypeById(dbAttrDef.AttrType.Id));
                        this.ownAttrDefs.Add(attrDef);
                    }
                }

                this.attrDefsLoaded = true;
            }

            attrDefs.AddRange(this.ownAttrDefs);
            return attrDefs.ToArray();
        }
        catch (IceNetRuntimeException _)
        {
            throw;
        }
        catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException ex)
        {
            CCheckImpl.LogAndThrow(ex);
            throw;
        }
        catch (Exception ex)
        {
            throw qwqhkm.gpnvzc(ex);
        }
    }

    public void kvktyb(IAttrDef pAttrDef)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    public void kvktyd(IAttrDef pAttrDef)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    public void kvktyd(string attrDefId)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    public void SetAttrDefIndex(IAttrDef pAttrDef, int index)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    public void SetAttrDefIndices(IAttrDef[] aAttrDefs)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
    }

    #endregion AttrDef Management

    #region Object Management

    /// <summary>
    /// The checks run in this order: folder and name present, folder from the same repository,
    /// allowed characters, then the abstract and annotation rules. All of them run before anything
    /// is written.
    /// </summary>
    public virtual IObject CreateObject(IFolder pFolder, string name, string description)
    {
        CCheckImpl.CheckParamNotNull("pFolder", pFolder);
        CCheckImpl.CheckParamNotNull("name", name, true);
        CCheckImpl.CheckParamNotNull("description", description, false);
        this.yempfs.CheckMatchingRepository(pFolder);
        CCheckImpl.CheckParamHasValidChars("name", name);
        CCheckImpl.CheckParamHasValidChars("description", description);

        // Abstract types cannot be instantiated; this type's name is passed to qwqhkm.gpnwbg.
        if (this.isAbstract)
        {
            qwqhkm.gpnwbg(null, this.name);
        }

        // Prevent the creation of an annotation. For annotation use CreateAnnotation.
        if (this.IsSubtypeOf(((IRepository)this.yempfs).GetObjTypeByName("Core.Annotation")))
        {
            qwqhkm.gpnwch(null, this.name);
        }

        IObject createdObject = null;

        try
        {
            string newId;
            // The database assigns the new id, and the object is then read back through the
            // repository so the caller gets the instance the repository maps.
            this.yempfs.Database.ObjectCreate(pFolder.Id, this.id, name, description, out newId);

            createdObject = this.yempfs.GetObject(newId);

            // The log line uses the reloaded object's id and name together with the user from the
            // repository's update context.
            qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}] created by user [Name={3}].", new object[] { createdObject.Id, createdObject.Name, this.name, this.yempfs.UpdateContext.UserName });
        }
        catch (IceNetRuntimeException _)
        {
            throw;
        }
        catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException ex)
        {
            // Database error codes 15 and 30 each get their own mapping built from the first
            // internal error value, before the general LogAndThrow path.
            CCheckImpl.CheckException(ex, (DatabaseImplErrorCode)15, () => qwqhkm.gpnwat(ex, ex.InternalErrorValues[0]));
            CCheckImpl.CheckException(ex, (DatabaseImplErrorCode)30, () => qwqhkm.gpnwcm(ex, ex.InternalErrorValues[0]));
            CCheckImpl.LogAndThrow(ex);
            throw;
        }
        catch (Exception ex)
        {
            throw qwqhkm.gpnvzc(ex);
        }

        // Notification runs outside the try, so exceptions raised by observers bypass the logging
        // and wrapping above. It happens only after the object exists and the log line is written.
        this.NotifyCreated(createdObject);
        return createdObject;
    }

    /// <summary>
    /// Observers are taken from the created object itself, so only observers it already holds at
    /// this point are called.
    /// </summary>
    private void NotifyCreated(IObject pObject)
    {
        var eObject = pObject as CStdObjectImpl;

        // The type check runs before eObject is used; when pObject is not an CStdObjectImpl, eObject is
        // null and the next call would dereference it, so this branch must raise.
        if (!(pObject is CStdObjectImpl))
        {
            qwqhkm.gpnvzf(null, "Creating object [ID=" + pObject.Id + "] did not result in a CStdObjectImpl instance.");
        }

        var observers = eObject.vpclpd<IObjectEventCreateImpl>();
        // NOTE: The observers list could be null
        if (observers != null)
        {
            // Need to inform recently added observers first, therefore count down
            for (var i = observers.Count - 1; i >= 0; i--)
            {
                observers[i].AfterCreate();
            }
        }
    }

    /// <summary>
    /// When T is narrower than IObject, ImplRegistry must have a factory for this type and T;
    /// otherwise qwqhkm.gpnwdt receives this type's name and T's full name. The object is then
    /// created through CreateObject and converted with Cast&lt;T&gt;.
    /// </summary>
    public virtual T Create<T>(IFolder pFolder, string name, string description) where T : class, IObject
    {
        if (typeof(T) != typeof(IObject))
        {
            if (this.yempfs.ImplRegistry.GetObjectImplFactory(this, typeof(T)) == null)
            {
                qwqhkm.gpnwdt(null, this.name,
                    typeof(T).FullName);
            }
        }

        return this.CreateObject(pFolder, name, description).Cast<T>();
    }

    /// <summary>
    /// Maps a database object record field by field into a CStdObjectImpl of this type, with no
    /// repository lookup or validation.
    /// </summary>
    public virtual aqdjtp kvktye(ObjectRecord sRecord)
    {
        return new CStdObjectImpl(this,
            sRecord.FolderId,
            sRecord.ObjId,
            sRecord.Name,
            sRecord.Description,
            sRecord.CreatedBy,
            sRecord.CreatedOn,
            sRecord.ChangedBy,
            sRecord.ChangedOn,
            sRecord.LockedBy,
            sRecord.LockedOn);
    }

    /// <summary>
    /// This type does not map annotation records; it reports through qwqhkm.gpnvzf and returns null
    /// if that call returns.
    /// </summary>
    public virtual IObject kvktyf(AnnotationRecord sRecord)
    {
        qwqhkm.gpnvzf(null, "CStdObjTypeImpl error: GetAnnotationFromDbRecord not to be called in runtime mode.");
        return null;
    }

    #endregion Object Management

    #region Annotation Management

    public IObject CreateAnnotation(IAnnotationTarget context, string name, string description, IPackage package)
    {
        qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod());
        return null;
    }

    private IObject[] annotationCache;
    /// <summary>
    /// Maps this type's annotation records from the model cache through LoadAnnotation once and
    /// keeps the array. Later calls return that same array instance, so callers should not modify
    /// it.
    /// </summary>
    public IObject[] GetAnnotations()
    {
        if (this.annotationCache == null)
        {
            var dbAnnotations = this.CachedModel.ObjTypesById[this.id].Annotations;
            this.annotationCache = dbAnnotations.Select(this.LoadAnnotation).ToArray();
        }

        return this.annotationCache;
    }

    public IObject[] GetAnnotations(IObjType pObjType)
    {
        CCheckImpl.CheckParamNotNull("pObjType", pObjType);
        // Called only so that annotationCache is filled before it is filtered.
        this.GetAnnotations();

        // Use copy
        return this.annotationCache.Where(annotation => annotation.IsOf(pObjType)).ToArray();
    }

    public IObject[] GetAnnotations(string objTypeName)
    {
        CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, true);
        return this.GetAnnotations(this.yempfs.GetObjTypeByName(objTypeName));
    }

    public T[] GetAnnotations<T>(IObjType pObjType) where T : class, IObject
    {
        CCheckImpl.CheckParamNotNull("pObjType", pObjType);
        var objects = this.GetAnnotations(pObjType);
        return objects.Select(annotation => annotation.Cast<T>()).ToArray();
    }

    public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
    {
        CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, true);
        return (this).GetAnnotations<T>((this.yempfs).GetObjTypeByName(objTypeName));
    }

    /// <summary>
    /// With inherited set, annotations come from this type and every ancestor found by
    /// CollectTypeHierarchy, each type once. Every collected type must implement IAnnotationTarget
    /// for the cast below.
    /// </summary>
    public IObject[] GetAnnotations(bool inherited)
    {
        if (!inherited)
        {
            return this.GetAnnotations();
        }

        var sortedTypes = new qwqhkz<IObjType>();
        this.CollectTypeHierarchy(this, sortedTypes);

        var objectList = new List<IObject>();
        foreach (var sortedType in sortedTypes)
        {
            objectList.AddRange(((IAnnotationTarget)sortedType).GetAnnotations());
        }

        return objectList.ToArray();
    }

    /// <summary>
    /// Same as the unfiltered inherited overload, but each collected type filters its own
    /// annotations by pObjType.
    /// </summary>
    public IObject[] GetAnnotations(IObjType pObjType, bool inherited)
    {
        CCheckImpl.CheckParamNotNull("pObjType", pObjType);
        if (!inherited)
        {
            return this.GetAnnotations(pObjType);
        }

        var sortedTypes = new qwqhkz<IObjType>();
        this.CollectTypeHierarchy(this, sortedTypes);

        var objectList = new List<IObject>();
        foreach (var sortedType in sortedTypes)
        {
            objectList.AddRange(((IAnnotationTarget)sortedType).GetAnnotations(pObjType));
        }

        return objectList.ToArray();
    }

    public IObject[] GetAnnotations(string objTypeName, bool inherited)
    {
        CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, true);
        return this.GetAnnotations(this.yempfs.GetObjTypeByName(objTypeName), inherited);
    }

    public T[] GetAnnotations<T>(IObjType pObjType, bool inherited) where T : class, IObject
    {
        CCheckImpl.CheckParamNotNull("pObjType", pObjType);
        var objects = this.GetAnnotations(pObjType, inherited);
        return objects.Select(annotation => annotation.Cast<T>()).ToArray();
    }

    public T[] GetAnnotations<T>(string objTypeName, bool inherited) where T : class, IObject
    {
        CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, true);
        var annotations = this.GetAnnotations(objTypeName, inherited);
        return annotations.Select(annotation => annotation.Cast<T>()).ToArray();
    }

    /// <summary>
    /// Depth-first walk that adds a type before its supertypes and skips any type already added, so
    /// a shared ancestor is visited once. Example: for C : A, B with A : Root and B : Root, the
    /// visits run C, A, Root, B.
    /// </summary>
    private void CollectTypeHierarchy(IObjType pObjType, qwqhkz<IObjType> pSorted)
    {
        if (!pSorted.Contains(pObjType))
        {
            pSorted.Add(pObjType);
            foreach (var supertype in pObjType.GetSupertypes())
            {
                this.CollectTypeHierarchy(supertype, pSorted);
            }
        }
    }

    #endregion Annotation Management

    private IObject LoadAnnotation(CModelCache.Annotation record)
    {
        // The repository must be an aqdjre, whose MapObjectEntry turns the cached record into an
        // object.
        return ((aqdjre)this.yempfs).MapObjectEntry(record);
    }

    #region Custom

    public ObjectStorageType yempfp
    {
        // Looked up by this type's name through the SqlBridge on every read, not cached.
        get { return this.yempfs.SqlBridge.GetObjectStorageType(this.Name); }
    }

    private bool isExtended;
    public bool yempfq
    {
        get { return this.isExtended; }

        set { qwqhkm.gpnvzh(null, CCheckImpl.GetCallerMethod()); }
    }

    public RaltaDor.IceNet.Core.Database.Implementation.IDatabase yempfr
    {
        get { return this.repository.Database; }
    }

    public aqdjtv yempfs
    {
        get { return this.repository; }
    }

    private CModelCache CachedModel
    {
        // Reads the model cache field directly from the repository, which therefore must be an
        // aqdjre; GetAttrDefs and GetAnnotations both depend on it.
        get { return ((aqdjre)this.repository).m_pModelCache; }
    }
    #endregion Custom
}
