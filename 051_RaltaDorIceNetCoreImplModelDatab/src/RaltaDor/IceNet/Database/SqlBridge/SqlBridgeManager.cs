/*
 * Translates object, relationship and attribute reads into SQL against configured external views
 * and tables, so that rows kept outside the native object store appear as objects, relationship
 * arcs and attribute values. The reads that need data look up the type's entry in the shared
 * SqlBridgeConfiguration and build a SELECT by string concatenation. They wrap it with its
 * parameters and a row callback in an AdHocQuery and run it through the repository passed in; the
 * callback fills a record captured from the enclosing method. Ids of external rows carry a leading
 * "!", a type id and a comma, and composite keys are spread over numbered columns and parameters,
 * then rejoined with "|" when read back. Relationship reads branch on whether the type lives in an
 * explicit table or is implied by a matching property, and on the direction.
 */
using System;
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;
using System.Collections.Generic;
using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.CoreImpl.Model.Database;

namespace RaltaDor.IceNet.Database.SqlBridge
{
    /// <summary>
    /// Its only state is the configuration. Every query it builds runs through the
    /// IDatabaseRepository argument of the calling method, so one instance can serve whichever
    /// repository each call supplies.
    /// </summary>
    public class SqlBridgeManager
	{
		/// <summary>
		/// Read by almost every method for storage types, view names and id field counts. Only the
		/// constructors assign it.
		/// </summary>
		private SqlBridgeConfiguration configuration;

		public SqlBridgeManager()
		{
			this.configuration = new SqlBridgeConfiguration();
		}

		public SqlBridgeManager(SqlBridgeConfiguration pConfiguration)
		{
			configuration = pConfiguration;
		}


        public SqlBridgeConfiguration Configuration
        {
            get { return configuration; }
        }

		/// <summary>
		/// Bridged ids are the ones built below with a leading "!", such as "!" + typeId + "," +
		/// key; native ids lack the prefix. A null id makes StartsWith throw.
		/// </summary>
		public bool IsBridgedId(string id)
		{
			return id.StartsWith("!");
		}


		//
		// general objects
		//

		public ObjectStorageType GetObjectStorageType(string objTypeName)
		{
			// A type absent from the configuration is treated as native Table storage, the same
			// default GetObjTypeConfig uses.
			ObjectStorageType storageType = ObjectStorageType.Table;

			if (configuration.ObjTypes.TryGetValue(objTypeName, out var objTypeConfig) == true)
			{
				storageType = objTypeConfig.StorageType;
			}

			return storageType;
		}

		public RelationshipStorageType GetRelationshipStorageType(string relTypeName)
		{
			// An unconfigured relationship type gets default(RelationshipStorageType), the enum's
			// zero value, rather than an error.
			RelationshipStorageType storageType = default(RelationshipStorageType);

			if (configuration.RelTypes.TryGetValue(relTypeName, out var relTypeConfig) == true)
			{
				storageType = relTypeConfig.StorageType;
			}

			return storageType;
		}

		/// <summary>
		/// Unlike the direct indexer lookups elsewhere, this never fails for an unknown type. It
		/// builds a native config that reads single-column ids from t_objinst, which lets
		/// relationship queries join to endpoints that are ordinary native objects. The fallback is
		/// a new object on every call and is not stored in the configuration.
		/// </summary>
		private ObjTypeConfig GetObjTypeConfig(string objTypeName)
		{
			ObjTypeConfig objTypeConfig = null;

			if (configuration.ObjTypes.TryGetValue(objTypeName, out objTypeConfig) == false)
			{
				objTypeConfig = new ObjTypeConfig();
				objTypeConfig.StorageType = ObjectStorageType.Table;
				objTypeConfig.SqlViewName = "t_objinst";
				objTypeConfig.NumberOfIdFields = 1;
			}

			return objTypeConfig;
		}


        //
        // get object
        //

        public bool GetObject(IDatabaseRepository pRepository, String id, out ObjectRecord sDetails)
        {
            String objId = id;
            ObjectRecord osDetails = new ObjectRecord();
            // The routing object supplies the object type id and the key values. Both the WHERE
            // condition and its parameters are built from the same key array, so their counts
            // always agree.
            ObjIdRouting dbu = new ObjIdRouting(pRepository, configuration, objId);

			var objType = pRepository.GetObjTypeById(dbu.ObjTypeId);
			// The type is looked up by name with the indexer, not GetObjTypeConfig, so it must
			// have an entry in configuration.ObjTypes.
			var objTypeConfig = configuration.ObjTypes[objType.Name];
			var sqlViewName = objTypeConfig.SqlViewName;

			// With two key values the condition becomes "o.ID1 = @id1 AND o.ID2 = @id2"; with one
			// it is "o.ID = @id".
			string sqlCommandText =
						@"
		        SELECT		o.NAME, 
						        o.DESCRIPTION
		        FROM            " + sqlViewName + " o" +
		       @"
		        WHERE			" + this.GetObjectIdCondition(dbu, "o.ID", "@id") + @"  
                ";

			ICompiledQuery dataReachReader = new AdHocQuery(
				sqlCommandText,
				GetObjectIdParameters(dbu),
				(IDataReader reader) =>
				{
                    // Only NAME and DESCRIPTION come from the view. The id is echoed back
                    // unchanged, and the audit and lock fields are fixed placeholders because the
                    // external row has none.
                    osDetails.ObjId = objId;
                    osDetails.Name = this.ReadString(reader, 0);
                    osDetails.Description = !reader.IsDBNull(1) ? this.ReadString(reader, 1) : "";
                    osDetails.TypeId = dbu.ObjTypeId;
                    osDetails.FolderId = "";
                    osDetails.CreatedBy = "[SQLBridge]";
                    osDetails.CreatedOn = DateTimeExtensions.MIN_UTC_VALUE;
                    osDetails.ChangedBy = "[SQLBridge]";
                    osDetails.ChangedOn = DateTimeExtensions.MIN_UTC_VALUE;
                    osDetails.LockedBy = "";
                    osDetails.LockedOn = DateTimeExtensions.MIN_UTC_VALUE;
				}
			);

			pRepository.ExecuteQuery(dataReachReader, null);
            sDetails = osDetails;

            // Success is judged by the name the callback wrote; if no row matched, Name is never
            // assigned and false is returned.
            return (!String.IsNullOrEmpty(osDetails.Name));
        }


