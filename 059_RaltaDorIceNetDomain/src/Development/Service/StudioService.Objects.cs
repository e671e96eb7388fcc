/*
 * Exposes service operations for studio editing: ordering and retyping attribute definitions,
 * finding the relationship types that fit two object types, and creating, moving, deleting,
 * updating, locking and keying objects, their attribute values, table values and relationships.
 * Most methods follow one pattern: look up entities by id through Repository, check authorization
 * on the owning folder, package or a system area, then run mutations inside
 * Repository.ExecuteTransaction. Read methods copy metamodel entities into web-service info
 * structures through StudioServiceConvert. Lookups and checks normally happen before the
 * transaction starts, so a failed check stops the call before any mutation begins.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Development.Service {

	public partial class StudioService: IceNetService {
		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Sets the ordering sequence of the attribute definitions of a relationship type.")]
		public void RelTypeSetAttrDefIndices(
			[ServiceParameter("Id")]
			string relTypeId,
			[ServiceParameter("AttrDefIds")]
			string[] aAttrDefIds) {

			// The relationship type is loaded before the checks because the second check needs its
			// Package.
			IRelType relType = Repository.GetRelTypeById(relTypeId);

			// Both checks must pass: write access to the system development area first, then write
			// access to the package that owns the relationship type.
			CheckAuthorization("System.Development", AuthorizationLevel.Write);
			CheckAuthorization(relType.Package, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				// Each id is resolved inside the transaction, and the resulting definitions are
				// passed in the order the caller gave them. For example, ids [b, a] hand over
				// definition b first and then a.
				relType.SetAttrDefIndices(Array.ConvertAll(aAttrDefIds, attrDefId => Repository.GetRelAttrDefById(attrDefId)));
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the list of relationship types that are compatible to connect objects of two specifc object types.")]
		public void RelTypeGetCompatibleList(
			[ServiceParameter("ObjTypeFromId")]
			string objTypeFromId,
			[ServiceParameter("ObjTypeToId")]
			string objTypeToId,
			[ServiceParameter("RelTypeList")]
			out RelTypeInfo[] aRelTypeInfo) {

			aRelTypeInfo = null;
			IObjType from = Repository.GetObjTypeById(objTypeFromId);
			IObjType to = Repository.GetObjTypeById(objTypeToId);

			// The source type is asked for its reverse-direction relationship types and the target
			// type for its forward-direction ones. A type is compatible only if it appears in both
			// lists.
			IRelType[] aRelTypeFrom = from.GetRelTypes(RaltaDor.IceNet.Core.Model.RelDirection.Reverse, true);
			IRelType[] aRelTypeTo = to.GetRelTypes(RaltaDor.IceNet.Core.Model.RelDirection.Forward, true);

			// intersect the two sets of relationship types
			ArrayList result = new ArrayList();
			// This is a nested-loop intersection, where IList.Contains compares by Equals. The
			// result keeps the order of aRelTypeFrom. For example, from = {A, B, C} and to = {C,
			// A} gives [A, C].
			foreach (IRelType rt in aRelTypeFrom) {
				if (((IList)aRelTypeTo).Contains(rt))
					result.Add(rt);
			}

			// The ArrayList is copied into a typed array because CreateRelTypeArray takes
			// IRelType[]. An empty intersection produces a zero-length array.
			IRelType[] aRelTypes = new IRelType[result.Count];
			result.CopyTo(aRelTypes);

			CreateRelTypeArray(aRelTypes, out aRelTypeInfo);
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the data of an attribute definition of an object type.")]
		public void AttrDefGetInfo(
			[ServiceParameter("AttrDefId")]
			string id,
			[ServiceParameter("AttrDefInfo")]
			out AttrDefInfo sAttrDefInfo) {

			sAttrDefInfo = new AttrDefInfo();
			IAttrDef attrDef = Repository.GetObjAttrDefById(id);
			sAttrDefInfo = StudioServiceConvert.AttrDefMd2Ws(attrDef);
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Changes the attribute type of an attribute definition of an object type. " +
		"This is only allowed if the old and the new attribute type have the same value type.")]
		public void AttrDefChangeAttrType(
			[ServiceParameter("AttrDefId")]
			string id,
			[ServiceParameter("AttrTypeId")]
			string attrTypeId) {

			IAttrType newAttrType = Repository.GetAttrTypeById(attrTypeId);
			IAttrDef attrDef = Repository.GetObjAttrDefById(id);

			// Both lookups run before the transaction, so only the attribute type change itself
			// runs transactionally.
			Repository.ExecuteTransaction(delegate () {
                attrDef.ChangeAttrType(newAttrType);
            });
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the data of an attribute definition of a relationship type.")]
		public void RelAttrDefGetInfo(
			[ServiceParameter("RelAttrDefId")]
			string id,
			[ServiceParameter("RelAttrDefInfo")]
			out RelAttrDefInfo sRelAttrDefInfo) {

			IRelAttrDef attrDef = Repository.GetRelAttrDefById(id);
			sRelAttrDefInfo = StudioServiceConvert.RelAttrDefMd2Ws(attrDef);
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Changes the attribute type of an attribute definition of a relationship type. " +
		"This is only allowed if the old and the new attribute type have the same value type.")]
		public void RelAttrDefChangeAttrType(
			[ServiceParameter("RelAttrDefId")]
			string id,
			[ServiceParameter("AttrTypeId")]
			string attrTypeId) {

			IRelAttrDef attrDef = Repository.GetRelAttrDefById(id);
			IAttrType attrType = Repository.GetAttrTypeById(attrTypeId);

			// Only the type change runs in the transaction; the definition and the attribute type
			// are resolved beforehand.
			Repository.ExecuteTransaction(delegate () {
				attrDef.ChangeAttrType(attrType);
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Creates an object of a specific type and returns its ID.")]
		public void ObjectCreate(
			[ServiceParameter("FolderId")]
			string folderId,
			[ServiceParameter("Name")]
			string objName,
			[ServiceParameter("Description")]
			string objDescr,
			[ServiceParameter("ObjTypeId")]
			string objTypeId,
			[ServiceParameter("ObjectInfo")]
			out ObjectInfoEx sObjInfo) {

			sObjInfo = new ObjectInfoEx();
			IFolder folder = Repository.GetFolder(folderId);
            // Creating an object needs write access to the target folder. The object type is
            // resolved only after that check passes.
            CheckAuthorization(folder, AuthorizationLevel.Write);
            IObjType objType = Repository.GetObjTypeById(objTypeId);
            // A local is needed because C# forbids using an out parameter inside an anonymous
            // method. The delegate fills objInfo, and the result is copied to sObjInfo after the
            // transaction.
            ObjectInfoEx objInfo = new ObjectInfoEx();

            Repository.ExecuteTransaction(delegate
            {
                IObject newObject = objType.CreateObject(folder, objName, objDescr);
                // The conversion runs inside the transaction, so it reads the newly created object
                // before the delegate returns.
                StudioServiceConvert.ObjectMd2Ws(ref objInfo, newObject);
            });

            sObjInfo = objInfo;
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Moves an object to another folder.")]
		public void ObjectMoveTo(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("FolderId")]
			string folderId) {

			IObject obj = Repository.GetObject(objId);
			IFolder folder = Repository.GetFolder(folderId);

			// Moving needs write access to both the current folder and the destination folder.
			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);
			CheckAuthorization(folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				obj.MoveTo(folder);
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Deletes an object.")]
		public void ObjectDestroy(
			[ServiceParameter("Id")]
			string objId) {

			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				obj.Destroy();
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Changes the object type of an object.")]
		public void ObjectChangeObjType(
			[ServiceParameter("Id")]
			string objectId,
			[ServiceParameter("ObjTypeId")]
			string objTypeId) {

			IObject obj = Repository.GetObject(objectId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				// The new object type is looked up inside the transaction, immediately before the
				// change.
				obj.ChangeObjType(Repository.GetObjTypeById(objTypeId));
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Changes the properties of an object.")]
		public void ObjectUpdate(
			[ServiceParameter("ObjectInfo")]
			ObjectInfoEx sObjInfo) {

			IObject obj = Repository.GetObject(sObjInfo.Id);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				// Only Name and Description are taken from the incoming info; every other field of
				// sObjInfo is ignored here.
				obj.Name = sObjInfo.Name;
				obj.Description = sObjInfo.Description;
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the detailed data of an object, including its attribute values.")]
		public void ObjectGetDetails(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("ObjectDetail")]
			out ObjectDetail sObjDetail) {

			sObjDetail = new ObjectDetail();
			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Read);

			// ObjInfo is filled in place by reference. The attribute values follow in the same
			// order that GetAttrValues returns them.
			StudioServiceConvert.ObjectMd2Ws(ref sObjDetail.ObjInfo, obj);
			AttrValue[] aAttrValues = obj.GetAttrValues();
			sObjDetail.AttrValues = new AttrValueInfo[aAttrValues.Length];
			for (int i = 0; i < aAttrValues.Length; i++) {
				// Bulk-stored attributes are flagged as binary, so the conversion treats their
				// value as binary data.
				bool binary = (aAttrValues[i].AttrDef.StorageType == Core.Model.AttrStorageType.Bulk);
				AttrValueInfo info = new AttrValueInfo();
				info.AttrDefId = aAttrValues[i].AttrDef.Id;
				info.AttrTypeId = aAttrValues[i].AttrDef.AttrType.Id;
				info.AttrValueType = aAttrValues[i].AttrDef.AttrType.ValueType;
				// Values are converted according to the attribute type's value type. Here
				// conversion happens even when no value is assigned.
				info.Value = StudioServiceConvert.AttrValueMd2Ws(aAttrValues[i].AttrDef.AttrType.ValueType, aAttrValues[i].Value, binary);
				// IsValueAssigned lets callers tell an unassigned attribute apart from one that
				// holds an empty value.
				info.IsValueAssigned = aAttrValues[i].IsValueAssigned;
				sObjDetail.AttrValues[i] = info;
			}
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the data of an object.")]
		public void ObjectGetInfo(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("ObjectInfo")]
			out ObjectInfoEx sObject) {

			sObject = new ObjectInfoEx();
			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Read);

			StudioServiceConvert.ObjectMd2Ws(ref sObject, obj);
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves policies the object is contained in.")]
		public void ObjectGetPolicies(
			[ServiceParameter("Id")]
			string objId,
            [ServiceParameter("Policies")]
            out PolicyInfo[] policies)
        {
            // The id is checked for null before anything else. Unlike the other object methods,
            // this one requires read access to the system-wide area rather than to the object's
            // folder.
            ExceptionUtils.CheckParamNotNull("Id", objId, true);

            CheckAuthorization("System.All", AuthorizationLevel.Read);

            IObject obj = Repository.GetObject(objId);
            IPolicy[] objectPolicies = Repository.GetPolicies(obj);
            policies = StudioServiceConvert.PoliciesDb2WsInfo(objectPolicies);
        }

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Sets the attribute values of an object.")]
		public void ObjectSetAttrValues(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("AttrValueList")]
			AttrValueInfo[] aAttrValues) {

			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				foreach (AttrValueInfo info in aAttrValues) {
					IAttrDef pAttrDef = Repository.GetObjAttrDefById(info.AttrDefId);
					// An entry marked unassigned passes null to SetAttrValue. An assigned entry is
					// converted from its wire form using the definition's value type. Each
					// definition lookup happens inside the transaction.
					obj.SetAttrValue(pAttrDef, info.IsValueAssigned ? StudioServiceConvert.AttrValueWs2Md(pAttrDef.AttrType.ValueType, info.Value) : null);
				}
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the table attribute values of an object.")]
		public void ObjectGetTableAttrValues(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("TableAttrValues")]
			out TableAttrValueRowInfo[] aTableRows) {


			aTableRows = null;
			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Read);

			// read table attr values in metamodel format
			List<AttrValue[]> rows = obj.GetTableAttrValues();
			// copy attr values into result data structure
			aTableRows = new TableAttrValueRowInfo[rows.Count];
			// The result mirrors rows by columns from the object's table values. Cells are
			// converted only when assigned, and always in binary mode. Unassigned cells leave
			// Value at its default.
			for (int i = 0; i < rows.Count; i++) {
				aTableRows[i] = new TableAttrValueRowInfo();
				aTableRows[i].AttrValues = new AttrValueInfo[rows[i].Length];
				for (int j = 0; j < rows[i].Length; j++) {
					AttrValueInfo info = new AttrValueInfo();
					info.AttrDefId = rows[i][j].AttrDef.Id;
					info.AttrTypeId = rows[i][j].AttrDef.AttrType.Id;
					info.AttrValueType = rows[i][j].AttrDef.AttrType.ValueType;
					info.IsValueAssigned = rows[i][j].IsValueAssigned;
					if (info.IsValueAssigned) {
						info.Value = StudioServiceConvert.AttrValueMd2Ws(rows[i][j].AttrDef.AttrType.ValueType, rows[i][j].Value, true);
					}

					aTableRows[i].AttrValues[j] = info;
				}
			}
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Sets the table attribute values of an object.")]
		public void ObjectSetTableAttrValues(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("TableAttrValues")]
			TableAttrValueRowInfo[] aTableRows) {

			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			// For an empty input array, the mapping step is skipped and an empty list is still
			// handed to SetTableAttrValues.
			List<AttrValue[]> rows = new List<AttrValue[]>(aTableRows.Length);
			if (aTableRows.Length > 0) {
				AttrValue[] attrValues = obj.GetTableAttrTemplateRow();
                // mapping between the column order in the calling component and the
                // column order in the object type package. If the attribute definiton
                // in the calling component doesn't exist in the object type, the column
                // index of the attribute value will be set to -1
                List<int> colMapping = new List<int>(aTableRows[0].AttrValues.Length);

                // The column mapping is built from the first row only, so every later row is read
                // with the same column order. For example, template columns [X, Y, Z] and a first
                // row with definitions [Z, Q, X] give the mapping [2, -1, 0].
                foreach (AttrValueInfo info in aTableRows[0].AttrValues)
                {
                    // get column index in the table attribute definion (attrValues)
                    colMapping.Add(Array.FindIndex(attrValues, p => p.AttrDef.Id == info.AttrDefId));
                }

                // parse rows and columns to create the attrValues data array
                foreach (TableAttrValueRowInfo row in aTableRows)
                {
                    // Each row starts from a new array filled from the template row. Columns the
                    // caller does not supply keep their template entries.
                    AttrValue[] templateRow = new AttrValue[attrValues.Length];
                    Array.Copy(attrValues, templateRow, attrValues.Length);

                    for (int i = 0; i < row.AttrValues.Length; i++)
                    {
                        // A mapping of -1 marks a column that the object type does not define, so
                        // that incoming cell is skipped.
                        if (colMapping[i] >= 0)
                        {
                            // A cell counts as assigned only if the caller marked it so and either
                            // the column is a string type or the value is non-empty. An empty
                            // non-string value therefore becomes unassigned, while an empty string
                            // stays assigned.
                            templateRow[colMapping[i]].IsValueAssigned = row.AttrValues[i].IsValueAssigned &&
                                (templateRow[colMapping[i]].AttrDef.AttrType.ValueType == AttrValueType.String ||
                                 row.AttrValues[i].Value.Length > 0);
                            if (templateRow[colMapping[i]].IsValueAssigned)
                            {
                                // The conversion uses the template column's value type in binary
                                // mode, matching how ObjectGetTableAttrValues reads these cells.
                                templateRow[colMapping[i]].Value = StudioServiceConvert.AttrValueWs2Md(attrValues[colMapping[i]].AttrDef.AttrType.ValueType, row.AttrValues[i].Value, true);
                            }
                        }
                    }
                    rows.Add(templateRow);
                }
			}

			// All parsing and conversion happens before this point, so only the write itself runs
			// in the transaction.
			Repository.ExecuteTransaction(delegate () {
				obj.SetTableAttrValues(rows);
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the relationships attached to an object. If the [RelTypeId] parameter is left empty, " +
					"this method returns relationships of all types.")]
		public void ObjectGetRelationships(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("RelTypeId")]
			string relTypeId,
			[ServiceParameter("RelDirection")]
			RelDirection direction,
			[ServiceParameter("RelationshipInfoList")]
			out RelationshipInfo[] aRelInfo) {

			aRelInfo = null;
			// The web-service direction is converted to the model enum for the repository calls.
			// The branches further down still test the original web-service value.
			RaltaDor.IceNet.Core.Model.RelDirection dir = StudioServiceConvert.RelDirectionWs2Md(direction);
			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Read);

			// retrieve data about source object
			ObjectInfoEx objFrom = new ObjectInfoEx();
			// The source object is converted once and reused as one endpoint for every
			// relationship returned.
			StudioServiceConvert.ObjectMd2Ws(ref objFrom, obj);

			// retrieve relationships
			IRelationship[] relationships;
			// A null or empty relationship type id selects relationships of all types in the given
			// direction.
			if (relTypeId == null || relTypeId == "") {
				relationships = obj.GetRelationships(dir);
			}
			else {
				relationships = obj.GetRelationships(Repository.GetRelTypeById(relTypeId), dir);
			}

			// create array of RelationshipInfo objects
			aRelInfo = new RelationshipInfo[relationships.Length];
			for (int i = 0; i < relationships.Length; i++) {
				RelationshipInfo info = new RelationshipInfo();
				StudioServiceConvert.RelationshipMd2Ws(ref info, relationships[i]);
				IObject objTo = null;
				// For Forward, the queried object is the From end and the far end is read from To.
				// Any other direction swaps the roles, so the queried object becomes ObjTo and the
				// far end is read from From.
				if (direction == RelDirection.Forward) {
					info.ObjFrom = objFrom;
					objTo = relationships[i].GetObject(Core.Model.Direction.To);
				}
				else {
					info.ObjTo = objFrom;
					objTo = relationships[i].GetObject(Core.Model.Direction.From);
				}

				ObjectInfoEx objObjTo = new ObjectInfoEx();
				StudioServiceConvert.ObjectMd2Ws(ref objObjTo, objTo);

				if (direction == RelDirection.Forward) {
					info.ObjTo = objObjTo;
				}
				else {
					info.ObjFrom = objObjTo;
				}

				aRelInfo[i] = info;
			}
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Sets the ordering sequence of the relationships attached to an object.")]
		public void ObjectOrderRelationships(
			[ServiceParameter("Id")]
			string objectId,
			[ServiceParameter("RelTypeId")]
			string relTypeId,
			[ServiceParameter("RelDirection")]
			RelDirection relDirectionWs,
			[ServiceParameter("OrderesRelationshipIds")]
			string[] aOrderedRelIds) {

			IObject obj = Repository.GetObject(objectId);
			RaltaDor.IceNet.Core.Model.RelDirection relDirectionMd = StudioServiceConvert.RelDirectionWs2Md(relDirectionWs);
			IRelType relType = Repository.GetRelTypeById(relTypeId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				// Each relationship id is resolved inside the transaction, and the resulting array
				// is passed in the caller's order as the new sequence for the given direction.
				obj.SetRelationshipIndices(relDirectionMd, Array.ConvertAll(aOrderedRelIds, relId => Repository.GetRelationship(relId)));
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves lock information of an object.")]
		public void ObjectGetLock(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("IsLocked")]
			out bool isLocked,
			[ServiceParameter("LockedBy")]
			out string lockUserId,
			[ServiceParameter("LockedOn")]
			out string lockTimestamp) {

			// The out values get defaults first, so they are all assigned before the lookup can
			// throw.
			isLocked = false;
			lockUserId = "";
			lockTimestamp = "";

			// get information about locked objects
			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Read);

			bool isLockedDB;
			string lockUserIdDB;
			DateTime lockTimestampDB;
			obj.GetLockInfo(
				out isLockedDB,
				out lockUserIdDB,
				out lockTimestampDB);

			isLocked = isLockedDB;
			lockUserId = lockUserIdDB;
			// The timestamp is serialized as a UTC string whatever the value of isLockedDB.
			lockTimestamp = DateTimeUtils.SerializeUtc(lockTimestampDB);
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Lock an object.")]
		public void ObjectLock(
			[ServiceParameter("Id")]
			string objId) {

			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				// The lock is recorded under the name of the current service user.
				obj.Lock(IceNetUserName);
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Unlock an object.")]
		public void ObjectUnLock(
			[ServiceParameter("Id")]
			string objId) {

			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				obj.UnLock();
			});
		}

		[ServiceMethod()]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Creates a key for an object.")]
		public void ObjectCreateKey(
			[ServiceParameter("Id")]
			string objId,
			[ServiceParameter("key")]
			string key) {

			IObject obj = Repository.GetObject(objId);

			CheckAuthorization(obj.Folder, AuthorizationLevel.Write);

			Repository.ExecuteTransaction(delegate () {
				// A key can be added only by a caller with write access to the object's folder,
				// and the key string is passed through unchanged.
				obj.AddKey(key);
			});
		}
	}
}
