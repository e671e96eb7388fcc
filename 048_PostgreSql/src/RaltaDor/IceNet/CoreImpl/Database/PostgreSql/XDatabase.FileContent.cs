using System;
using System.IO;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Logging;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base.Util;
using Npgsql;
using NpgsqlTypes;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    public partial class XDatabase
    {
        /// <summary>
        /// Copies the stored content of originalId into a new row under id, as a separate large
        /// object rather than a shared reference, so deleting either row later leaves the other's
        /// content intact.
        /// </summary>
        public void FileContentWriteBlobClone(String id, String originalId)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            IceNetArgChk.CheckNotNull("originalId", originalId, true);
            this.CheckIsOperational();
            int iItemId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidFileContentId);
            int iOriginalItemId = ConvertX.ToI_CheckGt0(originalId, IceNetArgChk.ThrowInvalidFileContentId);
            NpgsqlConnection connection = this.CSiten();
            // Runtime and database-impl exceptions pass through unchanged; anything else, such as
            // an Npgsql error, is converted into a DatabaseImplException before it leaves the
            // method.
            try
            {
                // If no row has c_contentid = originalId, the SELECT yields nothing and the INSERT
                // adds no row, so a missing original raises no error here. lo_from_bytea(0, ...)
                // lets the server choose the new large object's OID.
                String sqlText =   "INSERT INTO t_dbfcontent (c_contentid, c_content)\n" +
                                    "SELECT      @p_id, lo_from_bytea(0, lo_get(c.c_content))\n" +
                                    "FROM        t_dbfcontent c\n" +
                                    "WHERE       c.c_contentid = @p_orig_id"; 
                
                NpgsqlCommand cmd = this.COpen(connection);
                cmd.CommandText = sqlText;
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iItemId);
                this.CAnyNotNull(cmd, "p_orig_id", jqpvwk, iOriginalItemId);
                
                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e); 
            }
            finally
            {
                this.CClose(connection);
            }
        }

        /// <summary>
        /// Deletes the content row for id. No row matching is not reported as an error, because
        /// ExecuteNonQuery's affected count is ignored.
        /// </summary>
        public void FileContentDeleteBlob(String id)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            this.CheckIsOperational();
            int iItemId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidFileContentId);
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                String sqlText = "DELETE FROM t_dbfcontent WHERE c_contentid = @p_id"; 
                
                NpgsqlCommand cmd = this.COpen(connection);
                cmd.CommandText = sqlText;
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iItemId);
                
                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e); 
            }
            finally
            {
                this.CClose(connection);
            }
        }

        /// <summary>
        /// contentSize is -1 until the stored procedure returns a value. A null or DBNull result is
        /// reported as not-in-database rather than as size zero.
        /// </summary>
        public void FileContentGetBlobSize(String id, out Int64 contentSize)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            // Unlike the write methods, this read path skips CheckIsOperational, so it still runs
            // when only CheckIsOpen holds.
            int iItemId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidFileContentId);
            contentSize = -1;
                        
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_filecontent_getsize");
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iItemId);
                this.CPrepare(connection);
                Object oContentSize = cmd.ExecuteScalar();
                
                if ( oContentSize == null || Convert.IsDBNull(oContentSize))
                {
                    IceNetArgChk.ThrowNotInDbException(null, id);
                }
                
                contentSize = Convert.ToInt64(oContentSize);
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                // A server error carrying this tag is mapped to a file-content-not-found error
                // naming the id; any other error falls through to the generic conversion below.
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_INS_FLCNT_NEX", () => ("File content", "ItemId", id));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }

        /// <summary>
        /// Loads the whole content into one array, so memory use equals the content size. A missing
        /// row throws not-in-database, and aContent stays null in that case.
        /// </summary>
        public void FileContentReadBlob(String id, out byte[] aContent)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            int iItemId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidFileContentId);
            aContent = null;
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                String sqlText = "SELECT lo_get(bl.c_content) FROM t_dbfcontent bl WHERE bl.c_contentid = @p_id"; 

                NpgsqlCommand cmd = this.COpen(connection);
                cmd.CommandText = sqlText;
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iItemId);
                this.CPrepare(connection);

                // With SequentialAccess the column is streamed, so GetBytes must move forward
                // through it only; the length probe at offset 0 comes first, then the reads
                // continue from there.
                using (var reader = cmd.ExecuteReader(System.Data.CommandBehavior.SequentialAccess))
                {
                    if (reader.Read())
                    {
                        // Passing a null buffer makes GetBytes return the total field length
                        // without copying anything.
                        long contentLength = reader.GetBytes(0, 0, null, 0, 0);
                        aContent = new byte[contentLength];
                        
                        // Read in chunks of 64KB
                        int bufferSize = 65536;
                        long dataOffset = 0;
                        // Each GetBytes call may return fewer bytes than asked for, so the offset
                        // moves by the count actually read. For example, 150000 bytes are read as
                        // 65536, 65536, then 18928.
                        while (dataOffset < contentLength)
                        {
                            // The casts to int limit this path to contents below 2 GB; both the
                            // array index and the remaining-length arithmetic are int.
                            int bytesRead = (int)reader.GetBytes(0, dataOffset, aContent, (int)dataOffset,
                                Math.Min(bufferSize, (int)contentLength - (int)dataOffset));
                            dataOffset += bytesRead;
                        }
                    }
                    else
                    {
                        IceNetArgChk.ThrowNotInDbException(null, id);
                    }
                }
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }

        /// <summary>
        /// Returns at most size bytes starting at offset. A missing row makes ExecuteScalar return
        /// null, which the cast turns into a null aContent with no exception thrown.
        /// </summary>
        public void FileContentReadBlobPart(String id, Int64 offset, Int32 size, out byte[] aContent)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("id", id, true);
            int iItemId = ConvertX.ToI_CheckGt0(id, IceNetArgChk.ThrowInvalidFileContentId);
            aContent = null;
 
            // PostgreSQL byte sequences are 0-based

            NpgsqlConnection connection = this.CSiten();
            try
            {  
                // lo_get takes a zero-based offset, so offset 0 with size 10 returns the first 10
                // bytes; a range past the end returns fewer bytes.
                String sqlText = "SELECT lo_get(bl.c_content, @p_offset, @p_size) FROM t_dbfcontent bl WHERE bl.c_contentid = @p_id"; 
                 
                NpgsqlCommand cmd = this.COpen(connection);
                cmd.CommandText = sqlText;
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iItemId);
                this.CAnyNotNull(cmd, "p_offset", jqpvxu, offset);
                this.CAnyNotNull(cmd, "p_size", jqpvxu, size);
                
                this.CPrepare(connection);
                aContent = (byte[])cmd.ExecuteScalar();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e); 
            }
            finally
            {
                this.CClose(connection);
            }
        }
        
        /// <summary>
        /// Records in which vault and at which path the file tracked by uuid lives. Whether an
        /// existing entry is replaced is decided by the stored procedure.
        /// </summary>
        public void FileContentSetTrackedPath(string uuid, string vaultName, string path)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("uuid", uuid, true);
            IceNetArgChk.CheckNotNull("vaultName", vaultName, true);
            IceNetArgChk.CheckNotNull("path", path, true);
            this.CheckIsOperational();

            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_filecontent_set_tracked_path");

                this.CAnyNotNull(cmd, "p_uuid", jqpvxg, uuid);
                this.CAnyNotNull(cmd, "p_vaultname", jqpvwl, vaultName);
                this.CAnyNotNull(cmd, "p_path", jqpvxk, path);

                this.CPrepare(connection);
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
            catch (Exception e)
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }

        public void FileContentDeleteTrackedPath(string uuid)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("uuid", uuid, true);
            this.CheckIsOperational();

            NpgsqlConnection connection = this.CSiten();
            try
            {
                string sqlText = "DELETE FROM t_fctrack WHERE c_uuid = @p_uuid";

                var cmd = this.COpen(connection);
                cmd.CommandText = sqlText;

                this.CAnyNotNull(cmd, "p_uuid", jqpvxg, uuid);

                this.CPrepare(connection);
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
            catch (Exception e)
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }
        
        /// <summary>
        /// isFound is true only when a row exists and its path is not null; in every other case
        /// vaultName and path stay empty strings, not null.
        /// </summary>
        public void FileContentGetTrackedPath(string uuid, out bool isFound, out string vaultName, out string path)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("uuid", uuid, true);
            isFound = false;
            path = "";
            vaultName = "";

            NpgsqlConnection connection = this.CSiten();
            try
            {
                string sqlText = "SELECT m.c_vaultname, m.c_path FROM t_fctrack m WHERE m.c_uuid = @p_uuid";

                var cmd = this.COpen(connection);
                cmd.CommandText = sqlText;

                this.CAnyNotNull(cmd, "p_uuid", jqpvxg, uuid);

                this.CPrepare(connection);
                using (var reader = cmd.ExecuteReader())
                {
                    // Only column 1 is checked for null, so a row with a path but a null vault
                    // name would throw in GetString(0).
                    isFound = reader.Read() && !reader.IsDBNull(1);
                    if (isFound)
                    {
                        vaultName = reader.GetString(0);
                        path = reader.GetString(1);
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
            catch (Exception e)
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }
   }
