/*
 * Reads and writes file and file-content rows in an Oracle database for a partial database class.
 * The list query is assembled from optional filter conditions, and the write operations go through
 * stored procedures or a direct DELETE. Every method follows the same sequence: check arguments
 * (write methods also require an active transaction), parse the string ids into integers, create a
 * connection, build the command, open the connection only just before executing, and release the
 * connection in a finally block. IceNetRuntimeException and DatabaseImplException are rethrown
 * unchanged. Any other exception goes to ModelDbMappings, and create, update and touch first map
 * selected Oracle error codes to domain exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Globalization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    partial class OracleDatabase
    {
        /// <summary>
        /// Returns file-content records that satisfy every condition whose flag is set in filter,
        /// joined with their vault and the names of the creating and modifying parties. Results are
        /// sorted by uuid in binary order. Parameters whose flag is not set are ignored, so
        /// changedBefore or hashParameter may hold any value when their flag is off.
        /// </summary>
        public void FileContentGetList(FileContentFilter filter, string vaultId, DateTime changedBefore,
            DateTime changedAfter, string uuidParameter, string hashParameter, int maxResults,
            out ContentRecord[] aContents)
        {
            TraceCaller();

            // The out parameter stays null until the whole result set has been read, so any path
            // that fails before that point leaves it null.
            aContents = null;

            // The vault id is parsed before a connection is created, so a malformed id is reported
            // without touching the database. The -1 placeholder is never bound because the binding
            // below is guarded by the same flag.
            int    vltid = -1;
            if (EnumFlags.IsSet(filter, FileContentFilter.CheckVaultId))
            {
                vltid = ModelDbMappings.ParseIntOrNotify(vaultId, ArgumentChecker.InvalidVaultId);
            }

            var     c = CreateConnection();

            try
            {
                // Conditions are collected as separate strings and combined later with AND.
                // Setting both CheckReferenceFailed and CheckReferenced therefore requires an id
                // to be both in and not in t_file, and no row can match.
                var aWhere = new List<string>();

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckVaultId))
                {
                    aWhere.Add("fc.c_vaultid = :vaultid");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckChangedBefore))
                {
                    aWhere.Add("fc.c_mdfd_on < :changed_before");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckChangedAfter))
                {
                    aWhere.Add("fc.c_mdfd_on > :changed_after");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckReferenceFailed))
                {
                    aWhere.Add("fc.c_id NOT IN ( SELECT f.c_contentid FROM t_file f )");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckReferenced))
                {
                    aWhere.Add("fc.c_id IN ( SELECT f.c_contentid FROM t_file f )");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckUuid))
                {
                    // The value bound to :uuid_pattern comes from EscapeLikePattern. The '|' named
                    // in this ESCAPE clause must agree with the escape character that helper
                    // produces, or literal wildcards in a uuid will not match as intended.
                    aWhere.Add("fc.c_uuid LIKE :uuid_pattern ESCAPE N'|'");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckUuidGt))
                {
                    // Wrapping both sides in binary NLSSORT makes the comparison use byte order
                    // regardless of the session's linguistic sort settings. This is the same
                    // ordering used by the ORDER BY below. Together with maxResults, a caller can
                    // pass the last uuid of one batch to fetch the next batch.
                    aWhere.Add("NLSSORT(fc.c_uuid, 'NLS_SORT=BINARY') > NLSSORT(:uuid_gt, 'NLS_SORT=BINARY')");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckHashEqual))
                {
                    aWhere.Add("fc.c_hash = :hash");
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckHashPattern))
                {
                    aWhere.Add("fc.c_hash LIKE :hash_pattern ESCAPE N'|'");
                }

                // --------------------------------

                var     sql =
                    "SELECT\n" +
                    "            fc.c_id        AS f_0,\n" +
                    "            fc.c_uuid      AS f_1,\n" +
                    "            fc.c_size      AS f_2,\n" +
                    "            fc.c_hash      AS f_3,\n" +
                    "            fc.c_cryptokey AS f_4,\n" +
                    "            fc.c_vaultid   AS f_5,\n" +
                    "            va.c_name      AS f_6,\n" +
                    "            va.c_dispname  AS f_7,\n" +
                    "            va.c_vaulttype AS f_8,\n" +
                    "            pc.c_name      AS f_9,\n" +
                    "            fc.c_crtd_on   AS f_10,\n" +
                    "            pm.c_name      AS f_11,\n" +
                    "            fc.c_mdfd_on   AS f_12\n" +
                    "FROM        t_filecontent fc\n" +
                    "INNER JOIN  t_partyinfo   pc ON fc.c_crtd_by = pc.c_id\n" +
                    "INNER JOIN  t_partyinfo   pm ON fc.c_mdfd_by = pm.c_id\n" +
                    "INNER JOIN  t_vault       va  ON fc.c_vaultid = va.c_id\n";

                // For example, with CheckVaultId and CheckHashEqual set, this appends "WHERE
                // fc.c_vaultid = :vaultid" and then "AND fc.c_hash = :hash", each on its own line.
                // With no flags set, no WHERE clause is added.
                for (var i = 0; i < aWhere.Count; ++i)
                    sql += (i == 0 ? "WHERE " : "AND ") + aWhere[i] + "\n";

                sql += "ORDER BY NLSSORT(fc.c_uuid, 'NLS_SORT=BINARY')";

                // In Oracle, rownum is assigned before ORDER BY is applied. The sorted query is
                // therefore wrapped and the limit applied outside it, so the first maxResults rows
                // in uuid order are kept. A value of zero or less means no limit.
                if (maxResults > 0)
                {
                    sql = "SELECT *\n" +
                          "FROM (\n" + sql + "\n" +
                          ")\n" +
                          "WHERE rownum <= :max_results\n";
                }

                Log.DebugFormat("--> SQL:\n{0}", sql);

                var     cmd = CreateCommand(c);
                cmd.CommandText = sql;

                // Every placeholder added to the SQL above needs a binding here under the same
                // flag, and there must be no binding for a placeholder that was left out. When
                // adding a new filter, both blocks have to be changed together.
                if (EnumFlags.IsSet(filter, FileContentFilter.CheckVaultId))
                {
                    AddInputParameter(cmd, ":vaultid", IdParam, vltid);
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckChangedBefore))
                {
                    AddInputParameter(cmd, ":changed_before", DateParam, changedBefore);
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckChangedAfter))
                {
                    AddInputParameter(cmd, ":changed_after", DateParam, changedAfter);
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckUuid))
                {
                    // The raw uuidParameter is extended with "*" before escaping. This pattern is
                    // only used when CheckUuid is set.
                    AddInputParameter(cmd, ":uuid_pattern", ColumnDefinition23, EscapeLikePattern(uuidParameter + "*"));
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckUuidGt))
                {
                    var uuidParam = uuidParameter;
                    // Oracle treats an empty string as NULL, and a comparison against NULL matches
                    // nothing. A null or empty uuid is therefore replaced by a single space: with
                    // null, the clause compares against " " rather than NULL.
                    if (string.IsNullOrEmpty(uuidParam))
                        uuidParam = " ";
                    AddInputParameter(cmd, ":uuid_gt", ColumnDefinition23, uuidParam);
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckHashEqual))
                {
                    AddInputParameter(cmd, ":hash", HashParam, hashParameter);
                }

                if (EnumFlags.IsSet(filter, FileContentFilter.CheckHashPattern))
                {
                    // This is built the same way as the uuid pattern, but uses the HashParam
                    // definition and hashParameter.
                    AddInputParameter(cmd, ":hash_pattern", HashParam, EscapeLikePattern(hashParameter + "*"));
                }

                if (maxResults > 0)
                {
                    AddInputParameter(cmd, ":max_results", CountParam, maxResults);
                }

                var     aRet = new List<ContentRecord>();

                // The connection is opened only now, after the SQL text and every parameter are
                // ready.
                OpenConnectionInternal(c);

                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Columns are read by position, matching the aliases f_0 to f_12, so
                        // reordering the SELECT list changes which field receives which column.
                        // Only hash and crypto key are checked for NULL and become ""; the other
                        // columns are read directly. Integer ids are formatted with the invariant
                        // culture, so 1234 becomes "1234" with no group separator.
                        var r = new ContentRecord
                        {
                            Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            Uuid = dr.GetString(1),
                            Size = dr.GetInt64(2),
                            Hash = dr.IsDBNull(3) ? "" : dr.GetString(3),
                            CryptoKey = dr.IsDBNull(4) ? "" : dr.GetString(4),
                            VaultId = dr.GetInt32(5).ToString(CultureInfo.InvariantCulture),
                            VaultName = dr.GetString(6),
                            VaultDisplayName = dr.GetString(7),
                            VaultType = ModelDbMappings.ConvertIntToVaultType(dr.GetInt32(8)),
                            CreatedBy = dr.GetString(9),
                            CreatedOn = DateConverter.NormalizeDate(dr.GetDateTime(10)),
                            ChangedBy = dr.GetString(11),
                            ChangedOn = DateConverter.NormalizeDate(dr.GetDateTime(12))
                        };

                        aRet.Add(r);
                    }
                }

                // The array is assigned only after the reader has been fully consumed and
                // disposed.
                aContents = aRet.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions that already carry the framework's own types are rethrown as they
                // are, so the generic mapping below is not applied to them twice.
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
                // The connection is released on every path, including after a rethrown exception.
                ReleaseConnectionInternal(c);
            }
        }

        /// <summary>
        /// Creates a file for an object through a stored procedure and returns the version the
        /// procedure writes to its output parameter. The caller must already hold an active
        /// transaction, and the current session's user and timestamp are recorded with the file.
        /// </summary>
        public void FileCreate(string objId, string description, string contentId, string filename,
            out long fileVersion)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument    ("objId", objId, true);
            ArgumentChecker.RequireArgument    ("contentId", contentId, true);
            ArgumentChecker.RequireArgument    ("description", (object)description);
            ArgumentChecker.RequireArgument    ("filename", filename, true);
            RequireActiveTransaction           ();

            // The two ids are parsed with different notice values, so a bad object id and a bad
            // content id are reported differently. Both are parsed before any connection exists.
            var     oid = ModelDbMappings.ParseIntOrNotify   (objId, ArgumentChecker.IdPattern);
            var     cid = ModelDbMappings.ParseIntOrNotify   (contentId, ArgumentChecker.InvalidContentId);
            
            // This stays -1 unless the procedure has run and its output has been converted.
            fileVersion = -1;

            var     c = CreateConnection();

            try
            {
                var     cmd = CreateStoredProcedureCommand(c, "spdm_procs.up_spdm_file_create");
                
                AddInputParameter   (cmd, "p_objid", IdParam, oid);
                AddInputParameter   (cmd, "p_descr", DescriptionParam, description);
                AddInputParameter   (cmd, "p_contentid", IdParam, cid);
                AddInputParameter   (cmd, "p_filename", FileNameParam, filename);
                AddInputParameter   (cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter   (cmd, "p_timestamp", DateParam, Session2.Timestamp);

                // The output parameter must be registered before execution. Its value can be read
                // only after ExecuteNonQuery returns.
                var     ppVersion = AddOutputParameter (cmd, "p_version", LongParam);

                OpenConnectionInternal  (c);
                cmd.ExecuteNonQuery     ();

                // Convert.ToInt64 accepts whichever numeric type the provider returns for the
                // output value, for example a decimal 3 becomes 3L.
                fileVersion = Convert.ToInt64(ppVersion.Value);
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
                // Each call is given one Oracle error code and an action that throws the matching
                // exception: an already-exists error, a missing object or a missing content. Codes
                // not covered here fall through to HandleDatabaseException.
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => ThrowAlreadyExists());
                ModelDbMappings.HandleOracleError(ex, ObjectNotFoundCode, () => { throw new ObjectNotExistentException(); });
                ModelDbMappings.HandleOracleError(ex, ErrorCode20063, () => { throw new ContentNotExistentException(); });
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(c);
            }
        }

        /// <summary>
        /// Replaces description, content and file name for the file version given by fileVersion
        /// through a stored procedure, recording the session user and timestamp. Unlike FileCreate
        /// it returns nothing, and it maps the same three Oracle error codes.
        /// </summary>
        public void FileUpdate(string objId, long fileVersion, string description, string contentId, string filename)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument    ("objId", objId, true);
            ArgumentChecker.RequireArgument    ("contentId", contentId, true);
            ArgumentChecker.RequireArgument    ("description", (object)description);
            ArgumentChecker.RequireArgument    ("filename", filename, true);
            RequireActiveTransaction           ();

            var     oid = ModelDbMappings.ParseIntOrNotify   (objId, ArgumentChecker.IdPattern);
            var     cid = ModelDbMappings.ParseIntOrNotify   (contentId, ArgumentChecker.InvalidContentId);
            

            var     c = CreateConnection();

            try
            {
                var     cmd = CreateStoredProcedureCommand(c, "spdm_procs.up_spdm_file_update");

                AddInputParameter   (cmd, "p_objid", IdParam, oid);
                AddInputParameter   (cmd, "p_version", LongParam, fileVersion);
                AddInputParameter   (cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter   (cmd, "p_timestamp", DateParam, Session2.Timestamp);
                AddInputParameter   (cmd, "p_descr", DescriptionParam, description);
                AddInputParameter   (cmd, "p_contentid", IdParam, cid);
                AddInputParameter   (cmd, "p_filename", FileNameParam, filename);

                OpenConnectionInternal  (c);
                cmd.ExecuteNonQuery     ();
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
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => ThrowAlreadyExists());
                ModelDbMappings.HandleOracleError(ex, ObjectNotFoundCode, () => { throw new ObjectNotExistentException(); });
                ModelDbMappings.HandleOracleError(ex, ErrorCode20063, () => { throw new ContentNotExistentException(); });
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(c);
            }
        }

        /// <summary>
        /// Passes only the object id, the version, the session user and the timestamp to the touch
        /// procedure. No content id is involved, so only the already-exists and object-not-found
        /// codes are mapped.
        /// </summary>
        public void FileTouch(string objId, long fileVersion)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument    ("objId", objId, true);
            RequireActiveTransaction           ();

            var     oid = ModelDbMappings.ParseIntOrNotify   (objId, ArgumentChecker.IdPattern);
            

            var     c = CreateConnection();

            try
            {
                var     cmd = CreateStoredProcedureCommand(c, "spdm_procs.up_spdm_file_touch");
                
                AddInputParameter   (cmd, "p_objid", IdParam, oid);
                AddInputParameter   (cmd, "p_version", LongParam, fileVersion);
                AddInputParameter   (cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter   (cmd, "p_timestamp", DateParam, Session2.Timestamp);

                OpenConnectionInternal  (c);
                cmd.ExecuteNonQuery     ();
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
                ModelDbMappings.HandleOracleError(ex, ErrorCode20066, () => ThrowAlreadyExists());
                ModelDbMappings.HandleOracleError(ex, ObjectNotFoundCode, () => { throw new ObjectNotExistentException(); });
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(c);
            }
        }

        /// <summary>
        /// Deletes by object id alone through a stored procedure. No Oracle codes are mapped here,
        /// so every database failure goes through HandleDatabaseException.
        /// </summary>
        public void FileDelete(string objId)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument    ("objId", objId, true);
            RequireActiveTransaction           ();

            var     oid = ModelDbMappings.ParseIntOrNotify   (objId, ArgumentChecker.IdPattern);
            

            var     c = CreateConnection();

            try
            {
                var     cmd = CreateStoredProcedureCommand(c, "spdm_procs.up_spdm_file_delete");

                AddInputParameter   (cmd, "p_objid", IdParam, oid);

                OpenConnectionInternal  (c);
                cmd.ExecuteNonQuery     ();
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
                ReleaseConnectionInternal(c);
            }
        }

        /// <summary>
        /// Removes a single version row from t_file with a direct DELETE instead of a stored
        /// procedure. The affected-row count from ExecuteNonQuery is not checked, so a version that
        /// does not exist produces no error.
        /// </summary>
        public void FileDeleteVersion(string objId, long fileVersion)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument    ("objId", objId, true);
            RequireActiveTransaction           ();

            var     oid = ModelDbMappings.ParseIntOrNotify   (objId, ArgumentChecker.IdPattern);
            

            var     c = CreateConnection();

            try
            {
                var     cmd = CreateCommand(c);

                // Both the object id and the version are bound parameters, so neither value is
                // concatenated into the SQL text.
                cmd.CommandText = "DELETE FROM t_file WHERE c_objid = :p_objid AND c_version = :p_version";

                AddInputParameter   (cmd, "p_objid", IdParam, oid);
                AddInputParameter   (cmd, "p_version", LongParam, fileVersion);

                OpenConnectionInternal  (c);
                cmd.ExecuteNonQuery     ();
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
                ReleaseConnectionInternal(c);
            }
        }
    }
}
