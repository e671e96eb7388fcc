/*
 * Loads the instance tree definitions from the analysis.instanceTree configuration section into an
 * in-memory lookup. Load reads each treeSpec entry in the section, opens the spec file it points
 * to, and passes that file's InstanceTreeSpec element to ReadSpecification. ReadSpecification
 * builds one InstanceTreeSpecification per package and view pair. It fills that object with root
 * node queries, child node queries, their field mappings and caption formats, and delete
 * relations. InstanceTreeGenerator later uses a specification from TreeSpecs to run those queries.
 */
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Database.Query;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.InstanceTree
{
    [ConfigComponent(Section = "analysis.instanceTree", IsValidWithDefault = false)]
    public class InstanceTreeConfig : XmlConfigBase<InstanceTreeConfig>
    {
        /// <summary>
        /// Keyed by (package, view); only the first specification read for a given pair is kept.
        /// </summary>
        private Dictionary<Pair<string, string>, InstanceTreeSpecification> m_pTreeSpecs = new Dictionary<Pair<string, string>, InstanceTreeSpecification>();

        public Dictionary<Pair<string, string>, InstanceTreeSpecification> TreeSpecs
        {
            get { return m_pTreeSpecs; }
        }

        /// <summary>
        /// Turns one InstanceTreeSpec element into an InstanceTreeSpecification and registers it in
        /// TreeSpecs, reading its query sections in order: root queries, child queries, delete
        /// relations.
        /// </summary>
        private void ReadSpecification(XmlElement xeSpec)
        {
            string strSpecName = xeSpec.GetAttribute("Name") ?? "";
            string strPackageName = xeSpec.GetAttribute("Package") ?? "";
            string strViewName = xeSpec.GetAttribute("View") ?? "Default";

            // A spec without a Package attribute is ignored entirely, queries included.
            if (!string.IsNullOrEmpty(strPackageName))
            {
                Pair<string, string> pKey = new Pair<string, string>(strPackageName, strViewName);
                // A later spec with the same package and view is skipped silently, so the earlier
                // one wins.
                if (!TreeSpecs.ContainsKey(pKey))
                {
                    InstanceTreeSpecification pTreeSpec = new InstanceTreeSpecification(strSpecName, strPackageName);
                    // The spec is registered before its queries are read; the loops below fill
                    // this same object.
                    TreeSpecs.Add(pKey, pTreeSpec);

                    // read RootNode queries
                    XmlNodeList pRootNodeQueries = xeSpec.SelectNodes("RootNodeQueries/RootNodeQuery");
                    if (pRootNodeQueries != null)
                    {
                        foreach (XmlElement xeRootNodeQuery in pRootNodeQueries)
                        {
                            XmlElement xeQuerySpec = (XmlElement) xeRootNodeQuery.SelectSingleNode("Query");
                            string strQueryName = xeQuerySpec.GetAttribute("Name");
                            // The query name becomes the key in the spec's root query dictionary,
                            // and the nested Query element is parsed by the
                            // InstanceTreeRootNodeQuery constructor.
                            InstanceTreeRootNodeQuery pQueryObject = pTreeSpec.AddRootNodeQuerySpec(strQueryName, xeQuerySpec);
                            // These attributes name result columns; a missing attribute gives an
                            // empty string, and Execute then finds no such column and sets the
                            // node value to "".
                            pQueryObject.IdField = xeRootNodeQuery.GetAttribute("IdField");
                            pQueryObject.CaptionField = xeRootNodeQuery.GetAttribute("CaptionField");
                            pQueryObject.TypeField = xeRootNodeQuery.GetAttribute("TypeField");

                            XmlElement xeCaptionFormat = (XmlElement) xeRootNodeQuery.SelectSingleNode("CaptionFormat");
                            if (xeCaptionFormat != null)
                            {
                                // Each Text element's Field fills the next positional placeholder
                                // in order. For example, Template "{0} ({1})" with fields Name and
                                // Code gives "Pump (P-1)" when Name is "Pump" and Code is "P-1".
                                pQueryObject.CaptionFormat = xeCaptionFormat.GetAttribute("Template");
                                XmlNodeList pTexts = xeCaptionFormat.SelectNodes("Text");
                                if (pTexts != null)
                                    foreach (XmlElement xeText in pTexts)
                                        pQueryObject.FormatFields.Add(xeText.GetAttribute("Field"));
                            }
                        }
                    }

                    // read ChildNode queries
                    XmlNodeList pChildNodeQueries = xeSpec.SelectNodes("ChildNodeQueries/ChildNodeQuery");
                    if (pChildNodeQueries != null)
                    {
                        foreach (XmlElement xeChildNodeQuery in pChildNodeQueries)
                        {
                            XmlElement xeQuerySpec = (XmlElement)xeChildNodeQuery.SelectSingleNode("Query");
                            string strQueryName = xeQuerySpec.GetAttribute("Name");
                            InstanceTreeChildNodeQuery pQueryObject = pTreeSpec.AddChildNodeQuerySpec(strQueryName, xeQuerySpec);
                            pQueryObject.IdField = xeChildNodeQuery.GetAttribute("IdField");
                            pQueryObject.CaptionField = xeChildNodeQuery.GetAttribute("CaptionField");
                            pQueryObject.TypeField = xeChildNodeQuery.GetAttribute("TypeField");
                            // Unlike the other field attributes, a missing RelId falls back to the
                            // column name "RelId" rather than an empty string.
                            pQueryObject.RelIdField = xeChildNodeQuery.HasAttribute("RelId") ? xeChildNodeQuery.GetAttribute("RelId") : "RelId";

                            XmlNodeList pParentTypes = xeChildNodeQuery.SelectNodes("Parenttypes/Type");
                            if (pParentTypes != null)
                            {
                                foreach (var xeTypeElm in pParentTypes)
                                {
                                    // Names are trimmed and duplicates dropped; the value "*"
                                    // makes the query apply under any parent type.
                                    string strParentTypeName = ((XmlElement)xeTypeElm).GetAttribute("Name").Trim();
                                    if (!pQueryObject.Parenttypes.Contains(strParentTypeName))
                                    {
                                        pQueryObject.Parenttypes.Add(strParentTypeName);
                                    }
                                }
                            }

                            XmlElement xeCaptionFormat = (XmlElement)xeChildNodeQuery.SelectSingleNode("CaptionFormat");
                            if (xeCaptionFormat != null)
                            {
                                pQueryObject.CaptionFormat = xeCaptionFormat.GetAttribute("Template");
                                XmlNodeList pTexts = xeCaptionFormat.SelectNodes("Text");
                                if (pTexts != null)
                                    foreach (XmlElement xeText in pTexts)
                                        pQueryObject.FormatFields.Add(xeText.GetAttribute("Field"));
                            }
                        }
                    }

                    XmlNodeList pTreeDeleteRelations = xeSpec.SelectNodes("TreeDeleteRelations/TreeDeleteRelation");
                    if (pTreeDeleteRelations != null)
                    {
                        foreach (XmlElement xeRootDeleteRelation in pTreeDeleteRelations)
                        {
                            string strRelName = xeRootDeleteRelation.GetAttribute("Name");
                            // Only the exact value "Reverse" gives a reverse direction; any other
                            // value, or no attribute, means Forward.
                            RelDirection eRelDir = (xeRootDeleteRelation.GetAttribute("RelDirection") == "Reverse") ? RelDirection.Reverse : RelDirection.Forward;
                            pTreeSpec.TreeDeleteRelations.Add(Pair.Make(strRelName, eRelDir));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws through ThrowXmlSectionNotFound when the section is absent instead of producing
        /// an empty configuration.
        /// </summary>
        protected override void Load()
        {
            // get the default Settings
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out IceNetConfig.ComponentConfigXml xeConfig))
            {
                XmlNodeList xnlTreeSpecs = xeConfig.ConfigXml.SelectNodes("treeSpecs/treeSpec");
                if (xnlTreeSpecs != null)
                {
                    foreach (XmlElement xeSpec in xnlTreeSpecs)
                    {
                        // specFilePath is required and is resolved relative to the application's
                        // directory.
                        string strFileName = PathUtils.GetAbsolutePathRelativeToApplication(XmlUtils.GetRequiredAttribute(xeSpec, "specFilePath"));

                        var xmlDoc = new XmlDocument();
                        xmlDoc.Load(strFileName);

                        // The specification is looked up as a child of the file's root element,
                        // not as the root itself.
                        XmlElement xeTreeSpec = (XmlElement)xmlDoc.DocumentElement.SelectSingleNode("InstanceTreeSpec");

                        // read the package query container
                        ReadSpecification(xeTreeSpec);
                    }
                }
            }
            else
                ThrowXmlSectionNotFound();
        }
    }
}
