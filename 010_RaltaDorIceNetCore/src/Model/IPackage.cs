using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IPackage
{
    string Id { get; }
    string Name { get; set; }
    string DisplayName { get; set; }
    string Description { get; set; }
    string Version { get; set; }
    bool IsValid { get; }
    void Update(string name, string displayName, string descr, string version);
    void Destroy();
    void AddDependency(IPackage pToPackage);
    void RemoveDependency(IPackage pToPackage);
    IPackage[] GetDependencies();
    bool IsDependentOn(IPackage pPackage, bool recursive);
    IPackage[] GetDependentPackages();
    IAttrType[] GetAttrTypes();
    IObjType[] GetObjTypes();
    IRelType[] GetRelTypes();
    IObject[] GetAnnotationObjects();
    IObject[] GetAnnotations();
    IObject[] GetAnnotations(IObjType objType);
    IObject[] GetAnnotations(string objTypeName);
    T[] GetAnnotations<T>(IObjType objType) where T : class, IObject;
    T[] GetAnnotations<T>(string objTypeName) where T : class, IObject;
}
