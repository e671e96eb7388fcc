/*
 * Builds repository folders, objects and relationships from import XML, creating each item as the
 * reader yields it. Import hands the XML to a NewReader and consumes its items in three passes:
 * first folders, then objects, then relationships. Each folder's and object's XML id is recorded
 * against its new repository id. Later items use these maps to find their parent folder or their
 * relationship ends, so the Create methods depend on that order. The id maps, collected keys and
 * set-aside file entries stay readable through public properties after the import.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Xml;


namespace RaltaDor.IceNet.Domain.Development.XmlSchema
{
    public class NewImporter : IXmlDataImporter
    {
        internal IRepository iRepository;
        internal XmlReader iReader;
        /// <summary>
        /// Created anew by each Import call over the XmlReader passed to it.
        /// </summary>
        internal NewReader iDataReader;
        /// <summary>
        /// Repository id of the folder passed to Import; items with an empty parent reference are
        /// placed here.
        /// </summary>
        internal string iTargetFolderId;
        /// <summary>
        /// Filled by CreateFolder; GetFolderById resolves parent references only through it, so a
        /// folder must be imported after its parent.
        /// </summary>
        internal Dictionary<string, string> iFolders = new Dictionary<string, string>();	// Xml -> new internal ids
        /// <summary>
        /// Filled by CreateObject; relationship ends are resolved only through this map, so they
        /// can name only objects created by an Import call on this instance.
        /// </summary>
        internal Dictionary<string, string> iObjects = new Dictionary<string, string>();	// Xml -> new internal ids

        /// <summary>
        /// Key string to the repository id of the folder that carried it, filled only while KeepKey
        /// is true; a key repeated on a later folder overwrites the earlier entry.
        /// </summary>
        internal Dictionary<string, string> iFolderKeys = new Dictionary<string, string>();
        /// <summary>
        /// Same as iFolderKeys for objects, filled by CreateObject.
        /// </summary>
        internal Dictionary<string, string> iObjectKeys = new Dictionary<string, string>();

        /// <summary>
        /// Keyed by the new repository object id; holds the whole ObjectInfo of each object that
        /// came with file content.
        /// </summary>
        internal Dictionary<string, ObjectInfo> iFiles = new Dictionary<string, ObjectInfo>();

        internal Dictionary<string, PermissionInfo[]> iFolderPermissions = new Dictionary<string, PermissionInfo[]>();
        internal Dictionary<string, QualificationInfo[]> iFolderQualifications = new Dictionary<string, QualificationInfo[]>();

        internal Dictionary<string, PermissionInfo[]> iObjectPermissions = new Dictionary<string, PermissionInfo[]>();
        internal Dictionary<string, QualificationInfo[]> iObjectQualifications = new Dictionary<string, QualificationInfo[]>();


        public NewImporter(IRepository pRepository)
        {
            this.iRepository = pRepository;
        }

        /// <summary>
        /// A null or empty id means the import's target folder, so top-level items land there; any
        /// other id must already be in iFolders or the import stops with ApplicationException.
        /// </summary>
        private IFolder GetFolderById(string pFolderId)
        {
            IFolder retVal = null;

            if (pFolderId == null || pFolderId.Length == 0)
            {
                retVal = iRepository.GetFolder(iTargetFolderId);
            }
            else
            {
                if (!iFolders.TryGetValue(pFolderId, out string tmp))
                {
                    throw new ApplicationException("XML Import: Invalid Folder ID reference [" + pFolderId + "]");
                }
                retVal = iRepository.GetFolder(tmp);
            }

            return retVal;
        }

        /// <summary>
        /// Unlike folders, an object reference has no default: empty ids and ids not created
        /// earlier both throw.
        /// </summary>
        private IObject GetObjectById(string pObjectId)
        {
            IObject retVal = null;

            if (pObjectId == null || pObjectId.Length == 0)
            {
                throw new ApplicationException("XML Import: Invalid empty Object ID reference");
            }

            if (!iObjects.TryGetValue(pObjectId, out string tmp))
            {
                throw new ApplicationException("XML Import: Invalid Object ID reference [" + pObjectId + "]");
            }

            retVal = iRepository.GetObject(tmp);

            return retVal;
        }

        /// <summary>
        /// The mapping is recorded right after creation so that later folders and objects can name
        /// this folder as their parent.
        /// </summary>
        private void CreateFolder(FolderInfo pInfo)
        {
            IFolder parentFolder;
            IFolder folder;

            parentFolder = GetFolderById(pInfo.ParentId);
            folder = parentFolder.CreateChild(pInfo.Name, pInfo.Description);

            // Indexer assignment: a duplicate XML id replaces the earlier mapping instead of
            // throwing.
            iFolders[pInfo.Id] = folder.Id;
            if (pInfo.Keys != null && KeepKey)
            {
                foreach (string key in pInfo.Keys)
                    iFolderKeys[key] = folder.Id;
            }
        }

        /// <summary>
        /// Creates an object of the named type in its resolved folder, copies the XML attribute
        /// values onto it and, if wanted, sets the info aside for its file content.
        /// </summary>
        private void CreateObject(ObjectInfo pInfo)
        {
            IFolder parentFolder;
            IObject obj;

            parentFolder = GetFolderById(pInfo.FolderId);
            obj = iRepository.GetObjTypeByName(pInfo.TypeName).CreateObject(parentFolder, pInfo.Name, pInfo.Description);

            iObjects[pInfo.Id] = obj.Id;
            if (pInfo.Keys != null && KeepKey)
            {
                foreach (string key in pInfo.Keys)
                    iObjectKeys[key] = obj.Id;
            }

            if (pInfo.Attributes != null)
            {
                // Starts from the object's current values, so values not named in the XML are
                // passed back as read.
                AttrValue[] attrValues = obj.GetAttrValues();
                bool settingRequired = false;

                foreach (AttributeInfo attr in pInfo.Attributes)
                {
                    for (int i = 0; i < attrValues.Length; ++i)
                    {
                        // A value matches when both the declaring type name and the attribute name
                        // agree; an XML attribute with no matching value is ignored without error.
                        if (attrValues[i].AttrDef.ObjType.Name == attr.DeclaringTypeName &&
                            attrValues[i].AttrDef.Name == attr.AttrDefName)
                        {
                            object val;

                            // A null result from the conversion counts as a string that cannot be
                            // read for this value type and aborts the import.
                            val = XmlAttrValueConvert.ToModelAttrValue(attrValues[i].AttrDef.AttrType.ValueType, attr.Value);
                            if (val == null)
                                throw new ApplicationException(string.Format("Invalid attribute value. Object attribute: [{0},{1}], Value: [{2}]", attr.DeclaringTypeName, attr.AttrDefName, attr.Value));

                            attrValues[i].Value = val;
                            attrValues[i].IsValueAssigned = true;
                            settingRequired = true;
                        }
                    }
                }

                // SetAttrValues is called once, and only if at least one value was assigned.
                if (settingRequired)
                    obj.SetAttrValues(attrValues);
            }

            // Sicherung für später
            if (pInfo.FileContent != null && pInfo.FileContent.Count > 0 && IncludeFiles)
                iFiles[obj.Id] = pInfo;
        }

        /// <summary>
        /// Both ends must be objects created earlier through iObjects; the relationship is created
        /// between them with the type looked up by name.
        /// </summary>
        private void CreateRelationship(RelationshipInfo pInfo)
        {
            IObject fromObj = GetObjectById(pInfo.ObjectFromId);
            IObject toObj = GetObjectById(pInfo.ObjectToId);
            IRelationship rel = iRepository.GetRelTypeByName(pInfo.TypeName).CreateRelationship(fromObj, toObj, pInfo.Description);

            RelAttrValue[] attrValues = rel.GetAttrValues();
            bool settingRequired = false;

            if (pInfo.Attributes != null)
            {
                foreach (AttributeInfo attr in pInfo.Attributes)
                {
                    for (int i = 0; i < attrValues.Length; ++i)
                    {
                        // Unlike objects, relationship attributes are matched on the definition
                        // name alone; the declaring type name is not compared.
                        if (attrValues[i].AttrDef.Name == attr.AttrDefName)
                        {
                            object val;

                            val = XmlAttrValueConvert.ToModelAttrValue(attrValues[i].AttrDef.AttrType.ValueType, attr.Value);
                            if (val == null)
                                throw new ApplicationException(string.Format("Invalid attribute value. Relationship attribute: [{0}], Value: [{1}]", attr.AttrDefName, attr.Value));

                            attrValues[i].Value = val;
                            attrValues[i].IsValueAssigned = true;
                            settingRequired = true;
                        }
                    }
                }

                if (settingRequired)
                    rel.SetAttrValues(attrValues);
            }
        }



        ////// IXmlDataImporter ///////////////////////////////////////////////

        public void Import(XmlReader pXmlReader, IFolder pTargetFolder)
        {
            // pTargetFolder must not be null, since its id is read here.
            this.iReader = pXmlReader;
            this.iDataReader = new NewReader(this.iRepository, pXmlReader);
            this.iTargetFolderId = pTargetFolder.Id;

            // The enumerator reads the XML lazily, so each item is created before the next one is
            // parsed; a parse error thrown partway leaves the items created so far in the
            // repository.
            IEnumerator<DataItemInfo> enumerator = this.iDataReader.GetEnumerator();
            bool hasItem = enumerator.MoveNext();

            // Each loop takes one run of a single item kind; an item of an earlier kind after a
            // later one ends all three loops, and nothing from it on is imported.
            while (hasItem && enumerator.Current is FolderInfo)
            {
                CreateFolder((FolderInfo)enumerator.Current);
                hasItem = enumerator.MoveNext();
            }

            while (hasItem && enumerator.Current is ObjectInfo)
            {
                CreateObject((ObjectInfo)enumerator.Current);
                hasItem = enumerator.MoveNext();
            }

            while (hasItem && enumerator.Current is RelationshipInfo)
            {
                CreateRelationship((RelationshipInfo)enumerator.Current);
                hasItem = enumerator.MoveNext();
            }
        }

        // eingeführt damit man im Nachhinein die Ids kennt
        public Dictionary<string, string> FolderKeys
        {
            get { return iFolderKeys; }
        }

        public ICollection<string> FolderIds
        {
            // The properties hand out the live dictionaries and their views; nothing clears them,
            // so repeated Import calls on one instance accumulate entries.
            get { return iFolders.Values; }
        }

        public ICollection<string> ObjectIds
        {
            get { return iObjects.Values; }
        }

        public IDictionary<string, string> FolderIdMap
        {
            get { return iFolders; }
        }

        public IDictionary<string, string> ObjectIdMap
        {
            get { return iObjects; }
        }

        public Dictionary<string, string> ObjectKeys
        {
            get { return iObjectKeys; }
        }

        public Dictionary<string, ObjectInfo> Files
        {
            get { return iFiles; }
        }

        public Dictionary<string, PermissionInfo[]> FolderPermissions
        {
            get { return iFolderPermissions; }
        }

        public Dictionary<string, QualificationInfo[]> FolderQualifications
        {
            get { return iFolderQualifications; }
        }

        public Dictionary<string, PermissionInfo[]> ObjectPermissions
        {
            get { return iObjectPermissions; }
        }

        public Dictionary<string, QualificationInfo[]> ObjectQualifications
        {
            get { return iObjectQualifications; }
        }

        public bool PreserveIds
        {
            // Always reads false; assignments are discarded without error, unlike the options
            // further down, which reject true.
            get { return false; }
            set { }
        }

        public bool DisableTruncateWarnings
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Target folder of Import(Stream).
        /// </summary>
        public IFolder Folder { get; set; }

        public void Import(System.IO.Stream pStream)
        {
            // Folder must be assigned before this overload is used; the XmlReader is created with
            // default settings.
            if (Folder == null)
                throw new InvalidOperationException("XML Import: no target folder set.");
            Import(XmlReader.Create(pStream), Folder);
        }

        /// <summary>
        /// Default true; when false, keys are not collected into FolderKeys and ObjectKeys.
        /// </summary>
        public bool KeepKey { get; set; } = true;

        /// <summary>
        /// Default true; when false, CreateObject does not set aside objects with file content.
        /// </summary>
        public bool IncludeFiles { get; set; } = true;

        /// <summary>
        /// Vault meant for the collected file contents; this importer stores no content itself.
        /// </summary>
        public string VaultName { get; set; }

        // Options this importer does not offer: only false is accepted.

        public bool UpdateExisting
        {
            get { return false; }
            set { CheckUnsupportedOption("UpdateExisting", value); }
        }

        public bool Trigger
        {
            get { return false; }
            set { CheckUnsupportedOption("Trigger", value); }
        }

        public bool TypeCheck
        {
            get { return false; }
            set { CheckUnsupportedOption("TypeCheck", value); }
        }

        public bool CheckIn
        {
            get { return false; }
            set { CheckUnsupportedOption("CheckIn", value); }
        }

        /// <summary>
        /// False is accepted as a no-op and true throws NotSupportedException, so settings that
        /// leave these options off pass through unchanged.
        /// </summary>
        private static void CheckUnsupportedOption(string optionName, bool value)
        {
            if (value)
                throw new NotSupportedException("XML Import: option [" + optionName + "] is not supported by this importer.");
        }
    }
}
