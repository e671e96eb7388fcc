using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Model;

/// <summary>
/// Entry point to one repository. Packages, attribute, object and relation types, and number ranges
/// each have Get and TryGet lookups by id and by name.
/// </summary>
public interface IRepository
{
    string Id { get; }
    ILicenseInfo LicenseInfo { get; }
    IPackage CreatePackage(string name, string displayName, string description = "", string version = "1.0.0.0");
    IPackage GetPackageById(string id);
    bool TryGetPackageById(string id, out IPackage pPackage);
    IPackage GetPackageByName(string name);
    bool TryGetPackageByName(string name, out IPackage pPackage);
    IPackage[] GetPackages();
    IAttrType CreateAttrType(string name, string displayName, string description, AttrValueType valueType, string unitOfMeasurement, string rangeSpec, IPackage pPackage);
    IAttrType GetAttrTypeById(string id);
    bool TryGetAttrTypeById(string id, out IAttrType pAttrType);
    IAttrType GetAttrTypeByName(string name);
    bool TryGetAttrTypeByName(string name, out IAttrType pAttrType);
    IAttrType[] GetAttrTypes();
    IObjType CreateObjType(string name, string displayName, string description, bool isAbstract, IPackage pPackage);
    IObjType RootObjType { get; }
    IObjType GetRootObjType();
    IObjType[] GetObjTypes();
    IObjType GetObjTypeById(string id);
    bool TryGetObjTypeById(string id, out IObjType pObjType);
    IObjType GetObjTypeByName(string name);
    bool TryGetObjTypeByName(string name, out IObjType pObjType);
    /// <summary>
    /// Takes both ends' description, cardinality and ordering at once. IRelType exposes the same
    /// values as settable properties.
    /// </summary>
    IRelType CreateRelType(string name, string displayName, string description, string descriptionFrom, string descriptionTo, Cardinality cardinalityFrom, Cardinality cardinalityTo, bool isOrderedFrom, bool isOrderedTo, IPackage pPackage);
    IRelType GetRelTypeById(string id);
    bool TryGetRelTypeById(string id, out IRelType pRelType);
    IRelType GetRelTypeByName(string name);
    bool TryGetRelTypeByName(string name, out IRelType pRelType);
    IRelType[] GetRelTypes();
    /// <summary>
    /// Object and relation attribute definitions have separate lookups, because they return
    /// IAttrDef and IRelAttrDef respectively.
    /// </summary>
    IAttrDef GetObjAttrDefById(string id);
    bool TryGetObjAttrDefById(string id, out IAttrDef pAttrDef);
    IRelAttrDef GetRelAttrDefById(string id);
    bool TryGetRelAttrDefById(string id, out IRelAttrDef pAttrDef);
    IFolder RootFolder { get; }
    IFolder GetRootFolder();
    IFolder GetFolder(string id);
    bool TryGetFolder(string id, out IFolder pFolder);
    IFolder GetFolderByKey(string key);
    bool TryGetFolderByKey(string key, out IFolder pFolder);
    IObject GetObject(string id);
    bool TryGetObject(string id, out IObject pObject);
    T Get<T>(string id) where T : class, IObject;
    bool TryGet<T>(string id, out T pObject) where T : class, IObject;
    IObject GetObjectByKey(string key);
    bool TryGetObjectByKey(string key, out IObject pObject);
    /// <summary>
    /// Like Get&lt;T&gt;, these constrain T to reference types implementing IObject.
    /// </summary>
    T GetByKey<T>(string key) where T : class, IObject;
    bool TryGetByKey<T>(string key, out T pBusinessObject) where T : class, IObject;
    IRelationship GetRelationship(string id);
    bool TryGetRelationship(string id, out IRelationship pRelationship);
    void GetImplementationReport(out IDictionary<string, IDictionary<string, string>> dcBOMethods, out IDictionary<string, IDictionary<string, IList<string>>> dcBOEvents);
    /// <summary>
    /// The bounds are long, so a range can span -9,223,372,036,854,775,808 to
    /// 9,223,372,036,854,775,807.
    /// </summary>
    INumberRange CreateNumberRange(string name, string displayName, string description, long minValue, long maxValue);
    INumberRange GetNumberRangeById(string id);
    bool TryGetNumberRangeById(string id, out INumberRange pResult);
    INumberRange GetNumberRangeByName(string name);
    bool TryGetNumberRangeByName(string name, out INumberRange pResult);
    INumberRange[] GetNumberRanges();
    IAnnotationTarget[] GetAnnotated(IObjType annotationType);
    IAnnotationTarget[] GetAnnotated(string annotationTypeName);
    /// <summary>
    /// T is constrained only to IAnnotationTarget, without the class constraint that Get&lt;T&gt;
    /// carries.
    /// </summary>
    T[] GetAnnotated<T>(IObjType annotationType) where T : IAnnotationTarget;
    T[] GetAnnotated<T>(string annotationTypeName) where T : IAnnotationTarget;
}
