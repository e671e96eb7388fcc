using System;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.BoBuilder
{
  /// <summary>
  /// Java generator of the BO builder (config Language="Java"): one interface I&lt;Name&gt;Base.java per
  /// object type in the package ItfNamespace, in ItfTargetDir, with the getters and setters of the
  /// type's own attributes and the getters of its relationships.
  /// </summary>
  class BoBuilderJava : BoBuilder
  {
    internal BoBuilderJava(IRepository pRepository, XmlElement xeConfig, String baseDir)
      : base(pRepository, xeConfig, baseDir)
    {
    }

    /// <summary>
    /// Mirrors GetValueType; the date type is fully qualified because the generated file has no
    /// import statements.
    /// </summary>
    static String GetJavaType(AttrValueType valueType)
    {
      switch (valueType)
      {
        case AttrValueType.Bool: return "boolean";
        case AttrValueType.Integer: return "long";
        case AttrValueType.Real: return "double";
        case AttrValueType.DateTime: return "java.util.Date";
        case AttrValueType.Binary: return "byte[]";
        default: return "String";
      }
    }

    /// <summary>
    /// For Java only the interface is written, extending nothing; attribute Foo gives getFoo,
    /// setFoo and isFooAssigned.
    /// </summary>
    protected override void BuildObjType(IObjType pObjType)
    {
      String name = m_pConfig.GetName(pObjType);
      StringBuilder sb = new StringBuilder();
      sb.AppendLine("package " + m_pConfig.GetItfNs(pObjType) + ";");
      sb.AppendLine();
      sb.AppendLine("/** Auto generated interface of object type " + pObjType.Name + " (ice.NET BO Builder " + m_pConfig.RuntimeVersion + "). */");
      sb.AppendLine("public interface I" + name + "Base {");
      foreach (IAttrDef pAttrDef in pObjType.GetAttrDefs(false))
      {
        String type = GetJavaType(pAttrDef.AttrType.ValueType);
        sb.AppendLine("  " + type + " get" + pAttrDef.Name + "();");
        sb.AppendLine("  void set" + pAttrDef.Name + "(" + type + " value);");
        sb.AppendLine("  boolean is" + pAttrDef.Name + "Assigned();");
      }
      foreach (var rel in GetRelProperties(pObjType))
      {
        // Each relationship getter is "get" plus the property name and returns Object[].
        sb.AppendLine("  Object[] get" + rel.Item3 + "();");
      }
      sb.AppendLine("}");
      WriteFile(m_pConfig.GetItfDir(pObjType), "I" + name + "Base.java", sb.ToString());
    }

    /// <summary>
    /// The Java constants class lists object and relationship types only.
    /// </summary>
    protected override void BuildConstants()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine("package " + m_pConfig.GetConstantsNs() + ";");
      sb.AppendLine();
      sb.AppendLine("public final class " + m_pConfig.GetConstantsClassName() + " {");
      foreach (String packageName in m_pConfig.GetPackageNames())
      {
        IPackage pPackage = m_pRepository.GetPackageByName(packageName);
        String prefix = m_pConfig.GetConstantsPrefix(pPackage);
        foreach (IObjType pObjType in pPackage.GetObjTypes())
          sb.AppendLine("  public static final String " + prefix + "ObjType" + m_pConfig.GetName(pObjType) + " = \"" + pObjType.Name + "\";");
        foreach (IRelType pRelType in pPackage.GetRelTypes())
          sb.AppendLine("  public static final String " + prefix + "RelType" + m_pConfig.GetName(pRelType) + " = \"" + pRelType.Name + "\";");
      }
      sb.AppendLine("}");
      WriteFile(m_pConfig.GetConstantsDir(), m_pConfig.GetConstantsClassName() + ".java", sb.ToString());
    }
  }
}
