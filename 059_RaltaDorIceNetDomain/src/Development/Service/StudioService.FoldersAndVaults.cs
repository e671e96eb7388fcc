using System;
namespace RaltaDor.IceNet.Domain.Development.Service
{
	public partial class StudioService: RaltaDor.IceNet.Sdk.Service.IceNetService
	{
		/// <summary>
		/// Retrieves the data of a relationship including both connected objects.
		/// 
		/// The caller must have the following permissions:
		/// folder of both objects: [ReadPermission]
		/// </summary>
		/// <param name="relId">(filled-in by the client) Id: ID of relationship</param>
		/// <param name="sRelInfo">(filled-in by the service) RelationshipInfo: Relationship data</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the data of a relationship including both connected objects.")]
		public void RelationshipGetInfo([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string relId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("RelationshipInfo")] out RelationshipInfo sRelInfo)
		{
			sRelInfo = new RelationshipInfo();

			// get relationship
			RaltaDor.IceNet.Core.Model.IRelationship rel = this.Repository.GetRelationship(relId);

			RaltaDor.IceNet.Core.Model.IObject objFrom = rel.GetObject(RaltaDor.IceNet.Core.Model.Direction.From);
			RaltaDor.IceNet.Core.Model.IObject objTo = rel.GetObject(RaltaDor.IceNet.Core.Model.Direction.To);

			// check authorization
			this.CheckAuthorization(objFrom.Folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);
			this.CheckAuthorization(objTo.Folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);

			// Ausgabeparameter besetzen:

			// convert relationship
			StudioServiceConvert.RelationshipMd2Ws(ref sRelInfo, rel);

			// refer objects
			sRelInfo.ObjFrom = new ObjectInfoEx();

			// convert object
			StudioServiceConvert.ObjectMd2Ws(ref sRelInfo.ObjFrom, objFrom);

			// refer objects
			sRelInfo.ObjTo = new ObjectInfoEx();

			// convert object
			StudioServiceConvert.ObjectMd2Ws(ref sRelInfo.ObjTo, objTo);
		}


		/// <summary>
		/// Retrieves the attribute values of a relationship.
		/// </summary>
		/// <param name="relId">(filled-in by the client) Id: ID of relationship</param>
		/// <param name="aAttrValues">(filled-in by the service) AttrValueList: List of attribute values</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the attribute values of a relationship.")]
		public void RelationshipGetAttrValues([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string relId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("AttrValueList")] out AttrValueInfo[] aAttrValues)
		{
			// array of attribute values
			aAttrValues = null;

			// get relationship
			RaltaDor.IceNet.Core.Model.IRelationship rel = this.Repository.GetRelationship(relId);

			// check authorization
			this.CheckAuthorization(rel.GetObject(RaltaDor.IceNet.Core.Model.Direction.From).Folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);
			this.CheckAuthorization(rel.GetObject(RaltaDor.IceNet.Core.Model.Direction.To).Folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);

			// get the attribute values
			RaltaDor.IceNet.Core.Model.RelAttrValue[] aAttrValVal = rel.GetAttrValues();

			aAttrValues = new AttrValueInfo[aAttrValVal.Length];

			for (int i=0; i<aAttrValVal.Length; i++)
			{
				AttrValueInfo valInfo = new AttrValueInfo();
				valInfo.AttrDefId = aAttrValVal[i].AttrDef.Id;
				valInfo.AttrTypeId = aAttrValVal[i].AttrDef.AttrType.Id;
				valInfo.AttrValueType = aAttrValVal[i].AttrDef.AttrType.ValueType;
				valInfo.Value = StudioServiceConvert.AttrValueMd2Ws(aAttrValVal[i].AttrDef.AttrType.ValueType, aAttrValVal[i].Value);
				valInfo.IsValueAssigned = aAttrValVal[i].IsValueAssigned;

				aAttrValues[i] = valInfo;
			}

		}

