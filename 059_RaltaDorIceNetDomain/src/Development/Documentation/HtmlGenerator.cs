/*
 * Turns a model repository into browsable documentation. ExportHtml writes a frameset site: index,
 * menu, cover, an optional chart page, one page per package and a stylesheet. ExportXml writes one
 * XML description of the same model plus the chart images. Callers construct it with an existing
 * output folder, may restrict the packages, add overview or per-package charts read from chart XML
 * files, and fill the markup-text dictionary before calling an export. Each chart becomes a
 * ChartInfo holding a generated id, the decoded PNG preview and, for model charts, an HTML image
 * map whose areas link to object-type anchors on the package pages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Linq;
using System.Net;
using System.Reflection;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Development.Documentation {
   // Class for model document html generator
   //--------------------------------------
   public class HtmlGenerator{
      /// <summary>
      /// Source of every package and type that is exported. It also resolves chart node names to
      /// object types and supplies item names for attribute-definition markup lookups. It is set
      /// only in the constructor, which rejects null.
      /// </summary>
      private IRepository vRepository;     // Repository instance
      private IPackage[] vPackages;        // List of packages for export (null - export all)
      /// <summary>
      /// Every written file is placed here through Path.Combine. The constructor requires an
      /// existing folder, but a failed SetExportDir resets it to "", and Path.Combine then yields
      /// bare file names relative to the process's working directory.
      /// </summary>
      private string vExportDir = "";      // output directory for files
      public string Caption = "";          // Caption of export
      public string Author = "";           // Author of export
      public string Company = "";          // Company of export
      public string Version = "";          // Version of export
      /// <summary>
      /// Rendered through HtmlMarkupNote on the cover page and through MarkupTextField in the XML.
      /// When empty, the cover shows nothing extra and the XML gets an empty MarkupText element.
      /// </summary>
      public string MarkupText = "";       // Markup text about documentation (header + overview chart)
      //
      internal List<ChartInfo> OverviewCharts = new List<ChartInfo>();  // Orveview Charts on the cover page
      /// <summary>
      /// Keyed by the package's Name, not its display name. Both exports look charts up by
      /// pck.Name, so charts stored under a name that no exported package has are never written.
      /// </summary>
      internal Dictionary<string, List<ChartInfo>> PackageCharts = new Dictionary<string, List<ChartInfo>>();  // Charts for specific packages
      /// <summary>
      /// For packages and for attribute, object and relationship types, the key's string is the
      /// item's Name. For attribute definitions it is the name DocumentableItemUtils.GetItemName
      /// builds from the definition id. A missing key means the item has no markup.
      /// </summary>
      internal Dictionary<Pair<DocumentableItemType, string>, string> vMarkupTexts =  // names to markup texts
         new Dictionary<Pair<DocumentableItemType, string>, string>();
      // Constructor
      //---------------------------------------------------
      public HtmlGenerator(IRepository pRepository, string exportDir){
         // Both checks run before any field is set, so a rejected call never leaves a half-built
         // generator.
         if (pRepository == null)
            throw new ArgumentNullException("pRepository");
         if (string.IsNullOrEmpty(exportDir) || !Directory.Exists(exportDir))
            throw new ArgumentException("Argument exportDir must be not empty and point to an existing directory.", "exportDir");
         vRepository = pRepository;
         vExportDir = exportDir;
      }
      // Add an overview Chart of the repository
      //----------------------------------------
      public void AddOverviewChart(ChartType chartType, string filePath, List<IFolder> pFList, string pChartName, string pChartCaption){
         // add the chart
         XmlDocument xdChart = new XmlDocument();
         // Load throws on a missing file or malformed XML before anything is added, so a failed
         // call leaves OverviewCharts unchanged.
         xdChart.Load(filePath);
         ChartInfo ci = GenerateChartInfo(chartType, xdChart, pFList, pChartName, pChartCaption);
         // The order of these calls is the order of the charts on chart.html and in the XML
         // export.
         OverviewCharts.Add(ci);
      }
      // Set explicit packages for the chart export
      //------------------------------------------
      public void SetPackages(IPackage[] aPackages) {
         // Passing null restores the default. The array is then exported in the order given,
         // because only the types inside each package are sorted, not the packages.
         vPackages = aPackages;
      }
      // Adds a package chart to the documentation
      //------------------------------------------
      public void AddPackageChart(string packageName, ChartType chartType, string filePath, List<IFolder> pFList, string pChartName, string pChartCaption) {
         // add the chart
         XmlDocument xdChart = new XmlDocument();
         xdChart.Load(filePath);
         ChartInfo ci = GenerateChartInfo(chartType, xdChart, pFList, pChartName, pChartCaption);
         List<ChartInfo> charts;
         // The list for a package name is created on first use. Adding the same file twice gives
         // two charts, because each ChartInfo gets a fresh id.
         if (!PackageCharts.TryGetValue(packageName, out charts)) {
            charts = new List<ChartInfo>();
            PackageCharts[packageName] = charts;
         }
         charts.Add(ci);
      }
      /// <summary>
      /// Returns the live dictionary, so callers add markup entries directly. Entries must be in
      /// place before an export, because they are read only while the files are written.
      /// </summary>
      public Dictionary<Pair<DocumentableItemType, string>, string> MarkupTexts { get { return vMarkupTexts; } }
      // Export Chart
      //--------------------------------
      public ChartInfo GenerateChartInfo(ChartType chartType, XmlDocument xdChart, List<IFolder> pFList, string pChartName, string pChartCaption) {
         ChartInfo ci = new ChartInfo();
         // The id names both the image file (chart_<id>.png) and the map (map_<id>). MapString
         // relies on that pairing so the img element's usemap finds this chart's map.
         ci.ChartId = Guid.NewGuid().ToString();
         ci.ChartType = chartType;
         ci.ChartName = pChartName;
         ci.ChartCaption = pChartCaption;
         // Keeps the folder chain given by the caller. ExportXml writes these folders in reverse
         // order.
         ci.ChartPath = pFList.ToArray();
         //
         XmlElement ezoom = (XmlElement)xdChart.SelectSingleNode("/Chart/ChartGraphics/Zoom");
         // The preview is base64 text in Preview/Image under CustomChartData, and node geometry
         // comes from the Node elements under /Chart/Nodes.
         XmlElement eImage = (XmlElement)((XmlElement)xdChart.SelectSingleNode("/Chart/CustomChartData")).SelectSingleNode("Preview/Image");
         XmlElement eNodes = (XmlElement)xdChart.SelectSingleNode("/Chart/Nodes");
         // Without a preview image, ChartData and ChartMap stay as ChartInfo initialises them. The
         // exports test ChartData for null and then write a red "No chart graphic available" box
         // instead of an image.
         if (eImage != null) {
            ci.ChartData = Convert.FromBase64String(eImage.InnerText);
            // Only model charts get clickable areas. Every other chart type gets an empty map
            // string, so MapString adds no areas for it.
            if (ci.ChartType == ChartType.ModelChart) {
               string imageMap = "<map name=\"map_" + ci.ChartId + "\">\n";
               // Both scale factors are 1.0, so area coordinates are the node bounds from the
               // chart XML, only rounded to whole numbers.
               double resX = 1.0;
               double resY = 1.0;
               // create the image map
               foreach (XmlElement eNode in eNodes.SelectNodes("Node")) {
                  XmlElement eName = (XmlElement)eNode.SelectSingleNode("CustomNodeData/Name");
                  // Only nodes whose CustomNodeData/Name is the name of an object type in the
                  // repository become clickable areas. Any other node is skipped.
                  if (ModelUtils.ExistsObjTypeName(vRepository, eName.InnerText)) {
                     IObjType ot = vRepository.GetObjTypeByName(eName.InnerText);
                     // InvariantCulture makes "12.5" parse the same on every machine; a
                     // comma-decimal locale would otherwise misread it or throw.
                     double left = double.Parse(eNode.GetAttribute("Left"), CultureInfo.InvariantCulture);
                     double top = double.Parse(eNode.GetAttribute("Top"), CultureInfo.InvariantCulture);
                     double width = double.Parse(eNode.GetAttribute("Width"), CultureInfo.InvariantCulture);
                     double height = double.Parse(eNode.GetAttribute("Height"), CultureInfo.InvariantCulture);
                     // Coords are left,top,right,bottom. For example, Left 10.4, Top 20.6, Width
                     // 100, Height 50 gives "10,21,110,71". Math.Round uses banker's rounding, so
                     // a value of 2.5 becomes 2.
                     imageMap += "<area shape=\"rect\" coords=\"";
                     imageMap += ((int)Math.Round(resX * left)).ToString() + ","; ;
                     imageMap += ((int)Math.Round(resY * top)).ToString() + ","; ;
                     imageMap += ((int)Math.Round(resX * (left + width))).ToString() + ","; ;
                     imageMap += ((int)Math.Round(resY * (top + height))).ToString();
                     // The target is the object type's package page plus the objtype_<Name> anchor
                     // that ExportHtml writes for every object type. Clicking an area therefore
                     // jumps to that type's section even when it sits in another package.
                     imageMap += "\" href=\"" + WebUtility.HtmlEncode(ot.Package.Name) + ".html#objtype_" + WebUtility.HtmlEncode(ot.Name);
                     imageMap += "\" alt=\"" + WebUtility.HtmlEncode(ot.DisplayName) + "\" title=\"" + WebUtility.HtmlEncode(ot.DisplayName) + "\"/>\n";
                  }
               }
               //
               imageMap += "</map>";
               ci.ChartMap = imageMap;
            }
            else {
               ci.ChartMap = "";
            }
         }
         return ci;
      }
      // Set export directory
      //---------------------------------
      public Boolean SetExportDir(string exportDir) { 
         // A null path also fails here, because Directory.Exists returns false for null. The
         // return value tells the caller whether the directory was kept.
         bool res = exportDir != "" && Directory.Exists(exportDir);
         if (res) {
            vExportDir = exportDir;
            return res;
         }
         else {
            vExportDir = "";
            return res;
         }

      }
      // HTML makeups
      //---------------------
      private String LinkStatic(string aName, string aPackageName) {
         // Strips a leading package prefix and bolds only the rest. For example, "Core.Object"
         // with package "Core" gives len 7 and Substring(5, 6) = "Object", which renders as
         // Core.<b>Object</b>. A name without that prefix is bolded whole.
         if (aName.IndexOf(aPackageName) == 0) {
            string name;
            int len = aName.Length - aPackageName.Length;
            name = aName.Substring(aPackageName.Length + 1, len - 1);  // remove Package Name and "."
            return HtmlCode(aPackageName) + "." + "<b>" + HtmlCode(name) + "</b>";
         }
         else {
            return "<b>" + HtmlCode(aName) + "</b>";
         }
      }
      //
      private string CarString(Cardinality aType) {
         // Any Cardinality value not listed below yields "", so the page shows just the separator
         // and the XML attribute is empty.
         string typeStr = "";
         switch (aType) {
            case Cardinality.C0_n: typeStr = "0..n"; break;
            case Cardinality.C0_1: typeStr = "0..1"; break;
            case Cardinality.C1_n: typeStr = "1..n"; break;
            case Cardinality.C1: typeStr = "1"; break;
            case Cardinality.Aggregation: typeStr = "Aggregation"; break;
         }
         return typeStr;
      }
      //
      private string MapString(ChartInfo ci) {
         StringBuilder sbMap = new StringBuilder();
         //
         sbMap.AppendLine("<dl style=\"float: left; margin:10px 10px 10px 0;\">");
         // The image src matches the PNG file the caller writes just before, and usemap matches
         // the map name built in GenerateChartInfo. The caption under the image is HTML-encoded.
         sbMap.AppendLine("<dt><img src=\"chart_" + ci.ChartId + ".png\" border=\"0\" galleryimg=\"no\" usemap=\"#map_" + ci.ChartId + "\" alt=\"Chart for " + WebUtility.HtmlEncode(Caption) + "\"/></dt>\n");
         sbMap.AppendLine("<dd style=\"margin:0; font-size:90%;font-style:italic\">"+HtmlCode(ci.ChartCaption)+"</dd>");
         sbMap.AppendLine("</dl>");
         //
         sbMap.AppendLine(ci.ChartMap);
         return sbMap.ToString();
      }
      // HTML markup
      //---------------------------------
      private string HtmlMarkupNote(string text){
         // Produces HTML from the markup text. Callers insert the result without HtmlCode, so the
         // markup's own tags survive.
         return TextUtils.GetSafeMarkdownHtml(text);
      }
      // Export HTML
      //--------------------------
      public void ExportHtml(){
         String mainLink = "";
         // chart.html is written only when overview charts exist. The menu adds its link under the
         // same condition, so it never points to a page that is absent.
         if (OverviewCharts.Count > 0) {
            // chart.html
            string fldName = Path.Combine(vExportDir, "chart.html");
            using (StreamWriter stream = new StreamWriter(fldName, false, Encoding.UTF8)) {
               stream.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
               stream.WriteLine("<html><head><title>" + HtmlCode(Caption) + "</title>");
               stream.WriteLine("<meta name=\"content-language\" content=\"en\"/>");
               stream.WriteLine("<meta name=\"content-type\" content=\"text/html; charset=utf-8\"/>");
               stream.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"main.css\"/>");
               stream.WriteLine("</head>");
               stream.WriteLine("<body class=\"mainclient\">");
               // chart data files
               foreach (ChartInfo ci in this.OverviewCharts) {
                  // The PNG is written next to chart.html before the img tag that references it,
                  // using the file name that MapString builds from the same id.
                  if (ci.ChartData != null) {
                     // write image to file
                     fldName = Path.Combine(vExportDir, "chart_" + ci.ChartId + ".png");
                     using (Stream file = File.Create(fldName)) {
                        file.Write(ci.ChartData, 0, ci.ChartData.Length);
                     }
                     //
                     var mapStr = MapString(ci);
                     stream.Write(mapStr);
                  }
                  else {
                     stream.WriteLine("<div style=\"border: solid 2px red;\">No chart graphic available</div>");
                  }
               }
               stream.Write("</body></html>");
            }
         }
         //
         IObjType otCore = vRepository.GetObjTypeByName("Core.Object");
         //
         mainLink += "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">\n";
         // mainLink collects the whole menu page as one string. The package loop appends a link
         // per package and per non-empty section, and the string is written to menu.html only
         // after every package page exists.
         mainLink += "<html><head><title>" + HtmlCode(Caption) + "</title>\n";
         mainLink += "<meta name=\"content-language\" content=\"en\"/>\n";
         mainLink += "<meta name=\"content-type\" content=\"text/html; charset=utf-8\"/>\n";
         mainLink += "<link rel=\"stylesheet\" type=\"text/css\" href=\"main.css\"/>\n";
         mainLink += "</head>\n";
         mainLink += "<body class=\"mainmenu\">\n";
         // An empty caption falls back to a generic heading in the menu.
         if (!String.IsNullOrEmpty(Caption)) {
            mainLink += "<big><b>" + HtmlCode(Caption) + "</b></big><br/>\n";
         }
         else {
            mainLink += "<big><b>Model Documentation</b></big><br/>\n";
         }
         // static 
         mainLink += "<br/>- <a target=\"client\" href=\"cover.html\">Cover Page</a><br/>";
         // Menu links use target="client", the frame name that index.html gives the right-hand
         // frame, so pages open beside the menu.
         if (OverviewCharts.Count > 0) {
            mainLink += "- <a target=\"client\" href=\"chart.html\">Overview Charts</a><br/>";
         }
         // packages
         IPackage[] packages =  (vPackages != null) ? vPackages : vRepository.GetPackages();
         foreach (IPackage pck in packages){
            // package file
            string fileName = Path.Combine(vExportDir, pck.Name + ".html");
            string packageName = pck.Name;
            IAttrType[] atts = pck.GetAttrTypes();
            IObjType[] ots = pck.GetObjTypes();
            IRelType[] rts = pck.GetRelTypes();

            // Each kind of type is sorted by Name with string.CompareTo, a culture-sensitive
            // comparison, so every section lists its items alphabetically by name, not by display
            // name.
            Array.Sort(atts, delegate(IAttrType a1, IAttrType a2) { return a1.Name.CompareTo(a2.Name); });
            Array.Sort(ots, delegate(IObjType a1, IObjType a2) { return a1.Name.CompareTo(a2.Name); });
            Array.Sort(rts, delegate(IRelType a1, IRelType a2) { return a1.Name.CompareTo(a2.Name); });

            // Each package always gets a menu entry. Links to its sections are added below only
            // for sections that have items.
            mainLink += "<br/><b><a target=\"client\" href=\"" + HtmlCode(pck.Name) + ".html\">" + HtmlCode(pck.DisplayName) + "</a></b><br/>\n";

            using (StreamWriter stream = new StreamWriter(fileName, false, Encoding.UTF8)){
               stream.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
               stream.WriteLine("<html><head><title>" + HtmlCode(Caption) + "</title>");
               stream.WriteLine("<meta name=\"content-language\" content=\"en\"/>");
               stream.WriteLine("<meta name=\"content-type\" content=\"text/html; charset=utf-8\"/>");
               stream.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"main.css\"/>");
               stream.WriteLine("</head>");
               stream.WriteLine("<body class=\"mainclient\">");
               // package header
               stream.WriteLine("<table class=\"caption\" width=\"100%\" cellspacing=\"0\"><tr><td class=\"caption\"><big><b>Package &quot;" + HtmlCode(pck.DisplayName) + "&quot;</b></big></td>");
               stream.WriteLine("<td class=\"caption\"><span class=\"name\">" + HtmlCode(pck.Name) + "</span></td></tr></table>");
               // Empty version or description strings suppress their lines entirely.
               if (pck.Version != ""){
                  stream.WriteLine("<span>Version: " + HtmlCode(pck.Version) + "</span><br/>");
               }
               if (pck.Description != ""){
                  stream.WriteLine("<br/><small>Description: " + HtmlCode(pck.Description) + "</small><br/>");
               }
               string markupText = null;
               // markupText is reused as the out variable for every lookup on this page, and each
               // lookup overwrites it.
               if (vMarkupTexts.TryGetValue(Pair.Make(DocumentableItemType.Package, pck.Name), out markupText)) {
                  stream.WriteLine("<br/><small>" + HtmlMarkupNote(markupText) + "</small><br/>");
               }
               List<ChartInfo> charts;
               // Package charts are written in the order they were added, each as a PNG file plus
               // an img tag with an image map, the same way as on chart.html.
               if (PackageCharts.TryGetValue(pck.Name, out charts)) {
                  foreach (ChartInfo ci in charts) {
                     if (ci.ChartData != null) {
                        // write image to file
                        fileName = Path.Combine(vExportDir, "chart_" + ci.ChartId + ".png");
                        using (Stream file = File.Create(fileName)) {
                           file.Write(ci.ChartData, 0, ci.ChartData.Length);
                        }
                        //
                        var mapStr = MapString(ci);
                        stream.Write(mapStr);
                     }
                     else {
                        stream.WriteLine("<div style=\"border: solid 2px red;\">No chart graphic available</div>");
                     }
                  }
               }
               // packages and attribute types
               if (atts.Length > 0) {
                  // The attrtypes anchor is the target of this menu link. Within the table, each
                  // type's first cell holds an attrtype_<Name> anchor that attribute columns on
                  // other pages link to.
                  mainLink += "- <a target=\"client\" href=\"" + HtmlCode(pck.Name) + ".html#attrtypes\">Attribute Types</a><br/>\n";
                  stream.WriteLine("<a name=\"attrtypes\"></a><br/>");
                  stream.WriteLine("<b>Attribute Types</b><br/><br/>");
                  stream.WriteLine("<table width=\"100%\" cellspacing=\"2\">");
                  stream.WriteLine("<colgroup><col width=\"20%\"/><col width=\"40%\"/><col width=\"20%\"/><col width=\"20%\"/></colgroup>");
                  stream.WriteLine("<tr><td class=\"attr\" id=\"caption\">Display Name</td>");
                  stream.WriteLine("    <td class=\"attr\" id=\"caption\">Name</td>");
                  stream.WriteLine("    <td class=\"attr\" id=\"caption\">Type</td>");
                  stream.WriteLine("    <td class=\"attr\" id=\"caption\">Unit</td></tr>");
                  foreach (IAttrType at in atts) {
                     //
                     string text = "";
                     // cols becomes the first cell's rowspan. When a description or markup exists,
                     // a second row is added whose three-column cell sits beside the spanned
                     // display-name cell, keeping the four-column grid aligned.
                     string cols = "1";
                     if (at.Description != "") {
                        text += "<small><span class=\"grey\">Description: " + HtmlCode(at.Description) + "</span></small><br/>";
                     }
                     if (vMarkupTexts.TryGetValue(Pair.Make(DocumentableItemType.AttrType, at.Name), out markupText)) {
                        text += "<small>" + HtmlMarkupNote(markupText) + "</small><br/>";
                     }
                     if (text != "") { 
                        cols = "2";
                     }
                     // table entry
                     stream.WriteLine("<tr><td class=\"attr\" rowspan=\"" + cols + "\"><b>" + HtmlCode(at.DisplayName) + "</b><a name=\"attrtype_" + HtmlCode(at.Name) + "\"></a></td>");
                     stream.WriteLine("    <td class=\"attr\">" + LinkStatic(at.Name, pck.Name) + "</td>");
                     // The value type is followed by the range specification in grey, and for enum
                     // types by the enum values joined with ", ".
                     stream.Write("    <td class=\"attr\">" + HtmlCode(at.ValueType.ToString()));
                     if (at.RangeSpec != "") {
                        stream.Write(" <span class=\"grey\">" + HtmlCode(at.RangeSpec) + "</span>");
                     }
                     if (at.ValueType == AttrValueType.Enum) {
                        var eVals = at.GetEnumValues();
                        if (eVals.Length > 0) {
                           stream.Write("<br/><small>" + HtmlCode(string.Join(", ", eVals)) + "</small>");
                        }
                     }
                     stream.WriteLine("</td>");
                     stream.WriteLine("    <td class=\"attr\">" + HtmlCode(at.Uom) + "</td></tr>");
                     if (text != "") {
                        // This is the second row promised by rowspan="2" above; it carries the
                        // description and the rendered markup.
                        stream.WriteLine("<tr><td class=\"attr\" colspan=\"3\">" + text + "</td></tr>");
                     }
                  }
                  stream.WriteLine("</table><br/>");
               }
               //objTypes
               if (ots.Length > 0){
                  mainLink += "- <a target=\"client\" href=\"" + HtmlCode(pck.Name) + ".html#objtypes\">Object Types</a><br/>\n";
                  stream.WriteLine("<br/><a name=\"objtypes\"></a><br/>");
                  stream.WriteLine("<b>Object Types</b><br/><br/>");
                  foreach (IObjType ot in ots){
                     // This objtype_<Name> anchor is the target of image-map areas, supertype
                     // links and relationship endpoint links.
                     stream.WriteLine("<a name=\"objtype_" + HtmlCode(ot.Name) + "\"></a><br/>");
                     stream.Write("<span class=\"name\">" + LinkStatic(ot.Name, pck.Name) + "</span>");
                     stream.Write("<span>");
                     // Abstract and Bulk prefix the heading in that order. Abstract types also get
                     // their display name in italics.
                     if (ot.IsAbstract) {
                        stream.Write("Abstract ");
                     }
                     if (ot.IsBulk) {
                        stream.Write("Bulk ");
                     }
                     if (ot.IsAbstract) {
                        stream.WriteLine("Object Type &quot;<b><i>" + HtmlCode(ot.DisplayName) + "</i></b>&quot;");
                     }
                     else {
                        stream.WriteLine("Object Type &quot;<b>" + HtmlCode(ot.DisplayName) + "</b>&quot;");
                     }
                     stream.Write("</span><br/>");
                     if (ot.Description != ""){
                        stream.WriteLine("<span class=\"grey\">Description: " + HtmlCode(ot.Description) + "</span><br/>");
                     }
                     if (vMarkupTexts.TryGetValue(Pair.Make(DocumentableItemType.ObjType, ot.Name), out markupText)) {
                        stream.WriteLine("<small><br/>" + HtmlMarkupNote(markupText) + "</small><br/>");
                     }
                     // write also the supertypes
                     IObjType[] stpes = ot.GetSupertypes();
                     string supStr = "";
                     for (int i = 0; i < stpes.Length; i++) {
                        // Core.Object is left out by reference comparison, so a type inheriting
                        // only from it prints no "inherits from" line. The other supertypes link
                        // to their own package pages.
                        if (stpes[i] != otCore) {
                           if (supStr != "") {
                              supStr += ", ";
                           }
                           supStr += "<a href=\"" + HtmlCode(stpes[i].Package.Name) + ".html#objtype_" + HtmlCode(stpes[i].Name) + "\">";
                           supStr += HtmlCode(stpes[i].Package.DisplayName) + "." + "<b>" + HtmlCode(stpes[i].DisplayName) + "</b></a>";
                        }
                     }
                     if (supStr != "") { 
                        stream.Write("<small>inherits from " + supStr+"</small><br/>");
                     }
                     // table
                     //------------------------
                     stream.WriteLine("<br/><table width=\"100%\" cellspacing=\"2\">");
                     stream.WriteLine("<colgroup><col width=\"20%\"/><col width=\"20%\"/><col width=\"40%\"/><col width=\"20%\"/></colgroup>");
                     stream.WriteLine("<tr><td class=\"objs\" id=\"caption\">Attribute Display Name</td>");
                     stream.WriteLine("    <td class=\"objs\" id=\"caption\">Name</td>");
                     stream.WriteLine("    <td class=\"objs\" id=\"caption\">Attr Type</td>");
                     stream.WriteLine("    <td class=\"objs\" id=\"caption\">Type</td></tr>");
                     // Attributes
                     IAttrDef[] attrs = ot.GetAttrDefs(true);
                     // The list can include definitions declared on another object type. Those
                     // rows are told apart below.
                     if (attrs.Length > 0){
                        foreach (IAttrDef attr in attrs) {
                           IObjType aot = attr.ObjType;
                           IAttrType at = attr.AttrType;
                           string inhStr;
                           // A definition whose ObjType is not the documented type gets id="inh"
                           // on each of its cells and its link, so the stylesheet can style
                           // inherited attributes differently.
                           if (aot == ot) {
                              inhStr = "";
                           }
                           else {
                              inhStr = " id=\"inh\"";
                           }
                           //
                           string text = "";
                           string cols = "1";
                           if (attr.Description != "") {
                              text += "<small><span class=\"grey\">Description: " + HtmlCode(attr.Description) + "</span></small>";
                           }
                           // Attribute definitions are keyed by the item name built from their id,
                           // not by their own Name. Markup is placed after the description and
                           // separated by a line break only when both exist.
                           if (vMarkupTexts.TryGetValue(Pair.Make(DocumentableItemType.ObjAttrDef, DocumentableItemUtils.GetItemName(vRepository, DocumentableItemType.ObjAttrDef, attr.Id)), out markupText)) {
                              text += (text != "" ? "<br/>" : "") + "<small>" + HtmlMarkupNote(markupText) + "</small>";
                           }
                           if (text != "") {
                              cols = "2";
                           }
                           //
                           stream.WriteLine("<tr><td class=\"objs\"" + inhStr+" rowspan=\""+cols+ "\"><b>" + HtmlCode(attr.DisplayName) + "</b></td>");
                           stream.WriteLine("    <td class=\"objs\"" + inhStr + ">" + HtmlCode(attr.Name) + "</td>");
                           stream.WriteLine("    <td class=\"objs\"" + inhStr + "><a" + inhStr + " href=\"" + HtmlCode(at.Package.Name) + ".html#attrtype_" + HtmlCode(at.Name) + "\">" + LinkStatic(at.Name, at.Package.Name) + "</a></td>");
                           stream.Write("    <td class=\"objs\"" + inhStr + ">" + at.ValueType.ToString());
                           // Bulk and table storage each add a grey marker after the value type;
                           // other storage types show nothing extra.
                           if (attr.StorageType == AttrStorageType.Bulk) {
                              stream.Write(" <span class=\"grey\">bulk</span><br/>");
                           }
                           if (attr.StorageType == AttrStorageType.Table) {
                              stream.Write(" <span class=\"grey\">table</span><br/>");
                           }
                           stream.WriteLine("</td></tr>");
                           if (text != "") {
                              stream.WriteLine("<tr><td class=\"objs\""+ inhStr + " colspan=\"3\">" + text + "</td></tr>");
                           }
                        }
                     }
                     else {
                        // The placeholder row spans all four columns so the table header never
                        // stands alone.
                        stream.WriteLine("    <tr><td class=\"objs\" colspan=\"4\"><i>- this Object Type has no Attributes -</i></td></tr>");
                     }
                     stream.WriteLine("</table>");
                  }
               }
               //relTypes
               if (rts.Length > 0){
                  mainLink += "- <a target=\"client\" href=\"" + HtmlCode(pck.Name) + ".html#reltypes\">Relationship Types</a><br/>\n";
                  stream.WriteLine("<br/><a name=\"reltypes\"></a><br/>");
                  stream.WriteLine("<b>Relationship Types</b><br/><br/>");
                  foreach (IRelType rt in rts) {
                     stream.WriteLine("<a name=\"reltype_" + HtmlCode(rt.Name) + "\"></a><br/>");
                     stream.Write("<span class=\"name\">" + LinkStatic(rt.Name, pck.Name) + "</span>");
                     stream.WriteLine("<span>Relationship Type &quot;<b>" + HtmlCode(rt.DisplayName) + "</b>&quot;</span><br/>");
                     if (rt.Description != ""){
                        stream.WriteLine("<span class=\"grey\">Description: " + HtmlCode(rt.Description) + "</span><br/>");
                     }
                     if (vMarkupTexts.TryGetValue(Pair.Make(DocumentableItemType.RelType, rt.Name), out markupText)) {
                        stream.WriteLine("<small>" + HtmlMarkupNote(markupText) + "</small><br/>");
                     }
                     // Each direction lists linked object types with their package display name.
                     // It is followed by that direction's cardinality and an "ordered" marker when
                     // the relationship is ordered on that side.
                     IObjType[] oFroms = rt.GetRelatedTypes(Direction.From);
                     IObjType[] oTos = rt.GetRelatedTypes(Direction.To);
                     if (oFroms.Length > 0) {
                        stream.Write("<small>Related from</small> ");
                        for (int i = 0; i < oFroms.Length; i++){
                           if (i > 0){
                              stream.Write(", ");
                           }
                           stream.Write("<a href=\"" + HtmlCode(oFroms[i].Package.Name) + ".html#objtype_" + HtmlCode(oFroms[i].Name) + "\">");
                           stream.Write(HtmlCode(oFroms[i].Package.DisplayName) + "." + "<b>" + HtmlCode(oFroms[i].DisplayName) + "</b></a>");
                        }
                        // The cardinality is written once after the whole list of types, not once
                        // per type.
                        stream.Write("<span>, " + CarString(rt.CardinalityFrom));
                        if (rt.IsOrderedFrom) {
                           stream.Write(", ordered");
                        }
                        stream.WriteLine("</span><br/>");
                     }
                     if (oTos.Length > 0){
                        stream.Write("<small>Relating to</small> ");
                        for (int i = 0; i < oTos.Length; i++){
                           if (i > 0) {
                              stream.Write(", ");
                           }
                           stream.Write("<a href=\"" + HtmlCode(oTos[i].Package.Name) + ".html#objtype_" + HtmlCode(oTos[i].Name) + "\">");
                           stream.Write(HtmlCode(oTos[i].Package.DisplayName) + "." + "<b>" + HtmlCode(oTos[i].DisplayName) + "</b></a>");
                        }
                        stream.Write("<span>, " + CarString(rt.CardinalityTo));
                        if (rt.IsOrderedTo) {
                           stream.Write(", ordered");
                        }
                        stream.WriteLine("</span><br/>");
                     }
                     //
                     stream.WriteLine("<br/><table width=\"100%\" cellspacing=\"2\">");
                     stream.WriteLine("<colgroup><col width=\"20%\"/><col width=\"20%\"/><col width=\"40%\"/><col width=\"20%\"/></colgroup>");
                     stream.WriteLine("<tr><td class=\"rels\" id=\"caption\">Attribute Display Name</td>");
                     stream.WriteLine("    <td class=\"rels\" id=\"caption\">Name</td>");
                     stream.WriteLine("    <td class=\"rels\" id=\"caption\">Attr Type</td>");
                     stream.WriteLine("    <td class=\"rels\" id=\"caption\">Type</td></tr>");
                     //relAttr
                     IRelAttrDef[] relAttrs = rt.GetAttrDefs();
                     // The relationship attribute table follows the same rowspan layout as the
                     // object type tables; inherited cells are not marked here.
                     if (relAttrs.Length > 0){
                        foreach (IRelAttrDef ra in relAttrs) {
                           IAttrType at = ra.AttrType;
                           //
                           string text = "";
                           string cols = "1";
                           if (ra.Description != "") {
                              text += "<small><span class=\"grey\">Description: " + HtmlCode(ra.Description) + "</span></small>";
                           }
                           if (vMarkupTexts.TryGetValue(Pair.Make(DocumentableItemType.RelAttrDef, DocumentableItemUtils.GetItemName(vRepository, DocumentableItemType.RelAttrDef, ra.Id)), out markupText)) {
                              text += (text != "" ? "<br/>" : "") + "<small>" + HtmlMarkupNote(markupText) + "</small>";
                           }
                           if (text != "") {
                              cols = "2";
                           }
                           //
                           stream.WriteLine("<tr><td class=\"rels\" rowspan=\""+cols+"\"><b>" + HtmlCode(ra.DisplayName) + "</b></td>");
                           stream.WriteLine("    <td class=\"rels\">" + HtmlCode(ra.Name) + "</td>");
                           stream.WriteLine("    <td class=\"rels\"><a href=\"" + HtmlCode(at.Package.Name) + ".html#attrtype_" + HtmlCode(at.Name) + "\">" + LinkStatic(at.Name, at.Package.Name) + "</a></td>");
                           stream.Write("    <td class=\"rels\">" + HtmlCode(at.ValueType.ToString()));
                           // Only bulk storage gets a marker in relationship attribute rows.
                           if (ra.StorageType == AttrStorageType.Bulk){
                              stream.Write(" <span class=\"grey\">bulk</span><br/>");
                           }
                           stream.WriteLine("</td></tr>");
                           if (text != "") {
                              stream.WriteLine("<tr><td class=\"rels\" colspan=\"3\">" + text + "</td></tr>");
                           }
                        }
                     }
                     else {
                        stream.WriteLine("    <tr><td class=\"rels\" colspan=\"4\"><i>- this Relationship Type has no Attributes -</i></td></tr>");
                     }
                     stream.WriteLine("</table>");
                  }
               }
               // Closing the page here and leaving the using block flushes it before the next
               // package starts.
               stream.Write("</body></html>");
            }
         }
         //
         mainLink += "<br/><br/><center><small><b>ice.NET</b> " + DateTime.Now.Year + "</small></center></body></html>";
         //
         // write menu.html
         //
         string menuName = Path.Combine(vExportDir, "menu.html");
         // The menu is written only after the package loop, because mainLink is complete only once
         // every package and section has appended its link.
         StreamWriter file2 = new StreamWriter(menuName, false, Encoding.UTF8);
         file2.Write(mainLink);
         file2.Close();
         //
         // write index.html (frameset)
         //
         string indexName = Path.Combine(vExportDir, "index.html");
         StreamWriter file3 = new StreamWriter(indexName, false, Encoding.UTF8);
         file3.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Frameset//EN\">");
         file3.WriteLine("<html><head><title>" + HtmlCode(Caption) + "</title>");
         file3.WriteLine("<meta name=\"content-language\" content=\"en\">");
         file3.WriteLine("<meta name=\"content-type\" content=\"text/html; charset=utf-8\">");
         file3.WriteLine("</head>");
         // The left frame named "menu" is 200 pixels wide. The right frame named "client" gets the
         // rest and receives every menu link.
         file3.WriteLine("<frameset border=\"0\" frameborder=\"0\" framespacing=\"0\" cols=\"200,*\">");
         file3.WriteLine("  <frame src=\"menu.html\"");
         file3.WriteLine("         name=\"menu\"");
         file3.WriteLine("         border=\"3\"");
         file3.WriteLine("         frameborder=\"3\"");
         file3.WriteLine("         marginwidth=\"0\"");
         file3.WriteLine("         marginheight=\"0\"");
         file3.WriteLine("         scrolling=\"auto\">");
         // The client frame starts on the cover page, which is written next.
         file3.WriteLine("  <frame src=\"cover.html\"");
         file3.WriteLine("         name=\"client\"");
         file3.WriteLine("         border=\"3\"");
         file3.WriteLine("         frameborder=\"3\"");
         file3.WriteLine("         marginwidth=\"0\"");
         file3.WriteLine("         marginheight=\"0\"");
         file3.WriteLine("         scrolling=\"auto\">");
         file3.WriteLine("</frameset></html>");
         file3.Close();
         //
         // write cover.html
         //
         string coverName = Path.Combine(vExportDir, "cover.html");
         // The cover shows only the non-empty fields among caption, company, author and version,
         // followed by the rendered MarkupText.
         StreamWriter file4 = new StreamWriter(coverName, false, Encoding.UTF8);
         file4.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
         file4.WriteLine("<html><head><title>" + HtmlCode(Caption) + "</title>");
         file4.WriteLine("<meta name=\"content-language\" content=\"en\"/>");
         file4.WriteLine("<meta name=\"content-type\" content=\"text/html; charset=utf-8\"/>");
         file4.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"main.css\"/>");
         file4.WriteLine("</head>");
         file4.WriteLine("<body>");
         file4.WriteLine("<table width=\"100%\" height=\"100%\">");
         file4.WriteLine("<tr><td style=\"text-align:center;vertical-align:middle;\">");
         file4.WriteLine("<big><b>ice.NET Model</b></big><br/>");
         // An empty caption falls back to the word "Documentation" beneath the fixed title.
         if (Caption!=""){
            file4.WriteLine("<big><b>&quot;" + HtmlCode(Caption) + "&quot;</b></big><br/><br/><br/>");
         }
         else{
            file4.WriteLine("<big><b>Documentation</b></big><br/><br/><br/>");
         }
         if (Company != "") {
            file4.WriteLine("Organization<br/><b>" + HtmlCode(Company) + "</b><br/><br/>");
         }
         if (Author != "") {
            file4.WriteLine("Author<br/><b>" + HtmlCode(Author) + "</b><br/><br/>");
         }
         if (Version != "") {
            file4.WriteLine("Version<br/><b>" + HtmlCode(Version) + "</b><br/><br/>");
         }
         if (MarkupText != "") {
            file4.WriteLine("<br/>" + HtmlMarkupNote(MarkupText) + "<br/>");
         }
         file4.WriteLine("</td></tr>");
         // The footer year is taken from the clock at export time, as in the menu footer.
         file4.WriteLine("<tr><td style=\"height:25px\"><br/><center><small><b>ice.NET</b> " + HtmlCode(DateTime.Now.Year.ToString()) + "</small></td></tr>");
         file4.WriteLine("</table></body></html>");
         file4.Close();

         // main.css
         ReflectionUtils.WriteResourceToFile(typeof(HtmlGenerator).GetTypeInfo().Assembly, "RaltaDor.IceNet.Domain.Development.Documentation.HtmlResources.main.css", Path.Combine(vExportDir, "main.css"));
      }
      //
      private string HtmlCode(string aText){
         // Encodes <, >, & and quotes, so names and descriptions show as text and cannot break out
         // of attributes or tags.
         return WebUtility.HtmlEncode(aText);
      }
      // Export data as XML
      //---------------------------
      public void ExportXml() {
         // XML structure
         //--------------------------------------
         using (FileStream file1 = File.Create(Path.Combine(vExportDir, "modeldoc.xml"))) {
            //
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF-8 with indentation makes modeldoc.xml readable; the declaration written next is
            // marked standalone.
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            //
            using (XmlWriter writer = XmlWriter.Create(file1, settings)) {
               writer.WriteStartDocument(true);
               // ModelDoc is the root element. The cover fields come first, then overview charts,
               // then one Package element per exported package.
               writer.WriteStartElement("ModelDoc");
               writer.WriteElementString("Caption", Caption);
               writer.WriteElementString("Author", Author);
               writer.WriteElementString("Company", Company);
               writer.WriteElementString("Version", Version);
               // The cover markup uses the same MarkupTextField as every item below.
               MarkupTextField(writer, MarkupText);

               //
               foreach (ChartInfo ci in this.OverviewCharts) {
                  // Charts without a preview image are omitted from the XML entirely, not marked
                  // as missing as in the HTML. Their PNG files are rewritten under the same
                  // id-based names the HTML export uses.
                  if (ci.ChartData != null) {
                     //
                     string chartName = "chart_" + ci.ChartId;
                     // create chart file
                     using (Stream file = File.Create(Path.Combine(vExportDir, chartName + ".png"))) {
                        file.Write(ci.ChartData, 0, ci.ChartData.Length);
                     }
                     //
                     writer.WriteStartElement("OverviewChart");
                     // The OverviewChart element's text is the image file name without ".png", and
                     // ChartPath refers back to it through its Chart attribute.
                     writer.WriteAttributeString("Caption", ci.ChartCaption);
                     writer.WriteString(chartName);
                     writer.WriteEndElement();
                     //
                     writer.WriteStartElement("ChartPath");
                     writer.WriteAttributeString("Chart", chartName);
                     if (ci.ChartPath.Length > 0) {
                        // Folders are written from last to first: a path [A, B, C] appears as C,
                        // B, A.
                        for (int i = ci.ChartPath.Length - 1; i >= 0; i--) {
                           writer.WriteStartElement("Folder");
                           writer.WriteAttributeString("Id", ci.ChartPath[i].Id);
                           writer.WriteAttributeString("Name", ci.ChartPath[i].Name);
                           writer.WriteEndElement();
                        }
                     }
                     writer.WriteEndElement();
                  }
               }
               //
               foreach (IPackage pck in vPackages != null ? vPackages : vRepository.GetPackages()) {
                  IAttrType[] atts = pck.GetAttrTypes();
                  IObjType[] ots = pck.GetObjTypes();
                  IRelType[] rts = pck.GetRelTypes();

                  Array.Sort(atts, delegate(IAttrType a1, IAttrType a2) { return a1.Name.CompareTo(a2.Name); });
                  Array.Sort(ots, delegate(IObjType a1, IObjType a2) { return a1.Name.CompareTo(a2.Name); });
                  Array.Sort(rts, delegate(IRelType a1, IRelType a2) { return a1.Name.CompareTo(a2.Name); });

                  writer.WriteStartElement("Package");
                  // Ids get a kind prefix such as "pck", "att" or "obj", so ids of different kinds
                  // stay distinct even when the raw Ids are equal.
                  writer.WriteAttributeString("Id", "pck" + pck.Id);
                  writer.WriteAttributeString("Name", pck.Name);
                  writer.WriteAttributeString("Caption", pck.DisplayName);
                  writer.WriteAttributeString("Version", pck.Version);
                  writer.WriteElementString("Description", pck.Description);
                  // Every package, type and definition gets a MarkupText child, possibly empty, so
                  // consumers can expect the element even when no markup is stored.
                  MarkupTextField(writer, DocumentableItemType.Package, pck.Name);
                  // documentation charts
                  List<ChartInfo> charts;
                  if (PackageCharts.TryGetValue(pck.Name, out charts)) {
                     foreach (ChartInfo ci in charts) {
                        if (ci.ChartData != null) {
                           string chartName = "chart_" + ci.ChartId;
                           // create chart file
                           using (Stream file = File.Create(Path.Combine(vExportDir, chartName + ".png"))) {
                              file.Write(ci.ChartData, 0, ci.ChartData.Length);
                           }
                           //
                           writer.WriteStartElement("PackageChart");
                           writer.WriteAttributeString("Caption", ci.ChartCaption);
                           writer.WriteString(chartName);
                           writer.WriteEndElement();
                           //
                           writer.WriteStartElement("ChartPath");
                           writer.WriteAttributeString("Chart", chartName);
                           // Only package chart paths carry the chart's Name attribute; overview
                           // chart paths do not.
                           writer.WriteAttributeString("Name", ci.ChartName);
                           if (ci.ChartPath.Length > 0) {
                              for (int i = ci.ChartPath.Length - 1; i >= 0; i--) {
                                 writer.WriteStartElement("Folder");
                                 writer.WriteAttributeString("Id", ci.ChartPath[i].Id);
                                 writer.WriteAttributeString("Name", ci.ChartPath[i].Name);
                                 writer.WriteEndElement();
                              }
                           }
                           writer.WriteEndElement();
                        }
                     }
                  }
                  // Atributy
                  foreach (IAttrType at in atts) {
                     // Attributes are written even when empty, so Unit and Range appear as empty
                     // strings rather than being absent.
                     writer.WriteStartElement("AttrType");
                     writer.WriteAttributeString("Id", "att" + at.Id);
                     writer.WriteAttributeString("Name", at.Name);
                     writer.WriteAttributeString("Caption", at.DisplayName);
                     writer.WriteAttributeString("Type", at.ValueType.ToString());
                     writer.WriteAttributeString("Unit", at.Uom);
                     writer.WriteAttributeString("Range", at.RangeSpec);
                     writer.WriteElementString("Description", at.Description);
                     MarkupTextField(writer, DocumentableItemType.AttrType, at.Name);
                     //
                     if (at.ValueType == AttrValueType.Enum) {
                        var eVals = at.GetEnumValues();
                        if (eVals.Length > 0) {
                           writer.WriteElementString("EnumVals", string.Join(", ", eVals));
                        }
                     }
                     writer.WriteEndElement();
                  }
                  // ObjTypes
                  foreach (IObjType ot in ots) {
                     writer.WriteStartElement("ObjType");
                     writer.WriteAttributeString("Id", "obj" + ot.Id);
                     writer.WriteAttributeString("Name", ot.Name);
                     writer.WriteAttributeString("Caption", ot.DisplayName);
                     // bool.ToString writes "True" or "False".
                     writer.WriteAttributeString("Abstract", ot.IsAbstract.ToString());
                     writer.WriteAttributeString("Bulk", ot.IsBulk.ToString());
                     writer.WriteElementString("Description", ot.Description);
                     MarkupTextField(writer, DocumentableItemType.ObjType, ot.Name);
                     // write supertypes
                     foreach (IObjType ostp in ot.GetSupertypes()){
                        writer.WriteStartElement("Supertype");
                        writer.WriteAttributeString("Id", "obj" + ostp.Id);
                        writer.WriteAttributeString("Name", ostp.Name);
                        writer.WriteAttributeString("Caption", ostp.DisplayName);
                        writer.WriteEndElement();
                     }
                     // Attribute definitions
                     foreach (IAttrDef ad in ot.GetAttrDefs(true)) {
                        writer.WriteStartElement("AttrDef");
                        writer.WriteAttributeString("Id", "atd" + ad.Id);
                        writer.WriteAttributeString("Name", ad.Name);
                        writer.WriteAttributeString("Caption", ad.DisplayName);
                        writer.WriteAttributeString("StorageType", ad.StorageType.ToString());
                        IObjType aot = ad.ObjType;
                        // An Inherited child appears only for definitions whose declaring ObjType
                        // is not this type. It names that declaring type, matching the id="inh"
                        // marking in the HTML.
                        if (aot != ot) {
                           writer.WriteStartElement("Inherited");
                           writer.WriteAttributeString("Id", "obj" + aot.Id);
                           writer.WriteAttributeString("Name", aot.Name);
                           writer.WriteAttributeString("Caption", aot.DisplayName);
                           writer.WriteEndElement();
                        }
                        writer.WriteElementString("Description", ad.Description);
                        // The markup is looked up by the item name derived from the definition id,
                        // as on the HTML page.
                        MarkupTextField(writer, DocumentableItemType.ObjAttrDef, DocumentableItemUtils.GetItemName(vRepository, DocumentableItemType.ObjAttrDef, ad.Id));
                        //
                        IAttrType at = ad.AttrType;
                        // TypeRef repeats the referenced attribute type's main fields so a
                        // consumer does not need to look up its AttrType element.
                        writer.WriteStartElement("TypeRef");
                        writer.WriteAttributeString("Id", "att" + at.Id);
                        writer.WriteAttributeString("Name", at.Name);
                        writer.WriteAttributeString("Caption", at.DisplayName);
                        writer.WriteAttributeString("Type", at.ValueType.ToString());
                        writer.WriteAttributeString("Unit", at.Uom);
                        writer.WriteAttributeString("Range", at.RangeSpec);
                        writer.WriteEndElement();
                        //
                        writer.WriteEndElement();
                     }
                     //
                     writer.WriteEndElement();
                  }
                  // relTypes
                  foreach (IRelType rt in rts){
                     writer.WriteStartElement("RelType");
                     writer.WriteAttributeString("Id", "rlt" + rt.Id);
                     writer.WriteAttributeString("Name", rt.Name);
                     writer.WriteAttributeString("Caption", rt.DisplayName);
                     // Cardinality is written through CarString, so values CarString does not list
                     // become empty attributes.
                     writer.WriteAttributeString("CardinalityFrom", CarString(rt.CardinalityFrom));
                     writer.WriteAttributeString("CardinalityTo", CarString(rt.CardinalityTo));
                     writer.WriteAttributeString("OrderedFrom", rt.IsOrderedFrom.ToString());
                     writer.WriteAttributeString("OrderedTo", rt.IsOrderedTo.ToString());
                     writer.WriteElementString("Description", rt.Description);
                     MarkupTextField(writer, DocumentableItemType.RelType, rt.Name);
                     // From / to objtypes
                     IObjType[] oFroms = rt.GetRelatedTypes(Direction.From);
                     IObjType[] oTos = rt.GetRelatedTypes(Direction.To);
                     // From-types and to-types become separate ObjTypeFrom and ObjTypeTo elements,
                     // one per related type.
                     foreach (IObjType oFrom in oFroms){
                        writer.WriteStartElement("ObjTypeFrom");
                        writer.WriteAttributeString("Id", "obj" + oFrom.Id);
                        writer.WriteAttributeString("Name", oFrom.Name);
                        writer.WriteAttributeString("Caption", oFrom.DisplayName);
                        writer.WriteEndElement();
                     }
                     foreach (IObjType oTo in oTos) {
                        writer.WriteStartElement("ObjTypeTo");
                        writer.WriteAttributeString("Id", "obj" + oTo.Id);
                        writer.WriteAttributeString("Name", oTo.Name);
                        writer.WriteAttributeString("Caption", oTo.DisplayName);
                        writer.WriteEndElement();
                     }
                     //relAttr
                     IRelAttrDef[] rads = rt.GetAttrDefs();
                     // Relationship attribute definitions use the "rad" id prefix and the same
                     // TypeRef layout as object attribute definitions.
                     foreach (IRelAttrDef rad in rads) {
                        writer.WriteStartElement("AttrDef");
                        writer.WriteAttributeString("Id", "rad" + rad.Id);
                        writer.WriteAttributeString("Name", rad.Name);
                        writer.WriteAttributeString("Caption", rad.DisplayName);
                        writer.WriteAttributeString("StorageType", rad.StorageType.ToString());
                        writer.WriteElementString("Description", rad.Description);
                        MarkupTextField(writer, DocumentableItemType.RelAttrDef, DocumentableItemUtils.GetItemName(vRepository, DocumentableItemType.RelAttrDef, rad.Id));
                        //
                        IAttrType at = rad.AttrType;
                        writer.WriteStartElement("TypeRef");
                        writer.WriteAttributeString("Id", "att" + at.Id);
                        writer.WriteAttributeString("Name", at.Name);
                        writer.WriteAttributeString("Caption", at.DisplayName);
                        writer.WriteAttributeString("Type", at.ValueType.ToString());
                        writer.WriteAttributeString("Unit", at.Uom);
                        writer.WriteAttributeString("Range", at.RangeSpec);
                        writer.WriteEndElement();
                        //
                        writer.WriteEndElement();
                     }
                     //
                     writer.WriteEndElement(); // RelType
                  }
                  //
                  writer.WriteEndElement(); // Package
               }
               // Closes ModelDoc, the root element; WriteEndDocument then ends the document.
               writer.WriteEndElement(); // ModelDoc
               writer.WriteEndDocument();
            }
            // The XmlWriter has already been disposed by this point; the flush covers the file
            // stream before it is closed.
            file1.Flush();
         }
      
         // banner.png
         ReflectionUtils.WriteResourceToFile(typeof(HtmlGenerator).GetTypeInfo().Assembly, "RaltaDor.IceNet.Domain.Development.Documentation.HtmlResources.banner.png", Path.Combine(vExportDir, "banner.png"));
         // logo.png
         ReflectionUtils.WriteResourceToFile(typeof(HtmlGenerator).GetTypeInfo().Assembly, "RaltaDor.IceNet.Domain.Development.Documentation.HtmlResources.logo.png", Path.Combine(vExportDir, "logo.png"));
      }

      /// <summary>
      /// A missing key leaves markupText null, which the overload below turns into an empty
      /// MarkupText element.
      /// </summary>
      private void MarkupTextField(XmlWriter writer, DocumentableItemType aType, string aName) {
         string markupText;
         vMarkupTexts.TryGetValue(Pair.Make(aType, aName), out markupText);
         MarkupTextField(writer, markupText);
      }
      // write a markup text field as child element to the given parent element. Markup is checked for safety.
      private void MarkupTextField(XmlWriter writer, string text) {
         // Null and "" both produce an empty element, so each call writes MarkupText output of
         // some form.
         if (!String.IsNullOrEmpty(text)) {
            // The second argument names the element the converted markup is wrapped in, so valid
            // markup lands in a MarkupText element like the fallback.
            var mdDoc = TextUtils.GetSafeMarkdownHtml(text, "MarkupText");
            if (mdDoc != null) {
               // When conversion succeeds, its content is copied into the XML as nodes rather than
               // as escaped text.
               mdDoc.WriteContentTo(writer);
            }
            else {
               // fallback, not valid Markdown
               writer.WriteElementString("MarkupText", text);
            }
         }
         else {
            // Written so the element is present even for items that have no markup.
            writer.WriteElementString("MarkupText", "");
         }
      }
   }
}
