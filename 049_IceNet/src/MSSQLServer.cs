/*
 * Serves SQL Server requests for diagnostics, row counts, stored session ids, and each user's
 * favorite objects and folders, and hands query compilation to the query specification. Most
 * methods follow one shape: Enter, argument checks, EnterWrite for changes, string ids parsed to
 * int before any connection exists, then a command built with CreateCommand and bound with
 * SetParameterValue or CreateParameter. After that comes OpenConnection, execution, and
 * CloseConnection in a finally block. The favorite statements find users by party name through
 * t_partyinfo, while the session procedures take the numeric user id. In every try block,
 * IceNetRuntimeException and DatabaseImplException pass through unchanged and any other exception
 * goes to Tools.ErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Util;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public partial class SqlDatabase : IDatabase, ICommandFactory
{
    /// <summary>
    /// Collects diagnostic key/value pairs: the implementation type name, the server version, this
    /// session's isolation level and the current database's settings. All three queries run on one
    /// connection that is opened once. The keys are fixed strings, so callers can look values up by
    /// name.
    /// </summary>
    public IDictionary<string, string> GetDbParameters()
    {
        Enter();
        IDictionary<string, string> dbParams = new Dictionary<string, string>();
        // GetType() gives the runtime type, so a derived class reports its own assembly-qualified
        // name. This key is set before the connection opens, so it is present even if a later step
        // fails and the error handler returns.
        dbParams["IceNet.DatabaseImplementationClass"] = GetType().AssemblyQualifiedName;

        // The connection is created outside the try, so the finally only ever closes a connection
        // that exists.
        SqlConnection conn = this.CreateConnection();

        try
        {
            this.OpenConnection(conn);

            // Each command has its own using block, so it is disposed before the next one is
            // created on the same open connection.
            using (SqlCommand cmd = this.CreateCommand(conn))
            {
                // Version
                cmd.CommandText = @"SELECT @@VERSION";
                // ExecuteScalar returns the first column of the first row, which is the text of
                // @@VERSION.
                dbParams["@@VERSION"] = (string)cmd.ExecuteScalar();
            }
            using (SqlCommand cmd = this.CreateCommand(conn))
            {
                // Locking behaviour
                cmd.CommandText = @"SELECT CASE transaction_isolation_level 
                            WHEN 0 THEN 'Unspecified' 
                            WHEN 1 THEN 'ReadUncomitted' 
                            WHEN 2 THEN 'ReadComitted' 
                            WHEN 3 THEN 'Repeatable' 
                            WHEN 4 THEN 'Serializable' 
                            WHEN 5 THEN 'Snapshot' END AS transaction_isolation_level 
                        FROM sys.dm_exec_sessions 
                        WHERE session_id = @@SPID";
                // The CASE turns the current session's (@@SPID) numeric isolation level into a
                // name; for example, 2 becomes 'ReadComitted'. The names are stored exactly as
                // spelled in the SQL.
                dbParams["sys.dm_exec_sessions.transaction_isolation_level"] = (string)cmd.ExecuteScalar();
            }
            using (SqlCommand cmd = this.CreateCommand(conn))
            {
                // Database Settings
                cmd.CommandText = @"SELECT 
                            db.name,
	                        db.database_id,
	                        db.create_date,
	                        db.compatibility_level,
	                        db.collation_name,
	                        db.user_access_desc,
	                        db.is_read_only,
	                        db.state_desc,
	                        db.snapshot_isolation_state_desc,
	                        db.is_read_committed_snapshot_on,
	                        db.recovery_model_desc,
	                        db.page_verify_option_desc
                        FROM sys.databases db 
                        WHERE db.name = DB_NAME()";
                // DB_NAME() is this connection's database and names in sys.databases are unique,
                // so the loop body runs at most once.
                using (SqlDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        // Convert.ToString with the invariant culture gives culture-independent
                        // text for numbers, dates and bits (is_read_only becomes "True" or
                        // "False"). A DBNull column becomes an empty string. Ordinals 0 to 11 must
                        // follow the SELECT list order.
                        dbParams["sys.databases.name"] = Convert.ToString(r.GetValue(0), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.database_id"] = Convert.ToString(r.GetValue(1), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.create_date"] = Convert.ToString(r.GetValue(2), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.compatibility_level"] = Convert.ToString(r.GetValue(3), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.collation_name"] = Convert.ToString(r.GetValue(4), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.user_access_desc"] = Convert.ToString(r.GetValue(5), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.is_read_only"] = Convert.ToString(r.GetValue(6), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.state_desc"] = Convert.ToString(r.GetValue(7), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.snapshot_isolation_state_desc"] = Convert.ToString(r.GetValue(8), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.is_read_committed_snapshot_on"] = Convert.ToString(r.GetValue(9), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.recovery_model_desc"] = Convert.ToString(r.GetValue(10), CultureInfo.InvariantCulture);
                        dbParams["sys.databases.page_verify_option_desc"] = Convert.ToString(r.GetValue(11), CultureInfo.InvariantCulture);
                    }
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            // A bare throw; keeps the original stack trace. These catches must come before catch
            // (Exception), because that clause takes every exception and the compiler rejects any
            // catch placed after it.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Any other failure goes to Tools.ErrorHandler. If that call returns instead of
            // throwing, the method goes on and returns dbParams with whatever keys were filled so
            // far.
            Tools.ErrorHandler(ex);
        }
        finally
        {
            // Runs on success and on every exception path, including rethrows.
            this.CloseConnection(conn);
        }

        return dbParams;
    }

    /// <summary>
    /// Fills DatabaseStatistics from four values that the stored procedure up_spdm_get_db_stats
    /// sets on its parameters.
    /// </summary>
    public void GetDbStats(out DatabaseStatistics sDbStats)
    {
        Enter();
        sDbStats = new DatabaseStatistics();

        SqlConnection conn = this.CreateConnection();

        try
        {
            // This class uses the CreateCommand overload that takes a name for its up_spdm_*
            // procedure calls. The parameters are declared before the connection opens and are
            // read only after ExecuteNonQuery.
            SqlCommand cmd = this.CreateCommand(conn, "up_spdm_get_db_stats");
            // All four parameters share the type argument xsbynebqtors. Their Value is read back
            // after execution rather than set beforehand.
            SqlParameter pF = this.CreateParameter(cmd, "@folder_count", xsbynebqtors);
            SqlParameter pO = this.CreateParameter(cmd, "@object_count", xsbynebqtors);
            SqlParameter pR = this.CreateParameter(cmd, "@rel_count", xsbynebqtors);
            SqlParameter pA = this.CreateParameter(cmd, "@attrvalue_count", xsbynebqtors);

            this.OpenConnection(conn);

            cmd.ExecuteNonQuery();

            // Each Value is unboxed with (int). A DBNull or non-int value throws
            // InvalidCastException, which the general catch passes to Tools.ErrorHandler.
            sDbStats.FolderCount = (int)pF.Value;
            sDbStats.ObjectCount = (int)pO.Value;
            sDbStats.RelationshipCount = (int)pR.Value;
            sDbStats.AttrValueCount = (int)pA.Value;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Reads the stored session id and timestamp for a numeric user id through
    /// up_spdm_session_get_sid.
    /// </summary>
    public void SessionGetSid(string userId, out string sessionId, out DateTime timestamp)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userId", userId, true);
        // The out parameters get defaults first because C# requires them to be assigned on every
        // return path, including when the general catch returns normally. The empty string and
        // CDateTime.CorrectNoDateTimeValue also stand for "nothing stored".
        sessionId = "";
        timestamp = CDateTime.CorrectNoDateTimeValue;

        // Parsing happens before any connection is created, so an id that fails the
        // CEx.IsPositiveAndNotZero check never reaches the database.
        int uid = Tools.ParseStringToInt32(userId, CEx.IsPositiveAndNotZero);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn, "up_spdm_session_get_sid");
            this.SetParameterValue(cmd, "@uid", xsbynebqtoqi, uid);
            SqlParameter pSid = this.CreateParameter(cmd, "@sid", xsbynebqtorp);
            SqlParameter pTs = this.CreateParameter(cmd, "@timestamp", xsbynebqtorq);

            this.OpenConnection(conn);

            cmd.ExecuteNonQuery();

            // A NULL @sid becomes "" and a NULL @timestamp becomes the no-date value. A timestamp
            // that is present passes through CDateTime.CorrectDateTimeValue first.
            sessionId = Convert.IsDBNull(pSid.Value) ? "" : (string)pSid.Value;
            timestamp = Convert.IsDBNull(pTs.Value) ? CDateTime.CorrectNoDateTimeValue : CDateTime.CorrectDateTimeValue((DateTime)pTs.Value);
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Stores a session id and timestamp for a user by calling up_spdm_session_set_sid with all
    /// three values bound as inputs.
    /// </summary>
    public void SessionSetSid(string userId, string sessionId, DateTime timestamp)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userId", userId, true);
        CEx.IsNotNullOrEmpty("sessionId", sessionId, true);
        // EnterWrite comes after the argument checks, so invalid arguments are rejected before it
        // is reached.
        EnterWrite();

        int uid = Tools.ParseStringToInt32(userId, CEx.IsPositiveAndNotZero);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn, "up_spdm_session_set_sid");
            this.SetParameterValue(cmd, "@uid", xsbynebqtoqi, uid);
            this.SetParameterValue(cmd, "@sid", xsbynebqtorp, sessionId);
            this.SetParameterValue(cmd, "@timestamp", xsbynebqtorq, timestamp);

            this.OpenConnection(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    public void SessionDelSid(string userId)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userId", userId, true);
        EnterWrite();

        int uid = Tools.ParseStringToInt32(userId, CEx.IsPositiveAndNotZero);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn, "up_spdm_session_del_sid");
            this.SetParameterValue(cmd, "@uid", xsbynebqtoqi, uid);

            this.OpenConnection(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Lists sessions stamped later than the given timestamp, each with the owner's party name
    /// instead of the numeric id.
    /// </summary>
    public void SessionGetList(DateTime timestamp, out SessionEntry[] aSessions)
    {
        Enter();
        aSessions = null;
        List<SessionEntry> sessions = new List<SessionEntry>();

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // The inner join drops sessions whose c_uid has no row in t_partyinfo. The strict >
            // excludes a session stamped exactly at timestamp.
            cmd.CommandText = "SELECT p.c_name, s.c_sid, s.c_timestamp FROM t_aspsid s INNER JOIN t_partyinfo p ON p.c_id = s.c_uid WHERE s.c_timestamp > @rel_ts";
            this.SetParameterValue(cmd, "@rel_ts", xsbynebqtorq, timestamp);

            this.OpenConnection(conn);

            using (SqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    SessionEntry se = new SessionEntry();
                    se.UserName = r.GetString(0);
                    // The same mapping as SessionGetSid: a NULL sid becomes "" and a NULL
                    // timestamp becomes the no-date value.
                    se.SessionId = r.IsDBNull(1) ? "" : r.GetString(1);
                    se.Timestamp = r.IsDBNull(2) ? CDateTime.CorrectNoDateTimeValue : CDateTime.CorrectDateTimeValue(r.GetDateTime(2));
                    sessions.Add(se);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }
        // The array is built after the finally block, so callers get an empty array, not null,
        // when no rows match.
        aSessions = sessions.ToArray();
    }

    /// <summary>
    /// Adds an object to the favorites of the user with this party name, storing a description with
    /// it.
    /// </summary>
    public void FavoriteAdd(string userName, string objectId, string description)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);
        CEx.IsNotNullOrEmpty("objectId", objectId, true);
        // The flag is false for description, as it is for objTypeId, which the two-argument
        // FavoriteGetList overload passes as "". The required ids use true.
        CEx.IsNotNullOrEmpty("description", description, false);
        EnterWrite();

        // objectId is parsed with the CEx.IsValidObjectId check before a connection exists.
        int objid = Tools.ParseStringToInt32(objectId, CEx.IsValidObjectId);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // The IF NOT EXISTS guard makes re-adding an existing favorite a no-op. INSERT ...
            // SELECT takes c_userid from t_partyinfo by name, so an unknown name inserts nothing
            // and raises no error. If several party rows share the name, each one gets its own
            // favorite row.
            cmd.CommandText =
            @"IF NOT EXISTS (SELECT *
               FROM       t_favobj fo
               INNER JOIN t_partyinfo pi ON fo.c_userid = pi.c_id
               WHERE      fo.c_objid = @objid
               AND        pi.c_name = @username) BEGIN
    INSERT
    INTO  t_favobj (c_userid, c_objid, c_descr)
    SELECT pi.c_id, @objid, @descr FROM t_partyinfo pi WHERE pi.c_name = @username
END";

            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);
            this.SetParameterValue(cmd, "@objid", xsbynebqtoqi, objid);
            this.SetParameterValue(cmd, "@descr", xsbynebqtoqm, description);

            this.OpenConnection(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Replaces the description stored on one favorite object of the named user.
    /// </summary>
    public void FavoriteSetDescription(string userName, string objectId, string description)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);
        CEx.IsNotNullOrEmpty("objectId", objectId, true);
        CEx.IsNotNullOrEmpty("description", description, false);
        EnterWrite();

        int objid = Tools.ParseStringToInt32(objectId, CEx.IsValidObjectId);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // EXISTS limits the update to favorites owned by a party with this name, and c_objid
            // limits it to the one object. When nothing matches, zero rows change, and the count
            // from ExecuteNonQuery is not checked, so no error results.
            cmd.CommandText =
                @"UPDATE t_favobj
SET    c_descr = @descr
WHERE EXISTS
  ( SELECT *
    FROM   t_partyinfo pi
    WHERE  c_userid   = pi.c_id
    AND    pi.c_name  = @username )
AND    c_objid = @objid ";

            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);
            this.SetParameterValue(cmd, "@objid", xsbynebqtoqi, objid);
            this.SetParameterValue(cmd, "@descr", xsbynebqtoqm, description);

            this.OpenConnection(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// An empty objTypeId makes the main overload choose its unfiltered query.
    /// </summary>
    public void FavoriteGetList(string userName, out FavoriteObjectEntry[] aFavorites)
    {
        FavoriteGetList(userName, "", out aFavorites);
        return;
    }

    /// <summary>
    /// Returns the named user's favorite objects with object and type details. It can limit them to
    /// one object type and the types recorded under it in t_objtype_cache.
    /// </summary>
    public void FavoriteGetList(string userName, string objTypeId, out FavoriteObjectEntry[] aFavorites)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);
        CEx.IsNotNullOrEmpty("objTypeId", objTypeId, false);
        EnterRead(CTransactionType.TransactionIndependent);

        // -1 is the value left when no filter is given. It is never sent, because @objtypeid is
        // bound only when objTypeId is non-empty.
        int objtte = -1;
        if (!string.IsNullOrEmpty(objTypeId))
        {
            objtte = Tools.ParseStringToInt32(objTypeId, CEx.IsValidObjTypeId);
        }

        aFavorites = null;
        List<FavoriteObjectEntry> favorites = new List<FavoriteObjectEntry>();

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);

            if (!string.IsNullOrEmpty(objTypeId))
            {
                // The join on t_objtype_cache keeps an object when the cache holds a row whose
                // c_subtypeid is the object's type and whose c_objtypeid is the requested type.
                // For example, with objTypeId "10", an object of type 12 is returned if the cache
                // has the row (c_objtypeid 10, c_subtypeid 12).
                cmd.CommandText =
                @"SELECT     oi.c_id,
           oi.c_name,
           oi.c_descr,
           ot.c_id,
           ot.c_name,
           ot.c_dispname,
           fo.c_descr
FROM       t_favobj        fo
INNER JOIN t_partyinfo     pi  ON fo.c_userid    = pi.c_id
INNER JOIN t_objinst       oi  ON fo.c_objid     = oi.c_id
INNER JOIN t_objtype       ot  ON oi.c_objtypeid = ot.c_id
INNER JOIN t_objtype_cache otc ON ot.c_id        = otc.c_subtypeid
WHERE      pi.c_name       = @username
AND        otc.c_objtypeid = @objtypeid";
            }
            else
            {
                // Both SQL texts select the same seven columns in the same order, so one reader
                // loop serves either query.
                cmd.CommandText =
                @"SELECT     oi.c_id,
           oi.c_name,
           oi.c_descr,
           ot.c_id,
           ot.c_name,
           ot.c_dispname,
           fo.c_descr
FROM       t_favobj fo
INNER JOIN t_partyinfo pi ON fo.c_userid   = pi.c_id
INNER JOIN t_objinst oi  ON fo.c_objid     = oi.c_id
INNER JOIN t_objtype ot  ON oi.c_objtypeid = ot.c_id
WHERE      pi.c_name   = @username";
            }

            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);
            
            // The parameter is bound under the same condition that chose the filtered text, so
            // each query gets exactly the parameters it names.
            if (!string.IsNullOrEmpty(objTypeId))
            {
                this.SetParameterValue(cmd, "@objtypeid", xsbynebqtoqi, objtte);
            }

            this.OpenConnection(conn);

            using (SqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    FavoriteObjectEntry fe = new FavoriteObjectEntry();
                    // Integer ids are returned as strings formatted with the invariant culture,
                    // the same form in which callers pass ids in.
                    fe.ObjectId = r.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    fe.ObjectName = r.GetString(1);
                    fe.ObjectDescription = r.GetString(2);
                    fe.ObjTypeId = r.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    fe.ObjTypeName = r.GetString(4);
                    fe.ObjTypeDispName = r.GetString(5);
                    fe.FavoriteDescription = r.GetString(6);
                    favorites.Add(fe);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }
        // Assigned after the finally block, so an empty result is an empty array rather than null.
        aFavorites = favorites.ToArray();
    }

    /// <summary>
    /// Removes one favorite object of the named user.
    /// </summary>
    public void FavoriteDelete(string userName, string objectId)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);
        CEx.IsNotNullOrEmpty("objectId", objectId, true);
        EnterWrite();

        int objid = Tools.ParseStringToInt32(objectId, CEx.IsValidObjectId);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // DELETE fo ... JOIN deletes only t_favobj rows; the join to t_partyinfo just resolves
            // the name. Deleting a favorite that does not exist removes nothing and raises no
            // error.
            cmd.CommandText =
                @"DELETE     fo FROM       t_favobj fo INNER JOIN t_partyinfo pi ON fo.c_userid   = pi.c_id WHERE      pi.c_name  = @username AND        fo.c_objid = @objid ";

            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);
            this.SetParameterValue(cmd, "@objid", xsbynebqtoqi, objid);

            this.OpenConnection(conn);

            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Works like FavoriteAdd, but stores folder ids in t_favfolder.
    /// </summary>
    public void FavoriteFolderAdd(string userName, string folderId, string description)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);
        CEx.IsNotNullOrEmpty("folderId", folderId, true);
        CEx.IsNotNullOrEmpty("description", description, false);
        EnterWrite();

        // Folder ids use the CEx.IsNotNegative check rather than the object-id check used by
        // FavoriteAdd.
        int folderId2 = Tools.ParseStringToInt32(folderId, CEx.IsNotNegative);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // Same guard as for objects: adding an existing favorite folder does nothing, and an
            // unknown user name inserts no row.
            cmd.CommandText =
            @"IF NOT EXISTS (SELECT *
               FROM       t_favfolder ff
               INNER JOIN t_partyinfo pi ON ff.c_userid = pi.c_id
               WHERE      ff.c_folderid = @folderid
               AND        pi.c_name = @username) BEGIN
    INSERT
    INTO  t_favfolder (c_userid, c_folderid, c_descr)
    SELECT pi.c_id, @folderid, @descr FROM t_partyinfo pi WHERE pi.c_name = @username
END";

            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);
            this.SetParameterValue(cmd, "@folderid", xsbynebqtoqi, folderId2);
            this.SetParameterValue(cmd, "@descr", xsbynebqtoqm, description);

            this.OpenConnection(conn);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Replaces the description stored on one favorite folder of the named user.
    /// </summary>
    public void FavoriteFolderSetDescription(string userName, string folderId, string description)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);
        CEx.IsNotNullOrEmpty("folderId", folderId, true);
        CEx.IsNotNullOrEmpty("description", description, false);
        EnterWrite();

        int folderId2 = Tools.ParseStringToInt32(folderId, CEx.IsNotNegative);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // Matches rows the same way as FavoriteSetDescription, with c_folderid in place of
            // c_objid. When nothing matches, zero rows change and no error follows.
            cmd.CommandText =
                @"UPDATE t_favfolder
SET    c_descr = @descr
WHERE EXISTS
  ( SELECT *
    FROM   t_partyinfo pi
    WHERE  c_userid   = pi.c_id
    AND    pi.c_name  = @username )
AND    c_folderid = @folderid ";

            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);
            this.SetParameterValue(cmd, "@folderid", xsbynebqtoqi, folderId2);
            this.SetParameterValue(cmd, "@descr", xsbynebqtoqm, description);

            this.OpenConnection(conn);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Lists the named user's favorite folders with the folder's name and description and the
    /// favorite's own description.
    /// </summary>
    public void FavoriteFolderGetList(string userName, out FavoriteFolderEntry[] aFavorites)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);

        aFavorites = null;
        List<FavoriteFolderEntry> favorites = new List<FavoriteFolderEntry>();

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // The statement is one long line of padded text. Reader ordinals 0 to 3 follow its
            // SELECT order, and the joins drop favorites whose folder or party row is absent.
            cmd.CommandText = @"SELECT     fol.c_id,                                               fol.c_name,                                             fol.c_descr,                                            ff.c_descr                                   FROM       t_favfolder ff                               INNER JOIN t_partyinfo pi  ON ff.c_userid   = pi.c_id   INNER JOIN t_folder    fol ON ff.c_folderid = fol.c_id  WHERE      pi.c_name = @username                        ";
            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);

            this.OpenConnection(conn);

            using (SqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    FavoriteFolderEntry fe = new FavoriteFolderEntry();
                    fe.FolderId = r.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    fe.FolderName = r.GetString(1);
                    fe.FolderDescription = r.GetString(2);
                    fe.FavoriteDescription = r.GetString(3);
                    favorites.Add(fe);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }
        // Assigned after the finally block, so an empty result is an empty array rather than null.
        aFavorites = favorites.ToArray();
    }

    /// <summary>
    /// Removes one favorite folder of the named user.
    /// </summary>
    public void FavoriteFolderDelete(string userName, string folderId)
    {
        Enter();
        CEx.IsNotNullOrEmpty("userName", userName, true);
        CEx.IsNotNullOrEmpty("folderId", folderId, true);
        EnterWrite();

        int folderId2 = Tools.ParseStringToInt32(folderId, CEx.IsNotNegative);

        SqlConnection conn = this.CreateConnection();

        try
        {
            SqlCommand cmd = this.CreateCommand(conn);
            // Only t_favfolder rows are deleted; t_partyinfo serves only to resolve the name to
            // c_userid.
            cmd.CommandText = @"DELETE     ff FROM       t_favfolder ff INNER JOIN t_partyinfo pi ON ff.c_userid   = pi.c_id WHERE      pi.c_name     = @username AND        ff.c_folderid = @folderid ";

            this.SetParameterValue(cmd, "@username", xsbynebqtoqw, userName);
            this.SetParameterValue(cmd, "@folderid", xsbynebqtoqi, folderId2);

            this.OpenConnection(conn);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Tools.ErrorHandler(ex);
        }
        finally
        {
            this.CloseConnection(conn);
        }

        return;
    }

    /// <summary>
    /// Compiles a query by delegating to the specification's own Compile method with the
    /// repository. This class only checks the specification's type.
    /// </summary>
    public ICompiledQuery CompileQuery(IDatabaseRepository pRepository, IQuerySpecification pSpecification)
    {
        // The as cast yields null both for a null pSpecification and for one that does not
        // implement IQuerySpecificationImpl, so both cases reach CErr.Raise.
        IQuerySpecificationImpl qSpec = pSpecification as IQuerySpecificationImpl;
        if (qSpec == null)
        {
            CErr.Raise(null, "Specification does not implement IQuerySpecificationImpl");
        }

        return qSpec.Compile(pRepository);
    }
}