		/// <summary>
		/// Sets the attribute values of a relationship.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>folder of both objects: [WritePermission]</para>
		/// </summary>
		/// <param name="relId">(filled-in by the client) Id: ID of relationship</param>
		/// <param name="aAttrValues">(filled-in by the client) AttrValueList: List of attribute values</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Sets the attribute values of a relationship.")]
		public void RelationshipSetAttrValues([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string relId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("AttrValueList")] AttrValueInfo[] aAttrValues)
		{
			// get relationship
			RaltaDor.IceNet.Core.Model.IRelationship rel = this.Repository.GetRelationship(relId);

			// check authorization
			CheckAuthorization(rel.GetObject(RaltaDor.IceNet.Core.Model.Direction.From).Folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);
			CheckAuthorization(rel.GetObject(RaltaDor.IceNet.Core.Model.Direction.To).Folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);

			// the transactional method
			void SetAttributeValues()
			{
				int i = 0;

				foreach(RaltaDor.IceNet.Core.Model.IRelAttrDef ad in rel.RelType.GetAttrDefs())
				{
					RaltaDor.IceNet.Core.Model.RelAttrValue attrValue = new RaltaDor.IceNet.Core.Model.RelAttrValue(ad, rel.GetAttrValue(ad, out bool isAssigned), isAssigned);
					
					// convert the attribute value of the webservice to the appropriate base type of the domain model
					object oVal = StudioServiceConvert.AttrValueWs2Md(attrValue.AttrDef.AttrType.ValueType, aAttrValues[i].Value);
					
					// set the attribute value
					attrValue.Value = oVal;

					rel.SetAttrValue(attrValue.AttrDef, attrValue.Value);

					i++;
				}
			}


			this.Repository.ExecuteTransaction(SetAttributeValues);
		}


