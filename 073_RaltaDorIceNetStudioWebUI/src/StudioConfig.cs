/*
 * Reads the configuration section named by SectionName from the global component XML settings and
 * builds an array of ConfigUiObjectControl entries. Each entry comes from one
 * userInterface/objectControls/objectControl element and maps an object type to a control source,
 * a display mode and a tab caption. Load receives a repository but reads only the settings
 * dictionary. When the section is absent, UserInterface stays null.
 */
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Studio.Web.UI
{
	/// <summary>
	///  Der das Wissen von der aktuellen Configurationen kapselnden Klasse
	/// </summary>
    [ConfigComponentAttribute(Section="studio.web.ui")]
    public class StudioConfig : RepositoryConfigBase<StudioConfig>
	{
        public class ConfigUserInterface
        {
            public ConfigUiObjectControl[] ObjectControls;
        }

        public class ConfigUiObjectControl
        {
            public string ObjType;
            public string ControlSrc;
            public ConfigUiObjectControlDisplayMode DisplayMode;
            public string TabCaption;
        }

        public enum ConfigUiObjectControlDisplayMode
        {
            Page,
            Tab
        }

        public ConfigUserInterface UserInterface;

		override protected void Load(IRepository pRepository)
		{
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out IceNetConfig.ComponentConfigXml pComponentConfigXml))
            {
                var configXmlNode = pComponentConfigXml.ConfigXml;

                // UserInterface
                UserInterface = new ConfigUserInterface();

                XmlNodeList objectControlXmlNodes = configXmlNode.SelectNodes("userInterface/objectControls/objectControl");

                // The array is sized to the node count, so a section without objectControl
                // elements gives an empty array, not null.
                UserInterface.ObjectControls = new ConfigUiObjectControl[objectControlXmlNodes.Count];

                for (int i = 0; i < objectControlXmlNodes.Count; i++)
                {
                    // The XPath selects only elements, so the cast holds. GetAttribute returns an
                    // empty string for a missing attribute, so the string fields are never null.
                    XmlElement objectControlXmlElement = (XmlElement)objectControlXmlNodes[i];

                    UserInterface.ObjectControls[i] = new ConfigUiObjectControl();

                    UserInterface.ObjectControls[i].ObjType = objectControlXmlElement.GetAttribute("objType");
                    UserInterface.ObjectControls[i].ControlSrc = objectControlXmlElement.GetAttribute("controlSrc");
                    // Only the exact, case-sensitive value "Tab" gives Tab. Any other value,
                    // including "tab" or a missing attribute, falls back to Page.
                    UserInterface.ObjectControls[i].DisplayMode = objectControlXmlElement.GetAttribute("displayMode") == "Tab" ? ConfigUiObjectControlDisplayMode.Tab : ConfigUiObjectControlDisplayMode.Page;
                    UserInterface.ObjectControls[i].TabCaption = objectControlXmlElement.GetAttribute("tabCaption");
                }
            }
		}
	}
}
