/*
 * Within the partial SqlDatabase class, these methods keep binary file content in t_dbfcontent,
 * map a uuid to a vault name and path in t_fctrack, manage folder and object aliases through
 * stored procedures, and create and delete parties. Each method calls ro() and validates arguments
 * through msg. Methods that change data also call rx(). Numeric ids are then parsed with
 * conv.StringToInt, a connection is taken from open(), the command is built with createCommand or
 * createProcedure plus addParam, prepare(conAdmin) runs, then the command executes, and
 * close(conAdmin) always runs in finally. IceNetRuntimeException and DatabaseImplException pass
 * through unchanged; other exceptions go through any conv.MapSqlError checks and then
 * conv.WrapRethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Appends aContent to the end of an existing content row, sending it as a series of 64 kB
        /// slices, one UPDATE execution per slice, so no single round trip carries the whole array.
        /// </summary>
        public void FileContentWriteBlobAppend(string id, byte[] aContent)
        {
            ro();
            msg.Argument("id", id, true);
            msg.ArgumentNotNull("aContent", aContent);

            rx();

            int contId;
            contId = conv.StringToInt(id, msg.FileContentNotFound);

            SqlConnection conAdmin = open();
            try
            {
                int buffSize = (1024 * 64); // 64 kB

                string cmdText;
                // The .WRITE clause with a NULL offset appends @buffer to the current column value
                // instead of replacing it; if no row has this c_contentid the UPDATE matches
                // nothing and raises no error here.
                cmdText = @"UPDATE t_dbfcontent SET c_content.WRITE(@buffer, NULL, NULL) WHERE c_contentid = @id";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@id", wqydmd, contId);
                // The buffer parameter is created once with no value; the loop below reassigns its
                // Value and re-executes the same command for every slice.
                SqlParameter paramBuf = addParam(cmdAdmin, "@buffer", wqydnq, null);

                prepare(conAdmin);

                using (MemoryStream ms = new MemoryStream(aContent))
                {
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        byte[] readBuf;
                        // ReadBytes returns a shorter array for the last slice and an empty one at
                        // the end, which stops the loop. For example, 150,000 bytes go out as
                        // 65,536, 65,536 and 18,928 bytes in three UPDATEs; an empty aContent
                        // executes no UPDATE at all.
                        while ((readBuf = reader.ReadBytes(buffSize)).Length > 0)
                        {
                            paramBuf.Value = readBuf;
                            cmdAdmin.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception eh)
            {
                // Exceptions of the library's own types are rethrown as they are; anything else,
                // such as a SqlException, is handed to conv.WrapRethrow.
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Creates a new content row under id holding a copy of the content stored under
        /// originalId; the bytes are copied by the server and never pass through this process.
        /// </summary>
        public void FileContentWriteBlobClone(string id, string originalId)
        {
            ro();
            msg.Argument("id", id, true);
            msg.Argument("originalId", originalId, true);

            rx();

            int contId;
            contId = conv.StringToInt(id, msg.FileContentNotFound);
            int origContId;
            origContId = conv.StringToInt(originalId, msg.FileContentNotFound);

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                // When no row has @orig_id the SELECT yields nothing, so no row is inserted and
                // the method still returns normally.
                cmdText = @"INSERT INTO t_dbfcontent (c_contentid, c_content)
SELECT      @id, c.c_content
FROM        t_dbfcontent c
WHERE       c.c_contentid = @orig_id";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@id", wqydmd, contId);
                addParam(cmdAdmin, "@orig_id", wqydmd, origContId);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Removes the content row for id; an id with no row deletes nothing and raises no error
        /// here.
        /// </summary>
        public void FileContentDeleteBlob(string id)
        {
            ro();
            msg.Argument("id", id, true);

            rx();

            int contId;
            contId = conv.StringToInt(id, msg.FileContentNotFound);

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                cmdText = @"DELETE FROM t_dbfcontent WHERE c_contentid = @id";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@id", wqydmd, contId);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Reports the stored byte length of a content row without reading the content itself.
        /// </summary>
        public void FileContentGetBlobSize(
            string id,
            out long contentSize)
        {
            ro();
            msg.Argument("id", id, true);

            int contId;
            contId = conv.StringToInt(id, msg.FileContentNotFound);
            // The out value is assigned before the try because conv.WrapRethrow is an ordinary
            // call to the compiler, so the catch block counts as a path that can return normally.
            contentSize = -1;

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                // DATALENGTH gives the length in bytes; @size stays NULL when no row matches, and
                // is also NULL when the stored content is NULL.
                cmdText = @"SELECT @size = DATALENGTH(bl.c_content) FROM t_dbfcontent bl WHERE bl.c_contentid = @id";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@id", wqydmd, contId);
                SqlParameter paramSiz = addParamOutput(cmdAdmin, "@size", wqydmy);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();

                // A NULL result is reported as not found through msg.ArgumentNotFound, with id as
                // the value that was looked up.
                if (Convert.IsDBNull(paramSiz.Value))
                    msg.ArgumentNotFound(null, id);

                // The unboxing cast succeeds only if the output parameter holds exactly a long.
                contentSize = ((long)paramSiz.Value);
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Reads a whole content row into a new array sized from the stored length, filling it in
        /// 64 kB reads.
        /// </summary>
        public void FileContentReadBlob(
            string id,
            out byte[] aContent)
        {
            ro();
            msg.Argument("id", id, true);

            int contId;
            contId = conv.StringToInt(id, msg.FileContentNotFound);
            aContent = null;

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                cmdText = @"SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = @id";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@id", wqydmd, contId);

                prepare(conAdmin);
                // SequentialAccess streams the column instead of buffering the row, which requires
                // reading each column's bytes at increasing offsets, as the loop below does.
                using (SqlDataReader reader = cmdAdmin.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    if (reader.Read())
                    {
                        // Calling GetBytes with a null buffer returns the total length of the
                        // field, which sizes aContent before any bytes are copied.
                        long size = reader.GetBytes(0, 0, null, 0, 0);
                        aContent = new byte[size];

                        int buffSize = (1024 * 64); // 64 kB
                        int copied = 0;
                        // Each pass copies at most 64 kB to the position already filled; for a
                        // 100,000-byte value the passes copy 65,536 and then 34,464 bytes.
                        while (copied < size)
                        {
                            // Math.Min caps the last request at the bytes still missing so the
                            // copy never runs past the end of aContent, and copied advances by the
                            // count actually returned.
                            int read = (int)reader.GetBytes
                                (0, 
                                copied, 
                                aContent,
                                copied, 
                                Math.Min(buffSize, (int)(size - copied)));
                            copied += read;
                        }
                    }
                    else
                        msg.ArgumentNotFound(null, id);
                }
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Reads size bytes starting at the zero-based offset from one content row, letting the
        /// server cut out the range.
        /// </summary>
        public void FileContentReadBlobPart(
            string id,
            long offset,
            int size,
            out byte[] aContent)
        {
            ro();
            msg.Argument("id", id, true);

            int contId;
            contId = conv.StringToInt(id, msg.FileContentNotFound);
            aContent = null;

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                // SQL SUBSTRING counts from 1, hence @offset + 1; offset 0 with size 10 returns
                // bytes 1 to 10, and a range that runs past the end is cut short at the end of the
                // value.
                cmdText = @"SELECT SUBSTRING(bl.c_content, @offset + 1, @size) FROM t_dbfcontent bl WHERE bl.c_contentid = @id";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@id", wqydmd, contId);
                addParam(cmdAdmin, "@offset", wqydnn, offset);
                addParam(cmdAdmin, "@size", wqydnn, size);

                prepare(conAdmin);
                // ExecuteScalar returns null when no row matches, so in that case aContent comes
                // back null rather than a not-found error being raised.
                aContent = (byte[])cmdAdmin.ExecuteScalar();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Stores the vault name and path for uuid, inserting a row the first time and overwriting
        /// it on later calls.
        /// </summary>
        public void FileContentSetTrackedPath(string uuid, string vaultName, string path)
        {
            ro();
            msg.Argument("uuid", uuid, true);
            msg.Argument("vaultName", vaultName, true);
            msg.Argument("path", path, true);

            rx();

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                // The IF NOT EXISTS branch picks INSERT or UPDATE, so calls through this method
                // leave at most one row per c_uuid.
                cmdText = @"IF NOT EXISTS (SELECT * FROM t_fctrack WHERE c_uuid = @uuid)
    INSERT INTO t_fctrack (c_uuid, c_vaultname, c_path) VALUES (@uuid, @vaultname, @path)
ELSE
    UPDATE t_fctrack SET c_vaultname = @vaultname, c_path = @path WHERE c_uuid = @uuid";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@uuid", wqydmz, uuid);
                addParam(cmdAdmin, "@vaultname", wqydme, vaultName);
                addParam(cmdAdmin, "@path", wqydnd, path);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Removes the tracked entry for uuid; an unknown uuid deletes nothing and raises no error
        /// here.
        /// </summary>
        public void FileContentDeleteTrackedPath(string uuid)
        {
            ro();
            msg.Argument("uuid", uuid, true);

            rx();

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                cmdText = @"DELETE FROM t_fctrack WHERE c_uuid = @uuid";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@uuid", wqydmz, uuid);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Looks up the vault name and path stored for uuid, reporting a missing entry through
        /// isFound instead of an exception.
        /// </summary>
        public void FileContentGetTrackedPath(
            string uuid, 
            out bool isFound, 
            out string vaultName, 
            out string path)
        {
            ro();
            msg.Argument("uuid", uuid, true);

            // Defaults are set before the try for the same definite-assignment reason as the other
            // out parameters; the caller receives them when no row exists.
            isFound = false;
            path = "";
            vaultName = "";

            SqlConnection conAdmin = open();
            try
            {
                string cmdText;
                // The SELECT assigns the output parameters only if a row matches; otherwise both
                // stay NULL.
                cmdText = @"SELECT @path = m.c_path, @vaultname = m.c_vaultname FROM t_fctrack m WHERE m.c_uuid = @uuid";

                SqlCommand cmdAdmin = createCommand(conAdmin);
                cmdAdmin.CommandText = cmdText;
                addParam(cmdAdmin, "@uuid", wqydmz, uuid);
                SqlParameter paramVaultName = addParamOutput(cmdAdmin, "@vaultname", wqydme);
                SqlParameter paramPath = addParamOutput(cmdAdmin, "@path", wqydnd);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();

                // Presence is judged from @path alone; vaultName is read only when the path is not
                // NULL.
                isFound = !Convert.IsDBNull(paramPath.Value);
                if (isFound)
                {
                    vaultName = (string)paramVaultName.Value;
                    path = (string)paramPath.Value;
                }
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Registers aliasId as an alias of folder itemId through a stored procedure; the folder id
        /// must parse as an int, and msg.FolderNotFound is the handler passed for a value that does
        /// not.
        /// </summary>
        public void FolderAliasCreate(
            string itemId,
            string aliasId)
        {
            ro();
            msg.Argument("aliasId", aliasId, true);
            msg.Argument("itemId", itemId, true);

            rx();

            int iid;
            iid = conv.StringToInt(itemId, msg.FolderNotFound);

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_folder_alias_create");
                addParam(cmdAdmin, "@aliasid", wqydmi, aliasId);
                addParam(cmdAdmin, "@id", wqydmd, iid);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                // Procedure error codes are checked in order via conv.MapSqlError, each paired
                // with the msg call that reports it: a missing folder, then an alias already in
                // use; conv.WrapRethrow comes last for anything else.
                conv.MapSqlError(eh, "PDTX_INS_FOLDR_NEX", () => msg.FolderNotFound(eh, itemId));
                conv.MapSqlError(eh, "PDTX_INS_ALIAS_AEX", () => msg.AliasAlreadyExists(eh, aliasId));
                conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Same as FolderAliasCreate but for objects, with msg.ObjectNotFound given to StringToInt
        /// and to the PDTX_INS_OBJCT_NEX error code.
        /// </summary>
        public void ObjectAliasCreate(
            string itemId,
            string aliasId)
        {
            ro();
            msg.Argument("aliasId", aliasId, true);
            msg.Argument("itemId", itemId, true);

            rx();

            int iid;
            iid = conv.StringToInt(itemId, msg.ObjectNotFound);

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_object_alias_create");
                addParam(cmdAdmin, "@aliasid", wqydmi, aliasId);
                addParam(cmdAdmin, "@id", wqydmd, iid);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                conv.MapSqlError(eh, "PDTX_INS_OBJCT_NEX", () => msg.ObjectNotFound(eh, itemId));
                conv.MapSqlError(eh, "PDTX_INS_ALIAS_AEX", () => msg.AliasAlreadyExists(eh, aliasId));
                conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Deletes a folder alias by its alias id only; the procedure's PDTX_INS_ALIAS_NEX code is
        /// reported as msg.AliasNotFound.
        /// </summary>
        public void FolderAliasDelete(string aliasId)
        {
            ro();
            msg.Argument("aliasId", aliasId, true);

            rx();

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_folder_alias_delete");
                addParam(cmdAdmin, "@aliasid", wqydmi, aliasId);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                conv.MapSqlError(eh, "PDTX_INS_ALIAS_NEX", () => msg.AliasNotFound(eh, aliasId));
                conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Object counterpart of FolderAliasDelete, with the same alias-not-found mapping.
        /// </summary>
        public void ObjectAliasDelete(string aliasId)
        {
            ro();
            msg.Argument("aliasId", aliasId, true);

            rx();

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_object_alias_delete");
                addParam(cmdAdmin, "@aliasid", wqydmi, aliasId);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                conv.MapSqlError(eh, "PDTX_INS_ALIAS_NEX", () => msg.AliasNotFound(eh, aliasId));
                conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Collects every alias string the procedure returns for the folder, taken from the first
        /// column of each row in the order returned.
        /// </summary>
        public void FolderAliasGetList(string itemId, out string[] aAlias)
        {
            ro();
            msg.Argument("itemId", itemId, true);

            int iid;
            iid = conv.StringToInt(itemId, msg.FolderNotFound);
            List<string> aliasList = new List<string>();

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_folder_alias_getlist");
                addParam(cmdAdmin, "@id", wqydmd, iid);

                prepare(conAdmin);
                using (SqlDataReader reader = cmdAdmin.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string aliasId;
                        aliasId = reader.GetString(0);
                        aliasList.Add(aliasId);
                    }
                }
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }

            // The array is built after finally, so a folder without aliases yields an empty array,
            // not null.
            aAlias = aliasList.ToArray();
        }
        /// <summary>
        /// Object counterpart of FolderAliasGetList.
        /// </summary>
        public void ObjectAliasGetList(string itemId, out string[] aAlias)
        {
            ro();
            msg.Argument("itemId", itemId, true);

            int iid;
            iid = conv.StringToInt(itemId, msg.ObjectNotFound);
            List<string> aliasList = new List<string>();

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_object_alias_getlist");
                addParam(cmdAdmin, "@id", wqydmd, iid);

                prepare(conAdmin);
                using (SqlDataReader reader = cmdAdmin.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string aliasId;
                        aliasId = reader.GetString(0);
                        aliasList.Add(aliasId);
                    }
                }
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }

            aAlias = aliasList.ToArray();
        }
        public void FolderAliasFind(
            string aliasId,
            out bool isFound,
            out string itemId)
        {
            ro();
            msg.Argument("aliasId", aliasId, true);

            isFound = false;
            itemId = "";

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_folder_alias_find");
                addParam(cmdAdmin, "@aliasid", wqydmi, aliasId);
                SqlParameter paramId = addParamOutput(cmdAdmin, "@id", wqydmd);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();

                isFound = !Convert.IsDBNull(paramId.Value);
                // InvariantCulture keeps the id as plain digits with no culture-specific signs,
                // matching the form conv.StringToInt parses back.
                if (isFound)
                    itemId = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Object counterpart of FolderAliasFind.
        /// </summary>
        public void ObjectAliasFind(
            string aliasId,
            out bool isFound,
            out string itemId)
        {
            ro();
            msg.Argument("aliasId", aliasId, true);

            isFound = false;
            itemId = "";

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_object_alias_find");
                addParam(cmdAdmin, "@aliasid", wqydmi, aliasId);
                SqlParameter paramId = addParamOutput(cmdAdmin, "@id", wqydmd);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();

                isFound = !Convert.IsDBNull(paramId.Value);
                if (isFound)
                    itemId = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                else
                    conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Creates a party and returns its new id as a string; callers need the AsAdmin capability.
        /// A new party of type User is also added to the built-in group named Everyone.
        /// </summary>
        public void PartyCreate(
            string name,
            PartyType partyType,
            string description,
            string externalId,
            string pwdHash,
            string pwdSalt,
            bool isInactive,
            out string id)
        {
            ro();
            msg.Argument("name", name, true);
            msg.ArgumentNotNull("description", description);
            msg.ArgumentNotNull("externalId", externalId);
            // Unlike name, the hash and salt are checked with false as the third argument, the
            // same form msg.Argument uses for no other argument here.
            msg.Argument("pwdHash", pwdHash, false);
            msg.Argument("pwdSalt", pwdSalt, false);

            rx();
            checkCapabilities(AgentCapabilitiesInfo.AsAdmin);
            id = "";

            // The name is checked by PartyInfo.IsValidName before a connection is opened; a
            // rejected name is reported through msg.ArgumentInvalid with the name in the message.
            if (!PartyInfo.IsValidName(name))
                msg.ArgumentInvalid(null, "Create party: [" + name + "] is not a valid party name.");

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_party_create");
                addParam(cmdAdmin, "@name", wqydmr, name);
                addParam(cmdAdmin, "@type", wqydms, conv.PartyTypeToDb(partyType));
                addParam(cmdAdmin, "@descr", wqydmh, description);
                addParam(cmdAdmin, "@externalid", wqydmt, externalId);
                addParam(cmdAdmin, "@pwdhash", wqydmu, pwdHash);
                addParam(cmdAdmin, "@pwdsalt", wqydmv, pwdSalt);
                addParam(cmdAdmin, "@inactive", wqydnm, isInactive);
                // SqlDateTime.MinValue is used because DateTime.MinValue lies below the range of
                // the SQL datetime type.
                addParam(cmdAdmin, "@lastactive", wqydnl, SqlDateTime.MinValue.Value); // custom empty datetime
                addParam(cmdAdmin, "@userid", wqydmd, owrnrm.UserId);
                addParam(cmdAdmin, "@timestamp", wqydnl, owrnrm.Timestamp);
                SqlParameter paramId = addParamOutput(cmdAdmin, "@id", wqydmd);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();

                // The procedure returns the new id in @id, converted here with the invariant
                // culture like all other ids.
                id = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);

                // Membership in Everyone is added with PartyInclude only after the party row
                // exists, since it needs the new id, and it runs while conAdmin is still open.
                if (partyType == PartyType.User)
                {
                    bool isFound2;
                    PartyRecord prec2;
                    PartyGetDetailsByName("Everyone", out isFound2, out prec2);
                    if (!isFound2)
                        throw new DatabaseImplException("Built-in group [Name=Everyone] not found.", DatabaseImplErrorCode.Unspecified, new string[0], "", null);
                    PartyInclude(prec2.Id, id);
                }
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                conv.MapSqlError(eh, "PDTX_ADM_PARTY_AEX", () => msg.PartyAlreadyExists(eh, name));
                // This code is reported as a missing party against owrnrm.UserId, the value passed
                // as @userid, not against the new name.
                conv.MapSqlError(eh, "PDTX_ADM_USRID_NEX", () => msg.PartyNotFound(eh, owrnrm.UserId.ToString(CultureInfo.InvariantCulture)));
                conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
        /// <summary>
        /// Deletes a party by id after refusing built-in parties; the caller needs the AsAdmin
        /// capability.
        /// </summary>
        public void PartyDelete(string id)
        {
            ro();
            msg.Argument("id", id, true);

            rx();
            checkCapabilities(AgentCapabilitiesInfo.AsAdmin);

            int iid;
            iid = conv.StringToInt(id, msg.PartyNotFound);

            // The party's details are fetched before any connection is opened here, so the
            // built-in check uses prec.Name from PartyGetDetails.
            PartyRecord prec = PartyGetDetails(id);
            if (PartyInfo.IsBuiltInName(prec.Name))
                msg.ArgumentInvalid(null, "Cannot delete built-in party [" + prec.Name + "]");

            SqlConnection conAdmin = open();
            try
            {
                SqlCommand cmdAdmin;
                cmdAdmin = createProcedure(conAdmin, "up_spdm_party_delete");
                addParam(cmdAdmin, "@id", wqydmd, iid);

                prepare(conAdmin);
                cmdAdmin.ExecuteNonQuery();
            }
            catch (Exception eh)
            {
                if (eh is IceNetRuntimeException || eh is DatabaseImplException)
                    throw;
                // PDTX_ADM_PARTY_NEX from the procedure is reported as msg.PartyNotFound for the
                // id given; any other error goes to conv.WrapRethrow.
                conv.MapSqlError(eh, "PDTX_ADM_PARTY_NEX", () => msg.PartyNotFound(eh, id));
                conv.WrapRethrow(eh);
            }
            finally
            {
                close(conAdmin);
            }
        }
    }
}
