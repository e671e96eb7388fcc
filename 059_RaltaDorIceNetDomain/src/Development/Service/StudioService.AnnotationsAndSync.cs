/*
 * Serves the Studio client through the shared Repository and the base service's authorization
 * checks. The annotation methods turn model annotations and their targets into service info
 * objects, mapping each kind of target to an id, a target type and a display name. The GUI sync
 * methods either hand the work to ChartSynchronization or look up object and relationship ids
 * themselves, reporting missing ones or collecting distinct relationships. The folder and type
 * helpers move items after write checks, turn object and relationship types into info arrays, and
 * walk folder trees recursively to destroy folders or to add and remove authorizations and
 * qualifications.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Service
{
	public partial class StudioService : IceNetService
	{

		#region #region IceNet.Studio

		/// <summary>
		/// Gets all annotation objects in a package.
		/// </summary>
		/// <remarks>
		/// ILU: PackageGetAnnotationObjects
		/// <para>synchronous, category: IceNet.Studio</para>
		/// </remarks>
		/// <param name="packageId">The package ID.</param>
		/// <param name="annotations">The retrieved annotation objects.</param>
		[ServiceMethod]
		[ServiceCategory("IceNet.Studio")]
		public void PackageGetAnnotationObjects([ServiceParameter("PackageId")] string packageId,
			[ServiceParameter("Annotations")] out AnnotationInfo[] annotations)
		{
			// The package is loaded before the checks because the package-level read check needs
			// the package itself. The profile write check runs first, then the package read check.
			var package = Repository.GetPackageById(packageId);
			CheckAuthorization("System.Development", AuthorizationLevel.Write);
			CheckAuthorization(package, AuthorizationLevel.Read);
			var annotationObjects = package.GetAnnotationObjects();		
			// Each annotation object goes through AnnotationMd2Ws, and the array keeps the order
			// in which GetAnnotationObjects returned them.
			annotations = annotationObjects.
				Select(annotationObject => AnnotationMd2Ws(annotationObject)).ToArray();
		}

		/// <summary>
		/// Retrieves the annotation targets of a specified target type that have been
		/// annotated with an annotation object of a specified type.
		/// </summary>
		/// <remarks>
		/// ILU: AnnotationTargetFindAnnotated
		/// <para>synchronous, category: IceNet.Studio</para>
		/// </remarks>
		/// <param name="targetType">The target type.</param>
		/// <param name="annotationTypeId">The annotation type ID.</param>
		/// <param name="annotatedTargets">The targets annotated with the
		/// 	annotation object.</param>
		[ServiceMethod]
		[ServiceCategory("IceNet.Studio")]
		public void AnnotationTargetFindAnnotated([ServiceParameter("TargetType")] AnnotationTargetType targetType,
			[ServiceParameter("AnnotationTypeId")] string annotationTypeId,
			[ServiceParameter("AnnotatedTargets")] out AnnotationTargetInfo[] annotatedTargets)
		{
			// The profile check runs before the annotation type is looked up, so an unauthorized
			// caller fails before any repository read.
			CheckAuthorization("System.Development", AuthorizationLevel.Write);
			var annotationType = Repository.GetObjTypeById(annotationTypeId);
			var annotatedTargetsList = new List<AnnotationTargetInfo>();
			// The target type picks the model interface passed to GetAnnotated. A value not listed
			// here adds nothing, so the caller gets an empty array rather than an error.
			switch (targetType)
			{
				case AnnotationTargetType.AttrType:
					var annotatedAttrTypes = Repository.GetAnnotated<IAttrType>(annotationType);
					// Each annotated item is turned into an AnnotationTargetInfo, which gives it
					// its id, target type and display name.
					annotatedTargetsList.AddRange(annotatedAttrTypes.Select(item => GetAnnotationTargetInfo(item)));
					break;
				case AnnotationTargetType.ObjAttrDef:
					var annotatedObjAttrDefs = Repository.GetAnnotated<IAttrDef>(annotationType);
					annotatedTargetsList.AddRange(annotatedObjAttrDefs.Select(item => GetAnnotationTargetInfo(item)));
					break;
				case AnnotationTargetType.ObjType:
					var annotatedObjTypes = Repository.GetAnnotated<IObjType>(annotationType);
					annotatedTargetsList.AddRange(annotatedObjTypes.Select(item => GetAnnotationTargetInfo(item)));
					break;
				case AnnotationTargetType.Package:
					var annotatedPackages = Repository.GetAnnotated<IPackage>(annotationType);
					annotatedTargetsList.AddRange(annotatedPackages.Select(item => GetAnnotationTargetInfo(item)));
					break;
				case AnnotationTargetType.RelType:
					var annotatedRelTypes = Repository.GetAnnotated<IRelType>(annotationType);
					annotatedTargetsList.AddRange(annotatedRelTypes.Select(item => GetAnnotationTargetInfo(item)));
					break;
				case AnnotationTargetType.RelAttrDef:
					var anntatedRelAttrDefs = Repository.GetAnnotated<IRelAttrDef>(annotationType);
					annotatedTargetsList.AddRange(anntatedRelAttrDefs.Select(item => GetAnnotationTargetInfo(item)));
					break;
			}
			annotatedTargets = annotatedTargetsList.ToArray();
		}

		/// <summary>
		/// Searches annotation objects according to the specified search options.
		/// </summary>
		/// <remarks>
		/// ILU: AnnotationSearch
		/// <para>synchronous, category: IceNet.Studio</para>
		/// </remarks>
		/// <param name="options">The search options.</param>
		/// <param name="searchResult">The found annotation objects.</param>
		[ServiceMethod]
		[ServiceCategory("IceNet.Studio")]
		public void AnnotationSearch([ServiceParameter("SearchOptions")] AnnotationSearchOptions options,
			[ServiceParameter("SearchResult")] out AnnotationInfo[] searchResult)
		{
			CheckAuthorization("System.Development", AuthorizationLevel.Write);
			// The source is either one package's annotation objects or all packages' annotation
			// objects chained together. The later filters are composed lazily on this sequence and
			// run only when it is enumerated.
			var result = options.FilterByContainerPackage ?
				Repository.GetPackageById(options.ContainerPackageId).GetAnnotationObjects() :
				Repository.GetPackages().SelectMany(p => p.GetAnnotationObjects());
			if (options.FilterByAnnotationType)
			{
				// Only objects whose own type id equals the requested id pass. Objects of a type
				// derived from it have a different id and are dropped.
				result = result.Where(a => a.ObjType.Id == options.AnnotationTypeId);
			}
			// The cast comes after the type filter so the target filters below can read
			// AnnotationTarget.
			var annotations = result.Select(a => a.Cast<IAnnotation>());
			if (options.FilterByAnnotationTargetType)
			{
				annotations = annotations.Where(a =>
					AnnotationTargetIsOneOf(a.AnnotationTarget, options.TargetTypes));
			}
			if (options.FilterByTargetItemPackage)
			{
				// Keeps annotations whose target's package, as returned by GetAnnotationPackage,
				// has exactly the requested id.
				annotations = annotations.Where(a => GetAnnotationPackage(a.AnnotationTarget).Id == options.TargetItemPackage);
			}
			// ToArray enumerates the composed query here. Every enabled filter runs per annotation
			// at this point, and the output keeps the source order.
			searchResult = annotations.Select(a => AnnotationMd2Ws(a)).ToArray();
		}

		/// <summary>
		/// Converts an annotation target to an <c>AnnotationTargetInfo</c>
		/// object.
		/// </summary>
		/// <param name="annotationTarget">The annotation target.</param>
		private AnnotationTargetInfo GetAnnotationTargetInfo(IAnnotationTarget annotationTarget)
		{
			// The name is computed first, so an unsupported target throws from
			// GetNameForAnnotationTarget before the id switch is reached.
			var result = new AnnotationTargetInfo
			{
				Name = GetNameForAnnotationTarget(annotationTarget)
			};
			// Type patterns are tried top to bottom, and the first interface the target implements
			// decides the id and the target type.
			switch (annotationTarget)
			{
				case IAttrType attrType:
					result.Id = attrType.Id;
					result.TargetType = AnnotationTargetType.AttrType;
					break;
				case IObjType objType:
					result.Id = objType.Id;
					result.TargetType = AnnotationTargetType.ObjType;
					break;
				case IRelType relType:
					result.Id = relType.Id;
					result.TargetType = AnnotationTargetType.RelType;
					break;
				case IPackage package:
					result.Id = package.Id;
					result.TargetType = AnnotationTargetType.Package;
					break;
				// Object attribute definitions come in as IAttrDef and go out as ObjAttrDef.
				// GetAnnotationTargetById reverses this with GetObjAttrDefById.
				case IAttrDef attrDef:
					result.Id = attrDef.Id;
					result.TargetType = AnnotationTargetType.ObjAttrDef;
					break;
				case IRelAttrDef relAttrDef:
					result.Id = relAttrDef.Id;
					result.TargetType = AnnotationTargetType.RelAttrDef;
					break;
				default:
					throw new ArgumentException($"Unsupported annotation target: {annotationTarget}");
			}
			return result;
		}

		/// <summary>
		/// Converts an annotation and its target to an <c>AnnotationInfo</c>
		/// object.
		/// </summary>
		/// <param name="annotation">The annotation object.</param>
		/// <param name="target">The annotation target.</param>
		private AnnotationInfo GetAnnotationInfo(IAnnotation annotation, AnnotationTargetInfo target)
		{
			// Copies the annotation's own fields plus the id, name and display name of its object
			// type and package. The target is taken as already converted by the caller.
			return new AnnotationInfo
			{
				Id = annotation.Id,
				Name = annotation.Name,
				Description = annotation.Description,
				ObjTypeId = annotation.ObjType.Id,
				ObjTypeName = annotation.ObjType.Name,
				ObjTypeDisplayName = annotation.ObjType.DisplayName,
				Target = target,
				PackageId = annotation.Package.Id,
				PackageName = annotation.Package.Name,
				PackageDisplayName = annotation.Package.DisplayName
			};
		}

		/// <summary>
		/// Retrieves an annotation target by target type and target ID.
		/// </summary>
		/// <param name="targetType">The target type.</param>
		/// <param name="targetId">The target ID.</param>
		private IAnnotationTarget GetAnnotationTargetById(AnnotationTargetType targetType, string targetId)
		{
			// Reverses the mapping of GetAnnotationTargetInfo: the target type picks the
			// repository lookup that turns the id back into a model item.
			switch (targetType)
			{
				case AnnotationTargetType.AttrType:
					return Repository.GetAttrTypeById(targetId);
				case AnnotationTargetType.ObjType:
					return Repository.GetObjTypeById(targetId);
				case AnnotationTargetType.RelType:
					return Repository.GetRelTypeById(targetId);
				case AnnotationTargetType.Package:
					return Repository.GetPackageById(targetId);
				case AnnotationTargetType.ObjAttrDef:
					return Repository.GetObjAttrDefById(targetId);
				case AnnotationTargetType.RelAttrDef:
					return Repository.GetRelAttrDefById(targetId);
				default:
					throw new ArgumentException($"Unsupported target type: {targetType}");
			}
		}

		/// <summary>
		/// Gets the name of an annotation target.
		/// </summary>
		/// <param name="annotationTarget">The annotation target.</param>
		private string GetNameForAnnotationTarget(IAnnotationTarget annotationTarget)
		{
			switch (annotationTarget)
			{
				case IAttrType attrType:
					return attrType.Name;
				case IObjType objType:
					return objType.Name;
				case IRelType relType:
					return relType.Name;
				case IPackage package:
					return package.Name;
				case IAttrDef attrDef:
					// Attribute definitions are named with their owning type first. For example,
					// type "Chart" with attribute "Title" gives "Chart,Title".
					return $"{attrDef.ObjType.Name},{attrDef.Name}";
				case IRelAttrDef relAttrDef:
					return $"{relAttrDef.RelType.Name},{relAttrDef.Name}";
				default:
					throw new ArgumentException($"Unsupported annotation target: {annotationTarget}");
			}
		}

		/// <summary>
		/// Accesses the graphical chart and synchronizes its objects and relationships with the
		/// objects and relationships in the ModelServer.
		/// <para>
		/// ILU - GuiServiceSyncData.
		/// </para>
		/// </summary>
		/// <param name="aGuiObject">
		/// GUI object ID.
		/// </param>
		/// <param name="aGuiRelationship">
		/// GUI relationship ID.
		/// </param>
		/// <param name="aDeletedObject">
		/// ID list of deleted objects.
		/// </param>
		/// <param name="aDeletedRelationship">
		/// ID list of deleted relationships.
		/// </param>
		/// <param name="aObject">
		/// List of modified objects.
		/// </param>
		/// <param name="aRelationship">
		/// List of modified relationships.
		/// </param>
		[ServiceMethod]
		[ServiceCategory("IceNet.Studio")]
		public void GuiServiceSyncData(
			[ServiceParameter("GUIObjectList")] string[] aGuiObject,
			[ServiceParameter("GUIRelationshipList")] string[] aGuiRelationship,
			[ServiceParameter("DeletedObjectList")] out string[] aDeletedObject,
			[ServiceParameter("DeletedRelationshipList")] out string[] aDeletedRelationship,
			[ServiceParameter("ObjectList")] out ObjectInfoEx[] aObject,
			[ServiceParameter("RelationshipList")] out RelationshipInfo[] aRelationship)
		{
			// Forwards the repository and every input and output unchanged. This method makes no
			// authorization check of its own.
			ChartSynchronization.GuiServiceSyncData(Repository, aGuiObject, aGuiRelationship,
				out aDeletedObject, out aDeletedRelationship,
				out aObject, out aRelationship);
		}

		/// <summary>
		/// Accesses the graphical chart and synchronizes its type definitions with the
		/// type definitions in the ModelServer.
		/// <p/>
		/// ILU - GuiServiceSyncModel.
		/// </summary>
		/// <param name = "aGuiObjectTypeName">GUI object type names</param>
		/// <param name = "aGuiRelationshipTypeName">GUI relationship type names</param>
		/// <param name = "aGuiPackageName">GUI package names</param>
		/// <param name = "syncMode">sync mode</param>
		/// <param name = "aDeletedObjectTypeName">Object type names that are deleted during sync</param>
		/// <param name = "aDeletedRelationshipTypeName">Relationship type names that are deleted during sync</param>
		/// <param name = "aDeletedPackageName">Package names that are deleted during sync</param>
		/// <param name = "aObjectType">updated object types</param>
		/// <param name = "aRelationshipType">updated relationship types</param>
		[ServiceMethod]
		[ServiceCategory("IceNet.Studio")]
		public void GuiServiceSyncModel(
			[ServiceParameter("GUIObjectTypeNameList")] string[] aGuiObjectTypeName,
			[ServiceParameter("GUIRelationshipTypeNameList")] string[] aGuiRelationshipTypeName,
			[ServiceParameter("GUIPackageNameList")] string[] aGuiPackageName,
			[ServiceParameter("SyncMode")] SyncMode syncMode,
			[ServiceParameter("DeletedObjectTypeNameList")] out string[] aDeletedObjectTypeName,
			[ServiceParameter("DeletedRelationshipTypeNameList")] out string[] aDeletedRelationshipTypeName,
			[ServiceParameter("DeletedPackageNameList")] out string[] aDeletedPackageName,
			[ServiceParameter("ObjectTypeList")] out ObjTypeDetails[] aObjectType,
			[ServiceParameter("RelationshipTypeList")] out RelTypeDetails[] aRelationshipType)
		{
			// Forwards the repository, the name lists and the sync mode, and returns
			// ChartSynchronization's outputs as they come back.
			ChartSynchronization.GuiServiceSyncModel(Repository, aGuiObjectTypeName, aGuiRelationshipTypeName, aGuiPackageName,
				syncMode, out aDeletedObjectTypeName, out aDeletedRelationshipTypeName, out aDeletedPackageName,
				out aObjectType, out aRelationshipType);
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.Studio")]
		public void GuiServiceSyncObjectsAndRelationships(
			[ServiceParameter("ObjectIdList")] string[] aObjectIds,
			[ServiceParameter("RelationshipIdList")] string[] aRelationshipIds,
			[ServiceParameter("DeletedObjectIdList")] out string[] aDeletedObjects,
			[ServiceParameter("DeletedRelationshipIdList")] out string[] aDeletedRelationships)
		{

			// Both outputs are set at the start and replaced by the real arrays at the end. A null
			// input list throws in its foreach before either array is built.
			aDeletedObjects = null;
			aDeletedRelationships = null;

			ArrayList deletedObj = new ArrayList();
			ArrayList deletedRel = new ArrayList();

			// find deleted objects
			foreach (string objId in aObjectIds)
			{
				// Each id is tested on its own with no de-duplication, so a missing id listed
				// twice appears twice in the result.
				if (!ModelUtils.ExistsObjectId(Repository, objId))
				{
					deletedObj.Add(objId);
				}
			}

			// find deleted relationships
			foreach (string relId in aRelationshipIds)
			{
				if (!ModelUtils.ExistsRelationshipId(Repository, relId))
				{
					deletedRel.Add(relId);
				}
			}

			// convert ArrayList to array
			aDeletedObjects = new string[deletedObj.Count];
			// CopyTo keeps insertion order, so the deleted ids come out in the order they appeared
			// in the input.
			deletedObj.CopyTo(aDeletedObjects);

			aDeletedRelationships = new string[deletedRel.Count];
			deletedRel.CopyTo(aDeletedRelationships);
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.Studio")]
		public void GuiServiceGetRelationships(
			[ServiceParameter("ObjectIdList")] string[] aObjectIds,
			[ServiceParameter("RelationshipIdList")] string[] aRelationshipIds,
			[ServiceParameter("RelationshipList")] out RelationshipInfo[] aRelInfo)
		{
			aRelInfo = null;
			// ilist collects the results. relIds is used as a set (its values are null) so each
			// relationship is emitted once, even when it is reached from both of its end objects
			// or listed again in aRelationshipIds.
			var ilist = new ArrayList();

			var relIds = new Hashtable();
			// Holds the ids of folders already read-checked, so each folder of the listed objects
			// is checked only once.
			var folderIds = new Hashtable();

			// get objects, check authorization
			foreach (string objId in aObjectIds)
			{
				var obj = Repository.GetObject(objId);

				// Objects without a folder get no folder check here.
				if (obj.Folder != null && !folderIds.Contains(obj.Folder.Id))
				{
					CheckAuthorization(obj.Folder, AuthorizationLevel.Read);
					folderIds[obj.Folder.Id] = null;
				}

				// get all relationships
				IRelationship[] incomingRels = obj.GetRelationships(Core.Model.RelDirection.Reverse);
				IRelationship[] outgoingRels = obj.GetRelationships(Core.Model.RelDirection.Forward);

				// concatenate into one array
				var rels = new IRelationship[incomingRels.Length + outgoingRels.Length];

				// Incoming relationships come first, then outgoing ones, so each object's
				// relationships appear in reverse-then-forward order.
				Array.Copy(incomingRels, 0, rels, 0, incomingRels.Length);
				Array.Copy(outgoingRels, 0, rels, incomingRels.Length, outgoingRels.Length);

				foreach (IRelationship rel in rels)
				{
					if (!relIds.Contains(rel.Id))
					{
						relIds[rel.Id] = null;

						// Both end-object infos start as fresh instances because ObjectMd2Ws fills
						// them through ref parameters.
						var relInfo = new RelationshipInfo 
						{
							ObjFrom = new ObjectInfoEx(),
							ObjTo = new ObjectInfoEx()
						};

						StudioServiceConvert.RelationshipMd2Ws(ref relInfo, rel);
						StudioServiceConvert.ObjectMd2Ws(ref relInfo.ObjFrom, rel.GetObject(Core.Model.Direction.From));
						StudioServiceConvert.ObjectMd2Ws(ref relInfo.ObjTo, rel.GetObject(Core.Model.Direction.To));

						ilist.Add(relInfo);
					}
				}
			}

			// get relationships, check authorization
			foreach (string relId in aRelationshipIds)
			{
				IRelationship rel = Repository.GetRelationship(relId);

				// The pair check runs only when both end objects have a folder and neither
				// folder's id was recorded in the object loop above. This loop adds no ids to
				// folderIds.
				if (rel.GetObject(Core.Model.Direction.From).Folder != null &&
					!folderIds.Contains(rel.GetObject(Core.Model.Direction.From).Folder.Id) &&
					rel.GetObject(Core.Model.Direction.To).Folder != null &&
					!folderIds.Contains(rel.GetObject(Core.Model.Direction.To).Folder.Id))
				{
					// Passes if the caller can read the From object's folder. Otherwise the To
					// object's folder must pass the read check.
					CheckAuthorization(
						rel.GetObject(Core.Model.Direction.From).Folder,
						rel.GetObject(Core.Model.Direction.To).Folder, AuthorizationLevel.Read);
				}

				// A relationship already emitted by the object loop is skipped here, but its
				// folder check above has still run.
				if (!relIds.Contains(rel.Id))
				{
					relIds[rel.Id] = null;
					var relInfo = new RelationshipInfo
					{
						ObjFrom = new ObjectInfoEx(),
						ObjTo = new ObjectInfoEx()
					};
					StudioServiceConvert.RelationshipMd2Ws(ref relInfo, rel);
					StudioServiceConvert.ObjectMd2Ws(ref relInfo.ObjFrom, rel.GetObject(Core.Model.Direction.From));
					StudioServiceConvert.ObjectMd2Ws(ref relInfo.ObjTo, rel.GetObject(Core.Model.Direction.To));

					ilist.Add(relInfo);
				}
			}

			// Relationships found through objects come first, in object order, followed by the
			// listed relationships not already emitted.
			aRelInfo = new RelationshipInfo[ilist.Count];
			ilist.CopyTo(aRelInfo);
		}

		/// <summary>
		/// Checks authorization of the specified folders. Missing authorization
		/// results in an exception.
		/// </summary>
		/// <param name="folder1">The first folder.</param>
		/// <param name="folder2">The folder checked if the first one is not authorized.</param>
		/// <param name="authLevel">The required authorization level.</param>
		private void CheckAuthorization(IFolder folder1, IFolder folder2, int authLevel)
		{
			// The first folder is only tested without throwing. The second folder's check is the
			// one that throws when both fail.
			if (!HasAuthorization(folder1, authLevel))
			{
				CheckAuthorization(folder2, authLevel);
			}
		}

		/// <summary>
		/// Checks the read authorization (level 10) of the specified folder.
		/// Missing authorization results in an exception.
		/// </summary>
		/// <param name="folder">The folder.</param>
		private void CheckAuthorization(IFolder folder)
		{
			CheckAuthorization(folder, AuthorizationLevel.Read);
		}

		/// <summary>
		/// Checks the read authorization (level 10) of the specified profile
		/// (system item). Missing authorization results in an exception.
		/// </summary>
		/// <param name="profileName">The profile name.</param>
		private void CheckAuthorization(string profileName)
		{
			CheckAuthorization(profileName, AuthorizationLevel.Read);
		}
		#endregion


		#region #region Folder service --------------------------------------------

		public void MoveRecursive(string[] aFolderIds, string[] aObjectIds, string targetFolderId)
		{

			// Array.Find returns the first id for which IsRootFolder is true, or null. Any root
			// folder id stops the call before any check or move.
			if (Array.Find(
					aFolderIds,
					delegate(string elem) { return IsRootFolder(elem); }
				) != null)
			{

				throw new ApplicationException("Moving the root folder is not allowed.");
			}

			// Used as a set of folder ids already write-checked. It covers the parent folders of
			// the moved objects and the moved folders themselves.
			IDictionary parentFolderIds = new Hashtable();

			foreach (string objId in aObjectIds)
			{
				IObject obj = Repository.GetObject(objId);
				string folderId = obj.Folder.Id;

				if (!parentFolderIds.Contains(folderId))
				{
					CheckAuthorization(obj.Folder, AuthorizationLevel.Write);
					parentFolderIds[folderId] = null;
				}
			}

			foreach (string folderId in aFolderIds)
			{
				// A moved folder that is also the parent of a moved object has already been
				// checked, so it is not checked again.
				if (!parentFolderIds.Contains(folderId))
				{
					IFolder folder = Repository.GetFolder(folderId);
					CheckAuthorization(folder, AuthorizationLevel.Write);
					parentFolderIds[folderId] = null;
				}
			}

			// Every write check, including this one on the target, finishes before the first move.
			// A failed check therefore leaves everything in place.
			IFolder target = Repository.GetFolder(targetFolderId);
			CheckAuthorization(target, AuthorizationLevel.Write);

			// move folders
			foreach (string folderId in aFolderIds)
			{
				// Folders move before objects. Objects are then moved one by one straight into the
				// target, even when their folder was moved too.
				Repository.GetFolder(folderId).MoveTo(target);
			}

			// move objects
			foreach (string objId in aObjectIds)
			{
				Repository.GetObject(objId).MoveTo(target);
			}
		}

		#endregion #region Folder service --------------------------------------------

		#region #region Type service --------------------------------------------

		public void CreateObjTypeArray(IObjType[] aModel, out ObjTypeInfo[] aInfo)
		{
			// The output is cleared before LogMethodCall so it is set even if logging throws. It
			// is then replaced by an array of the same length as aModel.
			aInfo = null;

			LogMethodCall();

			aInfo = new ObjTypeInfo[aModel.Length];

			for (int i = 0; i < aModel.Length; i++)
			{
				// Index i of the result describes aModel[i], and the package id is read through
				// the type's Package.
				aInfo[i] = new ObjTypeInfo
				{
					Id = aModel[i].Id,
					Name = aModel[i].Name,
					DisplayName = aModel[i].DisplayName,
					Description = aModel[i].Description,
					IsAbstract = aModel[i].IsAbstract,
					IsBulk = aModel[i].IsBulk,
					PackageId = aModel[i].Package.Id
				};
			}
		}

		public void CreateRelTypeArray(IRelType[] aModel, out RelTypeInfo[] aInfo)
		{
			aInfo = null;

			LogMethodCall();

			aInfo = new RelTypeInfo[aModel.Length];

			for (int i = 0; i < aModel.Length; i++)
			{
				IRelType relType = aModel[i];

				var relTypeInfo = new RelTypeInfo
				{
					Id = relType.Id,
					Name = relType.Name,
					DisplayName = relType.DisplayName,
					Description = relType.Description,
					RoleDescrFrom = relType.DescriptionFrom,
					RoleDescrTo = relType.DescriptionTo,
					CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityFrom),
					CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityTo),
					IsOrderedFrom = relType.IsOrderedFrom,
					IsOrderedTo = relType.IsOrderedTo,
					PackageId = relType.Package.Id
				};

				// The related object types of both ends are converted through CreateObjTypeArray.
				// That logs one call for each end on top of this method's own call.
				IObjType[] objTypesFrom = relType.GetRelatedTypes(Core.Model.Direction.From);
				CreateObjTypeArray(objTypesFrom, out relTypeInfo.ObjTypesFrom);

				IObjType[] objTypesTo = relType.GetRelatedTypes(Core.Model.Direction.To);
				CreateObjTypeArray(objTypesTo, out relTypeInfo.ObjTypesTo);

				aInfo[i] = relTypeInfo;
			}
		}

		#endregion #region Type service --------------------------------------------


		#region #region Authorization service --------------------------------------------

		/// <summary>
		/// Child folders are destroyed depth-first before their parent, so a folder is destroyed
		/// only after everything below it.
		/// </summary>
		public void FolderDestroyRec(IFolder pFolder)
		{
			foreach (IFolder childFolder in pFolder.GetChildFolders())
			{
				FolderDestroyRec(childFolder);
			}

			pFolder.Destroy();
		}

		public void AddAuthToFolderRec(IFolder pFolder, string partyName,
			int authLevel, bool checkAuth)
		{
			// When checkAuth is set, a folder without Administration authorization is skipped
			// together with its whole subtree. When it is not set, every folder in the tree gets
			// the authorization.
			if (!checkAuth || HasAuthorization(pFolder, AuthorizationLevel.Administration))
			{
				Repository.AddAuthorization(pFolder, partyName, authLevel);

				foreach (IFolder childFolder in pFolder.GetChildFolders())
				{
					AddAuthToFolderRec(childFolder, partyName, authLevel, checkAuth);
				}
			}
		}

		public void RemoveAuthFolderRec(IFolder pFolder, string partyName, bool checkAuth)
		{
			// Uses the same rule as the add walk: if the check fails, the folder and all folders
			// below it keep their authorization for the party.
			if (!checkAuth || HasAuthorization(pFolder, AuthorizationLevel.Administration))
			{
				Repository.RemoveAuthorization(pFolder, partyName);

				foreach (IFolder childFolder in pFolder.GetChildFolders())
				{
					RemoveAuthFolderRec(childFolder, partyName, checkAuth);
				}
			}
		}


		public void AddQualificationToFolderRec(String qualificationName,
			IFolder pFolder, String partyName)
		{
			// Administration authorization is always required here. A folder that fails the check
			// is skipped along with all its descendants.
			if (HasAuthorization(pFolder, AuthorizationLevel.Administration))
			{
				// MatchOnlyAssignment looks only at direct assignments on this folder, so a second
				// run over the same tree assigns nothing new.
				if (!Repository.
					HasQualification(pFolder, partyName, qualificationName, AuthorizationQueryOptions.MatchOnlyAssignment))
				{
					Repository.AssignQualification(pFolder, partyName,
						qualificationName);
				}

				foreach (IFolder childFolder in pFolder.GetChildFolders())
				{
					AddQualificationToFolderRec(qualificationName, childFolder, partyName);
				}
			}
		}

		public void RemoveQualificationFolderRec(String qualificationName,
			IFolder pFolder, String partyName)
		{
			if (HasAuthorization(pFolder, AuthorizationLevel.Administration))
			{
				// Removes the qualification only where it is assigned directly to the folder, then
				// goes on into the child folders either way.
				if (Repository.
					HasQualification(pFolder, partyName, qualificationName, AuthorizationQueryOptions.MatchOnlyAssignment))
				{
					Repository.RemoveQualification(pFolder, partyName,
						qualificationName);
				}

				foreach (IFolder childFolder in pFolder.GetChildFolders())
				{
					RemoveQualificationFolderRec(qualificationName, childFolder, partyName);
				}
			}
		}

		#endregion

		#region #region Search service --------------------------------------------

		public FindConstraintType SearchConvertConstraintType(AttrQueryType queryType)
		{
			// Converts by member name: Enum.Parse looks up the AttrQueryType member's name in
			// FindConstraintType and throws an ArgumentException when no member there has that
			// name.
			return (FindConstraintType)Enum.Parse(typeof(FindConstraintType), queryType.ToString());
		}

		#endregion #region Search service --------------------------------------------

	}
}
