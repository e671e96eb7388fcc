/*
 * Loads the "reporting" configuration section. It reads the temp directory, the display mode flag,
 * the content assembly names, and one ConfigReport per content element together with that
 * element's layouts. Relative paths for the temp directory, query files and layout files are
 * combined with the application base directory, so every path is absolute after Load. Report and
 * ReportHelper read this data through ReportingConfig.Settings, and config entries take priority
 * over ReportAttribute metadata.
 */
namespace RaltaDor.IceNet.Domain.Reporting
{
    using System.Xml;
    using System.Collections.Generic;
    using Sdk;
    using Sdk.Utils;
    using Sdk.Implementation;
    using System.IO;

    [ConfigComponent(Section = "reporting")]
    public class ReportingConfig : XmlConfigBase<ReportingConfig>
    {
        /// <summary>
        /// Keyed by the content element's name attribute.
        /// </summary>
        internal Dictionary<string, ConfigReport> m_configReports = new Dictionary<string, ConfigReport>();
        /// <summary>
        /// ReportHelper passes these names to Assembly.Load.
        /// </summary>
        public string[] ContentAssemblies;
        /// <summary>
        /// Stays false when the mode element is absent.
        /// </summary>
        public bool DisplayReportsWithoutLayout;
        public string TempDirectory;

        /// <summary>
        /// Returns null for unknown names; a null name throws from ContainsKey.
        /// </summary>
        internal ConfigReport GetReportConfig(string name)
        {
            ConfigReport cre = null;
            if (m_configReports.ContainsKey(name))
            {
                return m_configReports[name];
            }
            else
            {
                return cre;
            }
        }

        protected override void Load()
        {
            IceNetConfig.ComponentConfigXml sectionNode;
            // A missing section throws through ThrowXmlSectionNotFound, and nothing is loaded.
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out sectionNode))
            {
                XmlElement sectionElement = sectionNode.ConfigXml;
                XmlElement options = XmlUtils.GetRequiredElement(sectionElement, "options");
                XmlElement tmp = (XmlElement)options.SelectSingleNode("tempDirectory");
                if (tmp != null)
                {
                    TempDirectory = XmlUtils.GetRequiredAttribute(tmp, "path");
                    // A relative path such as reports\tmp under the base C:\app\ becomes
                    // C:\app\reports\tmp.
                    if (!Path.IsPathRooted(TempDirectory))
                    {
                        TempDirectory = Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, TempDirectory);
                    }
                }
                else
                {
                    // Without a tempDirectory element the system temp path is used.
                    TempDirectory = Path.GetTempPath();
                }
                tmp = (XmlElement)options.SelectSingleNode("mode");
                if (tmp != null)
                {
                    // bool.Parse accepts only true or false in any letter case and throws on
                    // anything else.
                    DisplayReportsWithoutLayout = bool.Parse(XmlUtils.GetRequiredAttribute(tmp, "displayReportsWithoutLayout"));
                }
                // The contentAssemblies element is required but may be empty, which gives a
                // zero-length array.
                XmlNodeList assemblyElements = XmlUtils.GetRequiredElement(sectionElement, "contentAssemblies").SelectNodes("assembly");
                ContentAssemblies = new string[assemblyElements.Count];
                for (int i = 0; i < assemblyElements.Count; i++)
                {
                    ContentAssemblies[i] = XmlUtils.GetRequiredAttribute((XmlElement)assemblyElements[i], "name");
                }
                XmlNodeList contentElements = sectionElement.SelectNodes("layouts/content");
                for (int i = 0; i < contentElements.Count; i++)
                {
                    ConfigReport c = new ConfigReport();
                    c.Name = XmlUtils.GetRequiredAttribute((XmlElement)contentElements[i], "name");
                    c.DisplayName = XmlUtils.GetRequiredAttribute((XmlElement)contentElements[i], "displayName");
                    // GetAttribute returns an empty string for a missing attribute, never null.
                    // That is why an absent queryFile leads ReportHelper to a DummyReport.
                    c.Description = ((XmlElement)contentElements[i]).GetAttribute("description");
                    c.QueryFile = ((XmlElement)contentElements[i]).GetAttribute("queryFile");
                    if (!string.IsNullOrEmpty(c.QueryFile))
                    {
                        if (!Path.IsPathRooted(c.QueryFile))
                        {
                            c.QueryFile = Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, c.QueryFile);
                        }
                    }
                    // A repeated content name throws here. The entry is added before its layouts
                    // are parsed, and the dictionary holds the same object, so the filled layouts
                    // are still visible through it.
                    m_configReports.Add(c.Name, c);
                    XmlNodeList layoutElements = contentElements[i].SelectNodes("layout");
                    c.Layouts = new Dictionary<string, Layout>();
                    for (int l = 0; l < layoutElements.Count; l++)
                    {
                        string layoutName = XmlUtils.GetRequiredAttribute((XmlElement)layoutElements[l], "name");
                        // A repeated layout name in one content element throws.
                        c.Layouts.Add(layoutName, new Layout());
                        c.Layouts[layoutName].m_name = layoutName;
                        c.Layouts[layoutName].m_description = ((XmlElement)layoutElements[l]).GetAttribute("description");
                        c.Layouts[layoutName].m_resultType = ((XmlElement)layoutElements[l]).GetAttribute("resultType");
                        c.Layouts[layoutName].m_xslFilePath = XmlUtils.GetRequiredAttribute((XmlElement)layoutElements[l], "fileName");
                        if (!string.IsNullOrEmpty(c.Layouts[layoutName].m_xslFilePath))
                        {
                            if (!Path.IsPathRooted(c.Layouts[layoutName].m_xslFilePath))
                            {
                                c.Layouts[layoutName].m_xslFilePath = Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, c.Layouts[layoutName].m_xslFilePath);
                            }
                        }
                        // A type value other than the four listed, or a missing type, leaves
                        // m_type at its initial value.
                        string type = ((XmlElement)layoutElements[l]).GetAttribute("type");
                        if (type == "transform")
                            c.Layouts[layoutName].m_type = LayoutType.Transform;
                        else if (type == "execute")
                            c.Layouts[layoutName].m_type = LayoutType.Execute;
                        else if (type == "nativeXml")
                            c.Layouts[layoutName].m_type = LayoutType.NativeXml;
                        else if (type == "nativeHtml")
                            c.Layouts[layoutName].m_type = LayoutType.NativeHtml;
                    }
                }
            }
            else
            {
                ThrowXmlSectionNotFound();
            }
        }
    }

    /// <summary>
    /// Holds the per-report data parsed from one content element. ReportHelper and Report read it.
    /// </summary>
    internal class ConfigReport
    {
        public string Name;
        public string DisplayName;
        public string Description;
        public string QueryFile;
        public Dictionary<string, Layout> Layouts;
    }
}
