/*
 * Reads the portal section of the component configuration XML into plain objects that describe the
 * portlets a page can host. PortalConfig.Load looks the section up by SectionName and walks each
 * userInterface/portlets/portlet element once. For each element it fills a ConfigUiPortlet and
 * adds the same object to a name-keyed dictionary; portlets with an editControl child also add an
 * entry to a separate ConfigUiPortletEdit list. ConfigUiPortlet inherits the control fields of
 * ConfigUiPortletEdit, so a portlet and its edit control describe their controls the same way. If
 * the section is missing, Load raises a configuration error through ExceptionUtils.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Xml;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Portal
{
    public class ConfigUserInterface
    {
        /// <summary>
        /// One entry per portlet element, in document order, so index i matches the i-th element
        /// that Load found.
        /// </summary>
        public ConfigUiPortlet[] Portlets;
        /// <summary>
        /// Maps each portlet's name attribute to the same object stored in Portlets, not a copy, so
        /// a change through either is seen by both.
        /// </summary>
        public IDictionary<string, ConfigUiPortlet> PortletsDictionary;
        /// <summary>
        /// Holds only the portlets that have an edit control, in document order, so its indexes do
        /// not line up with Portlets; match entries by Name instead.
        /// </summary>
        public ConfigUiPortletEdit[] PortletsEdit;
    }

    public class ConfigUiPortlet : ConfigUiPortletEdit
    {
        /// <summary>
        /// Load sets this only when the portlet element has an editControl child, and that
        /// control's settings then appear in PortletsEdit under the same Name.
        /// </summary>
        public bool HasEditControl;

        public string DisplayName;
        public string Description;
        /// <summary>
        /// Small only when the portletType attribute is exactly S; any other value, or a missing
        /// one, gives Big.
        /// </summary>
        public ConfigUiPortletType PortletType;
    }

    public class ConfigUiPortletEdit
    {
        public string Name;
        /// <summary>
        /// Control only when the controlType attribute is exactly Control, compared
        /// case-sensitively; anything else, including an absent attribute, gives UserControl.
        /// </summary>
        public ConfigUiControlType ControlType;
        public string ControlSource;

        /// <summary>
        /// ClassName and AssemblyName both come from one controlClass attribute split at its first
        /// comma, and both stay null when that attribute is absent or empty.
        /// </summary>
        public string ClassName;
        public string AssemblyName;
    }

    [ConfigComponent(Section = ("portal"), IsValidWithDefault = (false))]
    public class PortalConfig : RepositoryConfigBase<PortalConfig>
    {
        /// <summary>
        /// Replaced with a new instance each time Load finds the section.
        /// </summary>
        public ConfigUserInterface UserInterface;

        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute, so absent names, sources
        /// and texts become empty strings, not null.
        /// </summary>
        protected override void Load(IRepository pRepository)
        {
            IceNetConfig.ComponentConfigXml pComponentConfigXml;

            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out pComponentConfigXml))
            {
                XmlElement trXcsSectionElement = pComponentConfigXml.ConfigXml;
                // Collects edit controls as they are met; it becomes PortletsEdit only after the
                // loop.
                List<ConfigUiPortletEdit> trPortlets = new List<ConfigUiPortletEdit>();

                UserInterface = new ConfigUserInterface();

                XmlNodeList portlets = trXcsSectionElement.SelectNodes("userInterface/portlets/portlet");

                // Sized from the node count up front so that each portlet lands at the same index
                // as its element.
                UserInterface.Portlets = new ConfigUiPortlet[portlets.Count];
                UserInterface.PortletsDictionary = new Dictionary<string, ConfigUiPortlet>();

                for (int ii = 0; ii < portlets.Count; ii++)
                {
                    XmlElement portlet = (XmlElement)portlets[ii];

                    UserInterface.Portlets[ii] = new ConfigUiPortlet();

                    UserInterface.Portlets[ii].Name = portlet.GetAttribute("name");
                    UserInterface.Portlets[ii].ControlType = (portlet.GetAttribute("controlType") == "Control" ? ConfigUiControlType.Control : ConfigUiControlType.UserControl);
                    UserInterface.Portlets[ii].PortletType = (portlet.GetAttribute("portletType") == "S" ? ConfigUiPortletType.Small : ConfigUiPortletType.Big);
                    UserInterface.Portlets[ii].ControlSource = portlet.GetAttribute("controlSource");
                    UserInterface.Portlets[ii].DisplayName = portlet.GetAttribute("displayName");
                    UserInterface.Portlets[ii].Description = portlet.GetAttribute("description");

                    string controlClassEntry = portlet.GetAttribute("controlClass");

                    if (!String.IsNullOrEmpty(controlClassEntry))
                    {
                        // The limit of 2 splits only at the first comma. For example,
                        // "Ns.MyPortlet, My.Assembly" gives ClassName "Ns.MyPortlet" and
                        // AssemblyName "My.Assembly". The value must contain a comma for the
                        // second part to exist.
                        string[] controlClassObject = controlClassEntry.Split(",".ToCharArray(), 2);

                        UserInterface.Portlets[ii].ClassName = controlClassObject[0].Trim();
                        UserInterface.Portlets[ii].AssemblyName = controlClassObject[1].Trim();
                    }

                    XmlElement editControl = (XmlElement)portlet.SelectSingleNode("editControl");

                    if (editControl != null)
                    {
                        UserInterface.Portlets[ii].HasEditControl = true;

                        ConfigUiPortletEdit portletEditConfiguration = new ConfigUiPortletEdit();

                        // The name comes from the owning portlet element, not from editControl;
                        // this is what ties the entry back to its portlet.
                        portletEditConfiguration.Name = portlet.GetAttribute("name");
                        portletEditConfiguration.ControlType = (editControl.GetAttribute("controlType") == "Control" ? ConfigUiControlType.Control : ConfigUiControlType.UserControl);
                        portletEditConfiguration.ControlSource = editControl.GetAttribute("controlSource");

                        string editControlClassEntry = editControl.GetAttribute("controlClass");

                        if (!String.IsNullOrEmpty(editControlClassEntry))
                        {
                            string[] controlClassObject = editControlClassEntry.Split(",".ToCharArray(), 2);

                            portletEditConfiguration.ClassName = controlClassObject[0].Trim();
                            portletEditConfiguration.AssemblyName = controlClassObject[1].Trim();
                        }

                        trPortlets.Add(portletEditConfiguration);
                    }

                    // Runs after the edit control is handled. Dictionary.Add throws
                    // ArgumentException for a repeated name, which aborts the whole load.
                    UserInterface.PortletsDictionary.Add(UserInterface.Portlets[ii].Name, UserInterface.Portlets[ii]);
                }

                UserInterface.PortletsEdit = trPortlets.ToArray();
            }
            else
            {
                // Reached when the configuration has no section under SectionName; UserInterface
                // is left as it was.
                ExceptionUtils.ThrowConfigurationError(null, "Component configuration error: section [" + SectionName + "] for component [" + typeof(PortalConfig).Name + "] not found.");
            }
        }
    }
}