		//
		// get relationship
		//

		public bool GetRelationship(IDatabaseRepository pRepository, String id, out RelRecord sDetails)
        {
            String relId = id;
            RelRecord orDetails = new RelRecord();

			// The routing supplies the relationship type id. For implied relationships it also
			// supplies the source instance and the external key used in the ImplicitProperty
			// branch.
			RelIdRouting dbu = new RelIdRouting(pRepository, configuration, relId);
            var relType = pRepository.GetRelTypeById(dbu.RelTypeId);

			// Only explicit-table and implicit-property types fill the record. For any other
			// storage type RelId is never assigned and the method returns false.
			if (this.GetRelationshipStorageType(relType.Name) == RelationshipStorageType.ExplicitTable)
			{
				var relTypeConfig = configuration.RelTypes[relType.Name];
				var relTypeSqlViewName = relTypeConfig.SqlViewName;
				
				// Each side must resolve to exactly one object type; GetRelatedObjType raises an
				// error otherwise.
				var objTypeFrom = GetRelatedObjType(pRepository, relType, Direction.From);
				var objTypeTo = GetRelatedObjType(pRepository, relType, Direction.To);

				// GetObjTypeConfig is used instead of the indexer, so a native endpoint with no
				// configuration entry still works with a single id column.
				var objTypeConfigFrom = GetObjTypeConfig(objTypeFrom.Name);
				var objTypeConfigTo = GetObjTypeConfig(objTypeTo.Name);

				// A Table-stored endpoint keeps its raw id. Any other endpoint gets the bridged
				// "!" + type id + "," prefix when its key is read below.
				bool isObjTypeFromTable = objTypeConfigFrom.StorageType == ObjectStorageType.Table;
				bool isObjTypeToTable = objTypeConfigTo.StorageType == ObjectStorageType.Table;

				// Column layout: 0 is DESCRIPTION, then the FROM key columns, then the TO key
				// columns. With a two-field FROM key, r.FROMID1 and r.FROMID2 are columns 1 and 2,
				// and the TO key starts at column 3.
				string sqlGetRelationshipCommand =
						@"
		            SELECT		r.DESCRIPTION,
                                    " + this.GetObjIdFields(objTypeConfigFrom, "r.FROMID") + @",
                                    " + this.GetObjIdFields(objTypeConfigTo, "r.TOID") + @"
		            FROM            " + relTypeSqlViewName + " r" +
		       @"
		            WHERE			" + this.GetRelationshipIdCondition(dbu, "r.ID", "@id") + @"
                    ";

				ICompiledQuery dataReachReader = new AdHocQuery(
					sqlGetRelationshipCommand,
					this.GetRelationshipIdParameters(dbu),
					(IDataReader reader) =>
					{
                        orDetails.RelId = relId;
                        orDetails.RelTypeId = relType.Id;
                        // The TO key starts at 1 plus the FROM key width, which keeps this read
                        // aligned with the SELECT list. Composite keys come back joined with "|".
                        orDetails.ObjIdFrom = isObjTypeFromTable ? this.ReadObjId(reader, 1, objTypeConfigFrom) : "!" + objTypeFrom.Id + ',' + this.ReadObjId(reader, 1, objTypeConfigFrom);
                        orDetails.ObjIdTo = isObjTypeToTable ? this.ReadObjId(reader, 1 + objTypeConfigFrom.NumberOfIdFields, objTypeConfigTo) : "!" + objTypeTo.Id + ',' + this.ReadObjId(reader, 1 + objTypeConfigFrom.NumberOfIdFields, objTypeConfigTo);
                        orDetails.Description = !reader.IsDBNull(0) ? this.ReadString(reader, 0) : "";
                        orDetails.CreatedBy = "[SQLBridge]";
                        orDetails.CreatedOn = DateTimeExtensions.MIN_UTC_VALUE;
                        orDetails.ChangedBy = "[SQLBridge]";
                        orDetails.ChangedOn = DateTimeExtensions.MIN_UTC_VALUE;
					}
				);

				pRepository.ExecuteQuery(dataReachReader, null);
            }
            else if (this.GetRelationshipStorageType(relType.Name) == RelationshipStorageType.ImplicitProperty)
            {
                // No query runs here. Both endpoints come from the routing of the relationship id,
                // and the target is prefixed with its object type id to form a bridged id.
                orDetails.RelId = relId;
                orDetails.RelTypeId = relType.Id;
                orDetails.ObjIdFrom = dbu.ExternalInstance;
                orDetails.ObjIdTo = "!" + GetRelatedObjType(pRepository, relType, Direction.To).Id + ',' + dbu.ExternalIdField;
                orDetails.Description = "-";
                orDetails.CreatedBy = "[SQLBridge]";
                orDetails.CreatedOn = DateTimeExtensions.MIN_UTC_VALUE;
                orDetails.ChangedBy = "[SQLBridge]";
                orDetails.ChangedOn = DateTimeExtensions.MIN_UTC_VALUE;
            }

            sDetails = orDetails;

            // Success means one of the two branches above assigned RelId.
            return (!String.IsNullOrEmpty(orDetails.RelId));
        }


        //
        // get relationships
        //


