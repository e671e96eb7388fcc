/*
 * Holds one attribute type from a database-backed model as a read-only object. Its getters return
 * the values given to the constructor, and every setter and mutating method only calls
 * ExceptionHelper.ThrowRuntimeError1020 without storing anything. Enum values and annotations are
 * read lazily from the repository's model cache and then kept on the instance. GetWhereUsedList
 * scans the cached object and relation attribute definitions for ones whose attribute type id
 * matches this one, then resolves each match through the repository. The package is looked up by
 * package_id on every read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
  [DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
  public class ModelAttrType_DB : aqdjtj, IAttrType, IAnnotationTarget
  {
    /// <summary>
    /// The explicit interface member hands out the same repository as ModelRepository.
    /// </summary>
    aqdjtv aqdjtj.Repository => ModelRepository;
    public string attrtype_id;
    public string attrtype_name;
    public string attrtype_displayname;
    public string attrtype_descr;
    public bool is_valid;
    public AttrValueType attrtype_valuetype;
    public string attrtype_uom;
    public string attrtype_rangespec;
    /// <summary>
    /// Stays null until the first GetEnumValues call; the loaded flag below tells an empty list
    /// apart from one that has not been read yet.
    /// </summary>
    public string[] attrvaluetype_enumvalues;
    public bool attrvaluetype_enumvaluesloaded;
    public string package_id;
    public aqdjtv attrtype_repository;

    /// <summary>
    /// Starts valid with enum values not loaded; the constructor fetches nothing from the
    /// repository.
    /// </summary>
    public ModelAttrType_DB(aqdjtv pRepository, string packId, string id, string name, string displayName, string descr, AttrValueType valueType, string uom, string rangeSpec)
    {
      this.attrtype_id = id;
      this.attrtype_name = name;
      this.attrtype_displayname = displayName;
      this.attrtype_descr = descr;
      this.is_valid = true;
      this.attrtype_valuetype = valueType;
      this.attrtype_uom = uom;
      this.attrtype_rangespec = rangeSpec;
      this.attrvaluetype_enumvalues = null;
      this.attrvaluetype_enumvaluesloaded = false;
      this.package_id = packId;
      this.attrtype_repository = pRepository;
    }

    public string Id
    {
      get { return this.attrtype_id; }
    }

    public string Name
    {
      get { return this.attrtype_name; }
      // The value is discarded and ThrowRuntimeError1020 is called with the caller's method; the
      // other setters and the mutators below follow the same pattern.
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public string DisplayName
    {
      get { return this.attrtype_displayname; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public string Description
    {
      get { return this.attrtype_descr; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public IPackage Package
    {
      get { return GetPackage(); }
    }

    public bool IsValid
    {
      get { return this.is_valid; }
    }

    /// <summary>
    /// Clears the flag; nothing in this class sets it back to true.
    /// </summary>
    public void Invalidate()
    {
      this.is_valid = false;
    }

    public AttrValueType ValueType
    {
      get { return this.attrtype_valuetype; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public string Uom
    {
      get { return this.attrtype_uom; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    public string RangeSpec
    {
      get { return this.attrtype_rangespec; }
      set { ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod()); }
    }

    /// <summary>
    /// Nothing is cached, so each Package read asks the repository again with package_id.
    /// </summary>
    public IPackage GetPackage()
    {
      return this.attrtype_repository.GetPackageById(package_id);
    }

    public void MoveToPackage(IPackage pPackage)
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    public void Destroy()
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    public void AddEnumValue(string enumValue)
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    public void RemoveEnumValue(string enumValue)
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    public string[] GetEnumValues()
    {
      // Asking a type that is not an enum for its values is reported through
      // the not-an-enum error with the type name.
      if (this.attrtype_valuetype != AttrValueType.Enum)
      {
        ExceptionHelper.ThrowModelError2305(null, this.attrtype_name);
      }

      // The load happens once, so later changes to the cache entry are not seen by this instance.
      if (!this.attrvaluetype_enumvaluesloaded)
      {
        CModelCache.AttrType attrTypeItem = this.package_items.AttrTypesById[this.attrtype_id];

        this.attrvaluetype_enumvalues = attrTypeItem.EnumValues;
        // A null list from the cache becomes a zero-length array, and the flag is still set; for
        // example, a type with no values returns an empty array and later calls skip the cache.
        if (this.attrvaluetype_enumvalues == null)
        {
          this.attrvaluetype_enumvalues = new string[] { };
        }

        this.attrvaluetype_enumvaluesloaded = true;
      }

      // Returns the stored array itself, so a caller that changes its elements also changes what
      // later calls return.
      return this.attrvaluetype_enumvalues;
    }

    public void SetEnumValueIndices(string[] aEnumValues)
    {
      ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());

    }

    /// <summary>
    /// Matches by comparing attribute type ids, not references; both out arrays are empty when
    /// nothing uses this type, and their order follows the cache's Values enumeration.
    /// </summary>
    public void GetWhereUsedList(out IAttrDef[] aAttrDefs, out IRelAttrDef[] aRelAttrDefs)
    {

      List<IAttrDef> attrDefs = new List<IAttrDef>();
      List<IRelAttrDef> relAttrDefs = new List<IRelAttrDef>();

      foreach (CModelCache.ObjAttrDef objAttrDefItem in this.package_items.ObjAttrDefsById.Values)
      {
        if (objAttrDefItem.AttrType.Id == this.Id)
        {
          attrDefs.Add(this.ModelRepository.GetObjAttrDefById(objAttrDefItem.Id));
        }
      }

      foreach (CModelCache.RelAttrDef relAttrDefItem in this.package_items.RelAttrDefsById.Values)
      {
        if (relAttrDefItem.AttrType.Id == this.Id)
        {
          relAttrDefs.Add(this.ModelRepository.GetRelAttrDefById(relAttrDefItem.Id));
        }
      }

      aAttrDefs = attrDefs.ToArray();
      aRelAttrDefs = relAttrDefs.ToArray();
    }

    /// <summary>
    /// Stays null until the first unfiltered GetAnnotations call, and after that it is never
    /// refreshed.
    /// </summary>
    private IObject[] _annotationsCache;

    public IObject[] GetAnnotations()
    {
      if (_annotationsCache == null)
      {
        var annotationsIds = this.package_items.AttrTypesById[this.attrtype_id].Annotations;
        // Each annotation entry is resolved into a model object once, through ResolveModelObject.
        _annotationsCache = annotationsIds.Select(ResolveModelObject).ToArray();
      }
      return _annotationsCache;
    }

    /// <summary>
    /// Filters the cached list with IsOf and builds a new array on each call.
    /// </summary>
    public IObject[] GetAnnotations(IObjType objType)
    {
      return GetAnnotations().Where(annotation => annotation.IsOf(objType)).ToArray();
    }

    /// <summary>
    /// The type name is resolved through the repository on every call.
    /// </summary>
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

    private CModelCache package_items
    {
      // The same double-cast pattern as the attribute definition, which requires the repository to
      // be a aqdjre at runtime.
      get { return ((aqdjre)(object)this.attrtype_repository).m_pModelCache; }
    }

    public IDatabase Database
    {
      // A direct cast, so it throws InvalidCastException if the repository does not implement
      // IDatabaseRepository.
      get { return ((IDatabaseRepository)this.attrtype_repository).Database; }
    }

    public aqdjtv ModelRepository
    {
      get { return this.attrtype_repository; }
    }

    /// <summary>
    /// Hands the entry to aqdjre.MapObjectEntry, so it has the same runtime repository requirement
    /// as package_items.
    /// </summary>
    private IObject ResolveModelObject(CModelCache.Annotation objectRef)
    {
      return ((aqdjre)(object)this.ModelRepository).MapObjectEntry(objectRef);
    }
  }
}
