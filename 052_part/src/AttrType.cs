/*
 * Holds the definition of one attribute type in an in-process repository. As the type changes, it
 * keeps the repository's id and name indexes, its owning package's list and the attribute
 * definitions that use it consistent. Setters and mutators check through the repository that the
 * owning package is mutable before writing anything. The value kind is fixed after construction,
 * and enum values are kept in an ordered list that only applies to the Enum kind. Annotation
 * objects attached to the type live in Children and are filtered by object type when read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
public class AttrType : MarshalByRefObject, IAttrType, IAnnotationTarget, IChildContainer {
    public String RawId;
    public String RawName;
    public String RawDisplayName;
    public String RawDescription;
    public AttrValueType ValueKind;
    public String RawUom;
    public String RawRangeSpec;
    public Package OwnerPackage;
    public CInProcRepository OwnerRepository;
    /// <summary>
    /// Order matters: SetEnumValueIndices replaces this list to reorder it, and GetEnumValues
    /// returns a copy in that order.
    /// </summary>
    public List<String> EnumValues = new List<String>();
    /// <summary>
    /// Annotation objects attached to this type. Lookups return new arrays, but Children exposes
    /// the list itself.
    /// </summary>
    private readonly List<StoredObject> children=new List<StoredObject>();
    public List<StoredObject> Children { get { return children; } }
    /// <summary>
    /// Stores the arguments as given. It does not add the type to AttrTypesById, AttrTypesByName or
    /// the package's AttrTypes list.
    /// </summary>
    public AttrType(CInProcRepository pRepository,Package pPackage,String id,String name,String displayName,String description,AttrValueType valueType,String uom,String rangeSpec) { RawId=id;RawName=name;RawDisplayName=displayName;RawDescription=description;ValueKind=valueType;RawUom=uom;RawRangeSpec=rangeSpec;OwnerPackage=pPackage;OwnerRepository=pRepository; }
    public String Id { get { return RawId; } }
    /// <summary>
    /// The mutability check runs before the unchanged-name shortcut, so assigning the same name
    /// still goes through it. A new name already present in AttrTypesByName goes to
    /// ModelErrors.ovdrvuahggph. Otherwise the old key is removed and the type is re-registered
    /// under the new name, so renaming Weight to Mass leaves only the Mass key pointing here.
    /// </summary>
    public String Name { get { return RawName; }set { ArgumentGuard.RequireValidString("Name",value,true); ArgumentGuard.RequireMaxLength("Name",value,DefaultValues.MaxNameLength); OwnerRepository.EnsurePackageMutable(OwnerPackage); if(RawName==value){ return; }ArgumentGuard.RequireInteger("Name",value); 
          ArgumentGuard.RequireValidIdentifier("Name",value); if(OwnerRepository.AttrTypesByName.ContainsKey(value)){ ModelErrors.ovdrvuahggph(null,value); } OwnerRepository.AttrTypesByName.Remove(RawName); RawName=value; OwnerRepository.AttrTypesByName[RawName]=this;}}
    public String DisplayName { get { return RawDisplayName; }set { ArgumentGuard.RequireValidString("DisplayName",value,true); ArgumentGuard.RequireMaxLength("DisplayName",value,DefaultValues.MaxDisplayNameLength); OwnerRepository.EnsurePackageMutable(OwnerPackage); ArgumentGuard.RequireInteger("DisplayName",value); RawDisplayName=value;}}
    public String Description { get { return RawDescription; }set { ArgumentGuard.RequireValidString("Description",value,false); ArgumentGuard.RequireMaxLength("Description",value,DefaultValues.MaxDescriptionLength); OwnerRepository.EnsurePackageMutable(OwnerPackage); ArgumentGuard.RequireInteger("Description",value); RawDescription=value;} }
    public IPackage Package { get { return GetPackage();}}
    public Boolean IsValid { get { return true; } }
    public void Reload() {
    }
    /// <summary>
    /// Assigning the current kind is accepted silently, and any other kind calls
    /// ExceptionHelper.ThrowRuntimeError1001 with a fixed message.
    /// </summary>
    public AttrValueType ValueType { get { return ValueKind; } set { if(value!=ValueKind){ ExceptionHelper.ThrowRuntimeError1001(null,"Attribute value types cannot be changed."); } } }
    public String Uom { get { return RawUom; }set { ArgumentGuard.RequireValidString("Uom",value,false); ArgumentGuard.RequireMaxLength("Uom",value,50); OwnerRepository.EnsurePackageMutable(OwnerPackage); ArgumentGuard.RequireInteger("Uom",value); RawUom=value;} }
    public String RangeSpec { get { return RawRangeSpec; }set { ArgumentGuard.RequireValidString("RangeSpec",value,false); ArgumentGuard.RequireMaxLength("RangeSpec",value,512); OwnerRepository.EnsurePackageMutable(OwnerPackage); ArgumentGuard.RequireInteger("RangeSpec",value); RawRangeSpec=value;} }
    public IPackage GetPackage() { return OwnerPackage; }
    /// <summary>
    /// Both the source and target packages must be mutable. The repository's dependency check runs
    /// before the type is removed from the old package's list and appended to the new one.
    /// </summary>
    public void MoveToPackage(IPackage pPackage) { ArgumentGuard.RequireNotNull("pPackage",pPackage); OwnerRepository.EnsurePackageBelongs(pPackage); OwnerRepository.EnsurePackageMutable(OwnerPackage); OwnerRepository.EnsurePackageMutable(pPackage); OwnerRepository.Dependencies.VerifyAttrTypeMove(this,pPackage); OwnerPackage.AttrTypes.Remove(this); OwnerPackage=(Package)pPackage; OwnerPackage.AttrTypes.Add(this);}
    public void Destroy() {
        OwnerRepository.EnsurePackageMutable(OwnerPackage);
        // Destroys every attribute definition, on every object type, whose AttrType id matches.
        // The loop iterates over a ToArray copy, so it does not enumerate a list that Destroy may
        // change.
        foreach(var objType in OwnerRepository.ObjTypesById.Values) { foreach(AttributeDefinition attrDef in objType.AttrDefs.ToArray()){ if(attrDef.AttrType.Id==RawId){ attrDef.Destroy();} } }
        foreach(var relType in OwnerRepository.RelTypesById.Values) { foreach(RelAttrDef relAttrDef in relType.AttrDefList.ToArray()){ if(relAttrDef.AttrType.Id==RawId){ relAttrDef.Destroy();} } }
    // The type is removed from the package and both indexes only after the definitions that depend
    // on it have been destroyed.
    OwnerPackage.AttrTypes.Remove(this);
    OwnerRepository.AttrTypesById.Remove(RawId);
    OwnerRepository.AttrTypesByName.Remove(RawName);}
    public AttrValueType GetValueType() { return ValueKind; }
    /// <summary>
    /// Values are only added for Enum types and must be unique. A new value goes to the end of the
    /// order.
    /// </summary>
    public void AddEnumValue(String enumValue) { ArgumentGuard.RequireInteger("enumValue",enumValue); OwnerRepository.EnsurePackageMutable(OwnerPackage); if(ValueKind!=AttrValueType.Enum){ ModelErrors.ovdrvuahggpl(null,RawName); } if(EnumValues.Contains(enumValue)){ ModelErrors.ovdrvuahggpj(null,RawName,enumValue); } EnumValues.Add(enumValue);} 
    /// <summary>
    /// Removing a value that is not in the list goes to ModelErrors.ovdrvuahggpk with the type name
    /// and the value.
    /// </summary>
    public void RemoveEnumValue(String enumValue) { OwnerRepository.EnsurePackageMutable(OwnerPackage); if(ValueKind!=AttrValueType.Enum){ ModelErrors.ovdrvuahggpl(null,RawName); } if(!EnumValues.Contains(enumValue)){ ModelErrors.ovdrvuahggpk(null,RawName,enumValue); } EnumValues.Remove(enumValue); }
    public String[] GetEnumValues() { if(ValueKind!=AttrValueType.Enum){ ModelErrors.ovdrvuahggpl(null,RawName); } return EnumValues.ToArray(); } 
    public void SetEnumValueIndices(String[] aEnumValues) { OwnerRepository.EnsurePackageMutable(OwnerPackage); if(ValueKind!=AttrValueType.Enum){ ModelErrors.ovdrvuahggpl(null,RawName); }
        // The argument must be a permutation of the current values: each new value must already
        // exist, each existing value must appear, and the counts must match. The count check
        // catches duplicates. For example, current [Low, High] with argument [Low, High, Low]
        // passes both membership checks, but 3 ≠ 2 raises ArgumentException. On success the list
        // is replaced by a copy of the argument in its order.
        foreach(String newValue in aEnumValues) { if(EnumValues.Find(existing=>existing==newValue)==null){ ModelErrors.ovdrvuahggpk(null,RawName,newValue); } } foreach(String existingValue in EnumValues) { if(Array.Find(aEnumValues,candidate=>candidate==existingValue)==null){ ModelErrors.ovdrvuahggpm(null,RawName,existingValue); } } if(aEnumValues.Length!=EnumValues.Count){ throw new System.ArgumentException("Number of enum values in argument aEnumValues does not match.","aEnumValues"); } EnumValues=new List<String>(aEnumValues); }
    /// <summary>
    /// Scans every object type and relationship type in the repository for definitions whose
    /// AttrType is this exact instance, compared by reference rather than by the id comparison that
    /// Destroy uses.
    /// </summary>
    public void GetWhereUsedList(out IAttrDef[] aAttrDefs,out IRelAttrDef[] aRelAttrDefs) { aAttrDefs=new List<IAttrDef>(OwnerRepository.ObjTypesById.Values.SelectMany(objType=>objType.AttrDefs.Where(attrDef=>attrDef.AttrType==this)).Cast<IAttrDef>()).ToArray(); aRelAttrDefs=new List<IRelAttrDef>(OwnerRepository.RelTypesById.Values.SelectMany(relType=>relType.AttrDefList.Where(relAttrDef=>relAttrDef.AttrType==this)).Cast<IRelAttrDef>()).ToArray(); } 
    /// <summary>
    /// A null objType returns every child. Otherwise IsOf decides, so subtypes are included.
    /// </summary>
    private IObject[] GetAnnotationsOfType(IObjType objType) { return Children.Where(child=>objType==null||child.IsOf(objType)).ToArray<IObject>(); } private T[] GetAnnotationsAs<T>(IObjType objType)where T:class,IObject { return GetAnnotationsOfType(objType).Select(obj=>obj.Cast<T>()).ToArray(); }
    public IObject[] GetAnnotations() { return GetAnnotationsOfType(null); }
    public IObject[] GetAnnotations(IObjType objType) { ModelErrors.ovdrvuahggns("objType",objType); return GetAnnotationsOfType(objType); }
    /// <summary>
    /// Resolves the name through the repository, then filters the same way as the IObjType
    /// overload.
    /// </summary>
    public IObject[] GetAnnotations(String objTypeName) { ModelErrors.ovdrvuahggnr("objTypeName",objTypeName,true); IObjType resolvedType=OwnerRepository.GetObjTypeByName(objTypeName); return GetAnnotationsOfType(resolvedType); }
    public T[] GetAnnotations<T>(IObjType objType)where T:class,IObject { ModelErrors.ovdrvuahggns("objType",objType); return GetAnnotationsAs<T>(objType); }
    public T[] GetAnnotations<T>(String objTypeName)where T:class,IObject { ModelErrors.ovdrvuahggnr("objTypeName",objTypeName,true); IObjType resolvedType=OwnerRepository.GetObjTypeByName(objTypeName); return GetAnnotationsAs<T>(resolvedType); }
}
