/*
 * Reads, queries, edits and writes back the attribute-grouping configuration. It is an XML file in
 * the repository that lists, per object type name, groups that are each named by an object type
 * and carry a display name and an optional order priority. The constructor finds the file by key
 * and calls Load, which parses it into a static dictionary only when none exists yet or the file's
 * ChangedOn is newer than the last parse. GetGroupsForObjType merges configured groups with
 * defaults taken from attribute definitions, and CleanUp prunes entries the repository no longer
 * knows before calling Save. The dictionary is static, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.AttributeGrouping {
    
    /// <summary>
    /// Holds the repository and the configuration keys per instance, while the parsed configuration
    /// lives in static fields.
    /// </summary>
    public class AttributeGroupingConfigManager {

        private IRepository m_pRepository;

        /// <summary>
        /// Key the configuration file carries; Save adds it to a newly created file so that later
        /// constructors find that file by it.
        /// </summary>
        private string m_agConfigObjectKey;
        /// <summary>
        /// Key of the folder in which Save creates the file when none exists.
        /// </summary>
        private string m_agConfigFolderKey;
        /// <summary>
        /// Configuration file found by key, or null until Save creates one.
        /// </summary>
        private IFile m_pConfigFile;

        /// <summary>
        /// ChangedOn of the file last parsed; MinValueUtc means no file has been parsed in this
        /// process.
        /// </summary>
        private static DateTime s_configDbTimestamp = DateTimeUtils.MinValueUtc;
        /// <summary>
        /// Maps object type name to its configuration; null before the first Load, then replaced on
        /// each reload.
        /// </summary>
        private static Dictionary<string, ObjTypeConfig> s_pConfig;

        public AttributeGroupingConfigManager(IRepository pRepository, string configObjectKey, string configFolderKey) {
            m_pRepository = pRepository;

            m_agConfigObjectKey = configObjectKey;
            m_agConfigFolderKey = configFolderKey;

            m_pRepository.TryGetByKey(configObjectKey, out m_pConfigFile);

            // Load must follow the lookup, since it decides from m_pConfigFile whether the cached
            // data is stale.
            Load();
        }

        /// <summary>
        /// Returns the static dictionary itself, so edits through it reach every instance and are
        /// what Save writes.
        /// </summary>
        public Dictionary<string, ObjTypeConfig> Configuration {
            get {
                return s_pConfig;
            }
        }
        /// <summary>
        /// Builds a new array of the entries, so CleanUp can remove keys from the dictionary after
        /// looping over it; the ObjTypeConfig objects in it are the cached ones.
        /// </summary>
        public ObjTypeConfig[] ObjectTypes {
            get {
                var lData = new List<ObjTypeConfig>();
                foreach (var objType in s_pConfig.Keys) {
                    lData.Add(s_pConfig[objType]);
                }
                return lData.ToArray();
            }
        }

        /// <summary>
        /// Returns one GroupConfig per group name. In recursive mode it walks pObjType and its
        /// supertypes, taking configured groups only where an attribute definition is declared by
        /// that group's type; otherwise every configured group of exactly this type name is added
        /// as stored. Each declaring type still missing then gets a default group with an empty
        /// display name and a null priority. Example: configured groups {A} and attribute
        /// definitions declared by A and B give A as configured plus a default B.
        /// </summary>
        public GroupConfig[] GetGroupsForObjType(IObjType pObjType, bool collectRecursive) {

            var pData = new Dictionary<string, GroupConfig>();

            if (collectRecursive) {
                CollectGroupsForObjTypeRec(pObjType, pData);
            } else {
                if (Configuration.ContainsKey(pObjType.Name)) {
                    foreach (var objType in Configuration[pObjType.Name].Groups) {
                        // A group name listed twice for this type makes Add throw
                        // ArgumentException.
                        pData.Add(objType.ObjTypeName, objType);
                    }
                }
            }

            // NOTE: foreach possible group (which consists of object type
            //       names) check all attribute definitions of the passed 
            //       object type and add them if they are not already part
            //       of the configuration
            foreach (var attrDef in pObjType.GetAttrDefs(true)) {
                // Groups are keyed by the name of the type that declares the attribute definition.
                var objTypeName = attrDef.ObjType.Name;
                if (!pData.ContainsKey(objTypeName)) {
                    pData.Add(objTypeName, new GroupConfig(objTypeName, "", null));
                }
            }

            var lData = new List<GroupConfig>();
            foreach (var cfg in pData.Keys) {
                lData.Add(pData[cfg]);
            }

            return lData.ToArray();
        }
        /// <summary>
        /// Fills pData from the configuration of pObjType, then recurses into its supertypes. Names
        /// already in pData are skipped, so the first type visited that configures a matching group
        /// wins. Because a type is visited before its supertypes, B's entry is kept when B derives
        /// from A and both configure group A.
        /// </summary>
        private void CollectGroupsForObjTypeRec(IObjType pObjType, Dictionary<string, GroupConfig> pData) {

            foreach (var attrDef in pObjType.GetAttrDefs(true)) {

                var objTypeName = attrDef.ObjType.Name;
                if (!pData.ContainsKey(objTypeName)) {

                    if (s_pConfig.ContainsKey(pObjType.Name)) {
                        // NOTE: we have to work-around the implementation details so
                        //       that we can favorize the configured group
                        foreach (var cfg in s_pConfig[pObjType.Name].Groups) {
                            if (cfg.ObjTypeName == objTypeName) {
                                // Unlike the non-recursive path, which adds the cached objects
                                // themselves, this stores a new GroupConfig.
                                pData[objTypeName] = new GroupConfig(cfg.ObjTypeName, cfg.DisplayName, cfg.OrderPriority);
                            }
                        }
                    }
                }
            }

            // Recursion stops at Core.Object without asking for its supertypes.
            if (pObjType.Name != "Core.Object") {
                foreach (var supertype in pObjType.GetSupertypes()) {
                    CollectGroupsForObjTypeRec(supertype, pData);
                }
            }
        }

        /// <summary>
        /// Rebuilds s_pConfig when it is null or stale, and leaves it untouched otherwise.
        /// </summary>
        private void Load() {
            bool invalidated = false;
            if (m_pConfigFile != null) {
                // A ChangedOn later than the last parse means the file was written since.
                invalidated = m_pConfigFile.ChangedOn > s_configDbTimestamp;
            } else {
                // There is no file now, but one was parsed earlier, so the cache is cleared to an
                // empty dictionary. The timestamp is kept, so each later Load without a file
                // clears it again.
                if (s_configDbTimestamp > DateTimeUtils.MinValueUtc) {
                    invalidated = true;
                }
            }

            if ((s_pConfig == null) | invalidated) {

                // A new dictionary replaces the old one, so a reference taken earlier through
                // Configuration keeps the old content.
                s_pConfig = new Dictionary<string, ObjTypeConfig>();

                if (m_pConfigFile != null) {

                    m_pConfigFile.ReadContent(out byte[] data);

                    var xmlDoc = new XmlDocument();
                    using (var ms = new MemoryStream(data)) {
                        xmlDoc.Load(ms);
                    }

                    // Expected layout: root c, then ot elements with attribute n as the type name,
                    // each holding g elements with n, dn and p.
                    foreach (XmlElement xmlObjType in xmlDoc.SelectNodes("c/ot")) {

                        var objTypeName = xmlObjType.GetAttribute("n");
                        // Two ot elements with the same n make Add throw; the timestamp then stays
                        // old, so the next Load parses again.
                        s_pConfig.Add(objTypeName, new ObjTypeConfig(objTypeName));

                        foreach (XmlElement xmlGroup in xmlObjType.SelectNodes("g")) {

                            // An empty or missing p gives a null priority and p="3" gives 3, while
                            // a non-numeric value makes Convert.ToInt32 throw FormatException.
                            string priority = xmlGroup.GetAttribute("p");
                            s_pConfig[objTypeName].Groups.Add(
                                    new GroupConfig(
                                            xmlGroup.GetAttribute("n"),
                                            xmlGroup.GetAttribute("dn"),
                                            String.IsNullOrEmpty(priority)
                                                    ? null as int?
                                                    : Convert.ToInt32(priority)
                                        )
                                );
                        }
                    }

                    // Set only after the whole file has parsed, so a failure leaves the data
                    // marked stale.
                    s_configDbTimestamp = m_pConfigFile.ChangedOn;

                }
            }
        }

        /// <summary>
        /// Serializes the static dictionary into the configuration file, creating the file first if
        /// needed. The static timestamp is not updated here, so a later Load compares it with the
        /// file's ChangedOn after this write.
        /// </summary>
        public void Save() {
            if (m_pConfigFile == null) {
                m_pConfigFile = 
                    m_pRepository.GetObjTypeByName("Core.File")
                                    .Create<IFile>(
                                            m_pRepository.GetFolderByKey(m_agConfigFolderKey), 
                                            "Attribute Grouping Configuration", 
                                            "");
                // Without the key, the next constructor would not find this file and would create
                // another one on Save.
                m_pConfigFile.AddKey(m_agConfigObjectKey);
            }

            var xmlDoc = new XmlDocument();

            var xmlRoot = xmlDoc.CreateElement("c");
            xmlDoc.AppendChild(xmlRoot);

            foreach (var objTypeCfg in ObjectTypes) {

                var xmlObjTypeCfg = xmlDoc.CreateElement("ot");
                xmlRoot.AppendChild(xmlObjTypeCfg);
                xmlObjTypeCfg.SetAttribute("n", objTypeCfg.ObjTypeName);

                foreach (var grp in objTypeCfg.Groups) {

                    var xmlGrp = xmlDoc.CreateElement("g");
                    xmlObjTypeCfg.AppendChild(xmlGrp);
                    xmlGrp.SetAttribute("n", grp.ObjTypeName);
                    xmlGrp.SetAttribute("dn", grp.DisplayName);
                    // A null priority is written as an empty string, which Load reads back as
                    // null.
                    xmlGrp.SetAttribute("p", grp.OrderPriority.HasValue ? grp.OrderPriority.ToString() : "");

                }
            }

            byte[] data;
            using (var ms = new MemoryStream()) {
                xmlDoc.Save(ms);
                data = ms.ToArray();
            }

            m_pConfigFile.WriteContent(false, "", "System.Database", "attributegroupingconfiguration.xml", data);

        }

        /// <summary>
        /// Removes object types unknown to the repository, then each group whose name matches no
        /// declaring type of that type's attribute definitions, and saves even if nothing changed.
        /// </summary>
        public void CleanUp() {

            // NOTE: find invalid object types (we have to condense the implementation a bit for that)
            var lInvalidObjTypes = new List<ObjTypeConfig>();
            foreach (var objTypeCfg in ObjectTypes) {
                if (!ModelUtils.ExistsObjTypeName(m_pRepository, objTypeCfg.ObjTypeName)) {
                    lInvalidObjTypes.Add(objTypeCfg);
                }
            }
            foreach (var objType in lInvalidObjTypes) {
                s_pConfig.Remove(objType.ObjTypeName);
            }

            // NOTE: find invalid groups (we have to condense the implementation a bit for that)
            foreach (var objTypeCfg in ObjectTypes) {

                // NOTE: collect the names of all valid groups of one object type config
                var lDefName = new List<string>();
                // This lookup by name relies on the first pass having removed names the repository
                // lacks.
                foreach (var attrDef in m_pRepository.GetObjTypeByName(objTypeCfg.ObjTypeName).GetAttrDefs(true)) {

                    if (!lDefName.Contains(attrDef.ObjType.Name)) {
                        lDefName.Add(attrDef.ObjType.Name);
                    }
                }

                // NOTE: find all invalid groups of this very same object type
                var lInvalidDefs = new List<GroupConfig>();
                foreach (var group in objTypeCfg.Groups) {

                    // A group survives only if some attribute definition of the type is declared
                    // by the type it names.
                    if (!lDefName.Contains(group.ObjTypeName)) {
                        lInvalidDefs.Add(group);
                    }
                }

                // NOTE: remove all invalid groups of this very object type
                foreach (var group in lInvalidDefs) {
                    // Removal runs after the scan, since removing from Groups while enumerating it
                    // would throw InvalidOperationException.
                    objTypeCfg.Groups.Remove(group);
                }
            }

            // NOTE: save the result
            Save();
        }

    }

    /// <summary>
    /// Configuration of one object type: its name and the ordered list of its groups, which Groups
    /// exposes for in-place edits.
    /// </summary>
    public class ObjTypeConfig {

        private string m_objTypeName;
        private List<GroupConfig> m_pGroups;

        public ObjTypeConfig(string objTypeName) {
            m_objTypeName = objTypeName;
            m_pGroups = new List<GroupConfig>();
        }

        public string ObjTypeName {
            get {
                return m_objTypeName;
            }
        }
        public List<GroupConfig> Groups {
            get {
                return m_pGroups;
            }
        }

        /// <summary>
        /// Linear search by group name.
        /// </summary>
        public bool ContainsGroup(string objTypeName) {
            foreach (var group in Groups) {
                if (group.ObjTypeName == objTypeName) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first group with that name, or null.
        /// </summary>
        public GroupConfig GetGroupByObjTypeName(string objTypeName) {
            foreach (var group in Groups) {
                if (group.ObjTypeName == objTypeName) {
                    return group;
                }
            }
            return null;
        }

    }

}
