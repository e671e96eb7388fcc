/*
 * Carries out the vault and file-content operations of CDatabase against PostgreSQL. All but one
 * method follow the same path: check the arguments with qwqhki.cwiber, get an integer key from the
 * string id through ktayok.fubqht, create a connection, build a stored-procedure command with
 * typed input and output parameters, open the connection, execute it, then copy output parameters
 * or reader rows into records. Methods that change data call NotifyDbModification first and pass
 * the user id and timestamp from the shared updateContext. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged. Any other exception goes to the ktayok.fubqia code
 * checks and then to ktayok.fubqib. The connection is released in a finally block in every method.
 */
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

public partial class CDatabase : IDatabase, ICommandFactory
	{
	/// <summary>
	/// Looks up a vault by name through the procedure's output parameters. A DBNull in p_id is the
	/// only sign that no vault matched.
	/// </summary>
	public void VaultGetDetailsByName(string name, out bool isFound, out VaultRecord sVault)
	{
        this.TraceFncApi();
        qwqhki.cwiber("name", name, true);
        // The out values get defaults before any database work, so they are defined even when the
        // lookup finds nothing or fails.
        isFound = false;
        sVault = new VaultRecord();
        // The connection is created outside the try so that the finally can always release it. It
        // is opened only after the command and its parameters are built.
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_vault_getdetail_byname");
            NpgsqlParameter prm1 = this.AddOutputParam(pgcmd, "p_id", IntegerParam1);
            NpgsqlParameter prm2 = this.AddInputParam(pgcmd, "p_name", Varchar128Param1, name);
            NpgsqlParameter prm3 = this.AddOutputParam(pgcmd, "p_dispname", Varchar64Param1);
            NpgsqlParameter prm4 = this.AddOutputParam(pgcmd, "p_descr", Varchar256Param2);
            NpgsqlParameter prm5 = this.AddOutputParam(pgcmd, "p_vaulttype", IntegerParam2);
            this.OpenConnectionInternally(pgcn);
            pgcmd.ExecuteNonQuery();
            // Presence depends only on p_id. For example, an unknown name leaves p_id as DBNull,
            // isFound becomes false and sVault stays the empty record created above.
            isFound = (!Convert.IsDBNull(prm1.Value!));
            if (isFound)
            {
                // The int key is turned into text with the invariant culture, so 42 gives "42"
                // whatever culture the thread uses.
                sVault.Id = ((int)prm1.Value!).ToString(CultureInfo.InvariantCulture);
                // p_name is an input parameter, so this copies back the name that was passed in.
                sVault.Name = (String)prm2.Value!;
                sVault.DisplayName = (String)prm3.Value!;
                sVault.Description = (String)prm4.Value!;
                // ktayok.fubqhs maps the integer code from p_vaulttype to the record's VaultType.
                sVault.VaultType = ktayok.fubqhs((int)prm5.Value!);
            }
        }
        catch (IceNetRuntimeException)
        {
            // Exceptions of this type, and DatabaseImplException below, are rethrown as they are
            // so they never reach the general handler.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Any other exception goes to ktayok.fubqib. This lookup maps no message codes first.
            ktayok.fubqib(ex);
        }
        finally
        {
            // Runs on success and failure alike, so the connection from CreateConnectionInternally
            // is always handed back.
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Stores one named parameter value for the vault with the given id through
	/// up_spdm_vault_setparam.
	/// </summary>
	public void VaultSetParameter(string id, string parameterName, string parameterValue)
	{
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("parameterName", parameterName, true);
        // Methods that change data call NotifyDbModification before touching the database. The
        // read methods in this file do not call it.
        this.NotifyDbModification();
        // ktayok.fubqht returns the integer key for the string id. The lambda it receives raises
        // database error 4500 with the value it is given.
        int iid = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4500(null, v));
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_vault_setparam");
            this.AddInputParam(pgcmd, "p_id", IntegerParam1, iid);
            this.AddInputParam(pgcmd, "p_paramname", Varchar128Param1, parameterName);
            // The value goes in the wider Varchar2000Param field, while the name uses
            // Varchar128Param1.
            this.AddInputParam(pgcmd, "p_paramvalue", Varchar2000Param, parameterValue);
            this.OpenConnectionInternally(pgcn);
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
            // The PDTX_INS_VAULT_NEX code is paired with error 4500 for this id. This check runs
            // before the generic ktayok.fubqib call.
            ktayok.fubqia(ex, "PDTX_INS_VAULT_NEX", () => ExceptionHelper.ThrowDatabaseError4500(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Removes one named parameter from the vault. It uses the same id conversion and error mapping
	/// as VaultSetParameter.
	/// </summary>
	public void VaultRemoveParameter(string id, string parameterName)
	{
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("parameterName", parameterName, true);
        this.NotifyDbModification();
        int iid = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4500(null, v));
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_vault_removeparam");
            this.AddInputParam(pgcmd, "p_id", IntegerParam1, iid);
            this.AddInputParam(pgcmd, "p_paramname", Varchar128Param1, parameterName);
            this.OpenConnectionInternally(pgcn);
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
            ktayok.fubqia(ex, "PDTX_INS_VAULT_NEX", () => ExceptionHelper.ThrowDatabaseError4500(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

    /// <summary>
    /// Reads every name/value pair for a vault from the rows that up_spdm_vault_getparams returns.
    /// </summary>
    public void VaultGetParameters(string id, out VaultParameter[] aParameterValues)
    {
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        int iid = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4500(null, v));
        // Rows are collected in a list, so the count does not need to be known before reading.
        List<VaultParameter> listparams = [];
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_vault_getparams");
            this.AddInputParam(pgcmd, "p_id", IntegerParam1, iid);
            this.OpenConnectionInternally(pgcn);
            // The using block disposes the reader before the finally releases the connection.
            using (NpgsqlDataReader pgdr = pgcmd.ExecuteReader(CommandBehavior.Default))
            {
                while (pgdr.Read())
                {
                    VaultParameter param = default;
                    // Column 0 is read as the name and column 1 as the value. GetString on a NULL
                    // column throws, and that exception lands in the general catch.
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
            ktayok.fubqia(ex, "PDTX_INS_VAULT_NEX", () => ExceptionHelper.ThrowDatabaseError4500(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
        // The array is assigned after the finally, so a vault with no parameters gives an empty
        // array, not null.
        aParameterValues = listparams.ToArray();
    }

	/// <summary>
	/// Registers a new content row in a vault and returns its generated key as text in id.
	/// </summary>
	public void FileContentCreate(string vaultId, string uuid, long size, string hash, string cryptoKey, out string id)
	{
        this.TraceFncApi();
        qwqhki.cwiber("vaultId", vaultId, true);
        qwqhki.cwiber("uuid", uuid, true);
        // hash and cryptoKey are checked with false as the third argument, while the ids use true.
        qwqhki.cwiber("hash", hash, false);
        qwqhki.cwiber("cryptoKey", cryptoKey, false);
        this.NotifyDbModification();
        int ivaultid = ktayok.fubqht(vaultId, v => ExceptionHelper.ThrowDatabaseError4500(null, v));
        // id starts empty and is filled only after the procedure returns p_id.
        id = "";
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_filecontent_create");
            this.AddInputParam(pgcmd, "p_vaultid", IntegerParam1, ivaultid);
            this.AddInputParam(pgcmd, "p_uuid", Varchar64Param3, uuid);
            this.AddInputParam(pgcmd, "p_size", BigintParam1, size);
            this.AddInputParam(pgcmd, "p_hash", Varchar40Param, hash);
            this.AddInputParam(pgcmd, "p_cryptokey", Varchar64Param4, cryptoKey);
            // The user id and timestamp are read from updateContext at this point. The update and
            // touch methods below do the same.
            this.AddInputParam(pgcmd, "p_userid", IntegerParam1, this.updateContext.UserIdInteger);
            this.AddInputParam(pgcmd, "p_timestamp", TimestampParam2, this.updateContext.Timestamp);
            NpgsqlParameter prm1 = this.AddOutputParam(pgcmd, "p_id", IntegerParam1);
            this.OpenConnectionInternally(pgcn);
            pgcmd.ExecuteNonQuery();
            // The generated key is converted with the invariant culture, so 1057 becomes "1057".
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
            // Two codes are checked in order. The user-id code maps to error 4320 with the user
            // name, then the vault code maps to error 4500 with vaultId.
            ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, this.updateContext.UserName));
            ktayok.fubqia(ex, "PDTX_INS_VAULT_NEX", () => ExceptionHelper.ThrowDatabaseError4500(ex, vaultId));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Overwrites the size, hash and crypto key of an existing content row and records who changed
	/// it and when.
	/// </summary>
	public void FileContentUpdate(string id, long size, string hash, string cryptoKey)
	{
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("hash", hash, false);
        qwqhki.cwiber("cryptoKey", cryptoKey, false);
        this.NotifyDbModification();
        // Here the callback for the id is qwqhki.cwibgm, the same one used below for the content
        // code, not the error 4500 lambda of the vault methods.
        int iid = ktayok.fubqht(id, qwqhki.cwibgm);
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_filecontent_update");
            this.AddInputParam(pgcmd, "p_id", IntegerParam1, iid);
            this.AddInputParam(pgcmd, "p_size", BigintParam1, size);
            this.AddInputParam(pgcmd, "p_hash", Varchar40Param, hash);
            this.AddInputParam(pgcmd, "p_cryptokey", Varchar64Param4, cryptoKey);
            this.AddInputParam(pgcmd, "p_userid", IntegerParam1, this.updateContext.UserIdInteger);
            this.AddInputParam(pgcmd, "p_timestamp", TimestampParam2, this.updateContext.Timestamp);
            this.OpenConnectionInternally(pgcn);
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
            ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, this.updateContext.UserName));
            // The content code PDTX_INS_FLCNT_NEX maps to qwqhki.cwibgm with the original id text,
            // after the user-id check.
            ktayok.fubqia(ex, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Deletes a content row. Two message codes are mapped: PDTX_INS_FLCNT_NEX goes through
	/// qwqhki.cwibgm and PDTX_INS_FLCNT_RFD through model error 3102.
	/// </summary>
	public void FileContentDelete(string id)
	{
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        this.NotifyDbModification();
        int iid = ktayok.fubqht(id, qwqhki.cwibgm);
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_filecontent_delete");
            this.AddInputParam(pgcmd, "p_id", IntegerParam1, iid);
            this.OpenConnectionInternally(pgcn);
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
            ktayok.fubqia(ex, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(ex, id));
            ktayok.fubqia(ex, "PDTX_INS_FLCNT_RFD", () => ExceptionHelper.ThrowModelError3102(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Calls up_spdm_filecontent_touch with only the id, plus the current user and timestamp from
	/// updateContext.
	/// </summary>
	public void FileContentTouch(string id)
	{
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        this.NotifyDbModification();
        int iid = ktayok.fubqht(id, qwqhki.cwibgm);
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_filecontent_touch");
            this.AddInputParam(pgcmd, "p_id", IntegerParam1, iid);
            this.AddInputParam(pgcmd, "p_userid", IntegerParam1, this.updateContext.UserIdInteger);
            this.AddInputParam(pgcmd, "p_timestamp", TimestampParam2, this.updateContext.Timestamp);
            this.OpenConnectionInternally(pgcn);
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
            ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, this.updateContext.UserName));
            ktayok.fubqia(ex, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Unlike the other methods, runs inline SQL against t_file to test whether any row references
	/// this content id.
	/// </summary>
	public void FileContentHasVersions(string id, out bool isFound)
	{
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        isFound = false;
        int iid = ktayok.fubqht(id, qwqhki.cwibgm);
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateBlankSqlCommand(pgcn);
            // FETCH FIRST 1 ROWS ONLY stops after one match, because the answer only needs to know
            // whether a row exists.
            pgcmd.CommandText =
            "SELECT 1\n" +
            "FROM  t_file\n" +
            "WHERE c_contentid = @id\n" +
            "FETCH FIRST 1 ROWS ONLY";
            // The parameter is named @id to match the placeholder in the command text.
            this.AddInputParam(pgcmd, "@id", IntegerParam1, iid);
            this.OpenConnectionInternally(pgcn);
            object? result = pgcmd.ExecuteScalar();
            // ExecuteScalar gives null when no row comes back, so any match sets isFound to true.
            // For example, two file rows with this content id still give true.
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
            ktayok.fubqia(ex, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Lists every file version linked to a content id and maps each row into a
	/// ContentVersionRecord by column position.
	/// </summary>
	public void FileContentGetVersions(string id, out ContentVersionRecord[]? aVersions)
	{
        this.TraceFncApi();
        qwqhki.cwiber("id", id, true);
        int iid = ktayok.fubqht(id, qwqhki.cwibgm);
        // aVersions stays null until all rows are read. An empty result gives an empty array
        // instead.
        aVersions = null;
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_filecontent_getversions");
            this.AddInputParam(pgcmd, "p_id", IntegerParam1, iid);
            List<ContentVersionRecord> temp = [];
            this.OpenConnectionInternally(pgcn);
            using (NpgsqlDataReader pgdr = pgcmd.ExecuteReader(CommandBehavior.Default))
            {
                while (pgdr.Read())
                {
                    // Columns 0 to 14 must match the procedure's column order. ContentId comes
                    // from the argument, not a column. Integer ids become invariant-culture text,
                    // and both dates pass through qwqhkk.pypmtc.
                    ContentVersionRecord rec = new()
                    {
                        ObjectId = pgdr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Version = pgdr.GetInt64(1),
                        Description = pgdr.GetString(2),
                        VaultId = pgdr.GetInt32(3).ToString(CultureInfo.InvariantCulture),
                        VaultName = pgdr.GetString(4),
                        VaultDisplayName = pgdr.GetString(5),
                        VaultType = ktayok.fubqhs(pgdr.GetInt32(6)),
                        ContentId = id,
                        ContentUuid = pgdr.GetString(7),
                        ContentSize = pgdr.GetInt64(8),
                        ContentHash = pgdr.GetString(9),
                        FileName = pgdr.GetString(10),
                        CreatedBy = pgdr.GetString(11),
                        CreatedOn = qwqhkk.pypmtc(pgdr.GetDateTime(12)),
                        ChangedBy = pgdr.GetString(13),
                        ChangedOn = qwqhkk.pypmtc(pgdr.GetDateTime(14)),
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
            ktayok.fubqia(ex, "PDTX_INS_FLCNT_NEX", () => qwqhki.cwibgm(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}

	/// <summary>
	/// Looks up content by uuid. As in VaultGetDetailsByName, a DBNull p_id means not found and the
	/// out record stays empty.
	/// </summary>
	public void FileContentGetDetailsByUuid(string uuid, out bool isFound, out ContentRecord sContent)
	{
        this.TraceFncApi();
        qwqhki.cwiber("uuid", uuid, true);
        isFound = false;
        sContent = new ContentRecord();
        NpgsqlConnection pgcn = this.CreateConnectionInternally();
        try
        {
            NpgsqlCommand pgcmd = this.CreateSqlCommand(pgcn, "up_spdm_filecontent_getdetail_byuuid");
            this.AddInputParam(pgcmd, "p_uuid", Varchar64Param3, uuid);
            NpgsqlParameter prm1 = this.AddOutputParam(pgcmd, "p_id", IntegerParam1);
            NpgsqlParameter prm2 = this.AddOutputParam(pgcmd, "p_vaultid", IntegerParam1);
            NpgsqlParameter prm3 = this.AddOutputParam(pgcmd, "p_vaultname", Varchar128Param1);
            NpgsqlParameter prm4 = this.AddOutputParam(pgcmd, "p_vaultdispname", Varchar64Param1);
            NpgsqlParameter prm5 = this.AddOutputParam(pgcmd, "p_vaulttype", IntegerParam2);
            NpgsqlParameter prm6 = this.AddOutputParam(pgcmd, "p_size", BigintParam1);
            NpgsqlParameter prm7 = this.AddOutputParam(pgcmd, "p_hash", Varchar40Param);
            NpgsqlParameter prm8 = this.AddOutputParam(pgcmd, "p_cryptokey", Varchar64Param4);
            NpgsqlParameter prm9 = this.AddOutputParam(pgcmd, "p_crtd_by", Varchar128Param2);
            NpgsqlParameter prm10 = this.AddOutputParam(pgcmd, "p_crtd_on", TimestampParam2);
            NpgsqlParameter prm11 = this.AddOutputParam(pgcmd, "p_mdfd_by", Varchar128Param2);
            NpgsqlParameter prm12 = this.AddOutputParam(pgcmd, "p_mdfd_on", TimestampParam2);
            this.OpenConnectionInternally(pgcn);
            pgcmd.ExecuteNonQuery();
            isFound = (!Convert.IsDBNull(prm1.Value!));
            if (isFound)
            {
                sContent.Id = ((int)prm1.Value!).ToString(CultureInfo.InvariantCulture);
                // The uuid is copied from the argument, because the procedure has no output
                // parameter for it.
                sContent.Uuid = uuid;
                sContent.VaultId = ((int)prm2.Value!).ToString(CultureInfo.InvariantCulture);
                sContent.VaultName = (String)prm3.Value!;
                sContent.VaultDisplayName = (String)prm4.Value!;
                sContent.VaultType = ktayok.fubqhs((int)prm5.Value!);
                sContent.Size = (long)prm6.Value!;
                sContent.Hash = (String)prm7.Value!;
                sContent.CryptoKey = (String)prm8.Value!;
                sContent.CreatedBy = (String)prm9.Value!;
                // Both timestamps pass through qwqhkk.pypmtc before they are stored in the record.
                sContent.CreatedOn = qwqhkk.pypmtc((DateTime)prm10.Value!);
                sContent.ChangedBy = (String)prm11.Value!;
                sContent.ChangedOn = qwqhkk.pypmtc((DateTime)prm12.Value!);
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
            // This lookup maps no message codes, so every other error goes straight to
            // ktayok.fubqib.
            ktayok.fubqib(ex);
        }
        finally
        {
            this.ReleaseConnectionInternally(pgcn);
        }
	}
}
