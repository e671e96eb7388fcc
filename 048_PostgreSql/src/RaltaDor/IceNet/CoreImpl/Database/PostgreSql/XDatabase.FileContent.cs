/*
 * Reads and writes file content kept as PostgreSQL large objects that t_dbfcontent rows point to,
 * and keeps a vault name and path for each uuid in t_fctrack. Every method follows one pattern:
 * TraceFncApi, argument checks through qwqhki.cwiber, NotifyDbModification in the writing methods
 * only, then a connection that is created before the try, opened just before execution and
 * released in finally. Content ids are strings that ktayok.fubqht turns into integer keys before
 * any SQL runs. IceNetRuntimeException and DatabaseImplException pass through unchanged. Any other
 * exception goes to ktayok.fubqib, in some methods after ktayok.fubqia calls that pair a text
 * marker with an error callback.
 */
using System;
using System.IO;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;
using NpgsqlTypes;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    public partial class CDatabase
    {
        /// <summary>
        /// Copies the bytes of the large object behind originalId into a new large object and
        /// inserts that as the content of id, so the two rows refer to different large objects.
        /// </summary>
        public void FileContentWriteBlobClone(String id, String originalId)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            qwqhki.cwiber("originalId", originalId, true);
            this.NotifyDbModification();
            int iItemId = ktayok.fubqht(id, qwqhki.cwibgm);
            int iOriginalItemId = ktayok.fubqht(originalId, qwqhki.cwibgm);
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                // lo_get reads the whole original object as bytea, and lo_from_bytea with 0 lets
                // the server choose the new object's OID. When no row matches @p_orig_id, the
                // SELECT yields nothing and no row is inserted. The count returned by
                // ExecuteNonQuery is not checked, so that case raises nothing here.
                String sqlText =   "INSERT INTO t_dbfcontent (c_contentid, c_content)\n" +
                                    "SELECT      @p_id, lo_from_bytea(0, lo_get(c.c_content))\n" +
                                    "FROM        t_dbfcontent c\n" +
                                    "WHERE       c.c_contentid = @p_orig_id"; 
                
                NpgsqlCommand cmd = this.CreateBlankSqlCommand(connection);
                cmd.CommandText = sqlText;
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iItemId);
                this.AddInputParam(cmd, "p_orig_id", IntegerParam1, iOriginalItemId);
                
                // The connection is opened only after the command is fully prepared, and finally
                // releases it on every path.
                this.OpenConnectionInternally(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                // A plain throw keeps the original stack trace. These two specific catches must
                // stay above the catch of Exception; the compiler rejects them placed after it.
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ktayok.fubqib(e); 
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// Removes the t_dbfcontent row for id. An id with no row affects zero rows and raises
        /// nothing here.
        /// </summary>
        public void FileContentDeleteBlob(String id)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            this.NotifyDbModification();
            int iItemId = ktayok.fubqht(id, qwqhki.cwibgm);
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                String sqlText = "DELETE FROM t_dbfcontent WHERE c_contentid = @p_id"; 
                
                NpgsqlCommand cmd = this.CreateBlankSqlCommand(connection);
                cmd.CommandText = sqlText;
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iItemId);
                
                this.OpenConnectionInternally(connection);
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
                ktayok.fubqib(e); 
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// Asks the up_spdm_filecontent_getsize routine for the size of the content of id.
        /// </summary>
        public void FileContentGetBlobSize(String id, out Int64 contentSize)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            int iItemId = ktayok.fubqht(id, qwqhki.cwibgm);
            // Set before the try so the out value is defined on every path. It stays -1 only if
            // the method returns without reaching the assignment below.
            contentSize = -1;
                        
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_filecontent_getsize");
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iItemId);
                this.OpenConnectionInternally(connection);
                Object oContentSize = cmd.ExecuteScalar();
                
                // A null or DBNull scalar means no size came back. That case goes to
                // ThrowModelError3100 for id instead of being converted.
                if ( oContentSize == null || Convert.IsDBNull(oContentSize))
                {
                    ExceptionHelper.ThrowModelError3100(null, id);
                }
                
                // Convert.ToInt64 accepts whichever integral type the routine returns; for
                // example, an int 4096 becomes 4096L.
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
                // The marker PDTX_INS_FLCNT_NEX is paired with qwqhki.cwibgm for id, the same
                // callback used when parsing id. ktayok.fubqib then receives the exception.
                ktayok.fubqia(e, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(e, id));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// Loads the whole content of id into one array, sized from the stored length and filled in
        /// 64 KB slices.
        /// </summary>
        public void FileContentReadBlob(String id, out byte[] aContent)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            int iItemId = ktayok.fubqht(id, qwqhki.cwibgm);
            aContent = null;
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                String sqlText = "SELECT lo_get(bl.c_content) FROM t_dbfcontent bl WHERE bl.c_contentid = @p_id"; 

                NpgsqlCommand cmd = this.CreateBlankSqlCommand(connection);
                cmd.CommandText = sqlText;
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iItemId);
                this.OpenConnectionInternally(connection);

                // SequentialAccess streams the bytea column instead of buffering the row. The
                // column must then be read front to back with growing offsets, which is what the
                // loop below does.
                using (var reader = cmd.ExecuteReader(System.Data.CommandBehavior.SequentialAccess))
                {
                    if (reader.Read())
                    {
                        // GetBytes with a null buffer returns the field's total length without
                        // copying anything.
                        long contentLength = reader.GetBytes(0, 0, null, 0, 0);
                        aContent = new byte[contentLength];
                        
                        // Read in chunks of 64KB
                        int bufferSize = 65536;
                        long dataOffset = 0;
                        while (dataOffset < contentLength)
                        {
                            // Each call copies at most 65536 bytes starting at dataOffset. For
                            // example, 150000 bytes are read as 65536, 65536 and 18928, ending
                            // with dataOffset equal to contentLength.
                            int bytesRead = (int)reader.GetBytes(0, dataOffset, aContent, (int)dataOffset,
                                Math.Min(bufferSize, (int)contentLength - (int)dataOffset));
                            dataOffset += bytesRead;
                        }
                    }
                    else
                    {
                        // When id has no row, ThrowModelError3100 is called and aContent is left
                        // null.
                        ExceptionHelper.ThrowModelError3100(null, id);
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
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// Returns up to size bytes of the content of id, starting at offset. lo_get stops the
        /// slice at the end of the object, so offset 100 and size 50 on a 120-byte object return 20
        /// bytes.
        /// </summary>
        public void FileContentReadBlobPart(String id, Int64 offset, Int32 size, out byte[] aContent)
        {
            this.TraceFncApi();
            qwqhki.cwiber("id", id, true);
            int iItemId = ktayok.fubqht(id, qwqhki.cwibgm);
            aContent = null;
 
            // PostgreSQL byte sequences are 0-based

            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {  
                String sqlText = "SELECT lo_get(bl.c_content, @p_offset, @p_size) FROM t_dbfcontent bl WHERE bl.c_contentid = @p_id"; 
                 
                NpgsqlCommand cmd = this.CreateBlankSqlCommand(connection);
                cmd.CommandText = sqlText;
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iItemId);
                this.AddInputParam(cmd, "p_offset", IntegerParam4, offset);
                this.AddInputParam(cmd, "p_size", IntegerParam4, size);
                
                this.OpenConnectionInternally(connection);
                // With no matching row, ExecuteScalar returns null and the cast gives null. A
                // missing id therefore leaves aContent null here, while FileContentReadBlob calls
                // ThrowModelError3100.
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
                ktayok.fubqib(e); 
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }
        
        /// <summary>
        /// Stores the vault name and path for uuid through up_spdm_filecontent_set_tracked_path.
        /// All three arguments pass the same qwqhki.cwiber check, with true.
        /// </summary>
        public void FileContentSetTrackedPath(string uuid, string vaultName, string path)
        {
            this.TraceFncApi();
            qwqhki.cwiber("uuid", uuid, true);
            qwqhki.cwiber("vaultName", vaultName, true);
            qwqhki.cwiber("path", path, true);
            this.NotifyDbModification();

            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_filecontent_set_tracked_path");

                this.AddInputParam(cmd, "p_uuid", Varchar64Param3, uuid);
                this.AddInputParam(cmd, "p_vaultname", Varchar128Param1, vaultName);
                this.AddInputParam(cmd, "p_path", Varchar256Param8, path);

                this.OpenConnectionInternally(connection);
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
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        public void FileContentDeleteTrackedPath(string uuid)
        {
            this.TraceFncApi();
            qwqhki.cwiber("uuid", uuid, true);
            this.NotifyDbModification();

            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                // A direct DELETE on t_fctrack. An unknown uuid removes zero rows and raises
                // nothing here.
                string sqlText = "DELETE FROM t_fctrack WHERE c_uuid = @p_uuid";

                var cmd = this.CreateBlankSqlCommand(connection);
                cmd.CommandText = sqlText;

                this.AddInputParam(cmd, "p_uuid", Varchar64Param3, uuid);

                this.OpenConnectionInternally(connection);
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
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }
        
        /// <summary>
        /// Looks up the vault name and path kept for uuid. The out values start as false and empty
        /// strings, so a miss returns them as set here.
        /// </summary>
        public void FileContentGetTrackedPath(string uuid, out bool isFound, out string vaultName, out string path)
        {
            this.TraceFncApi();
            qwqhki.cwiber("uuid", uuid, true);
            isFound = false;
            path = "";
            vaultName = "";

            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                string sqlText = "SELECT m.c_vaultname, m.c_path FROM t_fctrack m WHERE m.c_uuid = @p_uuid";

                var cmd = this.CreateBlankSqlCommand(connection);
                cmd.CommandText = sqlText;

                this.AddInputParam(cmd, "p_uuid", Varchar64Param3, uuid);

                this.OpenConnectionInternally(connection);
                using (var reader = cmd.ExecuteReader())
                {
                    // Only the first row is read. A row whose path column is NULL counts as not
                    // found, and the vault name is read only when the path is present.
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
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }
   }
