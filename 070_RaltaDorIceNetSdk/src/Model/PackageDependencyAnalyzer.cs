/*
 * Finds which packages each package depends on and whether those dependencies form a cycle. The
 * constructor indexes the given packages by Id, and the first call to IsAcyclic or
 * ReportDependencies runs DoAnalyze once. DoAnalyze collects direct dependencies from object types
 * and relation types, then builds each package's transitive closure through Recurse. Hashtables
 * serve as sets, with package Ids as keys and null values, and DoAnalyze also prints both
 * dependency lists to the console.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Model
{
  //******************************************************************************************************************
  public class PackageDependencyAnalyzer
  {
    //****************************************************************************************************************
    public PackageDependencyAnalyzer(
      RaltaDor.IceNet.Core.Model.IPackage[] aPackages
    )
    {
      // Packages are keyed by Id; if two share an Id, the later one replaces the earlier.
      m_hashIdToPackageInfo = new Hashtable(aPackages.Length);
      for (int i = 0; i < aPackages.Length; i++)
      {
        // PackageInfo is a struct, so the table holds copies, but its two Hashtable fields are
        // references, so casting a copy out and changing those tables changes the stored ones.
        PackageDependencyAnalyzer.PackageInfo vPackageInfo;
        vPackageInfo.m_package = aPackages[i];
        vPackageInfo.m_hashDependentPackges = new Hashtable();
        vPackageInfo.m_hashTransitiveDependentPackges = new Hashtable();
        m_hashIdToPackageInfo[vPackageInfo.m_package.Id] = vPackageInfo;
      }
      return;
    }
    //****************************************************************************************************************
    private void DoAnalyze()
    {
      // Only the inner tables change inside this loop, never the outer table, so enumerating its
      // keys stays valid; clearing first makes a repeated run start empty.
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges.Clear();
        ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashTransitiveDependentPackges.Clear();
        // A package depends on the packages of its object types' supertypes and attribute types;
        // the relation loop below adds the packages of related types in both directions and of
        // relation attribute types.
        foreach (IObjType let in ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.GetObjTypes())
        {

          foreach (IObjType objtypeSuper in let.GetSupertypes())
          {
            ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[objtypeSuper.Package.Id] = null;
          }
          foreach (IAttrDef iad in let.GetAttrDefs(false))
          {
            ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[iad.AttrType.Package.Id] = null;
          }
        }
        // After both loops the package's own Id is removed, so types referring to their own
        // package never make it a direct dependency of itself.
        foreach (IRelType irt in ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.GetRelTypes())
        {
          foreach (IObjType iotFrom in irt.GetRelatedTypes(Direction.From))
          {
            ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[iotFrom.Package.Id] = null;
          }
          foreach (IObjType iotTo in irt.GetRelatedTypes(Direction.To))
          {
            ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[iotTo.Package.Id] = null;
          }
          foreach (IRelAttrDef vIRelAttrDef in irt.GetAttrDefs())
          {
            ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges[vIRelAttrDef.AttrType.Package.Id] = null;
          }
        }
        ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges.Remove(((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Id);
      }
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        System.Console.WriteLine(((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + " -> ");
        foreach(string sPackageId2 in ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashDependentPackges.Keys)
        {
          System.Console.WriteLine("    " + ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId2]).m_package.Name);
        }
        System.Console.WriteLine();
        // Passing the package as both ends makes its transitive set collect everything reachable
        // from it; the package lands in its own set only if a path leads back to it.
        Recurse(sPackageId, sPackageId);
      }
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        System.Console.WriteLine(((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + " ==> ");
        foreach(string sPackageId2 in ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashTransitiveDependentPackges.Keys)
        {
          System.Console.WriteLine("    " + ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId2]).m_package.Name);
        }
        System.Console.WriteLine();
      }
      // Set after one run, so later changes to the packages are not picked up by this instance.
      m_bAnalyzed = true;
      return;
    }
    //****************************************************************************************************************
    private void Recurse(
      string pFromPackageId,
      string pToPackageId
    )
    {
      // Depth-first walk over pToPackageId's direct dependencies, adding each to pFromPackageId's
      // transitive set, which doubles as the visited list so each package is entered once and
      // cycles end. Example: A depends on B and B on A; Recurse(A, A) adds B, Recurse(A, B) adds
      // A, Recurse(A, A) finds B present and stops, leaving A in its own set.
      foreach (string sPackageId in ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[pToPackageId]).m_hashDependentPackges.Keys)
      {
        if (!((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[pFromPackageId]).m_hashTransitiveDependentPackges.ContainsKey(sPackageId))
        {
          ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[pFromPackageId]).m_hashTransitiveDependentPackges[sPackageId] = null;
          Recurse(pFromPackageId, sPackageId);
        }
      }
      return;
    }
    //****************************************************************************************************************
    public bool IsAcyclic()
    {
      if(!m_bAnalyzed)
      {
        DoAnalyze();
      }
      foreach(string sPackageId in m_hashIdToPackageInfo.Keys)
      {
        // A package in its own transitive set lies on a cycle, so one hit is enough to answer
        // false.
        if(((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_hashTransitiveDependentPackges.ContainsKey(sPackageId))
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
      if(!m_bAnalyzed)
      {
        DoAnalyze();
      }
      // IsAcyclic does not rerun the analysis because it was just done above; packages are listed
      // in Hashtable order, not the order they were passed in.
      pWriter.WriteLine("Package dependency structure is " + (IsAcyclic() ? "acyclic (good)" : "cyclic (bad)") + ".");
      pWriter.WriteLine();
      foreach(PackageDependencyAnalyzer.PackageInfo vPackageInfo in m_hashIdToPackageInfo.Values)
      {
        pWriter.WriteLine("Package [" + vPackageInfo.m_package.Name + "]:");
        foreach (string sPackageId in vPackageInfo.m_hashDependentPackges.Keys)
        {
          pWriter.WriteLine("    (direct) -> [" + ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + "]");
        }
        foreach (string sPackageId in vPackageInfo.m_hashTransitiveDependentPackges.Keys)
        {
          pWriter.WriteLine("    (transitive) -> [" + ((PackageDependencyAnalyzer.PackageInfo) m_hashIdToPackageInfo[sPackageId]).m_package.Name + "]");
        }
        pWriter.WriteLine();
      }
      return;
    }
    //****************************************************************************************************************
    internal struct PackageInfo
    {
      public RaltaDor.IceNet.Core.Model.IPackage m_package;
      public Hashtable m_hashDependentPackges;
      public Hashtable m_hashTransitiveDependentPackges;
    }
    private Hashtable m_hashIdToPackageInfo;
    private bool m_bAnalyzed = false;
  }
}
