/*
 * Reads the folders section of the IceNet configuration into fields that BusinessFolder reaches
 * through FoldersConfig.Settings.
 */
using System.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Folders
{
    [ConfigComponent(Section = "folders")]
    public class FoldersConfig : XmlConfigBase<FoldersConfig>
    {
        /// <summary>
        /// The default folder type
        /// </summary>
        public string DefaultFolderType;

        public bool DefaultFolderAllTypesSubfolder = true;

        protected override void Load()
        {
            IceNetConfig.ComponentConfigXml componentConfig;
            // A missing section ends in ThrowXmlSectionNotFound.
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out componentConfig))
            {
                // The section is expected to contain a defaultFolderType element, whose value
                // attribute names the default folder type.
                XmlElement defaultFolderTypeElement = (XmlElement)componentConfig.ConfigXml.SelectSingleNode("defaultFolderType");
                DefaultFolderType = defaultFolderTypeElement.GetAttribute("value");

                string allTypesSubfolder = defaultFolderTypeElement.GetAttribute("allTypesSubfolder");
                // An absent or empty allTypesSubfolder attribute keeps the default of true. Any
                // other text must be accepted by bool.Parse, such as True or false, or a
                // FormatException is thrown.
                if (!string.IsNullOrEmpty(allTypesSubfolder))
                {
                    DefaultFolderAllTypesSubfolder = bool.Parse(allTypesSubfolder);
                }
            }
            else
            {
                ThrowXmlSectionNotFound();
            }
        }
    }
}