        public void GetRelArcs(IDatabaseRepository pRepository, IObject pObject, IRelType pRelType, RelDirection direction, out RelArcRecord[] aRelArcs)
        {
            // The list is filled inside the row callback of whichever branch runs. If no branch
            // matches the storage type and direction, an empty array is returned.
            List<RelArcRecord> lsRelArcs = new List<RelArcRecord>();

			var nativeRelType = this.GetRelationshipStorageType(pRelType.Name);
			// This indexer lookup runs before branching, so the relationship type must be
			// configured for every call, even one that matches no branch.
			var relTypeConfig = configuration.RelTypes[pRelType.Name];

			// Forward over an implied relationship: pObject is a native object, and the query
			// finds external rows whose configured column equals one of its values.
			if (nativeRelType == RelationshipStorageType.ImplicitProperty && direction == RelDirection.Forward)
			{
				var targetObjType = this.GetRelatedObjType(pRepository, pRelType, Direction.To);
				// Only the first entry of ImplicitFieldMatches is used. It names the external
				// column and the native field that column must equal.
				var targetObjProperty = relTypeConfig.ImplicitFieldMatches[0].ExternalColumnName;
				var targetObjViewName = configuration.ObjTypes[targetObjType.Name].SqlViewName;

				var sqlCommandGetTargetProperty = "";
				// The native side is either an attribute value, kept in a per-value-type attribute
				// table, or the object's own name or id in t_objinst.
				if (relTypeConfig.ImplicitFieldMatches[0].NativeFieldType == FieldType.NativeAttribute)
				{
					var attrDef = pRepository.GetObjTypeByName(relTypeConfig.ImplicitFieldMatches[0].NativeAttrDeclTypeName)
														.GetAttrDefByName(relTypeConfig.ImplicitFieldMatches[0].NativeAttrDefName);
					var attrDefId = attrDef.Id;
					// GetAttrValueTable picks the attribute-instance table by value type, for
					// example t_attrinst_int for Integer and Bool, so the join compares against
					// c_value of the right table.
					var attrDefTable = GetAttrValueTable(attrDef.AttrType.ValueType);

					sqlCommandGetTargetProperty =
						@"
			            SELECT		o.ID,
                                        o.NAME, 
							            o.DESCRIPTION
                        FROM            " + attrDefTable + @" ai 
			            INNER JOIN	    " + targetObjViewName + @" o ON o." + targetObjProperty + @" = ai.c_value
			            WHERE			ai.c_objid = @id AND ai.c_attrdefid = " + attrDefId + @"
                        ";
				}
				else
				{
					// ObjectName matches against c_name; any other non-attribute field type
					// matches against the native id c_id.
					var baseObjProp = relTypeConfig.ImplicitFieldMatches[0].NativeFieldType == FieldType.ObjectName ? "c_name" : "c_id";

					sqlCommandGetTargetProperty =
						@"
			            SELECT		o.ID,
                                        o.NAME, 
							            o.DESCRIPTION
                        FROM            t_objinst oi 
			            INNER JOIN	    " + targetObjViewName + @" o ON o." + targetObjProperty + @" = oi." + baseObjProp + @"
			            WHERE			oi.c_id = @id
                        ";
				}

				ICompiledQuery dataReachReader =  new AdHocQuery(
										sqlCommandGetTargetProperty,
										new UsefulPair<string, object>[] { UsefulPair.Create<string, object>("@id", pObject.Id) },
										(IDataReader reader) =>
										{
											// The relationship id joins both ends as "!" +
											// relTypeId + "," + sourceId + "~" + targetKey. With
											// rel type 7, object 100 and external ID 5 it is
											// "!7,100~5", and the target object id becomes "!" +
											// targetTypeId + ",5".
											lsRelArcs.Add(CreateBridgedRelArc(pRelType.Id, 
															     "!" + pRelType.Id + ',' + pObject.Id + '~' + this.ReadString(reader, 0),
															     "-",
															     RelDirection.Forward,
																 "!" + targetObjType.Id + ',' + this.ReadString(reader, 0),
																 targetObjType.Id,
																 this.ReadString(reader, 1),
																 !reader.IsDBNull(2) ? this.ReadString(reader, 2) : ""
																 ));
										}
										);

				pRepository.ExecuteQuery(dataReachReader, null);
			}
            else if (nativeRelType == RelationshipStorageType.ImplicitProperty && direction == RelDirection.Reverse)
            {
                // Reverse over an implied relationship: pObject is the bridged external target,
                // and the query walks back to the native source objects.
                var objType = this.GetRelatedObjType(pRepository, pRelType, Direction.To);
                var objProperty = configuration.RelTypes[pRelType.Name].ImplicitFieldMatches[0].ExternalColumnName;
                var objViewName = configuration.ObjTypes[objType.Name].SqlViewName;

                String objId = "", relId = "";
                // The id is split at its first comma. For "!42,ABC" the part after "!" is "42",
                // and objId is "ABC", the external key later bound to @id.
                int lastCommaPos = pObject.Id.IndexOf(',');
                relId = pObject.Id.Substring(1, lastCommaPos - 1);
                objId = pObject.Id.Substring(lastCommaPos + 1);

                String sqlGetSource = "";
                if (configuration.RelTypes[pRelType.Name].ImplicitFieldMatches[0].NativeFieldType == FieldType.NativeAttribute)
                {
                    var attrDef = pRepository.GetObjTypeByName(configuration.RelTypes[pRelType.Name].ImplicitFieldMatches[0].NativeAttrDeclTypeName)
                                             .GetAttrDefByName(configuration.RelTypes[pRelType.Name].ImplicitFieldMatches[0].NativeAttrDefName);
                    var attrDefId = attrDef.Id;
                    var attrDefTable = GetAttrValueTable(attrDef.AttrType.ValueType);

                    // The sources are native rows in t_objinst, so the creator, changer and lock
                    // columns are read as well. The lock joins are outer joins, so an unlocked
                    // object still yields a row.
                    sqlGetSource =
                             @"
			            SELECT		o.c_id,
                                        o.c_objtypeid,
							            o.c_name, 
							            o.c_descr,
                                        o.c_folderid,
							            pc.c_name,    
							            o.c_crtd_on,
							            pm.c_name,
							            o.c_mdfd_on,
							            pl.c_name,
							            l.c_timestamp
                        FROM            " + objViewName + @" osrc
                        INNER JOIN      " + attrDefTable + @"      ai    ON ai.c_value = osrc." + objProperty + " AND ai.c_attrdefid = " + attrDefId + @"
			            INNER JOIN      t_objinst               o     ON o.c_id = ai.c_objid 
                        INNER JOIN      t_partyinfo             pc    ON o.c_crtd_by = pc.c_id
	                    INNER JOIN      t_partyinfo             pm    ON o.c_mdfd_by = pm.c_id
                        LEFT OUTER JOIN	t_lock	                l	  ON o.c_id = l.c_objid
                        LEFT OUTER JOIN t_partyinfo             pl    ON l.c_userid = pl.c_id
			            WHERE			osrc.ID = @id
                        ";
                }
                else
                {
                    var baseObjProp = configuration.RelTypes[pRelType.Name].ImplicitFieldMatches[0].NativeFieldType == FieldType.ObjectName ? "c_name" : "c_id";

                    sqlGetSource =
                             @"
			            SELECT		o.c_id,
                                        o.c_objtypeid,
							            o.c_name, 
							            o.c_descr,
                                        o.c_folderid,
							            pc.c_name,    
							            o.c_crtd_on,
							            pm.c_name,
							            o.c_mdfd_on,
							            pl.c_name,
							            l.c_timestamp
                        FROM            " + objViewName + @" osrc
			            INNER JOIN      t_objinst               o     ON o." + baseObjProp + " =  osrc." + objProperty + @" 
                        INNER JOIN      t_partyinfo             pc    ON o.c_crtd_by = pc.c_id
	                    INNER JOIN      t_partyinfo             pm    ON o.c_mdfd_by = pm.c_id
                        LEFT OUTER JOIN	t_lock	                l     ON o.c_id = l.c_objid
                        LEFT OUTER JOIN t_partyinfo             pl    ON l.c_userid = pl.c_id
			            WHERE			osrc.ID = @id
                        ";
                }

				ICompiledQuery dataReachReader = new AdHocQuery(
										sqlGetSource,
										new UsefulPair<string, object>[] { UsefulPair.Create<string, object>("@id", objId) },
										(IDataReader reader) =>
										{
											// Unlike the other branches, this uses CreateRelArc
											// with real audit data. The relationship id mirrors
											// the forward form "!" + relTypeId + "," + sourceId +
											// "~" + objId, and the source id stays unprefixed
											// because it is native. Columns 0, 1 and 4 are read as
											// integers, and a missing lock gives "" and
											// MIN_UTC_VALUE.
											lsRelArcs.Add(CreateRelArc(pRelType.Id, 
																 "!" + pRelType.Id + ',' + reader.GetInt32(0).ToString(CultureInfo.InvariantCulture) + '~' + objId,
																 "-",
																 RelDirection.Reverse,
																 reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
																 "[SQLBridge]",
																 DateTimeExtensions.MIN_UTC_VALUE,
																 "[SQLBridge]",
																 DateTimeExtensions.MIN_UTC_VALUE,
																 reader.GetInt32(1).ToString(CultureInfo.InvariantCulture),
																 reader.GetString(2),
																 !reader.IsDBNull(3) ? reader.GetString(3) : "",
																 reader.GetInt32(4).ToString(CultureInfo.InvariantCulture),
																 reader.GetString(5).TrimEnd(),
																 DateTimeExtensions.AsUtcDefaultIfMin(reader.GetDateTime(6)),
																 reader.GetString(7).TrimEnd(),
																 DateTimeExtensions.AsUtcDefaultIfMin(reader.GetDateTime(8)),
																 reader.IsDBNull(9) ? "" : reader.GetString(9).TrimEnd(),
																 reader.IsDBNull(10) ? DateTimeExtensions.MIN_UTC_VALUE : DateTimeExtensions.AsUtcDefaultIfMin(reader.GetDateTime(10))
																 ));
										}
										);

				pRepository.ExecuteQuery(dataReachReader, null);
			}
            else if (nativeRelType == RelationshipStorageType.ExplicitTable && direction == RelDirection.Forward)
            {
                // Forward over an explicit table: rows of the relationship view whose FROM key
                // equals pObject's key, joined to the target view for the target's name and
                // description.
                var targetObjType = this.GetRelatedObjType(pRepository, pRelType, Direction.To);
                var sourceObjTypeConfig = GetObjTypeConfig(pObject.ObjType.Name);
                var targetObjTypeConfig = GetObjTypeConfig(targetObjType.Name);

                bool isSourceObjTypeTable = sourceObjTypeConfig.StorageType == ObjectStorageType.Table;
                bool isTargetObjTypeTable = targetObjTypeConfig.StorageType == ObjectStorageType.Table;

                var relTypeSqlViewName = relTypeConfig.SqlViewName;
                var targetObjViewName = targetObjTypeConfig.SqlViewName;

                // A Table-stored source binds its plain native id as a single @id. Otherwise the
                // bridged id is routed into key values, whose count must equal the
                // NumberOfIdFields that builds the WHERE condition from the source config.
                ObjIdRouting dbu = isSourceObjTypeTable ? null : new ObjIdRouting(pRepository, configuration, pObject.Id);

                // Native targets are joined on c_id and read through c_name and c_descr; external
                // targets use ID, NAME and DESCRIPTION.
                string sqlGetTargets =
                        @"
			        SELECT			" + this.GetRelIdFields(relTypeConfig, "r.ID") + @",
							        r.DESCRIPTION,
                                    " + this.GetObjIdFields(targetObjTypeConfig, "r.TOID") + @",
                                    o." + (isTargetObjTypeTable ? "c_name" : "NAME") + @",
                                    o." + (isTargetObjTypeTable ? "c_descr" : "DESCRIPTION") + @"
                    FROM            " + relTypeSqlViewName + @" r
                    INNER JOIN      " + targetObjViewName + " o ON " + this.GetObjIdCondition(targetObjTypeConfig, "r.TOID", isTargetObjTypeTable ? "o.c_id" : "o.ID") + @"
			        WHERE			" + this.GetObjIdCondition(sourceObjTypeConfig, "r.FROMID", "@id") + @"
                    ";

                // Column layout: rel key columns from 0, DESCRIPTION at relIdFields, the target
                // key from relIdFields + 1, then name and description. With one rel key field and
                // two target key fields: rel id 0, description 1, target key 2 and 3, name 4,
                // description 5.
                int relIdFields = relTypeConfig.NumberOfIdFields;
                int targetIdFields = targetObjTypeConfig.NumberOfIdFields;

                ICompiledQuery dataReachReader = new AdHocQuery(
                                        sqlGetTargets,
                                        isSourceObjTypeTable ? BuildIdParameters(new string[] { pObject.Id }) : GetObjectIdParameters(dbu),
                                        (IDataReader reader) =>
                                        {
                                            // In this branch the relationship id is always
                                            // bridged, built from the rel type id and the rel key.
                                            // The target id is bridged only when the target is not
                                            // Table-stored.
                                            lsRelArcs.Add(CreateBridgedRelArc(pRelType.Id,
                                                                 "!" + pRelType.Id + ',' + this.ReadRelId(reader, 0, relTypeConfig),
                                                                 !reader.IsDBNull(relIdFields) ? this.ReadString(reader, relIdFields) : "",
                                                                 RelDirection.Forward,
                                                                 isTargetObjTypeTable ? this.ReadObjId(reader, relIdFields + 1, targetObjTypeConfig) : "!" + targetObjType.Id + ',' + this.ReadObjId(reader, relIdFields + 1, targetObjTypeConfig),
                                                                 targetObjType.Id,
                                                                 this.ReadString(reader, relIdFields + targetIdFields + 1),
                                                                 !reader.IsDBNull(relIdFields + targetIdFields + 2) ? this.ReadString(reader, relIdFields + targetIdFields + 2) : ""
                                                                 ));
                                        }
                                        );

                pRepository.ExecuteQuery(dataReachReader, null);
            }
            else if (nativeRelType == RelationshipStorageType.ExplicitTable && direction == RelDirection.Reverse)
            {
                // Mirrors the forward branch with FROM and TO swapped: pObject is the target,
                // matched on r.TOID, and the source view supplies name and description.
                var sourceObjType = this.GetRelatedObjType(pRepository, pRelType, Direction.From);
                var targetObjTypeConfig = GetObjTypeConfig(pObject.ObjType.Name);
                var sourceObjTypeConfig = GetObjTypeConfig(sourceObjType.Name);

                bool isTargetObjTypeTable = targetObjTypeConfig.StorageType == ObjectStorageType.Table;
                bool isSourceObjTypeTable = sourceObjTypeConfig.StorageType == ObjectStorageType.Table;

                var relTypeSqlViewName = relTypeConfig.SqlViewName;
                var sourceObjViewName = sourceObjTypeConfig.SqlViewName;

                // Same binding rule as the forward branch, but keyed on the target's storage: a
                // Table target binds pObject.Id directly as @id.
                ObjIdRouting dbu = isTargetObjTypeTable ? null : new ObjIdRouting(pRepository, configuration, pObject.Id);

                string sqlGetSources =
                        @"
			        SELECT			" + this.GetRelIdFields(relTypeConfig, "r.ID") + @",
							        r.DESCRIPTION,
                                    " + this.GetObjIdFields(sourceObjTypeConfig, "r.FROMID") + @",
                                    o." + (isSourceObjTypeTable ? "c_name" : "NAME") + @",
                                    o." + (isSourceObjTypeTable ? "c_descr" : "DESCRIPTION") + @"
                    FROM            " + relTypeSqlViewName + @" r
                    INNER JOIN      " + sourceObjViewName + " o ON " + this.GetObjIdCondition(sourceObjTypeConfig, "r.FROMID", isSourceObjTypeTable ? "o.c_id" : "o.ID") + @"
			        WHERE			" + this.GetObjIdCondition(targetObjTypeConfig, "r.TOID", "@id") + @"
                    ";

                // Same column arithmetic as the forward branch, with the source key width in place
                // of the target's.
                int relIdFields = relTypeConfig.NumberOfIdFields;
                int sourceIdFields = sourceObjTypeConfig.NumberOfIdFields;

                ICompiledQuery dataReachReader = new AdHocQuery(
                                        sqlGetSources,
                                        isTargetObjTypeTable ? BuildIdParameters(new string[] { pObject.Id }) : GetObjectIdParameters(dbu),
                                        (IDataReader reader) =>
                                        {
                                            lsRelArcs.Add(CreateBridgedRelArc(pRelType.Id,
                                                                 "!" + pRelType.Id + ',' + this.ReadRelId(reader, 0, relTypeConfig),
                                                                 !reader.IsDBNull(relIdFields) ? this.ReadString(reader, relIdFields) : "",
                                                                 RelDirection.Reverse,
                                                                 isSourceObjTypeTable ? this.ReadObjId(reader, relIdFields + 1, sourceObjTypeConfig) : "!" + sourceObjType.Id + ',' + this.ReadObjId(reader, relIdFields + 1, sourceObjTypeConfig),
                                                                 sourceObjType.Id,
                                                                 this.ReadString(reader, relIdFields + sourceIdFields + 1),
                                                                 !reader.IsDBNull(relIdFields + sourceIdFields + 2) ? this.ReadString(reader, relIdFields + sourceIdFields + 2) : ""
                                                                 ));
                                        }
                                        );

                pRepository.ExecuteQuery(dataReachReader, null);
            }


            aRelArcs = lsRelArcs.ToArray();
        }


