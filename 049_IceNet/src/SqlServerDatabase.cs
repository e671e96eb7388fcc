/*
 * Reads and writes file data in a SQL Server store: version metadata through stored procedures,
 * raw file content in a VARBINARY(MAX) column of t_dbfcontent, a uuid-to-vault-and-path mapping in
 * t_fctrack, and folder and object aliases through stored procedures. Each method runs the same
 * sequence: CheckNotDisposed, argument checks, CheckWriteAccess for the methods that change data,
 * id parsing, then GetConnection, command setup, EnsureConnectionOpen, execution, and
 * ReleaseConnection in a finally block. Content moves in 64 KB blocks on write and on full read,
 * so no single parameter or read call carries the whole array. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged; any other exception goes to
 * SqlDatabaseUtil.HandleException, and the alias methods first offer it to TranslateException.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;
public partial class SqlDatabase : IDatabase, ICommandFactory
{
    public void FileGetVersion(string objId, long version, out bool isFound, out ContentVersionRecord sVersion)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("objId", objId, true);
        // The id is parsed and validated with CheckObjectIdParameter before any connection is
        // taken, so a malformed id fails without touching the database.
        var importctx = SqlDatabaseUtil.ParseId(objId, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckObjectIdParameter));
        // The out values are assigned before the try so they are defined on every exit path, as C#
        // requires for out parameters.
        isFound = false;
        sVersion = default(ContentVersionRecord);
        var conn = GetConnection();
        try
        {
            var cmd = CreateProcedureCommand(conn, "up_spdm_file_getversion");
            AddInputParameter(cmd, "@objid", xsbynebqtoqi, importctx);
            AddInputParameter(cmd, "@version", xsbynebqtorh, version);
            // @is_version serves both as the found flag and as the returned version number.
            var pIsVersion = AddOutputParameter(cmd, "@is_version", xsbynebqtorh);
            var pDescription = AddOutputParameter(cmd, "@descr", xsbynebqtoqm);
            var pVaultId = AddOutputParameter(cmd, "@vaultid", xsbynebqtoqi);
            var pVaultName = AddOutputParameter(cmd, "@vaultname", xsbynebqtoqj);
            var pVaultDispName = AddOutputParameter(cmd, "@vaultdispname", xsbynebqtoqk);
            var pVaultType = AddOutputParameter(cmd, "@vaulttype", xsbynebqtorb);
            var pContentId = AddOutputParameter(cmd, "@contentid", xsbynebqtoqi);
            var pContentUuid = AddOutputParameter(cmd, "@fileuuid", xsbynebqtore);
            var pFileName = AddOutputParameter(cmd, "@filename", xsbynebqtori);
            var pContentSize = AddOutputParameter(cmd, "@size", xsbynebqtord);
            var pContentHash = AddOutputParameter(cmd, "@hash", xsbynebqtorf);
            var pCreatedBy = AddOutputParameter(cmd, "@crtd_by", xsbynebqtoqw);
            var pCreatedOn = AddOutputParameter(cmd, "@crtd_on", xsbynebqtorq);
            var pChangedBy = AddOutputParameter(cmd, "@mdfd_by", xsbynebqtoqw);
            var pChangedOn = AddOutputParameter(cmd, "@mdfd_on", xsbynebqtorq);
            // All parameters are bound before the connection is opened, so the connection is open
            // only for the execution itself.
            EnsureConnectionOpen(conn);
            cmd.ExecuteNonQuery();
            // Only @is_version is tested for NULL; the casts below assume the procedure fills
            // every other output whenever it fills this one, and a NULL in any of them raises
            // InvalidCastException, which then reaches HandleException.
            isFound = !Convert.IsDBNull(pIsVersion.Value);
            if (isFound)
            {
                sVersion.ObjectId = objId;
                sVersion.Version = (Int64)pIsVersion.Value;
                sVersion.Description = (String)pDescription.Value;
                // The numeric vault and content ids become strings with the invariant culture, so
                // the text does not vary with the thread's culture and matches the string ids the
                // methods accept.
                sVersion.VaultId = ((Int32)pVaultId.Value).ToString(CultureInfo.InvariantCulture);
                sVersion.VaultName = (String)pVaultName.Value;
                sVersion.VaultDisplayName = (String)pVaultDispName.Value;
                sVersion.VaultType = SqlDatabaseUtil.ToVaultType((Int32)pVaultType.Value);
                sVersion.ContentId = ((Int32)pContentId.Value).ToString(CultureInfo.InvariantCulture);
                sVersion.ContentUuid = (String)pContentUuid.Value;
                sVersion.FileName = (String)pFileName.Value;
                sVersion.ContentSize = (Int64)pContentSize.Value;
                sVersion.ContentHash = (String)pContentHash.Value;
                sVersion.CreatedBy = (String)pCreatedBy.Value;
                sVersion.CreatedOn = DateAndTimeConverter.FromDateTime((DateTime)pCreatedOn.Value);
                sVersion.ChangedBy = (String)pChangedBy.Value;
                sVersion.ChangedOn = DateAndTimeConverter.FromDateTime((DateTime)pChangedOn.Value);
            }
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions already of the library's own types are rethrown with their original
            // stack, so HandleException only sees other exceptions.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            // Runs on every exit, including when a cast in the found branch fails.
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Lists every version of an object from the rows returned by up_spdm_file_getversions, in the
    /// order the procedure returns them; an object with no versions yields an empty array.
    /// </summary>
    public void FileGetVersions(string objId, out ContentVersionRecord[] aVersions)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("objId", objId, true);
        var importctx = SqlDatabaseUtil.ParseId(objId, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckObjectIdParameter));
        var rlist = new List<ContentVersionRecord>();
        var conn = GetConnection();
        try
        {
            var cmd = CreateProcedureCommand(conn, "up_spdm_file_getversions");
            AddInputParameter(cmd, "@objid", xsbynebqtoqi, importctx);
            EnsureConnectionOpen(conn);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Columns are read by position from 0 to 14, so the procedure's column order
                    // and types (Int64, String, Int32, DateTime) must match these ordinals
                    // exactly; a NULL in any column makes its Get call throw.
                    var item = new ContentVersionRecord
                    {
                        ObjectId = objId,
                        Version = reader.GetInt64(0),
                        Description = reader.GetString(1),
                        VaultId = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture),
                        VaultName = reader.GetString(3),
                        VaultDisplayName = reader.GetString(4),
                        VaultType = SqlDatabaseUtil.ToVaultType(reader.GetInt32(5)),
                        ContentId = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture),
                        ContentUuid = reader.GetString(7),
                        FileName = reader.GetString(8),
                        ContentSize = reader.GetInt64(9),
                        ContentHash = reader.GetString(10),
                        CreatedBy = reader.GetString(11),
                        CreatedOn = DateAndTimeConverter.FromDateTime(reader.GetDateTime(12)),
                        ChangedBy = reader.GetString(13),
                        ChangedOn = DateAndTimeConverter.FromDateTime(reader.GetDateTime(14)),
                    };
                    rlist.Add(item);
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
        // The array is built after the finally block, from the rows the loop collected.
        aVersions = rlist.ToArray();
    }
    /// <summary>
    /// Replaces the whole content stored under a content id with aContent, creating the row when it
    /// is missing, in two steps on one connection: first a reset to an empty value, then appends in
    /// blocks.
    /// </summary>
    public void FileContentWriteBlob(string id, byte[] aContent)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("id", id, true);
        ParameterChecker.CheckRequiredParameter("aContent", aContent);
        CheckWriteAccess();
        var importctx = SqlDatabaseUtil.ParseId(id, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        var conn = GetConnection();
        try
        {
            // The row is set to an empty VARBINARY(MAX) rather than NULL because the .WRITE clause
            // used below cannot append to a NULL value; this also discards any previous content so
            // the appends start from zero length.
            var sqlinitial = "IF NOT EXISTS (SELECT * FROM t_dbfcontent WHERE c_contentid = @id)\n"
                + "    INSERT INTO t_dbfcontent (c_contentid, c_content) VALUES (@id, CAST('' AS VARBINARY(MAX)))\n"
                + "ELSE\n"
                + "    UPDATE t_dbfcontent SET c_content = CAST('' AS VARBINARY(MAX)) WHERE c_contentid = @id";
            var cmdinitial = CreateCommand(conn);
            cmdinitial.CommandText = sqlinitial;
            AddInputParameter(cmdinitial, "@id", xsbynebqtoqi, importctx);
            EnsureConnectionOpen(conn);
            cmdinitial.ExecuteNonQuery();
            // Example: a 150 KB array (153600 bytes) is sent as blocks of 65536, 65536 and 22528
            // bytes, which takes three UPDATE calls.
            var blocksize = 64 * 1024;
            // .WRITE with a NULL offset appends @buffer to the end of the current value, so the
            // blocks must be sent in their original order.
            var sqlcontent = "UPDATE t_dbfcontent SET c_content.WRITE(@buffer, NULL, NULL) WHERE c_contentid = @id";
            var cmdcontent = CreateCommand(conn);
            cmdcontent.CommandText = sqlcontent;
            AddInputParameter(cmdcontent, "@id", xsbynebqtoqi, importctx);
            // The buffer parameter is created once with no value and reused; only its Value
            // changes from block to block.
            var pBuffer = AddInputParameter(cmdcontent, "@buffer", xsbynebqtorv, null);
            using (var src = new MemoryStream(aContent))
            using (var srcreader = new BinaryReader(src))
            {
                byte[] block;
                // BinaryReader.ReadBytes returns a shorter last block and then an empty array,
                // which ends the loop; an empty aContent sends no block and leaves the row with
                // empty content.
                while ((block = srcreader.ReadBytes(blocksize)).Length != 0)
                {
                    pBuffer.Value = block;
                    cmdcontent.ExecuteNonQuery();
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Appends aContent to the existing content of a content id with the same 64 KB .WRITE loop as
    /// FileContentWriteBlob but without the reset step, so the row must already exist with non-NULL
    /// content, as FileContentWriteBlob leaves it; when no row matches, each UPDATE affects nothing
    /// and this code raises no error.
    /// </summary>
    public void FileContentWriteBlobAppend(string id, byte[] aContent)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("id", id, true);
        ParameterChecker.CheckRequiredParameter("aContent", aContent);
        CheckWriteAccess();
        var importctx = SqlDatabaseUtil.ParseId(id, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        var conn = GetConnection();
        try
        {
            var blocksize = 64 * 1024;
            var sqlcontent = "UPDATE t_dbfcontent SET c_content.WRITE(@buffer, NULL, NULL) WHERE c_contentid = @id";
            var cmdcontent = CreateCommand(conn);
            cmdcontent.CommandText = sqlcontent;
            AddInputParameter(cmdcontent, "@id", xsbynebqtoqi, importctx);
            var pBuffer = AddInputParameter(cmdcontent, "@buffer", xsbynebqtorv, null);
            EnsureConnectionOpen(conn);
            using (var src = new MemoryStream(aContent))
            using (var srcreader = new BinaryReader(src))
            {
                byte[] block;
                // An empty aContent ends the loop at once, so no UPDATE runs.
                while ((block = srcreader.ReadBytes(blocksize)).Length != 0)
                {
                    pBuffer.Value = block;
                    cmdcontent.ExecuteNonQuery();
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Copies the stored content of originalId into a new row under id with a single INSERT ...
    /// SELECT, so the bytes are copied inside the database without passing through the client.
    /// </summary>
    public void FileContentWriteBlobClone(string id, string originalId)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("id", id, true);
        ParameterChecker.CheckStringParameter("originalId", originalId, true);
        CheckWriteAccess();
        var importctx = SqlDatabaseUtil.ParseId(id, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        // Both ids are validated as content ids before a connection is taken.
        var exportctx = SqlDatabaseUtil.ParseId(originalId, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        var conn = GetConnection();
        try
        {
            // When originalId has no row, the SELECT yields nothing and no row is inserted; this
            // code reports no error in that case.
            var sql = "INSERT INTO t_dbfcontent (c_contentid, c_content)\n"
                + "SELECT      @id, c.c_content\n"
                + "FROM        t_dbfcontent c\n"
                + "WHERE       c.c_contentid = @orig_id";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@id", xsbynebqtoqi, importctx);
            AddInputParameter(cmd, "@orig_id", xsbynebqtoqi, exportctx);
            EnsureConnectionOpen(conn);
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Removes the content row for a content id; an id with no row affects nothing and raises no
    /// error here.
    /// </summary>
    public void FileContentDeleteBlob(string id)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("id", id, true);
        CheckWriteAccess();
        var importctx = SqlDatabaseUtil.ParseId(id, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        var conn = GetConnection();
        try
        {
            var sql = "DELETE FROM t_dbfcontent WHERE c_contentid = @id";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@id", xsbynebqtoqi, importctx);
            EnsureConnectionOpen(conn);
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Returns the stored content length in bytes without transferring the content, by reading
    /// DATALENGTH into an output parameter.
    /// </summary>
    public void FileContentGetBlobSize(string id, out Int64 contentSize)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("id", id, true);
        var importctx = SqlDatabaseUtil.ParseId(id, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        // -1 is what contentSize holds if the method leaves before the assignment below.
        contentSize = -1L;
        var conn = GetConnection();
        try
        {
            // Assigning into @size inside a SELECT leaves it NULL when no row matches, and the
            // check below turns that into ThrowReferentialIntegrityException; a row whose content
            // is NULL gives a NULL DATALENGTH and takes the same path.
            var sql = @"SELECT @size = DATALENGTH(bl.c_content) FROM t_dbfcontent bl WHERE bl.c_contentid = @id";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@id", xsbynebqtoqi, importctx);
            var pcontentsize = AddOutputParameter(cmd, "@size", xsbynebqtord);
            EnsureConnectionOpen(conn);
            cmd.ExecuteNonQuery();
            if (Convert.IsDBNull(pcontentsize.Value))
            {
                ParameterChecker.ThrowReferentialIntegrityException(null, id);
            }
            contentSize = ((Int64)pcontentsize.Value);
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Reads the whole content of a content id into a new array in 64 KB blocks; a missing row goes
    /// to ThrowReferentialIntegrityException and aContent stays null.
    /// </summary>
    public void FileContentReadBlob(string id, out byte[] aContent)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("id", id, true);
        var importctx = SqlDatabaseUtil.ParseId(id, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        aContent = null;
        var conn = GetConnection();
        try
        {
            var sql = @"SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = @id";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@id", xsbynebqtoqi, importctx);
            EnsureConnectionOpen(conn);
            // SequentialAccess streams the column instead of buffering the whole row, which
            // requires the field to be read at increasing offsets, as the loop below does.
            using (var reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                if (reader.Read())
                {
                    // GetBytes with a null buffer returns the field's total length without copying
                    // anything, and that length sizes the array.
                    var size = reader.GetBytes(0, 0, null, 0, 0);
                    aContent = new Byte[size];
                    var blocksize = 64 * 1024;
                    var currentsize = 0;
                    while (currentsize < size)
                    {
                        // Each call asks for at most the remaining bytes, so the last request
                        // never overruns the array; 153600 bytes are read as 65536, 65536 and then
                        // 22528, with currentsize advancing by the count actually returned.
                        var readedsize = (Int32)(reader.GetBytes(0, currentsize, aContent, currentsize, Math.Min(blocksize, (Int32)size - currentsize)));
                        currentsize += readedsize;
                    }
                }
                else
                {
                    ParameterChecker.ThrowReferentialIntegrityException(null, id);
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Returns up to size bytes of the content starting at a zero-based offset, cut on the server
    /// with SUBSTRING so only the requested range is transferred.
    /// </summary>
    public void FileContentReadBlobPart(string id, Int64 offset, Int32 size, out byte[] aContent)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("id", id, true);
        var importctx = SqlDatabaseUtil.ParseId(id, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckContentIdParameter));
        aContent = null;
        var conn = GetConnection();
        try
        {
            // SUBSTRING counts from 1, hence @offset + 1: offset 0 with size 4 returns the first
            // four bytes, and offset 100 with size 50 returns zero-based bytes 100 to 149; a range
            // reaching past the end comes back shorter, or empty when it starts past the end.
            var sql = @"SELECT SUBSTRING(bl.c_content, @offset + 1, @size) FROM t_dbfcontent bl WHERE bl.c_contentid = @id";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@id", xsbynebqtoqi, importctx);
            AddInputParameter(cmd, "@offset", xsbynebqtors, offset);
            AddInputParameter(cmd, "@size", xsbynebqtors, size);
            EnsureConnectionOpen(conn);
            // When no row matches, ExecuteScalar returns null, so aContent stays null and no
            // exception is raised.
            aContent = (Byte[])cmd.ExecuteScalar();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Stores or replaces the vault name and path recorded for a uuid in t_fctrack in one IF NOT
    /// EXISTS batch, so calling it again for the same uuid updates the existing row instead of
    /// adding another.
    /// </summary>
    public void FileContentSetTrackedPath(string uuid, string vaultName, string path)
    {
        CheckNotDisposed();
        // The uuid is bound as text directly; unlike the content methods, no id parsing happens
        // here.
        ParameterChecker.CheckStringParameter("uuid", uuid, true);
        ParameterChecker.CheckStringParameter("vaultName", vaultName, true);
        ParameterChecker.CheckStringParameter("path", path, true);
        CheckWriteAccess();
        var conn = GetConnection();
        try
        {
            var sql = "IF NOT EXISTS (SELECT * FROM t_fctrack WHERE c_uuid = @uuid)\n"
                + "    INSERT INTO t_fctrack (c_uuid, c_vaultname, c_path) VALUES (@uuid, @vaultname, @path)\n"
                + "ELSE\n"
                + "    UPDATE t_fctrack SET c_vaultname = @vaultname, c_path = @path WHERE c_uuid = @uuid";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@uuid", xsbynebqtore, uuid);
            AddInputParameter(cmd, "@vaultname", xsbynebqtoqj, vaultName);
            AddInputParameter(cmd, "@path", xsbynebqtori, path);
            EnsureConnectionOpen(conn);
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Removes the tracked path for a uuid; a uuid with no entry is not treated as an error here.
    /// </summary>
    public void FileContentDeleteTrackedPath(string uuid)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("uuid", uuid, true);
        CheckWriteAccess();
        var conn = GetConnection();
        try
        {
            var sql = "DELETE FROM t_fctrack WHERE c_uuid = @uuid";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@uuid", xsbynebqtore, uuid);
            EnsureConnectionOpen(conn);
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Looks up the vault name and path tracked for a uuid; when there is no entry, isFound is
    /// false and both strings are empty, not null.
    /// </summary>
    public void FileContentGetTrackedPath(string uuid, out bool isFound, out string vaultName, out string path)
    {
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("uuid", uuid, true);
        isFound = false;
        path = "";
        vaultName = "";
        var conn = GetConnection();
        try
        {
            // The SELECT assigns into output parameters, and with no matching row they stay NULL,
            // which is how the not-found case is detected below.
            var sql = @"SELECT @path = m.c_path, @vaultname = m.c_vaultname FROM t_fctrack m WHERE m.c_uuid = @uuid";
            var cmd = CreateCommand(conn);
            cmd.CommandText = sql;
            AddInputParameter(cmd, "@uuid", xsbynebqtore, uuid);
            var pvaultname = AddOutputParameter(cmd, "@vaultname", xsbynebqtoqj);
            var ppath = AddOutputParameter(cmd, "@path", xsbynebqtori);
            EnsureConnectionOpen(conn);
            cmd.ExecuteNonQuery();
            // Only the path is tested for NULL; the vault name is cast on the assumption that it
            // is filled whenever the path is.
            isFound = !(Convert.IsDBNull(ppath.Value));
            if (isFound)
            {
                vaultName = (String)pvaultname.Value;
                path = (String)ppath.Value;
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
        catch (Exception _x)
        {
            SqlDatabaseUtil.HandleException(_x);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Creates alias aliasId for a folder through up_spdm_folder_alias_create; the inputs and any
    /// caught exception are kept in a FolderAliasCreateContext, whose Create methods are handed to
    /// TranslateException as factories.
    /// </summary>
    public void FolderAliasCreate(string itemId, string aliasId)
    {
        var _ctx = new FolderAliasCreateContext();
        _ctx.ItemId = itemId;
        _ctx.AliasId = aliasId;
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("aliasId", _ctx.AliasId, true);
        ParameterChecker.CheckStringParameter("itemId", _ctx.ItemId, true);
        CheckWriteAccess();
        // Only the item id is parsed, with CheckItemIdParameter; the alias id is passed to the
        // procedure as given.
        var itemid = SqlDatabaseUtil.ParseId(_ctx.ItemId, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckItemIdParameter));
        var conn = GetConnection();
        try
        {
            var cmd = CreateProcedureCommand(conn, "up_spdm_folder_alias_create");
            AddInputParameter(cmd, "@aliasid", xsbynebqtoqn, _ctx.AliasId);
            AddInputParameter(cmd, "@id", xsbynebqtoqi, itemid);
            EnsureConnectionOpen(conn);
            cmd.ExecuteNonQuery();
            // A return inside the try still runs the finally block, so the connection is released
            // on success as well.
            return;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception _x)
        {
            _ctx.Error = _x;
            // The caught error is checked against each listed code in turn through
            // TranslateException, each paired with the factory for its case, and HandleException
            // runs last.
            SqlDatabaseUtil.TranslateException(_ctx.Error, "PDTX_INS_FOLDR_NEX", (SqlDatabaseUtil.ExceptionFactory)(_ctx.CreateFolderNotFoundException));
            SqlDatabaseUtil.TranslateException(_ctx.Error, "PDTX_INS_ALIAS_AEX", (SqlDatabaseUtil.ExceptionFactory)(_ctx.CreateAliasExistsException));
            SqlDatabaseUtil.HandleException(_ctx.Error);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Mirrors FolderAliasCreate for objects: the id is validated with CheckObjectIdParameter, the
    /// procedure is up_spdm_object_alias_create, and the not-found case goes through
    /// CreateObjectNotFoundException.
    /// </summary>
    public void ObjectAliasCreate(string itemId, string aliasId)
    {
        var _ctx = new ObjectAliasCreateContext();
        _ctx.ItemId = itemId;
        _ctx.AliasId = aliasId;
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("aliasId", _ctx.AliasId, true);
        ParameterChecker.CheckStringParameter("itemId", _ctx.ItemId, true);
        CheckWriteAccess();
        var itemid = SqlDatabaseUtil.ParseId(_ctx.ItemId, (SqlDatabaseUtil.IdCheck)(ParameterChecker.CheckObjectIdParameter));
        var conn = GetConnection();
        try
        {
            var cmd = CreateProcedureCommand(conn, "up_spdm_object_alias_create");
            AddInputParameter(cmd, "@aliasid", xsbynebqtoqn, _ctx.AliasId);
            AddInputParameter(cmd, "@id", xsbynebqtoqi, itemid);
            EnsureConnectionOpen(conn);
            cmd.ExecuteNonQuery();
            return;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception _x)
        {
            _ctx.Error = _x;
            // The same translation order as the folder variant, with the object not-found code in
            // place of the folder one.
            SqlDatabaseUtil.TranslateException(_ctx.Error, "PDTX_INS_OBJCT_NEX", (SqlDatabaseUtil.ExceptionFactory)(_ctx.CreateObjectNotFoundException));
            SqlDatabaseUtil.TranslateException(_ctx.Error, "PDTX_INS_ALIAS_AEX", (SqlDatabaseUtil.ExceptionFactory)(_ctx.CreateAliasExistsException));
            SqlDatabaseUtil.HandleException(_ctx.Error);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
    /// <summary>
    /// Deletes an alias through up_spdm_folder_alias_delete using only the alias id, which is
    /// passed without parsing.
    /// </summary>
    public void FolderAliasDelete(string aliasId)
    {
        var _ctx = new FolderAliasDeleteContext();
        _ctx.AliasId = aliasId;
        CheckNotDisposed();
        ParameterChecker.CheckStringParameter("aliasId", _ctx.AliasId, true);
        CheckWriteAccess();
        var conn = GetConnection();
        try
        {
            var cmd = CreateProcedureCommand(conn, "up_spdm_folder_alias_delete");
            AddInputParameter(cmd, "@aliasid", xsbynebqtoqn, _ctx.AliasId);
            EnsureConnectionOpen(conn);
            cmd.ExecuteNonQuery();
            return;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception _x)
        {
            _ctx.Error = _x;
            // Only the alias not-found code is translated here before the generic handling.
            SqlDatabaseUtil.TranslateException(_ctx.Error, "PDTX_INS_ALIAS_NEX", (SqlDatabaseUtil.ExceptionFactory)(_ctx.CreateAliasNotFoundException));
            SqlDatabaseUtil.HandleException(_ctx.Error);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }
}
