/*
 * Reads the builder's XML config into lookup tables, then answers the naming and placement
 * questions that code generators ask about repository packages, object types, attribute types and
 * relationship types. The constructor runs ReadConfig first. ReadConfig fills m_dcPackages for
 * packages marked Implement="true". For every other package it fills m_dcExternalTypeMap with a
 * namespace and interface name per object type. It also reads optional Constants and Queries
 * settings. Object type names resolve in this order: an external mapping, then a configured
 * ItfName, then the model name with its package prefix stripped. When a package is not in scope,
 * some getters log and fall back, some throw, and IsManaged and GetObjectEvents fail on the
 * dictionary indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Xml;
using System.Xml;
using System.IO;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Studio.BoBuilder
{
  // Helper class for holding ObjType specific data in BO builder config
  class ObjTypeData
  {
    /// <summary>
    /// Interface name from ItfName with its leading "I" removed. It stays null when no ItfName is
    /// given, so GetName falls back to stripping the package prefix.
    /// </summary>
    public String CsName;
    /// <summary>
    /// Set only from IsManaged="true" in any letter case; ReadConfig logs that this attribute is
    /// obsolete.
    /// </summary>
    public Boolean IsManaged;
    /// <summary>
    /// Maps a full relationship type name to the property name used in the forward direction.
    /// Entries come from RelProperty elements with Direction='From' or RelDirection='Forward'. The
    /// RelDirection ones are read later, so for the same relationship type they overwrite the older
    /// form.
    /// </summary>
    public Hashtable RelPropNamesFrom = new Hashtable();
    /// <summary>
    /// Reverse-direction counterpart of RelPropNamesFrom, filled from Direction='To' and then
    /// RelDirection='Reverse'. The later entries win on duplicates.
    /// </summary>
    public Hashtable RelPropNamesTo = new Hashtable();
    public ArrayList HiddenAttributes = new ArrayList();
    public ArrayList HiddenRelTypesFrom = new ArrayList();
    public ArrayList HiddenRelTypesTo = new ArrayList();
    /// <summary>
    /// Flags OR-ed together from the names in the Events attribute; without that attribute the
    /// field keeps the enum's default value.
    /// </summary>
    public ObjectEvent Events;
  }

  // Helper class for holding Interface (Namespace & Type name) for external BO's
  class InterfaceData
  {
    /// <summary>
    /// Namespace used for both interface and implementation lookups of an external object type.
    /// </summary>
    public String Namespace;
    /// <summary>
    /// Class name without the leading "I"; derived from the model name unless an ObjType element
    /// overrides it.
    /// </summary>
    public String Name;
  }

  // Helper class for holding Package specific data in BO builder config
  class PackageData
  {
    public String CsItfNamespace;
    public String CsImplNamespace;
    /// <summary>
    /// Relative to the config's TargetDir; GetItfDir joins the two with Path.Combine, so a rooted
    /// value replaces the base.
    /// </summary>
    public String CsItfTargetDir;
    public String CsImplTargetDir;
    public Dictionary<String, ObjTypeData> ObjTypes = new Dictionary<String, ObjTypeData>();
    /// <summary>
    /// ReadConfig overwrites this with the ConstantsPrefix attribute, which is also empty when the
    /// attribute is missing.
    /// </summary>
    public String ConstantsPrefix = "";
  }

  // Helper class for holding Queries specific config data
  class QueriesData
  {
    public String Namespace;
    public String SrcFileName;
    public String TargetDir;
    /// <summary>
    /// The whole Queries element, kept so the generator can read its content directly.
    /// </summary>
    public XmlElement XmlSpec;
    /// <summary>
    /// True only for CustomExecute="true", compared ignoring letter case.
    /// </summary>
    public Boolean CustomExecute = false;
  }

  /// <summary>
  /// Flags from the Options element. Both stay false when the element is missing or an attribute is
  /// anything other than "true" in some letter case.
  /// </summary>
  class Options
  {
    public Boolean UseStrictCardinalities = false;
    public Boolean SuppressDetailedVersion = false;
  }

  // Class for handling BO Builder configuration
  class BoConfigManager
  {
    // Runtime version read from config
    private String m_runtimeVersion;

    /// <summary>
    /// Keyed by package name. Holds only packages with Implement="true"; a later Package element
    /// with the same name replaces the earlier one.
    /// </summary>
    private Dictionary<String, PackageData> m_dcPackages = new Dictionary<String, PackageData>();
    /// <summary>
    /// Used as a set of external package names; every stored value is null.
    /// </summary>
    private Dictionary<String, Object> m_dcExternalPackages = new Dictionary<string, object>();
    /// <summary>
    /// Keyed by the full object type name, so a name appearing in two external packages keeps the
    /// last one read.
    /// </summary>
    private Dictionary<String, InterfaceData> m_dcExternalTypeMap = new Dictionary<string, InterfaceData>();
    IRepository m_pRepository;
    Language m_pLanguage;
    /// <summary>
    /// baseDir combined with the config's TargetDir. It is the root for the interface,
    /// implementation and constants directories.
    /// </summary>
    String m_targetDir;
    /// <summary>
    /// Becomes true only when a Constants element exists; GetConstantsNs, GetConstantsDir and
    /// GetConstantsClassName depend on it.
    /// </summary>
    Boolean m_generateConstants = false;
    String m_constantsNs;
    String m_constantsClassName;
    String m_constantsTargetDir;
    private Options m_pOptions = new Options();
    private List<QueriesData> m_ltQueries = new List<QueriesData>();

    public BoConfigManager(IRepository pRepository, XmlElement xeConfig, String baseDir)
    {
      m_pRepository = pRepository;
      // Must run before the version choice below, because Options is filled here.
      ReadConfig(pRepository, xeConfig, baseDir);

      if (Options.SuppressDetailedVersion)
      {
        m_runtimeVersion = typeof(BoConfigManager).Assembly.GetName().Version.ToString(2);
      }
      else
      {
        m_runtimeVersion = RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.AssemblyFileVersion<BoBuilder>.Version;
      }
    }

    public String[] GetPackageNames()
    {
      // Copies the keys of implemented packages in dictionary enumeration order; gives an empty
      // array when none are configured.
      String[] result = new String[m_dcPackages.Keys.Count];
      m_dcPackages.Keys.CopyTo(result, 0);
      return result;
    }

    public String[] GetExternalPackageNames()
    {
      // Only external packages that had at least one object type are recorded, because ReadConfig
      // adds the name inside the object type loop.
      String[] result = new String[m_dcExternalPackages.Keys.Count];
      m_dcExternalPackages.Keys.CopyTo(result, 0);
      return result;
    }

    public String GetConstantsPrefix(IPackage pPackage)
    {
      PackageData pData;
      m_dcPackages.TryGetValue(pPackage.Name, out pData);
      // A package outside the configured scope is logged and gets an empty prefix instead of an
      // exception.
      if (pData == null)
      {
        Console.WriteLine("Package [" + pPackage.Name + "] is not in BO scope");
        return "";
      }
      else
      {
        return pData.ConstantsPrefix;
      }
    }

    // Get Namespace for Interface classes of a Package
    public String GetItfNs(IPackage pPackage)
    {
      PackageData pData;
      m_dcPackages.TryGetValue(pPackage.Name, out pData);
      // A package outside the configured scope is logged, and the model package name itself is
      // used as the namespace.
      if (pData == null) {
        Console.WriteLine("Package [" + pPackage.Name + "] is not in BO scope");
        return pPackage.Name;
      }
      else {
        return pData.CsItfNamespace;
      }
    }

    // Get Namespace for Implementation classes of a Package
    public String GetImplNs(IPackage pPackage)
    {
      PackageData pData;
      m_dcPackages.TryGetValue(pPackage.Name, out pData);
      // Same fallback as GetItfNs: log, then use the model package name.
      if (pData == null) {
        Console.WriteLine("Package [" + pPackage.Name + "] is not in BO scope");
        return pPackage.Name;
      }
      else {
        return pData.CsImplNamespace;
      }
    }

    // Get Namespace for Interface classes of a BObject
    public String GetItfNs(IObjType pObjType)
    {
      // Checked before the package, so an external mapping wins whenever the full type name
      // appears in it.
      if (m_dcExternalTypeMap.ContainsKey(pObjType.Name))
        return m_dcExternalTypeMap[pObjType.Name].Namespace;
      else
        return GetItfNs(pObjType.Package);
    }

    // Get Namespace for Implementation classes of a BObject
    public String GetImplNs(IObjType pObjType)
    {
      // External types have a single configured namespace, so the implementation namespace equals
      // the interface one.
      if (m_dcExternalTypeMap.ContainsKey(pObjType.Name))
        return m_dcExternalTypeMap[pObjType.Name].Namespace;
      else
        return GetImplNs(pObjType.Package);
    }

    // Get Target Directory for Interface classes of a BObject
    public String GetItfDir(IObjType pObjType)
    {
      PackageData pPkgData;
      m_dcPackages.TryGetValue(pObjType.Package.Name, out pPkgData);
      // Unlike the namespace getters, this throws, because no directory can be derived for a
      // package outside the scope.
      if (pPkgData == null)
        throw new ApplicationException("Package [" + pObjType.Package.Name + "] is not in BO scope");
      // For example, m_targetDir "C:\gen" and ItfTargetDir "Itf" give "C:\gen\Itf".
      return Path.Combine(m_targetDir, pPkgData.CsItfTargetDir);
    }

    // Get Target Directory for Implementation classes of a BObject
    public String GetImplDir(IObjType pObjType)
    {
      PackageData pPkgData;
      m_dcPackages.TryGetValue(pObjType.Package.Name, out pPkgData);
      if (pPkgData == null)
        throw new ApplicationException("Package [" + pObjType.Package.Name + "] is not in BO scope");
      // Built the same way as GetItfDir, from ImplTargetDir.
      return Path.Combine(m_targetDir, pPkgData.CsImplTargetDir);
    }

    // Get name of an AttrType for use in program code
    public String GetName(IAttrType pAttrType)
    {
      // For example, attribute "Core.Title" in package "Core" gives "Title". A name lacking the
      // "Core." prefix throws.
      String pkgName = pAttrType.Package.Name + ".";
      if (!pAttrType.Name.StartsWith(pkgName))
        throw new ApplicationException("Attribute type name [" + pAttrType.Name + "] does not start with package prefix [" + pkgName + "]");
      return pAttrType.Name.Substring(pkgName.Length);
    }

    // Determine if ObjectType is part of managed model: Check IsManaged flag in config
    public Boolean IsManaged(IObjType pObjType)
    {
      String pkgName = pObjType.Package.Name;
      String typeName = pObjType.Name;

      // Uses the indexer, so an object type whose package was not implemented raises
      // KeyNotFoundException.
      PackageData pPkgData = m_dcPackages[pkgName];
      ObjTypeData pObjTypeData = null;
      // An object type without its own ObjType entry counts as not managed.
      return pPkgData.ObjTypes.TryGetValue(typeName, out pObjTypeData) && pObjTypeData.IsManaged;
    }

    // Return specified events for IObjType
    public ObjectEvent GetObjectEvents(IObjType pObjType)
    {
      String pkgName = pObjType.Package.Name;
      String typeName = pObjType.Name;

      // Same indexer lookup as IsManaged; a package outside the scope raises KeyNotFoundException.
      PackageData pPkgData = m_dcPackages[pkgName];
      ObjTypeData pObjTypeData = null;
      if (pPkgData.ObjTypes.TryGetValue(typeName, out pObjTypeData))
      {
        return pObjTypeData.Events;
      }
      else
      {
        // Object types that have no ObjType entry get no events.
        return ObjectEvent.None;
      }
    }

    // Get name of an ObjType for use in program code
    public String GetName(IObjType pObjType)
    {
      // Check if external ObjType with different name is mapped to .NET
      if (m_dcExternalTypeMap.ContainsKey(pObjType.Name))
      {
        return m_dcExternalTypeMap[pObjType.Name].Name;
      }

      // A configured ItfName, already stripped of its "I", comes next. An ObjType entry without
      // ItfName falls through to prefix stripping.
      if (m_dcPackages.ContainsKey(pObjType.Package.Name))
      {
        PackageData pPkgData = m_dcPackages[pObjType.Package.Name];
        if (pPkgData.ObjTypes.ContainsKey(pObjType.Name))
        {
          ObjTypeData pObjTypeData = pPkgData.ObjTypes[pObjType.Name];
          if (pObjTypeData.CsName != null)
          {
            return pObjTypeData.CsName;
          }
        }
      }

      // Name is std, no mapping configured: Strip off pkg prefix
      String pkgName = pObjType.Package.Name + ".";
      // For example, "Core.BString" in package "Core" gives "BString".
      if (!pObjType.Name.StartsWith(pkgName))
        throw new ApplicationException("Object type name [" + pObjType.Name + "] does not start with package prefix [" + pkgName + "]");
      return pObjType.Name.Substring(pkgName.Length);
    }

    // Get name of a RelType for use in program code
    public String GetName(IRelType pRelType)
    {
      // For example, "Core.Owns" in package "Core" gives "Owns"; a name without the package prefix
      // throws.
      String pkgName = pRelType.Package.Name + ".";
      if (!pRelType.Name.StartsWith(pkgName))
        throw new ApplicationException("Relationship type name [" + pRelType.Name + "] does not start with package prefix [" + pkgName + "]");
      return pRelType.Name.Substring(pkgName.Length);
    }

    public Boolean IsInScope(IRelType pRelType)
    {
      // In scope when the relationship type's package appears in the config, whether implemented
      // or external.
      return m_dcPackages.ContainsKey(pRelType.Package.Name) || m_dcExternalPackages.ContainsKey(pRelType.Package.Name);
    }

    // Get property name of a RelType for an ObjType in the given direction
    public String GetRelPropName(IObjType pObjType, IRelType pRelType, RelDirection dir)
    {
      // The default is the short name, with "Reverse" appended for the reverse direction. For
      // example, "Core.Owns" gives "Owns" forward and "OwnsReverse" reverse. A RelProperty mapping
      // replaces the default.
      String result = GetName(pRelType) + (dir == RelDirection.Reverse ? "Reverse" : "");
      PackageData pPkgData;
      m_dcPackages.TryGetValue(pObjType.Package.Name, out pPkgData);
      if (pPkgData != null)
      {
        ObjTypeData pObjTypeData = null;
        if (pPkgData.ObjTypes.TryGetValue(pObjType.Name, out pObjTypeData))
        {
          if (dir == RelDirection.Forward)
          {
            // A Hashtable returns null for a missing key, so an unmapped relationship keeps the
            // default name.
            String propName = (String)pObjTypeData.RelPropNamesFrom[pRelType.Name];
            if (propName != null)
              result = propName;
          }
          else
          {
            // Any direction other than Forward looks in the To table.
            String propName = (String)pObjTypeData.RelPropNamesTo[pRelType.Name];
            if (propName != null)
              result = propName;
          }
        }
      }
      else
      {
        // The default name is still returned after this log line.
        Console.WriteLine("Package [" + pObjType.Package.Name + "] is not in BO scope");
      }
      return result;
    }

    public Boolean GenerateConstants
    {
      get
      {
        return m_generateConstants;
      }
    }

    public String GetConstantsNs()
    {
      return m_constantsNs;
    }

    public String GetConstantsDir()
    {
      // Call only when GenerateConstants is true, since m_constantsTargetDir is set only when a
      // Constants element exists.
      return Path.Combine(m_targetDir, m_constantsTargetDir);
    }

    public String GetConstantsClassName()
    {
      return m_constantsClassName;
    }

    public ICollection<QueriesData> GetQueries()
    {
      // Returns the internal list itself, not a copy.
      return m_ltQueries;
    }

    public Options Options
    {
      get
      {
        return m_pOptions;
      }
    }

    public String RuntimeVersion
    {
      get
      {
        return m_runtimeVersion;
      }
    }

    private void ReadConfig(IRepository pRepository, XmlElement xeConfig, String baseDir)
    {
      // Without a Language attribute the language defaults to CSharp.
      m_pLanguage = xeConfig.GetOptionalAttribute<Language>("Language", s => CollectionUtils.ParseEnum<Language>(s), Language.CSharp);

      XmlElement xeOptions = (XmlElement)xeConfig.SelectSingleNode("Options");
      if (xeOptions != null)
      {
        // GetAttribute returns an empty string for a missing attribute, so an absent flag stays
        // false.
        m_pOptions.UseStrictCardinalities = xeOptions.GetAttribute("StrictCardinalities").ToLowerInvariant() == "true";
        m_pOptions.SuppressDetailedVersion = xeOptions.GetAttribute("SuppressDetailedVersion").ToLowerInvariant() == "true";
      }

      // TargetDir is relative to baseDir, the config file's directory; a rooted TargetDir replaces
      // baseDir.
      m_targetDir = Path.Combine(baseDir, xeConfig.GetAttribute("TargetDir"));

      // Retrieve Package nodes
      foreach (XmlElement xePackage in xeConfig.SelectNodes("Packages/Package"))
      {
        // Compared ignoring letter case. Any other value, including a missing attribute, makes the
        // package external.
        if (xePackage.GetAttribute("Implement").ToLower() == "true")
        {
          String xePackageName = xePackage.GetAttribute("Name");
          String xeItfNamespace = xePackage.GetAttribute("ItfNamespace");
          String xeImplNamespace = xePackage.GetAttribute("ImplNamespace");
          String xeItfTargetDir = xePackage.GetAttribute("ItfTargetDir");
          String xeImplTargetDir = xePackage.GetAttribute("ImplTargetDir");
          String xeConstantsPrefix = xePackage.GetAttribute("ConstantsPrefix");

          PackageData pPkgData = new PackageData();
          m_dcPackages[xePackageName] = pPkgData;
          pPkgData.CsItfNamespace = xeItfNamespace;
          pPkgData.CsImplNamespace = xeImplNamespace;
          pPkgData.CsItfTargetDir = xeItfTargetDir;
          pPkgData.CsImplTargetDir = xeImplTargetDir;
          pPkgData.ConstantsPrefix = xeConstantsPrefix;

          // Retrieve ObjectType nodes
          foreach (XmlElement xeObjType in xePackage.SelectNodes("ObjType"))
          {
            String xeObjTypeName = xeObjType.GetAttribute("Name");
            ObjTypeData pObjTypeData = new ObjTypeData();
            // A duplicate ObjType name within a package replaces the earlier entry.
            pPkgData.ObjTypes[xeObjTypeName] = pObjTypeData;

            // Read IsManaged Attribute
            if (xeObjType.GetAttribute("IsManaged").ToLower() == "true")
            {
              pObjTypeData.IsManaged = true;

              Console.WriteLine("ObjType [Name=" + xeObjTypeName + "]: IsManaged attribute is obsolete.");
            }

            // Read Events attribute
            if (xeObjType.HasAttribute("Events"))
            {
              // Names may be separated by spaces, tabs or commas. Each name is parsed into an
              // ObjectEvent and OR-ed in, so listing two names sets both flags.
              foreach (string xeEvent in TextUtils.GetSeparatedNames(xeObjType.GetAttribute("Events"), ' ', '\t', ','))
              {
                pObjTypeData.Events |= CollectionUtils.ParseEnum<ObjectEvent>(xeEvent);
              }
            }

            String itfName = xeObjType.GetAttribute("ItfName");
            // ItfName must start with "I". For example, "ICustomer" is stored as "Customer", while
            // "Customer" throws.
            if (itfName != "")
            {
              // Set explicit BO Class Name
              pObjTypeData.CsName = xeObjType.GetAttribute("ItfName");
              // Verify Naming convention
              if (pObjTypeData.CsName.StartsWith("I"))
              {
                // Switch to ItfName style (strip off "I" prefix)
                pObjTypeData.CsName = pObjTypeData.CsName.Substring(1);
              }
              else
              {
                throw new ApplicationException("Interface name [" + pObjTypeData.CsName + "] does not start with 'I'");
              }
            }
            // Retrieve RelTypeProperty nodes
            foreach (XmlElement xeReltypeProp in xeObjType.SelectNodes("RelProperty[@Direction='From']"))
            {
              Console.WriteLine("WARNING: RelProperty/@Direction is deprecated. Use RelProperty/@RelDirection instead.");

              String xeRelTypeName = xeReltypeProp.GetAttribute("RelTypeName");
              String xePropertyName = xeReltypeProp.GetAttribute("PropertyName");
              pObjTypeData.RelPropNamesFrom[xeRelTypeName] = xePropertyName;
            }
            // Read after the Direction='From' loop, so a RelDirection entry overrides a deprecated
            // one for the same relationship type.
            foreach (XmlElement xeReltypeProp in xeObjType.SelectNodes("RelProperty[@RelDirection='Forward']"))
            {
              String xeRelTypeName = xeReltypeProp.GetAttribute("RelTypeName");
              String xePropertyName = xeReltypeProp.GetAttribute("PropertyName");
              pObjTypeData.RelPropNamesFrom[xeRelTypeName] = xePropertyName;
            }
            foreach (XmlElement xeReltypeProp in xeObjType.SelectNodes("RelProperty[@Direction='To']"))
            {
              Console.WriteLine("WARNING: RelProperty/@Direction is deprecated. Use RelProperty/@RelDirection instead.");

              String xeRelTypeName = xeReltypeProp.GetAttribute("RelTypeName");
              String xePropertyName = xeReltypeProp.GetAttribute("PropertyName");
              pObjTypeData.RelPropNamesTo[xeRelTypeName] = xePropertyName;
            }
            // Read after the Direction='To' loop, so these entries override deprecated ones for
            // the same relationship type.
            foreach (XmlElement xeReltypeProp in xeObjType.SelectNodes("RelProperty[@RelDirection='Reverse']"))
            {
              String xeRelTypeName = xeReltypeProp.GetAttribute("RelTypeName");
              String xePropertyName = xeReltypeProp.GetAttribute("PropertyName");
              pObjTypeData.RelPropNamesTo[xeRelTypeName] = xePropertyName;
            }
          }
        }
        else
        {
          String xePackageName = xePackage.GetAttribute("Name");
          String xeItfNamespace = xePackage.GetAttribute("ItfNamespace");
          // Every object type of an external package gets an entry in m_dcExternalTypeMap.
          foreach (IObjType pObjType in pRepository.GetPackageByName(xePackageName).GetObjTypes())
          {
            // Set inside the loop, so an external package with no object types is never recorded
            // as external.
            m_dcExternalPackages[xePackageName] = null;
            InterfaceData pInterfaceData = new InterfaceData();
            pInterfaceData.Namespace = xeItfNamespace;

            // Derive class name from object type name, e.g. Core.BString -> BString
            pInterfaceData.Name = GetName(pObjType);

            // Check if single ObjType is explicitly configured
            XmlNodeList nlTyp = xePackage.SelectNodes(String.Format("ObjType[@Name='{0}']", pObjType.Name));
            // Exactly one matching ObjType element overrides both namespace and name; zero or
            // several matches keep the defaults. That element must carry both ItfNamespace and
            // ItfName.
            if (nlTyp.Count == 1)
            {
              pInterfaceData.Namespace = nlTyp[0].Attributes["ItfNamespace"].Value;
              pInterfaceData.Name = nlTyp[0].Attributes["ItfName"].Value;
              // Verify Naming convention
              if (pInterfaceData.Name.StartsWith("I"))
              {
                // Switch to ItfName style (strip off "I" prefix)
                pInterfaceData.Name = pInterfaceData.Name.Substring(1);
              }
              else
              {
                throw new ApplicationException("Interface name [" + pInterfaceData.Name + "] does not start with 'I'");
              }
            }

            m_dcExternalTypeMap[pObjType.Name] = pInterfaceData;
          }
        }
      }

      // Retrieve Constants node
      XmlElement xeConstants = (XmlElement)xeConfig.SelectSingleNode("Constants");
      if (xeConstants != null)
      {
        // Namespace is required. TargetDir defaults to "." and ClassName to "Constants".
        m_generateConstants = true;
        m_constantsNs = xeConstants.Attributes["Namespace"].Value;
        m_constantsTargetDir = xeConstants.Attributes["TargetDir"] != null ? xeConstants.Attributes["TargetDir"].Value : ".";
        m_constantsClassName = xeConstants.Attributes["ClassName"] != null ? xeConstants.Attributes["ClassName"].Value : "Constants";
      }

      // Retrieve Queries nodes
      foreach (XmlElement xeQueries in xeConfig.SelectNodes("Queries"))
      {
        // Each Queries element adds one entry. TargetDir defaults to ".", and SrcFileName defaults
        // to "Queries.cs".
        QueriesData pQueriesData = new QueriesData();
        pQueriesData.Namespace = xeQueries.Attributes["Namespace"].Value;
        pQueriesData.TargetDir = xeQueries.Attributes["TargetDir"] != null ? xeQueries.Attributes["TargetDir"].Value : ".";
        pQueriesData.SrcFileName = xeQueries.Attributes["SrcFileName"] != null ? xeQueries.Attributes["SrcFileName"].Value : "Queries.cs";
        pQueriesData.XmlSpec = xeQueries;
        pQueriesData.CustomExecute = xeQueries.GetOptionalAttribute<bool>("CustomExecute", s => String.Equals(s, "true", StringComparison.OrdinalIgnoreCase), false);
        m_ltQueries.Add(pQueriesData);
      }
    }
  }
}
