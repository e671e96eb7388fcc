using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Npgsql;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class DatabaseImpl : IDatabase, ICommandFactory
	{
	public void VaultGetDetailsByName(string name, out bool isFound, out VaultRecord sVault)
	{
        // Every method calls this before validating input, so anything left from a previous
        // command is cleared even when this call fails its argument checks.
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("name", name, true);
        isFound = false;
        sVault = new VaultRecord();
        // The connection is taken before the try block, so the finally clause always has a
        // connection to dispose. A failure inside CnPoolSpdm itself is therefore not routed
        // through HandleException.
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_vault_getdetail_byname");
            NpgsqlParameter prm1 = this.AddParamOutput(pgcmd, "p_id", jqpvwk);
            NpgsqlParameter prm2 = this.AddParamInput(pgcmd, "p_name", jqpvwl, name);
            NpgsqlParameter prm3 = this.AddParamOutput(pgcmd, "p_dispname", jqpvwm);
            NpgsqlParameter prm4 = this.AddParamOutput(pgcmd, "p_descr", jqpvwo);
            NpgsqlParameter prm5 = this.AddParamOutput(pgcmd, "p_vaulttype", jqpvxd);
            // CnReset runs after the command and its parameters are built and immediately before
            // execution. Every method keeps this order.
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
            // A DBNull in the id output marks "not found". The procedure does not raise an error
            // for an unknown name, so this check is the only miss signal, and the casts below must
            // stay inside the branch.
            isFound = (!Convert.IsDBNull(prm1.Value!));
            if (isFound)
            {
                // Ids are int in the database but strings in the records, always formatted with
                // the invariant culture so the text does not depend on the server locale. For
                // example, 42 becomes "42".
                sVault.Id = ((int)prm1.Value!).ToString(CultureInfo.InvariantCulture);
                // This reads the name back from the parameter that was sent in, not from an
                // output.
                sVault.Name = (String)prm2.Value!;
                sVault.DisplayName = (String)prm3.Value!;
                sVault.Description = (String)prm4.Value!;
                sVault.VaultType = DbImplHelper.DataToVaultType((int)prm5.Value!);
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
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	public void VaultSetParameter(string id, string parameterName, string parameterValue)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        DbChecks.CheckString("parameterName", parameterName, true);
        // The restriction check runs only in methods that write. The read methods (GetDetails,
        // GetParameters, HasVersions, GetVersions, GetDetailsByUuid) skip it.
        this.DbCheckForRestriction();
        // The string id is converted before any connection is opened. Text that is not a valid
        // integer is reported with the InvalidVaultId code and never reaches the database.
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidVaultId);
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_vault_setparam");
            this.AddParamInput(pgcmd, "p_id", jqpvwk, iid);
            this.AddParamInput(pgcmd, "p_paramname", jqpvwl, parameterName);
            // The parameter value is not checked here, unlike the id and the name. Whatever it
            // holds is passed straight to the procedure.
            this.AddParamInput(pgcmd, "p_paramvalue", jqpvxe, parameterValue);
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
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
            // Each HandleException call with a message key converts the error only when it matches
            // that key, so the keyed calls must run before the plain one, which is the catch-all.
            // If the plain call came first, a missing vault would surface as a generic error
            // instead of the vault-specific one.
            DbImplHelper.HandleException(ex, "PDTX_INS_VAULT_NEX", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	public void VaultRemoveParameter(string id, string parameterName)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        DbChecks.CheckString("parameterName", parameterName, true);
        this.DbCheckForRestriction();
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidVaultId);
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_vault_removeparam");
            this.AddParamInput(pgcmd, "p_id", jqpvwk, iid);
            this.AddParamInput(pgcmd, "p_paramname", jqpvwl, parameterName);
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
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
            DbImplHelper.HandleException(ex, "PDTX_INS_VAULT_NEX", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

    /// <summary>
    /// An unknown vault can surface either as the PDTX_INS_VAULT_NEX error or as an empty array,
    /// depending on the procedure. An empty result is not an error here.
    /// </summary>
    public void VaultGetParameters(string id, out VaultParameter[] aParameterValues)
    {
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidVaultId);
        List<VaultParameter> listparams = [];
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_vault_getparams");
            this.AddParamInput(pgcmd, "p_id", jqpvwk, iid);
            this.CnReset(pgcn);
            using (NpgsqlDataReader pgdr = pgcmd.ExecuteReader(CommandBehavior.Default))
            {
                while (pgdr.Read())
                {
                    // VaultParameter is assigned field by field starting from default, which shows
                    // it is a value type. Each loop pass builds a fresh copy before it is added to
                    // the list.
                    VaultParameter param = default;
                    param.Name = pgdr.GetString(0);
                    param.Value = pgdr.GetString(1);
                    listparams.Add(param);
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
            DbImplHelper.HandleException(ex, "PDTX_INS_VAULT_NEX", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
        // This line is outside the try block. If HandleException returns without throwing, the
        // caller still receives whatever rows were read before the failure.
        aParameterValues = listparams.ToArray();
    }

	public void FileContentCreate(string vaultId, string uuid, long size, string hash, string cryptoKey, out string id)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("vaultId", vaultId, true);
        DbChecks.CheckString("uuid", uuid, true);
        // Hash and cryptoKey are validated with false, unlike the ids, which use true.
        DbChecks.CheckString("hash", hash, false);
        DbChecks.CheckString("cryptoKey", cryptoKey, false);
        this.DbCheckForRestriction();
        int ivaultid = DbImplHelper.DataToInt(vaultId, DbChecks.InvalidVaultId);
        id = "";
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_filecontent_create");
            this.AddParamInput(pgcmd, "p_vaultid", jqpvwk, ivaultid);
            this.AddParamInput(pgcmd, "p_uuid", jqpvxg, uuid);
            this.AddParamInput(pgcmd, "p_size", jqpvxf, size);
            this.AddParamInput(pgcmd, "p_hash", jqpvxh, hash);
            this.AddParamInput(pgcmd, "p_cryptokey", jqpvxi, cryptoKey);
            // The creating user id and the timestamp come from the session, not from the caller.
            // This is why a missing user is mapped through PDTX_ADM_USRID_NEX in the catch block.
            this.AddParamInput(pgcmd, "p_userid", jqpvwk, this.jnnxca.LoggedInUserId);
            this.AddParamInput(pgcmd, "p_timestamp", jqpvxs, this.jnnxca.Timestamp);
            NpgsqlParameter prm1 = this.AddParamOutput(pgcmd, "p_id", jqpvwk);
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
            // The new id is read only after a successful execution. If the procedure fails, the id
            // keeps the empty string assigned above.
            id = ((int)prm1.Value!).ToString(CultureInfo.InvariantCulture);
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
            // The user check comes before the vault check, so the user error is the one reported
            // when a database failure could match either key.
            DbImplHelper.HandleException(ex, "PDTX_ADM_USRID_NEX", () => [this.jnnxca.LoggedInUserId]);
            DbImplHelper.HandleException(ex, "PDTX_INS_VAULT_NEX", () => [vaultId]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	public void FileContentUpdate(string id, long size, string hash, string cryptoKey)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        DbChecks.CheckString("hash", hash, false);
        DbChecks.CheckString("cryptoKey", cryptoKey, false);
        this.DbCheckForRestriction();
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidContentId);
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_filecontent_update");
            this.AddParamInput(pgcmd, "p_id", jqpvwk, iid);
            this.AddParamInput(pgcmd, "p_size", jqpvxf, size);
            this.AddParamInput(pgcmd, "p_hash", jqpvxh, hash);
            this.AddParamInput(pgcmd, "p_cryptokey", jqpvxi, cryptoKey);
            this.AddParamInput(pgcmd, "p_userid", jqpvwk, this.jnnxca.LoggedInUserId);
            this.AddParamInput(pgcmd, "p_timestamp", jqpvxs, this.jnnxca.Timestamp);
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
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
            DbImplHelper.HandleException(ex, "PDTX_ADM_USRID_NEX", () => [this.jnnxca.LoggedInUserId]);
            DbImplHelper.HandleException(ex, "PDTX_INS_FLCNT_NEX", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	public void FileContentDelete(string id)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        this.DbCheckForRestriction();
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidContentId);
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_filecontent_delete");
            this.AddParamInput(pgcmd, "p_id", jqpvwk, iid);
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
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
            DbImplHelper.HandleException(ex, "PDTX_INS_FLCNT_NEX", () => [id]);
            // PDTX_INS_FLCNT_RFD is checked only on delete. It covers content that still has
            // references and so cannot be removed.
            DbImplHelper.HandleException(ex, "PDTX_INS_FLCNT_RFD", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	public void FileContentTouch(string id)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        this.DbCheckForRestriction();
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidContentId);
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_filecontent_touch");
            this.AddParamInput(pgcmd, "p_id", jqpvwk, iid);
            this.AddParamInput(pgcmd, "p_userid", jqpvwk, this.jnnxca.LoggedInUserId);
            this.AddParamInput(pgcmd, "p_timestamp", jqpvxs, this.jnnxca.Timestamp);
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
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
            DbImplHelper.HandleException(ex, "PDTX_ADM_USRID_NEX", () => [this.jnnxca.LoggedInUserId]);
            DbImplHelper.HandleException(ex, "PDTX_INS_FLCNT_NEX", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	/// <summary>
	/// This is an inline query rather than a stored procedure. It stops at the first t_file row
	/// that points at the content, so the cost does not grow with the number of versions.
	/// </summary>
	public void FileContentHasVersions(string id, out bool isFound)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        isFound = false;
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidContentId);
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateCmd(pgcn);
            pgcmd.CommandText =
            "SELECT 1\n" +
            "FROM  t_file\n" +
            "WHERE c_contentid = @id\n" +
            "FETCH FIRST 1 ROWS ONLY";
            // The parameter name keeps the @ prefix because it is bound to @id in the SQL text
            // above.
            this.AddParamInput(pgcmd, "@id", jqpvwk, iid);
            this.CnReset(pgcn);
            // With no matching row, ExecuteScalar returns null. A found row yields the literal 1,
            // so only the null check carries meaning.
            object? result = pgcmd.ExecuteScalar();
            isFound = (result != null);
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
            DbImplHelper.HandleException(ex, "PDTX_INS_FLCNT_NEX", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	public void FileContentGetVersions(string id, out ContentVersionRecord[]? aVersions)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("id", id, true);
        int iid = DbImplHelper.DataToInt(id, DbChecks.InvalidContentId);
        // aVersions stays null when the query fails and HandleException does not throw. Callers
        // must treat null differently from an empty array, which means the content has no
        // versions.
        aVersions = null;
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_filecontent_getversions");
            this.AddParamInput(pgcmd, "p_id", jqpvwk, iid);
            List<ContentVersionRecord> temp = [];
            this.CnReset(pgcn);
            using (NpgsqlDataReader pgdr = pgcmd.ExecuteReader(CommandBehavior.Default))
            {
                while (pgdr.Read())
                {
                    // The reader columns are read by position from 0 to 14, so this order must
                    // match the select list of up_spdm_filecontent_getversions exactly. The
                    // GetString calls fail if any of those columns is NULL.
                    ContentVersionRecord rec = new()
                    {
                        ObjectId = pgdr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Version = pgdr.GetInt64(1),
                        Description = pgdr.GetString(2),
                        VaultId = pgdr.GetInt32(3).ToString(CultureInfo.InvariantCulture),
                        VaultName = pgdr.GetString(4),
                        VaultDisplayName = pgdr.GetString(5),
                        VaultType = DbImplHelper.DataToVaultType(pgdr.GetInt32(6)),
                        ContentId = id,
                        ContentUuid = pgdr.GetString(7),
                        ContentSize = pgdr.GetInt64(8),
                        ContentHash = pgdr.GetString(9),
                        FileName = pgdr.GetString(10),
                        CreatedBy = pgdr.GetString(11),
                        CreatedOn = DbSerializerTimestamp.DataToUtc(pgdr.GetDateTime(12)),
                        ChangedBy = pgdr.GetString(13),
                        ChangedOn = DbSerializerTimestamp.DataToUtc(pgdr.GetDateTime(14)),
                    };
                    temp.Add(rec);
                }
            }
            aVersions = temp.ToArray();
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
            DbImplHelper.HandleException(ex, "PDTX_INS_FLCNT_NEX", () => [id]);
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}

	public void FileContentGetDetailsByUuid(string uuid, out bool isFound, out ContentRecord sContent)
	{
        this.DbCleanupAfterCommand();
        DbChecks.CheckString("uuid", uuid, true);
        isFound = false;
        sContent = new ContentRecord();
        NpgsqlConnection pgcn = this.CnPoolSpdm();
        try
        {
            NpgsqlCommand pgcmd = this.CreateProc(pgcn, "up_spdm_filecontent_getdetail_byuuid");
            this.AddParamInput(pgcmd, "p_uuid", jqpvxg, uuid);
            NpgsqlParameter prm1 = this.AddParamOutput(pgcmd, "p_id", jqpvwk);
            NpgsqlParameter prm2 = this.AddParamOutput(pgcmd, "p_vaultid", jqpvwk);
            NpgsqlParameter prm3 = this.AddParamOutput(pgcmd, "p_vaultname", jqpvwl);
            NpgsqlParameter prm4 = this.AddParamOutput(pgcmd, "p_vaultdispname", jqpvwm);
            NpgsqlParameter prm5 = this.AddParamOutput(pgcmd, "p_vaulttype", jqpvxd);
            NpgsqlParameter prm6 = this.AddParamOutput(pgcmd, "p_size", jqpvxf);
            NpgsqlParameter prm7 = this.AddParamOutput(pgcmd, "p_hash", jqpvxh);
            NpgsqlParameter prm8 = this.AddParamOutput(pgcmd, "p_cryptokey", jqpvxi);
            NpgsqlParameter prm9 = this.AddParamOutput(pgcmd, "p_crtd_by", jqpvwy);
            NpgsqlParameter prm10 = this.AddParamOutput(pgcmd, "p_crtd_on", jqpvxs);
            NpgsqlParameter prm11 = this.AddParamOutput(pgcmd, "p_mdfd_by", jqpvwy);
            NpgsqlParameter prm12 = this.AddParamOutput(pgcmd, "p_mdfd_on", jqpvxs);
            this.CnReset(pgcn);
            pgcmd.ExecuteNonQuery();
            // As with vaults, a DBNull in p_id means the uuid was not found. In that case every
            // field of sContent keeps its default value.
            isFound = (!Convert.IsDBNull(prm1.Value!));
            if (isFound)
            {
                sContent.Id = ((int)prm1.Value!).ToString(CultureInfo.InvariantCulture);
                sContent.Uuid = uuid;
                sContent.VaultId = ((int)prm2.Value!).ToString(CultureInfo.InvariantCulture);
                sContent.VaultName = (String)prm3.Value!;
                sContent.VaultDisplayName = (String)prm4.Value!;
                sContent.VaultType = DbImplHelper.DataToVaultType((int)prm5.Value!);
                sContent.Size = (long)prm6.Value!;
                sContent.Hash = (String)prm7.Value!;
                sContent.CryptoKey = (String)prm8.Value!;
                sContent.CreatedBy = (String)prm9.Value!;
                // Timestamps pass through DataToUtc before they are stored in the record. This
                // method and the version list convert them in the same way.
                sContent.CreatedOn = DbSerializerTimestamp.DataToUtc((DateTime)prm10.Value!);
                sContent.ChangedBy = (String)prm11.Value!;
                sContent.ChangedOn = DbSerializerTimestamp.DataToUtc((DateTime)prm12.Value!);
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
            // There is no keyed handler here, because a missing uuid is reported through isFound
            // rather than as an error.
            DbImplHelper.HandleException(ex);
        }
        finally
        {
            this.CnDispose(pgcn);
        }
	}
}
