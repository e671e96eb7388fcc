/*
 * Reads and writes search configurations stored as small XML files in a repository folder. The
 * constructor indexes every object in the folder by name, and GetConfiguration picks the one named
 * after an object type. ReadConfiguration parses a file's content into a SearchConfiguration, and
 * SaveConfiguration writes one back in the same format. That format is a root <s> with <ff>
 * find-field and <rf> result-field children, each holding dtn and n attributes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.SearchConfiguration
{
    public class SearchConfigManager
    {
        /// <summary>
        /// Folder contents keyed by object name, filled once in the constructor; later changes to
        /// the folder are not seen by this instance.
        /// </summary>
        private Dictionary<String, IObject> fConfiguration;
        private IRepository fRepository;

        public SearchConfigManager(IRepository pRepository, String configFolderKey)
        {
            fRepository = pRepository;

            IFolder aConfigurationFolder = fRepository.GetFolderByKey(configFolderKey);

            fConfiguration = new Dictionary<string, IObject>();
            foreach (IObject aObject in aConfigurationFolder.GetObjects())
            {
                // The indexer overwrites, so when two objects share a name, the one enumerated
                // last wins.
                fConfiguration[aObject.Name] = aObject;
            }
        }

        /// <summary>
        /// Reads any object by id without using the folder index.
        /// </summary>
        public SearchConfiguration GetConfigurationById(String id)
        {
            IObject aObject = fRepository.GetObject(id);
            return ReadConfiguration(aObject);
        }

        public SearchConfiguration GetConfiguration(IObjType pObjType)
        {
            IObject aObject = getValue(pObjType);
            if (aObject == null)
            {
                return null;
            }

            return ReadConfiguration(aObject);
        }

        /// <summary>
        /// Returns null rather than throwing when no object carries the type's name; the default
        /// string comparer makes the match case-sensitive.
        /// </summary>
        private IObject getValue(IObjType pObjType)
        {
            if (fConfiguration.ContainsKey(pObjType.Name))
            {
                return fConfiguration[pObjType.Name];
            }

            return null;
        }

        public SearchConfiguration ReadConfiguration(IObject pConfigObject)
        {
            byte[] aXmlData;
            // The object is read as a file, and its whole content is loaded into memory before
            // parsing.
            pConfigObject.Cast<IFile>().ReadContent(out aXmlData);

            // The configuration takes the object's name, which for folder lookups is the object
            // type name.
            SearchConfiguration aSearchConfig = new SearchConfiguration(pConfigObject.Name);

            using (MemoryStream aStream = new MemoryStream(aXmlData))
            {
                XmlDocument aDocument = new XmlDocument();
                aDocument.Load(aStream);

                // Elements are taken in document order, so list order follows the file; elements
                // not directly under the <s> root are ignored.
                foreach (XmlElement aElement in aDocument.SelectNodes("s/ff"))
                {
                    AttrDefSpec aAttrDefSpec = new AttrDefSpec(aElement.GetAttribute("dtn"), aElement.GetAttribute("n"));
                    aSearchConfig.FindFields.Add(aAttrDefSpec);
                }

                foreach (XmlElement aElement in aDocument.SelectNodes("s/rf"))
                {
                    AttrDefSpec aAttrDefSpec = new AttrDefSpec(aElement.GetAttribute("dtn"), aElement.GetAttribute("n"));
                    aSearchConfig.ResultFields.Add(aAttrDefSpec);
                }
            }

            return aSearchConfig;
        }

        public void SaveConfiguration(IObject pConfigObject, SearchConfiguration pConfig)
        {
            XmlDocument aConfigXml = new XmlDocument();

            XmlElement aRootElement = aConfigXml.CreateElement("s");
            aConfigXml.AppendChild(aRootElement);

            foreach (AttrDefSpec aAttrDef in pConfig.FindFields)
            {
                XmlElement aFindFieldElement = aConfigXml.CreateElement("ff");
                aFindFieldElement.SetAttribute("dtn", aAttrDef.DeclTypeName);
                aFindFieldElement.SetAttribute("n", aAttrDef.AttrDefName);
                aRootElement.AppendChild(aFindFieldElement);
            }

            foreach (AttrDefSpec aAttrDef in pConfig.ResultFields)
            {
                XmlElement aFindFieldElement = aConfigXml.CreateElement("rf");
                aFindFieldElement.SetAttribute("dtn", aAttrDef.DeclTypeName);
                aFindFieldElement.SetAttribute("n", aAttrDef.AttrDefName);
                aRootElement.AppendChild(aFindFieldElement);
            }

            MemoryStream aStream = new MemoryStream();
            aConfigXml.Save(aStream);
            byte[] newContent = aStream.ToArray();

            // Replaces the object's file content with the serialized XML, in the layout
            // ReadConfiguration parses back.
            pConfigObject.Cast<IFile>().WriteContent(false, "", "System.Database", "searchconfiguration.xml", newContent);
        }

    }
}
