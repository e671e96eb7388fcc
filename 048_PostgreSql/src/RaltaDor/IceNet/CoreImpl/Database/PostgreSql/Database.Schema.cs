using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Utility;
using Npgsql;

using System;
using System.Globalization;
using System.Collections.Generic;
using System.Data;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class Database
{
    //// ///////////////////////////////////////////////////////////////////////
    #region Relationship methods --- PUBLIC

    //// ---------------------------------------------------------------------
    public void RelationshipGetAttrValues (string id, out RelAttrValueRecord[] aAttrValues)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);

        int dbId = DbUtil.ToDbId(id, Iceberg.OnInvalidRelationshipId);

        List<RelAttrValueRecord> aRelAttrValueRecords = new List<RelAttrValueRecord>();
        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd;

            cmd = CreateCommand(cnt, "up_spdm_rel_getattrvals");
            CreateParameter(cmd, "p_id", jqpvwk, dbId);

            NpgsqlCommand cmdInt = CreateCommand(cnt, "up_spdm_rel_getattrvals_int");
            CreateParameter(cmdInt, "p_id", jqpvwk, dbId);

            NpgsqlCommand cmdReal = CreateCommand(cnt, "up_spdm_rel_getattrvals_real");
            CreateParameter(cmdReal, "p_id", jqpvwk, dbId);

            NpgsqlCommand cmdDateTime = CreateCommand(cnt, "up_spdm_rel_getattrvals_date");
            CreateParameter(cmdDateTime, "p_id", jqpvwk, dbId);

            OpenCommand(cnt);
            // Each typed query runs on its own reader, and each reader is disposed before the next
            // command runs on the same connection. The records come back in fixed order: strings,
            // integers, reals, then dates.
            using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    RelAttrValueRecord record = new RelAttrValueRecord();

                    record.RelId = id;
                    // Attribute definition ids are turned into invariant-culture strings so they
                    // parse back the same way via DbUtil.ToDbId.
                    record.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.ValueType = AttrValueType.String;
                    record.AttrValue = dr.GetString(1);

                    aRelAttrValueRecords.Add(record);
                }

                // Moves past any further result set of this command before the reader closes; the
                // rows already read are not touched.
                dr.NextResult();
            }

            using (NpgsqlDataReader dr = cmdInt.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    RelAttrValueRecord record = new RelAttrValueRecord();

                    record.RelId = id;
                    record.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.ValueType = AttrValueType.Int;
                    record.AttrValue = dr.GetInt64(1);

                    aRelAttrValueRecords.Add(record);
                }

                dr.NextResult();
            }

            using (NpgsqlDataReader dr = cmdReal.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    RelAttrValueRecord record = new RelAttrValueRecord();

                    record.RelId = id;
                    record.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.ValueType = AttrValueType.Real;
                    record.AttrValue = dr.GetDouble(1);

                    aRelAttrValueRecords.Add(record);
                }

                dr.NextResult();
            }

            using (NpgsqlDataReader dr = cmdDateTime.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    RelAttrValueRecord record = new RelAttrValueRecord();

                    record.RelId = id;
                    record.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.ValueType = AttrValueType.DateTime;
                    // Dates are passed through TextConv.FromDbDateTime so the value matches what
                    // TextConv.ToDbDateTime wrote.
                    record.AttrValue = TextConv.FromDbDateTime(dr.GetDateTime(1));

                    aRelAttrValueRecords.Add(record);
                }
            }
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }

        // The out array is assigned only after the connection has closed without error; an empty
        // array means the relationship has no typed values.
        aAttrValues = aRelAttrValueRecords.ToArray();
    }

    //// ---------------------------------------------------------------------
    public void RelationshipSetAttrValues (string id, RelAttrValueRecord[] aAttrValues)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);
        Iceberg.CheckValue("aAttrValues", aAttrValues);
        CheckIfWritable();

        int relId = DbUtil.ToDbId(id, Iceberg.OnInvalidRelationshipId);
        // The relationship id is checked before the empty case returns, so a malformed id still
        // fails even when there is nothing to write.
        if (aAttrValues.Length == 0)
        {
            return;
        }

        NpgsqlConnection cnt = OpenConnection();
        // Starts empty so the error mapping has a value even if the failure comes before any
        // record is sent.
        string attrDefId_I = "";
        try
        {
            OpenCommand(cnt);
            NpgsqlCommand cmdStr, cmdInt, cmdReal, cmdTime;

            //// //////////////// -- String -- ////////////////
            cmdStr = CreateCommand(cnt, "up_spdm_rel_setattrval");
            // The placeholder values only fix the parameter types; every record sets all three
            // values before the command runs.
            NpgsqlParameter prmStrRel = CreateParameter(cmdStr, "p_id", jqpvwk, -1);
            NpgsqlParameter prmStrAttr = CreateParameter(cmdStr, "p_attrdefid", jqpvwk, -1);
            NpgsqlParameter prmStrVal = CreateParameter(cmdStr, "p_value", jqpvxm, "");

            // Each type pass walks the whole array and picks its own types, so all strings are
            // written before any integer, whatever order the caller gave. Records of any other
            // value type are skipped without error.
            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if ((rec.ValueType == AttrValueType.String) ||
                    (rec.ValueType == AttrValueType.SecretString))
                {
                    // An attribute id is checked only when its record is reached, so an invalid id
                    // throws after earlier records in the same call may already have been written.
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmStrRel.Value = relId;
                    prmStrAttr.Value = attrId;
                    prmStrVal.Value = rec.AttrValue;
                    // attrDefId_I holds the attribute definition of the last record sent, so a
                    // PDTX_SCM_ATRDF_NEX failure reports the definition that made the procedure
                    // fail.
                    attrDefId_I = rec.AttrDefId;
                    cmdStr.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Int -- ////////////////
            cmdInt = CreateCommand(cnt, "up_spdm_rel_setattrval_int");
            NpgsqlParameter prmIntRel = CreateParameter(cmdInt, "p_id", jqpvwk, -1);
            NpgsqlParameter prmIntAttr = CreateParameter(cmdInt, "p_attrdefid", jqpvwk, -1);
            NpgsqlParameter prmIntVal = CreateParameter(cmdInt, "p_value", jqpvxn, 0L);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if ((rec.ValueType == AttrValueType.Int) ||
                    (rec.ValueType == AttrValueType.Bool))
                {
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmIntRel.Value = relId;
                    prmIntAttr.Value = attrId;
                    // For an Int record the value is passed through as is; for a Bool record it
                    // must unbox to bool, and any other boxed type throws an InvalidCastException
                    // that reaches the generic mapping below.
                    prmIntVal.Value = rec.ValueType == AttrValueType.Int ? rec.AttrValue : ((bool)rec.AttrValue ? 1L : 0L);
                    attrDefId_I = rec.AttrDefId;
                    cmdInt.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Real -- ////////////////
            cmdReal = CreateCommand(cnt, "up_spdm_rel_setattrval_real");
            NpgsqlParameter prmRealRel = CreateParameter(cmdReal, "p_id", jqpvwk, -1);
            NpgsqlParameter prmRealAttr = CreateParameter(cmdReal, "p_attrdefid", jqpvwk, -1);
            NpgsqlParameter prmRealVal = CreateParameter(cmdReal, "p_value", jqpvxo, 0.0);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.Real)
                {
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmRealRel.Value = relId;
                    prmRealAttr.Value = attrId;
                    prmRealVal.Value = rec.AttrValue;
                    attrDefId_I = rec.AttrDefId;
                    cmdReal.ExecuteNonQuery();
                }
            }

            //// //////////////// -- DateTime -- ////////////////
            cmdTime = CreateCommand(cnt, "up_spdm_rel_setattrval_date");
            NpgsqlParameter prmTimeRel = CreateParameter(cmdTime, "p_id", jqpvwk, -1);
            NpgsqlParameter prmTimeAttr = CreateParameter(cmdTime, "p_attrdefid", jqpvwk, -1);
            NpgsqlParameter prmTimeVal = CreateParameter(cmdTime, "p_value", jqpvxp, TextConv.MinDbDateTime);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.DateTime)
                {
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmTimeRel.Value = relId;
                    prmTimeAttr.Value = attrId;
                    prmTimeVal.Value = TextConv.ToDbDateTime((DateTime)rec.AttrValue);
                    attrDefId_I = rec.AttrDefId;
                    cmdTime.ExecuteNonQuery();
                }
            }
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            // Each MapException call throws only when the database error carries its tag, so the
            // order decides which status wins; a failure matching neither tag falls through to the
            // generic ThrowException.
            DbUtil.MapException(ex, "PDTX_INS_RELTN_NEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_INS_RELTN_NEX, id));
            DbUtil.MapException(ex, "PDTX_SCM_ATRDF_NEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_SCM_ATRDF_NEX, attrDefId_I));
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipRemoveAttrValues (string id, RelAttrValueRecord[] aAttrValues)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);
        Iceberg.CheckValue("aAttrValues", aAttrValues);
        CheckIfWritable();

        // Same as in RelationshipSetAttrValues: the relationship id is checked first, then an
        // empty array returns without opening a connection.
        int relId = DbUtil.ToDbId(id, Iceberg.OnInvalidRelationshipId);
        if (aAttrValues.Length == 0)
        {
            return;
        }

        NpgsqlConnection cnt = OpenConnection();
        string attrDefId_I = "";
        try
        {
            OpenCommand(cnt);
            NpgsqlCommand cmdStr, cmdInt, cmdReal, cmdTime;

            //// //////////////// -- String -- ////////////////
            cmdStr = CreateCommand(cnt, "up_spdm_rel_removeattrval");
            NpgsqlParameter prmStrRel = CreateParameter(cmdStr, "p_id", jqpvwk, -1);
            NpgsqlParameter prmStrAttr = CreateParameter(cmdStr, "p_attrdefid", jqpvwk, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if ((rec.ValueType == AttrValueType.String) ||
                    (rec.ValueType == AttrValueType.SecretString))
                {
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmStrRel.Value = relId;
                    prmStrAttr.Value = attrId;
                    attrDefId_I = rec.AttrDefId;
                    cmdStr.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Int -- ////////////////
            cmdInt = CreateCommand(cnt, "up_spdm_rel_removeattrval_int");
            NpgsqlParameter prmIntRel = CreateParameter(cmdInt, "p_id", jqpvwk, -1);
            NpgsqlParameter prmIntAttr = CreateParameter(cmdInt, "p_attrdefid", jqpvwk, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if ((rec.ValueType == AttrValueType.Int) ||
                    (rec.ValueType == AttrValueType.Bool))
                {
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmIntRel.Value = relId;
                    prmIntAttr.Value = attrId;
                    attrDefId_I = rec.AttrDefId;
                    cmdInt.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Real -- ////////////////
            cmdReal = CreateCommand(cnt, "up_spdm_rel_removeattrval_real");
            NpgsqlParameter prmRealRel = CreateParameter(cmdReal, "p_id", jqpvwk, -1);
            NpgsqlParameter prmRealAttr = CreateParameter(cmdReal, "p_attrdefid", jqpvwk, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.Real)
                {
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmRealRel.Value = relId;
                    prmRealAttr.Value = attrId;
                    attrDefId_I = rec.AttrDefId;
                    cmdReal.ExecuteNonQuery();
                }
            }

            //// //////////////// -- DateTime -- ////////////////
            cmdTime = CreateCommand(cnt, "up_spdm_rel_removeattrval_date");
            NpgsqlParameter prmTimeRel = CreateParameter(cmdTime, "p_id", jqpvwk, -1);
            NpgsqlParameter prmTimeAttr = CreateParameter(cmdTime, "p_attrdefid", jqpvwk, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.DateTime)
                {
                    int attrId = DbUtil.ToDbId(rec.AttrDefId, Iceberg.OnInvalidAttrDefId);
                    prmTimeRel.Value = relId;
                    prmTimeAttr.Value = attrId;
                    attrDefId_I = rec.AttrDefId;
                    cmdTime.ExecuteNonQuery();
                }
            }
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.MapException(ex, "PDTX_INS_RELTN_NEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_INS_RELTN_NEX, id));
            DbUtil.MapException(ex, "PDTX_SCM_ATRDF_NEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_SCM_ATRDF_NEX, attrDefId_I));
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipGetAttrBulk (string id, out byte[] aDbAttrBulk)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);

        int dbId = DbUtil.ToDbId(id, Iceberg.OnInvalidRelationshipId);

        // Stays null when the relationship has no bulk row, which callers can tell apart from an
        // empty array stored as bulk.
        aDbAttrBulk = null;
        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd;

            cmd = CreateCommand(cnt);
            cmd.CommandText = "SELECT c_content FROM t_attrinst_r_bulk WHERE c_relid = @p_id";
            CreateParameter(cmd, "p_id", jqpvwk, dbId);

            OpenCommand(cnt);
            // SequentialAccess streams the column, so the bulk column must be read in column order
            // and only through GetBytes.
            using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                if (dr.Read())
                {
                    // A null buffer makes GetBytes return the total length without copying. The
                    // cast below limits one bulk value to int.MaxValue bytes.
                    long size = dr.GetBytes(0, 0, null, 0, 0);
                    aDbAttrBulk = new byte[size];
                    dr.GetBytes(0, 0, aDbAttrBulk, 0, (int)size);
                }
            }
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipSetAttrBulk (string id, byte[] aDbAttrBulk)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);
        Iceberg.CheckValue("aDbAttrBulk", aDbAttrBulk);
        CheckIfWritable();

        int dbId = DbUtil.ToDbId(id, Iceberg.OnInvalidRelationshipId);

        NpgsqlConnection cnt = OpenConnection();
        try
        {
            // Unlike the read and delete, which use plain SQL on t_attrinst_r_bulk, the write goes
            // through a stored procedure.
            NpgsqlCommand cmd = CreateCommand(cnt, "up_spdm_rel_set_attrvalue_bulk");
            CreateParameter(cmd, "p_id", jqpvwk, dbId);
            CreateParameter(cmd, "p_bulk", jqpvxx, aDbAttrBulk);

            OpenCommand(cnt);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipRemoveAttrBulk (string id)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);
        CheckIfWritable();

        int dbId = DbUtil.ToDbId(id, Iceberg.OnInvalidRelationshipId);

        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(cnt);
            // Deleting a relationship that has no bulk row affects no rows and raises no error.
            cmd.CommandText = "DELETE FROM t_attrinst_r_bulk WHERE c_relid = @p_id";
            CreateParameter(cmd, "p_id", jqpvwk, dbId);

            OpenCommand(cnt);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }


    #endregion

    //// ///////////////////////////////////////////////////////////////////////
    #region Vault methods --- PUBLIC

    //// ---------------------------------------------------------------------
    public void VaultCreate (string name, string displayName, string description, VaultType vaultType, out string id)
    {
        CheckIfInit();
        Iceberg.CheckString("name", name, true);
        Iceberg.CheckString("displayName", displayName, true);
        Iceberg.CheckValue("description", description);
        CheckIfWritable();

        // id stays empty if the call throws, so callers never see a partly set id.
        id = "";
        int vType = DbUtil.VaultTypeToTag(vaultType);

        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(cnt, "up_spdm_vault_create");
            CreateParameter(cmd, "p_name", jqpvwl, name);
            CreateParameter(cmd, "p_dispname", jqpvwm, displayName);
            CreateParameter(cmd, "p_descr", jqpvwo, description);
            CreateParameter(cmd, "p_vaulttype", jqpvxd, vType);
            NpgsqlParameter prmOut = CreatePrmOut(cmd, "p_id", jqpvwk);

            OpenCommand(cnt);
            cmd.ExecuteNonQuery();

            // The new vault id is read from the output parameter and turned into an
            // invariant-culture string like the other ids.
            id = ((int)prmOut.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            // A name clash becomes PDTX_INS_VAULT_AEX with the offending name; any other error
            // goes to the generic mapping.
            DbUtil.MapException(ex, "PDTX_INS_VAULT_AEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_INS_VAULT_AEX, name));
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void VaultUpdate (string id, string name, string displayName, string description)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);
        Iceberg.CheckString("name", name, true);
        Iceberg.CheckString("displayName", displayName, true);
        Iceberg.CheckValue("description", description);
        CheckIfWritable();

        int vaultId = DbUtil.ToDbId(id, Iceberg.OnInvalidVaultId);

        // Vault id 0 is the System.Database vault. Its display name and description may change,
        // but its name must stay "System.Database".
        if (vaultId == 0 && name != "System.Database")
        {
            // This throw comes before any connection is opened, so nothing reaches the database.
            Iceberg.ThrowException(null, "Cannot rename System.Database vault");
        }

        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(cnt, "up_spdm_vault_update");
            CreateParameter(cmd, "p_id", jqpvwk, vaultId);
            CreateParameter(cmd, "p_name", jqpvwl, name);
            CreateParameter(cmd, "p_dispname", jqpvwm, displayName);
            CreateParameter(cmd, "p_descr", jqpvwo, description);

            OpenCommand(cnt);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            // The not-found status is checked before the duplicate-name status.
            DbUtil.MapException(ex, "PDTX_INS_VAULT_NEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_INS_VAULT_NEX, id));
            DbUtil.MapException(ex, "PDTX_INS_VAULT_AEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_INS_VAULT_AEX, name));
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void VaultDelete (string id)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);
        CheckIfWritable();

        int vaultId = DbUtil.ToDbId(id, Iceberg.OnInvalidVaultId);

        // Vault 0 can never be deleted; the check is made here, before any connection is opened.
        if (vaultId == 0)
        {
            Iceberg.ThrowException(null, "Cannot delete System.Database vault");
        }

        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(cnt, "up_spdm_vault_delete");
            CreateParameter(cmd, "p_id", jqpvwk, vaultId);

            OpenCommand(cnt);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.MapException(ex, "PDTX_INS_VAULT_NEX", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_INS_VAULT_NEX, id));
            // PDTX_INS_VAULT_RFD is mapped for a vault the database refuses to delete, reported
            // with the vault id.
            DbUtil.MapException(ex, "PDTX_INS_VAULT_RFD", () => Iceberg.ThrowException(ex, DatabaseSts.PDTX_INS_VAULT_RFD, id));
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void VaultGetList (out VaultRecord[] aVaults)
    {
        CheckIfInit();

        List<VaultRecord> aRecords = new List<VaultRecord>();
        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(cnt, "up_spdm_vault_getlist");

            OpenCommand(cnt);
            using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    VaultRecord record = new VaultRecord();

                    record.Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.Name = dr.GetString(1);
                    record.DisplayName = dr.GetString(2);
                    record.Description = dr.GetString(3);
                    // The stored type tag goes back through DbUtil.TagToVaultType, the counterpart
                    // of VaultTypeToTag used in VaultCreate.
                    record.VaultType = DbUtil.TagToVaultType(dr.GetInt32(4));

                    aRecords.Add(record);
                }
            }
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }

        aVaults = aRecords.ToArray();
    }

    //// ---------------------------------------------------------------------
    public void VaultGetDetailsById (string id, out bool isFound, out VaultRecord sVault)
    {
        CheckIfInit();
        Iceberg.CheckString("id", id, true);

        // The outputs get defaults first so that a not-found result returns an empty record with
        // isFound false.
        isFound = false;
        sVault = new VaultRecord();

        int dbId;
        // An id that does not parse counts as not found instead of throwing, unlike the other
        // vault methods, which use ToDbId.
        if (!DbUtil.TryGetDbId(id, out dbId))
        {
            return;
        }

        NpgsqlConnection cnt = OpenConnection();
        try
        {
            NpgsqlCommand cmd = CreateCommand(cnt, "up_spdm_vault_getdetail");
            NpgsqlParameter prmId = CreateParameter(cmd, "p_id", jqpvwk, dbId);
            NpgsqlParameter prmName = CreatePrmOut(cmd, "p_name", jqpvwl);
            NpgsqlParameter prmDispName = CreatePrmOut(cmd, "p_dispname", jqpvwm);
            NpgsqlParameter prmDescr = CreatePrmOut(cmd, "p_descr", jqpvwo);
            NpgsqlParameter prmVaultType = CreatePrmOut(cmd, "p_vaulttype", jqpvxd);

            OpenCommand(cnt);
            cmd.ExecuteNonQuery();

            // The procedure signals a missing vault by a null name, so every other output is read
            // only when the name is not null.
            isFound = !(Convert.IsDBNull(prmName.Value));
            if (isFound)
            {
                // The id is taken from the p_id parameter value rather than from the caller's
                // string, so it comes back in invariant-culture form.
                sVault.Id = ((int)prmId.Value).ToString(CultureInfo.InvariantCulture);
                sVault.Name = (string)prmName.Value;
                sVault.DisplayName = (string)prmDispName.Value;
                sVault.Description = (string)prmDescr.Value;
                sVault.VaultType = DbUtil.TagToVaultType((int)prmVaultType.Value);
            }
        }
        catch (IceNetRuntimeException )
        {
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            DbUtil.ThrowException(ex);
        }
        finally
        {
            CloseConnection(cnt);
        }
    }


    #endregion
}
