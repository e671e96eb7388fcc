using Npgsql;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Diagnostics;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

using static RaltaDor.IceNet.Core.InternalUtl;
using static RaltaDor.IceNet.Core.Database.Implementation.DBUtil;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
  /// <summary>
  /// Implementation class for IDatabase services.
  /// </summary>
  public partial class ktayom : IDatabase, ICommandFactory
  {
    // File services
    public void FileContentGetList(FileContentFilter filter, string vaultId, DateTime changedBefore, DateTime changedAfter, string uuidParameter, string hashParameter, int maxResults, out ContentRecord[] aContents)
    {
      dtocsd();

      aContents = null;

      int nVaultId = -1;
      if (filter.HasFlag(FileContentFilter.ByVault))
      {
        // The vault id is converted only when the ByVault flag is set, so an unused vaultId is not
        // checked.
        nVaultId = ktayok.fubqht(vaultId,
          ktayom.avulpx.vdaomc ?? (ktayom.avulpx.vdaomc = new ktayok.pbgcir(qwqhki.cwibgi)));
      }

      NpgsqlConnection oConnection = dtocru();
      try
      {
        var aClauses = new List<string>();
        if (filter.HasFlag(FileContentFilter.ByVault))
        {
          aClauses.Add("fc.c_vaultid = @vaultid");
        }
        if (filter.HasFlag(FileContentFilter.ByChangedBefore))
        {
          aClauses.Add("fc.c_mdfd_on < @changed_before");
        }
        if (filter.HasFlag(FileContentFilter.ByChangedAfter))
        {
          aClauses.Add("fc.c_mdfd_on > @changed_after");
        }
        // Orphan and NotOrphan exclude each other; with both flags set the query returns no rows.
        if (filter.HasFlag(FileContentFilter.Orphan))
        {
          // NOT IN returns no rows at all if any t_file.c_contentid is NULL, so this filter relies
          // on that column holding no NULLs.
          aClauses.Add("fc.c_id NOT IN ( SELECT f.c_contentid FROM t_file f )");
        }
        if (filter.HasFlag(FileContentFilter.NotOrphan))
        {
          aClauses.Add("fc.c_id IN ( SELECT f.c_contentid FROM t_file f )");
        }
        if (filter.HasFlag(FileContentFilter.UuidPattern))
        {
          aClauses.Add("fc.c_uuid LIKE @uuid_pattern");
        }
        if (filter.HasFlag(FileContentFilter.UuidGt))
        {
          aClauses.Add("fc.c_uuid > @uuid_gt");
        }
        if (filter.HasFlag(FileContentFilter.ByHash))
        {
          aClauses.Add("fc.c_hash = @hash");
        }
        if (filter.HasFlag(FileContentFilter.ByHashPattern))
        {
          aClauses.Add("fc.c_hash LIKE @hash_pattern");
        }

        // The WHERE clauses below are appended in list order, the first with WHERE and each later
        // one with AND, so any filter combination yields valid SQL; with no flags the query
        // returns every row.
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
        for (int i = 0; i < aClauses.Count; i++)
        {
          sSql += (i == 0 ? "WHERE " : "AND ") + aClauses[i] + "\n";
        }
        // Paging by UuidGt depends on this order: a caller passes the last uuid of one page to get
        // the next page, so dropping the sort makes pages overlap or skip rows.
        sSql += "ORDER BY fc.c_uuid\n"; // Always for deterministic paging.

        // A maxResults of zero or less adds no FETCH clause and so returns all matching rows.
        if (maxResults > 0)
        {
          sSql += "FETCH FIRST @max_results ROWS ONLY\n";
        }

        ktayom.jqpvwj.DebugFormat("SQL:\n\n{0}", sSql);

        NpgsqlCommand oSelectCommand = dtocry(oConnection);
        oSelectCommand.CommandText = sSql;

        // Parameters are bound under the same flag tests that added their clauses, so each
        // placeholder in the SQL has exactly one value; adding a clause without its matching
        // binding here leaves that placeholder unbound.
        if (filter.HasFlag(FileContentFilter.ByVault))
        {
          dtocrz(oSelectCommand, "vaultid", jqpvwk, nVaultId);
        }
        if (filter.HasFlag(FileContentFilter.ByChangedBefore))
        {
          dtocrz(oSelectCommand, "changed_before", jqpvxs, changedBefore);
        }
        if (filter.HasFlag(FileContentFilter.ByChangedAfter))
        {
          dtocrz(oSelectCommand, "changed_after", jqpvxs, changedAfter);
        }
        if (filter.HasFlag(FileContentFilter.UuidPattern))
        {
          // The pattern filters take the given value as a prefix: "*" is appended before
          // BuildLikeParameterValue turns it into a LIKE value, so "ab" matches every uuid
          // starting with "ab".
          dtocrz(oSelectCommand, "uuid_pattern", jqpvxg, BuildLikeParameterValue(uuidParameter + "*"));
        }
        if (filter.HasFlag(FileContentFilter.UuidGt))
        {
          // UuidGt and UuidPattern both read uuidParameter, so setting both flags applies the same
          // value as a lower bound and as a prefix.
          dtocrz(oSelectCommand, "uuid_gt", jqpvxg, uuidParameter);
        }
        if (filter.HasFlag(FileContentFilter.ByHash))
        {
          dtocrz(oSelectCommand, "hash", jqpvxh, hashParameter);
        }
        if (filter.HasFlag(FileContentFilter.ByHashPattern))
        {
          dtocrz(oSelectCommand, "hash_pattern", jqpvxh, BuildLikeParameterValue(hashParameter + "*"));
        }

        if (maxResults > 0)
        {
          dtocrz(oSelectCommand, "max_results", jqpvxu, maxResults);
        }

        var aContentList = new List<ContentRecord>();
        dtocrv(oConnection);
        using (var oReader = oSelectCommand.ExecuteReader(CommandBehavior.Default))
        {
          while (oReader.Read())
          {
            // Columns are read by position, so the order here must match the SELECT list; the LEFT
            // JOINs may yield NULL names, which GetString does not accept.
            var oContentRecord = new ContentRecord();
            oContentRecord.Id = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            oContentRecord.Uuid = oReader.GetString(1);
            oContentRecord.Size = oReader.GetInt64(2);
            oContentRecord.Hash = oReader.GetString(3);
            oContentRecord.CryptoKey = oReader.GetString(4);

            oContentRecord.VaultId = oReader.GetInt32(5).ToString(CultureInfo.InvariantCulture);
            oContentRecord.VaultName = oReader.GetString(6);
            oContentRecord.VaultDisplayName = oReader.GetString(7);
            oContentRecord.VaultType = ktayok.fubqhs(oReader.GetInt32(8));

            oContentRecord.CreatedBy = oReader.GetString(9);
            oContentRecord.CreatedOn = qwqhkk.pypmtc(oReader.GetDateTime(10));
            oContentRecord.ChangedBy = oReader.GetString(11);
            oContentRecord.ChangedOn = qwqhkk.pypmtc(oReader.GetDateTime(12));

            aContentList.Add(oContentRecord);
          }
        }

        // aContents stays null unless the query finished, so a caller that sees null knows the
        // list was not read.
        aContents = aContentList.ToArray();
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
        dtocrw(oConnection);
      }

      return;
    }
    public void FileCreate(string objId, string description, string contentId, string filename, out long fileVersion)
    {
      dtocsd();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);
      qwqhki.cwiber(snuwen: "contentId", sSet: contentId, egvkei: true);

      qwqhki.cwibeq(snuwen: "description", pcuipa: description);
      qwqhki.cwiber(snuwen: "filename", sSet: filename, egvkei: true);

      dtocse();

      int nObjId = ktayok.fubqht(objId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      int nContentId = ktayok.fubqht(contentId,
        ktayom.avulpx.vdaomd ?? (ktayom.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      // Set before the call so the out value is -1 when the procedure fails before its output is
      // read.
      fileVersion = -1;

      NpgsqlConnection oConnection = dtocru();
      try
      {
        NpgsqlCommand oCommand = dtocrx(oConnection, "up_spdm_file_create");

        dtocrz(oCommand, "p_objid", jqpvwk, nObjId);
        dtocrz(oCommand, "p_descr", jqpvwo, description);

        dtocrz(oCommand, "p_contentid", jqpvwk, nContentId);
        dtocrz(oCommand, "p_filename", jqpvxk, filename);

        dtocrz(oCommand, "p_userid", jqpvwk, jnnxca.ejxqmn);
        dtocrz(oCommand, "p_timestamp", jqpvxs, jnnxca.Timestamp);

        var oVersionParameter = dtocsb(oCommand, "p_version", jqpvxj);

        dtocrv(oConnection);
        oCommand.ExecuteNonQuery();

        // p_version is an output parameter filled by up_spdm_file_create; the cast assumes it
        // comes back as a long and not as DBNull.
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
        ktayok.fubqia(oException, "PDTX_ADM_USRID_NEX", dttmv.ffilis);
        ktayok.fubqia(oException, "PDTX_INS_OBJCT_NEX", dttmv.ffilit);
        ktayok.fubqia(oException, "PDTX_INS_FLCNT_NEX", dttmv.ffiliu);

        ktayok.fubqib(oException);
      }
      finally
      {
        dtocrw(oConnection);
      }

      return;
    }
    public void FileUpdate(string objId, long fileVersion, string description, string contentId, string filename) {
      dtocsd();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);
      qwqhki.cwiber(snuwen: "contentId", sSet: contentId, egvkei: true);

      qwqhki.cwibeq(snuwen: "description", pcuipa: description);
      qwqhki.cwiber(snuwen: "filename", sSet: filename, egvkei: true);

      dtocse();

      int nObjId = ktayok.fubqht(objId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      int nContentId = ktayok.fubqht(contentId,
        ktayom.avulpx.vdaomd ?? (ktayom.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      NpgsqlConnection oConnection = dtocru();
      try
      {
        NpgsqlCommand oCommand = dtocrx(oConnection, "up_spdm_file_update");

        dtocrz(oCommand, "p_objid", jqpvwk, nObjId);
        dtocrz(oCommand, "p_version", jqpvxj, fileVersion);

        dtocrz(oCommand, "p_userid", jqpvwk, jnnxca.ejxqmn);
        dtocrz(oCommand, "p_timestamp", jqpvxs, jnnxca.Timestamp);

        dtocrz(oCommand, "p_descr", jqpvwo, description);

        dtocrz(oCommand, "p_contentid", jqpvwk, nContentId);
        dtocrz(oCommand, "p_filename", jqpvxk, filename);

        dtocrv(oConnection);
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
        ktayok.fubqia(oException, "PDTX_ADM_USRID_NEX", dttmv.ffilkk);
        ktayok.fubqia(oException, "PDTX_INS_OBJCT_NEX", dttmv.ffilkl);
        ktayok.fubqia(oException, "PDTX_INS_FLCNT_NEX", dttmv.ffilkm);

        ktayok.fubqib(oException);
      }
      finally
      {
        dtocrw(oConnection);
      }

      return;
    }
    public void FileTouch(string objId, long fileVersion) {
      dtocsd();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      dtocse();

      int nObjId = ktayok.fubqht(objId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = dtocru();
      try
      {
        NpgsqlCommand oCommand = dtocrx(oConnection, "up_spdm_file_touch");

        dtocrz(oCommand, "p_objid", jqpvwk, nObjId);
        dtocrz(oCommand, "p_version", jqpvxj, fileVersion);

        dtocrz(oCommand, "p_userid", jqpvwk, jnnxca.ejxqmn);
        dtocrz(oCommand, "p_timestamp", jqpvxs, jnnxca.Timestamp);

        dtocrv(oConnection);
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
        ktayok.fubqia(oException, "PDTX_ADM_USRID_NEX", dttmv.ffilmy);
        ktayok.fubqia(oException, "PDTX_INS_OBJCT_NEX", dttmv.ffilmz);

        ktayok.fubqib(oException);
      }
      finally
      {
        dtocrw(oConnection);
      }

      return;
    }
    public void FileClone(string fromObjId, string toObjId) {
      dtocsd();

      qwqhki.cwiber(snuwen: "fromObjId", sSet: fromObjId, egvkei: true);
      qwqhki.cwiber(snuwen: "toObjId", sSet: toObjId, egvkei: true);

      dtocse();

      int nFromObjId = ktayok.fubqht(fromObjId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      int nToObjId = ktayok.fubqht(toObjId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = dtocru();
      try
      {
        // Every version row of the source object is copied to the target with its version number,
        // description, content and file name unchanged, while creator, modifier and both times are
        // set to the current user and timestamp. If the source has no rows nothing is inserted and
        // no error is raised.
        string sSql =
@"INSERT INTO t_file (c_objid,   c_version,   c_descr,   c_contentid,   c_filename, c_crtd_by, c_crtd_on,   c_mdfd_by, c_mdfd_on  )
SELECT             @toobjid, f.c_version, f.c_descr, f.c_contentid, f.c_filename, @userid,   @timestamp,  @userid,   @timestamp
FROM        t_file f
WHERE       f.c_objid = @fromobjid";
        NpgsqlCommand oCommand = dtocry(oConnection);
        oCommand.CommandText = sSql;

        // These names carry the "@" prefix while the other commands bind names without it; the SQL
        // text uses @fromobjid, @toobjid, @userid and @timestamp.
        dtocrz(oCommand, "@fromobjid", jqpvwk, nFromObjId);
        dtocrz(oCommand, "@toobjid", jqpvwk, nToObjId);
        dtocrz(oCommand, "@userid", jqpvwk, jnnxca.ejxqmn);
        dtocrz(oCommand, "@timestamp", jqpvxs, jnnxca.Timestamp);

        dtocrv(oConnection);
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
        dtocrw(oConnection);
      }

      return;
    }
    public void FileDelete(string objId) {
      dtocsd();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      dtocse();

      int nObjId = ktayok.fubqht(objId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = dtocru();
      try
      {
        NpgsqlCommand oCommand = dtocrx(oConnection, "up_spdm_file_delete");

        dtocrz(oCommand, "p_objid", jqpvwk, nObjId);

        dtocrv(oConnection);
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
        dtocrw(oConnection);
      }

      return;
    }
    public void FileDeleteVersion(string objId, long fileVersion) {
      dtocsd();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      dtocse();

      int nObjId = ktayok.fubqht(objId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      NpgsqlConnection oConnection = dtocru();
      try
      {
        NpgsqlCommand oCommand = dtocry(oConnection);
        // Removes a single version; a version that does not exist affects no rows and raises no
        // error.
        oCommand.CommandText = "DELETE FROM t_file WHERE c_objid = @p_objid AND c_version = @p_version";

        dtocrz(oCommand, "p_objid", jqpvwk, nObjId);
        dtocrz(oCommand, "p_version", jqpvxj, fileVersion);

        dtocrv(oConnection);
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
        dtocrw(oConnection);
      }

      return;
    }
    public void FileGetVersion(string objId, long version, out bool isFound, out ContentVersionRecord sVersion) {
      dtocsd();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      // This method and FileGetVersions validate objId without the dtocse call made by the writing
      // methods.
      int nObjId = ktayok.fubqht(objId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      isFound = false;
      sVersion = default(ContentVersionRecord);

      NpgsqlConnection oConnection = dtocru();
      try
      {
        NpgsqlCommand oCommand = dtocrx(oConnection, "up_spdm_file_getversion");

        dtocrz(oCommand, "p_objid", jqpvwk, nObjId);
        dtocrz(oCommand, "p_version", jqpvxj, version);

        var oIsVersionParameter = dtocsb(oCommand, "p_is_version", jqpvxj);
        var oDescriptionParameter = dtocsb(oCommand, "p_descr", jqpvwo);
        var oVaultIdParameter = dtocsb(oCommand, "p_vaultid", jqpvwk);
        var oVaultNameParameter = dtocsb(oCommand, "p_vaultname", jqpvwl);
        var oVaultDispNameParameter = dtocsb(oCommand, "p_vaultdispname", jqpvwm);
        var oVaultTypeParameter = dtocsb(oCommand, "p_vaulttype", jqpvxd);
        var oContentIdParameter = dtocsb(oCommand, "p_contentid", jqpvwk);
        var oUuIdParameter = dtocsb(oCommand, "p_fileuuid", jqpvxg);
        var oFilenameParameter = dtocsb(oCommand, "p_filename", jqpvxk);
        var oSizeParameter = dtocsb(oCommand, "p_size", jqpvxf);
        var oHashParameter = dtocsb(oCommand, "p_hash", jqpvxh);
        var oCrtdByParameter = dtocsb(oCommand, "p_crtd_by", jqpvwy);
        var oCrtdOnParameter = dtocsb(oCommand, "p_crtd_on", jqpvxs);
        var oMdfdByParameter = dtocsb(oCommand, "p_mdfd_by", jqpvwy);
        var oMdfdOnParameter = dtocsb(oCommand, "p_mdfd_on", jqpvxs);

        dtocrv(oConnection);
        oCommand.ExecuteNonQuery();

        // The procedure leaves p_is_version as DBNull when no such version exists; only then is
        // isFound false and sVersion left as its default.
        isFound = !Convert.IsDBNull(oIsVersionParameter.Value);
        if (isFound)
        {
          sVersion.ObjectId = objId;
          // The casts below assume every output is non-null once the version was found.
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
        dtocrw(oConnection);
      }

      return;
    }
    public void FileGetVersions(string objId, out ContentVersionRecord[] aVersions) {
      dtocsd();

      qwqhki.cwiber(snuwen: "objId", sSet: objId, egvkei: true);

      int nObjId = ktayok.fubqht(objId,
        ktayom.avulpx.vdaolu ?? (ktayom.avulpx.vdaolu = new ktayok.pbgcir(qwqhki.cwibgb)));

      var aVersionList = new List<ContentVersionRecord>();
      NpgsqlConnection oConnection = dtocru();
      try
      {
        NpgsqlCommand oCommand = dtocrx(oConnection, "up_spdm_file_getversions");
        dtocrz(oCommand, "p_objid", jqpvwk, nObjId);
        dtocrv(oConnection);

        using (var oReader = oCommand.ExecuteReader(CommandBehavior.Default))
        {
          while (oReader.Read())
          {
            var oContentVersionRecord = new ContentVersionRecord();
            // ObjectId is taken from the argument and not from the result set, so every record
            // carries the objId as the caller passed it.
            oContentVersionRecord.ObjectId = objId;
            oContentVersionRecord.Version = oReader.GetInt64(0);
            oContentVersionRecord.Description = oReader.GetString(1);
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
        dtocrw(oConnection);
      }

      // Assigned after the finally block, so if fubqib returns without throwing the caller gets
      // the rows read before the failure, or an empty array.
      aVersions = aVersionList.ToArray();
    }

    public void FileContentWriteBlob(string id, byte[] aContent)
    {
      dtocsd();

      qwqhki.cwiber(snuwen: "id", sSet: id, egvkei: true);
      qwqhki.cwibeq(snuwen: "aContent", pcuipa: aContent);

      dtocse();

      int nId = ktayok.fubqht(id,
        ktayom.avulpx.vdaomd ?? (ktayom.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      NpgsqlConnection oConnection = dtocru();
      try
      {
        // The prepare procedure runs once before the first chunk, so this method writes the whole
        // content from the start, while FileContentWriteBlobAppend skips it and adds to what is
        // stored.
        NpgsqlCommand oFilePrepareContentCommand = dtocrx(oConnection, "up_spdm_filecontent_prepare_content");
        dtocrz(oFilePrepareContentCommand, "p_id", jqpvwk, nId);
        dtocrv(oConnection);
        oFilePrepareContentCommand.ExecuteNonQuery();

        // Content goes to the database in parts of at most 1 MiB; for example a 2,500,000 byte
        // array is sent as chunks of 1,048,576, 1,048,576 and 402,848 bytes.
        const int nPartSize = 1024 * 1024;
        NpgsqlCommand oAppendContentCommand = dtocrx(oConnection, "up_spdm_filecontent_append_content");
        dtocrz(oAppendContentCommand, "p_id", jqpvwk, nId);
        // One command and one parameter are reused for every chunk; only the parameter value
        // changes between calls.
        NpgsqlParameter oContentParameter = dtocrz(oAppendContentCommand, "p_content", jqpvxx, null);

        using (var oMemoryStream = new MemoryStream(aContent))
        {
          using (var oReader = new BinaryReader(oMemoryStream))
          {
            while (true)
            {
              byte[] aChunk = oReader.ReadBytes(nPartSize);
              // ReadBytes returns an empty array at the end of the stream, which ends the loop; an
              // empty aContent sends no chunk at all.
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
        dtocrw(oConnection);
      }

      return;
    }
    public void FileContentWriteBlobAppend(string id, byte[] aContent) {
      dtocsd();

      qwqhki.cwiber(snuwen: "id", sSet: id, egvkei: true);
      qwqhki.cwibeq(snuwen: "aContent", pcuipa: aContent);

      dtocse();

      int nId = ktayok.fubqht(id,
        ktayom.avulpx.vdaomd ?? (ktayom.avulpx.vdaomd = new ktayok.pbgcir(qwqhki.cwibgm)));

      NpgsqlConnection oConnection = dtocru();
      try
      {
        const int nPartSize = 1024 * 1024;
        NpgsqlCommand oAppendContentCommand = dtocrx(oConnection, "up_spdm_filecontent_append_content");
        dtocrz(oAppendContentCommand, "p_id", jqpvwk, nId);
        NpgsqlParameter oContentParameter = dtocrz(oAppendContentCommand, "p_content", jqpvxx, null);
        // The connection is opened only once both commands are set up, and every chunk runs on
        // that one connection.
        dtocrv(oConnection);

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
        dtocrw(oConnection);
      }

      return;
    }
  }
}