		/// <summary>
		/// Creates a folder and returns its ID.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>parent folder: [WritePermission]</para>
		/// </summary>
		/// <param name="parentId">(filled-in by the client) ParentId: ID of the parent folder where to create the new child folder</param>
		/// <param name="folderName">(filled-in by the client) Name: Name of the new folder to create</param>
		/// <param name="folderDescr">(filled-in by the client) Description: Description of the new folders</param>
		/// <param name="folderId">(filled-in by the service) Id: ID of the new folder</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Creates a folder and returns its ID.")]
		public void FolderCreate([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("ParentId")] string parentId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Name")] string folderName, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Description")] string folderDescr, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] out string folderId)
		{
			folderId = "";

			// get parent folder
			RaltaDor.IceNet.Core.Model.IFolder parentFolder = this.Repository.GetFolder(parentId);

			// check authorization
			CheckAuthorization(parentFolder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);

            string createdFolderId = "";

			// the transactional method
			void CreateFolder()
			{
				// create the new folder in the model
				RaltaDor.IceNet.Core.Model.IFolder newFolder = parentFolder.CreateChild(folderName, folderDescr);

				// get engine-managed Uuid
				createdFolderId = newFolder.Id;
			}


			this.Repository.ExecuteTransaction(CreateFolder);


			// set result
			folderId = createdFolderId;
            
		}
		

		/// <summary>
		/// Deletes a specific folder.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>specified folder's parent folder: [WritePermission]</para>
		/// </summary>
		/// <param name="folderId">(filled-in by the client) Id: ID of the folder to delete</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Deletes a specific folder.")]
		public void FolderDestroy([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folderId)
		{
			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folderId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);


			// the transactional method
			void DestroyFolder()
			{
				folder.Destroy();
			}

			this.Repository.ExecuteTransaction(DestroyFolder);
		}


		/// <summary>
		/// Updates the data of a folder.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>folder: [WritePermission]</para>
		/// </summary>
		/// <param name="sFolderInfo"> (filled-in by the client) FolderInfo: Folder data of the folder to update</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Updates the data of a folder.")]
		public void FolderUpdate([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("FolderInfo")] FolderInfoEx sFolderInfo)
		{
			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(sFolderInfo.Id);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);


			// the transactional method
			void UpdateFolder()
			{
				folder.Name = sFolderInfo.Name;
				folder.Description = sFolderInfo.Description;

				// write back the engine-managed values to the according object of the webservice
				StudioServiceConvert.FolderMd2Ws(ref sFolderInfo, folder);
			}


			this.Repository.ExecuteTransaction(UpdateFolder);
		}
		
		
		/// <summary>
		/// Moves a folder to another parent folder.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>specified folder's parent folder: [WritePermission]</para>
		/// <para>specified destination folder: [WritePermission]</para>
		/// </summary>
		/// <param name="folderId">(filled-in by the client) Id: ID of the folder to move</param>
		/// <param name="newParentFolderId">(filled-in by the client) ParentFolderId: ID of the new parent folder</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Moves a folder to another parent folder.")]
		public void FolderMoveTo([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folderId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("ParentFolderId")] string newParentFolderId)
		{
			// get folders
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folderId);
			RaltaDor.IceNet.Core.Model.IFolder objectsNewParentFolder = this.Repository.GetFolder(newParentFolderId);


			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);
			CheckAuthorization(objectsNewParentFolder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);


			// the transactional method
			void MoveFolder()
			{
				// Domainfolder verschieben
				folder.MoveTo(objectsNewParentFolder);
			}

            this.Repository.ExecuteTransaction(MoveFolder);
        }


		/// <summary>
		/// Retrieves the data of a folder.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>specified folder: [ReadPermission]</para>
		/// </summary>
		/// <param name="folderId">(filled-in by the client) Id: ID of the folder to retrieve</param>
		/// <param name="sFolderInfo">(filled-in by the service) FolderInfo: Folder data of the folder to retrieve</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the data of a folder.")]
		public void FolderGetInfo([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folderId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("FolderInfo")] out FolderInfoEx sFolderInfo)
		{
			sFolderInfo = new FolderInfoEx();

			// get folders
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folderId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);


			// convert the folder into the webservice structure
			StudioServiceConvert.FolderMd2Ws(ref sFolderInfo, folder);
		}


		/// <summary>
		/// Retrieves the detailed data of a folder, including its parent and child folders.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>specified folder: [ReadPermission]</para>
		/// </summary>
		/// <param name="folderId">(filled-in by the client) Id: ID of the folder to retrieve</param>
		/// <param name="sFolderInfo">(filled-in by the service) FolderInfo: Folder data of the folder to retrieve</param>
		/// <param name="sParentFolder">(filled-in by the service) ParentFolderInfo: Parent folder of the provided folder</param>
		/// <param name="aChildFolders">(filled-in by the service) ChildFolderList: Child folders of the provided folder</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the detailed data of a folder, including its parent and child folders.")]
		public void FolderGetDetails([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folderId,
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("FolderInfo")] out FolderInfoEx sFolderInfo, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("ParentFolderInfo")] out FolderInfoEx sParentFolder, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("ChildFolderList")] out FolderInfoEx[] aChildFolders)
		{
			// get folders
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folderId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);

			// Ausgabeparameter besetzen:

			// convert the folder 
			sFolderInfo = new FolderInfoEx();
			StudioServiceConvert.FolderMd2Ws(ref sFolderInfo, folder);

			// get parent folder
			RaltaDor.IceNet.Core.Model.IFolder parentFolder = folder.ParentFolder;

			// init
			sParentFolder = new FolderInfoEx();

			if (parentFolder != null)
			{
				// convert it too
				StudioServiceConvert.FolderMd2Ws(ref sParentFolder, parentFolder);
			}

			// convert the child folders into the webservice array
			RaltaDor.IceNet.Core.Model.IFolder[] aChildFolder = folder.GetChildFolders();

			aChildFolders = new FolderInfoEx[aChildFolder.Length];

			for (int i = 0; i < aChildFolder.Length; i++)
			{
				aChildFolders[i] = new FolderInfoEx();

				// convert the folders
				StudioServiceConvert.FolderMd2Ws(ref aChildFolders[i], aChildFolder[i]);
			}
        }

		
		/// <summary>
		/// Retrieves the objects contained in a folder.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>specified folder: [ReadPermission]</para>
		/// </summary>
		/// <param name="folderId">(filled-in by the client) Id: ID of the folder to be processed</param>
		/// <param name="aObjInfo">(filled-in by the service) ObjectList: List of retrieved objects</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the objects contained in a folder.")]
		public void FolderGetObjects([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folderId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("ObjectList")] out ObjectInfoEx[] aObjInfo)
		{
			// array of object infos
			aObjInfo = null;

			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folderId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);


			// get contained objects
			RaltaDor.IceNet.Core.Model.IObject[] objs = folder.GetObjects();

			// convert the objects into the webservice structure
			aObjInfo = new ObjectInfoEx[objs.Length];

			for (int i=0; i<objs.Length; i++)
			{
				aObjInfo[i] = new ObjectInfoEx();

				// convert object
				StudioServiceConvert.ObjectMd2Ws(ref aObjInfo[i], objs[i]);
			}
        }


		/// <summary>
		/// Retrieves the objects contained in a folder. This method uses a size limit for the result list.
		/// 
		/// <para>The caller must have the following permissions:</para>
		/// <para>specified folder: [ReadPermission]</para>
		/// </summary>
		/// <param name="folderId">(filled-in by the client) Id: ID of the folder to be processed</param>
		/// <param name="maxCount">(filled-in by the client) MaxCount: Desired maximum size of result list</param>
		/// <param name="aObjInfo">(filled-in by the service) ObjectList: List of retrieved objects</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the objects contained in a folder. This method uses a size limit for the result list.")]
		public void FolderGetSomeObjects([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folderId,
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("MaxCount")] int maxCount,
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("ObjectList")] out ObjectInfoEx[] aObjInfo)
		{
			// array of object infos
			aObjInfo = null;

			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folderId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);


			// get contained objects
			RaltaDor.IceNet.Core.Model.IObject[] objs = folder.GetObjects(maxCount);

			// convert the objects into the webservice structure
			aObjInfo = new ObjectInfoEx[objs.Length];

			for (int i = 0; i < objs.Length; i++)
			{
				aObjInfo[i] = new ObjectInfoEx();

				// convert object
				StudioServiceConvert.ObjectMd2Ws(ref aObjInfo[i], objs[i]);
			}
		}


        /// <summary>
        /// Creates a key for a folder.
        /// 
        /// The caller must have the following permissions:
        /// folder: [WritePermission]
        /// </summary>
        /// <param name="folId">(filled-in by the client) Id: ID of the folder to process</param>
        /// <param name="key">(filled-in by the client) Key: key to create</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Creates a key for a folder.")]
		public void FolderCreateKey([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Key")] string key)
		{
			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);


			// the transactional method
			void CreateFolderKey()
			{
				folder.AddKey(key);
			}


			this.Repository.ExecuteTransaction(CreateFolderKey);
		}


        /// <summary>
        /// Deletes a key of a folder.
        /// 
		/// <para>This operation does not fail if the given key is not assigned to the folder.</para>
        /// <para>The caller must have the following permissions:</para>
        /// <para>folder: [WritePermission]</para>
        /// </summary>
        /// <param name="folId">(filled-in by the client) Id: ID of the folder to process</param>
        /// <param name="key">(filled-in by the client) Key: key to delete</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Deletes a key of a folder.")]
		public void FolderDeleteKey([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Key")] string key)
		{
			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);


			// the transactional method
			void DeleteFolderKey()
			{
				folder.DeleteKey(key);
			}


			this.Repository.ExecuteTransaction(DeleteFolderKey);
		}


        /// <summary>
        /// Retrieves a folder identified by key. This method fails if the given key is not assigned to a folder.
        /// 
        /// <para>The caller must have the following permissions:</para>
        /// <para>folder: [ReadPermission]</para>
        /// </summary>
        /// <param name="key">(filled-in by the client) Key: key for the folder to retrieve</param>
        /// <param name="sFolder">(filled-in by the service) FolderInfo: Folder data of the folder to retrieve</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves a folder identified by key. This method fails if the given key is not assigned to a folder.")]
		public void FolderGetInfoByKey([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Key")] string key,
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("FolderInfo")] out FolderInfoEx sFolder)
		{
			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolderByKey(key);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);


			// convert the folder into the webservice structure
			sFolder = new FolderInfoEx();

			StudioServiceConvert.FolderMd2Ws(ref sFolder, folder);
		}


        /// <summary>
        /// Retrieves all keys assigned to a folder.
        /// 
        /// <para>The caller must have the following permissions:</para>
        /// <para>folder: [ReadPermission]</para>
        /// </summary>
        /// <param name="folId">(filled-in by the client) Id: ID of the folder to be processed</param>
        /// <param name="aKeyList">(filled-in by the service) KeyList: retrieved keys of the folder</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves all keys assigned to a folder.")]
		public void FolderGetKeyList([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string folId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("KeyList")] out string[] aKeyList)
		{
			// array of keys
			aKeyList = null;

			// get folder
			RaltaDor.IceNet.Core.Model.IFolder folder = this.Repository.GetFolder(folId);

			// check authorization
			CheckAuthorization(folder, RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);


			// get keys
			aKeyList = folder.GetKeys();
		}

		
        /// <summary>
        /// Retrieves a list of folders that match a specific key pattern. Wildcard characters are allowed in the key pattern.
        /// 
        /// <para>The caller must have the following permissions:</para>
        /// <para>The permission for the System object: [ReadPermission]</para>
        /// </summary>
        /// <param name="keyPattern">(filled-in by the client) KeyPattern: pattern to be matched against the keys of all folders</param>
        /// <param name="aFolders">(filled-in by the service) FolderInfoList: List of the retrieved folders</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves a list of folders that match a specific key pattern. Wildcard characters are allowed in the key pattern.")]
		public void FolderGetListByKeyPattern([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("KeyPattern")] string keyPattern, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("FolderInfoList")] out FolderInfoEx[] aFolders)
		{
			// check authorization
			CheckAuthorization("System.All", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);

			RaltaDor.IceNet.Core.Model.IFolder[] aMatchingFolders = RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetFoldersWithKeyPattern(this.Repository, keyPattern);

			// initialize the output parameter with the result list
			aFolders = new FolderInfoEx[aMatchingFolders.Length];

			// convert the result list
			for (int i=0; i<aMatchingFolders.Length; i++)
			{
				StudioServiceConvert.FolderMd2Ws(ref aFolders[i], aMatchingFolders[i]);
			}
		}


		/// <summary>
		/// Retrieves all vaults.
		/// </summary>
		/// <param name="aVaults">(filled-in by the service) VaultList: An array of vault data</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves all vaults.")]
		public void VaultGetList([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultList")] out VaultInfo[] aVaults)
		{
			// get vaults
			RaltaDor.IceNet.Core.Database.IVault[] vaults = this.Repository.GetVaults();

			// initialize the output parameter with the result list
			aVaults = new VaultInfo[vaults.Length];

			// convert the result list
			for (int i=0; i<vaults.Length; i++)
			{
				aVaults[i] = new VaultInfo();
				aVaults[i].Id = vaults[i].Id;
				aVaults[i].Name = vaults[i].Name;
				aVaults[i].Description = vaults[i].Description;
				aVaults[i].DisplayName = vaults[i].DisplayName;
				aVaults[i].VaultType = StudioServiceConvert.VaultTypeDb2Ws(vaults[i].VaultType);
			}
		}


        /// <summary>
        /// Creates a vault and returns its ID.
        /// 
        /// <para>The caller must have the following permissions:</para>
        /// <para>the system object: [WritePermission]</para>
        /// </summary>
        /// <param name="vaultName">(filled-in by the client) Name: Name of the new vault to create</param>
        /// <param name="vaultDisplayName">(filled-in by the client) DisplayName: Display name of the new vault to create</param>
        /// <param name="vaultDescr">(filled-in by the client) Description: Description of the new vault to create</param>
        /// <param name="vaultType">(filled-in by the client) VaultType: Type of the new vault to create</param>
        /// <param name="vaultId">(filled-in by the service) Id: ID of the new vault</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Creates a vault and returns its ID.")]
		public void VaultCreate([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Name")] string vaultName, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("DisplayName")] string vaultDisplayName, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Description")] string vaultDescr, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultType")] RaltaDor.IceNet.Domain.Development.Service.VaultType vaultType, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] out string vaultId)
		{
			// Check permissions:
			CheckAuthorization("System.All", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);

			RaltaDor.IceNet.Core.Database.IVault newVault = null;


			// the transactional method
			void CreateVault()
			{
				// create the new vault
				newVault = this.Repository.CreateVault(vaultName, vaultDisplayName, vaultDescr, StudioServiceConvert.VaultTypeWs2Db(vaultType));
			}


			this.Repository.ExecuteTransaction(CreateVault);


			// set result
			vaultId = newVault.Id;
		}


		/// <summary>
		/// Deletes a specific vault.
		/// </summary>
		/// <param name="vaultId">(filled-in by the client) Id: ID of vault to delete</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Deletes a specific vault.")]
		public void VaultDelete([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string vaultId)
		{
			// Check permissions:
			CheckAuthorization("System.All", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);
		
			RaltaDor.IceNet.Core.Database.IVault vault = this.Repository.GetVaultById(vaultId);


			// the transactional method
			void DeleteVault()
			{
				vault.Destroy();
			}


			this.Repository.ExecuteTransaction(DeleteVault);
		}

		
        /// <summary>
        /// Updates the data of a vault.
        /// 
        /// <para>The caller must have the following permissions:</para>
        /// <para>the system object: [WritePermission]</para>
        /// </summary>
        /// <param name="sVaultInfo">(filled-in by the client) VaultInfo: Vault data of the vault to update</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Updates the data of a vault.")]
		public void VaultUpdate([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultInfo")] VaultInfo sVaultInfo)
		{
			// Check permissions:
			CheckAuthorization("System.All", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);

			RaltaDor.IceNet.Core.Database.IVault vault = this.Repository.GetVaultById(sVaultInfo.Id);


			// the transactional method
			void UpdateVault()
			{
				vault.DisplayName = sVaultInfo.DisplayName;
				vault.Description = sVaultInfo.Description;
			}


			this.Repository.ExecuteTransaction(UpdateVault);
		}


		/// <summary>
		/// Sets parameters for the vault protocol. Deletes all parameters that are not provided.
		/// </summary>
        /// <param name="vaultId">(filled-in by the client) Id: ID of vault to process</param>
        /// <param name="aVaultParameters">(filled-in by the client) VaultParameters: Vault parameters (name-value-pairs)</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Sets parameters for the vault protocol. Deletes all parameters that are not provided.")]
		public void VaultSetParameters([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string vaultId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultParameters")] RaltaDor.IceNet.Core.Database.VaultParameter[] aVaultParameters)
		{
			// Check permissions:
			CheckAuthorization("System.All", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);

			RaltaDor.IceNet.Core.Database.IVault vault = this.Repository.GetVaultById(vaultId);

			// the transactional method
			void SetVaultParameters()
			{
				// set all property values
				vault.SetParameters(aVaultParameters);
			}


			this.Repository.ExecuteTransaction(SetVaultParameters);
		}


		/// <summary>
		/// Retrieves parameters for the vault protocol. Requires [System.All] permission because of sensitive information transferred.
		/// </summary>
        /// <param name="vaultId">(filled-in by the client) Id: ID of vault to process</param>
        /// <param name="aVaultParameters">(filled-in by the service) VaultParameters: Vault parameters (name-value-pairs)</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves parameters for the vault protocol. Requires [System.All] permission because of sensitive information transferred.")]
		public void VaultGetParameters([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string vaultId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultParameters")] out RaltaDor.IceNet.Core.Database.VaultParameter[] aVaultParameters)
		{
			// Check permissions:
			CheckAuthorization("System.All", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);

			RaltaDor.IceNet.Core.Database.IVault vault = this.Repository.GetVaultById(vaultId);

			aVaultParameters = vault.GetParameters();
		}

		
		/// <summary>
		/// Retrieves the data of the vault.
		/// </summary>
		/// <param name="vaultId">(filled-in by the client) Id: ID of vault to process</param>
		/// <param name="sVaultInfo">(filled-in by the service) VaultInfo: Vault data</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the data of the vault.")]
		public void VaultGetInfo([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Id")] string vaultId, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultInfo")] out VaultInfo sVaultInfo)
		{
			RaltaDor.IceNet.Core.Database.IVault vault = this.Repository.GetVaultById(vaultId);

			sVaultInfo = new VaultInfo();
			sVaultInfo.Id = vault.Id;
			sVaultInfo.Name = vault.Name;
			sVaultInfo.Description = vault.Description;
			sVaultInfo.DisplayName = vault.DisplayName;
			sVaultInfo.VaultType = StudioServiceConvert.VaultTypeDb2Ws(vault.VaultType);
		}


		/// <summary>
		/// Retrieves the data of the vault protocol.
		/// </summary>
		/// <param name="vaultName">(filled-in by the client) Name: Name of vault to process</param>
		/// <param name="sVaultProtocolInfo">(filled-in by the service) VaultProtocolInfo: Vault protocol data</param>
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves the data of the vault protocol.")]
		public void VaultGetProtocolInfoByName([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("Name")] string vaultName, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultProtocolInfo")] out VaultProtocolInfo sVaultProtocolInfo)
		{
			RaltaDor.IceNet.Core.Database.IVaultProtocol protocol = this.Repository.GetVaultByName(vaultName).GetProtocol();

			sVaultProtocolInfo = new VaultProtocolInfo();
			sVaultProtocolInfo.PartSizeMin = protocol.PartSizeMin;
			sVaultProtocolInfo.PartSizeMax = protocol.PartSizeMax;

			if (protocol is RaltaDor.IceNet.Core.Database.IVaultUrlBuilder)
			{
				sVaultProtocolInfo.IsHttpVault = true;
				sVaultProtocolInfo.HttpInterfaceType = ((RaltaDor.IceNet.Core.Database.IVaultUrlBuilder)protocol).VaultInterfaceType;
			}
		}


		/// <summary>
		/// Retrieves file content records filtered by specified criteria.
		/// If the VaultName parameter is left blank, file content records from all vaults are retrieved.
		/// </summary>
        /// <param name="vaultName">(filled-in by the client) VaultName: Name of the vault to search in</param>
        /// <param name="filter">(filled-in by the client) FileContentFilter: Filter criteria</param>
        /// <param name="maxResults">(filled-in by the client) MaxResults: Maximum number of results</param>
        /// <param name="ltFileContentList">(filled-in by the service) FileContentInventory: List of found objects</param>
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute()]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.API")]
		[RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute("IceNet.Studio")]
		[System.ComponentModel.Description("Retrieves file content records filtered by specified criteria. If the VaultName parameter is left blank, file content records from all vaults are retrieved.")]
		public void VaultGetFileContents([RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("VaultName")] string vaultName, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("FileContentFilter")] FileContentFilterInfo filter, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("MaxResults")] int maxResults, 
			[RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute("FileContentInventory")] out System.Collections.Generic.List<FileContentInfo> ltFileContentList)
		{
			// Check permissions:
			CheckAuthorization("System.All", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Read);


			// set verification filter 
			RaltaDor.IceNet.Core.Database.FileContentFilter baseFilter = RaltaDor.IceNet.Core.Database.FileContentFilter.None;
			System.DateTime tOlderThan = RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.MinValueUtc;
			System.DateTime tNewerThan = RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.MinValueUtc;
			string uuidCriterion = "";
			string hashCriterion = "";

			if (!string.IsNullOrEmpty(vaultName))
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.Vault;
			}

			if (filter.FilterUnreferenced)
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.NotReferenced;
			}

			if (filter.FilterOlderThan)
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.ChangedBefore;
				tOlderThan = filter.OlderThan;
			}

			if (filter.FilterNewerThan)
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.ChangedAfter;
				tNewerThan = filter.NewerThan;
			}

			if (filter.FilterHashEquals)
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.HashEquals;
				hashCriterion = filter.HashEquals;
			}

			if (filter.FilterHashStartsWith)
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.HashStartsWith;
				hashCriterion = filter.HashStartsWith;
			}

			if (filter.FilterUuidGreaterThan)
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.UuidGreaterThan;
				uuidCriterion = filter.UuidGreaterThan;
			}

			if (filter.FilterUuidUuidStartsWith)
			{
				baseFilter = baseFilter | RaltaDor.IceNet.Core.Database.FileContentFilter.UuidStartsWith;
				uuidCriterion = filter.UuidStartsWith;
			}


			RaltaDor.IceNet.Core.Database.FileContent[] fcArray = this.Repository.GetFileContentList(baseFilter, vaultName, tOlderThan, tNewerThan,
				uuidCriterion, hashCriterion, maxResults);

			ltFileContentList = RaltaDor.IceNet.Sdk.Utils.CollectionUtils.Convert(fcArray, new System.Collections.Generic.List<FileContentInfo>(fcArray.Length), 
				delegate(RaltaDor.IceNet.Core.Database.FileContent f) 
				{ 
					FileContentInfo result = new FileContentInfo();

					result.VaultName = f.VaultName == null ? "" : f.VaultName;
					result.Uuid = f.Uuid == null ? "" : f.Uuid;
					result.CreatedBy = f.CreatedBy == null ? "" : f.CreatedBy;
					result.Hash = f.Hash == null ? "" : f.Hash;
					result.CreatedOn = RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.SerializeUtc(f.CreatedOn);
					result.ChangedOn = RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.SerializeUtc(f.ChangedOn);
					result.Size = f.Size;

					return result;
				});
		}
	}
}
