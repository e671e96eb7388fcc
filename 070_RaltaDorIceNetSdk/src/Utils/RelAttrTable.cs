using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Utility for resolving tables for which rows are encoded in relationships.
    /// </summary>
    public class RelAttrTable<TRow> where TRow : new()
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public RelAttrTable(Core.Model.IObject pObject, string relTypeName)
        {
            mObject = pObject;
            // The relationship type is resolved by name once, at construction. Later schema
            // changes are not picked up by this instance.
            mRelType = pObject.GetRepository().GetRelTypeByName(relTypeName);
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public RelAttrTable(Core.Model.IObject pObject, Core.Model.IRelType pRelType)
        {
            mObject = pObject;
            mRelType = pRelType;
        }

        /// <summary>
        /// Loads all rows in this table. The returned array is the result of deserializing all relationships defining this table. Each relationship is deserialized into an instance of <typeparamref name="TRow"/>. Optionally rows can also be dereferenced for viewing, instead of editing.
        /// In order to deserialize the row, the <see cref="TRow"/> type may contain a public writable property or field of name "Id" and type <see cref="String"/>, that represents the relationship ID. The value of this property is automatically filled with the actual ID of the relationship. Additionally, <typeparamref name="TRow"/> can specify multiple public writable properties, which correspond with the attribute definitions of the used relationship type. For each of these properties it is checked whether a corresponding attribute exists on the relationship in the database. If it exists its value is written into the row property.
        /// </summary>
        /// <param name="viewMode">Specifies whether row should be optimized for viewing instead of editing. Optimized for viewing means that attributes with extended values (i.e. size of an attribute value that cannot be stored in a common attribute) that have been truncated (and that have been appended a suffix) are derefereced and the actual full length values are returned.</param>
        public TRow[] GetRows(bool viewMode = false)
        {
            Core.Model.IRepository mObjectRepository = mObject.GetRepository();
            TRow[] rows;
            if (mObjectRepository is Core.Database.IDatabaseRepository databaseRepository)
            {
                Core.Database.Query.ExpandQuerySpecification querySpecification = IceNetSdk.CreateExpandQuerySpecification();
                querySpecification.Name = "RelAttrTable_ExpandRows";
                querySpecification.IsCount = false;
                querySpecification.IsPaged = false;
                querySpecification.IsDistinct = false;
                // The anchor is the source side, and the step walks in the To direction, so only
                // relationships leaving the context object become rows.
                querySpecification.AnchorType = Core.Database.Query.ExpandAnchorType.Any;
                // The query runs without authorization checks, so rows are returned for any caller
                // that can reach this object.
                querySpecification.CheckAuthorization = false;
                querySpecification.Steps.Add(new Core.Database.Query.ExpandStep());
                querySpecification.Steps[0].RelTypeName = mRelType.Name;
                querySpecification.Steps[0].RelDirection = Core.Model.RelDirection.Forward;
                // Sorting by position makes the row order follow the relationship indices that
                // InsertRowAt and ReorderRows maintain.
                querySpecification.Steps[0].SortByPosition = true;
                if (RowStructureInfo.IdIsPresent)
                {
                    querySpecification.Fields.Add(new Core.Database.Query.ExpandField());
                    querySpecification.Fields[querySpecification.Fields.Count - 1].Name = "Id";
                    querySpecification.Fields[querySpecification.Fields.Count - 1].StepRefIndex = 0;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].ItemType = Core.Database.Query.ExpandItemType.Relationship;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].FieldType = Core.Database.Query.ExpandFieldType.Id;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].AttrDefDeclTypeName = "";
                    querySpecification.Fields[querySpecification.Fields.Count - 1].AttrDefName = "";
                }
                if (RowStructureInfo.DescriptionIsPresent)
                {
                    querySpecification.Fields.Add(new Core.Database.Query.ExpandField());
                    querySpecification.Fields[querySpecification.Fields.Count - 1].Name = "Description";
                    querySpecification.Fields[querySpecification.Fields.Count - 1].StepRefIndex = 0;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].ItemType = Core.Database.Query.ExpandItemType.Relationship;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].FieldType = Core.Database.Query.ExpandFieldType.Description;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].AttrDefDeclTypeName = "";
                    querySpecification.Fields[querySpecification.Fields.Count - 1].AttrDefName = "";
                }
                foreach (string attrName in RowStructureInfo.AttrProps)
                {
                    querySpecification.Fields.Add(new Core.Database.Query.ExpandField());
                    querySpecification.Fields[querySpecification.Fields.Count - 1].Name = attrName;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].StepRefIndex = 0;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].ItemType = Core.Database.Query.ExpandItemType.Relationship;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].FieldType = Core.Database.Query.ExpandFieldType.Attribute;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].AttrDefDeclTypeName = mRelType.Name;
                    querySpecification.Fields[querySpecification.Fields.Count - 1].AttrDefName = attrName;
                }
                Core.Database.Query.ExpandQueryParameters queryParameters = (Core.Database.Query.ExpandQueryParameters)querySpecification.GetParameters();
                queryParameters.AnchorObjectId = mObject.Id;
                Core.Database.Query.DbTable table = (Core.Database.Query.DbTable)databaseRepository.ExecuteQuery(querySpecification, queryParameters);
                rows = new TRow[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Each row is built in a fresh TRow and then copied again by GetRow, so the
                    // returned instances do not share state with the working instance.
                    RowStructureInfo rowInfo = new RowStructureInfo(new TRow());
                    // The row items are read by position. The order must match the order in which
                    // fields were added above: Id, then Description, then AttrProps in array
                    // order. Adding or reordering a field in one place only would shift every
                    // value after it.
                    int rti = 0;
                    if (RowStructureInfo.IdIsPresent)
                    {
                        rowInfo.SetRowItem("Id", table.Rows[i].Items[rti++]);
                    }
                    if (RowStructureInfo.DescriptionIsPresent)
                    {
                        rowInfo.SetRowItem("Description", table.Rows[i].Items[rti++]);
                    }
                    foreach (string attrName in RowStructureInfo.AttrProps)
                    {
                        // Null columns become a default value so that value-typed members of TRow
                        // can still be set.
                        object value = getRelationshipAttrValue(attrName, table.Rows[i].Items[rti++]);
                        rowInfo.SetRowItem(attrName, value);
                    }
                    rows[i] = rowInfo.GetRow();
                }
                // Truncated values are expanded only when viewMode is true and the row type has
                // an Id, because each lookup fetches the relationship by its ID. One repository
                // call is made per truncated value.
                if (viewMode && RowStructureInfo.IdIsPresent)
                {
                    Core.Model.IRelAttrDef[] mRelTypeAttrDefs = mRelType.GetAttrDefs();
                    List<Core.Model.IRelAttrDef> mRelTypeBulkAttrDefs = new List<Core.Model.IRelAttrDef>();
                    Core.Model.IRelAttrDef mRelTypeLongDescriptionAttrDef = null;
                    foreach (Core.Model.IRelAttrDef relTypeAttrDef in mRelTypeAttrDefs)
                    {
                        if (relTypeAttrDef.AttrType.ValueType == Core.Model.AttrValueType.String && relTypeAttrDef.StorageType == Core.Model.AttrStorageType.Bulk && relTypeAttrDef.Name.Equals("LongDescription"))
                        {
                            mRelTypeLongDescriptionAttrDef = relTypeAttrDef;
                        }
                        else if (relTypeAttrDef.AttrType.ValueType == Core.Model.AttrValueType.String && relTypeAttrDef.StorageType == Core.Model.AttrStorageType.Bulk && relTypeAttrDef.Name.EndsWith("Bulk"))
                        {
                            // This strips the 4-character "Bulk" suffix to find the partner, e.g.
                            // "NotesBulk" pairs with "Notes". The pair counts only if the partner
                            // is a String attribute with Normal storage. A Bulk attribute without
                            // such a partner is ignored.
                            Core.Model.IRelAttrDef matchingRelTypeAttrDef = mRelTypeAttrDefs.FirstOrDefault(attrDef => attrDef.Name == relTypeAttrDef.Name.Substring(0, relTypeAttrDef.Name.Length - 4) && attrDef.AttrType.ValueType == Core.Model.AttrValueType.String && attrDef.StorageType == Core.Model.AttrStorageType.Standard);
                            if (matchingRelTypeAttrDef != null)
                            {
                                mRelTypeBulkAttrDefs.Add(matchingRelTypeAttrDef);
                            }
                        }
                    }
                    for (int i = 0; i < rows.Length; i++)
                    {
                        RowStructureInfo rsi = new RowStructureInfo(rows[i]);
                        foreach (string attrProp in RowStructureInfo.AttrProps)
                        {
                            if (mRelTypeBulkAttrDefs.Any(attrDef => attrDef.Name == attrProp))
                            {
                                string attrValue = (string)rsi.GetRowItem(attrProp);
                                string bulkAttrValue;
                                // A value counts as truncated only if it is exactly 256 characters
                                // long and ends with "...". Only then is the relationship fetched
                                // again by ID and the "Bulk" companion read. If the companion is
                                // missing, TryGetAttrValue fails and the short value is kept.
                                if (attrValue.Length == 256 && attrValue.EndsWith("...") && mObjectRepository.GetRelationship(rsi.Id).TryGetAttrValue(attrProp + "Bulk", out bulkAttrValue))
                                {
                                    // dereference truncated value using the bulk attribute
                                    rsi.SetRowItem(attrProp, bulkAttrValue);
                                }
                            }
                        }
                        if (mRelTypeLongDescriptionAttrDef != null)
                        {
                            string relationshipDescription = rsi.Description;
                            string relationshipLongDescriptionAttr;
                            // The same 256-length and "..." test is applied to the description,
                            // and it is replaced from "LongDescription" only when that attribute
                            // can be read.
                            if (relationshipDescription.Length == 256 && relationshipDescription.EndsWith("...") && mObjectRepository.GetRelationship(rsi.Id).TryGetAttrValue("LongDescription", out relationshipLongDescriptionAttr))
                            {
                                // dereference truncated description using the long description attribute
                                rsi.SetRowItem("Description", relationshipLongDescriptionAttr);
                            }
                        }
                    }
                }
            }
            else
            {
                // A repository that is not a database is read through the object model, one
                // relationship at a time. Here null attribute values are passed to the row
                // unchanged.
                Core.Model.IRelationship[] relationships = mObject.GetRelationships(mRelType, Core.Model.RelDirection.Forward);
                rows = new TRow[relationships.Length];
                for (int i = 0; i < relationships.Length; i++)
                {
                    RowStructureInfo rowInfo = new RowStructureInfo(new TRow());
                    if (RowStructureInfo.IdIsPresent)
                    {
                        rowInfo.SetRowItem("Id", relationships[i].Id);
                    }
                    if (RowStructureInfo.DescriptionIsPresent)
                    {
                        rowInfo.SetRowItem("Description", relationships[i].Description);
                    }
                    foreach (string attrName in RowStructureInfo.AttrProps)
                    {
                        // This path has no null-to-default mapping, unlike the database path, so a
                        // null reaching a value-typed member is set as it is.
                        rowInfo.SetRowItem(attrName, relationships[i].GetAttrValue(attrName));
                    }
                    rows[i] = rowInfo.GetRow();
                }
                if (viewMode && RowStructureInfo.IdIsPresent)
                {
                    Core.Model.IRelAttrDef[] mRelTypeAttrDefs = mRelType.GetAttrDefs();
                    List<Core.Model.IRelAttrDef> mRelTypeBulkAttrDefs = new List<Core.Model.IRelAttrDef>();
                    Core.Model.IRelAttrDef mRelTypeLongDescriptionAttrDef = null;
                    foreach (Core.Model.IRelAttrDef relTypeAttrDef in mRelTypeAttrDefs)
                    {
                        if (relTypeAttrDef.AttrType.ValueType == Core.Model.AttrValueType.String && relTypeAttrDef.StorageType == Core.Model.AttrStorageType.Bulk && relTypeAttrDef.Name.Equals("LongDescription"))
                        {
                            mRelTypeLongDescriptionAttrDef = relTypeAttrDef;
                        }
                        else if (relTypeAttrDef.AttrType.ValueType == Core.Model.AttrValueType.String && relTypeAttrDef.StorageType == Core.Model.AttrStorageType.Bulk && relTypeAttrDef.Name.EndsWith("Bulk"))
                        {
                            Core.Model.IRelAttrDef matchingRelTypeAttrDef = mRelTypeAttrDefs.FirstOrDefault(attrDef => attrDef.Name == relTypeAttrDef.Name.Substring(0, relTypeAttrDef.Name.Length - 4) && attrDef.AttrType.ValueType == Core.Model.AttrValueType.String && attrDef.StorageType == Core.Model.AttrStorageType.Standard);
                            if (matchingRelTypeAttrDef != null)
                            {
                                mRelTypeBulkAttrDefs.Add(matchingRelTypeAttrDef);
                            }
                        }
                    }
                    for (int i = 0; i < rows.Length; i++)
                    {
                        RowStructureInfo rsi = new RowStructureInfo(rows[i]);
                        foreach (string attrProp in RowStructureInfo.AttrProps)
                        {
                            if (mRelTypeBulkAttrDefs.Any(attrDef => attrDef.Name == attrProp))
                            {
                                string attrValue = (string)rsi.GetRowItem(attrProp);
                                string bulkAttrValue;
                                // This is identical to the database path: only an exactly
                                // 256-character value ending in "..." triggers a lookup of the
                                // "Bulk" companion by relationship ID.
                                if (attrValue != null && attrValue.Length == 256 && attrValue.EndsWith("...") && mObjectRepository.GetRelationship(rsi.Id).TryGetAttrValue(attrProp + "Bulk", out bulkAttrValue))
                                {
                                    // dereference truncated value using the bulk attribute
                                    rsi.SetRowItem(attrProp, bulkAttrValue);
                                }
                            }
                        }
                        if (mRelTypeLongDescriptionAttrDef != null)
                        {
                            string relationshipDescription = rsi.Description;
                            string relationshipLongDescriptionAttr;
                            // The same 256-length and "..." test is applied to the description,
                            // and it is replaced from "LongDescription" only when that attribute
                            // can be read.
                            if (relationshipDescription.Length == 256 && relationshipDescription.EndsWith("...") && mObjectRepository.GetRelationship(rsi.Id).TryGetAttrValue("LongDescription", out relationshipLongDescriptionAttr))
                            {
                                // dereference truncated description using the long description attribute
                                rsi.SetRowItem("Description", relationshipLongDescriptionAttr);
                            }
                        }
                    }
                }
            }

            return rows;
        }

        /// <summary>
        /// Returns the specified attribute value, or, if it is null, an empty string for "Id" and "Description" and the default value of the attribute's value type otherwise.
        /// </summary>
        private object getRelationshipAttrValue(string attrName, object attrValue)
        {
            if (attrValue == null)
            {
                if (attrName == "Id" || attrName == "Description")
                {
                    return "";
                }
                else
                {
                    // A null attribute becomes the default for its value type. This lookup
                    // requires the relationship type to define an attribute with the member's
                    // name, so every TRow member other than Id and Description must have a
                    // matching attribute definition.
                    return ModelUtils.GetDefaultValue(mRelType.GetAttrDefByName(attrName).AttrType.ValueType);
                }
            }
            else
            {
                return attrValue;
            }
        }

        /// <summary>
        /// Appends to this table given row. This is done by instantiating a relationship of type <see cref="mRelType"/> which has the context object as its source object and whose target object is again the context object.
        /// The relationship is set property values according by iterating over <see cref="TRow"/>'s properties. For each property it is checked whether a corresponding attribute (with the same identifier) exists. If it does the relationship attribute is set according to the value of the corresponding property in <see cref="TRow"/>. If not, the property is skipped.
        /// If <see cref="TRow"/> defines a <see cref="System.String"/> valued property "Description" else, the description of the relationship is additionally set according to it.
        /// </summary>
        /// <returns>The ID of created relationship.</returns>
        public string AppendRow(TRow row)
        {
            return addRow(row).Id;
        }

        /// <summary>
        /// See <see cref="AppendRow"/>, but specifies position for given row, instead of simply appending it at the end.
        /// This method explicitly reindexes the row at the specified position, switching to the explicit relationship indexing.
        /// </summary>
        /// <returns>The ID of created relationship.</returns>
        public string InsertRowAt(int position, TRow row)
        {
            Core.Model.IRelationship relationship = addRow(row);
            // The row is first appended, then moved to the given index in the To direction.
            mObject.SetRelationshipIndex(Core.Model.RelDirection.Forward, relationship, position);
            return relationship.Id;
        }

        /// <summary>
        /// Looks up the existing row (using <seealso cref="RowStructureInfo.Id"/>) and updates its attribute values. An exception is thrown if the row structure provides no <see cref="RowStructureInfo.Id"/>.
        /// </summary>
        public void UpdateRow(TRow row)
        {
            Core.Model.IRepository mObjectRepository = mObject.GetRepository();
            RowStructureInfo rowInfo = new RowStructureInfo(row);
            if (!RowStructureInfo.IdIsPresent)
                throw new ApplicationException("Row structure must provide an Id field for updating.");
            Core.Model.IRelationship relationshipToUpdate = mObjectRepository.GetRelationship(rowInfo.Id);
            // This rejects IDs that belong to relationships of other objects, so one table cannot
            // edit another object's rows.
            if (relationshipToUpdate.ObjectFrom.Id != mObject.Id)
                throw new ApplicationException("Relationship not attached to context object.");
            updateRelationship(relationshipToUpdate, rowInfo, true);
        }

        /// <summary>
        /// Removes the relationship with the specified ID, provided that it is attached to the context object.
        /// </summary>
        public void DeleteRow(string id)
        {
            Core.Model.IRelationship relationshipToDelete = mObject.GetRepository().GetRelationship(id);
            // The ownership check runs before Destroy, so an ID from another object throws and
            // nothing is removed.
            if (relationshipToDelete.ObjectFrom.Id != mObject.Id)
                throw new ApplicationException("Relationship not attached to context object.");
            relationshipToDelete.Destroy();
        }

        /// <summary>
        /// Reorders this relationship type table according to the order of array of identifiers.
        /// </summary>
        public void ReorderRows(string[] aRowIds)
        {
            Core.Model.IRepository mObjectRepository = mObject.GetRepository();
            // Reordering requires the relationship type to be ordered in the To direction.
            // Otherwise there are no indices to set.
            if (!mRelType.IsOrderedTo)
                throw new ApplicationException(string.Format("RelType [Name={0}] must be ordered in [Direction=To] to support reordering rows.", mRelType.Name));
            Core.Model.IRelationship[] relationships = mObject.GetRelationships(mRelType, Core.Model.RelDirection.Forward);
            // The ID list must have exactly one entry per existing row. A shorter or longer list
            // throws before anything is changed.
            if (relationships.Length != aRowIds.Length)
                throw new ApplicationException(string.Format("Number of relationships for reordering does not match."));
            for (int i = 0; i < aRowIds.Length; i++)
            {
                // The fetched array is reused as the target order. Slot i is filled with the
                // relationship named by aRowIds[i], so the caller's order becomes the new index
                // order.
                relationships[i] = mObjectRepository.GetRelationship(aRowIds[i]);
            }
            mObject.SetRelationshipIndices(Core.Model.RelDirection.Forward, relationships);
        }

        #region Private Members

        /// <summary>
        /// Adds the specified row. The current implementation simply wraps <see cref="updateRelationship" />.
        /// </summary>
        private Core.Model.IRelationship addRow(TRow row)
        {
            RowStructureInfo rowInfo = new RowStructureInfo(row);
            // Every row relationship has the context object as both source and target, which is
            // what UpdateRow and DeleteRow check against.
            Core.Model.IRelationship relationship = mRelType.CreateRelationship(mObject, mObject, RowStructureInfo.DescriptionIsPresent ? rowInfo.Description : "");
            // Passing false skips the description handling in updateRelationship, because the
            // description was already set at creation.
            updateRelationship(relationship, rowInfo, false);
            return relationship;
        }

        /// <summary>
        /// Updates the specified relationship based on the properties of the specified row. Attributes that extend allowed capacity for normal attributes are set to bulk and truncated normal attributes are generated, including appended suffix.
        /// </summary>
        private void updateRelationship(Core.Model.IRelationship relationship, RowStructureInfo rowInfo, bool updateDescrptionWithLongDescription)
        {
            List<Core.Model.IRelAttrDef> mRelTypeBulkAttrDefs = new List<Core.Model.IRelAttrDef>();
            Core.Model.IRelAttrDef mRelTypeLongDescriptionAttrDef = null;
            // The bulk/normal pairs are collected only when the row type has an Id. Without an Id,
            // every attribute, however long, is written unchanged through the plain branch below.
            if (RowStructureInfo.IdIsPresent)
            {
                Core.Model.IRelAttrDef[] mRelTypeAttrDefs = mRelType.GetAttrDefs();
                foreach (Core.Model.IRelAttrDef relTypeAttrDef in mRelTypeAttrDefs)
                {
                    if (relTypeAttrDef.AttrType.ValueType == Core.Model.AttrValueType.String && relTypeAttrDef.StorageType == Core.Model.AttrStorageType.Bulk && relTypeAttrDef.Name.Equals("LongDescription"))
                    {
                        mRelTypeLongDescriptionAttrDef = relTypeAttrDef;
                    }
                    else if (relTypeAttrDef.AttrType.ValueType == Core.Model.AttrValueType.String && relTypeAttrDef.StorageType == Core.Model.AttrStorageType.Bulk && relTypeAttrDef.Name.EndsWith("Bulk"))
                    {
                        Core.Model.IRelAttrDef matchingRelTypeAttrDef = mRelTypeAttrDefs.FirstOrDefault(attrDef => attrDef.Name == relTypeAttrDef.Name.Substring(0, relTypeAttrDef.Name.Length - 4) && attrDef.AttrType.ValueType == Core.Model.AttrValueType.String && attrDef.StorageType == Core.Model.AttrStorageType.Standard);
                        if (matchingRelTypeAttrDef != null)
                        {
                            mRelTypeBulkAttrDefs.Add(matchingRelTypeAttrDef);
                        }
                    }
                }
            }
            foreach (string attrName in RowStructureInfo.AttrProps)
            {
                // Only members that have a Normal/Bulk pair on the relationship type are split.
                // All other members are written as they are.
                if (mRelTypeBulkAttrDefs.FirstOrDefault(attrDef => attrDef.Name == attrName) != null)
                {
                    // A paired member must hold a string, because the cast fails for any other
                    // type.
                    string attrValue = (string)rowInfo.GetRowItem(attrName);
                    // A null value or one of 256 characters or fewer is not split. The "Bulk"
                    // companion is cleared so that no stale long value survives next to a new
                    // short one.
                    if (attrValue != null && attrValue.Length > 256)
                    {
                        // set attribute value to bulk and include suffix in the normal attribute
                        relationship.SetAttrValue(attrName + "Bulk", attrValue);
                        // The stored short value is always 256 characters: the first 253
                        // characters plus "...". For example, a 300-character value puts all 300
                        // characters in "<name>Bulk" and 253 + 3 characters in "<name>". GetRows
                        // relies on exactly this length and suffix to recognise a truncated value,
                        // so both numbers must change together with the 256 checks there.
                        relationship.SetAttrValue(attrName, attrValue.Substring(0, 253) + "...");
                    }
                    else
                    {
                        // clear bulk and set normal attribute
                        relationship.SetAttrValue(attrName + "Bulk", null);
                        relationship.SetAttrValue(attrName, attrValue);
                    }
                }
                else
                {
                    relationship.SetAttrValue(attrName, rowInfo.GetRowItem(attrName));
                }
            }
            // The description is rewritten only on updates. On add, it was already passed to
            // CreateRelationship, where it is not truncated or moved to "LongDescription".
            if (updateDescrptionWithLongDescription && RowStructureInfo.DescriptionIsPresent)
            {
                // Without a "LongDescription" attribute, the description is stored as given,
                // whatever its length.
                if (mRelTypeLongDescriptionAttrDef != null)
                {
                    string relationshipDescription = rowInfo.Description;
                    if (relationshipDescription != null && relationshipDescription.Length > 256)
                    {
                        relationship.SetAttrValue("LongDescription", relationshipDescription);
                        // The Description uses the same 253 + "..." = 256 rule as attributes, so
                        // GetRows can detect the truncation and restore the text from
                        // "LongDescription".
                        relationship.Description = relationshipDescription.Substring(0, 253) + "...";
                    }
                    else
                    {
                        relationship.Description = rowInfo.Description;
                    }
                }
                else
                {
                    // leave long description empty
                    relationship.Description = rowInfo.Description;
                }
            }
        }

        /// <summary>
        /// Utility class that allows handling properties defined on <see cref="TRow"/> uniformly.
        /// </summary>
        private class RowStructureInfo
        {
            /// <summary>
            /// Initializes a new instance taking the specified row into account.
            /// </summary>
            public RowStructureInfo(TRow row)
            {
                mRow = row;
                if (IdIsPresent)
                {
                    PropertyInfo idProperty = PropertyInfos.FirstOrDefault(p => p.Name == "Id");
                    if (idProperty != null)
                    {
                        Id = (string)idProperty.GetValue(row, null);
                    }
                    else
                    {
                        // IdIsPresent guarantees an Id field exists when no writable Id property
                        // does, so First cannot fail here.
                        FieldInfo idField = FieldInfos.First(f => f.Name == "Id");
                        Id = (string)idField.GetValue(row);
                    }
                }
                if (DescriptionIsPresent)
                {
                    PropertyInfo descriptionProperty = PropertyInfos.FirstOrDefault(p => p.Name == "Description");
                    if (descriptionProperty != null)
                    {
                        Description = (string)descriptionProperty.GetValue(row, null);
                    }
                    else
                    {
                        // DescriptionIsPresent guarantees a Description field exists when no
                        // writable Description property does.
                        FieldInfo descriptionField = FieldInfos.First(f => f.Name == "Description");
                        Description = (string)descriptionField.GetValue(row);
                    }
                }
            }

            /// <summary>
            /// Sets the value of row item with the specified name. The row item can be either a field or property.
            /// </summary>
            public void SetRowItem(string name, object value)
            {
                // A writable property takes precedence over a public field with the same name.
                if (PropertyInfos.Any(p => p.Name == name))
                {
                    PropertyInfos.First(p => p.Name == name).SetValue(mRow, value, null);
                }
                else if (FieldInfos.Any(f => f.Name == name))
                {
                    FieldInfos.First(f => f.Name == name).SetValue(mRow, value);
                }
                else
                {
                    // Names come from AttrProps or the fixed Id and Description names, so this
                    // only throws when a caller passes another name.
                    throw new ArgumentException("Property or field does not exist.", name);
                }
            }

            /// <summary>
            /// Gets the value of row item with the specified name. The row item can be either a field or property.
            /// </summary>
            public object GetRowItem(string name)
            {
                if (PropertyInfos.Any(p => p.Name == name))
                {
                    return PropertyInfos.First(p => p.Name == name).GetValue(mRow, null);
                }
                else if (FieldInfos.Any(f => f.Name == name))
                {
                    return FieldInfos.First(f => f.Name == name).GetValue(mRow);
                }
                else
                {
                    throw new ArgumentException("Property or field does not exist.", name);
                }
            }

            /// <summary>
            /// Instantiates a new instance of <see cref="TRow"/> with values copied from the encapsulated row.
            /// </summary>
            public TRow GetRow()
            {
                // This copies every writable property and public field into a new TRow, so changes
                // made through this wrapper reach the caller only via the returned copy.
                TRow newRow = new TRow();
                foreach (PropertyInfo propertyInfo in PropertyInfos)
                {
                    propertyInfo.SetValue(newRow, propertyInfo.GetValue(mRow, null), null);
                }
                foreach (FieldInfo fieldInfo in FieldInfos)
                {
                    fieldInfo.SetValue(newRow, fieldInfo.GetValue(mRow));
                }
                return newRow;
            }

            public readonly string Id;
            public readonly string Description;

            // ====================================== List & Set Members ===============================================

            private TRow mRow;

            /// <summary>
            /// A set of all public writable properties of the specified <see cref="TRow"/>.
            /// </summary>
            private static readonly PropertyInfo[] PropertyInfos = typeof(TRow).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetSetMethod() != null).ToArray();
            /// <summary>
            /// A set of all public fields of the specified <see cref="TRow"/>.
            /// </summary>
            private static readonly FieldInfo[] FieldInfos = typeof(TRow).GetFields(BindingFlags.Instance | BindingFlags.Public);

            /// <summary>
            /// These static flags are evaluated once per TRow type. They decide, for every
            /// instance, whether Id and Description columns are queried and set.
            /// </summary>
            public static readonly bool IdIsPresent = PropertyInfos.Any(p => p.Name == "Id") || FieldInfos.Any(f => f.Name == "Id");
            public static readonly bool DescriptionIsPresent = PropertyInfos.Any(p => p.Name == "Description") || FieldInfos.Any(f => f.Name == "Description");
            /// <summary>
            /// A set of all public fields or properties of the specified <see cref="TRow"/> except for "Id" and "Description".
            /// </summary>
            public static readonly string[] AttrProps = PropertyInfos.Where(p => p.Name != "Id" && p.Name != "Description").Select(p => p.Name).Concat(FieldInfos.Where(f => f.Name != "Id" && f.Name != "Description").Select(f => f.Name)).ToArray();
        }

        /// <summary>
        /// The context object used when traversing relationships of target type.
        /// </summary>
        private Core.Model.IObject mObject;

        /// <summary>
        /// The relationship type whose relationships encode the rows of this table.
        /// </summary>
        private Core.Model.IRelType mRelType;

        #endregion Private Members
    }
}
