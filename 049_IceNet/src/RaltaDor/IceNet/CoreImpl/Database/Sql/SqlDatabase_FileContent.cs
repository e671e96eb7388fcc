/*
 * Reads and writes file versions and their content records in SQL Server. It lists content rows
 * with flag-driven filters, creates, updates, touches, clones and deletes file versions, reads one
 * or all versions of an object, and writes content bytes in chunks. Each method calls
 * dmBeginOperation, checks its arguments and converts string ids to numbers with
 * SqlDatabaseUtils.GetValueNum before a connection is opened. Write methods also call
 * dmBeginTransaction first. Each method opens a connection, builds its command, calls
 * dmEndOperation just before running it, and closes the connection in finally.
 * IceNetRuntimeException and DatabaseImplException pass through unchanged; any other exception
 * goes to SqlDatabaseUtils translation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
  public partial class SqlDatabase
  {
    #region Public methods

    public void FileContentGetList(FileContentFilter filter, string vaultId, DateTime changedBefore, DateTime changedAfter, string uuidParameter, string hashParameter, int maxResults, out ContentRecord[] aContents)
    {
      dmBeginOperation();

      // aContents stays null on any path that leaves before the rows are read.
      aContents = null;
      // vaultNum is only converted when the Vault flag is set. Otherwise it stays -1 and is never
      // sent. Converting before the try means a failure here leaves no connection to close.
      int vaultNum = -1;
      if ((filter & FileContentFilter.Vault) != 0)
        vaultNum = SqlDatabaseUtils.GetValueNum(vaultId, Guard.CheckDisplayName);

      SqlConnection connection = dmOpenConnection();
      try
      {
        // Clauses are collected first so that the loop below can put WHERE before the first one
        // and AND before the rest.
        List<string> filterClauses = new List<string>();
        if ((filter & FileContentFilter.Vault) != 0)
          filterClauses.Add("fc.c_vaultid = @vaultid");
        if ((filter & FileContentFilter.ChangedBefore) != 0)
          filterClauses.Add("fc.c_mdfd_on < @changed_before");
        if ((filter & FileContentFilter.ChangedAfter) != 0)
          filterClauses.Add("fc.c_mdfd_on > @changed_after");
        // WithoutFiles and WithFiles are independent flags. Setting both ANDs an IN test with a
        // NOT IN test on the same subquery, so no row can match.
        if ((filter & FileContentFilter.WithoutFiles) != 0)
          filterClauses.Add("fc.c_id NOT IN ( SELECT f.c_contentid FROM t_file f )");
        if ((filter & FileContentFilter.WithFiles) != 0)
          filterClauses.Add("fc.c_id IN ( SELECT f.c_contentid FROM t_file f )");
        // Despite the flag name, this is a LIKE match. The pattern comes from uuidParameter with a
        // trailing "*" passed through BuildLikeParameterValue, so matching depends on how that
        // helper turns the "*" into a LIKE pattern.
        if ((filter & FileContentFilter.UuidEquals) != 0)
          filterClauses.Add("fc.c_uuid LIKE @uuid_pattern");
        // This works with the ORDER BY on c_uuid and the row limit: passing the last uuid of one
        // batch returns the rows that follow it.
        if ((filter & FileContentFilter.UuidGreater) != 0)
          filterClauses.Add("fc.c_uuid > @uuid_gt");
        if ((filter & FileContentFilter.HashEquals) != 0)
          filterClauses.Add("fc.c_hash = @hash");
        if ((filter & FileContentFilter.HashStartsWith) != 0)
          filterClauses.Add("fc.c_hash LIKE @hash_pattern");

        // The column positions in this SELECT are the ordinals 0 to 12 read below, so reordering
        // columns means changing every reader call to match.
        string sql =
       @"SELECT           fc.c_id,
                 fc.c_uuid,
                 fc.c_size,
                 fc.c_hash,
                 fc.c_cryptokey,
                 fc.c_vaultid,
                 va.c_name,
                 va.c_dispname,
                 va.c_vaulttype,
                 pc.c_name,
                 fc.c_crtd_on,
                 pm.c_name,
                 fc.c_mdfd_on
FROM             t_filecontent fc
LEFT OUTER JOIN  t_partyinfo   pc ON fc.c_crtd_by = pc.c_id
LEFT OUTER JOIN  t_partyinfo   pm ON fc.c_mdfd_by = pm.c_id
LEFT OUTER JOIN  t_vault       va ON fc.c_vaultid = va.c_id
";

        // Example with two clauses: the text gains "WHERE <first>\n" and then "AND <second>\n".
        // With no clauses, no WHERE is added and every row is returned.
        for (int i = 0; i < filterClauses.Count; i++)
          sql += (i == 0 ? "WHERE " : "AND ") + filterClauses[i] + '\n';

        // SQL Server only allows OFFSET/FETCH after an ORDER BY, so this line must stay ahead of
        // the limit clause.
        sql += "ORDER BY fc.c_uuid\n";

        // A maxResults of zero or less means no limit; neither the FETCH clause nor @max_results
        // is added.
        if (maxResults > 0)
          sql += "OFFSET 0 ROWS FETCH NEXT @max_results ROWS ONLY\n";

        // Only the SQL text is logged; parameter values do not appear in it.
        wqydmc.DebugFormat("SQL:\n\n{0}", sql);

        SqlCommand command = dmPrepareCommand(connection);
        command.CommandText = sql;

        // Parameters are added under the same flag tests as the clauses, so every placeholder in
        // the text gets exactly one value. WithFiles and WithoutFiles need no parameter.
        if ((filter & FileContentFilter.Vault) != 0)
          dmCreateParameter(command, "@vaultid", wqydmd, vaultNum);
        if ((filter & FileContentFilter.ChangedBefore) != 0)
          dmCreateParameter(command, "@changed_before", wqydnl, changedBefore);
        if ((filter & FileContentFilter.ChangedAfter) != 0)
          dmCreateParameter(command, "@changed_after", wqydnl, changedAfter);
        if ((filter & FileContentFilter.UuidEquals) != 0)
          dmCreateParameter(command, "@uuid_pattern", wqydmz, BuildLikeParameterValue(uuidParameter + "*"));
        if ((filter & FileContentFilter.UuidGreater) != 0)
          dmCreateParameter(command, "@uuid_gt", wqydmz, uuidParameter);
        if ((filter & FileContentFilter.HashEquals) != 0)
          dmCreateParameter(command, "@hash", wqydna, hashParameter);
        if ((filter & FileContentFilter.HashStartsWith) != 0)
          dmCreateParameter(command, "@hash_pattern", wqydna, BuildLikeParameterValue(hashParameter + "*"));
        if (maxResults > 0)
          dmCreateParameter(command, "@max_results", wqydnn, maxResults);

        List<ContentRecord> contents = new List<ContentRecord>();

        // The command is fully built before dmEndOperation is called, and only then executed, as
        // in every method here.
        dmEndOperation(connection);

        // The reader is disposed when the using block ends, before the finally block closes the
        // connection.
        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            ContentRecord content = new ContentRecord();
            // Numeric ids are returned as strings formatted with the invariant culture, so the
            // text does not depend on the thread's culture.
            content.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            content.Uuid = reader.GetString(1);
            content.Size = reader.GetInt64(2);
            content.Hash = reader.GetString(3);
            content.CryptoKey = reader.GetString(4);
            content.VaultId = reader.GetInt32(5).ToString(CultureInfo.InvariantCulture);
            content.VaultName = reader.GetString(6);
            content.VaultDisplayName = reader.GetString(7);
            // The stored integer is mapped to the vault type by SqlDatabaseUtils.GetVaultType.
            content.VaultType = SqlDatabaseUtils.GetVaultType(reader.GetInt32(8));
            content.CreatedBy = reader.GetString(9);
            // Stored timestamps go through Utils.ConvertToUtcTime before being returned.
            content.CreatedOn = Utils.ConvertToUtcTime(reader.GetDateTime(10));
            content.ChangedBy = reader.GetString(11);
            content.ChangedOn = Utils.ConvertToUtcTime(reader.GetDateTime(12));
            contents.Add(content);
          }
        }

        // The array is built only after every row has been read, so callers never see a partial
        // result from this method.
        aContents = contents.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        // Exceptions of these two types are rethrown as they are, so they never reach the general
        // translation handler below.
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        // Runs on success and on failure alike, so the connection opened above is always passed to
        // dmCloseConnection.
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Adds a file version through up_spdm_file_create and returns the version number that the
    /// procedure assigns.
    /// </summary>
    public void FileCreate(string objId, string description, string contentId, string filename, out long fileVersion)
    {
      dmBeginOperation();

      // objId, contentId and filename are checked with an extra true argument; description is
      // checked without it.
      Guard.AssertNotNull("objId", objId, true);
      Guard.AssertNotNull("contentId", contentId, true);
      Guard.AssertNotNull("description", description);
      Guard.AssertNotNull("filename", filename, true);

      // The transaction begins only after the argument checks pass, and before the ids are
      // converted.
      dmBeginTransaction();

      int objNum = SqlDatabaseUtils.GetValueNum(objId, Guard.CheckInternalName);
      // The two ids use different checks: CheckInternalName for the object and CheckContentUuid
      // for the content.
      int contentNum = SqlDatabaseUtils.GetValueNum(contentId, Guard.CheckContentUuid);

      // fileVersion stays -1 unless the procedure completes and its output is read.
      fileVersion = -1;

      SqlConnection connection = dmOpenConnection();
      try
      {
        SqlCommand command = dmPrepareStoredProcedure(connection, "up_spdm_file_create");
        dmCreateParameter(command, "@objid", wqydmd, objNum);
        dmCreateParameter(command, "@descr", wqydmh, description);
        dmCreateParameter(command, "@contentid", wqydmd, contentNum);
        dmCreateParameter(command, "@filename", wqydnd, filename);
        // The user number and timestamp come from owrnrm, not from the caller.
        dmCreateParameter(command, "@userid", wqydmd, owrnrm.UserNum);
        dmCreateParameter(command, "@timestamp", wqydnl, owrnrm.Timestamp);

        SqlParameter parVersion = dmCreateOutputParameter(command, "@version", wqydnc);

        dmEndOperation(connection);

        command.ExecuteNonQuery();

        // The cast to long requires the procedure to set @version. A DBNull value makes the cast
        // throw, and that exception goes to the general translation handler.
        fileVersion = (long)parVersion.Value;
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
        // The procedure's error codes are checked in this order for a missing user, object or
        // content. ThrowTranslatedException follows for any other failure.
        SqlDatabaseUtils.TranslateException(e, "PDTX_ADM_USRID_NEX", () => dmTranslateException_NoSuchUser(e));
        SqlDatabaseUtils.TranslateException(e, "PDTX_INS_OBJCT_NEX", () => dmTranslateException_NoSuchObject(e, objId));
        SqlDatabaseUtils.TranslateException(e, "PDTX_INS_FLCNT_NEX", () => dmTranslateException_NoSuchContent(e, contentId));
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Changes the version given by fileVersion through up_spdm_file_update. Unlike FileCreate, it
    /// uses no output parameter.
    /// </summary>
    public void FileUpdate(string objId, long fileVersion, string description, string contentId, string filename)
    {
      dmBeginOperation();

      Guard.AssertNotNull("objId", objId, true);
      Guard.AssertNotNull("contentId", contentId, true);
      Guard.AssertNotNull("description", description);
      Guard.AssertNotNull("filename", filename, true);

      dmBeginTransaction();

      int objNum = SqlDatabaseUtils.GetValueNum(objId, Guard.CheckInternalName);
      int contentNum = SqlDatabaseUtils.GetValueNum(contentId, Guard.CheckContentUuid);

      SqlConnection connection = dmOpenConnection();
      try
      {
        SqlCommand command = dmPrepareStoredProcedure(connection, "up_spdm_file_update");
        dmCreateParameter(command, "@objid", wqydmd, objNum);
        // Here @version is an input that selects which existing version the procedure changes.
        dmCreateParameter(command, "@version", wqydnc, fileVersion);
        dmCreateParameter(command, "@userid", wqydmd, owrnrm.UserNum);
        dmCreateParameter(command, "@timestamp", wqydnl, owrnrm.Timestamp);
        dmCreateParameter(command, "@descr", wqydmh, description);
        dmCreateParameter(command, "@contentid", wqydmd, contentNum);
        dmCreateParameter(command, "@filename", wqydnd, filename);

        dmEndOperation(connection);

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
      catch (Exception e)
      {
        // Uses the same three error-code mappings as FileCreate.
        SqlDatabaseUtils.TranslateException(e, "PDTX_ADM_USRID_NEX", () => dmTranslateException_NoSuchUser(e));
        SqlDatabaseUtils.TranslateException(e, "PDTX_INS_OBJCT_NEX", () => dmTranslateException_NoSuchObject(e, objId));
        SqlDatabaseUtils.TranslateException(e, "PDTX_INS_FLCNT_NEX", () => dmTranslateException_NoSuchContent(e, contentId));
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Sends only the object, the version, the current user and the timestamp to
    /// up_spdm_file_touch; no description, content or filename is passed.
    /// </summary>
    public void FileTouch(string objId, long fileVersion)
    {
      dmBeginOperation();

      Guard.AssertNotNull("objId", objId, true);

      dmBeginTransaction();

      int objNum = SqlDatabaseUtils.GetValueNum(objId, Guard.CheckInternalName);

      SqlConnection connection = dmOpenConnection();
      try
      {
        SqlCommand command = dmPrepareStoredProcedure(connection, "up_spdm_file_touch");
        dmCreateParameter(command, "@objid", wqydmd, objNum);
        dmCreateParameter(command, "@version", wqydnc, fileVersion);
        dmCreateParameter(command, "@userid", wqydmd, owrnrm.UserNum);
        dmCreateParameter(command, "@timestamp", wqydnl, owrnrm.Timestamp);

        dmEndOperation(connection);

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
      catch (Exception e)
      {
        // No content is involved, so only the missing-user and missing-object codes are mapped.
        SqlDatabaseUtils.TranslateException(e, "PDTX_ADM_USRID_NEX", () => dmTranslateException_NoSuchUser(e));
        SqlDatabaseUtils.TranslateException(e, "PDTX_INS_OBJCT_NEX", () => dmTranslateException_NoSuchObject(e, objId));
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Copies every version row of one object to another in a single INSERT ... SELECT. If the
    /// source object has no rows, nothing is inserted and no error is raised.
    /// </summary>
    public void FileClone(string fromObjId, string toObjId)
    {
      dmBeginOperation();

      Guard.AssertNotNull("fromObjId", fromObjId, true);
      Guard.AssertNotNull("toObjId", toObjId, true);

      dmBeginTransaction();

      int fromObjNum = SqlDatabaseUtils.GetValueNum(fromObjId, Guard.CheckInternalName);
      int toObjNum = SqlDatabaseUtils.GetValueNum(toObjId, Guard.CheckInternalName);

      SqlConnection connection = dmOpenConnection();
      try
      {
        // Version numbers, descriptions, content ids and filenames are copied unchanged, so both
        // objects refer to the same content rows. The creator and modifier are set to the current
        // user, and both dates are set to one timestamp.
        string sql =
       @"INSERT INTO t_file (c_objid,   c_version,   c_descr,   c_contentid,   c_filename, c_crtd_by, c_crtd_on,   c_mdfd_by, c_mdfd_on  )
SELECT             @toobjid, f.c_version, f.c_descr, f.c_contentid, f.c_filename, @userid,   @timestamp,  @userid,   @timestamp
FROM        t_file f
WHERE       f.c_objid = @fromobjid";

        SqlCommand command = dmPrepareCommand(connection);
        command.CommandText = sql;
        dmCreateParameter(command, "@fromobjid", wqydmd, fromObjNum);
        dmCreateParameter(command, "@toobjid", wqydmd, toObjNum);
        dmCreateParameter(command, "@userid", wqydmd, owrnrm.UserNum);
        dmCreateParameter(command, "@timestamp", wqydnl, owrnrm.Timestamp);

        dmEndOperation(connection);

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
      catch (Exception e)
      {
        // Unlike the procedure-based writes, this method maps no specific error codes; every other
        // failure goes straight to ThrowTranslatedException.
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Deletes through up_spdm_file_delete using only the object number; no version is passed.
    /// </summary>
    public void FileDelete(string objId)
    {
      dmBeginOperation();

      Guard.AssertNotNull("objId", objId, true);

      dmBeginTransaction();

      int objNum = SqlDatabaseUtils.GetValueNum(objId, Guard.CheckInternalName);

      SqlConnection connection = dmOpenConnection();
      try
      {
        SqlCommand command = dmPrepareStoredProcedure(connection, "up_spdm_file_delete");
        dmCreateParameter(command, "@objid", wqydmd, objNum);

        dmEndOperation(connection);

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
      catch (Exception e)
      {
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Deletes one version row with inline SQL. The row count from ExecuteNonQuery is ignored, so a
    /// version that does not exist deletes nothing and raises no error.
    /// </summary>
    public void FileDeleteVersion(string objId, long fileVersion)
    {
      dmBeginOperation();

      Guard.AssertNotNull("objId", objId, true);

      dmBeginTransaction();

      int objNum = SqlDatabaseUtils.GetValueNum(objId, Guard.CheckInternalName);

      SqlConnection connection = dmOpenConnection();
      try
      {
        SqlCommand command = dmPrepareCommand(connection);
        command.CommandText = "DELETE FROM t_file WHERE c_objid = @objid AND c_version = @version";
        dmCreateParameter(command, "@objid", wqydmd, objNum);
        dmCreateParameter(command, "@version", wqydnc, fileVersion);

        dmEndOperation(connection);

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
      catch (Exception e)
      {
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Reads one version through output parameters of up_spdm_file_getversion. Being a read, it
    /// starts no transaction.
    /// </summary>
    public void FileGetVersion(string objId, long version, out bool isFound, out ContentVersionRecord sVersion)
    {
      dmBeginOperation();

      Guard.AssertNotNull("objId", objId, true);

      int objNum = SqlDatabaseUtils.GetValueNum(objId, Guard.CheckInternalName);

      isFound = false;
      // sVersion is never null, even when nothing is found; its fields are only filled when
      // isFound is true.
      sVersion = new ContentVersionRecord();

      SqlConnection connection = dmOpenConnection();
      try
      {
        SqlCommand command = dmPrepareStoredProcedure(connection, "up_spdm_file_getversion");
        dmCreateParameter(command, "@objid", wqydmd, objNum);
        dmCreateParameter(command, "@version", wqydnc, version);

        // @is_version is the indicator used below: a DBNull value there means no such version.
        SqlParameter parVersion = dmCreateOutputParameter(command, "@is_version", wqydnc);
        SqlParameter parDescription = dmCreateOutputParameter(command, "@descr", wqydmh);
        SqlParameter parVaultId = dmCreateOutputParameter(command, "@vaultid", wqydmd);
        SqlParameter parVaultName = dmCreateOutputParameter(command, "@vaultname", wqydme);
        SqlParameter parVaultDisplayName = dmCreateOutputParameter(command, "@vaultdispname", wqydmf);
        SqlParameter parVaultType = dmCreateOutputParameter(command, "@vaulttype", wqydmw);
        SqlParameter parContentId = dmCreateOutputParameter(command, "@contentid", wqydmd);
        SqlParameter parContentUuid = dmCreateOutputParameter(command, "@fileuuid", wqydmz);
        SqlParameter parFilename = dmCreateOutputParameter(command, "@filename", wqydnd);
        SqlParameter parSize = dmCreateOutputParameter(command, "@size", wqydmy);
        SqlParameter parHash = dmCreateOutputParameter(command, "@hash", wqydna);
        SqlParameter parCreatedBy = dmCreateOutputParameter(command, "@crtd_by", wqydmr);
        SqlParameter parCreatedOn = dmCreateOutputParameter(command, "@crtd_on", wqydnl);
        SqlParameter parChangedBy = dmCreateOutputParameter(command, "@mdfd_by", wqydmr);
        SqlParameter parChangedOn = dmCreateOutputParameter(command, "@mdfd_on", wqydnl);

        dmEndOperation(connection);

        command.ExecuteNonQuery();

        // Example: for an object whose versions are 1 and 2, asking for version 5 leaves
        // @is_version as DBNull, so isFound is false and sVersion keeps its default fields.
        isFound = parVersion.Value != DBNull.Value;
        if (isFound)
        {
          sVersion.ObjectId = objId;
          sVersion.Version = (long)parVersion.Value;
          sVersion.Description = (string)parDescription.Value;
          // Integer ids are returned as invariant-culture strings, the same way FileContentGetList
          // returns them.
          sVersion.VaultId = ((int)parVaultId.Value).ToString(CultureInfo.InvariantCulture);
          sVersion.VaultName = (string)parVaultName.Value;
          sVersion.VaultDisplayName = (string)parVaultDisplayName.Value;
          sVersion.VaultType = SqlDatabaseUtils.GetVaultType((int)parVaultType.Value);
          sVersion.ContentId = ((int)parContentId.Value).ToString(CultureInfo.InvariantCulture);
          sVersion.ContentUuid = (string)parContentUuid.Value;
          sVersion.FileName = (string)parFilename.Value;
          sVersion.ContentSize = (long)parSize.Value;
          sVersion.ContentHash = (string)parHash.Value;
          sVersion.CreatedBy = (string)parCreatedBy.Value;
          // Both dates go through Utils.ConvertToUtcTime, as in the list methods.
          sVersion.CreatedOn = Utils.ConvertToUtcTime((DateTime)parCreatedOn.Value);
          sVersion.ChangedBy = (string)parChangedBy.Value;
          sVersion.ChangedOn = Utils.ConvertToUtcTime((DateTime)parChangedOn.Value);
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
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    /// <summary>
    /// Returns every version row that up_spdm_file_getversions yields for the object, in the order
    /// the procedure returns them.
    /// </summary>
    public void FileGetVersions(string objId, out ContentVersionRecord[] aVersions)
    {
      dmBeginOperation();

      Guard.AssertNotNull("objId", objId, true);

      int objNum = SqlDatabaseUtils.GetValueNum(objId, Guard.CheckInternalName);

      List<ContentVersionRecord> versions = new List<ContentVersionRecord>();

      SqlConnection connection = dmOpenConnection();
      try
      {
        SqlCommand command = dmPrepareStoredProcedure(connection, "up_spdm_file_getversions");
        dmCreateParameter(command, "@objid", wqydmd, objNum);

        dmEndOperation(connection);

        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            // The reader ordinals 0 to 14 must match the column order of the procedure's result
            // set.
            ContentVersionRecord version = new ContentVersionRecord();
            // ObjectId is taken from the argument, not from the result set.
            version.ObjectId = objId;
            version.Version = reader.GetInt64(0);
            version.Description = reader.GetString(1);
            version.VaultId = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
            version.VaultName = reader.GetString(3);
            version.VaultDisplayName = reader.GetString(4);
            version.VaultType = SqlDatabaseUtils.GetVaultType(reader.GetInt32(5));
            version.ContentId = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
            version.ContentUuid = reader.GetString(7);
            version.FileName = reader.GetString(8);
            version.ContentSize = reader.GetInt64(9);
            version.ContentHash = reader.GetString(10);
            version.CreatedBy = reader.GetString(11);
            version.CreatedOn = Utils.ConvertToUtcTime(reader.GetDateTime(12));
            version.ChangedBy = reader.GetString(13);
            version.ChangedOn = Utils.ConvertToUtcTime(reader.GetDateTime(14));
            versions.Add(version);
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
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }

      // The array is built after the finally block, from the list filled inside the try.
      aVersions = versions.ToArray();
    }

    /// <summary>
    /// Replaces the stored bytes for a content id. It first sets the row to an empty binary value,
    /// then appends the data in chunks. An empty aContent leaves the row empty.
    /// </summary>
    public void FileContentWriteBlob(string id, byte[] aContent)
    {
      dmBeginOperation();

      Guard.AssertNotNull("id", id, true);
      Guard.AssertNotNull("aContent", aContent);

      dmBeginTransaction();

      int contentNum = SqlDatabaseUtils.GetValueNum(id, Guard.CheckContentUuid);

      SqlConnection connection = dmOpenConnection();
      try
      {
        // The row is inserted or reset to an empty VARBINARY(MAX) rather than NULL, because SQL
        // Server's .WRITE cannot be used on a NULL column. Resetting also discards any earlier
        // bytes before appending.
        const string sSql1 =
       @"IF NOT EXISTS (SELECT * FROM t_dbfcontent WHERE c_contentid = @id)
    INSERT INTO t_dbfcontent (c_contentid, c_content) VALUES (@id, CAST('' AS VARBINARY(MAX)))
ELSE
    UPDATE t_dbfcontent SET c_content = CAST('' AS VARBINARY(MAX)) WHERE c_contentid = @id";

        SqlCommand command = dmPrepareCommand(connection);
        command.CommandText = sSql1;
        dmCreateParameter(command, "@id", wqydmd, contentNum);

        dmEndOperation(connection);

        // This statement must finish before the append loop, or the chunks would be added to the
        // old value.
        command.ExecuteNonQuery();

        // Example: 150000 bytes are written as chunks of 65536, 65536 and 18928 bytes, which takes
        // three executions of command2.
        const int cBufferSize = 65536;
        // A NULL offset makes .WRITE append @buffer to the end of the current value; the length
        // argument is then ignored.
        const string sSql2 = "UPDATE t_dbfcontent SET c_content.WRITE(@buffer, NULL, NULL) WHERE c_contentid = @id";
        SqlCommand command2 = dmPrepareCommand(connection);
        command2.CommandText = sSql2;
        dmCreateParameter(command2, "@id", wqydmd, contentNum);
        // One command and one parameter are reused for every chunk; only the parameter value
        // changes between executions.
        SqlParameter parContent = dmCreateParameter(command2, "@buffer", wqydnq, null);

        using (MemoryStream memStream = new MemoryStream(aContent))
        {
          using (BinaryReader reader = new BinaryReader(memStream))
          {
            byte[] buffer;
            // ReadBytes returns fewer bytes than requested for the last chunk and an empty array
            // once the stream is used up, which ends the loop.
            while ((buffer = reader.ReadBytes(cBufferSize)).Length > 0)
            {
              parContent.Value = buffer;
              command2.ExecuteNonQuery();
            }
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
        SqlDatabaseUtils.ThrowTranslatedException(e);
      }
      finally
      {
        dmCloseConnection(connection);
      }
    }

    #endregion
  }
}
