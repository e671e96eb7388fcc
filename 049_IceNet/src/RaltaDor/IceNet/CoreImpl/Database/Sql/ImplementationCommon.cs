/*
 * Stores per-object data in SQL Server for SqlDatabase: an attribute bulk row, an attribute table
 * blob, object locks, a byte trail per object that grows in chunks, and relationships between
 * objects. The tables are reached through inline SQL, while locks and relationships go through
 * stored procedures. Each method follows the same order: EnsureInitialized, then argument checks,
 * then EnsureWritable for writes, then parsing the string ids into Int32 database ids, and only
 * then creating a connection that is opened late and closed in finally. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged. Any other exception is first offered to
 * DbHelper.MapSqlError with the procedure's known error codes and then to
 * DbHelper.HandleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        #region Attribute bulk

        /// <summary>
        /// Deletes the object's row in t_attrinst_bulk. An object with no row there runs without
        /// error, since a DELETE that matches nothing just affects zero rows.
        /// </summary>
        public void ObjectRemoveAttrBulk(String id)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            this.EnsureWritable();

            // The id is parsed before any connection is created, so a malformed id is handled by
            // ParseId with ArgCheck.InvalidObjectId without touching the database.
            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            var sqlcon = this.CreateConnection();

            try
            {
                var sqlcmd = this.CreateCommand(sqlcon);

                sqlcmd.CommandText = "DELETE FROM t_attrinst_bulk WHERE c_objid = @id";
                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);

                this.OpenConnection(sqlcon);
                sqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally { this.CloseConnection(sqlcon); }
        }

        #endregion
        #region Attribute table

        /// <summary>
        /// Reads the object's attribute table blob. When no row exists, aDbAttrTable stays null,
        /// which callers must tell apart from the empty array a stored zero-length blob gives.
        /// </summary>
        public void ObjectGetAttrTable(String id, out Byte[] aDbAttrTable)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            // Out parameters must be assigned on every path, including a catch block the compiler
            // sees as completing normally, so the null default is set before the try.
            aDbAttrTable = null;

            var sqlcon = this.CreateConnection();

            try
            {
                var sqlcmd = this.CreateCommand(sqlcon);

                sqlcmd.CommandText = "SELECT c_content FROM t_attrinst_table WHERE c_objid = @id";
                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);

                this.OpenConnection(sqlcon);

                // SequentialAccess streams the row instead of buffering it, so column bytes must
                // be read at offsets that never go back. Both GetBytes calls start at offset 0 of
                // column 0, and the first one only measures.
                using (var sqlrdr = sqlcmd.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    if (sqlrdr.Read())
                    {
                        // With a null buffer, GetBytes returns the field's total length in bytes
                        // without copying anything, e.g. 1200 for a 1200-byte blob, and that sizes
                        // the array.
                        Int64 aLen = sqlrdr.GetBytes(0, 0, null, 0, 0);

                        aDbAttrTable = new byte[aLen];

                        // A single call copies the whole blob, with the length cast to Int32. This
                        // differs from the chunked loop in ObjectReadTrail.
                        sqlrdr.GetBytes(0, 0, aDbAttrTable, 0, (Int32)aLen);
                    }
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally { this.CloseConnection(sqlcon); }
        }

        /// <summary>
        /// Stores the attribute table blob and replaces any existing one for the object. The array
        /// must be non-null but may be empty.
        /// </summary>
        public void ObjectSetAttrTable(String id, Byte[] aDbAttrTable)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);
            ArgCheck.CheckNotNull("aDbAttrTable", aDbAttrTable);

            this.EnsureWritable();

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            var sqlcon = this.CreateConnection();

            try
            {
                var sqlcmd = this.CreateCommand(sqlcon);

                // One batch picks UPDATE or INSERT on the server depending on whether a row for
                // @id exists. The first call creates the row and later calls overwrite c_content.
                sqlcmd.CommandText = "IF EXISTS (SELECT * FROM t_attrinst_table WHERE c_objid = @id) BEGIN\n    UPDATE t_attrinst_table SET c_content = @bulk WHERE c_objid = @id\nEND ELSE BEGIN\n    INSERT INTO t_attrinst_table (c_objid, c_content) VALUES (@id, @bulk)\nEND";

                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);
                this.AddParameter(sqlcmd, "@bulk", xsbynebqtorv, aDbAttrTable);

                this.OpenConnection(sqlcon);
                sqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally { this.CloseConnection(sqlcon); }
        }

        #endregion
        #region Locking

        /// <summary>
        /// Locks the object for the given user through up_spdm_obj_lock. Both ids are validated and
        /// parsed before the connection is made, and the lock time is taken from
        /// this.UpdateContext.Timestamp.
        /// </summary>
        public void ObjectLock(String id, String userId)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString(nameof(id), id, true);
            ArgCheck.CheckString(nameof(userId), userId, true);

            this.EnsureWritable();

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);
            Int32 userDbId = DbHelper.ParseId(userId, ArgCheck.InvalidUserId);

            DateTime lockTimestamp = this.UpdateContext.Timestamp;

            var sqlcon = this.CreateConnection();

            try
            {
                var sqlcmd = this.CreateProcedureCommand(sqlcon, "up_spdm_obj_lock");

                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);
                this.AddParameter(sqlcmd, "@userid", xsbynebqtoqi, userDbId);
                this.AddParameter(sqlcmd, "@timestamp", xsbynebqtorq, lockTimestamp);

                this.OpenConnection(sqlcon);
                sqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x)
            {
                // Each MapSqlError call gets an error code and a lambda, so the
                // DatabaseImplException and its formatted message are only built if that lambda is
                // invoked. The three codes here cover a missing object, an object already locked
                // and an unknown user.
                DbHelper.MapSqlError(x, "PDTX_INS_OBJCT_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The object {0} does not exist", id), x));

                DbHelper.MapSqlError(x, "PDTX_INS_OBJLK_AEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The object {0} is already locked", id), x));

                DbHelper.MapSqlError(x, "PDTX_ADM_USRID_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The user {0} does not exist", userId), x));

                // HandleException comes only after every known code has been offered, so it
                // receives whatever the mappings above leave.
                DbHelper.HandleException(x);
            }
            finally
            {
                this.CloseConnection(sqlcon);
            }
        }

        /// <summary>
        /// Removes the object's lock through up_spdm_obj_release, sending only the object id and no
        /// user. A missing object and the absence of any lock each get their own message below.
        /// </summary>
        public void ObjectRelease(String id)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            this.EnsureWritable();

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            var sqlcon = this.CreateConnection();

            try
            {
                var sqlcmd = this.CreateProcedureCommand(sqlcon, "up_spdm_obj_release");

                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);

                this.OpenConnection(sqlcon);
                sqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x)
            {
                DbHelper.MapSqlError(x, "PDTX_INS_OBJCT_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The object {0} does not exist", id), x));

                DbHelper.MapSqlError(x, "PDTX_INS_OBJLK_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "No lock of the object {0} is held which could be released", id), x));

                DbHelper.HandleException(x);
            }
            finally
            {
                this.CloseConnection(sqlcon);
            }
        }

        /// <summary>
        /// Reports who holds the lock on the object and since when. With no lock, userName is empty
        /// and timestamp is Constants.NeverMoment.
        /// </summary>
        public void ObjectGetLock(String id, out String userName, out DateTime timestamp)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            userName = "";
            // The defaults are set before the try so both out parameters are assigned even when
            // the catch block completes.
            timestamp = Constants.NeverMoment;

            var sqlcon = this.CreateConnection();

            try
            {
                var sqlcmd = this.CreateProcedureCommand(sqlcon, "up_spdm_obj_get_lock");

                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);
                // Both values come back as output parameters of the procedure rather than as a
                // result set, so ExecuteNonQuery is enough.
                var prmUsrName = this.AddOutputParameter(sqlcmd, "@username", xsbynebqtoqw);
                var prmTs = this.AddOutputParameter(sqlcmd, "@timestamp", xsbynebqtorq);

                this.OpenConnection(sqlcon);
                sqlcmd.ExecuteNonQuery();

                userName = Convert.IsDBNull(prmUsrName.Value) ? "" : (String)prmUsrName.Value;
                // The timestamp is cast only when a user name came back, so a DBNull timestamp for
                // an unlocked object never reaches the DateTime cast, which would throw
                // InvalidCastException. A returned value goes through EnsureUTC.
                timestamp = String.IsNullOrEmpty(userName) ? Constants.NeverMoment : ((DateTime)prmTs.Value).EnsureUTC();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally { this.CloseConnection(sqlcon); }
        }

        /// <summary>
        /// Lists the objects whose lock is held by the named user, one LockEntry per row from
        /// up_spdm_obj_getlockedbyuser. When there are no rows, the result is an empty array rather
        /// than null.
        /// </summary>
        public void ObjectGetLockedByUser(String userName, out LockEntry[] aLockedObjs)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString(nameof(userName), userName, true);

            var lockEntries = new List<LockEntry>();

            var con = this.CreateConnection();

            try
            {
                var cmd = this.CreateProcedureCommand(con, "up_spdm_obj_getlockedbyuser");

                this.AddParameter(cmd, "@username", xsbynebqtoqw, userName);

                this.OpenConnection(con);

                // The reader uses default behaviour without SequentialAccess, so the columns below
                // can be read by ordinal in any order.
                using (var read = cmd.ExecuteReader())
                {
                    while (read.Read())
                    {
                        LockEntry le = new LockEntry();
                        // Columns are read by position: 0 object id, 1 type id, 2 type name, 3
                        // type display name, 4 folder id, 5 object name, 6 description, 7 lock
                        // holder, 8 lock time. Reordering the procedure's result columns breaks
                        // this mapping. Integer ids become invariant-culture strings to match the
                        // string ids used everywhere else.
                        le.ObjectId = read.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        le.ObjTypeId = read.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        le.ObjTypeName = read.GetString(2);
                        le.ObjTypeDisplayName = read.GetString(3);
                        le.FolderId = read.GetInt32(4).ToString(CultureInfo.InvariantCulture);
                        le.ObjectName = read.GetString(5);
                        le.ObjectDescription = read.GetString(6);
                        le.ObjectLockedBy = read.GetString(7);
                        le.ObjectLockedOn = read.GetDateTime(8).EnsureUTC();

                        lockEntries.Add(le);
                    }
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally { this.CloseConnection(con); }

            // The array is built after the finally block, from whatever entries the loop
            // collected.
            aLockedObjs = lockEntries.ToArray();
        }

        #endregion
        #region Trail

        /// <summary>
        /// Appends aContent to the object's trail blob. The row is created first if it is missing,
        /// and then the bytes are written in 65536-byte chunks over the same open connection.
        /// </summary>
        public void ObjectAppendTrail(String id, Byte[] aContent)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);
            ArgCheck.CheckNotNull("aContent", aContent);

            this.EnsureWritable();

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            var sqlcon = this.CreateConnection();

            try
            {
                // Create trail info if not existent

                String sqlcmdtxt_0 =
"IF NOT EXISTS (SELECT * FROM t_trail WHERE c_objid = @id) BEGIN\n    INSERT INTO t_trail (c_objid, c_content) VALUES (@id, CAST('' AS VARBINARY(MAX)))\nEND";
                // The new row starts as an empty VARBINARY(MAX) rather than NULL, because the
                // .WRITE update below cannot append to a NULL value, and an UPDATE on a missing
                // row would write nothing.
                var sqlcmd_0 = this.CreateCommand(sqlcon);
                sqlcmd_0.CommandText = sqlcmdtxt_0;
                this.AddParameter(sqlcmd_0, "@id", xsbynebqtoqi, objDbId);

                // The connection is opened once here and stays open for the chunk command, which
                // is created on the same connection afterwards.
                this.OpenConnection(sqlcon);
                sqlcmd_0.ExecuteNonQuery();

                // Append trail chunks

                Int32 aRdSzMax = 65536;
                // .WRITE with a NULL offset and a NULL length appends @buffer to the end of
                // c_content instead of replacing any part of it.
                String sqlcmdtxt =
@"UPDATE t_trail SET c_content.WRITE(@buffer, NULL, NULL) WHERE c_objid = @id";

                var sqlcmd = this.CreateCommand(sqlcon);

                sqlcmd.CommandText = sqlcmdtxt;
                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);
                // The @buffer parameter starts with no value and is reused, so each loop pass only
                // swaps its Value before executing again.
                var sqlcmdprm = this.AddParameter(sqlcmd, "@buffer", xsbynebqtorv, null);

                using (var ms = new System.IO.MemoryStream(aContent)) using (var br = new System.IO.BinaryReader(ms))
                {
                    Byte[] aRd;

                    // ReadBytes returns a shorter array at the end and an empty one once the
                    // stream is exhausted, which stops the loop. For 150000 bytes this writes
                    // chunks of 65536, 65536 and 18928. An empty aContent still creates the row
                    // but runs no update.
                    while ((aRd = br.ReadBytes(aRdSzMax)).Length != 0)
                    {
                        sqlcmdprm.Value = aRd;

                        sqlcmd.ExecuteNonQuery();
                    }
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally { this.CloseConnection(sqlcon); }
        }

        /// <summary>
        /// Deletes the trail row altogether. ObjectReadTrail then returns an empty array, and a
        /// later ObjectAppendTrail first recreates the row empty.
        /// </summary>
        public void ObjectResetTrail(String id)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            this.EnsureWritable();

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            var sqlcon = this.CreateConnection();

            try
            {
                String sqlcmdtxt =
@"DELETE FROM t_trail WHERE c_objid = @id";

                var sqlcmd = this.CreateCommand(sqlcon);

                sqlcmd.CommandText = sqlcmdtxt;
                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);

                this.OpenConnection(sqlcon);
                sqlcmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally
            {
                this.CloseConnection(sqlcon);
            }
        }

        /// <summary>
        /// Reads the whole trail blob. A missing row and a zero-length blob both return an empty
        /// array, never null.
        /// </summary>
        public void ObjectReadTrail(String id, out Byte[] aContent)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            Int32 objDbId = DbHelper.ParseId(id, ArgCheck.InvalidObjectId);

            aContent = null;

            var sqlcon = this.CreateConnection();

            try
            {
                String sqlcmdtxt =
@"SELECT bl.c_content FROM t_trail bl WHERE bl.c_objid = @id";

                var sqlcmd = this.CreateCommand(sqlcon);

                sqlcmd.CommandText = sqlcmdtxt;
                this.AddParameter(sqlcmd, "@id", xsbynebqtoqi, objDbId);

                this.OpenConnection(sqlcon);

                using (var sqlrdr = sqlcmd.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    if (sqlrdr.Read())
                    {
                        // A null buffer makes GetBytes return the field's total length without
                        // copying, which sizes aContent.
                        Int64 aLen = sqlrdr.GetBytes(0, 0, null, 0, 0);

                        aContent = new Byte[aLen];

                        // read blob in portions into buffer; clamp chunksize to Int32

                        Int32 chLen = 65536;
                        Int32 pos = 0;

                        while (pos < aLen)
                        {
                            // Each call copies at most 65536 bytes from field offset pos into the
                            // array at that same offset, and pos moves ahead by the count actually
                            // returned. For aLen 150000, pos goes 0, 65536, 131072, 150000, and
                            // the last read takes 18928 bytes. Offsets only increase, as
                            // SequentialAccess requires.
                            Int32 lastR = (Int32)sqlrdr.GetBytes(0, pos, aContent, pos, Math.Min(chLen, (Int32)aLen - pos));

                            pos += lastR;
                        }
                    }
                    else
                    {
                        aContent = new Byte[0];
                    }
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception x) { DbHelper.HandleException(x); }
            finally { this.CloseConnection(sqlcon); }
        }

        #endregion
        #region Relationships

        public void RelationshipCreate(String relTypeId, String objFromId, String objToId, String description, int posFrom, int posTo, out String id)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("relTypeId", relTypeId, true);
            ArgCheck.CheckString("objFromId", objFromId, true);
            ArgCheck.CheckString("objToId", objToId, true);
            // The description must be non-null but may be empty.
            ArgCheck.CheckNotNull("description", description);

            this.EnsureWritable();

            Int32 relTypeDbId = DbHelper.ParseId(relTypeId, ArgCheck.InvalidRelTypeId);
            Int32 objFromDbId = DbHelper.ParseId(objFromId, ArgCheck.InvalidObjectId);
            Int32 objToDbId = DbHelper.ParseId(objToId, ArgCheck.InvalidObjectId);

            // The id is preset so the out parameter is assigned even if the catch block completes
            // without throwing.
            id = "";

            SqlConnection con = CreateConnection();

            try
            {
                var cmd = CreateProcedureCommand(con, "up_spdm_rel_create");

                AddParameter(cmd, "@reltypeid", xsbynebqtoqi, relTypeDbId);
                AddParameter(cmd, "@objfromid", xsbynebqtoqi, objFromDbId);
                AddParameter(cmd, "@objtoid", xsbynebqtoqi, objToDbId);
                AddParameter(cmd, "@descr", xsbynebqtoqm, description);
                AddParameter(cmd, "@posfrom", xsbynebqtorj, posFrom);
                AddParameter(cmd, "@posto", xsbynebqtorj, posTo);
                AddParameter(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.UserId);
                AddParameter(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);

                var prm = AddOutputParameter(cmd, "@id", xsbynebqtoqi);

                OpenConnection(con);

                cmd.ExecuteNonQuery();

                // The output value is cast to Int32 and formatted with the invariant culture, so
                // 42 becomes "42" under any current culture.
                id = ((Int32)prm.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception x)
            {
                // The mapped codes cover an unknown user, an unknown relationship type and a
                // missing object at either end. Each message names the id that failed, including
                // which end it was for the objects.
                DbHelper.MapSqlError(x, "PDTX_ADM_USRID_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The user {0} does not exist", waskdqranyqi.UserId), x));

                DbHelper.MapSqlError(x, "PDTX_SCM_RELTP_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The relationship type {0} does not exist", relTypeId), x));

                DbHelper.MapSqlError(x, "PDTX_INS_OBJFR_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The object {0} does not exist (from position)", objFromId), x));

                DbHelper.MapSqlError(x, "PDTX_INS_OBJTO_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The object {0} does not exist (to position)", objToId), x));

                DbHelper.HandleException(x);
            }
            finally
            {
                CloseConnection(con);
            }
        }

        /// <summary>
        /// Deletes a relationship through up_spdm_rel_delete. A missing relationship gets its own
        /// message, and anything else goes to HandleException.
        /// </summary>
        public void RelationshipDelete(String id)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            this.EnsureWritable();

            // Relationship ids are parsed with ArgCheck.InvalidRelationshipId rather than the
            // object id variant.
            Int32 relDbId = DbHelper.ParseId(id, ArgCheck.InvalidRelationshipId);

            SqlConnection con = CreateConnection();

            try
            {
                var cmd = CreateProcedureCommand(con, "up_spdm_rel_delete");

                AddParameter(cmd, "@id", xsbynebqtoqi, relDbId);

                OpenConnection(con);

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
            catch (Exception x)
            {
                DbHelper.MapSqlError(x, "PDTX_INS_RELTN_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The relationship {0} does not exist", id), x));

                DbHelper.HandleException(x);
            }
            finally
            {
                CloseConnection(con);
            }
        }

        /// <summary>
        /// Replaces the relationship's description through up_spdm_rel_update and sends the user
        /// and timestamp from waskdqranyqi along with it.
        /// </summary>
        public void RelationshipUpdate(String id, String description)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);
            ArgCheck.CheckNotNull("description", description);

            this.EnsureWritable();

            Int32 relDbId = DbHelper.ParseId(id, ArgCheck.InvalidRelationshipId);

            SqlConnection con = CreateConnection();

            try
            {
                var cmd = CreateProcedureCommand(con, "up_spdm_rel_update");

                AddParameter(cmd, "@id", xsbynebqtoqi, relDbId);
                AddParameter(cmd, "@descr", xsbynebqtoqm, description);
                AddParameter(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.UserId);
                AddParameter(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);

                OpenConnection(con);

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
            catch (Exception x)
            {
                DbHelper.MapSqlError(x, "PDTX_ADM_USRID_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The user {0} does not exist", waskdqranyqi.UserId), x));

                DbHelper.MapSqlError(x, "PDTX_INS_RELTN_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The relationship {0} does not exist", id), x));

                DbHelper.HandleException(x);
            }
            finally
            {
                CloseConnection(con);
            }
        }

        /// <summary>
        /// Sends only the relationship id, the user and the timestamp from waskdqranyqi to
        /// up_spdm_rel_touch, with no content value. Unknown user and missing relationship are
        /// mapped as in RelationshipUpdate.
        /// </summary>
        public void RelationshipTouch(String id)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            this.EnsureWritable();

            Int32 relDbId = DbHelper.ParseId(id, ArgCheck.InvalidRelationshipId);

            SqlConnection con = CreateConnection();

            try
            {
                var cmd = CreateProcedureCommand(con, "up_spdm_rel_touch");

                AddParameter(cmd, "@id", xsbynebqtoqi, relDbId);
                AddParameter(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.UserId);
                AddParameter(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);

                OpenConnection(con);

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
            catch (Exception x)
            {
                DbHelper.MapSqlError(x, "PDTX_ADM_USRID_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The user {0} does not exist", waskdqranyqi.UserId), x));

                DbHelper.MapSqlError(x, "PDTX_INS_RELTN_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The relationship {0} does not exist", id), x));

                DbHelper.HandleException(x);
            }
            finally
            {
                CloseConnection(con);
            }
        }

        /// <summary>
        /// Sets the position at one end of the relationship, with the end chosen by direction.
        /// Direction is sent as the string from GetHashString and pos is sent as given. Unlike the
        /// other relationship writes, no user or timestamp is passed.
        /// </summary>
        public void RelationshipSetPos(String id, Direction direction, Int32 pos)
        {
            this.EnsureInitialized();

            ArgCheck.CheckString("id", id, true);

            this.EnsureWritable();

            Int32 relDbId = DbHelper.ParseId(id, ArgCheck.InvalidRelationshipId);

            SqlConnection con = CreateConnection();

            try
            {
                var cmd = CreateProcedureCommand(con, "up_spdm_rel_setpos");

                AddParameter(cmd, "@id", xsbynebqtoqi, relDbId);
                AddParameter(cmd, "@direction", xsbynebqtoqq, direction.GetHashString());
                AddParameter(cmd, "@pos", xsbynebqtorj, pos);

                OpenConnection(con);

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
            catch (Exception x)
            {
                DbHelper.MapSqlError(x, "PDTX_INS_RELTN_NEX",
                    () => new DatabaseImplException(String.Format(CultureInfo.InvariantCulture, "The relationship {0} does not exist", id), x));

                DbHelper.HandleException(x);
            }
            finally
            {
                CloseConnection(con);
            }
        }

        #endregion
    }
}
