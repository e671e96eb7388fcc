/*
 * Represents one attribute definition: an attribute attached to an owning object type (morsdp) and
 * typed by an attribute type (morsdq). Its name, texts, storage type and index flag are cached in
 * fields. Every change goes through a database call on morsdp.yempfr first, and the fields are
 * assigned only after that call succeeds. For extended owners (morsdp.yempfq), extra _Xpm calls
 * create, move or drop per-attribute storage and indexes, which ties indexing to Standard storage.
 * Database errors are translated by qwqhkm helpers, while IceNetRuntimeException is rethrown
 * unchanged.
 */
using System;
using System.Linq;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database;

[global::System.Diagnostics.DebuggerDisplay("Name:[{ObjType.Name},{Name}], Id:[{Id}]")]
public class aqdjry :
    aqdjtk,
    IAttrDef,
    IAnnotationTarget
{
    /// <summary>
    /// Key used in every database call for this definition; it is set only in the constructor.
    /// </summary>
    private string _id;
    private string _name;
    private string _displayName;
    private string _description;
    private AttrStorageType _storageType;
    private bool _isIndexed;
    /// <summary>
    /// Starts true and is cleared by fvdsnw; the setter writes it directly with no database call.
    /// </summary>
    private bool _isValid;

    /// <summary>
    /// Owning object type: yempfr supplies the database calls and yempfs supplies the repository.
    /// MoveToObjType reassigns it and fvdsnw sets it to null.
    /// </summary>
    public aqdjtm morsdp;
    /// <summary>
    /// Its ValueType is passed when extended storage is created or moved; ChangeAttrType replaces
    /// it.
    /// </summary>
    public IAttrType morsdq;

    /// <summary>
    /// Only stores the arguments, with no validation and no database call, and marks the definition
    /// valid.
    /// </summary>
    public aqdjry(string id, string name, string displayName, string descr, AttrStorageType storageType, bool isIndexed, aqdjtm pObjType, IAttrType pAttrType)
    {
        _id = id;
        _name = name;
        _displayName = displayName;
        _description = descr;
        _storageType = storageType;
        _isIndexed = isIndexed;
        _isValid = true;
        morsdp = pObjType;
        morsdq = pAttrType;
    }

    public string Id => _id;

    /// <summary>
    /// The setters of Name, DisplayName and Description each pass one new value plus the two
    /// current ones to UpdateAttrDef, so validation and persistence are shared.
    /// </summary>
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            UpdateAttrDef(value, _displayName, _description);
        }
    }

    public string DisplayName
    {
        get
        {
            return _displayName;
        }
        set
        {
            UpdateAttrDef(_name, value, _description);
        }
    }

    public string Description
    {
        get
        {
            return _description;
        }
        set
        {
            UpdateAttrDef(_name, _displayName, value);
        }
    }

    /// <summary>
    /// Goes through SetStorageType, which may create or drop extended storage and the index.
    /// </summary>
    public AttrStorageType StorageType
    {
        get
        {
            return _storageType;
        }
        set
        {
            SetStorageType(value);
        }
    }

    public IAttrType AttrType => GetAttrType();

    public IObjType ObjType => GetObjType();

    public bool IsValid
    {
        get
        {
            return _isValid;
        }
        set
        {
            _isValid = value;
        }
    }

    /// <summary>
    /// Invalidates the object and drops both references without touching the database, so members
    /// that dereference morsdp cannot be used afterwards.
    /// </summary>
    public void fvdsnw()
    {
        _isValid = false;
        morsdp = null;
        morsdq = null;
    }

    /// <summary>
    /// Works in this order: check that the package is editable, destroy the annotations, remove
    /// extended index and storage, delete the definition row, then detach it from the owner's
    /// in-memory list.
    /// </summary>
    public void Destroy()
    {
        CCheckImpl.CheckParamPackageIsEditable(ObjType.Package);
        try
        {
            foreach (IObject item in GetAnnotations())
            {
                item.Destroy();
            }
            // Only Standard storage has _Xpm storage to delete, which matches SetStorageType
            // creating it only for Standard.
            if (morsdp.yempfq)
            {
                SetIndexed(value: false);
                if (_storageType == AttrStorageType.Standard)
                {
                    morsdp.yempfr.ObjTypeDeleteAttrDef_Xpm(morsdp.Id, _id);
                }
            }
            morsdp.yempfr.ObjTypeDeleteAttrDef(morsdp.Id, _id);
            morsdp.kvktyd(this);
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjTypeIdNotFound, delegate
            {
                qwqhkm.gpnwat(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefIdNotFound, delegate
            {
                qwqhkm.gpnway(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
    }

    /// <summary>
    /// Both packages must be editable and the dependency check must pass. These checks run even
    /// when the target is the current owner.
    /// </summary>
    public void MoveToObjType(IObjType pObjType)
    {
        CCheckImpl.CheckParamNotNull("pObjType", pObjType);
        rrapfl.CheckMatchingRepository(pObjType);
        CCheckImpl.CheckParamPackageIsEditable(ObjType.Package);
        CCheckImpl.CheckParamPackageIsEditable(pObjType.Package);
        rrapfl.Dependencies.VerifyAttrDefMove(this, pObjType);
        // Moving onto the current owner does nothing once the checks have passed.
        if (pObjType.Id == morsdp.Id)
        {
            return;
        }
        try
        {
            morsdp.yempfr.ObjTypeMoveAttrDef(_id, pObjType.Id, -1);
            // The index flag is captured before it is dropped, so it can be rebuilt on the target.
            bool wasIndexed = this.rrapfk;
            // The index is dropped while morsdp still points at the old owner, because SetIndexed
            // and the _Xpm calls use morsdp.Id.
            if (wasIndexed && morsdp.yempfq)
            {
                SetIndexed(value: false);
            }
            // The extended data move is needed for Standard storage when either side is extended. Both flags are passed
            // so the call can create or drop storage as needed.
            if (_storageType == AttrStorageType.Standard && (morsdp.yempfq || ((IDatabaseRepository)rrapfl).IsExtended(pObjType)))
            {
                // Receives both owners' extended flags, so storage can move between two extended
                // types, or be only created or only dropped when one side is not extended.
                morsdp.yempfr.ObjTypeMoveAttrDef_Xpm(morsdp.Id, pObjType.Id, _id, morsdq.ValueType, morsdp.yempfq, ((IDatabaseRepository)rrapfl).IsExtended(pObjType));
            }
            // The definition is detached from the old owner, re-parented, then attached to the new
            // one. After this, ObjType and rrapfl refer to the target.
            morsdp.kvktyd(this);
            morsdp = (aqdjtm)pObjType;
            morsdp.kvktyb(this);
            // The index comes back only on an extended target. For example, an indexed attribute
            // moved to a non-extended type ends up unindexed, since SetIndexed(true) would reject
            // it there.
            if (wasIndexed && ((IDatabaseRepository)rrapfl).IsExtended(pObjType))
            {
                SetIndexed(value: true);
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjTypeIdNotFound, delegate
            {
                qwqhkm.gpnwat(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefIdNotFound, delegate
            {
                qwqhkm.gpnway(ex, ex.InternalErrorValues[0]);
            });
            // A name clash in the target type is reported with the target's name and this
            // attribute's name.
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefAlreadyExists, delegate
            {
                qwqhkm.gpnwba(ex, pObjType.Name, _name);
            });
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
    }

    public IObjType GetObjType()
    {
        return morsdp;
    }

    public IAttrType GetAttrType()
    {
        return morsdq;
    }

    /// <summary>
    /// The new attribute type must have the same ValueType as the current one; otherwise gpnwbb is
    /// called before any database work.
    /// </summary>
    public void ChangeAttrType(IAttrType pAttrType)
    {
        CCheckImpl.CheckParamNotNull("pAttrType", pAttrType);
        rrapfl.CheckMatchingRepository(pAttrType);
        CCheckImpl.CheckParamPackageIsEditable(ObjType.Package);
        rrapfl.Dependencies.VerifyAttrDefAttrType(this, pAttrType);
        if (pAttrType.ValueType != morsdq.ValueType)
        {
            qwqhkm.gpnwbb(null, ObjType.Name, _name, pAttrType.Name);
        }
        try
        {
            morsdp.yempfr.ObjTypeChangeAttrDefAttrType(_id, pAttrType.Id);
            // The cached type changes only after the database accepts the change.
            morsdq = pAttrType;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefIdNotFound, delegate
            {
                qwqhkm.gpnway(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.AttrTypeIdNotFound, delegate
            {
                qwqhkm.gpnwal(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
    }

    /// <summary>
    /// name and displayName must be non-empty, while description may be empty but not null. Each
    /// value is bounded by a qwqhkq length limit, and name must also be a valid file name.
    /// </summary>
    private void UpdateAttrDef(string name, string displayName, string description)
    {
        CCheckImpl.CheckParamNotNull("name", name, checkNotEmpty: true);
        CCheckImpl.CheckParamNotNull("displayName", displayName, checkNotEmpty: true);
        CCheckImpl.CheckParamNotNull("description", description, checkNotEmpty: false);
        CCheckImpl.CheckParamNotTooLong("name", name, qwqhkq.ynapid);
        CCheckImpl.CheckParamNotTooLong("displayName", displayName, qwqhkq.ynapie);
        CCheckImpl.CheckParamNotTooLong("description", description, qwqhkq.ynapig);
        CCheckImpl.CheckParamHasValidChars("name", name);
        CCheckImpl.CheckParamHasValidChars("displayName", displayName);
        CCheckImpl.CheckParamHasValidChars("description", description);
        CCheckImpl.CheckParamHasValidFileName("name", name);
        CCheckImpl.CheckParamPackageIsEditable(ObjType.Package);
        try
        {
            // The current storage type and index flag are passed back unchanged, because this call
            // rewrites the whole definition row.
            morsdp.yempfr.ObjTypeUpdateAttrDef(_id, name, displayName, description, _storageType, _isIndexed);
            _name = name;
            _displayName = displayName;
            _description = description;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefIdNotFound, delegate
            {
                qwqhkm.gpnway(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefAlreadyExists, delegate
            {
                // Reports the requested new name, not the current one.
                qwqhkm.gpnwba(ex, ObjType.Name, name);
            });
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
    }

    /// <summary>
    /// Returns early only after the editable check, so setting the same value on a locked package
    /// still fails.
    /// </summary>
    private void SetStorageType(AttrStorageType value)
    {
        CCheckImpl.CheckParamPackageIsEditable(ObjType.Package);
        if (_storageType == value)
        {
            return;
        }
        try
        {
            // On an extended owner, Standard to Bulk drops the index and the storage. Bulk to
            // Standard creates storage for morsdq.ValueType. Bulk to Table touches neither and
            // only updates the row.
            if (morsdp.yempfq && _storageType != value)
            {
                if (_storageType == AttrStorageType.Standard && value != AttrStorageType.Standard)
                {
                    // The index is dropped first, since non-Standard storage cannot be indexed.
                    SetIndexed(value: false);
                    morsdp.yempfr.ObjTypeDeleteAttrDef_Xpm(morsdp.Id, _id);
                }
                else if (_storageType != AttrStorageType.Standard && value == AttrStorageType.Standard)
                {
                    morsdp.yempfr.ObjTypeCreateAttrDef_Xpm(morsdp.Id, _id, morsdq.ValueType);
                }
            }
            morsdp.yempfr.ObjTypeUpdateAttrDef(_id, _name, _displayName, _description, value, _isIndexed);
            _storageType = value;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefIdNotFound, delegate
            {
                qwqhkm.gpnway(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
    }

    /// <summary>
    /// Turning the index on is rejected for non-extended owners and for Bulk or Table storage.
    /// These checks come before the no-change return.
    /// </summary>
    private void SetIndexed(bool value)
    {
        CCheckImpl.CheckParamPackageIsEditable(ObjType.Package);
        if (value && !morsdp.yempfq)
        {
            qwqhkm.gpnvzf(null, "Indexed attributes are not allowed for non-extended object types.");
        }
        if (value && _storageType == AttrStorageType.Bulk)
        {
            qwqhkm.gpnvzf(null, "Indexing is not allowed for bulk attributes.");
        }
        if (value && _storageType == AttrStorageType.Table)
        {
            qwqhkm.gpnvzf(null, "Indexing is not allowed for table attributes.");
        }
        if (_isIndexed == value)
        {
            return;
        }
        try
        {
            // The index is dropped before the row update. When enabling, the index is created only
            // after the row and the field record the flag.
            if (!value)
            {
                morsdp.yempfr.ObjTypeDeleteAttrDefIndex_Xpm(morsdp.Id, _id);
            }
            morsdp.yempfr.ObjTypeUpdateAttrDef(_id, _name, _displayName, _description, _storageType, value);
            _isIndexed = value;
            if (value)
            {
                morsdp.yempfr.ObjTypeCreateAttrDefIndex_Xpm(morsdp.Id, _id);
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjAttrDefIdNotFound, delegate
            {
                qwqhkm.gpnway(ex, ex.InternalErrorValues[0]);
            });
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
    }

    /// <summary>
    /// Lists the annotations whose target is this definition's _id, across all object types, and
    /// resolves each record through the repository.
    /// </summary>
    public IObject[] GetAnnotations()
    {
        IObject[] array = null;
        try
        {
            ((IDatabaseRepository)rrapfl).Database.AnnotationGetList(null, false, AnnotationTargetType.ObjAttrDef, _id, null, out var result);
            array = result.Select(GetAnnotationObject).ToArray();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
        return array;
    }

    /// <summary>
    /// Same listing, restricted to annotations of pObjType, which must belong to the same
    /// repository.
    /// </summary>
    public IObject[] GetAnnotations(IObjType pObjType)
    {
        CCheckImpl.CheckParamNotNull("pObjType", pObjType);
        rrapfl.CheckMatchingRepository(pObjType);
        IObject[] array = null;
        try
        {
            ((IDatabaseRepository)rrapfl).Database.AnnotationGetList(pObjType.Id, true, AnnotationTargetType.ObjAttrDef, _id, null, out var result);
            array = result.Select(GetObjTypeAnnotationObject).ToArray();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException ex)
        {
            CCheckImpl.LogAndThrow(ex);
        }
        catch (Exception ex2)
        {
            throw qwqhkm.gpnvzc(ex2);
        }
        return array;
    }

    /// <summary>
    /// Resolves the type by name through the repository, then uses the IObjType overload.
    /// </summary>
    public IObject[] GetAnnotations(string objTypeName)
    {
        CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, checkNotEmpty: true);
        return GetAnnotations(((IRepository)rrapfl).GetObjTypeByName(objTypeName));
    }

    /// <summary>
    /// Each annotation is converted with Cast&lt;T&gt; after it is retrieved.
    /// </summary>
    public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
    {
        CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, checkNotEmpty: true);
        return GetAnnotations(objTypeName).Select((IObject annotation) => annotation.Cast<T>()).ToArray();
    }

    public T[] GetAnnotations<T>(IObjType pObjType) where T : class, IObject
    {
        CCheckImpl.CheckParamNotNull("pObjType", pObjType);
        return GetAnnotations(pObjType).Select((IObject annotation) => annotation.Cast<T>()).ToArray();
    }

    /// <summary>
    /// Index flag; setting it goes through all of SetIndexed's checks and database calls.
    /// </summary>
    public bool rrapfk
    {
        get
        {
            return _isIndexed;
        }
        set
        {
            SetIndexed(value);
        }
    }

    /// <summary>
    /// Derived from the current owner, so it follows morsdp after a move.
    /// </summary>
    public aqdjtv rrapfl => morsdp.yempfs;

    /// <summary>
    /// Both record mappers resolve through rrapfl.GetObject, so annotation objects come from this
    /// definition's repository.
    /// </summary>
    private IObject GetAnnotationObject(AnnotationRecord record)
    {
        return rrapfl.GetObject(record);
    }

    private IObject GetObjTypeAnnotationObject(AnnotationRecord record)
    {
        return rrapfl.GetObject(record);
    }
}
