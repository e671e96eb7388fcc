/*
 * Builds one SQL script that drops and recreates a flat view for each object type and each
 * relationship type in the configured packages, plus an optional folders view. Each view selects
 * fixed columns from the instance table and optional audit columns through two joins to
 * t_partyinfo. It adds one column per attribute through a LEFT OUTER JOIN to the
 * attribute-instance table whose suffix matches the attribute's value type. IsOracle switches the
 * drop syntax, statement terminators, newline style and 30-character name shortening. Prefixes and
 * flags must be set before GenerateView, which resets its name dictionaries on every call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Database.SqlBridge
{

  /// <summary>
  /// A SQL view generator for internal use
  /// </summary>
  public class SqlBridgeViewGenerator
  {
    /// <summary>
    /// View names issued during one GenerateView call; names are recorded only in Oracle mode,
    /// which keeps shortened names unique across the whole script.
    /// </summary>
    protected Dictionary<string, object> m_dcViewNames;
    /// <summary>
    /// Column aliases of the view being generated; it is cleared before each view's attribute
    /// columns, so uniqueness holds per view only.
    /// </summary>
    protected Dictionary<string, object> m_dcAttrNames;
    private bool m_blnIncludeFolders;
    private bool m_auditProperties;
    private string m_viewPrefixOT;
    private string m_viewPrefixRT;
    private string m_viewPrefixFolders;
    private string m_tablePrefix;
    private bool m_usePackagePrefix;
    private bool m_isOracle;
    /// <summary>
    /// Packages to script; callers fill the list returned by Packages before calling GenerateView.
    /// </summary>
    private List<IPackage> m_packages = new List<IPackage>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlBridgeViewGenerator"/> class.
    /// </summary>
    public SqlBridgeViewGenerator()
    {
      // Defaults give names like "v_ice_<type>", "v_ice_rel_<type>" and "v_ice_fol_folders".
      ViewPrefixOT = "v_ice_";
      ViewPrefixRT = "v_ice_rel_";
      ViewPrefixFolders = "v_ice_fol_";
      UsePackagePrefix = true;
      // TablePrefix is prepended as-is to every table name, so any separator must be part of it.
      TablePrefix = "";
    }

    public List<IPackage> Packages
    {
      get { return m_packages; }
    }

    public bool IncludeFolders
    {
      get { return m_blnIncludeFolders; }
      set { m_blnIncludeFolders = value; }
    }

    public bool IncludeAuditProperties
    {
      get { return m_auditProperties; }
      set { m_auditProperties = value; }
    }

    public string ViewPrefixOT
    {
      get { return m_viewPrefixOT; }
      set { m_viewPrefixOT = value; }
    }

    public string ViewPrefixRT
    {
      get { return m_viewPrefixRT; }
      set { m_viewPrefixRT = value; }
    }

    public string ViewPrefixFolders
    {
      get { return m_viewPrefixFolders; }
      set { m_viewPrefixFolders = value; }
    }

    public string TablePrefix
    {
      get { return m_tablePrefix; }
      set { m_tablePrefix = value; }
    }

    /// <summary>
    /// When false, a type name that starts with its package name plus "." loses that leading part
    /// in the view name.
    /// </summary>
    public bool UsePackagePrefix
    {
      get { return m_usePackagePrefix; }
      set { m_usePackagePrefix = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is Oracle.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is Oracle; otherwise, <c>false</c>.
    /// </value>
    public bool IsOracle
    {
      get { return m_isOracle; }
      set { m_isOracle = value; }
    }

    /// <summary>
    /// Generates the view script for the packages.
    /// </summary>
    /// <returns></returns>
    public string GenerateView()
    {
      // Fresh dictionaries on each call, so names issued by an earlier script are not carried into
      // this one.
      m_dcViewNames = new Dictionary<string, object>();
      m_dcAttrNames = new Dictionary<string, object>();
      StringBuilder sb = new StringBuilder();

      foreach (IPackage package in this.Packages)
      {
        sb.AppendLine("-- ------------------------------------------------------");
        sb.AppendLine("-- Package [" + package.Name + "]");
        sb.AppendLine();

        foreach (IObjType obj_type in package.GetObjTypes())
        {
          IAttrDef[] attr_defs = obj_type.GetAttrDefs(true);
          // Only attributes with Standard storage become view columns.
          attr_defs = Array.FindAll(attr_defs, delegate(IAttrDef ad)
          {
            return ad.StorageType == AttrStorageType.Standard;
          });

          sb.AppendLine("-- Object Type [" + obj_type.Name + "]");
          sb.AppendLine();
          // With default settings, a type "Sales.Order" gives the view "v_ice_sales_order".
          string viewname = generateName(ViewPrefixOT + generateTableName(obj_type), m_dcViewNames);

          // Oracle gets an unguarded DROP VIEW; otherwise the drop is guarded by an
          // INFORMATION_SCHEMA.VIEWS lookup and ended by GO.
          if (IsOracle)
          {
            sb.AppendLine("DROP VIEW " + viewname + ";");
            sb.AppendLine();
          }
          else
          {
            sb.AppendLine("IF EXISTS (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS");
            sb.AppendLine("           WHERE  TABLE_NAME = '" + viewname + "')");
            sb.AppendLine("    DROP VIEW " + viewname);
            sb.AppendLine();
            sb.AppendLine("GO");
            sb.AppendLine();
          }

          sb.AppendLine("CREATE VIEW " + viewname + " AS");
          sb.AppendLine("SELECT           o.c_id              AS c_id,");
          sb.AppendLine("                 o.c_name            AS c_name,");
          // A trailing comma is added only when another column follows; with no folders, no audit
          // columns and no attributes, c_description ends the list.
          sb.AppendLine("                 o.c_descr           AS c_description" + ((this.IncludeFolders || this.IncludeAuditProperties || attr_defs.Length > 0) ? "," : ""));
          if (this.IncludeFolders)
          {
            sb.AppendLine("                 o.c_folderid        AS c_folderid" + ((this.IncludeAuditProperties || attr_defs.Length > 0) ? "," : ""));
          }
          if (this.IncludeAuditProperties)
          {
            // Audit columns show party names through the pc and pm joins added below under the
            // same flag.
            sb.AppendLine("                 pc.c_name           AS c_created_by" + ((attr_defs.Length > 0) ? "," : ""));
            sb.AppendLine("                 o.c_crtd_on         AS c_created_on" + ((attr_defs.Length > 0) ? "," : ""));
            sb.AppendLine("                 pm.c_name           AS c_changed_by" + ((attr_defs.Length > 0) ? "," : ""));
            sb.AppendLine("                 o.c_mdfd_on         AS c_changed_on" + ((attr_defs.Length > 0) ? "," : ""));
          }

          m_dcAttrNames.Clear();
          for (int i = 0; i < attr_defs.Length; i++)
          {
            // Alias a_i pairs each column with its join below; attribute "Due.Date" gives the
            // alias "c_due_date", shortened or numbered in Oracle mode.
            sb.AppendLine("                 a_" + i.ToString() + ".c_value         AS " + generateName("c_" + generateAttributeName(attr_defs[i].Name), m_dcAttrNames) + ((i < attr_defs.Length - 1) ? "," : ""));
          }

          sb.AppendLine("FROM             " + TablePrefix + "t_objinst o");
          if (this.IncludeAuditProperties)
          {
            sb.AppendLine("INNER JOIN       " + TablePrefix + "t_partyinfo pc ON o.c_crtd_by = pc.c_id");
            sb.AppendLine("INNER JOIN       " + TablePrefix + "t_partyinfo pm ON o.c_mdfd_by = pm.c_id");
          }
          for (int i = 0; i < attr_defs.Length; i++)
          {
            // The suffix picks the value table: DateTime gives "_date", Real gives "_real",
            // Integer and Bool give "_int", and any other type, such as String, gives no suffix.
            string postfix = attr_defs[i].AttrType.ValueType == AttrValueType.DateTime ? "_date" : (attr_defs[i].AttrType.ValueType == AttrValueType.Real ? "_real" : (attr_defs[i].AttrType.ValueType == AttrValueType.Integer || attr_defs[i].AttrType.ValueType == AttrValueType.Bool ? "_int" : ""));
            // The outer join keeps objects that have no value for this attribute; their column is
            // null.
            sb.AppendLine("LEFT OUTER JOIN  " + TablePrefix + "t_attrinst" + postfix + " a_" + i.ToString() + " ON a_" + i.ToString() + ".c_objid = o.c_id AND a_" + i.ToString() + ".c_attrdefid = " + attr_defs[i].Id);
          }

          // For a type with subtypes, t_objtype_cache maps each subtype to this type so that
          // subtype instances also appear; otherwise the filter matches the exact type id.
          if (obj_type.GetSubtypes().Length > 0)
          {
            sb.AppendLine("INNER JOIN       " + TablePrefix + "t_objtype_cache otc ON otc.c_subtypeid = o.c_objtypeid");
            // In Oracle mode the statement ends with ";" on its last line.
            sb.AppendLine("WHERE            otc.c_objtypeid = " + obj_type.Id + (IsOracle ? ";" : ""));
          }
          else
          {
            sb.AppendLine("WHERE            o.c_objtypeid = " + obj_type.Id + (IsOracle ? ";" : ""));
          }

          sb.AppendLine();
          if (!IsOracle)
          {
            sb.AppendLine("GO");
            sb.AppendLine();
          }
        }

        foreach (IRelType rel_type in package.GetRelTypes())
        {
          // Relationship attributes are not filtered by storage type.
          IRelAttrDef[] attr_defs = rel_type.GetAttrDefs();

          sb.AppendLine("-- Relationship Type [" + rel_type.Name + "]");
          sb.AppendLine();
          // Relationship views share m_dcViewNames with object views, so Oracle shortening stays
          // unique across both.
          string viewname = generateName(ViewPrefixRT + generateTableName(rel_type), m_dcViewNames);

          if (IsOracle)
          {
            sb.AppendLine("DROP VIEW " + viewname + ";");
            sb.AppendLine();
          }
          else
          {
            sb.AppendLine("IF EXISTS (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS");
            sb.AppendLine("           WHERE  TABLE_NAME = '" + viewname + "')");
            sb.AppendLine("    DROP VIEW " + viewname);
            sb.AppendLine();
            sb.AppendLine("GO");
            sb.AppendLine();
          }

          sb.AppendLine("CREATE VIEW " + viewname + " AS");
          sb.AppendLine("SELECT           r.c_id              AS c_id,");
          sb.AppendLine("                 r.c_objfromid       AS c_objfromid,");
          sb.AppendLine("                 r.c_objtoid         AS c_objtoid,");
          sb.AppendLine("                 r.c_descr           AS c_description" + ((this.IncludeAuditProperties || attr_defs.Length > 0) ? "," : ""));
          if (this.IncludeAuditProperties)
          {
            sb.AppendLine("                 pc.c_name           AS c_created_by" + ((attr_defs.Length > 0) ? "," : ""));
            sb.AppendLine("                 r.c_crtd_on         AS c_created_on" + ((attr_defs.Length > 0) ? "," : ""));
            sb.AppendLine("                 pm.c_name           AS c_changed_by" + ((attr_defs.Length > 0) ? "," : ""));
            sb.AppendLine("                 r.c_mdfd_on         AS c_changed_on" + ((attr_defs.Length > 0) ? "," : ""));
          }

          m_dcAttrNames.Clear();
          for (int i = 0; i < attr_defs.Length; i++)
          {
            sb.AppendLine("                 a_" + i.ToString() + ".c_value         AS " + generateName("c_" + generateAttributeName(attr_defs[i].Name), m_dcAttrNames) + ((i < attr_defs.Length - 1) ? "," : ""));
          }

          sb.AppendLine("FROM             " + TablePrefix + "t_relinst r");

          if (this.IncludeAuditProperties)
          {
            sb.AppendLine("INNER JOIN       " + TablePrefix + "t_partyinfo pc ON r.c_crtd_by = pc.c_id");
            sb.AppendLine("INNER JOIN       " + TablePrefix + "t_partyinfo pm ON r.c_mdfd_by = pm.c_id");
          }
          for (int i = 0; i < attr_defs.Length; i++)
          {
            string postfix = attr_defs[i].AttrType.ValueType == AttrValueType.DateTime ? "_date" : (attr_defs[i].AttrType.ValueType == AttrValueType.Real ? "_real" : (attr_defs[i].AttrType.ValueType == AttrValueType.Integer || attr_defs[i].AttrType.ValueType == AttrValueType.Bool ? "_int" : ""));
            // Relationship attribute values come from the "t_attrinst_r" tables, keyed by c_relid.
            sb.AppendLine("LEFT OUTER JOIN  " + TablePrefix + "t_attrinst_r" + postfix + " a_" + i.ToString() + " ON a_" + i.ToString() + ".c_relid = r.c_id AND a_" + i.ToString() + ".c_attrdefid = " + attr_defs[i].Id);
          }

          sb.AppendLine("WHERE            r.c_reltypeid = " + rel_type.Id + (IsOracle ? ";" : ""));
          sb.AppendLine();
          if (!IsOracle)
          {
            sb.AppendLine("GO");
            sb.AppendLine();
          }
        }
      }

      // Emitted once after all packages, only when IncludeFolders is set.
      if (this.IncludeFolders)
      {
        sb.AppendLine("-- ------------------------------------------------------");
        sb.AppendLine("-- Folders");
        sb.AppendLine();
        string viewname = generateName(ViewPrefixFolders + "folders", m_dcViewNames);

        if (IsOracle)
        {
          sb.AppendLine("DROP VIEW " + viewname + ";");
          sb.AppendLine();
        }
        else
        {
          sb.AppendLine("IF EXISTS (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS");
          sb.AppendLine("           WHERE  TABLE_NAME = '" + viewname + "')");
          sb.AppendLine("    DROP VIEW " + viewname);
          sb.AppendLine();
          sb.AppendLine("GO");
          sb.AppendLine();
        }

        sb.AppendLine("CREATE VIEW " + viewname + " AS");
        sb.AppendLine("SELECT           f.c_id              AS c_id,");
        sb.AppendLine("                 f.c_name            AS c_name,");
        sb.AppendLine("                 f.c_descr           AS c_description,");
        sb.AppendLine("                 f.c_parentid        AS c_parentid" + (this.IncludeAuditProperties ? "," : ""));
        if (this.IncludeAuditProperties)
        {
          sb.AppendLine("                 pc.c_name           AS c_created_by,");
          sb.AppendLine("                 f.c_crtd_on         AS c_created_on,");
          sb.AppendLine("                 pm.c_name           AS c_changed_by,");
          sb.AppendLine("                 f.c_mdfd_on         AS c_changed_on");
        }

        // In Oracle mode ";" ends the FROM line when no audit joins follow; otherwise it is placed
        // after the second join.
        sb.AppendLine("FROM             " + TablePrefix + "t_folder f" + (IsOracle && !this.IncludeAuditProperties ? ";" : ""));

        if (this.IncludeAuditProperties)
        {
          sb.AppendLine("INNER JOIN       " + TablePrefix + "t_partyinfo pc ON f.c_crtd_by = pc.c_id");
          sb.AppendLine("INNER JOIN       " + TablePrefix + "t_partyinfo pm ON f.c_mdfd_by = pm.c_id" + (IsOracle ? ";" : ""));
        }
        sb.AppendLine();
        if (!IsOracle)
        {
          sb.AppendLine("GO");
          sb.AppendLine();
        }
      }

      string ret = sb.ToString();
      // Oracle output uses LF line endings only.
      if (IsOracle) ret = ret.Replace(Environment.NewLine, "\n");
      return ret;
    }

    /// <summary>
    /// Generates the name of the table.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    private string generateTableName(IObjType type)
    {
      // With UsePackagePrefix false, "Sales.Order" in package "Sales" becomes "order", while
      // "Other.X" in that package stays as "other_x".
      return generateAttributeName((!UsePackagePrefix && type.Name.StartsWith(type.Package.Name + ".")) ? type.Name.Substring(type.Package.Name.Length + 1) : type.Name);
    }
    /// <summary>
    /// Generates the name of the table.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    private string generateTableName(IRelType type)
    {
      return generateAttributeName((!UsePackagePrefix && type.Name.StartsWith(type.Package.Name + ".")) ? type.Name.Substring(type.Package.Name.Length + 1) : type.Name);
    }
    /// <summary>
    /// Generates the name of the attribute.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    private string generateAttributeName(string name)
    {
      // Dots become underscores and letters are lowercased, e.g. "Due.Date" becomes "due_date".
      return name.Replace(".", "_").ToLower();
    }

    /// <summary>
    /// Generates the Name of a VIEW Object.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="names">The names.</param>
    /// <returns></returns>
    private string generateName(string name, Dictionary<string, object> names)
    {
      // Outside Oracle mode the name is returned unchanged and is not recorded.
      if (IsOracle)
      {
        //Oracle Limitation: View Names must not exceed 30 chars
        int postfix = 0;
        while (names.ContainsKey(name) || name.Length > 30)
        {
          postfix++;
          // The name is cut so that name plus counter fits 30 characters: a 35-character name with
          // postfix 1 keeps 29 characters plus "1"; postfix 10 keeps 28 characters plus "10".
          name = name.Substring(0, Math.Min(name.Length, 30 - (int)Math.Log10(postfix) - 1)) + postfix.ToString();
        }

        // Records the final name so later calls with the same dictionary get a numbered variant.
        names.Add(name, null);
      }

      return name;
    }
  }
}
