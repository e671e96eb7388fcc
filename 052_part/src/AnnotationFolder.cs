/*
 * Exposes a fixed, read-only folder of annotation objects over an in-process repository. Its
 * identity, name, audit fields and hierarchy are constants, and each mutator passes its interface
 * member name to ModelErrors.ovdrvuahggqw instead of changing anything. Every object lookup goes
 * through QueryObjects, which collects annotation objects from the repository's packages on each
 * call, so results follow the current package contents rather than a stored list. Overloads that
 * take an IObjType also check that the type belongs to this repository before querying.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
public class AnnotationFolder : IRepositoryFolder,IFolder {
    private CInProcRepository repository;
    /// <summary>
    /// Only the repository is kept; the folder holds no objects of its own.
    /// </summary>
    public AnnotationFolder(CInProcRepository pRepository) { repository=pRepository; }
    public IRepository Repository { get { return repository; } }
    public String Id { get { return "a.0"; } }
    public String Name { get { return "Annotations"; } set { ModelErrors.ovdrvuahggqw(null,"IFolder.set_Name"); } }
    public String Description { get { return "";} set { ModelErrors.ovdrvuahggqw(null,"IFolder.set_Description"); } }
    public Boolean IsValid { get { return true; } }
    public void Reload() {}
    public String CreatedBy { get { return "Administrator";} }
    public DateTime CreatedOn { get { return DateDefaults.Undefined; } }
    public String ChangedBy { get { return "Administrator";} }
    public DateTime ChangedOn { get { return DateDefaults.Undefined; } }
    public IFolder ParentFolder { get { return GetParentFolder();}}
    public Boolean IsRootFolder { get { return false; } }
    public void Touch() { ModelErrors.ovdrvuahggqw(null,"IFolder.Touch"); }
    public void Destroy() { ModelErrors.ovdrvuahggqw(null,"IFolder.Destroy"); }
    public String[] GetKeys() { return new String[0]; } 
    public void AddKey(String key) { ModelErrors.ovdrvuahggqw(null,"IFolder.AddKey"); }
    public void DeleteKey(String key) { ModelErrors.ovdrvuahggqw(null,"IFolder.DeleteKey"); }
    /// <summary>
    /// Returns null after the ModelErrors.ovdrvuahggqw call, so this folder never hands out a child
    /// folder.
    /// </summary>
    public IFolder CreateChild(String name,String description) { ModelErrors.ovdrvuahggqw(null,"IFolder.CreateChild"); return null; }
    public IFolder GetParentFolder() { return null; }
    public IFolder[] GetChildFolders() { return new IFolder[0]; }
    /// <summary>
    /// A null objType selects every annotation object. Otherwise, includeSubtypes false needs
    /// ObjType to equal objType exactly, and true accepts any object for which IsOf holds. Distinct
    /// drops an object reported by more than one package.
    /// </summary>
    private IObject[] QueryObjects(IObjType objType,Boolean includeSubtypes,Int32 maxCount) { IEnumerable<IObject> objects=repository.GetPackages().SelectMany(package=>package.GetAnnotationObjects().Where(obj=>objType==null||(includeSubtypes==false&&obj.ObjType==objType)||(includeSubtypes==true&&obj.IsOf(objType)))).Distinct();
        // Only a positive maxCount limits the result, and 0 or a negative value returns every
        // match. For example, maxCount 3 over 10 matches yields the first 3 in package order.
        if(maxCount>0){ objects=objects.Take(maxCount); }
        return objects.ToArray(); }
    /// <summary>
    /// Counts by building the full array of all annotation objects, including subtypes and with no
    /// limit.
    /// </summary>
    public Int32 GetObjectsCount() { return QueryObjects(null,true,0).Length; }
    public IObject[] GetObjects() {
     return QueryObjects(null,true,0); } 
    public IObject[] GetObjects(Int32 maxCount) { return QueryObjects(null,true,maxCount); }
    public IObject[] GetObjects(IObjType pObjType,Boolean inclSubtypes,Int32 maxCount) { ArgumentGuard.RequireNotNull("pObjType",pObjType);
        repository.EnsureObjTypeBelongs(pObjType);
     return QueryObjects(pObjType,inclSubtypes,maxCount); }
    public IObject[] GetObjects(String objTypeName,Boolean inclSubtypes,Int32 maxCount) { ArgumentGuard.RequireNotNull("objTypeName",objTypeName);
     // Unlike the IObjType overload, this makes no EnsureObjTypeBelongs call, because the type
     // comes from this repository's own name lookup.
     return QueryObjects(repository.GetObjTypeByName(objTypeName),inclSubtypes,maxCount); }
    public T[] Get<T>(IObjType pObjType,Boolean inclSubtypes,Int32 maxCount)where T:class,IObject { ArgumentGuard.RequireNotNull("pObjType",pObjType);
        repository.EnsureObjTypeBelongs(pObjType);
     // The cast to T runs on each object after filtering, so the type filter decides which objects
     // are included and T only shapes the returned array.
     return QueryObjects(pObjType,inclSubtypes,maxCount).Select(obj=>obj.Cast<T>()).ToArray(); }
    public T[] Get<T>(String objTypeName,Boolean inclSubtypes,Int32 maxCount)where T:class,IObject { ArgumentGuard.RequireNotNull("objTypeName",objTypeName); return QueryObjects(repository.GetObjTypeByName(objTypeName),inclSubtypes,maxCount).Select(obj=>obj.Cast<T>()).ToArray(); }
    public void MoveTo(IFolder pFolder) { ModelErrors.ovdrvuahggqw(null,"IFolder.MoveTo"); }
    public void SetChildFolderIndex(IFolder pChildFolder,Int32 index) { ModelErrors.ovdrvuahggqw(null,"IFolder.SetChildFolderIndex"); }
    public void SetChildFolderIndices(IFolder[] aOrderedChildFolders) { ModelErrors.ovdrvuahggqw(null,"IFolder.SetChildFolderIndices"); }
} 
