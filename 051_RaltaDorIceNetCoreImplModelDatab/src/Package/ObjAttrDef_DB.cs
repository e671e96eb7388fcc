using System.Diagnostics;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using System.Linq;
namespace RaltaDor.IceNet.CoreImpl.Model.Database.Package
{
  /// <summary>
  /// Attribute definition loaded from the model database. Name, description, storage type, indexing
  /// flag, the move operation and the attribute type change all reject edits as read-only. Validity
  /// is the only state that can change after construction.
  /// </summary>
  [DebuggerDisplay("Name:[{ObjType.Name},{Name}], Id:[{Id}]")]
  public class ObjAttrDef_DB : ModelItemBase_DB, IAttrDef, IAnnotationTarget
  {
    public string objattrdef_id;
    public string objattrdef_name;
    public string objattrdef_displayname;
    public string objattrdef_descr;
    public AttrStorageType objattrdef_storagetype;
    public bool is_valid;
    private bool _is_attrs_indexed;
    public ModelObjType_DB objattrdef_objtype;
    public IAttrType objattrdef_attrtype;

    /// <summary>
    /// Every instance starts valid. The owning object type must not be null, because
    /// ModelRepository and the annotation lookups reach the repository through it.
    /// </summary>
    public ObjAttrDef_DB(string id, string name, string displayName, string descr, AttrStorageType storageType, bool isIndexed, ModelObjType_DB pObjType, IAttrType pAttrType)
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
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public string DisplayName
    {
      get { return this.objattrdef_displayname; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public string Description
    {
      get { return this.objattrdef_descr; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public AttrStorageType StorageType
    {
      get { return this.objattrdef_storagetype; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public IAttrType AttrType
    {
      get { return GetAttrType(); }
    }

    public IObjType ObjType
    {
      get { return GetObjType(); }
    }

    public bool IsValid
    {
      get { return this.is_valid; }
      // Unlike the other setters, this one does not throw, so callers may mark a definition valid
      // again after Invalidate.
      set { this.is_valid = value; }
    }

    public void Invalidate()
    {
      this.is_valid = false;
    }

    public void Destroy()
    {
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

    }

    public void MoveToObjType(IObjType pObjType)
    {
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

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
      IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly());

    }

    private IObject[] _annotationsCache;

    public IObject[] GetAnnotations()
    {
      // Annotations are resolved on the first call and then kept for the life of the object. Later
      // changes in the container are not seen, and callers share the same array.
      if (_annotationsCache == null)
      {
        // The indexer throws if the container holds no entry under this id.
        var annotationsIds = this.package_items.ObjAttrDefs[this.objattrdef_id].objattrdef_annotation_ids;
        _annotationsCache = annotationsIds.Select(ResolveModelObject).ToArray();
      }
      return _annotationsCache;
    }

    /// <summary>
    /// Filters the cached list and returns a new array on each call, so the cached array is not
    /// exposed through this overload.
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

    public bool is_attrs_indexed
    {
      get { return _is_attrs_indexed; }
      set { IceNetExceptions.throwNotReadableException(null, ModelMessages_DB.ModelIsReadOnly()); }
    }

    public ModelRepository_DB ModelRepository
    {
      get { return this.objattrdef_objtype.ModelRepository; }
    }

    private ModelContainer_DB package_items
    {
      // The double cast through object compiles whatever the static type relationship is, but it
      // fails at runtime unless the repository is a ModelDatabase_DB.
      get { return ((ModelDatabase_DB)(object)this.ModelRepository).ModelContainer; }
    }

    private IObject ResolveModelObject(ModelObjectRef_DB objectRef)
    {
      return ((ModelDatabase_DB)(object)this.ModelRepository).ResolveModelObject(objectRef);
    }

  }
}
