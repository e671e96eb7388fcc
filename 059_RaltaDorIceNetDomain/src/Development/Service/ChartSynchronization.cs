/*
 * Compares what a GUI client currently shows with the repository and returns what to refresh and
 * what to drop. GuiServiceSyncData takes object and relationship ids: objects that still exist are
 * converted for the client, missing ids are reported as deleted, and the relationships returned
 * are those between two returned objects. GuiServiceSyncModel does the same for object type,
 * relationship type and package names. It also gathers the relationship types attached to the
 * listed object types, and SyncMode decides how far related types are pulled in. Both methods
 * build their results in local lists and copy them to the out arrays at the end.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.Development.Service
{
	public static class ChartSynchronization
	{
		/// <summary>
		/// Every out parameter starts as null, and if aGuiObject is null all four stay null.
		/// aDeletedRelationship also stays null when aGuiRelationship is null, while the other
		/// three are set. An id listed twice in aGuiObject is converted twice, and each of its
		/// forward relationships is then emitted once per copy.
		/// </summary>
		public static void GuiServiceSyncData(IRepository pRepository, string[] aGuiObject, string[] aGuiRelationship, out string[] aDeletedObject, out string[] aDeletedRelationship, out ObjectInfoEx[] aObject, out RelationshipInfo[] aRelationship)
		{
			aDeletedObject = null;
			aDeletedRelationship = null;
			aObject = null;
			aRelationship = null;

			if (aGuiObject != null)
			{
				List<ObjectInfoEx> lObjectList = new List<ObjectInfoEx>(aGuiObject.Length);
				List<string> lDeletedObjectList = new List<string>();

				foreach (string lObjId in aGuiObject)
				{
					// An id that no longer resolves goes to the deleted list; the object list
					// keeps the order of aGuiObject.
					if (ModelUtils.ExistsObjectId(pRepository, lObjId))
					{
						IObject lIObject = pRepository.GetObject(lObjId);
						ObjectInfoEx lObject = new ObjectInfoEx();
						StudioServiceConvert.ObjectMd2Ws(ref lObject, lIObject);

						lObjectList.Add(lObject);
					}
					else
					{
						lDeletedObjectList.Add(lObjId);
					}
				}

				// These are those relationships where both objects are visible in the gui
				List<RelationshipInfo> lRelationshipList = new List<RelationshipInfo>();

				// Only forward relationships are walked, so a relationship between two returned
				// objects is found once, from its From end; one whose To end is missing or not
				// listed is left out.
				foreach (ObjectInfoEx lObjFrom in lObjectList)
				{
					IObject lIObjFrom = pRepository.GetObject(lObjFrom.Id);

					foreach (IRelationship lRel in lIObjFrom.GetRelationships(Core.Model.RelDirection.Forward))
					{
						string lObjToId = lRel.GetObject(Core.Model.Direction.To).Id;
						// ObjTo reuses the converted entry already in lObjectList rather than
						// converting the target again.
						int lToIndex = lObjectList.FindIndex(objInfo => objInfo.Id == lObjToId);
						if (lToIndex >= 0)
						{
							RelationshipInfo lWsRel = new RelationshipInfo();
							StudioServiceConvert.RelationshipMd2Ws(ref lWsRel, lRel);
							lWsRel.ObjFrom = lObjFrom;
							lWsRel.ObjTo = lObjectList[lToIndex];

							lRelationshipList.Add(lWsRel);
						}
					}
				}

				if (aGuiRelationship != null)
				{
					List<string> deletedRelationshipList = new List<string>();

					// These are relationships that no longer exist
					foreach (string guiRel in aGuiRelationship)
					{
						// A shown relationship id counts as deleted whenever it is not among those
						// just built, which also covers a relationship that still exists but whose
						// other end is gone or not listed.
						if (lRelationshipList.FindIndex(relInfo => relInfo.Id == guiRel) < 0)
						{
							deletedRelationshipList.Add(guiRel);
						}
					}

					aDeletedRelationship = deletedRelationshipList.ToArray();
				}

				aDeletedObject = lDeletedObjectList.ToArray();
				aObject = lObjectList.ToArray();
				aRelationship = lRelationshipList.ToArray();
			}
		}

		/// <summary>
		/// All three name arrays must be non-null, since aGuiObjectTypeName is passed to a List
		/// constructor and the other two are enumerated. Unlike GuiServiceSyncData, every out array
		/// is set, empty rather than null when nothing was found.
		/// </summary>
		public static void GuiServiceSyncModel(IRepository pRepository, string[] aGuiObjectTypeName, string[] aGuiRelationshipTypeName, string[] aGuiPackageName, SyncMode syncMode, out string[] aDeletedObjectTypeName, out string[] aDeletedRelationshipTypeName, out string[] aDeletedPackageName, out ObjTypeDetails[] aObjectType, out RelTypeDetails[] aRelationshipType)
		{
			aDeletedObjectTypeName = null;
			aDeletedRelationshipTypeName = null;
			aDeletedPackageName = null;
			aObjectType = null;
			aRelationshipType = null;

			List<string> lGuiObjectTypeNameStack = new List<string>(aGuiObjectTypeName);
			List<string> lDeletedObjectTypeNameList = new List<string>();
			List<string> lDeletedRelationshipTypeNameList = new List<string>();
			List<string> lDeletedPackageNameList = new List<string>();
			List<ObjTypeDetails> lObjectTypeList = new List<ObjTypeDetails>();
			List<RelTypeDetails> lRelationshipTypeList = new List<RelTypeDetails>();

			// NOTE: Now we include all object types that either are specified in the GUI list or are related to another 
			// object type specified in the GUI list. There are two modes:
			// (1) Go down the whole path and find and sync all the object/relationship types that are related in any way.
			// (2) Keep in mind that the client deleted object or relationship types only from registered GUI object/
			//		relationship type. Hence, the process should deemed "done" if all related object types are also
			//    registered in the GUI (in either condition).

			for (int i = 0; i < lGuiObjectTypeNameStack.Count; i++)
			{
				// A listed name that no longer resolves is reported as deleted and adds nothing
				// else.
				if (ModelUtils.ExistsObjTypeName(pRepository, lGuiObjectTypeNameStack[i]))
				{
					IObjType lObjType = pRepository.GetObjTypeByName(lGuiObjectTypeNameStack[i]);
					lObjectTypeList.Add(StudioServiceConvert.ObjTypeMd2WsDetails(lObjType));

					// In AddNothing mode only the named object types themselves are returned, with no
					// relationship types from this loop.
					if (syncMode != SyncMode.AddNothing)
					{
						foreach (IRelType lRelType in lObjType.GetRelTypes(Core.Model.RelDirection.Forward, false))
						{
							// Determine if this rel type was already added to the sync list
							bool lRelAlreadyExistsInList = lRelationshipTypeList.FindIndex(relType => relType.RelTypeInfo.Name == lRelType.Name) >= 0;
							// Because the check is by name, a relationship type kept from an
							// earlier object type is skipped. One that was dropped is judged again
							// when another listed type reaches it, by which time lObjectTypeList
							// may have grown.
							if (!lRelAlreadyExistsInList)
							{
								// Holds full details of related types not yet known; only modes
								// above Complete fill it.
								List<ObjTypeDetails> lObjTypeNewList = new List<ObjTypeDetails>();

								List<ObjTypeInfo> lObjTypeFromList = new List<ObjTypeInfo>();
								List<ObjTypeInfo> lObjTypeToList = new List<ObjTypeInfo>();

								foreach (IObjType lObjTypeCurrent in lRelType.GetRelatedTypes(Core.Model.Direction.To))
								{
									// In Complete mode or below every related type is only
									// referenced; above it, a type not yet known is converted in
									// full as a candidate to add.
									if ((syncMode <= SyncMode.Complete) || (lObjectTypeList.FindIndex(objType => objType.ObjTypeInfo.Name == lObjTypeCurrent.Name) >= 0) || lGuiObjectTypeNameStack.Contains(lObjTypeCurrent.Name))
									{
										lObjTypeToList.Add(StudioServiceConvert.ObjTypeMd2WsInfo(lObjTypeCurrent));
									}
									else
									{
										// The details go to the candidate list and their info to
										// the side list, so the relationship type references the
										// same info object that would be published.
										ObjTypeDetails lObjTypeDetails = StudioServiceConvert.ObjTypeMd2WsDetails(lObjTypeCurrent);
										lObjTypeNewList.Add(lObjTypeDetails);

										lObjTypeToList.Add(lObjTypeDetails.ObjTypeInfo);
									}
								}

								// The From side is classified the same way as the To side.
								foreach (IObjType lObjTypeCurrent in lRelType.GetRelatedTypes(Core.Model.Direction.From))
								{
									if ((syncMode <= SyncMode.Complete) || (lObjectTypeList.FindIndex(objType => objType.ObjTypeInfo.Name == lObjTypeCurrent.Name) >= 0) || lGuiObjectTypeNameStack.Contains(lObjTypeCurrent.Name))
									{
										lObjTypeFromList.Add(StudioServiceConvert.ObjTypeMd2WsInfo(lObjTypeCurrent));
									}
									else
									{
										ObjTypeDetails lObjTypeDetails = StudioServiceConvert.ObjTypeMd2WsDetails(lObjTypeCurrent);
										lObjTypeNewList.Add(lObjTypeDetails);

										lObjTypeFromList.Add(lObjTypeDetails.ObjTypeInfo);
									}
								}

								bool lBothSidesDone;
								// From Complete upward a relationship type is kept when each side
								// has at least one known type; below Complete every newly found
								// type must already be known.
								if (syncMode >= SyncMode.Complete)
								{
									// Worked case: a relationship type from A to {B, C}, with A
									// and B listed and C unknown, passes because each side holds a
									// known type. With only C on the To side it fails, because C
									// is only a candidate and not yet in lObjectTypeList, so a
									// side with no known type is never pulled in.
									lBothSidesDone = (lObjTypeFromList.FindIndex(objType => lGuiObjectTypeNameStack.Contains(objType.Name) || lObjectTypeList.Exists(objTypeDetails => objTypeDetails.ObjTypeInfo.Name == objType.Name)) >= 0) &&
																	 (lObjTypeToList.FindIndex(objType => lGuiObjectTypeNameStack.Contains(objType.Name) || lObjectTypeList.Exists(objTypeDetails => objTypeDetails.ObjTypeInfo.Name == objType.Name)) >= 0);
								}
								else
								{
									// Below Complete the classification above always takes its
									// first branch, so lObjTypeNewList is empty and TrueForAll
									// returns true: every relationship type not yet in the list is
									// kept here.
									lBothSidesDone = lObjTypeNewList.TrueForAll(newObjType => lGuiObjectTypeNameStack.Contains(newObjType.ObjTypeInfo.Name) || lObjectTypeList.Exists(objTypeDetails => objTypeDetails.ObjTypeInfo.Name == newObjType.ObjTypeInfo.Name));
								}

								if (lBothSidesDone)
								{
									RelTypeDetails lWsRelType = new RelTypeDetails();

									// ObjTypesFrom and ObjTypesTo come from the side lists built
									// above, not from a converter.
									lWsRelType.RelTypeInfo = new RelTypeInfo()
									{
										Id = lRelType.Id,
										Name = lRelType.Name,
										DisplayName = lRelType.DisplayName,
										Description = lRelType.Description,
										PackageId = lRelType.Package.Id,
										RoleDescrFrom = lRelType.DescriptionFrom,
										RoleDescrTo = lRelType.DescriptionTo,
										CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(lRelType.CardinalityFrom),
										CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(lRelType.CardinalityTo),
										IsOrderedFrom = lRelType.IsOrderedFrom,
										IsOrderedTo = lRelType.IsOrderedTo,
										ObjTypesFrom = lObjTypeFromList.ToArray(),
										ObjTypesTo = lObjTypeToList.ToArray(),
									};

									List<RelAttrDefInfo> lWsRelAttrDefList = new List<RelAttrDefInfo>();
									foreach (IRelAttrDef lRelAttrDef in lRelType.GetAttrDefs())
									{
										lWsRelAttrDefList.Add(StudioServiceConvert.RelAttrDefMd2Ws(lRelAttrDef));
									}
									lWsRelType.RelAttrDefsInfo = lWsRelAttrDefList.ToArray();

									lRelationshipTypeList.Add(lWsRelType);

									// In Complete mode the candidate list is always empty, so this
									// adds types only in modes above Complete, for example C in
									// the A to {B, C} case.
									if (syncMode >= SyncMode.Complete)
									{
										// Newly found types are published only from Complete
										// upward, so later relationship types can count them as
										// known.
										lObjectTypeList.AddRange(lObjTypeNewList);
									}
								}
							}
						}

						// Repeats the forward handling for the relationship types returned for
						// RelDirection.Reverse, so a relationship type is reached from either end;
						// the name check keeps one reached both ways from being added twice.
						foreach (IRelType lRelType in lObjType.GetRelTypes(Core.Model.RelDirection.Reverse, false))
						{
							// Determine if this rel type was already added to the sync list
							bool lRelAlreadyExistsInList = lRelationshipTypeList.FindIndex(relType => relType.RelTypeInfo.Name == lRelType.Name) >= 0;

							if (!lRelAlreadyExistsInList)
							{
								List<ObjTypeDetails> lObjTypeNewList = new List<ObjTypeDetails>();

								List<ObjTypeInfo> lObjTypeFromList = new List<ObjTypeInfo>();
								List<ObjTypeInfo> lObjTypeToList = new List<ObjTypeInfo>();

								foreach (IObjType lObjTypeCurrent in lRelType.GetRelatedTypes(Core.Model.Direction.To))
								{
									if ((syncMode <= SyncMode.Complete) || (lObjectTypeList.FindIndex(objType => objType.ObjTypeInfo.Name == lObjTypeCurrent.Name) >= 0) || lGuiObjectTypeNameStack.Contains(lObjTypeCurrent.Name))
									{
										lObjTypeToList.Add(StudioServiceConvert.ObjTypeMd2WsInfo(lObjTypeCurrent));
									}
									else
									{
										ObjTypeDetails lObjTypeDetails = StudioServiceConvert.ObjTypeMd2WsDetails(lObjTypeCurrent);
										lObjTypeNewList.Add(lObjTypeDetails);

										lObjTypeToList.Add(lObjTypeDetails.ObjTypeInfo);
									}
								}

								foreach (IObjType lObjTypeCurrent in lRelType.GetRelatedTypes(Core.Model.Direction.From))
								{
									if ((syncMode <= SyncMode.Complete) || (lObjectTypeList.FindIndex(objType => objType.ObjTypeInfo.Name == lObjTypeCurrent.Name) >= 0) || lGuiObjectTypeNameStack.Contains(lObjTypeCurrent.Name))
									{
										lObjTypeFromList.Add(StudioServiceConvert.ObjTypeMd2WsInfo(lObjTypeCurrent));
									}
									else
									{
										ObjTypeDetails lObjTypeDetails = StudioServiceConvert.ObjTypeMd2WsDetails(lObjTypeCurrent);
										lObjTypeNewList.Add(lObjTypeDetails);

										lObjTypeFromList.Add(lObjTypeDetails.ObjTypeInfo);
									}
								}

								bool lBothSidesDone;
								// Same keep rule as in the forward block.
								if (syncMode >= SyncMode.Complete)
								{
									lBothSidesDone = (lObjTypeFromList.FindIndex(objType => lGuiObjectTypeNameStack.Contains(objType.Name) || lObjectTypeList.Exists(objTypeDetails => objTypeDetails.ObjTypeInfo.Name == objType.Name)) >= 0) &&
																	 (lObjTypeToList.FindIndex(objType => lGuiObjectTypeNameStack.Contains(objType.Name) || lObjectTypeList.Exists(objTypeDetails => objTypeDetails.ObjTypeInfo.Name == objType.Name)) >= 0);
								}
								else
								{
									lBothSidesDone = lObjTypeNewList.TrueForAll(newObjType => lGuiObjectTypeNameStack.Contains(newObjType.ObjTypeInfo.Name) || lObjectTypeList.Exists(objTypeDetails => objTypeDetails.ObjTypeInfo.Name == newObjType.ObjTypeInfo.Name));
								}

								if (lBothSidesDone)
								{
									RelTypeDetails lWsRelType = new RelTypeDetails();
									lWsRelType.RelTypeInfo = new RelTypeInfo()
									{
										Id = lRelType.Id,
										Name = lRelType.Name,
										DisplayName = lRelType.DisplayName,
										Description = lRelType.Description,
										PackageId = lRelType.Package.Id,
										RoleDescrFrom = lRelType.DescriptionFrom,
										RoleDescrTo = lRelType.DescriptionTo,
										CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(lRelType.CardinalityFrom),
										CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(lRelType.CardinalityTo),
										IsOrderedFrom = lRelType.IsOrderedFrom,
										IsOrderedTo = lRelType.IsOrderedTo,
										ObjTypesFrom = lObjTypeFromList.ToArray(),
										ObjTypesTo = lObjTypeToList.ToArray(),
									};

									List<RelAttrDefInfo> lWsRelAttrDefList = new List<RelAttrDefInfo>();
									foreach (IRelAttrDef lRelAttrDef in lRelType.GetAttrDefs())
									{
										lWsRelAttrDefList.Add(StudioServiceConvert.RelAttrDefMd2Ws(lRelAttrDef));
									}
									lWsRelType.RelAttrDefsInfo = lWsRelAttrDefList.ToArray();

									lRelationshipTypeList.Add(lWsRelType);

									if (syncMode >= SyncMode.Complete)
									{
										lObjectTypeList.AddRange(lObjTypeNewList);
									}
								}
							}
						}
					}
				}
				else
				{
					lDeletedObjectTypeNameList.Add(lGuiObjectTypeNameStack[i]);
				}
			}

			// Listed relationship type names not produced above are looked up directly: an
			// existing one is returned in full and a missing one is reported as deleted. In
			// AddNothing mode this is the only source of relationship types, and a listed type
			// that the keep rule dropped comes back here unfiltered.
			foreach (string guiRelTypeName in aGuiRelationshipTypeName)
			{
				if (lRelationshipTypeList.FindIndex(relType => relType.RelTypeInfo.Name == guiRelTypeName) < 0)
				{
					if (ModelUtils.ExistsRelTypeName(pRepository, guiRelTypeName))
					{
						IRelType lIRelType = pRepository.GetRelTypeByName(guiRelTypeName);
						RelTypeDetails lWsRelType = new RelTypeDetails();
						lWsRelType.RelTypeInfo = new RelTypeInfo()
						{
							Id = lIRelType.Id,
							Name = lIRelType.Name,
							DisplayName = lIRelType.DisplayName,
							Description = lIRelType.Description,
							PackageId = lIRelType.Package.Id,
							RoleDescrFrom = lIRelType.DescriptionFrom,
							RoleDescrTo = lIRelType.DescriptionTo,
							CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(lIRelType.CardinalityFrom),
							CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(lIRelType.CardinalityTo),
							IsOrderedFrom = lIRelType.IsOrderedFrom,
							IsOrderedTo = lIRelType.IsOrderedTo,
						};

						// Every related type is referenced on both sides whatever the mode, and
						// none of them is added to the returned object types.
						List<ObjTypeInfo> lFromList = new List<ObjTypeInfo>();
						List<ObjTypeInfo> lToList = new List<ObjTypeInfo>();
						foreach (IObjType lIObjType in lIRelType.GetRelatedTypes(Core.Model.Direction.To))
						{
							lToList.Add(StudioServiceConvert.ObjTypeMd2WsInfo(lIObjType));
						}
						foreach (IObjType lIObjType in lIRelType.GetRelatedTypes(Core.Model.Direction.From))
						{
							lFromList.Add(StudioServiceConvert.ObjTypeMd2WsInfo(lIObjType));
						}
						lWsRelType.RelTypeInfo.ObjTypesFrom = lFromList.ToArray();
						lWsRelType.RelTypeInfo.ObjTypesTo = lToList.ToArray();

						List<RelAttrDefInfo> lWsRelAttrDefList = new List<RelAttrDefInfo>();
						foreach (IRelAttrDef lRelAttrDef in lIRelType.GetAttrDefs())
						{
							lWsRelAttrDefList.Add(StudioServiceConvert.RelAttrDefMd2Ws(lRelAttrDef));
						}
						lWsRelType.RelAttrDefsInfo = lWsRelAttrDefList.ToArray();

						lRelationshipTypeList.Add(lWsRelType);
					}
					else
					{
						lDeletedRelationshipTypeNameList.Add(guiRelTypeName);
					}
				}
			}

			// Packages are only checked for deletion; existing packages produce no output.
			foreach (string lPackageName in aGuiPackageName)
			{
				if (!ModelUtils.ExistsPackageName(pRepository, lPackageName))
				{
					lDeletedPackageNameList.Add(lPackageName);
				}
			}

			aDeletedObjectTypeName = lDeletedObjectTypeNameList.ToArray();
			aDeletedRelationshipTypeName = lDeletedRelationshipTypeNameList.ToArray();
			aDeletedPackageName = lDeletedPackageNameList.ToArray();
			aObjectType = lObjectTypeList.ToArray();
			aRelationshipType = lRelationshipTypeList.ToArray();
		}
	}
}
