using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.BoBuilder
{
  /// <summary>
  /// C# generator of the BO builder: for every object type of the packages with Implement="true" an
  /// interface I&lt;Name&gt;Base (ItfNamespace, ItfTargetDir) and an abstract class C&lt;Name&gt;ImplBase
  /// (ImplNamespace, ImplTargetDir) with typed accessors of the type's own attributes and relationships,
  /// as the domain's generated classes have them; the hand-written I&lt;Name&gt;/C&lt;Name&gt;Impl derive
  /// from them. With a Constants element, a class of the type and attribute names.
  /// </summary>
  class BoBuilder
  {
    /// <summary>
    /// Repository and config are read-only after construction; the config resolves every name,
    /// namespace and target directory from the same repository.
    /// </summary>
    protected readonly IRepository m_pRepository;
    protected readonly BoConfigManager m_pConfig;

    internal BoBuilder(IRepository pRepository, XmlElement xeConfig, String baseDir)
    {
      m_pRepository = pRepository;
      m_pConfig = new BoConfigManager(pRepository, xeConfig, baseDir);
    }

    public void BuildBo()
    {
      // Only the packages listed in the config are generated, and every object type of each listed
      // package gets its files.
      foreach (String packageName in m_pConfig.GetPackageNames())
      {
        IPackage pPackage = m_pRepository.GetPackageByName(packageName);
        foreach (IObjType pObjType in pPackage.GetObjTypes())
        {
          Console.WriteLine("Generating BO classes for object type [" + pObjType.Name + "]...");
          BuildObjType(pObjType);
        }
      }

      // Constants are written after all object types, as one file covering every configured
      // package.
      if (m_pConfig.GenerateConstants)
      {
        BuildConstants();
      }
    }

    protected virtual void BuildObjType(IObjType pObjType)
    {
      String name = m_pConfig.GetName(pObjType);
      // The file names use the config name rather than pObjType.Name, e.g. name "Order" gives
      // IOrderBase.cs and COrderImplBase.cs.
      WriteFile(m_pConfig.GetItfDir(pObjType), "I" + name + "Base.cs", BuildInterface(pObjType, name));
      WriteFile(m_pConfig.GetImplDir(pObjType), "C" + name + "ImplBase.cs", BuildImplementation(pObjType, name));
    }

    protected static void WriteFile(String dir, String fileName, String content)
    {
      // CreateDirectory does nothing when the directory exists, so many types can share one target
      // directory; WriteAllText overwrites an existing file, and Encoding.UTF8 writes a byte order
      // mark.
      Directory.CreateDirectory(dir);
      File.WriteAllText(Path.Combine(dir, fileName), content, Encoding.UTF8);
    }

    // .NET type of an attribute value
    protected static String GetValueType(AttrValueType valueType)
    {
      // Every value type not listed, String included, maps to string; the Java mapping in
      // GetJavaType follows the same cases.
      switch (valueType)
      {
        case AttrValueType.Bool: return "bool";
        case AttrValueType.Integer: return "long";
        case AttrValueType.Real: return "double";
        case AttrValueType.DateTime: return "DateTime";
        case AttrValueType.Binary: return "byte[]";
        default: return "string";
      }
    }

    // Relationships of the type's own rel types in scope, with the property name and the type at the other end
    protected IEnumerable<Tuple<IRelType, RelDirection, String, String>> GetRelProperties(IObjType pObjType)
    {
      // Forward relationships come before reverse ones, which fixes the order of the generated
      // relationship properties.
      foreach (RelDirection dir in new[] { RelDirection.Forward, RelDirection.Reverse })
      {
        foreach (IRelType pRelType in pObjType.GetRelTypes(dir, false))
        {
          if (!m_pConfig.IsInScope(pRelType))
            continue;
          // The last item is always "IObject", so every relationship property is typed IObject[]
          // whatever type is at the other end.
          yield return Tuple.Create(pRelType, dir, m_pConfig.GetRelPropName(pObjType, pRelType, dir), "IObject");
        }
      }
    }

    protected String GetItfBaseList(IObjType pObjType)
    {
      List<String> bases = new List<String>();
      foreach (IObjType pSupertype in pObjType.GetSupertypes())
      {
        // A supertype adds its base interface only when its package is configured, because only
        // then does this builder write its I<Name>Base file.
        if (m_pConfig.GetPackageNames().Contains(pSupertype.Package.Name))
          bases.Add(m_pConfig.GetItfNs(pSupertype) + ".I" + m_pConfig.GetName(pSupertype) + "Base");
      }
      // IObject is always last, so a type with no configured supertype still derives from IObject,
      // e.g. "X.IPartBase, IObject".
      bases.Add("IObject");
      return String.Join(", ", bases);
    }

    protected String BuildInterface(IObjType pObjType, String name)
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine("using System;");
      sb.AppendLine("using RaltaDor.IceNet.Core.Model;");
      sb.AppendLine();
      sb.AppendLine("namespace " + m_pConfig.GetItfNs(pObjType));
      sb.AppendLine("{");
      sb.AppendLine("  /// <summary>");
      sb.AppendLine("  /// Auto generated interface of object type " + pObjType.Name + " (ice.NET BO Builder " + m_pConfig.RuntimeVersion + ").");
      sb.AppendLine("  /// </summary>");
      sb.AppendLine("  public interface I" + name + "Base : " + GetItfBaseList(pObjType));
      sb.AppendLine("  {");
      foreach (IAttrDef pAttrDef in pObjType.GetAttrDefs(false))
      {
        String type = GetValueType(pAttrDef.AttrType.ValueType);
        sb.AppendLine("    #region Accessors For Attribute \"" + pAttrDef.Name + "\"");
        // The attribute name is used verbatim, so each attribute Foo yields the members Foo,
        // TryGetFoo and IsFooAssigned, and it must be a valid C# identifier.
        sb.AppendLine("    " + type + " " + pAttrDef.Name + " { get; set; }");
        sb.AppendLine("    bool TryGet" + pAttrDef.Name + "(out " + type + " value);");
        sb.AppendLine("    bool Is" + pAttrDef.Name + "Assigned { get; set; }");
        sb.AppendLine("    #endregion");
        sb.AppendLine();
      }
      foreach (var rel in GetRelProperties(pObjType))
      {
        sb.AppendLine("    /// <summary>Objects related by " + rel.Item1.Name + " (" + (rel.Item2 == RelDirection.Forward ? "Forward" : "Reverse") + ").</summary>");
        sb.AppendLine("    " + rel.Item4 + "[] " + rel.Item3 + " { get; }");
        sb.AppendLine();
      }
      sb.AppendLine("  }");
      sb.AppendLine("}");
      return sb.ToString();
    }

    protected String BuildImplementation(IObjType pObjType, String name)
    {
      ObjectEvent events = m_pConfig.GetObjectEvents(pObjType);
      // The class base list names CObjectImplBase before any interface, as C# requires the base
      // class first.
      List<String> bases = new List<String> { "CObjectImplBase", m_pConfig.GetItfNs(pObjType) + ".I" + name + "Base" };
      // The fixed array sets the order of the event interfaces, e.g. Create|Update gives
      // IObjectEventCreateImpl, IObjectEventUpdateImpl; the suffix is the enum member name.
      foreach (ObjectEvent e in new[] { ObjectEvent.Create, ObjectEvent.Copy, ObjectEvent.Move, ObjectEvent.Destroy, ObjectEvent.Update })
      {
        if ((events & e) != 0)
          bases.Add("IObjectEvent" + e + "Impl");
      }

      StringBuilder sb = new StringBuilder();
      sb.AppendLine("using System;");
      sb.AppendLine("using RaltaDor.IceNet.Core.Model;");
      sb.AppendLine("using RaltaDor.IceNet.Core.Model.Implementation;");
      sb.AppendLine("using RaltaDor.IceNet.Sdk.Implementation;");
      sb.AppendLine("using RaltaDor.IceNet.Sdk.Utils;");
      sb.AppendLine();
      sb.AppendLine("namespace " + m_pConfig.GetImplNs(pObjType));
      sb.AppendLine("{");
      sb.AppendLine("  /// <summary>");
      sb.AppendLine("  /// Auto generated base implementation of object type " + pObjType.Name + " (ice.NET BO Builder " + m_pConfig.RuntimeVersion + ").");
      sb.AppendLine("  /// </summary>");
      sb.AppendLine("  public abstract class C" + name + "ImplBase : " + String.Join(", ", bases));
      sb.AppendLine("  {");
      sb.AppendLine("    public C" + name + "ImplBase(IRepository pRepository, IObjectImpl pObject)");
      sb.AppendLine("      : base(pRepository, pObject)");
      sb.AppendLine("    {");
      sb.AppendLine("    }");
      sb.AppendLine();
      foreach (IAttrDef pAttrDef in pObjType.GetAttrDefs(false))
      {
        String type = GetValueType(pAttrDef.AttrType.ValueType);
        // Pasted as two string arguments, the object type name and the attribute name, e.g.
        // @"Part", "Weight".
        String attr = "@\"" + pObjType.Name + "\", \"" + pAttrDef.Name + "\"";
        sb.AppendLine("    public " + type + " " + pAttrDef.Name);
        sb.AppendLine("    {");
        sb.AppendLine("      get");
        sb.AppendLine("      {");
        sb.AppendLine("        " + type + " ret;");
        // The getter discards the bool result; code that must tell unassigned from a value uses
        // TryGet or the Is...Assigned property.
        sb.AppendLine("        TryGetAttrValue(" + attr + ", out ret);");
        sb.AppendLine("        return ret;");
        sb.AppendLine("      }");
        sb.AppendLine("      set");
        sb.AppendLine("      {");
        sb.AppendLine("        SetAttrValue(" + attr + ", value);");
        sb.AppendLine("      }");
        sb.AppendLine("    }");
        sb.AppendLine();
        sb.AppendLine("    public bool TryGet" + pAttrDef.Name + "(out " + type + " value)");
        sb.AppendLine("    {");
        sb.AppendLine("      return TryGetAttrValue(" + attr + ", out value);");
        sb.AppendLine("    }");
        sb.AppendLine();
        sb.AppendLine("    public bool Is" + pAttrDef.Name + "Assigned");
        sb.AppendLine("    {");
        sb.AppendLine("      get");
        sb.AppendLine("      {");
        sb.AppendLine("        " + type + " value;");
        sb.AppendLine("        return TryGetAttrValue(" + attr + ", out value);");
        sb.AppendLine("      }");
        sb.AppendLine("      set");
        sb.AppendLine("      {");
        // Setting true keeps an existing value and writes the type's default only when unassigned;
        // setting false clears the value by writing null.
        sb.AppendLine("        if (value)");
        sb.AppendLine("        {");
        sb.AppendLine("          if (!Is" + pAttrDef.Name + "Assigned)");
        // The value type is emitted as a numeric enum cast, so the generated code depends on the
        // numeric values of AttrValueType staying the same.
        sb.AppendLine("            SetAttrValue(" + attr + ", ModelUtils.GetDefaultValue((AttrValueType)" + (int)pAttrDef.AttrType.ValueType + "));");
        sb.AppendLine("        }");
        sb.AppendLine("        else");
        sb.AppendLine("        {");
        sb.AppendLine("          SetAttrValue(" + attr + ", null);");
        sb.AppendLine("        }");
        sb.AppendLine("      }");
        sb.AppendLine("    }");
        sb.AppendLine();
      }
      foreach (var rel in GetRelProperties(pObjType))
      {
        // A forward relationship yields the object at its To end, a reverse one the object at its
        // From end.
        String end = rel.Item2 == RelDirection.Forward ? "ObjectTo" : "ObjectFrom";
        sb.AppendLine("    public " + rel.Item4 + "[] " + rel.Item3);
        sb.AppendLine("    {");
        sb.AppendLine("      get");
        sb.AppendLine("      {");
        sb.AppendLine("        IRelationship[] lRelationships = GetRelationships(@\"" + rel.Item1.Name + "\", RelDirection." + (rel.Item2 == RelDirection.Forward ? "Forward" : "Reverse") + ");");
        // The array has one entry per relationship, so a type with none yields an empty array
        // rather than null.
        sb.AppendLine("        " + rel.Item4 + "[] lRet = new " + rel.Item4 + "[lRelationships.Length];");
        sb.AppendLine("        for (int i = 0; i < lRelationships.Length; i++)");
        sb.AppendLine("          lRet[i] = lRelationships[i]." + end + ";");
        sb.AppendLine("        return lRet;");
        sb.AppendLine("      }");
        sb.AppendLine("    }");
        sb.AppendLine();
      }
      // The hooks are virtual no-ops emitted only for the events whose interfaces were added to
      // the base list; Update brings two hooks.
      if ((events & ObjectEvent.Create) != 0) sb.AppendLine("    public virtual void AfterCreate() { }").AppendLine();
      if ((events & ObjectEvent.Copy) != 0) sb.AppendLine("    public virtual void AfterCopy(IObject pOriginal) { }").AppendLine();
      if ((events & ObjectEvent.Move) != 0) sb.AppendLine("    public virtual void AfterMove(IFolder pPreviousFolder) { }").AppendLine();
      if ((events & ObjectEvent.Destroy) != 0) sb.AppendLine("    public virtual void BeforeDestroy() { }").AppendLine();
      if ((events & ObjectEvent.Update) != 0)
      {
        sb.AppendLine("    public virtual void BeforeUpdate(string name, string description) { }").AppendLine();
        sb.AppendLine("    public virtual void AfterAttrValueUpdate(AttrValueUpdate[] aUpdates) { }").AppendLine();
      }
      sb.AppendLine("  }");
      sb.AppendLine("}");
      return sb.ToString();
    }

    // Constants class: names of the object types, relationship types and attribute types of the packages
    protected virtual void BuildConstants()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine("namespace " + m_pConfig.GetConstantsNs());
      sb.AppendLine("{");
      sb.AppendLine("  public static class " + m_pConfig.GetConstantsClassName());
      sb.AppendLine("  {");
      foreach (String packageName in m_pConfig.GetPackageNames())
      {
        IPackage pPackage = m_pRepository.GetPackageByName(packageName);
        // The per-package prefix keeps constants of different packages apart; the member name uses
        // the config name and the value the repository name.
        String prefix = m_pConfig.GetConstantsPrefix(pPackage);
        foreach (IObjType pObjType in pPackage.GetObjTypes())
          sb.AppendLine("    public const string " + prefix + "ObjType" + m_pConfig.GetName(pObjType) + " = \"" + pObjType.Name + "\";");
        foreach (IRelType pRelType in pPackage.GetRelTypes())
          sb.AppendLine("    public const string " + prefix + "RelType" + m_pConfig.GetName(pRelType) + " = \"" + pRelType.Name + "\";");
        foreach (IAttrType pAttrType in pPackage.GetAttrTypes())
          sb.AppendLine("    public const string " + prefix + "AttrType" + m_pConfig.GetName(pAttrType) + " = \"" + pAttrType.Name + "\";");
      }
      sb.AppendLine("  }");
      sb.AppendLine("}");
      WriteFile(m_pConfig.GetConstantsDir(), m_pConfig.GetConstantsClassName() + ".cs", sb.ToString());
    }
  }
}
