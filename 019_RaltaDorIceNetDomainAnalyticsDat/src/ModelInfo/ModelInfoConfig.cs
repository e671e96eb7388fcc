/*
 * Loads model info XML files named in the "analysis.modelInfo" configuration section into a static
 * dictionary of object types. Each type holds captions, an icon, supertypes, sections, attributes,
 * attribute values and title attributes. Load reads the section, and LoadConfig parses each file
 * once per package and language pair. The public lookup methods then read that shared dictionary
 * by type name only, and their packageName argument takes no part in the lookups. ModelInfoItem
 * provides per-language captions with first-write-wins storage and a fallback to "en".
 */
namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.ModelInfo
{
    #region Using ...

    using System;
    using System.Xml;
    using System.Collections.Generic;
    using System.Collections;
    using System.IO;

    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Web.UI;

    #endregion

    #region ModelInfoObjectTypeDictionary ...

    public class ModelInfoObjectTypeDictionary : Dictionary<string, ModelInfoObjectType>
    {
        #region Methods ...

        /// <summary>
        /// Returns the existing type or adds a new one. In either case it records the caption for
        /// the language, but only if that language has no caption yet.
        /// </summary>
        public ModelInfoObjectType TryAddEntity(string entityName, string language, string caption)
        {
            ModelInfoObjectType pEntity = null;

            if (ContainsKey(entityName))
            {
                pEntity = this[entityName];
            }
            else
            {
                pEntity = new ModelInfoObjectType();
                pEntity.Name = entityName;
                this.Add(entityName, pEntity);
            }

            pEntity.TryAddCaption(language, caption);

            return pEntity;
        }

        #endregion
    }

    #endregion
    #region ModelInfoConfig ...

    [ConfigComponent(Section = "analysis.modelInfo", IsValidWithDefault = true)]
    public class ModelInfoConfig: XmlConfigBase<ModelInfoConfig>
    {
        #region Fields ...

        /// <summary>
        /// Static and keyed by type name alone, so types with the same name from different packages
        /// or files merge into one entry.
        /// </summary>
        static private ModelInfoObjectTypeDictionary m_dctModelInfoEntities = new ModelInfoObjectTypeDictionary();
        static private string m_defaultIcon;
        static private string m_imagesPath;
        /// <summary>
        /// Guard list against reparsing. It holds "package|language" keys as well as the bare
        /// language values met inside files.
        /// </summary>
        static private List<string> m_lstLoadedLanguages;

        #endregion
        #region Constructor ...

        /// <summary>
        /// The constructor assigns a fresh list to the static field, so creating an instance
        /// forgets earlier loads while the entity dictionary keeps their data.
        /// </summary>
        public ModelInfoConfig()
        {
            m_lstLoadedLanguages = new List<string>();
        }

        #endregion
        #region Properties ...

        /// <summary>
        /// InstanceTreeManager's constructor sets these two values, and each new manager overwrites
        /// them.
        /// </summary>
        static public string DefaultIcon
        {
            get { return ModelInfoConfig.m_defaultIcon; }
            set { ModelInfoConfig.m_defaultIcon = value; }
        }
        static public string ImagesPath
        {
            get { return ModelInfoConfig.m_imagesPath; }
            set { ModelInfoConfig.m_imagesPath = value; }
        }

        #endregion
        #region Methods ...

        #region Protected ...

        protected void LoadConfig(string packageName, string language, XmlDocument pXml)
        {

            // A file is skipped when its "package|language" key was already loaded.
            if (m_lstLoadedLanguages.Contains(packageName + "|" + language) == false)
            {
                    m_lstLoadedLanguages.Add(packageName + "|" + language);
                    string defaultLanguage = language; 
            
                    // Captions in each languages/language element are filed under that element's
                    // value attribute, not under the language argument. Elements with an empty
                    // value are skipped.
                    foreach (XmlElement pLanguageElem in pXml.DocumentElement.SelectNodes("languages/language[@value != '']"))
                    {
                        defaultLanguage = pLanguageElem.GetAttribute("value");
                        m_lstLoadedLanguages.Add(defaultLanguage);

                        foreach (XmlElement pElem in pLanguageElem.SelectNodes("Type"))
                        {

                            ModelInfoObjectType pENtity = m_dctModelInfoEntities.TryAddEntity(pElem.GetAttribute("name"), defaultLanguage, pElem.GetAttribute("caption"));
                            pENtity.IconPath = pElem.GetAttribute("iconName");

                            // Default-Section(0) immer anlegen
                            pENtity.TryAddSection("default", defaultLanguage, pENtity.GetCaption(defaultLanguage)).Order = 0;

                            // SuperTypes
                            foreach (XmlElement pSuperTypElem in pElem.SelectNodes("Supertype"))
                            {
                                string entityName = pSuperTypElem.InnerText.Trim();
                                if (!string.IsNullOrEmpty(entityName) && !pENtity.SuperTypes.Contains(entityName))
                                {

                                    pENtity.SuperTypes.Add(entityName);
                                }
                            }

                            // Sections
                            foreach (XmlAttribute pSection in pElem.SelectNodes("Attribute[not(@section=preceding-sibling::Attribute/@section)]/@section"))
                            {
                                XmlElement pSectionElem = (XmlElement)pLanguageElem.SelectSingleNode("Sections/Section[@Name = '" + pSection.Value + "']");
                                if (pSectionElem != null)
                                {
                                    int iNumber;
                                    // A missing or non-numeric Order counts as 0.
                                    if (!int.TryParse(pSectionElem.GetAttribute("Order"), out iNumber))
                                    {
                                        iNumber = 0;
                                    }
                                    pENtity.TryAddSection(pSectionElem.GetAttribute("Name"), defaultLanguage, pSectionElem.GetAttribute("Caption")).Order = iNumber;
                                }
                            }

                            // Attributes
                            foreach (XmlElement pAttrElem in pElem.SelectNodes("Attribute"))
                            {

                                string attrName = pAttrElem.GetAttribute("name");

                                ModelInfoAttribute pAttr = pENtity.TryAddAttribute(attrName, defaultLanguage, pAttrElem.GetAttribute("caption"));
                                // Int32.TryParse writes 0 on failure, so an unparseable order
                                // resets Order to 0. A missing attribute leaves the previous
                                // value.
                                if (pAttrElem.HasAttribute("order"))
                                {
                                    Int32.TryParse(pAttrElem.GetAttribute("order"), out pAttr.Order);
                                }
                                // Only the exact string "true" sets these flags. Any other value,
                                // or no attribute at all, clears them.
                                pAttr.IsReadOnly = (pAttrElem.GetAttribute("isReadOnly") == "true");
                                pAttr.IsHidden = (pAttrElem.GetAttribute("isHidden") == "true");

                                if (pAttrElem.HasAttribute("section"))
                                {
                                    pAttr.Section = pAttrElem.GetAttribute("section");
                                }
                                else
                                {
                                    pAttr.Section = "default";
                                }


                                // AttribbuteValues
                                foreach (XmlElement pAttrElem2 in pAttrElem.SelectNodes("AttributeValue"))
                                {
                                    ModelInfoAttrValue pAttrValue = pAttr.TryAddPossibleValue(pAttrElem2.GetAttribute("name"), defaultLanguage, pAttrElem2.GetAttribute("caption"));

                                    if (pAttrElem2.HasAttribute("order"))
                                    {
                                        Int32.TryParse(pAttrElem2.GetAttribute("order"), out pAttrValue.Order);
                                    }

                                }
                            }

                            // TitleAttributes
                            foreach (XmlElement pTitleAttr in pElem.SelectNodes("Titleattributes/id"))
                            {
                                string tAttr = (pTitleAttr).GetAttribute("value");
                                XmlElement attrElem = (XmlElement)pElem.SelectSingleNode("Attribute[@id = '" + tAttr + "']");

                                if(attrElem != null && !pENtity.Titleattributes.Contains(attrElem.GetAttribute("name")))
                                {
                                    pENtity.Titleattributes.Add(attrElem.GetAttribute("name"));
                                }
                            }
                        }
                    }
                
            }
        }

        #endregion
        #region Public ...

        /// <summary>
        /// Returns DefaultIcon for an empty or unknown type. Otherwise it combines ImagesPath with
        /// the type's icon. For example, "img" and "a.png" give "img" joined to "a.png" with the
        /// platform separator. An empty iconName yields ImagesPath itself, and a rooted iconName
        /// yields iconName alone.
        /// </summary>
        public string GetObjTypeIconName(string packageName, string typeName, string language)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return DefaultIcon;
            }

            if (m_dctModelInfoEntities.ContainsKey(typeName))
            {
                return Path.Combine(ImagesPath, m_dctModelInfoEntities[typeName].IconPath);
            }
            return DefaultIcon;
        }
        /// <summary>
        /// Returns "" for an unknown type. A null typeName throws, because Dictionary rejects null
        /// keys.
        /// </summary>
        public string GetObjTypeDisplayName(string packageName, string typeName, string language)
        {
            if (m_dctModelInfoEntities.ContainsKey(typeName))
            {
                return m_dctModelInfoEntities[typeName].GetCaption(language);
            }
            return "";
        }
        /// <summary>
        /// Returns "" unless both the type and its attribute exist. GetCaption can still throw if
        /// neither the language nor "en" has a caption.
        /// </summary>
        public string GetAttributeDisplayName(string packageName, string typeName, string attrName, string language)
        {
            string strRes = "";

            ModelInfoObjectType pENtity;
            ModelInfoAttribute pAttr;
            if (m_dctModelInfoEntities.TryGetValue(typeName, out pENtity) == true && pENtity.TryGetAttribute(attrName, language, out pAttr) == true)
            {
                strRes = pAttr.GetCaption(language);
            }

            return strRes;
        }

        /// <summary>
        /// Returns null when either the type or the attribute is unknown.
        /// </summary>
        public ModelInfoAttribute GetAttributeInfo(string packageName, string typeName, string attrName, string language)
        {
            ModelInfoAttribute pAttrDef = null;
            ModelInfoObjectType pENtity;
            if (m_dctModelInfoEntities.TryGetValue(typeName, out pENtity) == true)
            {
                pENtity.TryGetAttribute(attrName, language, out pAttrDef);
            }
            return pAttrDef;
        }

        /// <summary>
        /// Returns the object type.
        /// </summary>
        public ModelInfoObjectType GetObjTypeInfo(string packageName, string typeName, string language)
        {
            ModelInfoObjectType pENtity=null;
            m_dctModelInfoEntities.TryGetValue(typeName, out pENtity);

            return pENtity;
        }
        /// <summary>
        /// Keeps, in the order GetAttrDefs returns them, only the definitions whose name has an
        /// attribute entry in the model info for pObjType.Name. The result is empty when the type
        /// has no entry.
        /// </summary>
        public AttrDefSpec[] GetAttrDefSpecs(string packageName, IObjType pObjType, string language)
        {
            string attrEntityName = pObjType.Name;
            IAttrDef[] baseTypeAttrDefs = pObjType.GetAttrDefs(true);

            List<AttrDefSpec> pRes=new List<AttrDefSpec>();

            ModelInfoObjectType pENtity=null;
            if(m_dctModelInfoEntities.TryGetValue(attrEntityName, out pENtity) == true)
            {
                foreach(IAttrDef pAttrDef in baseTypeAttrDefs)
                {
                    ModelInfoAttribute pAttr; 
                
                    if(pENtity.TryGetAttribute(pAttrDef.Name, language, out pAttr) == true)
                    {
                        pRes.Add(new AttrDefSpec(pAttrDef));
                    }
                
                }
            }

            return pRes.ToArray();
        }

        #endregion
        #region Overrides ...

        /// <summary>
        /// Every modelInfos/modelInfo element must carry filePath, packageName and language. The
        /// file path is resolved relative to the application and parsed before LoadConfig runs. A
        /// missing section goes to ThrowXmlSectionNotFound.
        /// </summary>
        protected override void Load()
        {
            IceNetConfig.ComponentConfigXml pSpecsElem;
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out pSpecsElem))
            {
                foreach (XmlElement pModelConfigElem in pSpecsElem.ConfigXml.SelectNodes("modelInfos/modelInfo"))
                {


                    string filePath = PathUtils.GetAbsolutePathRelativeToApplication(XmlUtils.GetRequiredAttribute(pModelConfigElem, "filePath"));
                    
                    XmlDocument pXml = new XmlDocument();
                    pXml.Load(filePath);
                    LoadConfig(XmlUtils.GetRequiredAttribute(pModelConfigElem, "packageName"), XmlUtils.GetRequiredAttribute(pModelConfigElem, "language"), pXml);
                  
                    

                }

            }
            else
            {
                ThrowXmlSectionNotFound();
            }
        }

        #endregion

        #endregion

    }

    #endregion
    #region ModelInfoObjectType ...

    /// <summary>
    /// One object type's model info. Its sections and attributes are keyed by name and created
    /// lazily.
    /// </summary>
    public class ModelInfoObjectType : ModelInfoItem
    {
        #region Fields ...

        public string IconPath;

        private List<string> m_lstSuperTypes = new List<string>();
        private List<string> m_lstTitleattributes = new List<string>();
        private ModelInfoSectionDictionary m_dctSections;
        private ModelInfoAttributeDictionary m_dctAttributes; 

        #endregion
        #region Properties ...

        public List<string> Titleattributes { get { return m_lstTitleattributes; } }
        public List<string> SuperTypes { get { return m_lstSuperTypes; } }

        #endregion
        #region Methods ...

        /// <summary>
        /// Returns the existing attribute or adds a new one. Either way it records the caption only
        /// if the language is still missing.
        /// </summary>
        public ModelInfoAttribute TryAddAttribute(string attrName, string language, string caption)
        {
            ModelInfoAttribute pAttrInfo = null;

            if (m_dctAttributes == null)
            {
                m_dctAttributes = new ModelInfoAttributeDictionary();
            }

            if (m_dctAttributes.ContainsKey(attrName))
            {
                pAttrInfo = m_dctAttributes[attrName];
            }
            else
            {
                pAttrInfo = new ModelInfoAttribute();
                pAttrInfo.Name = attrName;
                m_dctAttributes.Add(attrName, pAttrInfo);
            }

            pAttrInfo.TryAddCaption(language, caption);

            return pAttrInfo;
        }

        /// <summary>
        /// The language argument does not affect the lookup, which is by attribute name only.
        /// </summary>
        public bool TryGetAttribute(string attrName, string language, out ModelInfoAttribute pAttr)
        {
            pAttr = null;
            ModelInfoAttribute pAttrInfo = null;

            if (m_dctAttributes == null)
            {
                m_dctAttributes = new ModelInfoAttributeDictionary();
            }

            if (m_dctAttributes.TryGetValue(attrName, out pAttrInfo))
            {
                pAttr = pAttrInfo;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same add-or-get rule as TryAddAttribute. The caller sets Order on the returned section,
        /// so a repeated section takes the latest order.
        /// </summary>
        public ModelInfoSection TryAddSection(string sectionName, string language, string caption)
        {
            ModelInfoSection pSection = null;

            if (m_dctSections == null)
            {
                m_dctSections = new ModelInfoSectionDictionary();
            }

            if (m_dctSections.ContainsKey(sectionName))
            {
                pSection = m_dctSections[sectionName];
            }
            else
            {
                pSection = new ModelInfoSection();
                pSection.Name = sectionName;
                m_dctSections.Add(sectionName, pSection);
            }

            pSection.TryAddCaption(language, caption);

            return pSection;
        }

        /// <summary>
        /// Returns all sections in model info. Sorted by order 
        /// </summary>
        /// <returns></returns>
        public EntitySectionInfo[] GetSections(string language)
        {
            EntitySectionInfo[] pRes = new EntitySectionInfo[m_dctSections.Count];

            // Alle Sections kopieren
            int counter = -1; 
            foreach (string key in m_dctSections.Keys)
            {
                counter++;

                ModelInfoSection pSection = m_dctSections[key]; 
                pRes[counter].Name = pSection.Name;
                pRes[counter].Caption=pSection.GetCaption(language);
                pRes[counter].Order=pSection.Order;
            }

            Array.Sort(pRes, new EntitySectionInfoComparer());

            return pRes;
        }


        #region Classes ...

        internal class EntitySectionInfoComparer : IComparer<EntitySectionInfo>
        {
            public int Compare(EntitySectionInfo x, EntitySectionInfo y)
            {
                return x.Order.CompareTo(y.Order);
            }
        }
        #endregion
        #endregion
    }

    #endregion
    #region ModelInfoItem ...

    /// <summary>
    /// Base for named model items. It stores one caption per language, and the first caption stored
    /// for a language wins.
    /// </summary>
    public abstract class ModelInfoItem
    {

        #region Fields ...

        public string Name;
        protected Dictionary<string, string> m_dctCaptions = new Dictionary<string, string>();

        #endregion
        #region Methods ...

        public void TryAddCaption(string language, string caption)
        {
            if (m_dctCaptions.ContainsKey(language) == false)
            {
                m_dctCaptions.Add(language, caption);
            }
        }
        /// <summary>
        /// Falls back to "en" when the language is missing. For example, "de" with only an "en"
        /// caption returns the English text. If "en" is missing too, it throws
        /// ApplicationException.
        /// </summary>
        public string GetCaption(string language)
        {
            if (m_dctCaptions.ContainsKey(language))
            {
                return m_dctCaptions[language];
            }

            if (language != "en")
            {
                return GetCaption("en");
            }

            throw new ApplicationException("ModelInfo was not found for language \"" + language + "\".");
        }

        #endregion

    }

    #endregion
    #region ModelInfoSectionDictionary ...

    public class ModelInfoSectionDictionary : Dictionary<string, ModelInfoSection>
    {

    }
    #endregion
    #region ModelInfoSection ...

    /// <summary>
    /// A named group of attributes, shown in ascending Order by GetSections.
    /// </summary>
    public class ModelInfoSection : ModelInfoItem
    {

        #region Fields ...

        public int Order;

        #endregion
        #region Methods ...

        #endregion

    }

    #endregion

}
