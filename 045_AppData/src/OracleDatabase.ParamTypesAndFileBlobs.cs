/*
 * Reads file version metadata and binary file content stored in Oracle, and creates folder
 * aliases. Every public method follows the same pattern. It traces the caller, checks the string
 * arguments and parses the numeric id. It then creates its own connection, runs a stored
 * procedure, inline SQL or an anonymous PL/SQL block, and fills its out parameters. The finally
 * block releases the connection. IceNetRuntimeException and DatabaseImplException are rethrown
 * unchanged, and any other exception goes to ModelDbMappings.HandleDatabaseException. The write
 * and clone methods, and FolderAliasCreate, call RequireActiveTransaction first, so their callers
 * must already have opened a transaction; the read methods do not.
 */
namespace App.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data.OracleClient;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using RaltaDor.IceNet.Core.Database.Implementation;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Core.Util.Log;
    using RaltaDor.IceNet.Core.Util;
    using RaltaDor.IceNet.CoreImpl.Base.Runtime;
    
    /// <summary>
    /// Реализация функций доступа к данным для хранилищ на Oracle
    /// </summary>
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// FolderAliasCreate matches this Oracle error number and sends it to
        /// FolderAliasFailure.GetAliasDetails before the general database handler sees the
        /// exception.
        /// </summary>
        private const int ErrorCode20025 = 20025;
        
        /// <summary>
        /// FolderAliasCreate matches this second Oracle error number after ErrorCode20025 and sends
        /// it to FolderAliasFailure.GetExceptionDetails.
        /// </summary>
        private const int ErrorCode20048 = 20048;
        
        /// <summary>
        /// Parameter type for every integer id bound in this class: object id, vault id, content
        /// id, the upsert and clone ids, and the folder id in FolderAliasCreate.
        /// </summary>
        internal static readonly OracleParamType IdParam;
        
        internal static readonly OracleParamType NameParam;
        
        internal static readonly OracleParamType DisplayNameParam;
        
        internal static readonly OracleParamType DescriptionParam;
        
        /// <summary>
        /// Used only for the alias id, which FolderAliasCreate binds as the raw string rather than
        /// as a parsed integer.
        /// </summary>
        internal static readonly OracleParamType AliasIdParam;
        
        internal static readonly OracleParamType NameParam2;
        
        internal static readonly OracleParamType VaultTypeParam;
        
        /// <summary>
        /// FileGetVersion uses this type for the p_size output. That value arrives as decimal and
        /// is converted to the long ContentSize.
        /// </summary>
        internal static readonly OracleParamType ColumnDefinition22;
        
        /// <summary>
        /// FileGetVersion uses this type for the p_fileuuid output, which becomes ContentUuid.
        /// </summary>
        internal static readonly OracleParamType ColumnDefinition23;
        
        internal static readonly OracleParamType HashParam;
        
        /// <summary>
        /// FileGetVersion uses this type for both the version number input and the p_is_version
        /// output, which acts as a found flag as well.
        /// </summary>
        internal static readonly OracleParamType LongParam;
        
        internal static readonly OracleParamType FileNameParam;
        
        internal static readonly OracleParamType DateParam;
        
        /// <summary>
        /// Used for both LOB bindings: the temporary BLOB locator returned by the PL/SQL block, and
        /// the BLOB passed back into the upsert and append statements.
        /// </summary>
        internal static readonly OracleParamType BlobParam;
        
        /// <summary>
        /// FileGetVersions declares its io_cursor output with this type. ExecuteReader then returns
        /// the rows of that cursor.
        /// </summary>
        internal static readonly OracleParamType CursorParam;
        
        /// <summary>
        /// Создание копии версии, указанной по идентификатору объекта
        /// и порядковому номеру
        /// </summary>
        /// <param name="objId">Идентификатор объекта</param>
        /// <param name="version">Номер версии</param>
        /// <param name="isFound">Признак наличия версии</param>
        /// <param name="sVersion">Структура с данными о версии</param>
        public void FileGetVersion(string objId, long version, out bool isFound, out ContentVersionRecord sVersion)
        {
            TraceCaller();
            
            ArgumentChecker.Require("objId", objId, true);

            // The stored procedures take a numeric id, so the string objId is converted here.
            // ArgumentChecker.IdPattern is supplied as the handler for the case the parse reports.
            int id = ModelDbMappings.ParseIntOrNotify(objId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            // The out parameters are assigned before the try block. If HandleDatabaseException
            // returns without throwing, the caller still gets isFound false and an empty record.
            isFound = false;
            sVersion = new ContentVersionRecord();

            // Each call uses a new connection, and the finally block releases it on every path.
            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_file_getversion");

                AddInputParameter(command, "p_objid", App.Data.OracleDatabase.IdParam, id);
                AddInputParameter(command, "p_version", App.Data.OracleDatabase.LongParam, version);

                // p_is_version has two jobs. NULL means that object has no such version. Otherwise
                // it carries the version number as a decimal, which is read on the version line
                // below. Example: version 3 exists, so Value is 3m and sVersion.Version becomes 3.
                OracleParameter parIsVersion = AddOutputParameter(command, "p_is_version", App.Data.OracleDatabase.LongParam);
                OracleParameter parDescription = AddOutputParameter(command, "p_descr", App.Data.OracleDatabase.DescriptionParam);
                OracleParameter parVaultId = AddOutputParameter(command, "p_vaultid", App.Data.OracleDatabase.IdParam);
                OracleParameter parVaultName = AddOutputParameter(command, "p_vaultname", App.Data.OracleDatabase.NameParam);
                OracleParameter parVaultTitle = AddOutputParameter(command, "p_vaultdispname", App.Data.OracleDatabase.DisplayNameParam);
                OracleParameter parVaultType = AddOutputParameter(command, "p_vaulttype", App.Data.OracleDatabase.VaultTypeParam);
                OracleParameter parContentId = AddOutputParameter(command, "p_contentid", App.Data.OracleDatabase.IdParam);
                OracleParameter parFileUuid = AddOutputParameter(command, "p_fileuuid", App.Data.OracleDatabase.ColumnDefinition23);
                OracleParameter parFileName = AddOutputParameter(command, "p_filename", App.Data.OracleDatabase.FileNameParam);
                OracleParameter parContentSize = AddOutputParameter(command, "p_size", App.Data.OracleDatabase.ColumnDefinition22);
                OracleParameter parHash = AddOutputParameter(command, "p_hash", App.Data.OracleDatabase.HashParam);
                OracleParameter parCreateBy = AddOutputParameter(command, "p_crtd_by", App.Data.OracleDatabase.NameParam2);
                OracleParameter parCreateDate = AddOutputParameter(command, "p_crtd_on", App.Data.OracleDatabase.DateParam);
                OracleParameter parChangedBy = AddOutputParameter(command, "p_mdfd_by", App.Data.OracleDatabase.NameParam2);
                OracleParameter parChangedDate = AddOutputParameter(command, "p_mdfd_on", App.Data.OracleDatabase.DateParam);

                // The connection is opened only after every parameter is bound, so if building the
                // command fails, nothing has been opened yet.
                OpenConnectionInternal(connection);

                command.ExecuteNonQuery();

                isFound = !Convert.IsDBNull(parIsVersion.Value);
                if (isFound)
                {
                    sVersion.ObjectId = objId;
                    sVersion.Version = Convert.ToInt64((decimal)parIsVersion.Value);
                    // Only description, UUID, file name and hash are checked for DBNull and turned
                    // into "". The vault, content, size, author and date outputs are cast
                    // directly, so they must be non-null whenever a version is found.
                    sVersion.Description = Convert.IsDBNull(parDescription.Value) ? "" : (string)parDescription.Value;
                    // Integer ids from the procedure are turned back into strings with the
                    // invariant culture. Example: 1234 becomes "1234" with no group separators,
                    // whatever the thread culture is.
                    sVersion.VaultId = ((int)parVaultId.Value).ToString(CultureInfo.InvariantCulture);
                    sVersion.VaultName = (string)parVaultName.Value;
                    sVersion.VaultDisplayName = (string)parVaultTitle.Value;
                    // The procedure returns the vault type as an int, which ModelDbMappings maps
                    // to the VaultType value kept in the record.
                    sVersion.VaultType = ModelDbMappings.ConvertIntToVaultType((int)parVaultType.Value);
                    sVersion.ContentId = ((int)parContentId.Value).ToString(CultureInfo.InvariantCulture);
                    sVersion.ContentUuid = Convert.IsDBNull(parFileUuid.Value) ? "" : (string)parFileUuid.Value;
                    sVersion.FileName = Convert.IsDBNull(parFileName.Value) ? "" : (string)parFileName.Value;
                    sVersion.ContentSize = Convert.ToInt64((decimal)parContentSize.Value);
                    sVersion.ContentHash = Convert.IsDBNull(parHash.Value) ? "" : (string)parHash.Value;
                    sVersion.CreatedBy = (string)parCreateBy.Value;
                    // Both timestamps go through DateConverter.NormalizeDate before they are
                    // stored, so they match dates produced elsewhere through the same converter.
                    sVersion.CreatedOn = DateConverter.NormalizeDate((DateTime)parCreateDate.Value);
                    sVersion.ChangedBy = (string)parChangedBy.Value;
                    sVersion.ChangedOn = DateConverter.NormalizeDate((DateTime)parChangedDate.Value);
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already of the library's own types are passed through as they are, so
                // the general handler below does not process them a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure, including OracleException and invalid casts of the output
                // values, is given to the shared database exception handler.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Получение информации о всех сохраненных версиях документа
        /// </summary>
        /// <param name="objId">Идентификатор объекта</param>
        /// <param name="aVersions">Массив структур с данными версий документа</param>
        public void FileGetVersions(string objId, out ContentVersionRecord[] aVersions)
        {
            TraceCaller();

            ArgumentChecker.Require("objId", objId, true);

            int id = ModelDbMappings.ParseIntOrNotify(objId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            List<ContentVersionRecord> result = new List<ContentVersionRecord>();
            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_file_getversions");
                AddInputParameter(command, "p_objid", App.Data.OracleDatabase.IdParam, id);
                // The procedure returns its rows through this ref cursor, not through scalar
                // outputs. That is why the command is run with ExecuteReader instead of
                // ExecuteNonQuery.
                AddOutputParameter(command, "io_cursor", App.Data.OracleDatabase.CursorParam);

                OpenConnectionInternal(connection);

                using (OracleDataReader statementData = command.ExecuteReader())
                {
                    while (statementData.Read())
                    {
                        ContentVersionRecord sVersion;
                        sVersion = new ContentVersionRecord();
                        sVersion.ObjectId = objId;
                        // Columns are read by position, 0 to 14. The procedure's cursor must
                        // return them in the same order as FileGetVersion's scalar outputs:
                        // version, description, vault id, name, display name and type, content id,
                        // UUID, file name, size, hash, creator, creation date, modifier,
                        // modification date.
                        sVersion.Version = statementData.GetInt64(0);
                        // Ordinals 1, 7, 8 and 10 are checked for NULL and become "". As in
                        // FileGetVersion, the remaining columns are read without a check.
                        sVersion.Description = statementData.IsDBNull(1) ? "" : statementData.GetString(1);
                        sVersion.VaultId = statementData.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        sVersion.VaultName = statementData.GetString(3);
                        sVersion.VaultDisplayName = statementData.GetString(4);
                        sVersion.VaultType = ModelDbMappings.ConvertIntToVaultType(statementData.GetInt32(5));
                        sVersion.ContentId = statementData.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                        sVersion.ContentUuid = statementData.IsDBNull(7) ? "" : statementData.GetString(7);
                        sVersion.FileName = statementData.IsDBNull(8) ? "" : statementData.GetString(8);
                        sVersion.ContentSize = statementData.GetInt64(9);
                        sVersion.ContentHash = statementData.IsDBNull(10) ? "" : statementData.GetString(10);
                        sVersion.CreatedBy = statementData.GetString(11);
                        sVersion.CreatedOn = DateConverter.NormalizeDate(statementData.GetDateTime(12));
                        sVersion.ChangedBy = statementData.GetString(13);
                        sVersion.ChangedOn = DateConverter.NormalizeDate(statementData.GetDateTime(14));
                        result.Add(sVersion);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            // The array is built after the finally block. An empty cursor gives an empty array,
            // not null. If the handler returns instead of throwing, the rows read before the
            // failure are still returned.
            aVersions = result.ToArray();
        }

        /// <summary>
        /// Запись содержимого в поле типа Blob по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор содержимого</param>
        /// <param name="aContent">Байтовый массив с содержимым</param>
        public void FileContentWriteBlob(string id, byte[] aContent)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);
            ArgumentChecker.Require("aContent", aContent);
            
            // Writing content changes t_dbfcontent, so the caller must already have opened a
            // transaction.
            RequireActiveTransaction();
            
            // Content ids are parsed with ArgumentChecker.ContentIdPattern as their handler,
            // unlike the object ids in the version methods.
            int ctid = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ContentIdPattern));
            
            OracleConnection connection = CreateConnection();
            try
            {   
                // The connection is opened first because the temporary BLOB is created in this
                // session, and its locator is then bound to a second command on the same
                // connection.
                OpenConnectionInternal(connection);
                
                // This anonymous block calls dbms_lob.createtemporary without caching and with
                // duration argument 0, then returns the locator through :p_tempblob. The bytes are
                // written into that locator on the client side.
                string cttLoc = "DECLARE l_blob BLOB; BEGIN dbms_lob.createtemporary(l_blob, false, 0); :p_tempblob := l_blob; END;";

                OracleCommand cmdTempBlob = CreateCommand(connection);
                cmdTempBlob.CommandText = cttLoc;

                OracleParameter parTempBlob = AddOutputParameter(cmdTempBlob, "p_tempblob", App.Data.OracleDatabase.BlobParam);

                cmdTempBlob.ExecuteNonQuery();
                // Once ExecuteNonQuery has run, the output value is an OracleLob locator for the
                // temporary BLOB.
                OracleLob blob = (OracleLob)parTempBlob.Value;
                try
                {

                // The batch covers the whole write. The entire array is written from offset 0, so
                // for a 10 000-byte array the temporary BLOB holds exactly those 10 000 bytes.
                blob.BeginBatch(OracleLobOpenMode.ReadWrite);
                blob.Write(aContent, 0, aContent.Length);
                blob.EndBatch();
                
                // Acts as an upsert. It updates the row for the content id, and if SQL%ROWCOUNT
                // shows no row was changed, it inserts one. Either way, earlier content for that
                // id is replaced. :p_id and :p_blob each appear twice but are bound by name only
                // once.
                string sql = "BEGIN\n    UPDATE t_dbfcontent SET c_content = :p_blob WHERE c_contentid = :p_id;\n    IF SQL%ROWCOUNT = 0 THEN\n        INSERT INTO t_dbfcontent (c_contentid, c_content) VALUES (:p_id, :p_blob);\n    END IF;\nEND;";
                
                OracleCommand contentCommand = CreateCommand(connection);
                contentCommand.CommandText = sql;
                
                AddInputParameter(contentCommand, "p_id", App.Data.OracleDatabase.IdParam, ctid);
                // The filled temporary LOB is passed as an input value, so the database copies it
                // into c_content.
                AddInputParameter(contentCommand, "p_blob", App.Data.OracleDatabase.BlobParam, blob);
                
                contentCommand.ExecuteNonQuery();
                }
                finally
                {
                    // The temporary LOB is released once the upsert has used it.
                    blob.Dispose();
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Дополнение содержимого в поле типа Blob по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор содержимого</param>
        /// <param name="aContent">Байтовый массив с содержимым</param>
        public void FileContentWriteBlobAppend(string id, byte[] aContent)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);
            ArgumentChecker.Require("aContent", aContent);
            
            RequireActiveTransaction();
            
            // Same content id parsing as the full write. The id names an existing row whose BLOB
            // is extended.
            int ctid = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ContentIdPattern));
            
            OracleConnection connection = CreateConnection();
            try
            {
                OpenConnectionInternal(connection);
                
                // SELECT ... FOR UPDATE locks the row and returns a locator that can be written in
                // place. A missing row is turned into a NULL output so that C# can report it. Any
                // other error is raised again.
                string sql = "DECLARE l_blob BLOB;\nBEGIN\n  SELECT c_content INTO l_blob FROM t_dbfcontent WHERE c_contentid = :p_id FOR UPDATE;\n  :p_blob := l_blob;\nEXCEPTION\n  WHEN no_data_found THEN\n    :p_blob := NULL;\n  WHEN OTHERS THEN\n    RAISE;\nEND;";
                OracleCommand cmdGetBlob = CreateCommand(connection);

                cmdGetBlob.CommandText = sql;

                AddInputParameter(cmdGetBlob, "p_id", App.Data.OracleDatabase.IdParam, ctid);
                OracleParameter parBlob = AddOutputParameter(cmdGetBlob, "p_blob", App.Data.OracleDatabase.BlobParam);

                cmdGetBlob.ExecuteNonQuery();

                // The DBNull here comes from the no_data_found branch of the block, meaning there
                // is no row for the id. ThrowContentNotFound is called with no inner exception.
                if (Convert.IsDBNull(parBlob.Value))
                {
                    ArgumentChecker.ThrowContentNotFound((Exception)null, id);
                }

                OracleLob blob = (OracleLob)parBlob.Value;
                // Moving the position to the end makes the write below append. Example: the stored
                // BLOB is 1000 bytes and aContent is 200 bytes, so the new bytes go to positions
                // 1000 to 1199 and the length becomes 1200. No UPDATE statement follows, because
                // the write goes through the locked row's own locator.
                blob.Position = blob.Length;
                blob.Write(aContent, 0, aContent.Length);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Клонирование содержимого объекта. Копирует поле типа Blob. Создает копию
        /// </summary>
        /// <param name="id">Идентификатор содержимого</param>
        /// <param name="originalId">Идентификатор клонируемого содержимого</param>
        public void FileContentWriteBlobClone(string id, string originalId)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);
            ArgumentChecker.Require("originalId", originalId, true);
            
            RequireActiveTransaction();
            
            int ctid = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ContentIdPattern));
            // Both ids are parsed the same way. The new row gets ctid, and octid picks the row to
            // copy.
            int octid = ModelDbMappings.ParseIntOrNotify(originalId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ContentIdPattern));
            
            OracleConnection connection = CreateConnection();
            try
            {
                // INSERT ... SELECT copies the stored BLOB of the original row into a new row with
                // the new id, all inside the database. If no row has the original id, zero rows
                // are inserted and this statement raises no error.
                string sql = "INSERT INTO t_dbfcontent (c_contentid, c_content)\nSELECT      :p_id, c.c_content\nFROM        t_dbfcontent c\nWHERE       c.c_contentid = :p_orig_id";

                OracleCommand cmdCloneObject = CreateCommand(connection);
                cmdCloneObject.CommandText = sql;
                
                AddInputParameter(cmdCloneObject, "p_id", App.Data.OracleDatabase.IdParam, ctid);
                AddInputParameter(cmdCloneObject, "p_orig_id", App.Data.OracleDatabase.IdParam, octid);

                OpenConnectionInternal(connection);
                
                cmdCloneObject.ExecuteNonQuery();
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Определение размера содержимого в поле типа Blob по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор содержимого</param>
        /// <param name="contentSize">Размер данных</param>
        public void FileContentGetBlobSize(string id, out long contentSize)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);
            
            int ctid = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ContentIdPattern));
            
            // contentSize starts at -1 so that the out parameter is assigned on every path,
            // including when the not-found call or the handler returns.
            contentSize = -1;
            
            OracleConnection connection = CreateConnection();
            try
            {
                // Only the LOB locator is selected. The size comes from the locator, and the
                // content is not transferred.
                string sql = "SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = :p_id";
                
                OracleCommand cmdLoadObject = CreateCommand(connection);
                
                cmdLoadObject.CommandText = sql;
                
                AddInputParameter(cmdLoadObject, "p_id", App.Data.OracleDatabase.IdParam, ctid);

                OpenConnectionInternal(connection);
                
                using (OracleDataReader loadObjectData = cmdLoadObject.ExecuteReader())
                {
                    if (loadObjectData.Read())
                    {
                        OracleLob blob = loadObjectData.GetOracleLob(0);
                        // For a BLOB, OracleLob.Length is the size in bytes.
                        contentSize = blob.Length;
                    }
                    else
                    {
                        ArgumentChecker.ThrowContentNotFound((Exception)null, id);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Чтение содержимого в поле типа Blob по идентификатору.
        /// Внимание! Метод может вызвать переполнение памяти (Out Of Memory), так как может прочитать все содержимое объекта целиком.
        /// </summary>
        /// <param name="id">Идентификатор содержимого</param>
        /// <param name="aContent">Байтовый массив с содержимым</param>
        public void FileContentReadBlob(string id, out byte[] aContent)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);
            
            int ctid = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ContentIdPattern));
            
            // aContent stays null unless a row is found and read.
            aContent = null;
            
            OracleConnection connection = CreateConnection();
            try
            {
                string sql = "SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = :p_id";

                OracleCommand cmdLoadObject = CreateCommand(connection);

                cmdLoadObject.CommandText = sql;

                AddInputParameter(cmdLoadObject, "p_id", App.Data.OracleDatabase.IdParam, ctid);

                OpenConnectionInternal(connection);
                
                using (OracleDataReader loadObjectData = cmdLoadObject.ExecuteReader())
                {
                    if (loadObjectData.Read())
                    {
                        OracleLob blob = loadObjectData.GetOracleLob(0);
                        // The buffer is sized to the full LOB length, and the whole BLOB is read
                        // in one call. Example: a 5000-byte BLOB gives a 5000-byte array. The
                        // length is cast to int for the read count.
                        aContent = new byte[blob.Length];
                        blob.Read(aContent, 0, (int)blob.Length);
                    }
                    else
                    {
                        ArgumentChecker.ThrowContentNotFound((Exception)null, id);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Чтение части содержимого в поле типа Blob по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор содержимого</param>
        /// <param name="offset">Смещение в байтах</param>
        /// <param name="size">Количество байт для чтения</param>
        /// <param name="aContent">Байтовый массив с содержимым</param>
        public void FileContentReadBlobPart(string id, long offset, int size, out byte[] aContent)
        {
            TraceCaller();
            
            ArgumentChecker.Require("id", id, true);
            
            int ctid = ModelDbMappings.ParseIntOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ContentIdPattern));
            
            aContent = null;
            
            OracleConnection connection = CreateConnection();
            try
            {
                string sql = "SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = :p_id";

                OracleCommand cmdLoadObject = CreateCommand(connection);

                cmdLoadObject.CommandText = sql;

                AddInputParameter(cmdLoadObject, "p_id", App.Data.OracleDatabase.IdParam, ctid);

                OpenConnectionInternal(connection);
                
                using (OracleDataReader temp = cmdLoadObject.ExecuteReader())
                {
                    if (temp.Read())
                    {
                        OracleLob blob = temp.GetOracleLob(0);
                        // The returned array is always exactly size bytes long. The LOB is moved
                        // to offset from its start, and then up to size bytes are read into the
                        // array. Example: offset 1024 and size 512 ask for bytes 1024 to 1535.
                        aContent = new byte[size];
                        blob.Seek(offset, SeekOrigin.Begin);
                        blob.Read(aContent, 0, size);
                    }
                    else
                    {
                        // As in the other readers, a missing row is reported through
                        // ThrowContentNotFound with the original string id.
                        ArgumentChecker.ThrowContentNotFound((Exception)null, id);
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
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }

        /// <summary>
        /// Создание алиаса папки
        /// </summary>
        /// <param name="itemId">Идентификатор ссылки на папку, для которой создается алиас</param>
        /// <param name="aliasId">Идентификатор алиаса</param>
        public void FolderAliasCreate(string itemId, string aliasId)
        {
            // The arguments are packed into FolderAliasArgs first, so the catch block can give
            // them to FolderAliasFailure when it builds error details.
            FolderAliasArgs args = new FolderAliasArgs();
            args.ItemId = itemId;
            args.AliasId = aliasId;

            TraceCaller();

            ArgumentChecker.Require("aliasId", args.AliasId, true);
            ArgumentChecker.Require("itemId", args.ItemId, true);

            RequireActiveTransaction();

            // Only itemId is parsed to an integer, using the ResolveGroupKey handler. aliasId is
            // passed to the procedure as a string.
            int id = ModelDbMappings.ParseIntOrNotify(args.ItemId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ResolveGroupKey));

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand aliasCommand = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_folder_alias_create");

                AddInputParameter(aliasCommand, "p_aliasid", App.Data.OracleDatabase.AliasIdParam, args.AliasId);
                AddInputParameter(aliasCommand, "p_id", App.Data.OracleDatabase.IdParam, id);

                OpenConnectionInternal(connection);

                aliasCommand.ExecuteNonQuery();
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
                // The failure object holds both the arguments and the exception. Its
                // GetAliasDetails and GetExceptionDetails methods are bound below as error
                // actions.
                FolderAliasFailure failure = new FolderAliasFailure();
                failure.Args = args;
                failure.Error = ex;

                // The two specific Oracle error numbers are checked in order, 20025 and then
                // 20048, each with its own details action, before the exception reaches the
                // general database handler.
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20025, new ModelDbMappings.ErrorAction(failure.GetAliasDetails));
                
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20048, new ModelDbMappings.ErrorAction(failure.GetExceptionDetails));
                
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }
        }
    }
}
