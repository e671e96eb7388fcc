/*
 * Runs SQL Server work for a database class: it reports server and database settings, reads stored
 * counts, keeps one session id per user, manages each user's favourite objects and folders, and
 * hands compiled queries a live connection. Almost every public method calls CheckOpen first, and
 * the methods that change data call CheckWriteAccess after their argument checks. String ids are
 * parsed to integers before any connection is created. Each call makes its own connection and
 * closes it in finally, so calls share no connection. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged, and any other exception goes to
 * DbUtil.HandleException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Microsoft.Data.SqlClient;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public partial class SqlDatabase : IDatabase, ICommandFactory
{
    /// <summary>
    /// Collects settings as string pairs: the implementation class, the server version text, the
    /// name of the current session's isolation level and one row of sys.databases for the current
    /// database. All three commands share one connection, which is opened once and closed in
    /// finally even when a command fails.
    /// </summary>
    public IDictionary<string, string> GetDbParameters()
    {
        CheckOpen();
        IDictionary<string, string> dctParams = new Dictionary<string, string>();
        // This entry needs no database call, so it is written before the connection is created.
        dctParams["IceNet.DatabaseImplementationClass"] = GetType().AssemblyQualifiedName;
        SqlConnection conn = CreateConnection();
        try
        {
            OpenConnection(conn);
            using (SqlCommand command = CreateCommand(conn))
            {
                command.CommandText = "SELECT @@VERSION";
                // ExecuteScalar returns the first column of the first row, and the cast to string?
                // stores null if no row is returned.
                dctParams["@@VERSION"] = (string?)command.ExecuteScalar();
            }
            using (SqlCommand command = CreateCommand(conn))
            {
                // @@SPID is this connection's own session, so the CASE names that session's level.
                // A value outside 0 to 5 falls through the CASE and yields NULL.
                command.CommandText = "SELECT CASE transaction_isolation_level \r\n                            WHEN 0 THEN 'Unspecified' \r\n                            WHEN 1 THEN 'ReadUncomitted' \r\n                            WHEN 2 THEN 'ReadComitted' \r\n                            WHEN 3 THEN 'Repeatable' \r\n                            WHEN 4 THEN 'Serializable' \r\n                            WHEN 5 THEN 'Snapshot' END AS transaction_isolation_level \r\n                        FROM sys.dm_exec_sessions \r\n                        WHERE session_id = @@SPID";
                dctParams["sys.dm_exec_sessions.transaction_isolation_level"] = (string?)command.ExecuteScalar();
            }
            using (SqlCommand command = CreateCommand(conn))
            {
                // DB_NAME() is the database this connection is using, so at most one row is
                // expected. If no row comes back, none of these keys is added. If several come
                // back, each later row overwrites the keys of the row before it.
                command.CommandText = "SELECT \r\n                            db.name,\r\n\t                        db.database_id,\r\n\t                        db.create_date,\r\n\t                        db.compatibility_level,\r\n\t                        db.collation_name,\r\n\t                        db.user_access_desc,\r\n\t                        db.is_read_only,\r\n\t                        db.state_desc,\r\n\t                        db.snapshot_isolation_state_desc,\r\n\t                        db.is_read_committed_snapshot_on,\r\n\t                        db.recovery_model_desc,\r\n\t                        db.page_verify_option_desc\r\n                        FROM sys.databases db \r\n                        WHERE db.name = DB_NAME()";
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Convert.ToString with the invariant culture makes numbers and dates read
                        // the same on every machine, so create_date gives identical text
                        // everywhere. A DBNull value becomes an empty string.
                        dctParams["sys.databases.name"] = Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.database_id"] = Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.create_date"] = Convert.ToString(reader.GetValue(2), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.compatibility_level"] = Convert.ToString(reader.GetValue(3), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.collation_name"] = Convert.ToString(reader.GetValue(4), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.user_access_desc"] = Convert.ToString(reader.GetValue(5), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.is_read_only"] = Convert.ToString(reader.GetValue(6), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.state_desc"] = Convert.ToString(reader.GetValue(7), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.snapshot_isolation_state_desc"] = Convert.ToString(reader.GetValue(8), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.is_read_committed_snapshot_on"] = Convert.ToString(reader.GetValue(9), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.recovery_model_desc"] = Convert.ToString(reader.GetValue(10), CultureInfo.InvariantCulture);
                        dctParams["sys.databases.page_verify_option_desc"] = Convert.ToString(reader.GetValue(11), CultureInfo.InvariantCulture);
                    }
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            // The two framework exception types are rethrown as they are, so only other exceptions
            // reach DbUtil.HandleException.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            // If HandleException returns instead of throwing, control continues after finally and
            // the dictionary is returned with whatever entries were filled so far.
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
        return dctParams;
    }
    /// <summary>
    /// Calls a stored procedure with four output parameters and copies their values into the
    /// struct. sDbStats is set to default first, so the out parameter holds zeros if the call fails
    /// and HandleException returns.
    /// </summary>
    public void GetDbStats(out DatabaseStatistics sDbStats)
    {
        CheckOpen();
        sDbStats = default;
        var conn = CreateConnection();
        try
        {
            var command = CreateProcedureCommand(conn, "up_spdm_get_db_stats");
            var folderCount = AddOutParameter(command, "@folder_count", wqydnn);
            var objectCount = AddOutParameter(command, "@object_count", wqydnn);
            var relCount = AddOutParameter(command, "@rel_count", wqydnn);
            var attrValueCount = AddOutParameter(command, "@attrvalue_count", wqydnn);
            // The output parameters are declared before the connection opens. Their values can be
            // read only after ExecuteNonQuery has finished.
            OpenConnection(conn);
            command.ExecuteNonQuery();
            // Unboxing each Value to int needs the procedure to set all four outputs to int
            // values.
            sDbStats.FolderCount = (int)folderCount.Value;
            sDbStats.ObjectCount = (int)objectCount.Value;
            sDbStats.RelationshipCount = (int)relCount.Value;
            sDbStats.AttrValueCount = (int)attrValueCount.Value;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Reads a user's stored session id and its time through a stored procedure. The outputs start
    /// as an empty string and DateUtil.NullDate, and a DBNull output maps to the same values, so
    /// "no session" looks the same as a failure that HandleException does not rethrow.
    /// </summary>
    public void SessionGetSid(string userId, out string sessionId, out DateTime timestamp)
    {
        CheckOpen();
        // The user id is checked with the flag set to true. Optional text such as a description
        // uses false. DbUtil.ParseId then turns the id into the integer uid, using
        // ArgCheck.ParseUserId as the parser.
        ArgCheck.CheckString("userId", userId, true);
        sessionId = "";
        timestamp = DateUtil.NullDate;
        // Parsing happens before the connection is created, so a malformed id fails without any
        // database round trip.
        var uid = DbUtil.ParseId(userId, ArgCheck.ParseUserId);
        var conn = CreateConnection();
        try
        {
            var command = CreateProcedureCommand(conn, "up_spdm_session_get_sid");
            AddInParameter(command, "@uid", wqydmd, uid);
            var sid = AddOutParameter(command, "@sid", wqydnk);
            var ts = AddOutParameter(command, "@timestamp", wqydnl);
            OpenConnection(conn);
            command.ExecuteNonQuery();
            sessionId = Convert.IsDBNull(sid.Value) ? "" : (string)sid.Value;
            // A stored timestamp passes through DateUtil.FromDatabase, the same conversion
            // SessionGetList applies to the stored column.
            timestamp = Convert.IsDBNull(ts.Value) ? DateUtil.NullDate : DateUtil.FromDatabase((DateTime)ts.Value);
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Stores a session id and timestamp for a user through a stored procedure. The timestamp is
    /// sent as given, without any DateUtil conversion.
    /// </summary>
    public void SessionSetSid(string userId, string sessionId, DateTime timestamp)
    {
        CheckOpen();
        ArgCheck.CheckString("userId", userId, true);
        ArgCheck.CheckString("sessionId", sessionId, true);
        // Write access is checked after both argument checks, so bad arguments are reported before
        // a missing write permission. The id is parsed only after access is granted.
        CheckWriteAccess();
        var uid = DbUtil.ParseId(userId, ArgCheck.ParseUserId);
        var conn = CreateConnection();
        try
        {
            var command = CreateProcedureCommand(conn, "up_spdm_session_set_sid");
            AddInParameter(command, "@uid", wqydmd, uid);
            AddInParameter(command, "@sid", wqydnk, sessionId);
            AddInParameter(command, "@timestamp", wqydnl, timestamp);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Removes a user's stored session through a stored procedure, sending only the parsed user id.
    /// </summary>
    public void SessionDelSid(string userId)
    {
        CheckOpen();
        ArgCheck.CheckString("userId", userId, true);
        CheckWriteAccess();
        var uid = DbUtil.ParseId(userId, ArgCheck.ParseUserId);
        var conn = CreateConnection();
        try
        {
            var command = CreateProcedureCommand(conn, "up_spdm_session_del_sid");
            AddInParameter(command, "@uid", wqydmd, uid);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Lists sessions whose timestamp is strictly later than the given time, along with the user's
    /// name. With timestamp 10:00, a row stamped exactly 10:00 is left out and a row stamped 10:01
    /// is included.
    /// </summary>
    public void SessionGetList(DateTime timestamp, out SessionEntry[] aSessions)
    {
        CheckOpen();
        // The array is built only after finally. If HandleException returns, the caller still
        // receives the rows read before the failure rather than null.
        aSessions = null;
        var sessions = new List<SessionEntry>();
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            // The inner join drops session rows whose c_uid has no t_partyinfo row, so every
            // listed entry has a user name.
            command.CommandText = "SELECT p.c_name, s.c_sid, s.c_timestamp FROM t_aspsid s INNER JOIN t_partyinfo p ON p.c_id = s.c_uid WHERE s.c_timestamp > @rel_ts";
            AddInParameter(command, "@rel_ts", wqydnl, timestamp);
            OpenConnection(conn);
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    SessionEntry entry;
                    entry = default(SessionEntry);
                    entry.UserName = reader.GetString(0);
                    // Session id and timestamp may be NULL in the table. They map to an empty
                    // string and DateUtil.NullDate, the same defaults SessionGetSid uses.
                    entry.SessionId = reader.IsDBNull(1) ? "" : reader.GetString(1);
                    entry.Timestamp = reader.IsDBNull(2) ? DateUtil.NullDate : DateUtil.FromDatabase(reader.GetDateTime(2));
                    sessions.Add(entry);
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
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
        aSessions = sessions.ToArray();
    }
    /// <summary>
    /// Adds an object to a user's favourites only if that user has no entry for the object yet.
    /// Adding twice leaves one row and keeps the first description.
    /// </summary>
    public void FavoriteAdd(string userName, string objectId, string description)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        ArgCheck.CheckString("objectId", objectId, true);
        ArgCheck.CheckString("description", description, false);
        CheckWriteAccess();
        var objid = DbUtil.ParseId(objectId, ArgCheck.ParseObjectId);
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            // INSERT ... SELECT looks up the user id by name in t_partyinfo. If no user has that
            // name, nothing is inserted and no error is raised.
            command.CommandText = "IF NOT EXISTS (SELECT *\n               FROM       t_favobj fo\n               INNER JOIN t_partyinfo pi ON fo.c_userid = pi.c_id\n               WHERE      fo.c_objid = @objid\n               AND        pi.c_name = @username) BEGIN\n    INSERT\n    INTO  t_favobj (c_userid, c_objid, c_descr)\n    SELECT pi.c_id, @objid, @descr FROM t_partyinfo pi WHERE pi.c_name = @username\nEND";
            AddInParameter(command, "@username", wqydmr, userName);
            AddInParameter(command, "@objid", wqydmd, objid);
            AddInParameter(command, "@descr", wqydmh, description);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Changes a favourite's description, matching the row by object id and by a t_partyinfo user
    /// whose name equals userName. If the user has no such favourite, no row changes and nothing
    /// reports it.
    /// </summary>
    public void FavoriteSetDescription(string userName, string objectId, string description)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        ArgCheck.CheckString("objectId", objectId, true);
        ArgCheck.CheckString("description", description, false);
        CheckWriteAccess();
        var objid = DbUtil.ParseId(objectId, ArgCheck.ParseObjectId);
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            command.CommandText = "UPDATE t_favobj\nSET    c_descr = @descr\nWHERE EXISTS\n  ( SELECT *\n    FROM   t_partyinfo pi\n    WHERE  c_userid   = pi.c_id\n    AND    pi.c_name  = @username )\nAND    c_objid = @objid ";
            AddInParameter(command, "@username", wqydmr, userName);
            AddInParameter(command, "@objid", wqydmd, objid);
            AddInParameter(command, "@descr", wqydmh, description);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Passes an empty type id, so the other overload skips parsing and uses the unfiltered query.
    /// </summary>
    public void FavoriteGetList(string userName, out FavoriteObjectEntry[] aFavorites)
    {
        FavoriteGetList(userName, "", out aFavorites);
    }
    /// <summary>
    /// Lists a user's favourite objects. With objTypeId set, the filtered query joins
    /// t_objtype_cache and returns objects whose type appears as c_subtypeid in a cache row whose
    /// c_objtypeid is the requested id, not only objects of exactly that type.
    /// </summary>
    public void FavoriteGetList(string userName, string objTypeId, out FavoriteObjectEntry[] aFavorites)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        ArgCheck.CheckString("objTypeId", objTypeId, false);
        // A pending rebuild of the object type cache runs before the id is parsed, so the listing
        // reads the current cache.
        EnsureCache(DbCache.ObjectTypes);
        // -1 stands for "no filter" and is never sent, because the filtered query and the
        // @objtypeid parameter are chosen only when objTypeId is non-empty.
        int objtypeid = -1;
        if (!string.IsNullOrEmpty(objTypeId))
        {
            objtypeid = DbUtil.ParseId(objTypeId, ArgCheck.ParseObjTypeId);
        }
        aFavorites = null;
        var favorites = new List<FavoriteObjectEntry>();
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            // The same IsNullOrEmpty test picks the query text here and adds @objtypeid below. The
            // two must stay in step, so that the filtered text always has its parameter and the
            // plain text never gets one.
            if (!string.IsNullOrEmpty(objTypeId))
            {
                command.CommandText = "SELECT     oi.c_id,\n           oi.c_name,\n           oi.c_descr,\n           ot.c_id,\n           ot.c_name,\n           ot.c_dispname,\n           fo.c_descr\nFROM       t_favobj        fo\nINNER JOIN t_partyinfo     pi  ON fo.c_userid    = pi.c_id\nINNER JOIN t_objinst       oi  ON fo.c_objid     = oi.c_id\nINNER JOIN t_objtype       ot  ON oi.c_objtypeid = ot.c_id\nINNER JOIN t_objtype_cache otc ON ot.c_id        = otc.c_subtypeid\nWHERE      pi.c_name       = @username\nAND        otc.c_objtypeid = @objtypeid";
            }
            else
            {
                command.CommandText = "SELECT     oi.c_id,\n           oi.c_name,\n           oi.c_descr,\n           ot.c_id,\n           ot.c_name,\n           ot.c_dispname,\n           fo.c_descr\nFROM       t_favobj fo\nINNER JOIN t_partyinfo pi ON fo.c_userid   = pi.c_id\nINNER JOIN t_objinst oi  ON fo.c_objid     = oi.c_id\nINNER JOIN t_objtype ot  ON oi.c_objtypeid = ot.c_id\nWHERE      pi.c_name   = @username";
            }
            AddInParameter(command, "@username", wqydmr, userName);
            if (!string.IsNullOrEmpty(objTypeId))
            {
                AddInParameter(command, "@objtypeid", wqydmd, objtypeid);
            }
            OpenConnection(conn);
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    FavoriteObjectEntry entry;
                    entry = default(FavoriteObjectEntry);
                    // Integer ids come back as invariant-culture strings, so object 1234 becomes
                    // "1234" with no group separator. Each column read here with GetString or
                    // GetInt32 must hold a non-NULL value.
                    entry.ObjectId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    entry.ObjectName = reader.GetString(1);
                    entry.ObjectDescription = reader.GetString(2);
                    entry.ObjTypeId = reader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    entry.ObjTypeName = reader.GetString(4);
                    entry.ObjTypeDispName = reader.GetString(5);
                    entry.FavoriteDescription = reader.GetString(6);
                    favorites.Add(entry);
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
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
        aFavorites = favorites.ToArray();
    }
    /// <summary>
    /// Deletes the named user's favourite row for the object through a join on t_partyinfo. If no
    /// row matches, the DELETE affects nothing and no error is raised.
    /// </summary>
    public void FavoriteDelete(string userName, string objectId)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        ArgCheck.CheckString("objectId", objectId, true);
        CheckWriteAccess();
        var objid = DbUtil.ParseId(objectId, ArgCheck.ParseObjectId);
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            // DELETE fo FROM ... JOIN removes rows only from t_favobj. The user row in t_partyinfo
            // is used only to match the name.
            command.CommandText = "DELETE     fo FROM       t_favobj fo INNER JOIN t_partyinfo pi ON fo.c_userid   = pi.c_id WHERE      pi.c_name  = @username AND        fo.c_objid = @objid ";
            AddInParameter(command, "@username", wqydmr, userName);
            AddInParameter(command, "@objid", wqydmd, objid);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Works like FavoriteAdd but on t_favfolder. The same existence check means a repeated add
    /// keeps the first row and its description, and an unknown user name inserts nothing.
    /// </summary>
    public void FavoriteFolderAdd(string userName, string folderId, string description)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        ArgCheck.CheckString("folderId", folderId, true);
        ArgCheck.CheckString("description", description, false);
        CheckWriteAccess();
        var folderidParsed = DbUtil.ParseId(folderId, ArgCheck.ParseFolderId);
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            command.CommandText = "IF NOT EXISTS (SELECT *\n               FROM       t_favfolder ff\n               INNER JOIN t_partyinfo pi ON ff.c_userid = pi.c_id\n               WHERE      ff.c_folderid = @folderid\n               AND        pi.c_name = @username) BEGIN\n    INSERT\n    INTO  t_favfolder (c_userid, c_folderid, c_descr)\n    SELECT pi.c_id, @folderid, @descr FROM t_partyinfo pi WHERE pi.c_name = @username\nEND";
            AddInParameter(command, "@username", wqydmr, userName);
            AddInParameter(command, "@folderid", wqydmd, folderidParsed);
            AddInParameter(command, "@descr", wqydmh, description);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Works like FavoriteSetDescription but on t_favfolder. Only the row for this folder and the
    /// named user changes, and a missing row changes nothing.
    /// </summary>
    public void FavoriteFolderSetDescription(string userName, string folderId, string description)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        ArgCheck.CheckString("folderId", folderId, true);
        ArgCheck.CheckString("description", description, false);
        CheckWriteAccess();
        var folderidParsed = DbUtil.ParseId(folderId, ArgCheck.ParseFolderId);
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            command.CommandText = "UPDATE t_favfolder\nSET    c_descr = @descr\nWHERE EXISTS\n  ( SELECT *\n    FROM   t_partyinfo pi\n    WHERE  c_userid   = pi.c_id\n    AND    pi.c_name  = @username )\nAND    c_folderid = @folderid ";
            AddInParameter(command, "@username", wqydmr, userName);
            AddInParameter(command, "@folderid", wqydmd, folderidParsed);
            AddInParameter(command, "@descr", wqydmh, description);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Lists a user's favourite folders, each with the folder's own name and description plus the
    /// favourite's description. Every column is read with GetInt32 or GetString, so each must be
    /// non-NULL.
    /// </summary>
    public void FavoriteFolderGetList(string userName, out FavoriteFolderEntry[] aFavorites)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        aFavorites = null;
        var favorites = new List<FavoriteFolderEntry>();
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            command.CommandText = "SELECT     fol.c_id,                                               fol.c_name,                                             fol.c_descr,                                            ff.c_descr                                   FROM       t_favfolder ff                               INNER JOIN t_partyinfo pi  ON ff.c_userid   = pi.c_id   INNER JOIN t_folder    fol ON ff.c_folderid = fol.c_id  WHERE      pi.c_name = @username                        ";
            AddInParameter(command, "@username", wqydmr, userName);
            OpenConnection(conn);
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    FavoriteFolderEntry entry;
                    entry = default(FavoriteFolderEntry);
                    entry.FolderId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    entry.FolderName = reader.GetString(1);
                    entry.FolderDescription = reader.GetString(2);
                    entry.FavoriteDescription = reader.GetString(3);
                    favorites.Add(entry);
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
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
        // As with the other listings, the array is built after finally, so it holds the rows read
        // before any failure that HandleException does not rethrow.
        aFavorites = favorites.ToArray();
    }
    /// <summary>
    /// Deletes the named user's favourite for one folder. The join on t_partyinfo only matches the
    /// name, and a missing row affects nothing.
    /// </summary>
    public void FavoriteFolderDelete(string userName, string folderId)
    {
        CheckOpen();
        ArgCheck.CheckString("userName", userName, true);
        ArgCheck.CheckString("folderId", folderId, true);
        CheckWriteAccess();
        var folder = DbUtil.ParseId(folderId, ArgCheck.ParseFolderId);
        var conn = CreateConnection();
        try
        {
            var command = CreateCommand(conn);
            command.CommandText = "DELETE     ff FROM       t_favfolder ff INNER JOIN t_partyinfo pi ON ff.c_userid   = pi.c_id WHERE      pi.c_name     = @username AND        ff.c_folderid = @folderid ";
            AddInParameter(command, "@username", wqydmr, userName);
            AddInParameter(command, "@folderid", wqydmd, folder);
            OpenConnection(conn);
            command.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
    }
    /// <summary>
    /// Passes compilation to the specification itself, which must implement
    /// IQuerySpecificationImpl. Any other specification goes to ErrorUtil.ThrowInternal. No
    /// connection is opened and CheckOpen is not called here.
    /// </summary>
    public ICompiledQuery CompileQuery(IDatabaseRepository pRepository, IQuerySpecification pSpecification)
    {
        var implSpec = pSpecification as IQuerySpecificationImpl;
        if (pSpecification is not IQuerySpecificationImpl)
        {
            ErrorUtil.ThrowInternal(null, "Specification does not implement IQuerySpecificationImpl");
        }
        // implSpec and the type test come from the same pSpecification, so implSpec is null only
        // in the case that called ThrowInternal.
        return implSpec!.Compile(pRepository);
    }
    /// <summary>
    /// The pending rebuilds of the object type cache and the user cache run before the query, so the
    /// compiled query reads current caches. The connection belongs to this call and is closed in
    /// finally, so the query must not keep it beyond Execute.
    /// </summary>
    public IQueryResult? ExecuteQuery(IDatabaseRepository pRepository, ICompiledQuery pQuery, IQueryParameters? pParameters)
    {
        CheckOpen();
        EnsureCache(DbCache.ObjectTypes);
        EnsureCache(DbCache.AttributeTypes);
        // result stays null if HandleException returns instead of throwing, and the nullable
        // return type covers that case.
        IQueryResult result = null;
        var implQuery = pQuery as ICompiledQueryImpl;
        if (implQuery == null)
            ErrorUtil.ThrowInternal(null, "Compiled query does not implement ICompiledQueryImpl");
        var conn = CreateConnection();
        try
        {
            OpenConnection(conn);
            // The query gets the connection opened just above, together with this instance, which
            // implements ICommandFactory. pParameters may be null and is passed on unchanged.
            result = implQuery!.Execute(pRepository, conn, this, pParameters);
            // The debug line is written only when Execute returns without throwing.
            wqydmc.Debug("ExecuteQuery completed.");
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            DbUtil.HandleException(exc);
        }
        finally
        {
            CloseConnection(conn);
        }
        return result;
    }
}
