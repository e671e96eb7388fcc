/*
 * Implements part of the SQL Server data layer: policy membership queries and changes, lookup
 * lists for package dependencies, type inheritance, role types and enum values, and named
 * timestamps. Every public method follows the same sequence: it checks that the database is open,
 * validates and parses its arguments, and, for writes, checks that the database is writable. It
 * then takes a connection from AcquireConnection, builds a stored-procedure or text command, opens
 * the connection, executes, and copies the results into records or out parameters. Exceptions
 * already of the layer's own types pass through unchanged, any other error is translated by
 * SqlDbUtils, and the connection is released in finally on every path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public partial class SqlDatabase: IDatabase, ICommandFactory {
    /// <summary>
    /// Removes one object from a policy through up_spdm_policy_removeitem. Only
    /// AuthorizedItemType.Object is accepted; any other item type is rejected before a connection
    /// is taken.
    /// </summary>
    public void PolicyRemoveItem(String policyId, AuthorizedItemType itemType, 
                                 String itemId) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("policyId", policyId, true);
        BinDaoValChecks.FailNullOrEmptyParam("itemId", itemId, true);

        // Runs after the parameter checks, so an empty id is reported before a read-only database
        // is.
        EnsureWritable();

        //Convert arguments...
        var recordId 	   = SqlDbUtils.ParseId(policyId, BinDaoValChecks.FailInvalidPolicyId);

        // Stays -1 only if ThrowArgument below returns; for an Object the parsed id replaces it,
        // e.g. "17" becomes 17.
        var id2 = -1;
        if(itemType == AuthorizedItemType.Object) {
            id2 = SqlDbUtils.ParseId(itemId, BinDaoValChecks.FailInvalidClassId);
        } else {
            DaoFailures.ThrowArgument(null, String.Format(@"Unsupported item type [{0}]",
                                                       itemType));
        }

        // The matching ReleaseConnection is in finally, so the connection is returned even when
        // parsing the reply or executing fails.
        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateProcCommand(conn, "up_spdm_policy_removeitem");

            // Both ids go to the procedure as parsed integers, not the caller's strings; the item
            // type is sent in the form produced by SqlDbUtils.ToSqlValue.
            AddInParam(cmd, "@policyid", xsbynebqtoqi, recordId);
            AddInParam(cmd, "@itemtype", xsbynebqtoru, 
                SqlDbUtils.ToSqlValue(itemType));
            AddInParam(cmd, "@itemid2", xsbynebqtoqi, id2);

            // The connection is opened only after the command and its parameters are built, so a
            // failure while building never opens it.
            OpenConnection(conn);
            cmd.ExecuteNonQuery();
        } catch(IceNetRuntimeException) {
            // Exceptions that are already the layer's own types are rethrown as they are, so the
            // general catch below does not translate them a second time.
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowOnErrorCode(ex, "PDTX_ADM_POLCY_NEX", 
                                             () => policyId);
            // The error-code checks run in order, and the first code that matches decides which
            // exception is raised. The lambdas supply the id for the message only if that code
            // matches.
            SqlDbUtils.ThrowOnErrorCode(ex, "PDTX_INS_OBJCT_NEX", 
                                             () => itemId);

            // The class-related code is checked only for Object items, which is also the only type
            // that gets past the argument check.
            if(itemType == AuthorizedItemType.Object) {
                SqlDbUtils.ThrowOnErrorCode(ex, "PDTX_ADM_PLASS_NEX", 
                                                 () => itemId);
            }

            // Handles any error that none of the codes above matched.
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }
    }

    public void PolicyGetObjects(String id, int maxResults, 
                                 out ObjectRecord[] aObjects) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("id", id, true);

        //Convert arguments...
        var recordId = SqlDbUtils.ParseId(id, BinDaoValChecks.FailInvalidPolicyId);

        //Collect...
        var objects = new List<ObjectRecord>();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateProcCommand(conn, "up_spdm_policy_getobjs");

            AddInParam(cmd, "@id", xsbynebqtoqi, recordId);
            AddInParam(cmd, "@max_count", xsbynebqtors, maxResults);

            OpenConnection(conn);
            // The reader is disposed before finally releases the connection, so the connection is
            // never returned with a reader still open.
            using(var rdr = cmd.ExecuteReader()) {
                while(rdr.Read()) {
                    //Convert results...
                    var rec = new ObjectRecord();
                    // Columns are read by position (0 to 10), so the procedure's column order must
                    // match these indexes. Integer ids become invariant-culture strings, e.g. 1234
                    // becomes "1234" whatever the current culture.
                    rec.ObjId = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.TypeId = rdr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    rec.FolderId = rdr.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    rec.Name = rdr.GetString(3);
                    rec.Description = rdr.GetString(4);
                    rec.CreatedBy = rdr.GetString(5);
                    rec.CreatedOn = DateTimeExtensions.AsUtc(rdr.GetDateTime(6));
                    rec.ChangedBy = rdr.GetString(7);
                    rec.ChangedOn = DateTimeExtensions.AsUtc(rdr.GetDateTime(8));
                    // A NULL lock owner becomes an empty string and a NULL lock time becomes
                    // MIN_UTC_VALUE, so unlocked objects never carry nulls.
                    rec.LockedBy = rdr.IsDBNull(9) ? "" : rdr.GetString(9);
                    rec.LockedOn = rdr.IsDBNull(10) ? DateTimeExtensions.MIN_UTC_VALUE
                        : DateTimeExtensions.AsUtc(rdr.GetDateTime(10));
                    objects.Add(rec);
                }
            }
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }

        // Assigned after the try block, so a partly read result is never handed out when reading
        // fails.
        aObjects = objects.ToArray();
    }

    /// <summary>
    /// Asks up_spdm_policy_getobjscount for the number of objects in a policy and returns it
    /// through an output parameter.
    /// </summary>
    public void PolicyGetObjsCount(String policyId, out int count) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("policyId", policyId, true);

        //Convert arguments...
        var recordId = SqlDbUtils.ParseId(policyId, BinDaoValChecks.FailInvalidPolicyId);

        //Initializations...
        count = -1;

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateProcCommand(conn, "up_spdm_policy_getobjscount");

            AddInParam(cmd, "@policyid", xsbynebqtoqi, recordId);
            // The output parameter is kept in a variable so its value can be read after execution.
            SqlParameter countParm = AddOutParam(cmd, "@count", xsbynebqtors);

            OpenConnection(conn);
            cmd.ExecuteNonQuery();
            // The cast expects an integer; a NULL result would fail the cast and be reported
            // through ThrowDatabaseError.
            count = (int)countParm.Value;
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Same row shape and column mapping as PolicyGetObjects, filtered to objects of one type.
    /// inclSubtypes is forwarded to the procedure, which decides whether subtypes are included.
    /// </summary>
    public void PolicyGetObjsByType(String policyId, String objTypeId, 
                                    bool inclSubtypes, int maxCount, 
                                    out ObjectRecord[] aObjects) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("policyId", policyId, true);
        // Both ids are checked for emptiness before the capability check and before either id is
        // parsed.
        BinDaoValChecks.FailNullOrEmptyParam("objTypeId", objTypeId, true);
        // A pending rebuild of the object type cache runs before parsing and before a connection
        // is taken, so the subtypes are read from the current cache.
        RequireCapability(DbCapability.PolicyObjectsByType);

        //Convert arguments...
        var policyRecId = SqlDbUtils.ParseId(policyId, BinDaoValChecks.FailInvalidPolicyId);
        // A type id that fails to parse is reported through FailInvalidObjTypeId, separately from
        // a bad policy id.
        var objTypeRecId = SqlDbUtils.ParseId(objTypeId, BinDaoValChecks.FailInvalidObjTypeId);

        //Collect...
        var objects = new List<ObjectRecord>();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateProcCommand(conn, 
                "up_spdm_policy_getobjs_bytype");

            AddInParam(cmd, "@policyid", xsbynebqtoqi, policyRecId);
            AddInParam(cmd, "@otid", xsbynebqtoqi, objTypeRecId);
            AddInParam(cmd, "@incl_subtypes", xsbynebqtorr, inclSubtypes);
            AddInParam(cmd, "@max_count", xsbynebqtors, maxCount);

            OpenConnection(conn);
            using(var rdr = cmd.ExecuteReader()) {
                while(rdr.Read()) {
                    //Convert results...
                    var rec = new ObjectRecord();
                    rec.ObjId = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.TypeId = rdr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    rec.FolderId = rdr.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    rec.Name = rdr.GetString(3);
                    rec.Description = rdr.GetString(4);
                    // Unlike PolicyGetObjects, the user-name columns here have trailing whitespace
                    // trimmed, so "admin   " is returned as "admin".
                    rec.CreatedBy = rdr.GetString(5).TrimEnd(null);
                    rec.CreatedOn = DateTimeExtensions.AsUtc(rdr.GetDateTime(6));
                    rec.ChangedBy = rdr.GetString(7).TrimEnd(null);
                    rec.ChangedOn = DateTimeExtensions.AsUtc(rdr.GetDateTime(8));
                    rec.LockedBy = rdr.IsDBNull(9) ? 
                        "" : rdr.GetString(9).TrimEnd(null);
                    rec.LockedOn = rdr.IsDBNull(10) ? DateTimeExtensions.MIN_UTC_VALUE
                        : DateTimeExtensions.AsUtc(rdr.GetDateTime(10));
                    objects.Add(rec);
                }
            }
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }

        aObjects = objects.ToArray();
    }

    public void PolicyAssignmentGet(String policyId, 
                                    AuthorizedItemType itemType, String itemId, 
                                    out bool isFound) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("policyId", policyId, true);
        BinDaoValChecks.FailNullOrEmptyParam("itemId", itemId, true);

        // Set before anything can fail, so the out parameter has a value on every path, including
        // the one through the general catch.
        isFound = false;

        //Convert arguments...
        var recordId = SqlDbUtils.ParseId(policyId, BinDaoValChecks.FailInvalidPolicyId);

        // Same item-type rule as PolicyRemoveItem: only Object ids are parsed and any other type
        // is rejected.
        var id2 = -1;
        if(itemType == AuthorizedItemType.Object) {
            id2 = SqlDbUtils.ParseId(itemId, BinDaoValChecks.FailInvalidClassId);
        } else {
            DaoFailures.ThrowArgument(null, String.Format(@"Unsupported item type [{0}]",
                                                       itemType));
        }

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateProcCommand(conn, "up_spdm_policy_getassignment");

            AddInParam(cmd, "@policyid", xsbynebqtoqi, recordId);
            AddInParam(cmd, "@itemtype", xsbynebqtoru, 
                SqlDbUtils.ToSqlValue(itemType));
            AddInParam(cmd, "@itemid2", xsbynebqtoqi, id2);
            SqlParameter assignedParm = AddOutParam(cmd, "@assigned", 
                    xsbynebqtorr);

            OpenConnection(conn);
            cmd.ExecuteNonQuery();
            // The procedure must return a non-NULL bit; the value is cast straight to bool.
            isFound = (bool)assignedParm.Value;
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }
    }

    //------------------------- T_PACK_DEPEND

    public void PackageDependenciesGetlist(out PackageDependencyRecord[] aDependencies) {
        EnsureOpen();

        //Collect...
        var dependencies = new List<PackageDependencyRecord>();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateTextCommand(conn);
            // Plain text with no parameters, so no caller input reaches the SQL.
            cmd.CommandText = 
                "SELECT c_depsrcid, c_deptgtid FROM t_packdepend ORDER by c_depsrcid";

            OpenConnection(conn);
            using(var rdr = cmd.ExecuteReader()) {
                while(rdr.Read()) {
                    //Convert results...
                    var rec = new PackageDependencyRecord();
                    rec.DependencySourceId = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.DependencyTargetId = rdr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    dependencies.Add(rec);
                }
            }
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }

        aDependencies = dependencies.ToArray();
    }

    //------------------------- T_INHERIT

    public void InheritGetlist(ObjTypeRole orderBy, out InheritRecord[] aInherits) {
        EnsureOpen();

        //Collect...
        var inherits = new List<InheritRecord>();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateTextCommand(conn);
            if(orderBy == ObjTypeRole.Super) {
                cmd.CommandText = 
                    "SELECT c_super, c_sub FROM t_inherit ORDER by c_super";
            } else if(orderBy == ObjTypeRole.Sub) {
                cmd.CommandText = 
                    "SELECT c_super, c_sub FROM t_inherit ORDER by c_sub";
            } else {
                // Any other ObjTypeRole value is rejected here, before the connection is opened.
                DaoFailures.ThrowArgument(null, "InheritGetlist - Wrong parameter: orderBy");
            }

            OpenConnection(conn);
            using(var rdr = cmd.ExecuteReader()) {
                while(rdr.Read()) {
                    //Convert results...
                    InheritRecord rec;
                    // InheritRecord is filled field by field without new, which C# accepts only
                    // for a value type, so each Add stores a copy.
                    rec.SupertypeId = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.SubtypeId = rdr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    inherits.Add(rec);
                }
            }
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }

        aInherits = inherits.ToArray();
    }

    //------------------------- T_ROLETYPE

    public void RolesGetlist(out ArcTypeRecord[] aRoles) {
        EnsureOpen();

        //Collect...
        var roles = new List<ArcTypeRecord>();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateTextCommand(conn);
            cmd.CommandText = 
                "SELECT c_objtypeid, c_reltypeid, c_direction FROM t_roletype";

            OpenConnection(conn);
            using(var rdr = cmd.ExecuteReader()) {
                while(rdr.Read()) {
                    //Convert results...
                    var rec = new ArcTypeRecord();
                    rec.ObjTypeId = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.RelTypeId = rdr.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    // The direction text has trailing whitespace trimmed before conversion, so
                    // padded values map the same as unpadded ones.
                    rec.Direction = SqlDbUtils.DirectionFromSqlValue(rdr.GetString(2)
                                                                         .TrimEnd(null));
                    roles.Add(rec);
                }
            }
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }

        aRoles = roles.ToArray();
    }

    //------------------------- T_ATTRTYPE_ENUM

    public void EnumValueGetlistOrdered(out EnumValueRecord[] aEnumValues) {
        EnsureOpen();

        //Collect...
        var enumValues = new List<EnumValueRecord>();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateTextCommand(conn);
            cmd.CommandText = @"SELECT c_atid, c_value FROM t_attrtype_enum"
                                     + " ORDER by c_atid, c_pos";

            OpenConnection(conn);
            using(var rdr = cmd.ExecuteReader()) {
                while(rdr.Read()) {
                    //Convert results...
                    EnumValueRecord rec;
                    rec.AttrTypeId = rdr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.EnumValue = rdr.GetString(1);
                    enumValues.Add(rec);
                }
            }
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }

        aEnumValues = enumValues.ToArray();
    }

    //------------------------- T_SCMTS

    public void GetCurrentTimestamp(out DateTime timeStamp) {
        EnsureOpen();

        //Initializations...
        timeStamp = DateTimeExtensions.MIN_UTC_VALUE;

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateProcCommand(conn, "up_spdm_spdm_utcdatetime");
            SqlParameter tsParm = AddOutParam(cmd, "@timestamp", 
                    xsbynebqtorq);

            OpenConnection(conn);
            cmd.ExecuteNonQuery();
            timeStamp = DateTimeExtensions.AsUtc((DateTime)tsParm.Value);
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Looks up a named timestamp in t_scmts. Parameters are bound, so the name is never spliced
    /// into the SQL text.
    /// </summary>
    public void TimestampGet(String name, out bool isFound, out DateTime timeStamp) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("name", name, true);

        //Initializations...
        isFound = false;
        // These defaults stay in place when the name is absent.
        timeStamp = DateTimeExtensions.MIN_UTC_VALUE;

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateTextCommand(conn);
            // SELECT @var = ... assigns only when a row matches. With no matching row the output
            // comes back as DBNull and isFound stays false; a NULL c_timestamp gives the same
            // result.
            cmd.CommandText = @"SELECT @timestamp = sts.c_timestamp"
                                      + @" FROM t_scmts sts WHERE c_id = @id";

            AddInParam(cmd, "@id", xsbynebqtoro, name);
            SqlParameter tsParm = AddOutParam(cmd, "@timestamp", 
                    xsbynebqtorq);

            OpenConnection(conn);
            cmd.ExecuteNonQuery();
            // Compared with DBNull.Value, not null, because that is how a SQL NULL output
            // parameter comes back.
            isFound = tsParm.Value != DBNull.Value;
            if(isFound) 
                timeStamp = DateTimeExtensions.AsUtc((DateTime)tsParm.Value);
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Stores a named timestamp, updating the row if the name exists and inserting it otherwise.
    /// For example, the first call for a new name inserts a row and later calls overwrite it.
    /// </summary>
    public void TimestampSet(String name, DateTime timeStamp) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("name", name, true);

        EnsureWritable();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateTextCommand(conn);
            // The existence check and the write are sent as one batch, so only one round trip is
            // needed.
            cmd.CommandText = @"

	                -- Modify...
	                IF EXISTS 
		                ( SELECT	*
		                  FROM		t_scmts sts
		                  WHERE		sts.c_id		= @id )
	                BEGIN
		                -- Update value...
		                UPDATE t_scmts
		                SET    c_timestamp	= @timestamp
		                WHERE  c_id			= @id
                		
	                END ELSE BEGIN
		                -- Create value...
		                INSERT INTO t_scmts (c_id,   c_timestamp) 
		                VALUES              ( @id,    @timestamp)
	                END

                ";

            AddInParam(cmd, "@id", xsbynebqtoro, name);
            // The value is written as given; unlike the read paths, no AsUtc conversion is applied
            // here.
            AddInParam(cmd, "@timestamp", xsbynebqtorq, timeStamp);

            OpenConnection(conn);
            cmd.ExecuteNonQuery();
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }
    }

    /// <summary>
    /// Deletes a named timestamp. A name with no row affects nothing, and because ExecuteNonQuery's
    /// row count is ignored, no error is raised.
    /// </summary>
    public void TimestampDelete(String name) {
        EnsureOpen();

        //Check parameters...
        BinDaoValChecks.FailNullOrEmptyParam("name", name, true);

        // The write check comes after validation, in the same order as the other write methods in
        // this file.
        EnsureWritable();

        var conn = AcquireConnection();
        try {
            //Execute...
            SqlCommand cmd = CreateTextCommand(conn);
            cmd.CommandText = "DELETE FROM t_scmts WHERE c_id = @id";

            AddInParam(cmd, "@id", xsbynebqtoro, name);

            OpenConnection(conn);
            cmd.ExecuteNonQuery();
        } catch(IceNetRuntimeException) {
            throw;
        } catch(DatabaseImplException) {
            throw;
        } catch(Exception ex) {
            //Last chance - catch various types of exceptions
            SqlDbUtils.ThrowDatabaseError(ex);
        } finally {
            ReleaseConnection(conn);
        }
    }
}
