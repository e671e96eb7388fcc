/*
 * Runs the file and file-content operations of CDatabase against PostgreSQL through Npgsql. Each
 * public method passes its arguments with their names to qwqhki helpers, turns string ids into
 * ints with ktayok.fubqht, takes a connection from CreateConnectionInternally, builds a command,
 * binds parameters, executes it, and hands the connection to ReleaseConnectionInternally in a
 * finally block. The fubqht error callbacks are created on first use and stored in
 * CDatabase.avulpx fields, so later calls reuse them. Every writing method calls
 * NotifyDbModification before it converts ids or opens the connection, and stamps rows with the
 * user id and timestamp from the shared updateContext. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged, and any other exception goes to ktayok helpers.
 */
using Npgsql;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;


namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
  /// <summary>
  /// Implementation class for IDatabase services.
  /// </summary>
  public partial class CDatabase : IDatabase, ICommandFactory
  {
    // File services
    public void FileContentGetList(FileContentFilter filter, string vaultId, DateTime changedBefore, DateTime changedAfter, string uuidParameter, string hashParameter, int maxResults, out ContentRecord[] aContents)
    {
      TraceFncApi();

      // An out parameter must be assigned on every path, so it starts as null and stays null if an
      // exception reaches the general handler and that handler returns.
      aContents = null;

      // The -1 is only a placeholder: it is never bound, because @vaultid is added only when the
      // Vault flag is set, and then fubqht has replaced it.
      int nVaultId = -1;
      if (filter.HasFlag(FileContentFilter.Vault))
      {
        // The vault id is converted before any connection exists. If it cannot be converted, the
        // cached callback raises database error 4500 with the value and the exception.
        nVaultId = ktayok.fubqht(vaultId,
          CDatabase.avulpx.vdaomc ?? (CDatabase.avulpx.vdaomc = new ktayok.pbgcir((v, e) => ExceptionHelper.ThrowDatabaseError4500(e, v))));
      }

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        // Each set flag adds one clause here and binds its parameter further down. The two flag
        // checks must stay in step, or the command refers to a parameter that was never bound.
        var aClauses = new List<string>();
        if (filter.HasFlag(FileContentFilter.Vault))
        {
          aClauses.Add("fc.c_vaultid = @vaultid");
        }
        if (filter.HasFlag(FileContentFilter.ChangedBefore))
        {
          aClauses.Add("fc.c_mdfd_on < @changed_before");
        }
        if (filter.HasFlag(FileContentFilter.ChangedAfter))
        {
          aClauses.Add("fc.c_mdfd_on > @changed_after");
        }
        if (filter.HasFlag(FileContentFilter.NotReferenced))
        {
          // This clause and the Referenced clause use the same subquery and need no parameter. If
          // both flags are set, the result is always empty, since an id cannot be both in and not
          // in the same set.
          aClauses.Add("fc.c_id NOT IN ( SELECT f.c_contentid FROM t_file f )");
        }
        if (filter.HasFlag(FileContentFilter.Referenced))
        {
          aClauses.Add("fc.c_id IN ( SELECT f.c_contentid FROM t_file f )");
        }
        if (filter.HasFlag(FileContentFilter.UuidStartsWith))
        {
          aClauses.Add("fc.c_uuid LIKE @uuid_pattern");
        }
        // With ORDER BY fc.c_uuid and maxResults, passing the last uuid of one page here returns
        // the rows of the next page.
        if (filter.HasFlag(FileContentFilter.UuidGreaterThan))
        {
          aClauses.Add("fc.c_uuid > @uuid_gt");
        }
        if (filter.HasFlag(FileContentFilter.HashEquals))
        {
          aClauses.Add("fc.c_hash = @hash");
        }
        if (filter.HasFlag(FileContentFilter.HashStartsWith))
        {
          aClauses.Add("fc.c_hash LIKE @hash_pattern");
        }

        // The select list fixes the column ordinals read below: 0 to 4 come from the content, 5 to
        // 8 from the vault, and 9 to 12 are creator name, creation time, modifier name and
        // modification time. t_partyinfo is joined twice, once as creator and once as modifier.
        string sSql = @"SELECT           fc.c_id,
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
        // The first clause gets WHERE and each later one gets AND. For example, Vault plus
        // HashEquals appends "WHERE fc.c_vaultid = @vaultid" and then "AND fc.c_hash = @hash". No
        // flags means no WHERE, so every content row is selected.
        for (int i = 0; i < aClauses.Count; i++)
        {
          sSql += (i == 0 ? "WHERE " : "AND ") + aClauses[i] + "\n";
        }
        sSql += "ORDER BY fc.c_uuid\n"; // Always for deterministic paging.

        // A maxResults of zero or less means no row limit, and then no @max_results parameter is
        // bound either.
        if (maxResults > 0)
        {
          sSql += "FETCH FIRST @max_results ROWS ONLY\n";
        }

        // Only the SQL text is logged. The filter values travel as parameters and do not appear in
        // it.
        CDatabase.logger.DebugFormat("SQL:\n\n{0}", sSql);

        NpgsqlCommand oSelectCommand = CreateBlankSqlCommand(oConnection);
        oSelectCommand.CommandText = sSql;

        if (filter.HasFlag(FileContentFilter.Vault))
        {
          AddInputParam(oSelectCommand, "vaultid", IntegerParam1, nVaultId);
        }
        if (filter.HasFlag(FileContentFilter.ChangedBefore))
        {
          AddInputParam(oSelectCommand, "changed_before", TimestampParam2, changedBefore);
        }
        if (filter.HasFlag(FileContentFilter.ChangedAfter))
        {
          AddInputParam(oSelectCommand, "changed_after", TimestampParam2, changedAfter);
        }
        if (filter.HasFlag(FileContentFilter.UuidStartsWith))
        {
          // A "*" is appended to uuidParameter before BuildLikeParameterValue, and the result is
          // bound as the LIKE pattern. The hash prefix filter below does the same.
          AddInputParam(oSelectCommand, "uuid_pattern", Varchar64Param3, BuildLikeParameterValue(uuidParameter + "*"));
        }
        if (filter.HasFlag(FileContentFilter.UuidGreaterThan))
        {
          // For the greater-than filter the uuid is bound as given, with no pattern handling.
          AddInputParam(oSelectCommand, "uuid_gt", Varchar64Param3, uuidParameter);
        }
        if (filter.HasFlag(FileContentFilter.HashEquals))
        {
          AddInputParam(oSelectCommand, "hash", Varchar40Param, hashParameter);
        }
        if (filter.HasFlag(FileContentFilter.HashStartsWith))
        {
          AddInputParam(oSelectCommand, "hash_pattern", Varchar40Param, BuildLikeParameterValue(hashParameter + "*"));
        }

        if (maxResults > 0)
        {
          AddInputParam(oSelectCommand, "max_results", IntegerParam4, maxResults);
        }

        var aContentList = new List<ContentRecord>();
        // The connection is opened only after the SQL and all its parameters are in place.
        OpenConnectionInternally(oConnection);
        using (var oReader = oSelectCommand.ExecuteReader(CommandBehavior.Default))
        {
          while (oReader.Read())
          {
            var oContentRecord = new ContentRecord();
            // Integer ids are returned as invariant-culture strings, so 42 becomes "42" whatever
            // the thread culture is.
            oContentRecord.Id = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            oContentRecord.Uuid = oReader.GetString(1);
            oContentRecord.Size = oReader.GetInt64(2);
            oContentRecord.Hash = oReader.GetString(3);
            oContentRecord.CryptoKey = oReader.GetString(4);

            oContentRecord.VaultId = oReader.GetInt32(5).ToString(CultureInfo.InvariantCulture);
            oContentRecord.VaultName = oReader.GetString(6);
            oContentRecord.VaultDisplayName = oReader.GetString(7);
            // The stored vault type integer is mapped through ktayok.fubqhs. The timestamps below
            // go through qwqhkk.pypmtc before they are stored on the record.
            oContentRecord.VaultType = ktayok.fubqhs(oReader.GetInt32(8));

            oContentRecord.CreatedBy = oReader.GetString(9);
            oContentRecord.CreatedOn = qwqhkk.pypmtc(oReader.GetDateTime(10));
            oContentRecord.ChangedBy = oReader.GetString(11);
            oContentRecord.ChangedOn = qwqhkk.pypmtc(oReader.GetDateTime(12));

            aContentList.Add(oContentRecord);
          }
        }

        // The array is built only after the reader is exhausted, so callers never see a partly
        // filled out value from a successful query.
        aContents = aContentList.ToArray();
      }
      catch (IceNetRuntimeException)
      {
        // Exceptions of these two types are already in the program's own form and are rethrown
        // unchanged. Anything else goes to ktayok.fubqib.
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        // The connection is released on success and on every exception path.
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Adds a file entry for an object by calling up_spdm_file_create with the object, description,
    /// content id, file name, and the current user and timestamp. The version number it gets back
    /// through the p_version output parameter is returned in fileVersion.
    /// </summary>
    public void FileCreate(string objId, string description, string contentId, string filename, out long fileVersion)
    {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);
      qwqhki.cwiber(snuwen: "contentId", sSet: contentId, egvkei: true);

      qwqhki.cwibeq(snuwen: "description", pcuipa: description);
      qwqhki.cwiber(snuwen: "filename", sSet: filename, egvkei: true);

      // The notification happens after the argument calls and before the id conversions, so it
      // still fires when a conversion then fails.
      NotifyDbModification();

      // The qwqhki.cwibgb callback used for a bad objId here is the same one the catch block uses
      // for PDTX_INS_OBJCT_NEX. An unconvertible id and an object the server cannot find are
      // therefore reported the same way.
      int nObjId = ktayok.fubqht(objId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      int nContentId = ktayok.fubqht(contentId,
        CDatabase.avulpx.vdaomd ?? (CDatabase.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      // It keeps -1 only if an exception reaches the general handler and that handler returns.
      fileVersion = -1;

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        NpgsqlCommand oCommand = CreateSqlCommand(oConnection, "up_spdm_file_create");

        AddInputParam(oCommand, "p_objid", IntegerParam1, nObjId);
        AddInputParam(oCommand, "p_descr", Varchar256Param2, description);

        AddInputParam(oCommand, "p_contentid", IntegerParam1, nContentId);
        AddInputParam(oCommand, "p_filename", Varchar256Param8, filename);

        AddInputParam(oCommand, "p_userid", IntegerParam1, updateContext.UserIdInteger);
        AddInputParam(oCommand, "p_timestamp", TimestampParam2, updateContext.Timestamp);

        // The output parameter's Value is read after ExecuteNonQuery and cast straight to long, so
        // it relies on the routine filling p_version.
        var oVersionParameter = AddOutputParam(oCommand, "p_version", BigintParam2);

        OpenConnectionInternally(oConnection);
        oCommand.ExecuteNonQuery();

        fileVersion = (long)oVersionParameter.Value;
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception oException)
      {
        // Each fubqia call pairs one error code text with a callback. The callbacks report the
        // update context's user name, the objId, or the contentId. Whatever these three calls do
        // not handle falls to fubqib.
        ktayok.fubqia(oException, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(oException, updateContext.UserName));
        ktayok.fubqia(oException, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(oException, objId));
        ktayok.fubqia(oException, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(oException, contentId));

        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Calls up_spdm_file_update for the row picked by objId and fileVersion, passing the new
    /// description, content id and file name with the current user and timestamp. Parameters are
    /// bound by name, so their order differs from FileCreate without effect.
    /// </summary>
    public void FileUpdate(string objId, long fileVersion, string description, string contentId, string filename) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);
      qwqhki.cwiber(snuwen: "contentId", sSet: contentId, egvkei: true);

      qwqhki.cwibeq(snuwen: "description", pcuipa: description);
      qwqhki.cwiber(snuwen: "filename", sSet: filename, egvkei: true);

      NotifyDbModification();

      int nObjId = ktayok.fubqht(objId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      int nContentId = ktayok.fubqht(contentId,
        CDatabase.avulpx.vdaomd ?? (CDatabase.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        NpgsqlCommand oCommand = CreateSqlCommand(oConnection, "up_spdm_file_update");

        AddInputParam(oCommand, "p_objid", IntegerParam1, nObjId);
        AddInputParam(oCommand, "p_version", BigintParam2, fileVersion);

        AddInputParam(oCommand, "p_userid", IntegerParam1, updateContext.UserIdInteger);
        AddInputParam(oCommand, "p_timestamp", TimestampParam2, updateContext.Timestamp);

        AddInputParam(oCommand, "p_descr", Varchar256Param2, description);

        AddInputParam(oCommand, "p_contentid", IntegerParam1, nContentId);
        AddInputParam(oCommand, "p_filename", Varchar256Param8, filename);

        OpenConnectionInternally(oConnection);
        oCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception oException)
      {
        // The same three error codes as in FileCreate are mapped, to the same callbacks.
        ktayok.fubqia(oException, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(oException, updateContext.UserName));
        ktayok.fubqia(oException, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(oException, objId));
        ktayok.fubqia(oException, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(oException, contentId));

        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Calls up_spdm_file_touch with only the object, version, user and timestamp, leaving
    /// description, content and file name out of the call. Because no content id is involved, only
    /// the user and object error codes are mapped.
    /// </summary>
    public void FileTouch(string objId, long fileVersion) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      NotifyDbModification();

      int nObjId = ktayok.fubqht(objId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        NpgsqlCommand oCommand = CreateSqlCommand(oConnection, "up_spdm_file_touch");

        AddInputParam(oCommand, "p_objid", IntegerParam1, nObjId);
        AddInputParam(oCommand, "p_version", BigintParam2, fileVersion);

        AddInputParam(oCommand, "p_userid", IntegerParam1, updateContext.UserIdInteger);
        AddInputParam(oCommand, "p_timestamp", TimestampParam2, updateContext.Timestamp);

        OpenConnectionInternally(oConnection);
        oCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception oException)
      {
        ktayok.fubqia(oException, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(oException, updateContext.UserName));
        ktayok.fubqia(oException, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(oException, objId));

        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Copies every t_file row of fromObjId to toObjId with one INSERT ... SELECT. Version,
    /// description, content id and file name are kept, while creator, modifier and both times
    /// become the current user and timestamp. Both objects then point at the same content rows, and
    /// no blob data is copied. A source with no rows inserts nothing and raises nothing.
    /// </summary>
    public void FileClone(string fromObjId, string toObjId) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "fromObjId", sSet: fromObjId, egvkei: true);
      qwqhki.cwiber(snuwen: "toObjId", sSet: toObjId, egvkei: true);

      NotifyDbModification();

      int nFromObjId = ktayok.fubqht(fromObjId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      // Both ids use the same cached callback, so a bad id on either side is reported through
      // qwqhki.cwibgb.
      int nToObjId = ktayok.fubqht(toObjId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        string sSql =
@"INSERT INTO t_file (c_objid,   c_version,   c_descr,   c_contentid,   c_filename, c_crtd_by, c_crtd_on,   c_mdfd_by, c_mdfd_on  )
SELECT             @toobjid, f.c_version, f.c_descr, f.c_contentid, f.c_filename, @userid,   @timestamp,  @userid,   @timestamp
FROM        t_file f
WHERE       f.c_objid = @fromobjid";
        NpgsqlCommand oCommand = CreateBlankSqlCommand(oConnection);
        oCommand.CommandText = sSql;

        AddInputParam(oCommand, "@fromobjid", IntegerParam1, nFromObjId);
        AddInputParam(oCommand, "@toobjid", IntegerParam1, nToObjId);
        // The SQL uses @userid and @timestamp twice each, once for creation and once for
        // modification, but each is bound only once.
        AddInputParam(oCommand, "@userid", IntegerParam1, updateContext.UserIdInteger);
        AddInputParam(oCommand, "@timestamp", TimestampParam2, updateContext.Timestamp);

        OpenConnectionInternally(oConnection);
        oCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Calls up_spdm_file_delete with the object id alone. No version is passed, and unlike create,
    /// update and touch, no error codes are mapped before fubqib.
    /// </summary>
    public void FileDelete(string objId) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      NotifyDbModification();

      int nObjId = ktayok.fubqht(objId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        NpgsqlCommand oCommand = CreateSqlCommand(oConnection, "up_spdm_file_delete");

        AddInputParam(oCommand, "p_objid", IntegerParam1, nObjId);

        OpenConnectionInternally(oConnection);
        oCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Removes exactly one version with inline SQL matching both object id and version. The
    /// affected-row count from ExecuteNonQuery is not read, so a version that does not exist is
    /// deleted silently.
    /// </summary>
    public void FileDeleteVersion(string objId, long fileVersion) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      NotifyDbModification();

      int nObjId = ktayok.fubqht(objId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        NpgsqlCommand oCommand = CreateBlankSqlCommand(oConnection);
        oCommand.CommandText = "DELETE FROM t_file WHERE c_objid = @p_objid AND c_version = @p_version";

        AddInputParam(oCommand, "p_objid", IntegerParam1, nObjId);
        AddInputParam(oCommand, "p_version", BigintParam2, fileVersion);

        OpenConnectionInternally(oConnection);
        oCommand.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Reads one version through up_spdm_file_getversion, which returns all its fields as output
    /// parameters rather than as a result set.
    /// </summary>
    public void FileGetVersion(string objId, long version, out bool isFound, out ContentVersionRecord sVersion) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      int nObjId = ktayok.fubqht(objId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      isFound = false;
      // sVersion stays the default record whenever the version is not found or a handled exception
      // returns.
      sVersion = default(ContentVersionRecord);

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        NpgsqlCommand oCommand = CreateSqlCommand(oConnection, "up_spdm_file_getversion");

        AddInputParam(oCommand, "p_objid", IntegerParam1, nObjId);
        AddInputParam(oCommand, "p_version", BigintParam2, version);

        // The output parameter types set here determine the types of the Value objects, and the
        // direct casts below, such as (int) for p_vaultid and (long) for p_size, depend on them
        // matching.
        var oIsVersionParameter = AddOutputParam(oCommand, "p_is_version", BigintParam2);
        var oDescriptionParameter = AddOutputParam(oCommand, "p_descr", Varchar256Param2);
        var oVaultIdParameter = AddOutputParam(oCommand, "p_vaultid", IntegerParam1);
        var oVaultNameParameter = AddOutputParam(oCommand, "p_vaultname", Varchar128Param1);
        var oVaultDispNameParameter = AddOutputParam(oCommand, "p_vaultdispname", Varchar64Param1);
        var oVaultTypeParameter = AddOutputParam(oCommand, "p_vaulttype", IntegerParam2);
        var oContentIdParameter = AddOutputParam(oCommand, "p_contentid", IntegerParam1);
        var oUuIdParameter = AddOutputParam(oCommand, "p_fileuuid", Varchar64Param3);
        var oFilenameParameter = AddOutputParam(oCommand, "p_filename", Varchar256Param8);
        var oSizeParameter = AddOutputParam(oCommand, "p_size", BigintParam1);
        var oHashParameter = AddOutputParam(oCommand, "p_hash", Varchar40Param);
        var oCrtdByParameter = AddOutputParam(oCommand, "p_crtd_by", Varchar128Param2);
        var oCrtdOnParameter = AddOutputParam(oCommand, "p_crtd_on", TimestampParam2);
        var oMdfdByParameter = AddOutputParam(oCommand, "p_mdfd_by", Varchar128Param2);
        var oMdfdOnParameter = AddOutputParam(oCommand, "p_mdfd_on", TimestampParam2);

        OpenConnectionInternally(oConnection);
        oCommand.ExecuteNonQuery();

        // A DBNull in p_is_version means no such version, and then no other output is read.
        // Otherwise the version number is taken from p_is_version and not from the requested
        // value.
        isFound = !Convert.IsDBNull(oIsVersionParameter.Value);
        if (isFound)
        {
          // ObjectId is copied from the caller's string, not read back from the database.
          sVersion.ObjectId = objId;
          sVersion.Version = (long)oIsVersionParameter.Value;
          sVersion.Description = (string)oDescriptionParameter.Value;
          sVersion.VaultId = ((int)oVaultIdParameter.Value).ToString(CultureInfo.InvariantCulture);
          sVersion.VaultName = (string)oVaultNameParameter.Value;
          sVersion.VaultDisplayName = (string)oVaultDispNameParameter.Value;
          sVersion.VaultType = ktayok.fubqhs((int)oVaultTypeParameter.Value);
          sVersion.ContentId = ((int)oContentIdParameter.Value).ToString(CultureInfo.InvariantCulture);
          sVersion.ContentUuid = (string)oUuIdParameter.Value;
          sVersion.FileName = (string)oFilenameParameter.Value;
          sVersion.ContentSize = (long)oSizeParameter.Value;
          sVersion.ContentHash = (string)oHashParameter.Value;

          sVersion.CreatedBy = (string)oCrtdByParameter.Value;
          sVersion.CreatedOn = qwqhkk.pypmtc((DateTime)oCrtdOnParameter.Value);
          sVersion.ChangedBy = (string)oMdfdByParameter.Value;
          sVersion.ChangedOn = qwqhkk.pypmtc((DateTime)oMdfdOnParameter.Value);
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
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Lists all versions of an object from the rows returned by up_spdm_file_getversions. Each row
    /// is read by ordinal, columns 0 to 14, in the order of the fields of ContentVersionRecord set
    /// below. An object with no versions yields an empty array, not null.
    /// </summary>
    public void FileGetVersions(string objId, out ContentVersionRecord[] aVersions) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      int nObjId = ktayok.fubqht(objId,
        CDatabase.avulpx.vdaolu ?? (CDatabase.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      var aVersionList = new List<ContentVersionRecord>();
      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        NpgsqlCommand oCommand = CreateSqlCommand(oConnection, "up_spdm_file_getversions");
        AddInputParam(oCommand, "p_objid", IntegerParam1, nObjId);
        OpenConnectionInternally(oConnection);

        using (var oReader = oCommand.ExecuteReader(CommandBehavior.Default))
        {
          while (oReader.Read())
          {
            var oContentVersionRecord = new ContentVersionRecord();
            oContentVersionRecord.ObjectId = objId;
            oContentVersionRecord.Version = oReader.GetInt64(0);
            oContentVersionRecord.Description = oReader.GetString(1);
            // The vault id and content id are converted to invariant-culture strings, just as in
            // FileContentGetList.
            oContentVersionRecord.VaultId = oReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
            oContentVersionRecord.VaultName = oReader.GetString(3);
            oContentVersionRecord.VaultDisplayName = oReader.GetString(4);
            oContentVersionRecord.VaultType = ktayok.fubqhs(oReader.GetInt32(5));
            oContentVersionRecord.ContentId = oReader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
            oContentVersionRecord.ContentUuid = oReader.GetString(7);
            oContentVersionRecord.FileName = oReader.GetString(8);
            oContentVersionRecord.ContentSize = oReader.GetInt64(9);
            oContentVersionRecord.ContentHash = oReader.GetString(10);
            oContentVersionRecord.CreatedBy = oReader.GetString(11);
            oContentVersionRecord.CreatedOn = qwqhkk.pypmtc(oReader.GetDateTime(12));
            oContentVersionRecord.ChangedBy = oReader.GetString(13);
            oContentVersionRecord.ChangedOn = qwqhkk.pypmtc(oReader.GetDateTime(14));
            aVersionList.Add(oContentVersionRecord);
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
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      // The array is assigned after the finally block, so it is set whenever the general handler
      // returns instead of throwing.
      aVersions = aVersionList.ToArray();
    }

    /// <summary>
    /// Replaces the blob of a file content row in two steps on one connection. First
    /// up_spdm_filecontent_prepare_content runs for the id, then the bytes are sent in chunks
    /// through up_spdm_filecontent_append_content.
    /// </summary>
    public void FileContentWriteBlob(string id, byte[] aContent)
    {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "id", sSet: id, egvkei: true);
      qwqhki.cwibeq(snuwen: "aContent", pcuipa: aContent);

      NotifyDbModification();

      int nId = ktayok.fubqht(id,
        CDatabase.avulpx.vdaomd ?? (CDatabase.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        // The prepare call runs before any chunk is appended. With an empty aContent it still
        // runs, and no append follows.
        NpgsqlCommand oFilePrepareContentCommand = CreateSqlCommand(oConnection, "up_spdm_filecontent_prepare_content");
        AddInputParam(oFilePrepareContentCommand, "p_id", IntegerParam1, nId);
        OpenConnectionInternally(oConnection);
        oFilePrepareContentCommand.ExecuteNonQuery();

        // The chunk size is 1 MiB. A 2,621,440-byte array is sent as 1,048,576, 1,048,576 and
        // 524,288 bytes, and the fourth read returns zero bytes and ends the loop.
        const int nPartSize = 1024 * 1024;
        NpgsqlCommand oAppendContentCommand = CreateSqlCommand(oConnection, "up_spdm_filecontent_append_content");
        AddInputParam(oAppendContentCommand, "p_id", IntegerParam1, nId);
        // The bytea parameter is created once with a null value. Only its Value is replaced for
        // each chunk, and the same command is run again.
        NpgsqlParameter oContentParameter = AddInputParam(oAppendContentCommand, "p_content", ByteaParam, null);

        using (var oMemoryStream = new MemoryStream(aContent))
        {
          using (var oReader = new BinaryReader(oMemoryStream))
          {
            while (true)
            {
              // ReadBytes returns fewer bytes than asked only at the end of the stream, and an
              // empty array once the stream is exhausted, which is the loop's only exit.
              byte[] aChunk = oReader.ReadBytes(nPartSize);
              if (aChunk.Length == 0)
              {
                break;
              }
              oContentParameter.Value = aChunk;
              oAppendContentCommand.ExecuteNonQuery();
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
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
    /// <summary>
    /// Sends more bytes to existing content through the same 1 MiB chunk loop as
    /// FileContentWriteBlob, but skips the prepare call, so each chunk goes to the append routine
    /// for that id.
    /// </summary>
    public void FileContentWriteBlobAppend(string id, byte[] aContent) {
      TraceFncApi();

      qwqhki.cwiber(snuwen: "id", sSet: id, egvkei: true);
      qwqhki.cwibeq(snuwen: "aContent", pcuipa: aContent);

      NotifyDbModification();

      int nId = ktayok.fubqht(id,
        CDatabase.avulpx.vdaomd ?? (CDatabase.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      NpgsqlConnection oConnection = CreateConnectionInternally();
      try
      {
        const int nPartSize = 1024 * 1024;
        NpgsqlCommand oAppendContentCommand = CreateSqlCommand(oConnection, "up_spdm_filecontent_append_content");
        AddInputParam(oAppendContentCommand, "p_id", IntegerParam1, nId);
        NpgsqlParameter oContentParameter = AddInputParam(oAppendContentCommand, "p_content", ByteaParam, null);
        // Here the connection is opened after the command is built, since no prepare step has
        // opened it earlier.
        OpenConnectionInternally(oConnection);

        using (var oMemoryStream = new MemoryStream(aContent))
        {
          using (var oReader = new BinaryReader(oMemoryStream))
          {
            while (true)
            {
              byte[] aChunk = oReader.ReadBytes(nPartSize);
              if (aChunk.Length == 0)
              {
                break;
              }
              oContentParameter.Value = aChunk;
              oAppendContentCommand.ExecuteNonQuery();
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
      catch (Exception oException)
      {
        ktayok.fubqib(oException);
      }
      finally
      {
        ReleaseConnectionInternally(oConnection);
      }

      return;
    }
  }
}
