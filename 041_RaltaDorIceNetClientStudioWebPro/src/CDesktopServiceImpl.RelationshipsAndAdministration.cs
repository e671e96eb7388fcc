/*
 * Implements the service's file content, relationship, copy and move, vault, number range and
 * object search calls on top of the Repository object model. It also holds party, authorization,
 * qualification and policy calls that only log that they are not serviced. Most working calls
 * follow one pattern: they do the repository work inside try, convert model objects to the web
 * info types through Cvt, raise m_Touched after a change, and report through LogWebServiceResult.
 * Copying runs in two phases. CollectAndCheckRec and CopyRecursive first gather folders, objects
 * and relationships into lookup tables, then recreate them with every parent before its children
 * so each copy can find its new parent. The number range and search calls have no catch, so
 * repository exceptions reach their caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
	public partial class CDesktopServiceImpl : FileBasedServiceImplBase, IDataService
	{
		/// <summary>
		/// Stores the uploaded stream as a new file in SessionVaultDirectory, named by a fresh
		/// GUID, and returns that GUID as the content id. It returns null if anything throws.
		/// </summary>
		public string FileContentUpload(string folderId, string vaultName, long fileContentSize, string fileContentHash, 
			Stream pInputStream, ContentTransferEventHandler pProgress)
		{
			try
			{
				// A new GUID per call gives each upload its own file name, so two uploads of the
				// same content never write to the same file.
				string fileContentUuid = Guid.NewGuid().ToString();
				using (FileStream fileStream = System.IO.File.Create(Path.Combine(SessionVaultDirectory, fileContentUuid)))
				{
					int chunkSize = FileTransferChunkSize;
					byte[] chunk = new byte[chunkSize];
					int bytesRead;
					// The buffer is reused, and only bytesRead bytes are written, because the last
					// Read may fill it only partly. For example, with a chunk size of 4096 and a
					// 10000 byte stream, the writes are 4096, 4096 and 1808 bytes, and the next
					// Read returns 0 to end the loop.
					while ((bytesRead = pInputStream.Read(chunk, 0, chunkSize)) > 0)
					{
						fileStream.Write(chunk, 0, bytesRead);
					}
				}

				// m_Touched is raised only after the using block has closed the file, so listeners
				// never see a half-written file.
				if(m_Touched != null)
				{
					m_Touched(this);
				}
				LogWebServiceResult(true, false, "File content saved with uuid [" + fileContentUuid + ".");
				return fileContentUuid;
			}
			catch(Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			// Reached only through the catch, so null is the caller's sign that no content id
			// exists.
			return null;
		}

		/// <summary>
		/// Copies each ContentVersion of the file field by field into a ContentVersionInfo, passing
		/// both timestamps through DateTimeUtils.SerializeUtc. The result is true on every path, so
		/// a failed lookup shows only in the log and in aVersions being null, or holding null
		/// entries if a conversion throws part way.
		/// </summary>
		public bool FileGetContentVersions(string fileObjId, out ContentVersionInfo[] aVersions)
		{
			aVersions = null;
			try
			{
				ContentVersion[] versions = Repository.Get<IFile>(fileObjId).GetContentVersions();
				aVersions = new ContentVersionInfo[versions.Length];
				for(int i = 0; i < versions.Length; i++)
				{
					ContentVersionInfo info = new ContentVersionInfo();
					info.Version = versions[i].Version;
					info.Description = versions[i].Description;
					info.FileName = versions[i].FileName;
					info.VaultName = versions[i].VaultName;
					info.CreatedBy = versions[i].CreatedBy;
					info.CreatedOn = Sdk.Utils.DateTimeUtils.SerializeUtc(versions[i].CreatedOn);
					info.ChangedBy = versions[i].ChangedBy;
					info.ChangedOn = Sdk.Utils.DateTimeUtils.SerializeUtc(versions[i].ChangedOn);
					info.Size = versions[i].ContentSize;
					info.Uuid = versions[i].ContentUuid;
					aVersions[i] = info;
				}
			}
			catch(Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			LogWebServiceResult(true, false, "File versions received.");
			return true;
		}

		public bool FileContentGetInfoByUuid(string uuid, out FileContentInfo pContent)
		{
			// Every field except Uuid gets a fixed placeholder, whatever uuid is passed. Size is
			// -1, and both dates are DateTime.MinValue rendered with ToString.
			pContent = new FileContentInfo();
			pContent.Uuid = uuid;
			pContent.VaultName = "StandardVault";
			pContent.Size = -1;
			pContent.Hash = "N/N";
			pContent.CreatedBy = "N/N";
			pContent.CreatedOn = System.DateTime.MinValue.ToString();
			pContent.ChangedBy = "N/N";
			pContent.ChangedOn = System.DateTime.MinValue.ToString();
			return true;
		}

		public bool FileContentGetUsagesByUuid(string uuid, out FileContentUsage[] aFilesContentUsage)
		{
			aFilesContentUsage = new FileContentUsage[0];	// Not supported, by intention. No client yet.
			return true;
		}

		public bool FileContentGetListByHash(string hash, int maxResults, out FileContentInfo[] aFileContents)
		{
			aFileContents = new FileContentInfo[0];	// Not supported, by intention. No client yet.
			return true;
		}

		public void FileDestroyContentVersion(string fileId, long version)
		{
			try
			{
				// Any failure, such as an unknown fileId or version, is logged and swallowed. The
				// method is void, so the caller gets no signal either way.
				Repository.Get<IFile>(fileId).DestroyContentVersion(version);
				LogWebServiceResult(true, false, string.Format("Version {0} deleted", version));
			}
			catch(Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
		}

		/// <summary>
		/// Resolves the relationship type and both end objects, creates the relationship with an
		/// empty description, then converts the relationship and both ends into sRelInfo.
		/// </summary>
		public bool RelationshipCreate(string relTypeId, string objFromId, string objToId, out RelationshipInfo sRelInfo)
		{
			sRelInfo = new RelationshipInfo();
			try
			{
				IRelType relType = Repository.GetRelTypeById(relTypeId);
				IObject objFrom = Repository.GetObject(objFromId);
				IObject objTo = Repository.GetObject(objToId);

				// The result is built in a separate nfo and assigned only when complete. If a
				// lookup or conversion throws, sRelInfo stays the empty RelationshipInfo from the
				// first line instead of being half filled.
				RelationshipInfo nfo = new RelationshipInfo();
				IRelationship rel = relType.CreateRelationship(objFrom, objTo, "");
				Cvt.RelationshipMd2Ws(ref nfo, rel);
				nfo.ObjectFrom = new ObjectInfo();
				Cvt.ObjectMd2Ws(ref nfo.ObjectFrom, objFrom);
				nfo.ObjectTo = new ObjectInfo();
				Cvt.ObjectMd2Ws(ref nfo.ObjectTo, objTo);
				sRelInfo = nfo;

				// m_Touched fires only when creation and conversion both succeeded, because an
				// exception skips this line.
				if (m_Touched != null) { m_Touched(this); }
			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			LogWebServiceResult(true, false, "Relationship " + relTypeId + " created.");
			return true;
		}

		/// <summary>
		/// Resolves the type by name and delegates to RelationshipCreate, which does the
		/// conversion, raises m_Touched and writes the success log. A failed name lookup is logged
		/// here, and sRelInfo stays empty.
		/// </summary>
		public bool RelationshipCreateByTypeName(string relTypeName, string objFromId, string objToId, out RelationshipInfo sRelInfo)
		{
			sRelInfo = new RelationshipInfo();
			try
			{
				IRelType relType = Repository.GetRelTypeByName(relTypeName);
				this.RelationshipCreate(relType.Id, objFromId, objToId, out sRelInfo);
			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			return true;
		}

		public bool RelationshipDestroy(string relId)
		{
			try
			{
				// The lookup and Destroy share one try, so an unknown id and a failed destroy are
				// logged the same way. m_Touched is skipped in both cases.
				IRelationship rel = Repository.GetRelationship(relId);
				rel.Destroy();
				if (m_Touched != null) { m_Touched(this); }
			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			LogWebServiceResult(true, false, "Relationship " + relId + " deleted.");
			return true;
		}

		public bool RelationshipUpdate(RelationshipInfo sInfo)
		{
			try
			{
				IRelationship rel = Repository.GetRelationship(sInfo.Id);
				// Only Description is written back to the relationship; the other fields of sInfo
				// are not applied here.
				rel.Description = sInfo.Description;
				if (m_Touched != null) { m_Touched(this); }
			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			LogWebServiceResult(true, false, "Relationship [" + sInfo.Id + "] updated");
			return true;
		}

		/// <summary>
		/// Converts each attribute value of the relationship into an AttrValueInfo. The value is
		/// converted according to the value type of its attribute type, and IsValueAssigned is
		/// carried over, so unassigned values can be told apart. aAttrValues stays null if the
		/// relationship lookup throws.
		/// </summary>
		public bool RelationshipGetAttrValues(string relId, out AttrValueInfo[] aAttrValues)
		{
			aAttrValues = null;
			try
			{
				IRelationship relationship = Repository.GetRelationship(relId);
				RelAttrValue[] relAttrValues = relationship.GetAttrValues();

				aAttrValues = new AttrValueInfo[relAttrValues.Length];
				for (int i = 0; i < relAttrValues.Length; i++)
				{
					AttrValueInfo attrValue = new AttrValueInfo();
					attrValue.AttrDefId = relAttrValues[i].AttrDef.Id;
					attrValue.AttrTypeId = relAttrValues[i].AttrDef.GetAttrType().Id;
					attrValue.ValueType = Cvt.AttrValueTypeMd2Ws(relAttrValues[i].AttrDef.AttrType.ValueType);
					attrValue.Value = Cvt.AttrValueMd2Ws(relAttrValues[i].AttrDef.GetAttrType().ValueType, relAttrValues[i].Value);
					attrValue.IsValueAssigned = relAttrValues[i].IsValueAssigned;
					aAttrValues[i] = attrValue;
				}

			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			LogWebServiceResult(true, false, "Relationship [" + relId + "] info received");
			return true;
		}

		/// Set relationship attribute values
		public bool RelationshipSetAttrValues(string relId, AttrValueInfo[] aAttrValues)
		{
			try
			{
				IRelationship relationship = Repository.GetRelationship(relId);
				RelAttrValue[] relAttrValues = relationship.GetAttrValues();

				// Merges by attribute definition id. Each existing value is replaced by the first
				// entry in aAttrValues with the same AttrDefId. Existing values with no match keep
				// their current value, and entries with no matching definition are ignored. For
				// example, with existing A, B and C and input B and D, only B changes.
				for (int i = 0; i < relAttrValues.Length; i++)
				{
					bool bFound = false;
					// bFound ends the inner search at the first match, so a duplicate AttrDefId in
					// the input is ignored after its first occurrence.
					for (int n = 0; n < aAttrValues.Length && !bFound; n++)
					{
						if (aAttrValues[n].AttrDefId == relAttrValues[i].AttrDef.Id)
						{
							// #INFO Don't use setters for Value and IsValueAssigned properties
							// since enclosing array has to be applied, instead of temporary array element.
							relAttrValues[i].Value = Cvt.AttrValueWs2Md(
								relAttrValues[i].AttrDef.GetAttrType().ValueType, aAttrValues[n].Value);
							relAttrValues[i].IsValueAssigned = aAttrValues[n].IsValueAssigned;
							bFound = true;
						}
					}
				}
				// The whole array goes back in one call, so unmatched entries are written again
				// with their unchanged values.
				relationship.SetAttrValues(relAttrValues);
				if (m_Touched != null) { m_Touched(this); }
			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			LogWebServiceResult(true, false, "Attributes set.");
			return true;
		}

		public bool RelationshipGetInfo(string relId, out RelationshipInfo sRelInfo)
		{
			sRelInfo = new RelationshipInfo();
			try
			{
				IRelationship relationship = Repository.GetRelationship(relId);
				// Both end objects are fetched before any conversion, so an unresolvable end fails
				// before sRelInfo is filled.
				IObject objFrom = relationship.GetObject(Core.Model.Direction.From);
				IObject objTo = relationship.GetObject(Core.Model.Direction.To);

				sRelInfo = new RelationshipInfo();
				Cvt.RelationshipMd2Ws(ref sRelInfo, relationship);
				sRelInfo.ObjectFrom = new ObjectInfo();
				Cvt.ObjectMd2Ws(ref sRelInfo.ObjectFrom, objFrom);
				sRelInfo.ObjectTo = new ObjectInfo();
				Cvt.ObjectMd2Ws(ref sRelInfo.ObjectTo, objTo);
			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, "Failed finding relationship with id [" + relId + "] - " + e.Message);
			}
			LogWebServiceResult(true, false, "Relationship [" + relId + "] info received");
			return true;
		}

		/// <summary>
		/// Walks a folder subtree depth first and records it into the shared tables. dcFolders maps
		/// each folder id to its parent's id, alFolderSequence gets each folder before any of its
		/// children, and dcObjects maps each contained object to the folder holding it.
		/// </summary>
		void CollectAndCheckRec(IFolder pFolder, int authLevel, IDictionary dcFolders, ArrayList alFolderSequence, 
			IDictionary dcObjects, IDictionary dcCheckedFolders)
		{
			// dcCheckedFolders is used as a set, with null as every value, so the Contains check
			// only avoids rewriting a key that is already there.
			if (dcCheckedFolders.Contains(pFolder.Id) == false)
			{
				dcCheckedFolders[pFolder.Id] = null;
			}
			// The top folder's parent is recorded too, even though it is not copied. CopyRecursive
			// then sees that this parent is not itself a key of dcFolders and places the top
			// folder's copy directly in the target folder.
			dcFolders[pFolder.Id] = pFolder.GetParentFolder().Id;
			// The id is appended before recursing, which is what puts every parent ahead of its
			// children in the sequence.
			alFolderSequence.Add(pFolder.Id);
			foreach (IObject pObject in pFolder.GetObjects())
			{
				dcObjects[pObject.Id] = pFolder.Id;
			}
			foreach (IFolder cFolder in pFolder.GetChildFolders())
			{
				CollectAndCheckRec(cFolder, authLevel, dcFolders, alFolderSequence, dcObjects, dcCheckedFolders);
			}
		}

        /// <summary>
        /// Copies the selected folders, with all nested folders and objects, plus the selected
        /// single objects into targetFolderId. Relationships whose two ends are both being copied
        /// are rebuilt between the copies. All lookups happen first; folders are then created, then
        /// objects, then relationships, because each step needs the id maps filled by the step
        /// before it.
        /// </summary>
        private void CopyRecursive(string[] aFolderIds, string[] aObjectIds, string targetFolderId)
		{
			// required security level for copying
            int authLevel = AuthorizationLevel.Read;

            // create collections for checking, copying and remembering relation between ids
            IDictionary dcCheckedFolders = new Hashtable();

            // dcFolders maps a collected folder id to its source parent id, and alFolderSequence
            // keeps the collected folders in parent-first order.
            IDictionary dcFolders = new Hashtable();
            ArrayList alFolderSequence = new ArrayList();

            // dcObjects maps each object to copy to its source folder id, or to null for an object
            // selected on its own. alObjectSequence collects relationship ids.
            IDictionary dcObjects = new Hashtable();
            ArrayList alObjectSequence = new ArrayList();

            // dcCopiedObjects maps each source object id to the id of its copy and is filled by
            // the object copy step.
            IDictionary dcCopiedObjects = new Hashtable();	// <string, string>

			// collect and check all objects to be copied
			// -----------------------------------------------------
			foreach (string objectId in aObjectIds)
			{
				IObject pObject = Repository.GetObject(objectId);
                string folderId = pObject.GetFolder().Id;
                if (!dcCheckedFolders.Contains(folderId))
                {
                    dcCheckedFolders[folderId] = null;
                }
                // Null marks a directly selected object, which is later copied straight into
                // targetFolderId. Objects are collected before the folder walk, so an object that
                // also lies inside a selected folder is overwritten with that folder's id and
                // copied once, into the folder's copy.
                dcObjects[objectId] = null;
			}

            // collect and check all folders to be copied
            // -----------------------------------------------------
            foreach (string folderId in aFolderIds)
            {
                IFolder pFolder = Repository.GetFolder(folderId);
                CollectAndCheckRec(pFolder, authLevel, dcFolders, alFolderSequence, dcObjects, dcCheckedFolders);
            }

            // collect the relationships between objects to be copied
            // -----------------------------------------------------
            foreach (string objectId in dcObjects.Keys)
            {
                IObject pObject = Repository.GetObject(objectId);
                // Only forward relationships are taken, and only when their To end is also being
                // copied. The From end is the object itself, so both ends will have entries in
                // dcCopiedObjects. Relationships that lead outside the selection are not copied.
                // Taking only the forward direction means each relationship is found once, from
                // its From object.
                IRelationship[] aRelationships = pObject.GetRelationships(Core.Model.RelDirection.Forward);
                foreach (IRelationship pRelationship in aRelationships)
                {
                    if (dcObjects.Contains(pRelationship.GetObject(Core.Model.Direction.To).Id))
                    {
                        alObjectSequence.Add(pRelationship.Id);
                    }
                }
            }

            // Maps source folder ids to their new copies and is filled in alFolderSequence order.
            IDictionary dcNewFolders = new Hashtable();

            // copy folders
            // -----------------------------------------------------
            foreach (string folderId in alFolderSequence)
            {
                string sourceParentFolderId = (string) dcFolders[folderId];
                // A folder goes under its parent's copy when that parent was collected; otherwise
                // it goes into targetFolderId. For example, copying folder A with child B into T
                // gives the sequence A, B. A's parent is not collected, so A' is created in T. B's
                // parent A is collected, so B' is created in dcNewFolders[A], which is A'.
                string targetParentFolderId = (dcFolders.Contains(sourceParentFolderId)) ? 
					(string)dcNewFolders[sourceParentFolderId] : targetFolderId;

                // A collected parent with no copy yet yields null here. The parent-first order of
                // alFolderSequence keeps this from happening within one walk.
                if (targetParentFolderId == null)
                {
                    throw new ApplicationException("Internal error: parentId == null");
                }
				
                IFolder pSourceFolder = Repository.GetFolder(folderId);
                IFolder pTargetParentFolder = Repository.GetFolder(targetParentFolderId);
                IFolder pTargetFolder = pTargetParentFolder.CreateChild(pSourceFolder.Name, pSourceFolder.Description);
                // Recorded under the source id so that children later in the sequence, and the
                // objects inside this folder, can find their target.
                dcNewFolders[pSourceFolder.Id] = pTargetFolder.Id;
            }

            // copy objects
            // -----------------------------------------------------
            foreach (string objectId in dcObjects.Keys)
            {
                string folderId = (string)dcObjects[objectId];
                // Null sends an object to targetFolderId; otherwise it goes to the copy of its
                // source folder, which the folder loop has already created.
                string targetFolderId2 = (folderId != null) ? (string)dcNewFolders[folderId] : targetFolderId;

                if (targetFolderId2 == null)
                {
                    throw new ApplicationException("Internal error: folderId == null");
                }

                IObject pSourceObject = Repository.GetObject(objectId);
                IFolder pTargetFolder = Repository.GetFolder(targetFolderId2);
                IObject pTargetObject = pSourceObject.CopyTo(pTargetFolder);
                // Both end objects of a relationship are copied in this step, so the relationship
                // step can resolve both copies through this map.
                dcCopiedObjects[pSourceObject.Id] = pTargetObject.Id;
            }

            // copy relationships
            // -----------------------------------------------------
            foreach (string relationshipId in alObjectSequence)
            {
                IRelationship pSourceRelationship = Repository.GetRelationship(relationshipId);
                IObject pSourceObjectFrom = pSourceRelationship.GetObject(Core.Model.Direction.From);
                IObject pSourceObjectTo = pSourceRelationship.GetObject(Core.Model.Direction.To);
                IObject pTargetObjectFrom = Repository.GetObject((string)dcCopiedObjects[pSourceObjectFrom.Id]);
                IObject pTargetObjectTo = Repository.GetObject((string)dcCopiedObjects[pSourceObjectTo.Id]);
                // The new relationship gets the source type and description. The source attribute
                // value array is then applied to it as is.
                IRelationship pTargetRelationship = pSourceRelationship.GetRelType().CreateRelationship(pTargetObjectFrom, pTargetObjectTo, pSourceRelationship.Description);
                RelAttrValue[] vSourceRelationshipAttrs = pSourceRelationship.GetAttrValues();
                pTargetRelationship.SetAttrValues(vSourceRelationshipAttrs);
            }
        }

        /// <summary>
        /// Runs the whole copy and raises m_Touched only if it finished. If it fails part way,
        /// folders and objects already created remain, since this method only logs the exception.
        /// </summary>
        public bool ServiceCopy(string[] aFolderIds, string[] aObjectIds, string targetFolderId)
        {
            try
            {
                CopyRecursive(aFolderIds, aObjectIds, targetFolderId);

                if (m_Touched != null) { m_Touched(this); }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "...copying completed.");
            return true;
        }

        /// <summary>
        /// Moves each selected folder, then each selected object, directly into the target folder.
        /// The target is resolved once before any move, so if resolving it throws, nothing has
        /// moved yet.
        /// </summary>
        private void MoveRecursive(string[] aFolderIds, string[] aObjectIds,  string targetFolderId)
		{
			IDictionary dcFolderIds = new Hashtable();

			foreach (string objectId in aObjectIds)
			{
				IObject objObject = Repository.GetObject(objectId);

				string folderId = objObject.GetFolder().Id;
				if(dcFolderIds.Contains(folderId) == false)
				{
					dcFolderIds[folderId] = null;
				}
			}

			foreach (string folderId in aFolderIds)
			{
				if (dcFolderIds.Contains(folderId) == false)
				{
					dcFolderIds[folderId] = null;
				}
			}

			IFolder objTargetFolder = Repository.GetFolder(targetFolderId);

            foreach (string folderId in aFolderIds)
            {
                IFolder pSourceFolder = Repository.GetFolder(folderId);
                pSourceFolder.MoveTo(objTargetFolder);
            }

			foreach(string objectId in aObjectIds)
			{
				IObject objObject = Repository.GetObject(objectId);
				objObject.MoveTo(objTargetFolder);
			}
        }

        /// <summary>
        /// Like ServiceCopy, a failure is logged and swallowed, and moves done before it stay in
        /// effect.
        /// </summary>
        public bool ServiceMove(string[] aFolderIds, string[] aObjectIds, string targetFolderId)
        {
            try
            {
                MoveRecursive(aFolderIds, aObjectIds, targetFolderId);

                if (m_Touched != null) { m_Touched(this); }
            }
            catch (Exception e)
            {
                LogWebServiceResult(false, true, e.Message);
            }
            LogWebServiceResult(true, false, "...moving completed.");
            return true;
        }

        /// <summary>
        /// Not serviced by this implementation; the call is logged as failed.
        /// </summary>
        public bool VaultUpdate(VaultInfo sVaultInfo)
        {
            LogWebServiceResult(false, true, "VaultUpdate - The method is not serviced.");
            return false;
        }
        /// <summary>
        /// Not serviced by this implementation; the call is logged as failed.
        /// </summary>
        public bool VaultDelete(string vaultId)
        {
            LogWebServiceResult(false, true, "VaultDelete - The method is not serviced.");
            return false;
        }
        /// <summary>
        /// Returns a hard coded vault list 0..Standard.
        /// </summary>
        public bool VaultGetList(out VaultInfo[] aVaults)
        {
            VaultInfo sVault = new VaultInfo();
            sVault.Id = "0";
            sVault.Name = "StandardVault";
            sVault.DisplayName = "Standard Vault";
            sVault.VaultType = VaultType.FileVault;
            aVaults = new VaultInfo[] { sVault };
            LogWebServiceResult(true, false, "...vaults received.");
            return true;
        }
        /// <summary>
        /// Not serviced by this implementation; the call is logged as failed.
        /// </summary>
        public bool VaultCreate(string name, string displayName, string description, VaultType vaultType, out string vaultId)
        {
            vaultId = null;
            LogWebServiceResult(false, true, "VaultCreate - The method is not serviced.");
            return false;
        }
        /// <summary>
        /// Returns the hard coded vault, since it is the only one that is being served.
        /// </summary>
        public bool VaultGetInfo(string vaultId, out VaultInfo sVaultInfo)
        {
            sVaultInfo = new VaultInfo();
            // Only id "0" is known. Any other id returns false with an empty VaultInfo and writes
            // no log entry.
            if (vaultId != "0")
            {
                return false;
            }
            VaultInfo[] aVaults;
            // Reuses VaultGetList so that both calls report the same single vault.
            this.VaultGetList(out aVaults);
            sVaultInfo = aVaults[0];
            LogWebServiceResult(true, false, "Vault details received.");
            return true;
        }
        /// <summary>
        /// Not serviced by this implementation; the call is only logged.
        /// </summary>
        public bool VaultSetParameters(string vaultId, VaultParameter[] sVaultParams)
        {
            LogWebServiceResult(false, true, "VaultSetParameters - The method is not serviced.");
            return true;
        }
        /// <summary>
        /// Not serviced by this implementation; the call is only logged.
        /// </summary>
        public bool VaultGetParameters(string vaultId, out VaultParameter[] sVaultParams)
        {
            LogWebServiceResult(false, true, "VaultGetParameters - The method is not serviced.");
            sVaultParams = null;
            return true;
        }

		/// <summary>
		/// Creates the range through the repository and hands back its new id. Without a catch, any
		/// repository exception reaches the caller.
		/// </summary>
		public bool NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id)
		{
			INumberRange numberRange = Repository.CreateNumberRange(name, displayName, description, minValue, maxValue);
			id = numberRange.Id;
			LogWebServiceResult(true, false, "NumberRange " + id + " created.");
			return true;
		}

		public bool NumberRangeUpdate(NumberRangeInfo sNumberRangeInfo)
		{
			// Copies the fields of the info onto the existing range one by one. An id that does
			// not resolve fails before any field is set.
			INumberRange numberRange = Repository.GetNumberRangeById(sNumberRangeInfo.Id);
			numberRange.Name = sNumberRangeInfo.Name;
			numberRange.DisplayName = sNumberRangeInfo.DisplayName;
			numberRange.Description = sNumberRangeInfo.Description;
			numberRange.MinValue = sNumberRangeInfo.MinValue;
			numberRange.MaxValue = sNumberRangeInfo.MaxValue;
			LogWebServiceResult(true, false, "NumberRange [" + sNumberRangeInfo.Id + "] updated");
			return true;
		}

		public bool NumberRangeDelete(string id)
		{
			INumberRange numberRange = Repository.GetNumberRangeById(id);
			numberRange.Destroy();
			LogWebServiceResult(true, false, "NumberRange [" + id + "] deleted");
			return true;
		}

		public bool NumberRangeReset(string id)
		{
			INumberRange numberRange = Repository.GetNumberRangeById(id);
			numberRange.Reset();
			LogWebServiceResult(true, false, "NumberRange [" + id + "] resetted");
			return false;
		}

		public bool NumberRangeGetList(out NumberRangeInfo[] aNumberRanges)
		{
			INumberRange[] numberRanges = Repository.GetNumberRanges();
			// Projects each repository range onto a NumberRangeInfo with the same six fields.
			// ToArray runs the query at once, so the result does not depend on later repository
			// changes.
			var nrInfos =
				from nr in numberRanges
				select new NumberRangeInfo { Id = nr.Id, Name = nr.Name, DisplayName = nr.DisplayName, Description = nr.Description, MinValue = nr.MinValue, MaxValue = nr.MaxValue };
			aNumberRanges = nrInfos.ToArray();
			LogWebServiceResult(true, false, "...NumberRanges received.");
			return true;
		}

		public bool NumberRangeGetInfo(string id, out NumberRangeInfo sNumberRangeInfo)
		{
			INumberRange numberRange = Repository.GetNumberRangeById(id);
			sNumberRangeInfo = new NumberRangeInfo { Id = numberRange.Id, Name = numberRange.Name, DisplayName = numberRange.DisplayName, Description = numberRange.Description, MinValue = numberRange.MinValue, MaxValue = numberRange.MaxValue };
			LogWebServiceResult(true, false, "NumberRange [" + id + "] retrieved");
			return true;
		}

		public bool NumberRangeGetNextValuePreviews(string[] aIds, out long[] aPreviewValues)
		{
			// Returns one preview per id, in the order of aIds. An empty aIds gives an empty
			// array.
			aPreviewValues = aIds.Select(id => Repository.GetNumberRangeById(id).NextValuePreview).ToArray();
			LogWebServiceResult(true, false, "NumberRange previews received");
			return true;
		}

		public bool NumberRangeGetNextValueBlock(string id, int blockSize, out long value)
		{
			INumberRange numberRange = Repository.GetNumberRangeById(id);
			// value is whatever GetNextValueBlock returns for blockSize; this method adds no
			// interpretation.
			value = numberRange.GetNextValueBlock(blockSize);
			LogWebServiceResult(true, false, "NumberRange [" + id + "] value received");
			return true;
		}

		/// <summary>
		/// Searches objects of one type by name and attribute values and converts each hit through
		/// Cvt. Only equality criteria take effect. Other query kinds, and description criteria,
		/// are logged and then handled as described below.
		/// </summary>
		public bool SearchObjects(string folderId, QueryInfo sQueryInfo, int maxResults, out ObjectInfo[] aSearchResult)
		{
			aSearchResult = null;
			List<ObjectInfo> objectInfos = new List<ObjectInfo>();

			IObjType objType = Repository.GetObjTypeByName(sQueryInfo.ObjTypeName);
			// An empty or null folderId means the search starts at the root folder with
			// FindRange.Global; otherwise it runs in that folder with FindRange.Folder.
			IFolder referenceFolder = Repository.GetRootFolder();
			if (!string.IsNullOrEmpty(folderId))
			{
				referenceFolder = Repository.GetFolder(folderId);
			}

			List<Sdk.Utils.Pair<IAttrDef, object>> attributeCriteria = new List<Sdk.Utils.Pair<IAttrDef, object>>();
			foreach (QueryAttrValueInfo attrQuery in sQueryInfo.AttrQueries)
			{
				// A query type other than Equal is only logged. The criterion is still added below
				// and is matched as equality.
				if (attrQuery.QueryType != AttrQueryType.Equal)
				{
					LogWebServiceResult(false, true, "SearchObjects - Service method doesn't support searching by AttrQueryType '" + attrQuery.QueryType.ToString() + "'. Only 'Equal' is supported.");
				}
				// Only the first value of a criterion is used, and null stands for a criterion
				// with no values.
				string attrValue = null;
				if (attrQuery.AttrValues != null && attrQuery.AttrValues.Length > 0)
				{
					attrValue = attrQuery.AttrValues[0];
				}
				// The attribute definition is looked up on the type named as its declaring type,
				// which may differ from the searched type.
				attributeCriteria.Add(new Sdk.Utils.Pair<IAttrDef, object>(
					Repository.GetObjTypeByName(attrQuery.AttrDefDeclTypeName).GetAttrDefByName(attrQuery.AttrDefName), attrValue));
			}

			string objName = null;
			if (sQueryInfo.ObjName.AttrValues != null && sQueryInfo.ObjName.AttrValues.Length > 0)
			{
				// A name criterion that is not Equal leaves objName null, so the search then does
				// not filter by name at all.
				if (sQueryInfo.ObjName.QueryType != AttrQueryType.Equal)
				{
					LogWebServiceResult(false, true, "SearchObjects - Service method doesn't support searching by AttrQueryType '" + sQueryInfo.ObjName.QueryType.ToString() + "'. Only 'Equal' is supported.");
				}
				else
				{
					objName = sQueryInfo.ObjName.AttrValues[0];
				}
			}

			// A description criterion is logged and otherwise ignored.
			if (sQueryInfo.ObjDescription.AttrValues != null && sQueryInfo.ObjDescription.AttrValues.Length > 0)
			{
				LogWebServiceResult(false, true, "SearchObjects - Service method doesn't support searching by Description");
			}
			FindRange findRange = string.IsNullOrEmpty(folderId) ? FindRange.Global : FindRange.Folder;

			foreach (var obj in Sdk.Utils.ModelUtils.GetObjectsWithAttributeValues(Repository, objType, true, findRange, referenceFolder, objName, attributeCriteria, maxResults))
			{
				ObjectInfo objectInfo = new ObjectInfo();
				Cvt.ObjectMd2Ws(ref objectInfo, obj);
				objectInfos.Add(objectInfo);
			}
			aSearchResult = objectInfos.ToArray();

			return true;
		}

		// -------------------------------------------------------------------------------
		// Party
		// -------------------------------------------------------------------------------
		public bool PartyCreate(string partyId, PartyType partyType, string description, string password, bool noPassword, string externalId)
		{
			// The party calls that change something log the call as not serviced and return false
			// without touching the repository.
			LogWebServiceResult(false, true, "PartyCreate - The method is not serviced.");
			return false;
		}

		public bool PartyDelete(string partyId)
		{
			LogWebServiceResult(false, true, "PartyDelete - The method is not serviced.");
			return false;
		}

		public bool PartyInclude(string superId, string subId)
		{
			LogWebServiceResult(false, true, "PartyInclude - The method is not serviced.");
			return false;
		}

		public bool PartyRemove(string superId, string subId)
		{
			LogWebServiceResult(false, true, "PartyRemove - The method is not serviced.");
			return false;
		}

		public bool PartyChangePwd(string partyId, string password, bool noPassword)
		{
			LogWebServiceResult(false, true, "PartyChangePwd - The method is not serviced.");
			return false;
		}

		public bool PartyGetInfo(string partyId, out PartyInfo sParty)
		{
			// The lookup calls still assign an empty PartyInfo, because an out parameter must be
			// set before returning, and they report false.
			sParty = new PartyInfo();
			LogWebServiceResult(false, true, "PartyGetDetail - The method is not serviced.");
			return false;
		}

		public bool PartyGetInfoByName(string partyName, out PartyInfo sParty)
		{
			sParty = new PartyInfo();
			LogWebServiceResult(false, true, "PartyGetDetail - The method is not serviced.");
			return false;
		}

		public bool PartyGetList(PartyRole partyRole, string basePartyId, out PartyInfo[] aParty)
		{
			// List calls return an empty array with true and log with both flags false, unlike the
			// mutating calls, which pass true as the second flag.
			aParty = new PartyInfo[0];
			LogWebServiceResult(false, false, "PartyGetList - The method is not serviced. Returned no parties");
			return true;
		}

		public bool PartyUpdate(PartyInfo sParty)
		{
			LogWebServiceResult(false, true, "PartyUpdate - The method is not serviced.");
			return false;
		}

		// -------------------------------------------------------------------------------
		// Model management
		// -------------------------------------------------------------------------------
		public void ServiceImportDevelopmentModel()
		{
			try
			{
				byte[] developmentModelData = null;
				// GetManifestResourceStream returns null when no resource has that name. The
				// resulting NullReferenceException is caught below and logged.
				using (Stream inputStream = typeof(Domain.Development.BusinessObjects.DevelopmentConstants).Assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.Development.ModelXml.IceNet.Development.icemodel"))
				{
					// The whole embedded model is read into one array sized from the stream
					// length, then passed to PackageImportXml.
					developmentModelData = new byte[inputStream.Length];
					inputStream.Read(developmentModelData, 0, (int)inputStream.Length);
				}
				PackageImportXml(developmentModelData, false, false, false, false);
			}
			catch (Exception e)
			{
				LogWebServiceResult(false, true, e.Message);
			}
			LogWebServiceResult(true, false, "Development Data Model imported/updated.");
		}

		// -------------------------------------------------------------------------------
		// Common authorization management
		// -------------------------------------------------------------------------------

		public bool SysAuthItemGetList(out SysAuthItemInfo[] authInfo)
		{
			// Returns no authorization items but reports success, so callers see an empty list
			// rather than an error.
			authInfo = new SysAuthItemInfo[0];
			LogWebServiceResult(false, false, "SysAuthItemGetList - The method is not serviced. Returned no authorizations");
			return true;
		}

		public bool SysAuthCreate(string id, string description)
		{
			LogWebServiceResult(false, true, "SysAuthCreate - The method is not serviced.");
			return false;
		}

		public bool SysAuthDestroy(string id)
		{
			LogWebServiceResult(false, true, "SysAuthDestroy - The method is not serviced.");
			return false;
		}

		public bool SysAuthUpdate(SysAuthItemInfo sSysAuthItemInfo)
		{
			LogWebServiceResult(false, true, "SysAuthUpdate - The method is not serviced.");
			return false;
		}

		// -------------------------------------------------------------------------------
		// Qualification management
		// -------------------------------------------------------------------------------
		public string QualificationCreate(string id, string displayName, string description)
		{
			LogWebServiceResult(false, true, "QualificationCreate - The method is not serviced.");
			// Returns an empty string in place of a new id, which is the only failure signal from
			// this string-returning call.
			return "";
		}

		public bool QualificationDestroy(string id)
		{
			LogWebServiceResult(false, true, "QualificationDestroy - The method is not serviced.");
			return false;
		}

		public bool QualificationGetList(out QualificationInfo[] authInfo)
		{
			authInfo = new QualificationInfo[0];
			LogWebServiceResult(false, false, "QualificationGetList - The method is not serviced. Returned no authorizations");
			return true;
		}

		public bool QualificationUpdate(QualificationInfo sQualificationInfo)
		{
			LogWebServiceResult(false, true, "QualificationUpdate - The method is not serviced.");
			return false;
		}

		public bool QualificationGetList(AuthItemType itemType, string folderId, out QualificationRecord[] pQualificationRecord)
		{
			// This overload returns false with its empty array, while the parameterless list
			// overload returns true.
			pQualificationRecord = new QualificationRecord[0];
			LogWebServiceResult(false, true, "QualificationGetList - The method is not serviced.");
			return false;
		}

		public bool QualificationSetAssignment(string qualificationName, AuthItemType itemType, string id, string partyName, bool propagation)
		{
			LogWebServiceResult(false, false, "SetQualificationAssignment - The method is not serviced. Returned dummy level");
			return false;
		}

		public bool QualificationRemoveAssignment(string qualificationName, AuthItemType itemType, string id, string partyName, bool propagation)
		{
			LogWebServiceResult(false, false, "RemoveQualificationAssignment - The method is not serviced. Returned dummy level");
			return false;
		}

		// -------------------------------------------------------------------------------
		// Policy class management
		// -------------------------------------------------------------------------------
		public string PolicyClassCreate(string name, string displayName, string description)
		{
			LogWebServiceResult(false, true, "PolicyClassCreate - The method is not serviced.");
			return "";
		}

		public bool PolicyClassDestroy(string id)
		{
			LogWebServiceResult(false, true, "PolicyClassDestroy - The method is not serviced.");
			return false;
		}

		public bool PolicyClassUpdate(PolicyClassInfo policyClassUpdateInfo)
		{
			LogWebServiceResult(false, true, "PolicyClassUpdate - The method is not serviced.");
			return false;
		}

		public bool PolicyClassGetById(string id, out PolicyClassInfo policyClassInfo)
		{
			policyClassInfo = new PolicyClassInfo();
			LogWebServiceResult(false, true, "PolicyClassGetById - The method is not serviced.");
			return false;
		}

		public bool PolicyClassGetList(out PolicyClassInfo[] policyClasses)
		{
			// Array.Empty returns a shared zero-length array, so no new array is allocated per
			// call.
			policyClasses = System.Array.Empty<PolicyClassInfo>();
			LogWebServiceResult(false, false, "PolicyClassGetList - The method is not serviced. Returned no policy classes");
			return true;
		}

		public bool PolicyClassGetPolicies(string policyClassId, out PolicyInfo[] policies)
		{
			policies = System.Array.Empty<PolicyInfo>();
			LogWebServiceResult(false, false, "PolicyClassGetPolicies - The method is not serviced. Returned no policy classes");
			return true;
		}

		// -------------------------------------------------------------------------------
		// Policy management
		// -------------------------------------------------------------------------------
		public string PolicyCreate(string name, string description, string policyClassId)
		{
			LogWebServiceResult(false, true, "PolicyCreate - The method is not serviced.");
			return "";
		}

		public bool PolicyDestroy(string id)
		{
			LogWebServiceResult(false, true, "PolicyDestroy - The method is not serviced.");
			return false;
		}

		public bool PolicyUpdate(PolicyInfo policyUpdateInfo)
		{
			LogWebServiceResult(false, true, "PolicyUpdate - The method is not serviced.");
			return false;
		}

		public bool PolicyGetById(string id, out PolicyInfo policyInfo)
		{
			policyInfo = new PolicyInfo();
			LogWebServiceResult(false, true, "PolicyGetById - The method is not serviced.");
			return false;
		}

		public bool PolicyGetList(out PolicyInfo[] policies)
		{
			policies = System.Array.Empty<PolicyInfo>();
			LogWebServiceResult(false, false, "PolicyGetList - The method is not serviced. Returned no policies");
			return true;
		}

		public bool PolicyGetObjects(string policyId, int maxCount, out ObjectInfo[] policyObjects, out int totalCount)
		{
			policyObjects = System.Array.Empty<ObjectInfo>();
			// totalCount is set to 0 so that it matches the empty policyObjects array.
			totalCount = 0;
			LogWebServiceResult(false, false, "PolicyGetObjects - The method is not serviced. Returned no objects");
			return true;
		}

		public bool PolicyAddObject(string policyId, string objectId)
		{
			LogWebServiceResult(false, true, "PolicyAddObject - The method is not serviced.");
			return false;
		}

		public bool PolicyRemoveObject(string policyId, string objectId)
		{
			LogWebServiceResult(false, true, "PolicyRemoveObject - The method is not serviced.");
			return false;
		}
	}
}
