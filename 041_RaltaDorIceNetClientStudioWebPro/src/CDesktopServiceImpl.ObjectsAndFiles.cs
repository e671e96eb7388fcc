/*
 * Implements the folder, object, attribute, relationship, key, XML import and export, and
 * file-content calls of the data service on top of the in-process Repository model. Most public
 * methods follow one pattern: look up the model item by id or key, act on it or convert it with
 * Cvt into a service-side Info type, pass any exception message to LogWebServiceResult as a
 * failure, then log a success line and return true. Methods that change the model raise m_Touched
 * afterwards, while pure reads do not. XML import takes a plain XML document or a ZIP holding one
 * and relinks file contents already placed in SessionVaultDirectory. Export writes each file's
 * content either inline or into m_ltFiles, as Exporter_WriteFileContent decides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ws = RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml; // xml import, export
using RaltaDor.IceNet.Client.Studio.WebProxy.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using System.Xml;


namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public partial class CDesktopServiceImpl : FileBasedServiceImplBase
                                     , Ws.IDataService
    {
        #region FOLDER - PARENT -CHILD
        /// <summary>
        /// Returns the folder, its parent and its direct children as FolderInfo values. Any
        /// exception from the lookup or conversion goes to LogWebServiceResult as a failure; the
        /// success entry and the true result follow only if that call returns.
        /// </summary>
        public bool FolderGetDetails(string folderId, out FolderInfo sFolderInfo
                                                          , out FolderInfo sParentFolder
                                                          , out FolderInfo[] aChildFolders)
        {
            // The out values are set before the try so they are assigned even when the lookup
            // throws; sParentFolder keeps this empty FolderInfo when the folder has no parent.
            sFolderInfo = new FolderInfo();
            sParentFolder = new FolderInfo();
            // Stays null if the folder lookup or an earlier conversion throws, so callers can tell
            // "no result" apart from an empty child list.
            aChildFolders = null;

            try
            {
                IFolder folder = Repository.GetFolder(folderId);
                Cvt.FolderMd2Ws(ref sFolderInfo, folder);
                IFolder parentFolder = folder.GetParentFolder();
                if (parentFolder != null)
                {
                    Cvt.FolderMd2Ws(ref sParentFolder, parentFolder);
                }
                IFolder[] folderChildren = folder.GetChildFolders();
                // One FolderInfo per child, in the order GetChildFolders returns them; a folder
                // without children yields an empty array.
                aChildFolders = new FolderInfo[folderChildren.Length];
                for (int i = 0; i < folderChildren.Length; i++)
                {
                    // Each slot needs its own instance before FolderMd2Ws fills it by ref.
                    aChildFolders[i] = new FolderInfo();
                    Cvt.FolderMd2Ws(ref aChildFolders[i], folderChildren[i]);
                }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Folder details for [" + folderId + "] received.");
            return true;
        }

        /// <summary>
        /// Adds a lookup key to the folder, raising m_Touched so listeners learn the model changed;
        /// a missing folder or a rejected key surfaces as an exception and is logged as a failure.
        /// </summary>
        public bool FolderCreateKey(string folderId, string key)
        {
            try
            {
                Repository.GetFolder(folderId).AddKey(key);
                // The null-conditional call skips the notification when no handler is attached.
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Folder [" + folderId + "] key [" + key + "] created.");
            return true;
        }

        /// <summary>
        /// Mirror of FolderCreateKey: removes the key and raises m_Touched only if DeleteKey did
        /// not throw.
        /// </summary>
        public bool FolderDeleteKey(string folderId, string key)
        {
            try
            {
                Repository.GetFolder(folderId).DeleteKey(key);
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Folder [" + folderId + "]: key [" + key + "] deleted.");
            return true;
        }

        /// <summary>
        /// Resolves a folder by one of its keys instead of its id; sFolder starts empty so the out
        /// value is always assigned.
        /// </summary>
        public bool FolderGetInfoByKey(String key, out FolderInfo sFolder)
        {
            sFolder = new FolderInfo();
            try
            {
                IFolder folder = Repository.GetFolderByKey(key);
                Cvt.FolderMd2Ws(ref sFolder, folder);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, "Failed searching for folder with key [" + key + "] - " + e.Message);
            }
            LogWebServiceResult(true, false, "Folder with key [" + key + "] retrieved.");
            return true;
        }

        /// <summary>
        /// Returns the folder's keys as GetKeys gives them; aKeyList stays null if the folder
        /// cannot be found.
        /// </summary>
        public bool FolderGetKeyList(String folderId, out String[] aKeyList)
        {
            aKeyList = null;
            try
            {
                IFolder folder = Repository.GetFolder(folderId);
                aKeyList = folder.GetKeys();
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Folder [" + folderId + "]: key list retrieved.");
            return true;
        }

        /// <summary>
        /// Finds folders whose keys match keyPattern through ModelUtils.GetFoldersWithKeyPattern
        /// and converts each one; the result array has one entry per matching folder, in the
        /// helper's order.
        /// </summary>
        public bool FolderGetListByKeyPattern(string keyPattern, out FolderInfo[] aFolders)
        {
            aFolders = null;
            try
            {
                IFolder[] ltFolders = ModelUtils.GetFoldersWithKeyPattern(Repository, keyPattern);
                aFolders = new FolderInfo[ltFolders.Length];
                for (int i = 0; i < ltFolders.Length; i++)
                {
                    aFolders[i] = new FolderInfo();
                    Cvt.FolderMd2Ws(ref aFolders[i], ltFolders[i]);
                }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Folders by key pattern [" + keyPattern + "]: retrieved.");
            return true;
        }

        /// <summary>
        /// Imports an XML data document below the given folder. The bytes are either the XML itself
        /// or a ZIP archive holding it. Keys from the document are added only when isKeysIncluded
        /// is set. File contents are either written from the embedded bytes or connected to files
        /// already in the session vault, using dcImportUuid2Uuid to map imported content UUIDs to
        /// local ones.
        /// </summary>
        private bool FolderImportXMLData(string folderId, string vaultName, bool isKeysIncluded, byte[] aBinaryXmlDocument, Dictionary<string, string> dcImportUuid2Uuid)
        {
            // Resolved outside the try, so an unknown folderId throws straight to the caller
            // rather than being logged here.
            IFolder folder = Repository.GetFolder(folderId);

            // Declared outside the try so the finally block can close whichever stream was opened.
            Stream input = null;
            try
            {
                // check for zipped files
                if (aBinaryXmlDocument.Length >= 2 &&
                    aBinaryXmlDocument[0] == 0x50 && aBinaryXmlDocument[1] == 0x4B)
                {
                    // ZIP PKZ signature --> extract xml file from zip file
                    Dictionary<string, byte[]> outFiles = new Dictionary<string, byte[]>();
                    // After the loop this holds the name of the last file entry read, which is the
                    // only name when the archive has exactly one file.
                    String outFilename = null;
                    {
                        // The whole archive is unpacked into memory: each file entry's bytes are
                        // stored under its bare file name, so data/folder.xml and folder.xml both
                        // end up as "folder.xml".
                        using (MemoryStream ms = new MemoryStream(aBinaryXmlDocument))
                        using (var zInStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(ms))
                        {
                            ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = zInStream.GetNextEntry();
                            while (theEntry != null)
                            {
                                // Directory entries are skipped; only file entries are read.
                                if (theEntry.IsFile)
                                {
                                    // be aware of zip file content :  data/folder.xml or folder.xml
                                    outFilename = Path.GetFileName(theEntry.Name);

                                    using (var memoryStream = new MemoryStream())
                                    {
                                        int count = 0;
                                        byte[] buff = new byte[4096];

                                        // Copies the current entry in 4096-byte chunks until Read
                                        // returns 0, which marks the end of that entry rather than
                                        // of the archive.
                                        while ((count = zInStream.Read(buff, 0, buff.Length)) > 0)
                                        {
                                            memoryStream.Write(buff, 0, count);
                                        }

                                        byte[] data = memoryStream.ToArray();
                                        // Add throws on a second entry with the same bare file
                                        // name, even from a different directory; the outer catch
                                        // then logs the failure.
                                        outFiles.Add(outFilename, data);
                                    }
                                }
                                theEntry = zInStream.GetNextEntry();
                            }
                            zInStream.Close();
                        }
                    }
                    byte[] byXMLbin = null;
                    // With a single file, it is used whatever its name. With several, only one
                    // called folder.xml is taken, and its absence is logged as a failure.
                    if (outFiles.Keys.Count == 1)
                    {
                        byXMLbin = outFiles[outFilename];
                    }
                    else if (outFiles.Keys.Count > 1)
                    {
                        if (!outFiles.TryGetValue("folder.xml", out byXMLbin))
                            LogWebServiceResult(false, true, "File folder.xml not found in ZIP archive!");
                    }
                    input = new MemoryStream(byXMLbin);
                }
                else
                {
                    // Not a ZIP: the bytes are read as XML directly.
                    input = new MemoryStream(aBinaryXmlDocument);
                }

                // The reader must stand on the document's root start tag and then be moved down to
                // the first Data element, because the importer is handed the reader positioned
                // there.
                XmlReader xmlReader = XmlReader.Create(input);
                if (!xmlReader.IsStartElement()) throw new ApplicationException("XML error: no start tag found");
                if (!xmlReader.ReadToDescendant("Data")) throw new ApplicationException("XML error: Data tag missing");

                // Import builds the model items under folder and records what it saw: FolderKeys,
                // ObjectKeys and Files are read from it afterwards.
                IXmlDataImporter importer = XmlFactory.CreateDataImporter(Repository);
                importer.Import(xmlReader, folder);

                if (isKeysIncluded)
                {
                    // Each entry maps a key (entry.Key) to the id of the imported folder
                    // (entry.Value); the object loop below does the same for objects.
                    foreach (var entry in importer.FolderKeys)
                    {
                        Repository.GetFolder(entry.Value).AddKey(entry.Key);
                    }

                    foreach (var entry in importer.ObjectKeys)
                    {
                        Repository.GetObject(entry.Value).AddKey(entry.Key);
                    }
                }

                // Only files that exist in the repository after the import get content. Each
                // content entry is handled on its own, so one file may receive several content
                // versions in document order.
                foreach (string fileId in importer.Files.Keys)
                {
                    Core.Xml.ObjectInfo objInfo = importer.Files[fileId];
                    IFile file = Repository.Get<IFile>(fileId);
                    if (file != null)
                    {
                        foreach (Core.Xml.FileContentInfo fcontInfo in objInfo.FileContent)
                        {
                            // Embedded bytes are written as content, passing true in the position
                            // FileWrite uses for newFileVersion.
                            if (fcontInfo.Content != null)
                            {
                                // embdedded content
                                file.WriteContent(true, fcontInfo.Description, vaultName, fcontInfo.FileName, fcontInfo.Content);
                            }
                            else if (dcImportUuid2Uuid != null)
                            {
                                // no embedded content only link (ContentLink="true")
                                String sImportedUuid = fcontInfo.ContentUuid;
                                // Linked content is resolved through the UUID map; an entry whose
                                // imported UUID is not in the map is skipped, as are all linked
                                // entries when no map is given.
                                String sTargetUuid = null;
                                if (dcImportUuid2Uuid.TryGetValue(sImportedUuid, out sTargetUuid))
                                {
                                    // The uploaded content sits in the session vault under its
                                    // bare UUID. It is renamed to the session file name built from
                                    // UUID and original file name, unless that name already
                                    // exists. For example, UUID u1 with file name a.txt moves
                                    // SessionVaultDirectory/u1 to the path MakeSessionFileName(u1,
                                    // a.txt) gives.
                                    String sTargetFileName = MakeSessionFileName(sTargetUuid, fcontInfo.FileName);
                                    String sMovedSourceFile = Path.Combine(SessionVaultDirectory, sTargetUuid);
                                    String sTargetFile = Path.Combine(SessionVaultDirectory, sTargetFileName);
                                    if (!System.IO.File.Exists(sTargetFile) && System.IO.File.Exists(sMovedSourceFile))
                                    {
                                        System.IO.File.Move(sMovedSourceFile, sTargetFile);
                                    }

                                    // Content is connected only when the renamed file is really
                                    // present, so a missing upload leaves that version out instead
                                    // of linking to nothing.
                                    if (System.IO.File.Exists(sTargetFile))
                                    {
                                        file.ConnectContent(true, fcontInfo.Description, fcontInfo.FileName, sTargetUuid);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            finally
            {
                // Closing is wrapped on its own so that a failure here is written with LogMessage
                // and does not replace the import's own outcome.
                try
                {
                    if (input != null)
                    {
                        input.Close();
                        input = null;
                    }
                }
                catch (Exception e)
                {
                    LogMessage(LogMsgType.Error, "Failed importing xml data: " + e.ToString());
                }
            }
            return true;
        }

        /// <summary>
        /// Public entry point with a progress callback: the callback is fired once with 100 of 100
        /// before the import starts, and the call then goes to the private overload.
        /// </summary>
        public bool FolderImportXMLData(string folderId, string vaultName, bool isKeysIncluded, byte[] binary, Dictionary<string, string> dcImportUuid2Uuid, ContentTransferEventHandler pProgress)
        {
            ContentTransferEventArgs p = new ContentTransferEventArgs(100, 100);
            // pProgress is invoked directly, so a null handler throws before any import work is
            // done.
            pProgress(this, p);
            return FolderImportXMLData(folderId, vaultName, isKeysIncluded, binary, dcImportUuid2Uuid);
        }
        #endregion // FOLDER - PARENT-CHILD

        #region OBJECT
        /// <summary>
        /// Creates an object of the given type in the given folder and returns its converted info.
        /// The type and folder are looked up before CreateObject, so an unknown id fails before
        /// anything is created.
        /// </summary>
        public bool ObjectCreate(string folderId, string name, string objTypeId, string description, out ObjectInfo sObjInfo)
        {
            sObjInfo = new ObjectInfo();
            try
            {
                IObjType objType = Repository.GetObjTypeById(objTypeId);
                IFolder folder = Repository.GetFolder(folderId);
                // Conversion goes into a local first, so sObjInfo receives the converted value
                // only after CreateObject and the conversion both succeeded.
                ObjectInfo objInfo = new ObjectInfo();
                IObject obj = objType.CreateObject(folder, name, description);
                Cvt.ObjectMd2Ws(ref objInfo, obj);
                sObjInfo = objInfo;
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }

            LogWebServiceResult(true, false, "Object " + name + " created.");
            return true;
        }

        /// <summary>
        /// Resolves the type by name and then runs ObjectCreate through the Ws.IDataService
        /// interface with the type's Id. ObjectCreate's own result is returned, and it does its own
        /// logging. Only a failed name lookup is logged here.
        /// </summary>
        public bool ObjectCreateByTypeName(String folderId, String name, String objectTypeName, String description, out ObjectInfo sObjInfo)
        {
            sObjInfo = default(ObjectInfo);
            try
            {
                IObjType objType = Repository.GetObjTypeByName(objectTypeName);
                return ((Ws.IDataService)this).ObjectCreate(folderId, name, objType.Id, description, out sObjInfo);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            return true;

        }

        /// <summary>
        /// Destroys the object with the given id and raises m_Touched once Destroy returns.
        /// </summary>
        public bool ObjectDestroy(string objId)
        {
            try
            {
                Repository.GetObject(objId).Destroy();
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object " + objId + " deleted.");
            return true;
        }

        /// <summary>
        /// Switches the object to another type. Both the object and the new type are resolved
        /// first, so an unknown id fails before ChangeObjType runs.
        /// </summary>
        public bool ObjectChangeType(String objectId, String objTypeId)
        {
            try
            {
                IObject obj = Repository.GetObject(objectId);
                IObjType objType = Repository.GetObjTypeById(objTypeId);
                obj.ChangeObjType(objType);
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "...completed.");
            return true;
        }

        // updates name and description
        public bool ObjectUpdate(ObjectInfo sInfo)
        {
            try
            {
                // Only Name and Description are copied from sInfo; the other ObjectInfo fields are
                // ignored here.
                IObject obj = Repository.GetObject(sInfo.Id);
                obj.Name = sInfo.Name;
                obj.Description = sInfo.Description;
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object [" + sInfo.Id + "] updated");
            return true;
        }

        /// <summary>
        /// Moves the object into another folder. The target folder is resolved before MoveTo, so an
        /// unknown folder id leaves the object in place.
        /// </summary>
        public bool ObjectMoveTo(string objId, string folderId)
        {
            try
            {
                IObject obj = Repository.GetObject(objId);
                IFolder folder = Repository.GetFolder(folderId);
                obj.MoveTo(folder);
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object " + objId + " moved to [" + folderId + "].");
            return true;
        }

        /// <summary>
        /// Lists the object's relationships in one direction, optionally limited to one
        /// relationship type. Each entry gets both end objects converted, with the queried object's
        /// info reused on its own side.
        /// </summary>
        public bool ObjectGetRelationships(String objectId, String relTypeId, RelDirection direction, out RelationshipInfo[] aRelInfo)
        {
            aRelInfo = null;
            try
            {
                Core.Model.RelDirection dir = Cvt.RelDirectionWs2Md(direction);
                IObject obj = Repository.GetObject(objectId);
                ObjectInfo objInfo = new ObjectInfo();
                Cvt.ObjectMd2Ws(ref objInfo, obj);
                IRelationship[] objRelationships;
                // A null or empty relTypeId means all relationship types in that direction.
                if (relTypeId == null || relTypeId == "")
                {
                    objRelationships = obj.GetRelationships(dir);
                }
                else
                {
                    objRelationships = obj.GetRelationships(Repository.GetRelTypeById(relTypeId), dir);
                }
                // The result has one RelationshipInfo per relationship, in the order
                // GetRelationships returns them.
                aRelInfo = new RelationshipInfo[objRelationships.Length];
                for (int i = 0; i < objRelationships.Length; i++)
                {
                    RelationshipInfo relInfo = new RelationshipInfo();
                    Cvt.RelationshipMd2Ws(ref relInfo, objRelationships[i]);
                    IObject o = null;
                    // Any direction other than Forward is treated like Up here.
                    if (direction == RelDirection.Forward)
                    {
                        // For Forward the queried object is the From end and the partner is read
                        // from the To end; otherwise the roles are swapped.
                        relInfo.ObjectFrom = objInfo;
                        o = objRelationships[i].GetObject(Core.Model.Direction.To);
                    }
                    else
                    {
                        relInfo.ObjectTo = objInfo;
                        o = objRelationships[i].GetObject(Core.Model.Direction.From);
                    }
                    ObjectInfo otherInfo = new ObjectInfo();
                    Cvt.ObjectMd2Ws(ref otherInfo, o);
                    if (direction == RelDirection.Forward)
                        relInfo.ObjectTo = otherInfo;
                    else
                        relInfo.ObjectFrom = otherInfo;
                    aRelInfo[i] = relInfo;
                }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object " + objectId + " received relationships.");
            return true;
        }

        /// <summary>
        /// Reorders the object's relationships of one type and direction to match aOrderedRelIds.
        /// Position i in the new array takes the current relationship whose Id equals
        /// aOrderedRelIds[i]; the array passed to SetRelationshipIndices has the length of the
        /// current list. For example, current [r1, r2, r3] and ids [r3, r1, r2] give [r3, r1, r2].
        /// </summary>
        public bool ObjectOrderRelationships(String objectId, String relTypeId, RelDirection directionWs, String[] aOrderedRelIds)
        {
            try
            {
                IObject obj = Repository.GetObject(objectId);
                Core.Model.RelDirection direction = Cvt.RelDirectionWs2Md(directionWs);
                IRelType relType = Repository.GetRelTypeById(relTypeId);
                IRelationship[] currentRelationships = obj.GetRelationships(relType, direction);
                IRelationship[] orderedRelationships = new IRelationship[currentRelationships.Length];
                for (int i = 0; i < aOrderedRelIds.Length; i++)
                {
                    // A linear scan per id, so the cost grows with the square of the number of
                    // relationships; with duplicate ids in currentRelationships the last match
                    // wins.
                    foreach (IRelationship curRelationship in currentRelationships)
                    {
                        if (curRelationship.Id == aOrderedRelIds[i]) orderedRelationships[i] = curRelationship;
                    }
                }
                obj.SetRelationshipIndices(direction, orderedRelationships);
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object " + objectId + " ordered relationships.");
            return true;
        }

        /// <summary>
        /// Returns the object's info together with every attribute value. Each value carries its
        /// definition id, attribute type id, converted value type and the flag telling whether a
        /// value is assigned.
        /// </summary>
        public bool ObjectGetDetails(string objId, out ObjectDetail sObjDetail)
        {
            sObjDetail = new ObjectDetail();
            try
            {
                IObject obj = Repository.GetObject(objId);
                sObjDetail = new ObjectDetail();
                Cvt.ObjectMd2Ws(ref sObjDetail.ObjInfo, obj);
                AttrValue[] attrValues = obj.GetAttrValues();
                sObjDetail.AttrValues = new AttrValueInfo[attrValues.Length];
                for (int i = 0; i < attrValues.Length; i++)
                {
                    AttrValueInfo v = new AttrValueInfo();
                    v.AttrDefId = attrValues[i].AttrDef.Id;
                    v.AttrTypeId = attrValues[i].AttrDef.GetAttrType().Id;
                    // Value type and value both come from the definition's attribute type, so the
                    // value is converted with the type the definition declares.
                    v.ValueType = Cvt.AttrValueTypeMd2Ws(attrValues[i].AttrDef.GetAttrType().ValueType);
                    v.Value = Cvt.AttrValueMd2Ws(attrValues[i].AttrDef.GetAttrType().ValueType, attrValues[i].Value);
                    v.IsValueAssigned = attrValues[i].IsValueAssigned;
                    sObjDetail.AttrValues[i] = v;
                }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object " + objId + " received details.");
            return true;
        }

        /// <summary>
        /// Looks up a single object by id and converts it; the failure message names the id that
        /// was searched for.
        /// </summary>
        public bool ObjectGetInfo(String objId, out ObjectInfo sObjectInfo)
        {
            sObjectInfo = new ObjectInfo();
            try
            {
                IObject obj = Repository.GetObject(objId);
                sObjectInfo = new ObjectInfo();
                Cvt.ObjectMd2Ws(ref sObjectInfo, obj);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, "Failed searching for object with id [" + objId + "] - " + e.Message);
            }
            LogWebServiceResult(true, false, "Object with id [" + objId + "] retrieved.");
            return true;
        }

        /// <summary>
        /// Same as ObjectGetInfo but resolved through one of the object's keys.
        /// </summary>
        public bool ObjectGetInfoByKey(String key, out ObjectInfo sObjectInfo)
        {
            sObjectInfo = new ObjectInfo();
            try
            {
                IObject obj = Repository.GetObjectByKey(key);
                sObjectInfo = new ObjectInfo();
                Cvt.ObjectMd2Ws(ref sObjectInfo, obj);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, "Failed searching for object with key [" + key + "] - " + e.Message);
            }
            LogWebServiceResult(true, false, "Object with key [" + key + "] retrieved.");
            return true;
        }

        /// <summary>
        /// Merges incoming attribute values into the object's current set and writes the whole set
        /// back. Attributes not mentioned in aAttrValues keep their current value. For a current
        /// set [A, B] and input [B=5], only B is changed and A is written back unchanged.
        /// </summary>
        public bool ObjectSetAttrValues(String objId, AttrValueInfo[] aAttrValues)
        {
            try
            {
                IObject obj = Repository.GetObject(objId);
                AttrValue[] attrValues = obj.GetAttrValues();
                for (int i = 0; i < attrValues.Length; i++)
                {
                    bool found = false;
                    // The loop stops at the first entry with a matching AttrDefId, so a later
                    // duplicate for the same definition is ignored.
                    for (int ii = 0; ii < aAttrValues.Length && !found; ii++)
                    {
                        if (aAttrValues[ii].AttrDefId == attrValues[i].AttrDef.Id)
                        {
                            // The incoming value is converted using the value type of the object's
                            // own definition, not anything sent with the input.
                            attrValues[i].Value = Cvt.AttrValueWs2Md(attrValues[i].AttrDef.GetAttrType().ValueType, aAttrValues[ii].Value);
                            attrValues[i].IsValueAssigned = aAttrValues[ii].IsValueAssigned;
                            found = true;
                        }
                    }
                }
                obj.SetAttrValues(attrValues);
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Attributes set.");
            return true;
        }

        /// <summary>
        /// Returns the object's table attribute as rows of AttrValueInfo, one array per row in
        /// GetTableAttrValues order.
        /// </summary>
        public bool ObjectGetTableAttrValues(String objId, out TableAttrValueRowInfo[] aTableRows)
        {
            aTableRows = null;
            try
            {
                IObject obj = Repository.GetObject(objId);
                List<AttrValue[]> tabAttrRows = obj.GetTableAttrValues();
                aTableRows = new TableAttrValueRowInfo[tabAttrRows.Count];
                for (int i = 0; i < tabAttrRows.Count; i++)
                {
                    aTableRows[i] = new TableAttrValueRowInfo();
                    aTableRows[i].AttrValues = new AttrValueInfo[tabAttrRows[i].Length];
                    for (int ii = 0; ii < tabAttrRows[i].Length; ii++)
                    {
                        AttrValueInfo v = new AttrValueInfo();
                        v.AttrDefId = tabAttrRows[i][ii].AttrDef.Id;
                        v.AttrTypeId = tabAttrRows[i][ii].AttrDef.GetAttrType().Id;
                        v.ValueType = Cvt.AttrValueTypeMd2Ws(tabAttrRows[i][ii].AttrDef.GetAttrType().ValueType);
                        v.IsValueAssigned = tabAttrRows[i][ii].IsValueAssigned;
                        // Unassigned cells keep the default Value of a new AttrValueInfo; only
                        // assigned cells are converted.
                        if (v.IsValueAssigned)
                        {
                            v.Value = Cvt.AttrValueMd2Ws(tabAttrRows[i][ii].AttrDef.GetAttrType().ValueType, tabAttrRows[i][ii].Value);
                        }
                        aTableRows[i].AttrValues[ii] = v;
                    }
                }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Table attributes retrieved.");
            return true;
        }

        /// <summary>
        /// Replaces the object's table attribute rows. Each incoming row is laid over a copy of the
        /// template row, so columns the caller leaves out keep the template's values. An empty
        /// aTableRows skips all mapping and passes an empty list to SetTableAttrValues.
        /// </summary>
        public bool ObjectSetTableAttrValues(String objId, TableAttrValueRowInfo[] aTableRows)
        {
            try
            {
                IObject obj = Repository.GetObject(objId);
                var tableRows = new List<AttrValue[]>(aTableRows.Length);
                AttrValue[] attrTemplateRow;
                List<int> loopIndicies;
                {
                    if (aTableRows.Length > 0)
                    {
                        attrTemplateRow = obj.GetTableAttrTemplateRow();
                        // The column mapping is built once from the first row's AttrDefIds, and
                        // every later row is mapped by position with it. For template columns [A,
                        // B, C] and first-row order [C, A] the mapping is [2, 0].
                        loopIndicies = new List<int>(aTableRows[0].AttrValues.Length);
                        //preprocess to get from the aTableRows col order to the getTableAttrTemplateRow col order
                        foreach (var sValue in aTableRows[0].AttrValues)
                        {
                            // FindIndex yields -1 for an AttrDefId that is not in the template;
                            // that column is skipped below.
                            loopIndicies.Add(Array.FindIndex<AttrValue>(attrTemplateRow, x => x.AttrDef.Id == sValue.AttrDefId));
                        }
                        foreach (TableAttrValueRowInfo aTableRow in aTableRows)
                        {
                            // A new array per row, so rows do not share the same array.
                            var row = new AttrValue[attrTemplateRow.Length];
                            Array.Copy(attrTemplateRow, row, attrTemplateRow.Length);

                            for (int i = 0; i < aTableRow.AttrValues.Length; i++)
                            {
                                if (loopIndicies[i] >= 0)
                                {
                                    // A cell counts as assigned only when the caller flagged it
                                    // and sent a non-empty value string; an empty string leaves it
                                    // unassigned and the template value in place.
                                    row[loopIndicies[i]].IsValueAssigned = aTableRow.AttrValues[i].IsValueAssigned && aTableRow.AttrValues[i].Value.Length > 0;
                                    if (row[loopIndicies[i]].IsValueAssigned)
                                        row[loopIndicies[i]].Value = Cvt.AttrValueWs2Md(attrTemplateRow[loopIndicies[i]].AttrDef.GetAttrType().ValueType, aTableRow.AttrValues[i].Value);
                                }
                            }
                            tableRows.Add(row);
                        }
                    }
                    obj.SetTableAttrValues(tableRows);
                }

                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Table attributes set.");
            return true;
        }

        /// <summary>
        /// Does no repository work and returns an empty policy array rather than null.
        /// </summary>
        public bool ObjectGetPolicies(String objId, out PolicyInfo[] aPolicies)
        {
            aPolicies = Array.Empty<PolicyInfo>();
            LogWebServiceResult(true, false, "ObjectGetPolicies not available.");
            return true;
        }

        /// <summary>
        /// Only writes a log entry; nothing is locked.
        /// </summary>
        public bool ObjectLock(string objId)
        {
            LogWebServiceResult(true, false, "ObjectLock not available - File " + objId + " locked.");
            return true;
        }

        /// <summary>
        /// Only writes a log entry; nothing is unlocked.
        /// </summary>
        public bool ObjectUnLock(string objId)
        {
            LogWebServiceResult(true, false, "ObjectUnlock not avaialable - Object " + objId + " unlocked.");
            return true;
        }

        /// <summary>
        /// Always reports the object as unlocked, with empty user and time stamp strings, without
        /// looking the object up.
        /// </summary>
        public bool ObjectGetLock(string objId, out bool isLocked, out string lockUserId, out string lockTimeStamp)
        {
            isLocked = false;
            lockTimeStamp = "";
            lockUserId = "";
            LogWebServiceResult(true, false, "Object " + objId + " got lock information.");
            return true;
        }

        /// <summary>
        /// Adds a key to the object and raises m_Touched once AddKey returns.
        /// </summary>
        public bool ObjectCreateKey(String objectId, String key)
        {
            try
            {
                Repository.GetObject(objectId).AddKey(key);
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object [" + objectId + "]: key [" + key + "] created.");
            return true;
        }

        /// <summary>
        /// Removes a key from the object and raises m_Touched once DeleteKey returns.
        /// </summary>
        public bool ObjectDeleteKey(String objectId, String key)
        {
            try
            {
                Repository.GetObject(objectId).DeleteKey(key);
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object [" + objectId + "]: key [" + key + "] deleted.");
            return true;
        }

        /// <summary>
        /// Returns the object's keys; aKeyList stays null if the object cannot be found.
        /// </summary>
        public bool ObjectGetKeyList(String objectId, out String[] aKeyList)
        {
            aKeyList = null;
            try
            {
                IObject obj = Repository.GetObject(objectId);
                aKeyList = obj.GetKeys();
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object [" + objectId + "]: key list retrieved.");
            return true;
        }

        /// <summary>
        /// Exports one object with its files as XML into a byte array. The exporter output is
        /// wrapped in a D5 root element, and Exporter_WriteFileContent decides for each content
        /// version whether it is embedded or queued.
        /// </summary>
        public bool ObjectExportDataXml(string objId, out byte[] aBinaryXmlDocument)
        {
            aBinaryXmlDocument = null;
            try
            {
                IObject obj = Repository.GetObject(objId);
                // The writer must be flushed and closed before ToArray, or buffered XML would be
                // missing from the result.
                MemoryStream output = new MemoryStream();
                XmlWriter xmlWriter = XmlWriter.Create(output);
                xmlWriter.WriteStartElement("D5");
                    IXmlDataExporter exporter = XmlFactory.CreateDataExporter(Repository);
                exporter.Objects.Add(obj);
                exporter.IncludeFiles = true;
                // The handler is attached to a fresh exporter on each call, so it fires only for
                // this export.
                exporter.WriteFileContent += Exporter_WriteFileContent;
                exporter.Export(xmlWriter);
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
                xmlWriter.Close();

                aBinaryXmlDocument = output.ToArray();
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "Object " + objId + " exported.");
            return true;
        }

        /// <summary>
        /// Called for each file content the exporter meets. Files of the object type named by
        /// chartConstant get their content embedded as Base64 in a Content element. Any other file
        /// and version is queued in m_ltFiles to be written as a separate file.
        /// </summary>
        private void Exporter_WriteFileContent(object sender, WriteFileContentEventArgs e)
        {
            // The name check comes first so GetObjTypeByName is called only when such a type
            // exists in the repository.
            if (ModelUtils.ExistsObjTypeName(Repository, chartConstant) && e.File.IsOf(Repository.GetObjTypeByName(chartConstant)))
            {
                byte[] aFileContent;
                e.File.ReadContent(e.ContentVersion.Version, out aFileContent);
                e.XmlWriter.WriteElementString("Content", Convert.ToBase64String(aFileContent));
            }
            else
            {
                /// content is NOT embdedded --> so we need to write this content as single file
                m_ltFiles.Add(Pair.Make(e.File, e.ContentVersion));
            }
        }

        

        /// <summary>
        /// Writes one version of a file's content to pOutputStream in a single Write. When
        /// latestVersion is true the version argument is not used. pProgress is not invoked here.
        /// </summary>
        public bool FileRead(string objId, bool latestVersion, long version, Stream pOutputStream, ContentTransferEventHandler pProgress)
        {
            try
            {
                IFile file = Repository.Get<IFile>(objId);
                byte[] fileContent;
                if (latestVersion)
                {
                    file.ReadContent(out fileContent);
                }
                else
                {
                    file.ReadContent(version, out fileContent);
                }


                pOutputStream.Write(fileContent, 0, fileContent.Length);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            return true;
        }

        /// <summary>
        /// Byte-array overload: computes the content length and hash with FileUtils.CalculateHash,
        /// wraps the bytes in a MemoryStream and forwards to the stream overload.
        /// </summary>
        public bool FileWrite(string fileObjId, string description, String vaultName, string fileName, byte[] aFileContent,
                      bool newFileVersion, ContentTransferEventHandler pProgress, out ContentVersionInfo sVersionInfo)
        {
            return ((Ws.IDataService)this).FileWrite(fileObjId, description, vaultName, fileName, aFileContent.Length, Utils.FileUtils.CalculateHash(aFileContent),
                                   new MemoryStream(aFileContent), newFileVersion, pProgress, out sVersionInfo);
        }

        /// <summary>
        /// Stores the stream's content as a file content version and returns the details of the
        /// newest version.
        /// </summary>
        public bool FileWrite(string fileObjId, string description, String vaultName, string fileName, long fileContentSize, string fileContentHash,
                                        Stream pInputStream, bool newFileVersion, ContentTransferEventHandler pProgress, out ContentVersionInfo sFileVersionInfo)
        {
            sFileVersionInfo = new ContentVersionInfo();
            try
            {
                IFile file = Repository.Get<IFile>(fileObjId);
                byte[] fileContent;
                // Length must be known, so pInputStream has to support it; disposing the
                // BinaryReader also disposes the stream it wraps. The cast to int limits the read
                // to int.MaxValue bytes.
                using (var rb = new BinaryReader(pInputStream)) fileContent = rb.ReadBytes((int)pInputStream.Length);

                file.WriteContent(newFileVersion, description, vaultName, fileName, fileContent);
                var versions = file.GetContentVersions();
                // The last entry of GetContentVersions is taken as the version just written.
                ContentVersion newestVersion = versions[versions.Length - 1];
                sFileVersionInfo.Version = newestVersion.Version;
                sFileVersionInfo.Description = newestVersion.Description;
                sFileVersionInfo.FileName = newestVersion.FileName;
                sFileVersionInfo.VaultName = newestVersion.VaultName;
                sFileVersionInfo.CreatedBy = newestVersion.CreatedBy;
                // Timestamps are passed through DateTimeUtils.SerializeUtc, so the reply carries
                // them as strings.
                sFileVersionInfo.CreatedOn = DateTimeUtils.SerializeUtc(newestVersion.CreatedOn);
                sFileVersionInfo.ChangedBy = newestVersion.ChangedBy;
                sFileVersionInfo.ChangedOn = DateTimeUtils.SerializeUtc(newestVersion.ChangedOn);
                sFileVersionInfo.Size = newestVersion.ContentSize;
                sFileVersionInfo.Hash = newestVersion.ContentHash;
                sFileVersionInfo.Uuid = newestVersion.ContentUuid;
                m_Touched?.Invoke(this);
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "File " + fileObjId + " contents saved.");
            return true;
        }

        /// <summary>
        /// Byte-array overload of the upload: computes length and hash, wraps the bytes in a
        /// MemoryStream and returns whatever the stream overload of FileContentUpload returns.
        /// </summary>
        public string FileContentUpload(string folderId, string vaultName, byte[] aFileContent, ContentTransferEventHandler pProgress)
        {
            return ((Ws.IDataService)this).FileContentUpload(folderId, vaultName, aFileContent.Length, Utils.FileUtils.CalculateHash(aFileContent),
                                         new MemoryStream(aFileContent), pProgress);
        }
        #endregion

    }
}
