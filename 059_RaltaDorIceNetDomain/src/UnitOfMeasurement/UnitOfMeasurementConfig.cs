/*
 * Reads the unitOfMeasurement section into a repository config that says where unit definitions
 * come from. Load finds the section's XML by SectionName and reads its source element. Its type
 * attribute picks the source: Objects needs folderKeyUnits and folderKeyAttributes, and XmlFile
 * resolves filePath against the application path.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;



namespace RaltaDor.IceNet.Domain.UnitOfMeasurement {
    [ConfigComponent(
		Section = "unitOfMeasurement",
		IsValidWithDefault = true
	)]
	public class UnitOfMeasurementConfig : RepositoryConfigBase<UnitOfMeasurementConfig> {
		public UomSourceType SourceType = UomSourceType.None;
		public string FolderKeyUnits;
		public string FolderKeyAttributes;
		public string XmlFilePath;

		public UnitOfMeasurementConfig() {
		}

        protected override void Load(IRepository pRepository) {
	        IceNetConfig.ComponentConfigXml pComponentConfig;

            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out pComponentConfig)) {
                XmlElement pSectionNode = pComponentConfig.ConfigXml;
                var pSourceNode = (XmlElement)pSectionNode.SelectSingleNode("source");
                if (pSourceNode != null) {
                    // Enum.Parse is case-sensitive here and throws on a name that is not a
                    // UomSourceType member. Without a section or a source element, SourceType
                    // stays None.
                    SourceType = (UomSourceType)Enum.Parse(typeof(UomSourceType), XmlUtils.GetRequiredAttribute(pSourceNode, "type"));
                    if (SourceType == UomSourceType.Objects) {
                        FolderKeyUnits = XmlUtils.GetRequiredAttribute(pSourceNode, "folderKeyUnits");
                        FolderKeyAttributes = XmlUtils.GetRequiredAttribute(pSourceNode, "folderKeyAttributes");
                    }
                    else if (SourceType == UomSourceType.XmlFile) {
                        XmlFilePath = PathUtils.GetAbsolutePathRelativeToApplication(XmlUtils.GetRequiredAttribute(pSourceNode, "filePath"));
                    }
                }
            }
        }

		public enum UomSourceType {
			None,
			Objects,
			XmlFile
		}


	}


}