		//
		// get attribute
		//

		public object GetAttributeValue(IDatabaseRepository pRepository, IObject pObject, IAttrDef pAttrDef)
        {
            object ooValue = null;

            ObjIdRouting dbu = new ObjIdRouting(pRepository, configuration, pObject.Id);

			// The attribute name is used directly as a column of the object's view, so each
			// bridged attribute needs a column of that name there.
			var objTypeConfig = configuration.ObjTypes[pObject.ObjType.Name];
			var sqlViewName = objTypeConfig.SqlViewName;

			string sqlCommandText =
						@"
		        SELECT		o." + pAttrDef.Name + @"
		        FROM            " + sqlViewName + " o" +
					   @"
		        WHERE			" + this.GetObjectIdCondition(dbu, "o.ID", "@id") + @"
                ";

			ICompiledQuery dataReachReader = new AdHocQuery(
				sqlCommandText,
				GetObjectIdParameters(dbu),
				(IDataReader reader) =>
				{
					// ReadAttributeValue yields null for a database NULL. If no row matches, the
					// callback never assigns, and null is returned as well.
					ooValue = this.ReadAttributeValue(reader, 0, pAttrDef);
				}
			);

			pRepository.ExecuteQuery(dataReachReader, null);

			return ooValue;
        }


        //
        // get attributes
        //

