/*
 * Computes the same direct and transitive package dependencies as PackageDependencyAnalyzer and
 * adds a Compare method that orders two packages by them; the class is marked obsolete. The
 * constructor indexes the packages by Id, CalculateDependencies fills the sets and prints them to
 * the console, and IsAcyclic and Compare run it on first use. CalculateDependencies is public
 * here, so callers can rerun it; it clears both sets of every package before rebuilding.
 */
using System;
using System.Collections;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Model
{
  [Obsolete("Use PackageDependencyAnalyzer instead. IComparer interface is not usable for topological sorting.")]
  //******************************************************************************************************************
  public class PackageDependencyComparer
  {
    //****************************************************************************************************************
    public PackageDependencyComparer(
      RaltaDor.IceNet.Core.Model.IPackage[] aPackages
    )
    {
      // Packages are keyed by Id; a later package with the same Id replaces the earlier one.
      m_hashIdToPackageInfo = new Hashtable(aPackages.Length);
      for (int i = 0; i < aPackages.Length; i++)
      {
        // The table stores struct copies, but the Hashtable fields are references, so changes made
        // through a cast-out copy reach the stored tables.
        PackageDependencyComparer.PackageInfo vPackageInfo;
        vPackageInfo.m_package = aPackages[i];
        vPackageInfo.m_hashDependentPackges = new Hashtable();
        vPackageInfo.m_hashTransitiveDependentPackges = new Hashtable();
        m_hashIdToPackageInfo[vPackageInfo.m_package.Id] = vPackageInfo;
      }
      return;
    }
    //****************************************************************************************************************
    public void CalculateDependencies()
    {
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges.Clear();
        ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashTransitiveDependentPackges.Clear();
        // Direct dependencies come from the packages of object types' supertypes and attribute
        // types, and below from relation types' related types in both directions and their
        // attribute types.
        foreach (IObjType let in ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.GetObjTypes())
        {

          foreach (IObjType objtypeSuper in let.GetSupertypes())
          {
            ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[objtypeSuper.Package.Id] = null;
          }
          foreach (IAttrDef iad in let.GetAttrDefs(false))
          {
            ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[iad.AttrType.Package.Id] = null;
          }
        }
        // After this loop the package's own Id is removed, so self-references never count as a
        // direct dependency.
        foreach (IRelType irt in ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.GetRelTypes())
        {
          foreach (IObjType iotFrom in irt.GetRelatedTypes(Direction.From))
          {
            ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[iotFrom.Package.Id] = null;
          }
          foreach (IObjType iotTo in irt.GetRelatedTypes(Direction.To))
          {
            ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[iotTo.Package.Id] = null;
          }
          foreach (IRelAttrDef vIRelAttrDef in irt.GetAttrDefs())
          {
            ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[vIRelAttrDef.AttrType.Package.Id] = null;
          }
        }
        ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges.Remove(((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Id);
      }
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        System.Console.WriteLine(((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + " -> ");
        foreach(string sPackageId2 in ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges.Keys)
        {
          System.Console.WriteLine("    " + ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId2]).m_package.Name);
        }
        System.Console.WriteLine();
        // Starting with the package as both ends fills its transitive set with all it reaches; it
        // appears in its own set only when a path returns to it.
        Recurse(sPackageId, sPackageId);
      }
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        System.Console.WriteLine(((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + " ==> ");
        foreach(string sPackageId2 in ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashTransitiveDependentPackges.Keys)
        {
          System.Console.WriteLine("    " + ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId2]).m_package.Name);
        }
        System.Console.WriteLine();
      }
      // The flag only stops IsAcyclic and Compare from recalculating; an explicit call still
      // recalculates.
      m_bCalculated = true;
      return;
    }
    //****************************************************************************************************************
    private void Recurse(
      string pFromPackageId,
      string pToPackageId
    )
    {
      // Depth-first walk adding pToPackageId's direct dependencies to pFromPackageId's transitive
      // set; that set is also the visited list, so each package is entered once and cycles
      // terminate. The enumerated direct table is never modified here.
      foreach (string sPackageId in ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[pToPackageId]).m_hashDependentPackges.Keys)
      {
        if (!((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[pFromPackageId]).m_hashTransitiveDependentPackges.ContainsKey(sPackageId))
        {
          ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[pFromPackageId]).m_hashTransitiveDependentPackges[sPackageId] = null;
          Recurse(pFromPackageId, sPackageId);
        }
      }
      return;
    }
    //****************************************************************************************************************
    public bool IsAcyclic()
    {
      if(!m_bCalculated)
      {
        CalculateDependencies();
      }
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        // A package found in its own transitive set lies on a cycle, so the first hit answers
        // false.
        if(((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashTransitiveDependentPackges.ContainsKey(sPackageId))
        {
          return false;
        }
      }
      return true;
    }
    //****************************************************************************************************************
    public void ReportDependencies(
      System.IO.TextWriter pWriter
    )
    {
      // IsAcyclic is evaluated before the loop and runs CalculateDependencies if needed, so the
      // sets are filled before they are listed.
      pWriter.WriteLine("Package dependency structure is " + (IsAcyclic() ? "acyclic (good)" : "cyclic (bad)") + ".");
      pWriter.WriteLine();
      foreach(PackageDependencyComparer.PackageInfo vPackageInfo in m_hashIdToPackageInfo.Values)
      {
        pWriter.WriteLine("Package [" + vPackageInfo.m_package.Name + "]:");
        foreach (string sPackageId in vPackageInfo.m_hashDependentPackges.Keys)
        {
          pWriter.WriteLine("    (direct) -> [" + ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + "]");
        }
        foreach (string sPackageId in vPackageInfo.m_hashTransitiveDependentPackges.Keys)
        {
          pWriter.WriteLine("    (transitive) -> [" + ((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + "]");
        }
        pWriter.WriteLine();
      }
      return;
    }
    //****************************************************************************************************************
    public int Compare(
      object o0,
      object o1
    )
    {
      // Both arguments must be IPackage instances whose Ids are in the table; the casts and
      // lookups below rely on it.
      if (!m_bCalculated)
      {
        CalculateDependencies();
      }
      RaltaDor.IceNet.Core.Model.IPackage vPackageA = (RaltaDor.IceNet.Core.Model.IPackage) o0;
      RaltaDor.IceNet.Core.Model.IPackage vPackageB = (RaltaDor.IceNet.Core.Model.IPackage) o1;
      if(vPackageA.Id == vPackageB.Id)
      {
        return 0;
      }
      // A sorts before B when B transitively depends on A, and after B in the reverse case.
      // Example: if App depends on Core, Compare(Core, App) finds Core in App's set and returns
      // -1. When two packages reach each other through a cycle, this first test wins and -1 is
      // returned.
      if((((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[vPackageB.Id]).m_hashTransitiveDependentPackges.ContainsKey(vPackageA.Id)))
      {
        return -1;
      }
      if((((PackageDependencyComparer.PackageInfo) m_hashIdToPackageInfo[vPackageA.Id]).m_hashTransitiveDependentPackges.ContainsKey(vPackageB.Id)))
      {
        return 1;
      }
      // Packages with no dependency path between them in either direction compare as equal.
      return 0;
    }
    //****************************************************************************************************************
    internal struct PackageInfo
    {
      public RaltaDor.IceNet.Core.Model.IPackage m_package;
      public Hashtable m_hashDependentPackges;
      public Hashtable m_hashTransitiveDependentPackges;
    }
    private Hashtable m_hashIdToPackageInfo;
    private bool m_bCalculated = false;
  }
}
