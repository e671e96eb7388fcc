using System;
using System.Collections.Generic;
using System.Diagnostics;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
namespace RaltaDor.IceNet.CoreImpl.Model.Database.Package
{
  /// <summary>
  /// Attribute type loaded from the model database, owned by a repository and a package id. Only
  /// Invalidate changes state; every edit operation reports that the model is read-only.
  /// </summary>
  [DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
  public class ModelAttrType_DB : ModelTypeBase_DB, IAttrType, IAnnotationTarget
  {
    public string attrtype_id;
    public string attrtype_name;
    public string attrtype_displayname;
    public string attrtype_descr;
    public bool is_valid;
    public AttrValueType attrtype_valuetype;
    public string attrtype_uom;
    public string attrtype_rangespec;
    public string[] attrvaluetype_enumvalues;
    public bool attrvaluetype_enumvaluesloaded;
    public string package_id;
    public ModelRepository_DB attrtype_repository;

    /// <summary>
    /// Enum values are not passed in. They load lazily from the container on the first
    /// GetEnumValues call.
    /// </summary>
    public ModelAttrType_DB(ModelRepository_DB pRepository, string packId, string id, string name, string displayName, string descr, AttrValueType valueType, string uom, string rangeSpec)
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
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public string DisplayName
    {
      get { return this.attrtype_displayname; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public string Description
    {
      get { return this.attrtype_descr; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public IPackage Package
    {
      get { return GetPackage(); }
    }

    public bool IsValid
    {
      get { return this.is_valid; }
    }

    public void Invalidate()
    {
      this.is_valid = false;
    }

    public AttrValueType ValueType
    {
      get { return this.attrtype_valuetype; }
    }

    public string Uom
    {
      get { return this.attrtype_uom; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public string RangeSpec
    {
      get { return this.attrtype_rangespec; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public IPackage GetPackage()
    {
      return this.attrtype_repository.GetPackageById(package_id);
    }

    public void MoveToPackage(IPackage pPackage)
    {
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

    }

    public void Destroy()
    {
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

    }

    public void AddEnumValue(string enumValue)
    {
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

    }

    public void RemoveEnumValue(string enumValue)
    {
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

    }

    public string[] GetEnumValues()
    {
      // Asking a type that is not an enum for its values is reported through
      // throwNotImplementedYetException and the type name.
      if (this.attrtype_valuetype != AttrValueType.AttrValueType_ENUM)
      {
        IceNetExceptions.throwNotImplementedYetException(null, this.attrtype_name);
      }

      // The loaded flag is separate from the array, so a stored null is remembered as an empty
      // result and the container is not read again.
      if (!this.attrvaluetype_enumvaluesloaded)
      {
        // The indexer throws if no container entry exists for this attribute type id.
        AttrTypeItem_DB attrTypeItem = this.package_items.AttrTypes[this.attrtype_id];

        this.attrvaluetype_enumvalues = attrTypeItem.attrvaluetype_enumvalues;
        if (this.attrvaluetype_enumvalues == null)
        {
          // A null from storage becomes an empty array, so callers can iterate the result without
          // a null check.
          this.attrvaluetype_enumvalues = new string[] { };
        }

        this.attrvaluetype_enumvaluesloaded = true;
      }

      return this.attrvaluetype_enumvalues;
    }

    public void SetEnumValueIndices(string[] aEnumValues)
    {
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

    }

    /// <summary>
    /// Scans every object and relation attribute definition in the container on each call. It
    /// returns empty arrays, never null, when nothing uses this type.
    /// </summary>
    public void GetWhereUsedList(out IAttrDef[] aAttrDefs, out IRelAttrDef[] aRelAttrDefs)
    {

      List<IAttrDef> attrDefs = new List<IAttrDef>();
      List<IRelAttrDef> relAttrDefs = new List<IRelAttrDef>();

      foreach (ObjAttrDefItem_DB objAttrDefItem in this.package_items.ObjAttrDefs.Values)
      {
        // Matching is by id, not by reference, so a container item with its own copy of this type
        // still counts as a use.
        if (objAttrDefItem.attrtype.attrtype_id == this.Id)
        {
          // The definition is looked up again through the repository so the caller gets the
          // repository's object, not the raw container item.
          attrDefs.Add(this.ModelRepository.GetObjAttrDefById(objAttrDefItem.objattrdef_id));
        }
      }

      foreach (RelAttrDefItem_DB relAttrDefItem in this.package_items.RelAttrDefs.Values)
      {
        if (relAttrDefItem.attrtype.attrtype_id == this.Id)
        {
          relAttrDefs.Add(this.ModelRepository.GetRelAttrDefById(relAttrDefItem.relattrdef_id));
        }
      }

      aAttrDefs = attrDefs.ToArray();
      aRelAttrDefs = relAttrDefs.ToArray();
    }

    private IObject[] _annotationsCache;

    public IObject[] GetAnnotations()
    {
      // As in the attribute definition, annotations are resolved once and cached. A later
      // container change is not reflected.
      if (_annotationsCache == null)
      {
        var annotationsIds = this.package_items.AttrTypes[this.attrtype_id].attrtype_annotation_ids;
        _annotationsCache = annotationsIds.Select(ResolveModelObject).ToArray();
      }
      return _annotationsCache;
    }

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

    private ModelContainer_DB package_items
    {
      // The same double-cast pattern as the attribute definition, which requires the repository to
      // be a ModelDatabase_DB at runtime.
      get { return ((ModelDatabase_DB)(object)this.attrtype_repository).ModelContainer; }
    }

    public IDatabase Database
    {
      get { return ((IDatabaseRepository)this.attrtype_repository).Database; }
    }

    public ModelRepository_DB ModelRepository
    {
      get { return this.attrtype_repository; }
    }

    private IObject ResolveModelObject(ModelObjectRef_DB objectRef)
    {
      return ((ModelDatabase_DB)(object)this.ModelRepository).ResolveModelObject(objectRef);
    }
  }
}
