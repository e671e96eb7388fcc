/*
 * Reads and writes file-content and file-version data in an Oracle database for the partial
 * OracleDatabase class. The listing query is built from filter flags, run as one SELECT, and
 * mapped row by row into ContentRecord values. The write methods call stored procedures in
 * spdm_procs or run plain SQL, and FileGetVersion reads its result from output parameters. Each
 * method parses string ids into integer keys, takes a connection from GetConnection, opens it just
 * before executing, and always hands it back through ReleaseConnection in finally. The write
 * methods first require an active transaction via EnsureTransactionActive.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using Oracle.ManagedDataAccess.Client;


namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD
{

    // Methoden für die Behandlung von Dateiinhalten
    public partial class OracleDatabase: RaltaDor.IceNet.Core.Database.Implementation.IDatabase, ICommandFactory
    {

        //
        // Abruf der zum angegebenen Zustand passenden Inhalte.
        public void FileContentGetList (FileContentFilter filter, string vaultId, DateTime changedBefore,
            DateTime changedAfter, string uuidParameter, string hashParameter,
            int maxResults, out ContentRecord[] aContents)
        {
            LogCallerIfDebugEnabled();
            aContents = null;
            // Stays -1 unless the Vault flag is set, and only then is it bound. Parsing happens
            // before a connection is taken, so a malformed vault id fails without touching the
            // database.
            int vaultKey = -1;
            if (EnumFlags.IsFlagSet (filter, FileContentFilter.Vault))
                vaultKey = DbConversions.ParseIdOrThrow (vaultId, ArgumentValidator.InvalidVaultId);

            OracleConnection conn = GetConnection();
            try
            {
                // SQL-Where-Klausel zusammenbauen --> DBMS
                List<string> aWhereClause = new List<string>();
                // Each flag adds at most one predicate, and the predicates are joined with AND
                // further down. Setting no flag lists every content row that survives the joins.
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.Vault)) aWhereClause.Add ("fc.c_vaultid = :vaultid");
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.ChangedBefore)) aWhereClause.Add ("fc.c_mdfd_on < :changed_before");
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.ChangedAfter)) aWhereClause.Add ("fc.c_mdfd_on > :changed_after");
                // The two reference flags are opposites. They need no parameters, and setting both
                // yields no rows because a content id cannot be both in and not in t_file.
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.NotReferenced)) aWhereClause.Add ("fc.c_id NOT IN ( SELECT f.c_contentid FROM t_file f )");
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.Referenced)) aWhereClause.Add ("fc.c_id IN ( SELECT f.c_contentid FROM t_file f )");
                // The LIKE predicates declare | as the escape character, so the value bound for
                // :uuid_pattern and :hash_pattern has to escape literal wildcard characters with
                // |.
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.UuidStartsWith)) aWhereClause.Add ("fc.c_uuid LIKE :uuid_pattern ESCAPE N'|'");
                // Both sides go through NLSSORT with BINARY, so the comparison matches the ORDER
                // BY below and ignores session linguistic settings. Together with the ordering and
                // the row limit, this lets a caller page through results by passing the last uuid
                // of the previous page.
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.UuidGreaterThan)) aWhereClause.Add ("NLSSORT(fc.c_uuid, 'NLS_SORT=BINARY') > NLSSORT(:uuid_gt, 'NLS_SORT=BINARY')");
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.HashEquals)) aWhereClause.Add ("fc.c_hash = :hash");
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.HashStartsWith)) aWhereClause.Add ("fc.c_hash LIKE :hash_pattern ESCAPE N'|'");

                // The reader below reads columns by index, so f_0 to f_12 must keep this order.
                // The inner joins drop any content row whose creator, modifier or vault has no
                // matching row.
                string szQuery = 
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

                // The first predicate gets WHERE and each later one gets AND. With three flags
                // set, for example, the text reads WHERE a, AND b, AND c, each on its own line.
                for (int i = 0; i < aWhereClause.Count; ++i)
                    szQuery += (i == 0 ? "WHERE " : "AND ") + aWhereClause[i] + "\n";
                szQuery += "ORDER BY NLSSORT(fc.c_uuid, 'NLS_SORT=BINARY')\n";
                // A maxResults of zero or less means no limit, and then no :max_results parameter
                // is added.
                if (maxResults > 0)
                    szQuery += "FETCH FIRST :max_results ROWS ONLY\n";

                logger.DebugFormat ("--> SQL:\n{0}", szQuery);

                // Each placeholder below is bound only under the same flag test that added its
                // clause. The clause list and the parameter list must stay in step, or the
                // statement references an unbound name.
                OracleCommand cmd = CreateCommand2 (conn);
                cmd.CommandText = szQuery;                
                
                // Parameter konfigurieren
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.Vault)) AddInputParameter2 (cmd, ":vaultid", IdParam, vaultKey);
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.ChangedBefore)) AddInputParameter2 (cmd, ":changed_before", TimestampParam, changedBefore);
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.ChangedAfter)) AddInputParameter2 (cmd, ":changed_after", TimestampParam, changedAfter);
                // A * is appended to the caller's prefix before BuildLikeParameterValue turns it
                // into the LIKE value, so the filter matches uuids that start with uuidParameter.
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.UuidStartsWith)) AddInputParameter2 (cmd, ":uuid_pattern", UuidParameter, BuildLikeParameterValue(uuidParameter+"*"));
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.UuidGreaterThan)) {
                    // Oracle treats an empty string as NULL, and a comparison with NULL matches
                    // nothing. Null or empty input is therefore replaced by a single space, which
                    // sorts below ordinary uuid characters in binary order, so the first page
                    // starts at the lowest uuid.
                    string gtPattern = !String.IsNullOrEmpty(uuidParameter) ? uuidParameter : " ";
                    AddInputParameter2 (cmd, ":uuid_gt", UuidParameter, gtPattern);
                }
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.HashEquals)) AddInputParameter2 (cmd, ":hash", HashParam, hashParameter);
                if (EnumFlags.IsFlagSet (filter, FileContentFilter.HashStartsWith)) AddInputParameter2 (cmd, ":hash_pattern", HashParam, BuildLikeParameterValue(hashParameter+"*"));
                if (maxResults > 0) AddInputParameter2 (cmd, ":max_results", CountParamType, maxResults);

                List<ContentRecord> aTmp = new List<ContentRecord>();

                // The connection is opened only after the command is fully built, so a failure
                // while building the SQL never opens it.
                OpenConnection (conn);
                using (OracleDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // Columns 3 and 4 are the only ones tested for NULL. Hash and crypto key
                        // become empty strings when they are absent.
                        ContentRecord c = default(ContentRecord);
                        // Numeric ids are turned into culture-invariant strings, because the API
                        // side uses string ids such as those later parsed by ParseIdOrThrow.
                        c.Id = rdr.GetInt32 (0).ToString (CultureInfo.InvariantCulture);
                        c.Uuid = rdr.GetString (1);
                        c.Size = rdr.GetInt64 (2);
                        c.Hash = rdr.IsDBNull (3) ? "" : rdr.GetString (3);
                        c.CryptoKey = rdr.IsDBNull (4) ? "" : rdr.GetString (4);
                        c.VaultId = rdr.GetInt32 (5).ToString (CultureInfo.InvariantCulture);
                        c.VaultName = rdr.GetString (6);
                        c.VaultDisplayName = rdr.GetString (7);
                        // The stored integer vault type is mapped to the API value by
                        // DbConversions, and the created and modified timestamps are passed
                        // through DateConverter before they are returned.
                        c.VaultType = DbConversions.VaultTypeFromDbValue (rdr.GetInt32 (8));
                        c.CreatedBy = rdr.GetString (9);
                        c.CreatedOn = DateConverter.ToNormalizedDateTime (rdr.GetDateTime (10));
                        c.ChangedBy = rdr.GetString (11);
                        c.ChangedOn = DateConverter.ToNormalizedDateTime (rdr.GetDateTime (12));
                        aTmp.Add (c);
                    }
                }
                // aContents is only replaced on success. It was set to null at entry so the out
                // parameter is assigned on every path.
                aContents = aTmp.ToArray();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                // Exceptions of the library's own runtime and implementation types are rethrown
                // unchanged, so they are not passed through the generic database translation a
                // second time.
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                // Every other exception goes to HandleDatabaseException. This same pattern is
                // repeated in each method below.
                DbConversions.HandleDatabaseException (e);
            }
            finally {
                // Runs on success and on failure alike, so the connection from GetConnection is
                // always returned.
                ReleaseConnection (conn);
            }
        }


        //
        // Erzeugt einen neuen Datei-Datensatz für die angegebene Datei und verlinkt den Datei-Inhalt mit dem Datensatz.
        // -- c.f. spdm_procs.up_spdm_file_create
        public void FileCreate (string objId, string description, string contentId, string filename, out long fileVersion)
        {
            // The scope records this instance, the object id and the content id, so the error
            // handlers in the catch block can build messages that name the object and content
            // involved.
            FileCreateScope scope = new FileCreateScope();
            scope.Owner = this;
            scope.Name = objId;
            scope.Source = contentId;
            LogCallerIfDebugEnabled();
            // The three strings are checked with CheckString, but description only has to be
            // non-null, so an empty description is accepted.
            ArgumentValidator.CheckString ("objId", objId, true);
            ArgumentValidator.CheckString ("contentId", contentId, true);
            ArgumentValidator.CheckNotNull ("description", description);
            ArgumentValidator.CheckString ("filename", filename, true);
            // The call is made before any database work, so creating a file record outside a
            // transaction fails before ids are parsed or a connection is taken.
            EnsureTransactionActive();

            // Object- und Content-Id, welche von der API als OID-Strings bereitgestellt wurden, an
            // das verwendete Datenbanksystem als interne numerische Werte übergeben.
            int internalObjId = DbConversions.ParseIdOrThrow (objId, ArgumentValidator.InvalidObjectId);
            int internalContentId = DbConversions.ParseIdOrThrow (contentId, ArgumentValidator.InvalidContentId);

            // Gives the out parameter a value on every path. It is overwritten only after the
            // procedure has run successfully.
            fileVersion = -1;
            OracleConnection conn = GetConnection();
            try
            {
                OracleCommand cmd = CreateProcedureCommand (conn, "spdm_procs.up_spdm_file_create");
                AddInputParameter2 (cmd, "p_objid", IdParam, internalObjId);
                AddInputParameter2 (cmd, "p_descr", DescriptionParam, description);
                AddInputParameter2 (cmd, "p_contentid", IdParam, internalContentId);
                AddInputParameter2 (cmd, "p_filename", BinarySpec256F, filename);
                // The acting user and timestamp come from the session, not from the caller.
                AddInputParameter2 (cmd, "p_userid", IdParam, Session.UserIdInteger);
                AddInputParameter2 (cmd, "p_timestamp", TimestampParam, Session.Timestamp);
                // The new version number is produced by the procedure and comes back through this
                // output parameter.
                OracleParameter oVersion = AddOutputParameter2 (cmd, "p_version", NumberSpecB);

                OpenConnection (conn);
                cmd.ExecuteNonQuery();
                // The cast assumes NumberSpecB delivers the value as a decimal. Convert.ToInt64
                // then rounds it to a long and throws OverflowException if it is out of range.
                fileVersion = Convert.ToInt64((decimal)oVersion.Value);
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                scope.Error = e;
                // Each call checks the caught error against one specific error code and is given
                // the scope's matching report method for the index, the name or the source. The
                // generic translation comes last and covers anything left unmatched.
                DbConversions.HandleOracleError (scope.Error, ErrorCode20066, scope.ReportIndex);
                DbConversions.HandleOracleError (scope.Error, ErrorCode20029, scope.ReportName);
                DbConversions.HandleOracleError (scope.Error, ErrorCode20063, scope.ReportSource);
                DbConversions.HandleDatabaseException (scope.Error);
            }
            finally {
                ReleaseConnection (conn);
            }
        }
        
        
        //
        // Änderung eines Datei-Datensatzes für die angegebene Datei und Verlinkung einer ggf. überschriebenen abweichenden Datei-Inhalts.
        // -- c.f. spdm_procs.up_spdm_file_update
        public void FileUpdate (string objId, long fileVersion, string description, string contentId, string filename)
        {
            // Same scope setup as FileCreate, so both methods report errors the same way.
            FileUpdateScope scope = new FileUpdateScope();
            scope.Owner = this;
            scope.Name = objId;
            scope.Source = contentId;
            LogCallerIfDebugEnabled();
            ArgumentValidator.CheckString ("objId", objId, true);
            ArgumentValidator.CheckString ("contentId", contentId, true);
            ArgumentValidator.CheckNotNull ("description", description);
            ArgumentValidator.CheckString ("filename", filename, true);
            EnsureTransactionActive();

            int internalObjId = DbConversions.ParseIdOrThrow (objId, ArgumentValidator.InvalidObjectId);
            int internalContentId = DbConversions.ParseIdOrThrow (contentId, ArgumentValidator.InvalidContentId);

            OracleConnection conn = GetConnection();
            try
            {
                OracleCommand cmd = CreateProcedureCommand (conn, "spdm_procs.up_spdm_file_update");
                AddInputParameter2 (cmd, "p_objid", IdParam, internalObjId);
                // The caller supplies the version to change. Unlike FileCreate, nothing is
                // returned, and the procedure's own rules decide what happens for a version that
                // does not exist.
                AddInputParameter2 (cmd, "p_version", NumberSpecB, fileVersion);
                AddInputParameter2 (cmd, "p_userid", IdParam, Session.UserIdInteger);
                AddInputParameter2 (cmd, "p_timestamp", TimestampParam, Session.Timestamp);
                AddInputParameter2 (cmd, "p_descr", DescriptionParam, description);
                AddInputParameter2 (cmd, "p_contentid", IdParam, internalContentId);
                AddInputParameter2 (cmd, "p_filename", BinarySpec256F, filename);

                OpenConnection (conn);
                cmd.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                scope.Error = e;
                // Same three error-code checks as FileCreate, ending with the generic translation.
                DbConversions.HandleOracleError (scope.Error, ErrorCode20066, scope.ReportIndex);
                DbConversions.HandleOracleError (scope.Error, ErrorCode20029, scope.ReportName);
                DbConversions.HandleOracleError (scope.Error, ErrorCode20063, scope.ReportSource);
                DbConversions.HandleDatabaseException (scope.Error);
            }
            finally {
                ReleaseConnection (conn);
            }
        }


        //
        // Verwendung einer existierenden Datei-Version
        // -- c.f. spdm_procs.up_spdm_file_touch
        public void FileTouch (string objId, long fileVersion)
        {
            // No content id is involved here, so the scope carries only the object id, and the
            // catch block checks only two error codes.
            FileTouchScope scope = new FileTouchScope();
            scope.Owner = this;
            scope.Name = objId;
            LogCallerIfDebugEnabled();
            ArgumentValidator.CheckString ("objId", objId, true);
            EnsureTransactionActive();

            int internalObjId = DbConversions.ParseIdOrThrow (objId, ArgumentValidator.InvalidObjectId);

            OracleConnection conn = GetConnection();
            try
            {
                // Only the object, the version, the session user and the timestamp are passed. The
                // file's content, description and name are not part of this call.
                OracleCommand cmd = CreateProcedureCommand (conn, "spdm_procs.up_spdm_file_touch");
                AddInputParameter2 (cmd, "p_objid", IdParam, internalObjId);
                AddInputParameter2 (cmd, "p_version", NumberSpecB, fileVersion);
                AddInputParameter2 (cmd, "p_userid", IdParam, Session.UserIdInteger);
                AddInputParameter2 (cmd, "p_timestamp", TimestampParam, Session.Timestamp);

                OpenConnection (conn);
                cmd.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                scope.Error = e;
                DbConversions.HandleOracleError (scope.Error, ErrorCode20066, scope.ReportIndex);
                DbConversions.HandleOracleError (scope.Error, ErrorCode20029, scope.ReportName);
                DbConversions.HandleDatabaseException (scope.Error);
            }
            finally {
                ReleaseConnection (conn);
            }            
        }


        //
        // Verzweigung einer existierenden Datei-Version
        public void FileClone (string fromObjId, string toObjId)
        {
            // Copies file rows from one object to another inside the current transaction.
            LogCallerIfDebugEnabled();
            ArgumentValidator.CheckString ("fromObjId", fromObjId, true);
            ArgumentValidator.CheckString ("toObjId", toObjId, true);
            EnsureTransactionActive();
            
            // Both ids must parse, and both failures report InvalidObjectId, so the message does
            // not say which of the two was wrong.
            int internalFromObjId = DbConversions.ParseIdOrThrow (fromObjId, ArgumentValidator.InvalidObjectId);
            int internalToObjId = DbConversions.ParseIdOrThrow (toObjId, ArgumentValidator.InvalidObjectId);

            OracleConnection conn = GetConnection();
            try
            {
                // INSERT SELECT copies every version row of the source object, keeping version
                // numbers, description, content id and filename. Creator and modifier are set to
                // the session user and time, so source and target then share the same content ids.
                // A source with no rows inserts nothing and raises no error here.
                string szQuery =
                    "INSERT INTO t_file (c_objid,     c_version,   c_descr,   c_contentid,   c_filename, c_crtd_by, c_crtd_on,    c_mdfd_by, c_mdfd_on  )\n" +
                    "SELECT             :p_toobjid, f.c_version, f.c_descr, f.c_contentid, f.c_filename, :p_userid, :p_timestamp, :p_userid, :p_timestamp\n" +
                    "FROM        t_file f\n" +
                    "WHERE       f.c_objid = :p_fromobjid";

                OracleCommand cmd = CreateCommand2 (conn);
                cmd.CommandText = szQuery;
                AddInputParameter2 (cmd, "p_fromobjid", IdParam, internalFromObjId);
                AddInputParameter2 (cmd, "p_toobjid", IdParam, internalToObjId);
                // :p_userid and :p_timestamp each appear twice in the SQL but are added only once,
                // because one value fills both the created and the modified columns.
                AddInputParameter2 (cmd, "p_userid", IdParam, Session.UserIdInteger);
                AddInputParameter2 (cmd, "p_timestamp", TimestampParam, Session.Timestamp);

                OpenConnection (conn);
                cmd.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                DbConversions.HandleDatabaseException (e);
            }
            finally {
                ReleaseConnection (conn);
            }            
        }


        //
        // Löschen aller Versionen einer Datei
        // -- c.f. spdm_procs.up_spdm_file_delete
        public void FileDelete (string objId)
        {
            LogCallerIfDebugEnabled();
            ArgumentValidator.CheckString ("objId", objId, true);
            EnsureTransactionActive();
            
            int internalObjId = DbConversions.ParseIdOrThrow (objId, ArgumentValidator.InvalidObjectId);

            OracleConnection conn = GetConnection();
            try
            {
                // Removal of every version is left entirely to the stored procedure. Only the
                // parsed object id is passed.
                OracleCommand cmd = CreateProcedureCommand (conn, "spdm_procs.up_spdm_file_delete");
                AddInputParameter2 (cmd, "p_objid", IdParam, internalObjId);

                OpenConnection (conn);
                cmd.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                DbConversions.HandleDatabaseException (e);
            }
            finally {
                ReleaseConnection (conn);
            }
        }


        //
        // Löschen einer Datei-Version
        public void FileDeleteVersion (string objId, long fileVersion)
        {
            LogCallerIfDebugEnabled();
            ArgumentValidator.CheckString ("objId", objId, true);
            EnsureTransactionActive();
            
            int internalObjId = DbConversions.ParseIdOrThrow (objId, ArgumentValidator.InvalidObjectId);

            OracleConnection conn = GetConnection();
            try
            {
                // Removes at most the single row matching the object and the version.
                string szQuery =
                    "DELETE FROM t_file WHERE c_objid = :p_objid AND c_version = :p_version";

                OracleCommand cmd = CreateCommand2 (conn);
                cmd.CommandText = szQuery;
                AddInputParameter2 (cmd, "p_objid", IdParam, internalObjId);
                AddInputParameter2 (cmd, "p_version", NumberSpecB, fileVersion);
                OpenConnection (conn);
                // The affected-row count is ignored, so deleting a version that does not exist
                // completes without an error.
                cmd.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                DbConversions.HandleDatabaseException (e);
            }
            finally {
                ReleaseConnection (conn);
            }
        }


        //
        // Attribute einer spezifischen Datei-Version abrufen.
        public void FileGetVersion (string objId, long version, out bool isFound, out ContentVersionRecord sVersion)
        {
            // Reads a single version through output parameters and needs no active transaction,
            // unlike the write methods.
            LogCallerIfDebugEnabled();
            ArgumentValidator.CheckString ("objId", objId, true);
            
            int internalObjId = DbConversions.ParseIdOrThrow (objId, ArgumentValidator.InvalidObjectId);

            // Defaults for the not-found case: isFound stays false and sVersion stays an empty
            // record.
            isFound = false;
            sVersion = new ContentVersionRecord();

            OracleConnection conn = GetConnection();
            try
            {
                OracleCommand cmd = CreateProcedureCommand (conn, "spdm_procs.up_spdm_file_getversion");
                AddInputParameter2 (cmd, "p_objid", IdParam, internalObjId);
                AddInputParameter2 (cmd, "p_version", NumberSpecB, version);
                // p_is_version is the found marker. The procedure leaves it NULL when the object
                // has no such version.
                OracleParameter pVersion = AddOutputParameter2 (cmd, "p_is_version", NumberSpecB);
                OracleParameter pDescr = AddOutputParameter2 (cmd, "p_descr", DescriptionParam);
                OracleParameter pVaultId = AddOutputParameter2 (cmd, "p_vaultid", IdParam);
                OracleParameter pVaultName = AddOutputParameter2 (cmd, "p_vaultname", NameParam);
                OracleParameter pVaultDispName = AddOutputParameter2 (cmd, "p_vaultdispname", DisplayNameParam);
                OracleParameter pVaultType = AddOutputParameter2 (cmd, "p_vaulttype", IntVaultTypeParam);
                OracleParameter pContentId = AddOutputParameter2 (cmd, "p_contentid", IdParam);
                OracleParameter pContentUuid = AddOutputParameter2 (cmd, "p_fileuuid", UuidParameter);
                OracleParameter pFilename = AddOutputParameter2 (cmd, "p_filename", BinarySpec256F);
                OracleParameter pSize = AddOutputParameter2 (cmd, "p_size", NumberSpec);
                OracleParameter pHash = AddOutputParameter2 (cmd, "p_hash", HashParam);
                OracleParameter pCreatedBy = AddOutputParameter2 (cmd, "p_crtd_by", UserNameParam);
                OracleParameter pCreatedOn = AddOutputParameter2 (cmd, "p_crtd_on", TimestampParam);
                OracleParameter pChangedBy = AddOutputParameter2 (cmd, "p_mdfd_by", UserNameParam);
                OracleParameter pChangedOn = AddOutputParameter2 (cmd, "p_mdfd_on", TimestampParam);

                OpenConnection (conn);
                cmd.ExecuteNonQuery();

                // Only the version output is tested to decide whether the row exists. A row found
                // with version 3, for example, gives isFound true and Version 3.
                isFound = !Convert.IsDBNull(pVersion.Value);
                if (isFound)
                {
                    // ObjectId is copied from the caller's string, while all other fields come
                    // from the output parameters.
                    sVersion.ObjectId = objId;
                    sVersion.Version = Convert.ToInt64 ((decimal)pVersion.Value);
                    // Description, content uuid, filename and hash are the only outputs tested for
                    // NULL, and they become empty strings when absent. The remaining outputs are
                    // cast directly.
                    sVersion.Description = !Convert.IsDBNull(pDescr.Value) ? (string)pDescr.Value : "";
                    sVersion.VaultId = ((int)pVaultId.Value).ToString (CultureInfo.InvariantCulture);
                    sVersion.VaultName = (string)pVaultName.Value;
                    sVersion.VaultDisplayName = (string)pVaultDispName.Value;
                    sVersion.VaultType = DbConversions.VaultTypeFromDbValue ((int)pVaultType.Value);
                    sVersion.ContentId = ((int)pContentId.Value).ToString (CultureInfo.InvariantCulture);
                    sVersion.ContentUuid = !Convert.IsDBNull(pContentUuid.Value) ? (string)pContentUuid.Value : "";
                    sVersion.FileName = !Convert.IsDBNull(pFilename.Value) ? (string)pFilename.Value : "";
                    // The size output is cast to decimal and then converted to long, the same way
                    // as the version value.
                    sVersion.ContentSize = Convert.ToInt64((decimal)pSize.Value);
                    sVersion.ContentHash = !Convert.IsDBNull(pHash.Value) ? (string)pHash.Value : "";
                    sVersion.CreatedBy = (string)pCreatedBy.Value;
                    sVersion.CreatedOn = DateConverter.ToNormalizedDateTime ((DateTime)pCreatedOn.Value);
                    sVersion.ChangedBy = (string)pChangedBy.Value;
                    sVersion.ChangedOn = DateConverter.ToNormalizedDateTime ((DateTime)pChangedOn.Value);
                }
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException) {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException) {
                throw;
            }
            catch (Exception e) {
                // Errors from this read go straight to the generic translation, with no scope and
                // no error-code checks.
                DbConversions.HandleDatabaseException (e);
            }
            finally {
                ReleaseConnection (conn);
            }
        }
    }
}
