/*
 * Implements the relationship attribute and vault operations of the PostgreSQL database class,
 * each as one short round trip over a connection that it creates, opens and always releases in a
 * finally block. Relationship attribute values are split by value type into four families (string,
 * integer, real, date-time), and each family has its own stored procedure for reading, setting and
 * removing. An opaque byte block per relationship is also read, written or deleted as a single
 * value. Vault methods create, rename, delete and look up vaults, and guard the vault with key 0.
 * Every public method traces the call and checks its arguments before touching the database, and
 * each modifying method calls NotifyDbModification before its first query.
 */
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using Npgsql;

using System;
using System.Globalization;
using System.Collections.Generic;
using System.Data;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase
{
    //// ///////////////////////////////////////////////////////////////////////
    #region Relationship methods --- PUBLIC

    //// ---------------------------------------------------------------------
    public void RelationshipGetAttrValues (string id, out RelAttrValueRecord[] aAttrValues)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);

        // Converts the string id into the integer key the procedures expect. The lambda passed in
        // raises model error 2900 carrying the offending value, so a bad id fails before any
        // connection is made.
        int dbId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));

        List<RelAttrValueRecord> aRelAttrValueRecords = new List<RelAttrValueRecord>();
        // The connection is created here but opened only after all four commands are prepared,
        // which keeps the time it is held open short. The finally block releases it on every path.
        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd;

            cmd = CreateSqlCommand(cnt, "up_spdm_rel_getattrvals");
            AddInputParam(cmd, "p_id", IntegerParam1, dbId);

            NpgsqlCommand cmdInt = CreateSqlCommand(cnt, "up_spdm_rel_getattrvals_int");
            AddInputParam(cmdInt, "p_id", IntegerParam1, dbId);

            NpgsqlCommand cmdReal = CreateSqlCommand(cnt, "up_spdm_rel_getattrvals_real");
            AddInputParam(cmdReal, "p_id", IntegerParam1, dbId);

            NpgsqlCommand cmdDateTime = CreateSqlCommand(cnt, "up_spdm_rel_getattrvals_date");
            AddInputParam(cmdDateTime, "p_id", IntegerParam1, dbId);

            // The four readers run one after another on the same connection. Each is disposed by
            // its using block before the next command executes, because a single connection cannot
            // serve two open readers at once.
            OpenConnectionInternally(cnt);
            using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    RelAttrValueRecord record = new RelAttrValueRecord();

                    record.RelId = id;
                    // Attribute definition keys come back as integers and are turned into strings
                    // with the invariant culture, so a key of 1234 always becomes "1234" whatever
                    // the thread culture is.
                    record.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.ValueType = AttrValueType.String;
                    record.AttrValue = dr.GetString(1);

                    aRelAttrValueRecords.Add(record);
                }

                dr.NextResult();
            }

            using (NpgsqlDataReader dr = cmdInt.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    RelAttrValueRecord record = new RelAttrValueRecord();

                    record.RelId = id;
                    record.AttrDefId = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.ValueType = AttrValueType.Integer;
                    // Integer values are read as 64-bit, so the boxed AttrValue is a long, not an
                    // int.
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
                    // Date-time values pass through qwqhkk.pypmtc before being stored in the
                    // record, unlike the other three families, which are stored exactly as the
                    // reader returns them.
                    record.AttrValue = qwqhkk.pypmtc(dr.GetDateTime(1));

                    aRelAttrValueRecords.Add(record);
                }
            }
        }
        catch (IceNetRuntimeException )
        {
            // Exceptions that already belong to the runtime or implementation layers are rethrown
            // unchanged, so the general handler below does not wrap them a second time.
            throw;
        }
        catch (DatabaseImplException )
        {
            throw;
        }
        catch (Exception ex)
        {
            // Any other failure, such as a driver or SQL error, is passed to ktayok.fubqib.
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }

        // The result list is built in procedure order: all string rows first, then integer, real
        // and date-time rows. It is not sorted by attribute definition.
        aAttrValues = aRelAttrValueRecords.ToArray();
    }

    //// ---------------------------------------------------------------------
    public void RelationshipSetAttrValues (string id, RelAttrValueRecord[] aAttrValues)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwibeq("aAttrValues", aAttrValues);
        NotifyDbModification();

        // The id is converted before the empty-array check, so an invalid id is reported even when
        // there is nothing to write. The modification notice has also already been sent at that
        // point.
        int relId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));
        if (aAttrValues.Length == 0)
        {
            return;
        }

        NpgsqlConnection cnt = CreateConnectionInternally();
        // Holds the attribute definition key of the record being written. If a statement fails,
        // the catch block uses it to name the attribute definition in the error.
        string attrDefId_I = "";
        try
        {
            OpenConnectionInternally(cnt);
            NpgsqlCommand cmdStr, cmdInt, cmdReal, cmdTime;

            //// //////////////// -- String -- ////////////////
            cmdStr = CreateSqlCommand(cnt, "up_spdm_rel_setattrval");
            // Each command's parameters are created once with placeholder values. Only their Value
            // fields are reassigned for each matching record, so the same command object is
            // executed repeatedly.
            NpgsqlParameter prmStrRel = AddInputParam(cmdStr, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmStrAttr = AddInputParam(cmdStr, "p_attrdefid", IntegerParam1, -1);
            NpgsqlParameter prmStrVal = AddInputParam(cmdStr, "p_value", Varchar256Param9, "");

            // The array is scanned once per type family, so writes happen grouped by type rather
            // than in array order. A record whose type belongs to none of the four families is
            // passed over by every loop.
            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                // Enum values go through the string procedure, so AttrValue for an Enum record is
                // expected to hold text.
                if ((rec.ValueType == AttrValueType.String) ||
                    (rec.ValueType == AttrValueType.Enum))
                {
                    // Converts each attribute definition key to an integer, passing qwqhki.cwibfp
                    // as the callback for a bad key. Because the same method is used in the catch
                    // block, one key is reported the same way whether it fails here or in the
                    // database.
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
                    prmStrRel.Value = relId;
                    prmStrAttr.Value = attrId;
                    prmStrVal.Value = rec.AttrValue;
                    attrDefId_I = rec.AttrDefId;
                    cmdStr.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Int -- ////////////////
            cmdInt = CreateSqlCommand(cnt, "up_spdm_rel_setattrval_int");
            NpgsqlParameter prmIntRel = AddInputParam(cmdInt, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmIntAttr = AddInputParam(cmdInt, "p_attrdefid", IntegerParam1, -1);
            NpgsqlParameter prmIntVal = AddInputParam(cmdInt, "p_value", BigintParam3, 0L);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if ((rec.ValueType == AttrValueType.Integer) ||
                    (rec.ValueType == AttrValueType.Bool))
                {
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
                    prmIntRel.Value = relId;
                    prmIntAttr.Value = attrId;
                    // Bool values are stored in the integer column as 1 for true and 0 for false,
                    // so a record with true is sent as 1L. Integer records pass AttrValue through
                    // unchanged, so it must already be a type the bigint parameter accepts.
                    prmIntVal.Value = rec.ValueType == AttrValueType.Integer ? rec.AttrValue : ((bool)rec.AttrValue ? 1L : 0L);
                    attrDefId_I = rec.AttrDefId;
                    cmdInt.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Real -- ////////////////
            cmdReal = CreateSqlCommand(cnt, "up_spdm_rel_setattrval_real");
            NpgsqlParameter prmRealRel = AddInputParam(cmdReal, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmRealAttr = AddInputParam(cmdReal, "p_attrdefid", IntegerParam1, -1);
            NpgsqlParameter prmRealVal = AddInputParam(cmdReal, "p_value", DoubleParam, 0.0);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.Real)
                {
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
                    prmRealRel.Value = relId;
                    prmRealAttr.Value = attrId;
                    prmRealVal.Value = rec.AttrValue;
                    attrDefId_I = rec.AttrDefId;
                    cmdReal.ExecuteNonQuery();
                }
            }

            //// //////////////// -- DateTime -- ////////////////
            cmdTime = CreateSqlCommand(cnt, "up_spdm_rel_setattrval_date");
            NpgsqlParameter prmTimeRel = AddInputParam(cmdTime, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmTimeAttr = AddInputParam(cmdTime, "p_attrdefid", IntegerParam1, -1);
            NpgsqlParameter prmTimeVal = AddInputParam(cmdTime, "p_value", TimestampParam1, qwqhkk.sjfjjl);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.DateTime)
                {
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
                    prmTimeRel.Value = relId;
                    prmTimeAttr.Value = attrId;
                    // SpecifyKind only relabels the value and leaves its ticks alone. A Utc or
                    // Local value is therefore sent as the same wall-clock time with no time-zone
                    // shift.
                    prmTimeVal.Value = DateTime.SpecifyKind((DateTime)rec.AttrValue, DateTimeKind.Unspecified);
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
            // Each fubqia call pairs a database error code with the model error to raise for it.
            // The relationship code maps to error 2900 for the relationship id, and the attribute
            // definition code maps to the last key that was attempted. Whatever neither call
            // handles falls through to fubqib.
            ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
            ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId_I));
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipRemoveAttrValues (string id, RelAttrValueRecord[] aAttrValues)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwibeq("aAttrValues", aAttrValues);
        NotifyDbModification();

        // As in the set method, the id is checked and the modification notice is sent even when
        // the array is empty.
        int relId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));
        if (aAttrValues.Length == 0)
        {
            return;
        }

        NpgsqlConnection cnt = CreateConnectionInternally();
        string attrDefId_I = "";
        try
        {
            OpenConnectionInternally(cnt);
            NpgsqlCommand cmdStr, cmdInt, cmdReal, cmdTime;

            //// //////////////// -- String -- ////////////////
            cmdStr = CreateSqlCommand(cnt, "up_spdm_rel_removeattrval");
            NpgsqlParameter prmStrRel = AddInputParam(cmdStr, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmStrAttr = AddInputParam(cmdStr, "p_attrdefid", IntegerParam1, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                // String and Enum records are removed through the same procedure, matching how the
                // set method stores them.
                if ((rec.ValueType == AttrValueType.String) ||
                    (rec.ValueType == AttrValueType.Enum))
                {
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
                    prmStrRel.Value = relId;
                    prmStrAttr.Value = attrId;
                    attrDefId_I = rec.AttrDefId;
                    cmdStr.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Int -- ////////////////
            cmdInt = CreateSqlCommand(cnt, "up_spdm_rel_removeattrval_int");
            NpgsqlParameter prmIntRel = AddInputParam(cmdInt, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmIntAttr = AddInputParam(cmdInt, "p_attrdefid", IntegerParam1, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                // Bool and Integer records share the integer procedure, mirroring how the set
                // method stores Bool as 0 or 1.
                if ((rec.ValueType == AttrValueType.Integer) ||
                    (rec.ValueType == AttrValueType.Bool))
                {
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
                    prmIntRel.Value = relId;
                    prmIntAttr.Value = attrId;
                    attrDefId_I = rec.AttrDefId;
                    cmdInt.ExecuteNonQuery();
                }
            }

            //// //////////////// -- Real -- ////////////////
            cmdReal = CreateSqlCommand(cnt, "up_spdm_rel_removeattrval_real");
            NpgsqlParameter prmRealRel = AddInputParam(cmdReal, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmRealAttr = AddInputParam(cmdReal, "p_attrdefid", IntegerParam1, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.Real)
                {
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
                    prmRealRel.Value = relId;
                    prmRealAttr.Value = attrId;
                    attrDefId_I = rec.AttrDefId;
                    cmdReal.ExecuteNonQuery();
                }
            }

            //// //////////////// -- DateTime -- ////////////////
            cmdTime = CreateSqlCommand(cnt, "up_spdm_rel_removeattrval_date");
            NpgsqlParameter prmTimeRel = AddInputParam(cmdTime, "p_id", IntegerParam1, -1);
            NpgsqlParameter prmTimeAttr = AddInputParam(cmdTime, "p_attrdefid", IntegerParam1, -1);

            foreach (RelAttrValueRecord rec in aAttrValues)
            {
                if (rec.ValueType == AttrValueType.DateTime)
                {
                    int attrId = ktayok.fubqht(rec.AttrDefId, qwqhki.cwibfp);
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
            ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
            // attrDefId_I holds the key of the record whose removal was attempted last, so the
            // reported attribute definition is the one that was being removed when the failure
            // occurred.
            ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, attrDefId_I));
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipGetAttrBulk (string id, out byte[] aDbAttrBulk)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);

        int dbId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));

        // Stays null when the relationship has no stored block, so callers can tell "no block"
        // apart from an empty array.
        aDbAttrBulk = null;
        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd;

            cmd = CreateBlankSqlCommand(cnt);
            // Plain parameterized SQL against the bulk table instead of a stored procedure. The id
            // travels as a parameter, not as text inside the query.
            cmd.CommandText = "SELECT c_content FROM t_attrinst_r_bulk WHERE c_relid = @p_id";
            AddInputParam(cmd, "p_id", IntegerParam1, dbId);

            OpenConnectionInternally(cnt);
            // SequentialAccess streams the column instead of buffering the whole row. The column
            // is then read strictly left to right, and each byte range is read only once.
            using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                if (dr.Read())
                {
                    // Calling GetBytes with a null buffer returns the total length of the column
                    // without copying. A 5000-byte block yields size 5000, and the second call
                    // fills the array of that size in one pass.
                    long size = dr.GetBytes(0, 0, null, 0, 0);
                    aDbAttrBulk = new byte[size];
                    // The length is cast to int for the copy count, so a block is read whole only
                    // if its size fits in an int.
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
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipSetAttrBulk (string id, byte[] aDbAttrBulk)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        // Only the relationship id is converted. The byte array is passed to the procedure as a
        // bytea parameter exactly as given.
        qwqhki.cwibeq("aDbAttrBulk", aDbAttrBulk);
        NotifyDbModification();

        int dbId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));

        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(cnt, "up_spdm_rel_set_attrvalue_bulk");
            AddInputParam(cmd, "p_id", IntegerParam1, dbId);
            AddInputParam(cmd, "p_bulk", ByteaParam, aDbAttrBulk);

            OpenConnectionInternally(cnt);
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
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void RelationshipRemoveAttrBulk (string id)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        NotifyDbModification();

        int dbId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2900(null, v));

        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateBlankSqlCommand(cnt);
            // Deleting where no row matches affects nothing and raises no error, so removing a
            // block that does not exist succeeds silently.
            cmd.CommandText = "DELETE FROM t_attrinst_r_bulk WHERE c_relid = @p_id";
            AddInputParam(cmd, "p_id", IntegerParam1, dbId);

            OpenConnectionInternally(cnt);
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
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }


    #endregion

    //// ///////////////////////////////////////////////////////////////////////
    #region Vault methods --- PUBLIC

    //// ---------------------------------------------------------------------
    public void VaultCreate (string name, string displayName, string description, VaultType vaultType, out string id)
    {
        TraceFncApi();
        qwqhki.cwiber("name", name, true);
        qwqhki.cwiber("displayName", displayName, true);
        qwqhki.cwibeq("description", description);
        NotifyDbModification();

        id = "";
        // The enum is sent as its underlying integer. VaultGetList and VaultGetDetailsById map the
        // stored integer back to a VaultType through ktayok.fubqhs.
        int vType = (int)(vaultType);

        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(cnt, "up_spdm_vault_create");
            AddInputParam(cmd, "p_name", Varchar128Param1, name);
            AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(cmd, "p_descr", Varchar256Param2, description);
            AddInputParam(cmd, "p_vaulttype", IntegerParam2, vType);
            // The new key comes back through an output parameter rather than a result set, and it
            // is read only after ExecuteNonQuery has run.
            NpgsqlParameter prmOut = AddOutputParam(cmd, "p_id", IntegerParam1);

            OpenConnectionInternally(cnt);
            cmd.ExecuteNonQuery();

            // Leaves id empty if the call fails before this line, and fills it with the
            // invariant-culture string of the new key otherwise.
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
            // A duplicate-name code from the database is reported as database error 4502 for the
            // requested name. Anything else goes through fubqib.
            ktayok.fubqia(ex, "PDTX_INS_VAULT_AEX", () => ExceptionHelper.ThrowDatabaseError4502(ex, name));
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void VaultUpdate (string id, string name, string displayName, string description)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("name", name, true);
        qwqhki.cwiber("displayName", displayName, true);
        qwqhki.cwibeq("description", description);
        NotifyDbModification();

        // Vault ids use database error 4500 for a bad key, rather than the model error 2900 used
        // for relationships.
        int vaultId = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4500(null, v));

        // The vault with key 0 may still be updated, but only if its name stays "System.Database".
        // For example, id "0" with name "Archive" reaches gpnvzf, while id "0" with name
        // "System.Database" may change its display name and description.
        if (vaultId == 0 && name != "System.Database")
        {
            qwqhkm.gpnvzf(null, "Cannot rename System.Database vault");
        }

        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(cnt, "up_spdm_vault_update");
            AddInputParam(cmd, "p_id", IntegerParam1, vaultId);
            AddInputParam(cmd, "p_name", Varchar128Param1, name);
            AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(cmd, "p_descr", Varchar256Param2, description);

            OpenConnectionInternally(cnt);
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
            // A missing vault maps to 4500 with the id, and a name clash with another vault maps
            // to 4502 with the new name.
            ktayok.fubqia(ex, "PDTX_INS_VAULT_NEX", () => ExceptionHelper.ThrowDatabaseError4500(ex, id));
            ktayok.fubqia(ex, "PDTX_INS_VAULT_AEX", () => ExceptionHelper.ThrowDatabaseError4502(ex, name));
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void VaultDelete (string id)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        NotifyDbModification();

        int vaultId = ktayok.fubqht(id, v => ExceptionHelper.ThrowDatabaseError4500(null, v));

        // Key 0 is checked before any connection is created, so the database is never asked to
        // delete that vault.
        if (vaultId == 0)
        {
            qwqhkm.gpnvzf(null, "Cannot delete System.Database vault");
        }

        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(cnt, "up_spdm_vault_delete");
            AddInputParam(cmd, "p_id", IntegerParam1, vaultId);

            OpenConnectionInternally(cnt);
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
            ktayok.fubqia(ex, "PDTX_INS_VAULT_NEX", () => ExceptionHelper.ThrowDatabaseError4500(ex, id));
            // A vault that cannot be deleted because other rows still refer to it is reported as
            // database error 4504.
            ktayok.fubqia(ex, "PDTX_INS_VAULT_RFD", () => ExceptionHelper.ThrowDatabaseError4504(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }

    //// ---------------------------------------------------------------------
    public void VaultGetList (out VaultRecord[] aVaults)
    {
        TraceFncApi();

        List<VaultRecord> aRecords = new List<VaultRecord>();
        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(cnt, "up_spdm_vault_getlist");

            OpenConnectionInternally(cnt);
            using (NpgsqlDataReader dr = cmd.ExecuteReader(CommandBehavior.Default))
            {
                while (dr.Read())
                {
                    VaultRecord record = new VaultRecord();

                    // Columns are read by position: key, name, display name, description, vault
                    // type. The procedure must return them in that order, and reading a null in
                    // the string columns would throw.
                    record.Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.Name = dr.GetString(1);
                    record.DisplayName = dr.GetString(2);
                    record.Description = dr.GetString(3);
                    record.VaultType = ktayok.fubqhs(dr.GetInt32(4));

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
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }

        aVaults = aRecords.ToArray();
    }

    //// ---------------------------------------------------------------------
    public void VaultGetDetailsById (string id, out bool isFound, out VaultRecord sVault)
    {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);

        // These defaults are what the caller receives on every not-found path: isFound false and
        // an empty VaultRecord, never null.
        isFound = false;
        sVault = new VaultRecord();

        int dbId;
        // Unlike the other methods, an id that cannot be converted is treated as "not found" and
        // no exception is raised.
        if (!ktayok.fubqhu(id, out dbId))
        {
            return;
        }

        NpgsqlConnection cnt = CreateConnectionInternally();
        try
        {
            NpgsqlCommand cmd = CreateSqlCommand(cnt, "up_spdm_vault_getdetail");
            NpgsqlParameter prmId = AddInputParam(cmd, "p_id", IntegerParam1, dbId);
            NpgsqlParameter prmName = AddOutputParam(cmd, "p_name", Varchar128Param1);
            NpgsqlParameter prmDispName = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
            NpgsqlParameter prmDescr = AddOutputParam(cmd, "p_descr", Varchar256Param2);
            NpgsqlParameter prmVaultType = AddOutputParam(cmd, "p_vaulttype", IntegerParam2);

            OpenConnectionInternally(cnt);
            cmd.ExecuteNonQuery();

            // The procedure signals a missing vault by leaving the name output as DBNull. All
            // other outputs are read only when the name is present.
            isFound = !(Convert.IsDBNull(prmName.Value));
            if (isFound)
            {
                // The id is rebuilt from the input parameter's value, so for input "7" the record
                // gets the canonical string "7" of the integer key.
                sVault.Id = ((int)prmId.Value).ToString(CultureInfo.InvariantCulture);
                sVault.Name = (string)prmName.Value;
                sVault.DisplayName = (string)prmDispName.Value;
                sVault.Description = (string)prmDescr.Value;
                // The integer type read from the database is mapped back to a VaultType with the
                // same helper VaultGetList uses.
                sVault.VaultType = ktayok.fubqhs((int)prmVaultType.Value);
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
            ktayok.fubqib(ex);
        }
        finally
        {
            ReleaseConnectionInternally(cnt);
        }
    }


    #endregion
}