        public AttrValue[] GetAttributeValues(IDatabaseRepository pRepository, IObject pObject)
        {
            AttrValue[] asaValues;

			var dbu = new ObjIdRouting(pRepository, configuration, pObject.Id);

			// retrieve property names
			var attrDefs = pObject.ObjType.GetAttrDefs(true);
			// The result has one slot per attribute definition. If the query returns no row, the
			// slots stay null.
			asaValues = new AttrValue[attrDefs.Length];

			if (attrDefs.Length > 0)
			{
				var objTypeConfig = configuration.ObjTypes[pObject.ObjType.Name];
				var sqlViewName = objTypeConfig.SqlViewName;

				//
				// get table
				//

				string sqlGetProperties = "SELECT ";
				// Columns are selected in attrDefs order, so column aii in the callback belongs to
				// attrDefs[aii]. For attributes Size and Color this builds "SELECT o.Size,
				// o.Color".
				for (int aii = 0; aii < attrDefs.Length; aii++)
				{
					sqlGetProperties += (aii == 0 ? "" : ", ") + "o." + attrDefs[aii].Name;
				}

				sqlGetProperties += " FROM   " + sqlViewName + @" o
		                  WHERE	 " + this.GetObjectIdCondition(dbu, "o.ID", "@id");

				ICompiledQuery dataReader = new AdHocQuery(
					sqlGetProperties,
					this.GetObjectIdParameters(dbu),
					(IDataReader reader) =>
					{
						for (int aii = 0; aii < attrDefs.Length; aii++)
						{
							var oValue = this.ReadAttributeValue(reader, aii, attrDefs[aii]);
							// A NULL column gets the value type's default from ModelUtils, and the
							// third argument records whether a stored value was present.
							asaValues[aii] = new AttrValue(attrDefs[aii], (oValue != null) ? oValue : GetDefaultValue(attrDefs[aii].AttrType.ValueType), (oValue != null));
						}
					}
				);

				pRepository.ExecuteQuery(dataReader, null);
			}

			return asaValues;
        }


