using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IPackage : IAnnotationTarget
{
    string DisplayName { get; set; }
    string Version { get; set; }
    bool IsValid { get; }
    /// <summary>
    /// Sets name, display name, description and version together in one call.
    /// </summary>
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
}
