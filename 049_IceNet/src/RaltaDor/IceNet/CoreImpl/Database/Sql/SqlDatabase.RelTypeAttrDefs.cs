/*
 * Reads relationship types together with their arc types, and creates, updates, retypes,
 * repositions, deletes and lists the attribute definitions attached to a relationship type, all
 * through stored procedures. Each method asserts that the database is open, validates its
 * arguments, converts any string ids to integers, acquires a connection, builds a stored-procedure
 * command with typed parameters, calls PrepareDatabaseConnection, executes, maps the results, and
 * releases the connection in a finally block. The five modifying methods call BeginModifyDatabase
 * after their argument checks and before acquiring the connection. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged; any other exception goes to
 * SqlDatabaseHelper.HandleSqlException. Integer ids come back as invariant-culture strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase
{
        /// <summary>
        /// Looks up one relationship type by numeric id, filling the record from the procedure's
        /// output parameters and the arc types from its result set.
        /// </summary>
        public void RelTypeGetDetails(string id, out bool isFound, out RelTypeRecord sRelType, out ArcTypeRecord[] aArcTypes)
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("id", id, true);
        // The out values are preset before the try so that every exit path leaves them assigned,
        // including the early return and a catch that falls through.
        isFound = false;
        sRelType = new RelTypeRecord();
        aArcTypes = null;
        int relTypeId;
        // A non-numeric id such as "abc" returns without touching the database, leaving isFound
        // false, an empty record and aArcTypes null rather than an empty array.
        if (!SqlDatabaseHelper.TryParseId(id, out relTypeId)) {
            return;
        }
        var arcTypes = new List<ArcTypeRecord>();

        // The connection is acquired outside the try, and the finally block is the only place it
        // is released.
        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_getdetail");
            // @id is the only input here; its parameter is kept so that the Id field can be filled
            // from it once a match is known.
            var outRelTypeId = AddInputParameter(cmd, "@id", xsbynebqtoqi, relTypeId);
            var outName = AddOutputParameter(cmd, "@name", xsbynebqtoqj);
            var outDisplayName = AddOutputParameter(cmd, "@dispname", xsbynebqtoqk);
            var outDescription = AddOutputParameter(cmd, "@descr", xsbynebqtoqm);
            var outDescriptionFrom = AddOutputParameter(cmd, "@roledescr_from", xsbynebqtoqp);
            var outDescriptionTo = AddOutputParameter(cmd, "@roledescr_to", xsbynebqtoqp);
            var outCardFrom = AddOutputParameter(cmd, "@card_from", xsbynebqtoqr);
            var outCardTo = AddOutputParameter(cmd, "@card_to", xsbynebqtoqr);
            var outIsOrderedFrom = AddOutputParameter(cmd, "@ordered_from", xsbynebqtorr);
            var outIsOrderedTo = AddOutputParameter(cmd, "@ordered_to", xsbynebqtorr);
            var outPackageId = AddOutputParameter(cmd, "@packid", xsbynebqtoqi);
            var outIsExtended = AddOutputParameter(cmd, "@extended", xsbynebqtorr);
            // PrepareDatabaseConnection runs after all parameters are added and before the command
            // executes, the same order that every method here uses.
            PrepareDatabaseConnection(sqlConection);

            // The reader is consumed and disposed before any output parameter is read, because
            // SqlClient fills output parameters only after the result set is closed.
            using (var reader = cmd.ExecuteReader()) {
                while (reader.Read()) {
                    var arcType = new ArcTypeRecord();
                    // Column 1 holds the relationship type id, column 0 the object type id and
                    // column 2 the direction text, whose trailing spaces are trimmed before
                    // conversion.
                    arcType.RelTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    arcType.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    arcType.Direction = SqlDatabaseHelper.StringToArcDirection(reader.GetString(2).TrimEnd());
                    arcTypes.Add(arcType);
                }
            }

            // A match is recognised by @name coming back as something other than DBNull; arc rows
            // already read are returned whether or not the type was found.
            isFound = !Convert.IsDBNull(outName.Value);
            if (isFound) {
                // The integer id is formatted with the invariant culture, so 42 always becomes
                // "42" whatever the current culture is.
                sRelType.Id = ((int)outRelTypeId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.Name = (string)outName.Value;
                    sRelType.DisplayName = (string)outDisplayName.Value;
                    sRelType.Description = (string)outDescription.Value;
                    sRelType.DescriptionFrom = (string)outDescriptionFrom.Value;
                    sRelType.DescriptionTo = (string)outDescriptionTo.Value;
                    // Cardinality text is right-trimmed before StringToRelCard converts it, as the
                    // direction text is.
                    sRelType.CardinalityFrom = SqlDatabaseHelper.StringToRelCard(((string)outCardFrom.Value).TrimEnd());
                    sRelType.CardinalityTo = SqlDatabaseHelper.StringToRelCard(((string)outCardTo.Value).TrimEnd());
                    sRelType.IsOrderedFrom = (bool)outIsOrderedFrom.Value;
                    sRelType.IsOrderedTo = (bool)outIsOrderedTo.Value;
                    sRelType.PackageId = ((int)outPackageId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelType.IsExtended = (bool)outIsExtended.Value;
            }
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            // Any other exception, including a failed cast of an output value, is handed to the
            // helper for translation.
            SqlDatabaseHelper.HandleSqlException(e);
		} finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}

        // The array is built after the connection is released; when no arc rows were read it is
        // empty, not null.
        aArcTypes = arcTypes.ToArray();
    }
        
        public void RelTypeGetDetailsByName(string name, out bool isFound, out RelTypeRecord sRelType, out ArcTypeRecord[] aArcTypes)
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("name", name, true);
        isFound = false;
        sRelType = new RelTypeRecord();
        aArcTypes = null;

        var arcTypes = new List<ArcTypeRecord>();

        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_getdetail_byname");
            // @id is an output here, so its DBNull state decides whether a match was found.
            var outRelTypeId = AddOutputParameter(cmd, "@id", xsbynebqtoqi);
            var outName = AddInputParameter(cmd, "@name", xsbynebqtoqj, name);
            var outDisplayName = AddOutputParameter(cmd, "@dispname", xsbynebqtoqk);
            var outDescription = AddOutputParameter(cmd, "@descr", xsbynebqtoqm);
            var outDescriptionFrom = AddOutputParameter(cmd, "@roledescr_from", xsbynebqtoqp);
            var outDescriptionTo = AddOutputParameter(cmd, "@roledescr_to", xsbynebqtoqp);
            var outCardFrom = AddOutputParameter(cmd, "@card_from", xsbynebqtoqr);
            var outCardTo = AddOutputParameter(cmd, "@card_to", xsbynebqtoqr);
            var outIsOrderedFrom = AddOutputParameter(cmd, "@ordered_from", xsbynebqtorr);
            var outIsOrderedTo = AddOutputParameter(cmd, "@ordered_to", xsbynebqtorr);
            var outPackageId = AddOutputParameter(cmd, "@packid", xsbynebqtoqi);
            var outIsExtended = AddOutputParameter(cmd, "@extended", xsbynebqtorr);
            PrepareDatabaseConnection(sqlConection);

            using (var reader = cmd.ExecuteReader()) {
                while (reader.Read()) {
                    var arcType = new ArcTypeRecord();
                    arcType.RelTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    arcType.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    arcType.Direction = SqlDatabaseHelper.StringToArcDirection(reader.GetString(2).TrimEnd());
                    arcTypes.Add(arcType);
                }
            }

            // A match is recognised by the returned id not being DBNull, rather than by the name
            // as in the id lookup.
            isFound = !Convert.IsDBNull(outRelTypeId.Value);
            if (isFound) {
                sRelType.Id = ((int)outRelTypeId.Value).ToString(CultureInfo.InvariantCulture);
                sRelType.Name = (string)outName.Value;
                sRelType.DisplayName = (string)outDisplayName.Value;
                sRelType.Description = (string)outDescription.Value;
                sRelType.DescriptionFrom = (string)outDescriptionFrom.Value;
                sRelType.DescriptionTo = (string)outDescriptionTo.Value;
                sRelType.CardinalityFrom = SqlDatabaseHelper.StringToRelCard(((string)outCardFrom.Value).TrimEnd());
                sRelType.CardinalityTo = SqlDatabaseHelper.StringToRelCard(((string)outCardTo.Value).TrimEnd());
                sRelType.IsOrderedFrom = (bool)outIsOrderedFrom.Value;
                sRelType.IsOrderedTo = (bool)outIsOrderedTo.Value;
                sRelType.PackageId = ((int)outPackageId.Value).ToString(CultureInfo.InvariantCulture);
                sRelType.IsExtended = (bool)outIsExtended.Value;
            }
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            SqlDatabaseHelper.HandleSqlException(e);
		} finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}
		
		aArcTypes = arcTypes.ToArray();
    }
        
        /// <summary>
        /// Adds an attribute definition to a relationship type and returns the new definition id
        /// that the procedure assigns.
        /// </summary>
        public void RelTypeCreateAttrDef(string relTypeId, string attrTypeId, string name, string displayName, string description, AttrStorageType storageType, bool isIndexed, int position, out string id)
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("relTypeId", relTypeId, true);
            ArgCheck.CheckString("attrTypeId", attrTypeId, true);
            ArgCheck.CheckString("name", name, true);
            ArgCheck.CheckString("displayName", displayName, true);
            // The description is only checked for null, unlike the name and display name, which go
            // through CheckString.
            ArgCheck.CheckNotNull("description", description);
        this.BeginModifyDatabase();
        // Unlike the quiet TryParseId in RelTypeGetDetails, the write methods call ParseId with an
        // ArgCheck value naming the argument, and they do this before a connection is taken.
        int outRelTypeId = SqlDatabaseHelper.ParseId(relTypeId, ArgCheck.InvalidRelTypeId);
        int outAttrTypeId = SqlDatabaseHelper.ParseId(attrTypeId, ArgCheck.InvalidAttrTypeId);
        // Preset so that the out parameter is assigned even if the catch block returns without
        // throwing.
        id = "";
        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_attrdef_create");
            AddInputParameter(cmd, "@reltypeid", xsbynebqtoqi, outRelTypeId);
            AddInputParameter(cmd, "@attrtypeid", xsbynebqtoqi, outAttrTypeId);
            AddInputParameter(cmd, "@name", xsbynebqtoqj, name);
            AddInputParameter(cmd, "@dispname", xsbynebqtoqk, displayName);
            AddInputParameter(cmd, "@descr", xsbynebqtoqm, description);
            // The storage type enum is sent as text through AttrStorageTypeToString;
            // RelTypeGetAttrDefs reads it back with StringToAttrStorageType.
            AddInputParameter(cmd, "@storagetype", xsbynebqtoqv, SqlDatabaseHelper.AttrStorageTypeToString(storageType));
            AddInputParameter(cmd, "@indexed", xsbynebqtorr, isIndexed);
            // The position is passed through as given, with no range check in this method.
            AddInputParameter(cmd, "@pos", xsbynebqtorj, position);
            var outId = AddOutputParameter(cmd, "@id", xsbynebqtoqi);
            PrepareDatabaseConnection(sqlConection);
            
            cmd.ExecuteNonQuery();
            
            // The new id is read from the output parameter only after ExecuteNonQuery has
            // completed.
            id = ((int)outId.Value).ToString(CultureInfo.InvariantCulture);
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            // Each call gives HandleSqlException an error code and a delegate that throws the
            // matching domain exception; the specific codes are tried in turn before the final
            // call without a code at the end.
            SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_RELTP_NEX", delegate() {
                        throw new ObjectNotExistsException();
                });
                SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRTP_NEX", delegate () {
                        throw new AttrTypeNotExistsException();
                });
                SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRDF_AEX", delegate () {
                        throw new AttrDefAlreadyExistsException();
                });
            SqlDatabaseHelper.HandleSqlException(e);
		} finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}
	}
        
        /// <summary>
        /// Removes one attribute definition, sending both the relationship type id and the
        /// definition id to the procedure.
        /// </summary>
        public void RelTypeDeleteAttrDef(string relTypeId, string attrDefId)
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("relTypeId", relTypeId, true);
        this.BeginModifyDatabase();
        int outRelTypeId = SqlDatabaseHelper.ParseId(relTypeId, ArgCheck.InvalidRelTypeId);
        // Both ids are parsed before the connection is acquired, so a malformed id never opens a
        // command.
        int outAttrDefId = SqlDatabaseHelper.ParseId(attrDefId, ArgCheck.InvalidAttrDefId);
        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_attrdef_delete");
            AddInputParameter(cmd, "@reltypeid", xsbynebqtoqi, outRelTypeId);
            AddInputParameter(cmd, "@attrdefid", xsbynebqtoqi, outAttrDefId);
            PrepareDatabaseConnection(sqlConection);
            
            cmd.ExecuteNonQuery();
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            // An unknown relationship type maps to ObjectNotExistsException and an unknown
            // definition maps to AttrDefNotExistsException.
            SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_RELTP_NEX", delegate() {
                        throw new ObjectNotExistsException();
                });
                SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRDF_NEX", delegate () {
                        throw new AttrDefNotExistsException();
                });
            SqlDatabaseHelper.HandleSqlException(e);
		} finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}
        }

        /// <summary>
        /// Updates the name, display name, description, storage type and indexed flag of a
        /// definition identified only by its own id; its attribute type and position are changed by
        /// the two methods that follow.
        /// </summary>
        public void RelTypeUpdateAttrDef(string attrDefId, string name, string displayName, string description, AttrStorageType storageType, bool isIndexed)
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("attrDefId", attrDefId, true);
            ArgCheck.CheckString("name", name, true);
            ArgCheck.CheckString("displayName", displayName, true);
            ArgCheck.CheckNotNull("description", description);
        this.BeginModifyDatabase();
        int outAttrDefId = SqlDatabaseHelper.ParseId(attrDefId, ArgCheck.InvalidAttrDefId);
        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_attrdef_update");
            AddInputParameter(cmd, "@attrdefid", xsbynebqtoqi, outAttrDefId);
            AddInputParameter(cmd, "@name", xsbynebqtoqj, name);
            AddInputParameter(cmd, "@dispname", xsbynebqtoqk, displayName);
            AddInputParameter(cmd, "@descr", xsbynebqtoqm, description);
            AddInputParameter(cmd, "@storagetype", xsbynebqtoqv, SqlDatabaseHelper.AttrStorageTypeToString(storageType));
            AddInputParameter(cmd, "@indexed", xsbynebqtorr, isIndexed);
            PrepareDatabaseConnection(sqlConection);

            cmd.ExecuteNonQuery();
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            // Along with the not-found code, a name clash reported by the procedure maps to
            // AttrDefAlreadyExistsException, the same exception RelTypeCreateAttrDef raises.
            SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRDF_NEX", delegate() {
                        throw new AttrDefNotExistsException();
                });
                SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRDF_AEX", delegate () {
                        throw new AttrDefAlreadyExistsException();
                });
            SqlDatabaseHelper.HandleSqlException(e);
		} finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}	
        }

        /// <summary>
        /// Points an existing definition at a different attribute type; both ids must parse as
        /// integers.
        /// </summary>
        public void RelTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId) 
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("attrDefId", attrDefId, true);
            ArgCheck.CheckString("attrTypeId", attrTypeId, true);
        this.BeginModifyDatabase();
        int outAttrDefId = SqlDatabaseHelper.ParseId(attrDefId, ArgCheck.InvalidAttrDefId);
        int outAttrTypeId = SqlDatabaseHelper.ParseId(attrTypeId, ArgCheck.InvalidAttrTypeId);
        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_attrdef_change_attrtype");
            AddInputParameter(cmd, "@attrdefid", xsbynebqtoqi, outAttrDefId);
            AddInputParameter(cmd, "@attrtypeid", xsbynebqtoqi, outAttrTypeId);
            PrepareDatabaseConnection(sqlConection);

            cmd.ExecuteNonQuery();
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            // A missing definition and a missing attribute type each map to their own exception
            // before the generic handling.
            SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRDF_NEX", delegate() {
                        throw new AttrDefNotExistsException();
                });
                SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRTP_NEX", delegate () {
                        throw new AttrTypeNotExistsException();
                });
            SqlDatabaseHelper.HandleSqlException(e);
		} finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}	
        }

        /// <summary>
        /// Moves a definition to a new position; only the definition id and the position are sent.
        /// </summary>
        public void RelTypeSetAttrDefPos(string attrDefId, int position)
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("attrDefId", attrDefId, true);
        this.BeginModifyDatabase();
        int outAttrDefId = SqlDatabaseHelper.ParseId(attrDefId, ArgCheck.InvalidAttrDefId);
        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_attrdef_setpos");
            AddInputParameter(cmd, "@attrdefid", xsbynebqtoqi, outAttrDefId);
            // The position goes to the procedure unchanged, so any ordering or renumbering is left
            // to the stored procedure.
            AddInputParameter(cmd, "@pos", xsbynebqtorj, position);
            PrepareDatabaseConnection(sqlConection);

            cmd.ExecuteNonQuery();
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            // Only the definition-not-found code has a specific mapping in this method.
            SqlDatabaseHelper.HandleSqlException(e,
                    "PDTX_SCM_ATRDF_NEX", delegate() {
                        throw new AttrDefNotExistsException();
                });
            SqlDatabaseHelper.HandleSqlException(e);
        } finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}	     
        }
        
        /// <summary>
        /// Lists attribute definitions together with their attribute types, either for one
        /// relationship type or with -1 as the id when none is given.
        /// </summary>
        public void RelTypeGetAttrDefs(string id, out RelAttrDefRecord[] aAttrDefs)
        {
        this.AssertDatabaseOpen();
            ArgCheck.CheckString("id", id, false);
        // A null or empty id is sent as -1, while "7" is sent as 7; a non-numeric id is handled by
        // ParseId.
        int relTypeId = (String.IsNullOrEmpty(id) ? -1 : SqlDatabaseHelper.ParseId(id, ArgCheck.InvalidRelTypeId));

        var attrDefs = new List<RelAttrDefRecord>();

        var sqlConection = AcquireDatabaseConnection();
        try {
            var cmd = CreateSpCommand(sqlConection, "up_spdm_reltype_attrdef_getlist");
            AddInputParameter(cmd, "@id", xsbynebqtoqi, relTypeId);
            PrepareDatabaseConnection(sqlConection);

            // Each row carries a definition and its attribute type side by side, so one pass
            // builds both without further queries.
            using (var reader = cmd.ExecuteReader()) {
                while (reader.Read()) {
                    var attrDef = new RelAttrDefRecord();
                    // Columns 0 to 8 fill the definition: relationship type id, attribute type id,
                    // own id, name, display name, description, storage type, indexed flag and
                    // position.
                    attrDef.RelTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    attrDef.AttrTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    attrDef.Id = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    attrDef.Name = reader.GetString(3);
                    attrDef.DisplayName = reader.GetString(4);
                    attrDef.Description = reader.GetString(5);
                    // Storage type text is right-trimmed before conversion, as the value type text
                    // is at column 12.
                    attrDef.StorageType = SqlDatabaseHelper.StringToAttrStorageType(reader.GetString(6).TrimEnd());
                    attrDef.IsIndexed = reader.GetBoolean(7);
                    attrDef.Position = reader.GetInt32(8);
                    // The nested attribute type takes its id from column 1, already read above,
                    // rather than from a column of its own.
                    attrDef.AttrType.Id = attrDef.AttrTypeId;
                    // Columns 9 to 15 fill the nested attribute type: name, display name,
                    // description, value type, unit of measure, range spec and package id.
                    attrDef.AttrType.Name = reader.GetString(9);
                    attrDef.AttrType.DisplayName = reader.GetString(10);
                    attrDef.AttrType.Description = reader.GetString(11);
                    attrDef.AttrType.ValueType = SqlDatabaseHelper.StringToValueType(reader.GetString(12).TrimEnd());
                    attrDef.AttrType.Uom = reader.GetString(13);
                    attrDef.AttrType.RangeSpec = reader.GetString(14);
                    attrDef.AttrType.PackageId = reader.GetInt32(15).ToString(CultureInfo.InvariantCulture);
                    attrDefs.Add(attrDef);
                }
            }
        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception e) {
            SqlDatabaseHelper.HandleSqlException(e);
		} finally {
			this.ReleaseDatabaseConnection(sqlConection);
		}

		// The array is built after the connection is released and is empty when the procedure
		// returns no rows.
		aAttrDefs = attrDefs.ToArray();
        }
    }
}