        public object GetRelAttributeValue(IDatabaseRepository pRepository, IRelationship pRelationship, IRelAttrDef pAttrDef)
        {
            object ooValue = null;

			var dbu = new RelIdRouting(pRepository, configuration, pRelationship.Id);

			// Relationship attributes come from the relationship type's own configured view, using
			// the attribute name as the column and filtering by the routed relationship key.
			var relTypeConfig = configuration.RelTypes[pRelationship.RelType.Name];
			var sqlViewName = relTypeConfig.SqlViewName;

			string sqlGetRelAttrDef =
						@"
		        SELECT		r." + pAttrDef.Name + @"
		        FROM            " + sqlViewName + " r" +
					   @"
		        WHERE			" + this.GetRelationshipIdCondition(dbu, "r.ID", "@id") + @"
                ";

			ICompiledQuery dataReader = new AdHocQuery(
				sqlGetRelAttrDef,
				GetRelationshipIdParameters(dbu),
				(IDataReader reader) =>
				{
					ooValue = this.ReadRelAttributeValue(reader, 0, pAttrDef);
				}
			);

			pRepository.ExecuteQuery(dataReader, null);

			return ooValue;
        }


        //
        // get attributes
        //

        public RelAttrValue[] GetRelAttributeValues(IDatabaseRepository pRepository, IRelationship pRelationship)
        {
            RelAttrValue[] asaValues;

			var dbu = new RelIdRouting(pRepository, configuration, pRelationship.Id);

			// retrieve property names
			var attrDefs = pRelationship.RelType.GetAttrDefs();
			// As with object attributes, there is one slot per definition, and a missing row
			// leaves every slot null.
			asaValues = new RelAttrValue[attrDefs.Length];

			if (attrDefs.Length > 0)
			{
				var relTypeConfig = configuration.RelTypes[pRelationship.RelType.Name];
				var sqlViewName = relTypeConfig.SqlViewName;

				//
				// get table
				//

				string sqlGetProperties = "SELECT ";
				for (int aii = 0; aii < attrDefs.Length; aii++)
				{
					// Column order follows attrDefs, matching the index the callback reads with.
					sqlGetProperties += (aii == 0 ? "" : ", ") + "r." + attrDefs[aii].Name;
				}

				sqlGetProperties += " FROM          " + sqlViewName + @" r
		                  WHERE			" + this.GetRelationshipIdCondition(dbu, "r.ID", "@id");

				ICompiledQuery dataReader = new AdHocQuery(
					sqlGetProperties,
					this.GetRelationshipIdParameters(dbu),
					(IDataReader reader) =>
					{
						for (int aii = 0; aii < attrDefs.Length; aii++)
						{
							var oValue = this.ReadRelAttributeValue(reader, aii, attrDefs[aii]);
							asaValues[aii] = new RelAttrValue(attrDefs[aii], (oValue != null) ? oValue : GetDefaultValue(attrDefs[aii].AttrType.ValueType), (oValue != null));
						}
					}
				);

				pRepository.ExecuteQuery(dataReader, null);
			}

			return asaValues;
        }


        //
        // ---------------------------------------------------------------------------------------------------------------
        // local methods
        // ---------------------------------------------------------------------------------------------------------------
        //


