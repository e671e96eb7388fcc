/*
 * Holds one attribute definition of an object type as an in-memory object built from constructor
 * values. The owning aqdjtm supplies the repository through yempfs, and the model cache is reached
 * through that repository. Renames, moves, type changes and Destroy only call
 * ExceptionHelper.ThrowRuntimeError1020, but IsValid can be set directly. Annotations are resolved
 * lazily from the cache's ObjAttrDefsById entry and then kept.
 */
using System.Diagnostics;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using System.Linq;
namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
  [DebuggerDisplay("Name:[{ObjType.Name},{Name}], Id:[{Id}]")]
  public class ObjAttrDef_DB : aqdjtk, IAttrDef, IAnnotationTarget
  {
    /// <summary>
    /// Reads and writes the same field as is_attrs_indexed, so code holding the aqdjtk interface
    /// can change the flag even though the public setter does not.
    /// </summary>
    bool aqdjtk.rrapfk { get => _is_attrs_indexed; set => _is_attrs_indexed = value; }
    aqdjtv aqdjtk.rrapfl => ModelRepository;
    public string objattrdef_id;
    public string objattrdef_name;
    public string objattrdef_displayname;
    public string objattrdef_descr;
    public AttrStorageType objattrdef_storagetype;
    public bool is_valid;
    private bool _is_attrs_indexed;
    public aqdjtm objattrdef_objtype;
    public IAttrType objattrdef_attrtype;

    /// <summary>
    /// The object type and attribute type are kept as the references given; the repository is not
    /// passed in and is always taken from pObjType.
    /// </summary>
    public ObjAttrDef_DB(string id, string name, string displayName, string descr, AttrStorageType storageType, bool isIndexed, aqdjtm pObjType, IAttrType pAttrType)
    {
      this.objattrdef_id = id;
      this.objattrdef_name = name;
      this.objattrdef_displayname = displayName;
      this.objattrdef_descr = descr;
      this.objattrdef_storagetype = storageType;
      this._is_attrs_indexed = isIndexed;
      this.is_valid = true;
      this.objattrdef_objtype = pObjType;
      this.objattrdef_attrtype = pAttrType;
    }

    public string Id
    {
      get { return this.objattrdef_id; }
    }

    public string Name
    {
      get { return this.objattrdef_name; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public string DisplayName
    {
      get { return this.objattrdef_displayname; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public string Description
    {
      get { return this.objattrdef_descr; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public AttrStorageType StorageType
    {
      get { return this.objattrdef_storagetype; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    /// <summary>
    /// Returns the stored reference with no repository lookup, and the same holds for ObjType.
    /// </summary>
    public IAttrType AttrType
    {
      get { return GetAttrType(); }
    }

    public IObjType ObjType
    {
      get { return GetObjType(); }
    }

    /// <summary>
    /// Unlike ModelAttrType_DB, this setter can mark the definition valid again after Invalidate.
    /// </summary>
    public bool IsValid
    {
      get { return this.is_valid; }
      set { this.is_valid = value; }
    }

    public void Invalidate()
    {
      this.is_valid = false;
    }

    public void Destroy()
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    public void MoveToObjType(IObjType pObjType)
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    public IObjType GetObjType()
    {
      return objattrdef_objtype;
    }

    public IAttrType GetAttrType()
    {
      return objattrdef_attrtype;
    }

    public void ChangeAttrType(IAttrType pAttrType)
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    private IObject[] _annotationsCache;

    /// <summary>
    /// On the first call, looks up this definition's cache entry by objattrdef_id and resolves its
    /// annotation entries; later calls return the same array.
    /// </summary>
    public IObject[] GetAnnotations()
    {
      if (_annotationsCache == null)
      {
        var annotationsIds = this.package_items.ObjAttrDefsById[this.objattrdef_id].Annotations;
        _annotationsCache = annotationsIds.Select(ResolveModelObject).ToArray();
      }
      return _annotationsCache;
    }

    /// <summary>
    /// Applies IsOf to the cached list and returns a new array on each call.
    /// </summary>
    public IObject[] GetAnnotations(IObjType objType)
    {
      return GetAnnotations().Where(annotation => annotation.IsOf(objType)).ToArray();
    }

    public IObject[] GetAnnotations(string objTypeName)
    {
      return GetAnnotations(this.ModelRepository.GetObjTypeByName(objTypeName));
    }

    public T[] GetAnnotations<T>(IObjType objType) where T : class, IObject
    {
      return GetAnnotations(objType).Select(annotation => annotation.Cast<T>()).ToArray();
    }

    public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
    {
      return GetAnnotations<T>(this.ModelRepository.GetObjTypeByName(objTypeName));
    }

    /// <summary>
    /// The getter reflects changes made through rrapfk, while this setter only calls
    /// ThrowRuntimeError1020 without storing anything.
    /// </summary>
    public bool is_attrs_indexed
    {
      get { return _is_attrs_indexed; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public aqdjtv ModelRepository
    {
      // Read through the object type on every access, so a null objattrdef_objtype throws
      // NullReferenceException here and in every annotation lookup.
      get { return this.objattrdef_objtype.yempfs; }
    }

    private CModelCache package_items
    {
      // The double cast through object compiles whatever the static type relationship is, but it
      // fails at runtime unless the repository is a aqdjre.
      get { return ((aqdjre)(object)this.ModelRepository).m_pModelCache; }
    }

    /// <summary>
    /// Uses the same aqdjre cast as package_items to turn a cached annotation entry into a model
    /// object.
    /// </summary>
    private IObject ResolveModelObject(CModelCache.Annotation objectRef)
    {
      return ((aqdjre)(object)this.ModelRepository).MapObjectEntry(objectRef);
    }

  }
}