        internal RelArcRecord CreateBridgedRelArc(string sRelTypeId, string sRelId, string sRelDescription, RelDirection Direction, string sObjId, string sObjTypeId, string sObjName, string sObjDescription)
        {
            // Used for arcs whose related object is an external row, which has no audit, folder or
            // lock data. Those fields get the "[SQLBridge]" marker, MIN_UTC_VALUE or an empty
            // string.
            return new RelArcRecord() {
                RelTypeId = sRelTypeId,
                RelId = sRelId,
                RelDescription = sRelDescription,
                Direction = Direction,
                ObjId = sObjId,
                CreatedBy = "[SQLBridge]",
                CreatedOn = DateTimeExtensions.MIN_UTC_VALUE,
                ChangedBy = "[SQLBridge]",
                ChangedOn = DateTimeExtensions.MIN_UTC_VALUE,
                ObjTypeId = sObjTypeId,
                ObjName = sObjName,
                ObjDescription = sObjDescription,
                ObjFolderId = "",
                ObjCreatedBy = "[SQLBridge]",
                ObjCreatedOn = DateTimeExtensions.MIN_UTC_VALUE,
                ObjChangedBy = "[SQLBridge]",
                ObjChangedOn = DateTimeExtensions.MIN_UTC_VALUE,
                ObjLockedBy = "",
                ObjLockedOn = DateTimeExtensions.MIN_UTC_VALUE
            };
        }

        internal RelArcRecord CreateRelArc(string sRelTypeId, string sRelId, string sRelDescription, RelDirection Direction, string sObjId, string sCreatedBy, DateTime cCreatedOn, string sChangedBy, DateTime cChangedOn, string sObjTypeId, string sObjName, string sObjDescription, string sFolderId, string sObjCreatedBy, DateTime cObjCreatedOn, string sObjChangedBy, DateTime cObjChangedOn, string sObjLockedBy, DateTime cObjLockedOn)
        {
            // Copies every value as given. It is used where the related object is a native row
            // with real audit and lock data.
            return new RelArcRecord() {
                RelTypeId = sRelTypeId,
                RelId = sRelId,
                RelDescription = sRelDescription,
                Direction = Direction,
                ObjId = sObjId,
                CreatedBy = sCreatedBy,
                CreatedOn = cCreatedOn,
                ChangedBy = sChangedBy,
                ChangedOn = cChangedOn,
                ObjTypeId = sObjTypeId,
                ObjName = sObjName,
                ObjDescription = sObjDescription,
                ObjFolderId = sFolderId,
                ObjCreatedBy = sObjCreatedBy,
                ObjCreatedOn = cObjCreatedOn,
                ObjChangedBy = sObjChangedBy,
                ObjChangedOn = cObjChangedOn,
                ObjLockedBy = sObjLockedBy,
                ObjLockedOn = cObjLockedOn
            };
        }

        internal IObjType GetRelatedObjType(IDatabaseRepository sirene, IRelType irtTarget, Direction drtDirection)
        {
            // A bridged relationship type must link exactly one object type on the requested side.
            // For zero or several, an error naming the type, direction and count is raised through
            // ExceptionHelper.
            var rat = irtTarget.GetRelatedTypes(drtDirection);

            if (rat.Length != 1)
            {
                ExceptionHelper.ThrowRuntimeError1001(null, "SQLBridge error: [" + irtTarget.Name + ", " + drtDirection.ToString() + "]: " + rat.Length.ToString() + " target object types.");
            }

            return rat[0];
        }

        private object ReadAttributeValue(IDataReader irdSource, int Index, IAttrDef iaTarget)
        {
            object value = null;

            // Any read or conversion failure is re-raised through ExceptionHelper with the object
            // type and attribute names added, and the original exception is passed along.
            try
            {
                value = this.ReadValue(irdSource, Index, iaTarget.AttrType.ValueType);
            }
            catch (Exception err)
            {
                ExceptionHelper.ThrowRuntimeError1001(err, "SQLBridge attribute [" + iaTarget.ObjType.Name + "," + iaTarget.Name + "] read error: " + err.Message);
            }

            return value;
        }

        private object ReadRelAttributeValue(IDataReader irdSource, int Index, IRelAttrDef iaTarget)
        {
            object value = null;

            // Same wrapping as ReadAttributeValue, naming the relationship type instead of the
            // object type.
            try
            {
                value = this.ReadValue(irdSource, Index, iaTarget.AttrType.ValueType);
            }
            catch (Exception err)
            {
                ExceptionHelper.ThrowRuntimeError1001(err, "SQLBridge attribute [" + iaTarget.RelType.Name + "," + iaTarget.Name + "] read error: " + err.Message);
            }

            return value;
        }

        private object ReadValue(IDataReader irdSource, int Index, AttrValueType atTarget)
        {
            object value = null;

            // A database NULL yields null for every type; callers turn that into a default value
            // or a missing-value flag.
            if (!irdSource.IsDBNull(Index))
            {
                switch (atTarget)
                {
                    case AttrValueType.Enum:
                        value = irdSource.GetString(Index);
                        break;
                    case AttrValueType.String:
                        value = irdSource.GetString(Index);
                        break;
                    case AttrValueType.Bool:
                        // Bool is stored as an integer column, and any non-zero value counts as
                        // true, so 2 gives true.
                        value = (irdSource.GetInt32(Index) != 0);
                        break;
                    case AttrValueType.Integer:
                        value = irdSource.GetInt32(Index);
                        break;
                    case AttrValueType.Real:
                        // A value that is not a double, such as a decimal, is converted through
                        // its string form with Double.Parse, which follows the current culture's
                        // number format.
                        value = irdSource.GetValue(Index) is double ? irdSource.GetDouble(Index) : Double.Parse(irdSource.GetValue(Index).ToString());
                        break;
                    case AttrValueType.DateTime:
                        // Dates go through AsUtcDefaultIfMin, the same conversion used for native
                        // timestamps elsewhere in this class.
                        value = DateTimeExtensions.AsUtcDefaultIfMin(irdSource.GetDateTime(Index));
                        break;
                    default:
                        // Any other value type is rejected, so a new AttrValueType needs a case
                        // here and in GetAttrValueTable.
                        throw ExceptionHelper.CreateRuntimeError1001(null, "SqlBridgeManager.GetAttributeValue: value type mismatch.");
                }
            }

            return value;
        }

        private object GetDefaultValue(AttrValueType atTarget)
        {
            return ModelUtils.GetDefaultValue(atTarget);
        }

        private string GetAttrValueTable(AttrValueType atTable)
        {
            string attrValueTable = string.Empty;

            // Bool and Integer share t_attrinst_int, which agrees with ReadValue reading Bool as
            // an integer. Enum and String share t_attrinst.
            switch (atTable)
            {
                case AttrValueType.Enum:
                    attrValueTable = "t_attrinst";
                    break;
                case AttrValueType.String:
                    attrValueTable = "t_attrinst";
                    break;
                case AttrValueType.Bool:
                    attrValueTable = "t_attrinst_int";
                    break;
                case AttrValueType.Integer:
                    attrValueTable = "t_attrinst_int";
                    break;
                case AttrValueType.Real:
                    attrValueTable = "t_attrinst_real";
                    break;
                case AttrValueType.DateTime:
                    attrValueTable = "t_attrinst_date";
                    break;
                default:
                    throw ExceptionHelper.CreateRuntimeError1001(null, "SqlBridgeManager.GetAttrValueTable: value type mismatch.");
            }

            return attrValueTable;
        }

        private string GetObjIdFields(ObjTypeConfig oObjTypeConfig, string relIdToId)
        {
            return this.BuildIdFields(oObjTypeConfig.NumberOfIdFields, relIdToId);
        }

        private string GetObjIdCondition(ObjTypeConfig oObjTypeConfig, string sIdName, string sIdValue)
        {
            return this.BuildIdCondition(oObjTypeConfig.NumberOfIdFields, sIdName, sIdValue);
        }

        /// <summary>
        /// Uses the length of the routed key array rather than a configured count, so it matches
        /// GetObjectIdParameters for the same routing.
        /// </summary>
        private string GetObjectIdCondition(ObjIdRouting of, string sIdName, string sIdValue)
        {
            return this.BuildIdCondition(of._internalFieldValues.Length, sIdName, sIdValue);
        }

        private UsefulPair<string, object>[] GetObjectIdParameters(ObjIdRouting of)
        {
            return this.BuildIdParameters(of._internalFieldValues);
        }

        private string ReadObjId(IDataReader irdSource, int index, ObjTypeConfig oObjTypeConfig)
        {
            return this.ReadIdFields(irdSource, index, oObjTypeConfig.NumberOfIdFields);
        }

        private string GetRelIdFields(RelTypeConfig rtcRelTypeConfig, string sIdName)
        {
            return this.BuildIdFields(rtcRelTypeConfig.NumberOfIdFields, sIdName);
        }

        private string GetRelIdCondition(RelTypeConfig rtcRelTypeConfig, string sIdName, string sIdValue)
        {
            return this.BuildIdCondition(rtcRelTypeConfig.NumberOfIdFields, sIdName, sIdValue);
        }

        /// <summary>
        /// Like GetObjectIdCondition, the count comes from the routed key array, keeping the
        /// condition in step with GetRelationshipIdParameters.
        /// </summary>
        private string GetRelationshipIdCondition(RelIdRouting of, string sIdName, string sIdValue)
        {
            return this.BuildIdCondition(of._internalIdFields.Length, sIdName, sIdValue);
        }

        private UsefulPair<string, object>[] GetRelationshipIdParameters(RelIdRouting of)
        {
            return this.BuildIdParameters(of._internalIdFields);
        }

        private string ReadRelId(IDataReader irdSource, int index, RelTypeConfig rtcRelTypeConfig)
        {
            return this.ReadIdFields(irdSource, index, rtcRelTypeConfig.NumberOfIdFields);
        }

        /// <summary>
        /// One field keeps the bare name, and several get numbered suffixes starting at 1. For 2
        /// and "r.TOID" the result is "r.TOID1 ,r.TOID2"; zero fields give an empty string.
        /// </summary>
        private string BuildIdFields(int iiFields, string sIdName)
        {
            string fieldNames = string.Empty;

            if (iiFields == 1)
            {
                fieldNames = sIdName;
            }
            else
            {
                for (int ii = 0; ii < iiFields; ii++)
                {
                    fieldNames = fieldNames + ((ii > 0) ? " ," : "") + sIdName + (ii + 1).ToString();
                }
            }

            return fieldNames;
        }

        private string BuildIdCondition(int iiFields, string sTableColStart, string sParamColStart)
        {
            string whereClause = string.Empty;

            if (iiFields == 1)
            {
                whereClause = sTableColStart + " = " + sParamColStart;
            }
            else
            {
                for (int ii = 0; ii < iiFields; ii++)
                {
                    whereClause = whereClause + ((ii > 0) ? " AND " : "") + sTableColStart + (ii + 1).ToString() + " = " + sParamColStart + (ii + 1).ToString();
                }
            }

            return whereClause;
        }

        private UsefulPair<string, object>[] BuildIdParameters(string[] asaValue)
        {
            UsefulPair<string, object>[] iqrParameters;

            if (asaValue.Length == 1)
            {
                iqrParameters = new UsefulPair<string, object>[] { UsefulPair.Create<string, object>("@id", asaValue[0]) };
            }
            else
            {
                iqrParameters = new UsefulPair<string, object>[asaValue.Length];
                for (int ii = 0; ii < asaValue.Length; ii++)
                {
                    iqrParameters[ii] = UsefulPair.Create<string, object>("@id" + (ii + 1).ToString(), asaValue[ii]);
                }
            }

            return iqrParameters;
        }

        /// <summary>
        /// Reads iiFields consecutive columns starting at index. Each value is encoded by
        /// StringUtil.EncodeStringFieldForEscapedString with the "|" separator, and the results are
        /// joined with "|". Two key columns therefore give one string of the form "first|second".
        /// </summary>
        private string ReadIdFields(IDataReader irdSource, int index, int iiFields)
        {
            string fieldValue = string.Empty;

            for (int ii = 0; ii < iiFields; ii++)
            {
                fieldValue = fieldValue + ((ii > 0) ? "|" : "") + StringUtil.EncodeStringFieldForEscapedString(this.ReadString(irdSource, index + ii), "|");
            }

            return fieldValue;
        }

        private string ReadString(IDataReader irdSource, int index)
        {
            // Works for any column type through GetValue and ToString. A DBNull value turns into
            // an empty string, so NULL columns do not throw here.
            return irdSource.GetValue(index).ToString();
        }
	}
}
