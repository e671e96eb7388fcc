using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using NpgsqlTypes;
using RaltaDor.IceNet.Core.Database.Query;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Localization;
using RaltaDor.IceNet.CoreImpl.Runtime.Exceptions;
using Npgsql;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSql {
  /// <summary>
  /// Implementation of the platform database abstraction layer for postgre sql.
  /// </summary>
  public partial class CDatabaseImpl : IDatabase, ICommandFactory {
    #region DatabaseImplRevision
    /// <summary>
    /// Name of database implementation.
    /// </summary>
    private const string ImplName = "PostgreSQL";

    /// <summary>
    /// Implementation revision of database implementation.
    /// </summary>
    private const string ImplRevision = "8.2.0.0";

    /// <summary>
    /// Connection string used to connect to database. This is platform specific connection string.
    /// This is defined when database is created.
    /// </summary>
    private string m_sDbConnString;

    /// <summary>
    /// Database schema used for connection.
    /// </summary>
    internal string m_sDbSchema;

    /// <summary>
    /// Execution Run data pool.
    /// </summary>
    public ExecRunPool m_oExecRunPool;

    /// <summary>
    /// Database control pool.
    /// </summary>
    public DbPool m_oDbPool;

    /// <summary>
    /// The maximum number of open portals.
    /// </summary>
    public int m_nMaxPortalCount;

    /// <summary>
    /// Portals data.
    /// </summary>
    internal List<Portal> m_aPortals;
    #endregion // DatabaseImplRevision

    #region Annotations

    /********************************************************************************
    * CDatabaseImpl.AnnotationCreate
    *
    * Creates an annotation for the given target.
    *
    ********************************************************************************/
    public void AnnotationCreate(string packageId, string objTypeId,
        AnnotationTargetType targetType, string targetId,
        string name, string description, out string id) {
      EntOpenInput();
      CEntCheck.EntCheckInput("packageId", packageId, true);
      CEntCheck.EntCheckInput("objTypeId", objTypeId, true);
      CEntCheck.EntCheckInput("targetId", targetId, true);
      CEntCheck.EntCheckInput("name", name, true);
      CEntCheck.EntCheckInputOp("description", description);
      EntCloseInput();

      int nPackId = CEntUtil.EntIdToInt(packageId, CEntCheck.EntIdDeconvBinaryToDecimal);
      int nObjTypeId = CEntUtil.EntIdToInt(objTypeId, CEntCheck.EntIdDeconvModelType);
      // The target id is decoded with a rule chosen from targetType, so the same string may
      // convert differently for a package than for an attribute definition.
      int nTargetId = CEntUtil.EntIdToInt(targetId, CEntUtil.EntDeconvAnnotationTargetId(targetType));

      id = "";
      NpgsqlConnection oDbConn = ConnOpen();
      try {
        NpgsqlCommand oCommand = CmdCreate(oDbConn, "up_spdm_ann_obj_create");
        CmdAddParam(oCommand, "p_objtypeid", jqpvwk, nObjTypeId);
        CmdAddParam(oCommand, "p_packid", jqpvwk, nPackId);
        CmdAddParam(oCommand, "p_targettype", jqpvxw, CEntUtil.EntIdDeconvAnnotationTargetType(targetType));
        CmdAddParam(oCommand, "p_targetid", jqpvwk, nTargetId);
        CmdAddParam(oCommand, "p_name", jqpvwn, name);
        CmdAddParam(oCommand, "p_descr", jqpvwo, description);
        NpgsqlParameter pRetId = CmdAddOutParam(oCommand, "p_id", jqpvwk);

        // ConnCommit is called before the procedure executes, the same ordering used in every
        // method here; keep it ahead of ExecuteNonQuery.
        ConnCommit(oDbConn);
        oCommand.ExecuteNonQuery();

        // The procedure returns the new numeric key through p_id, and the caller gets it with an
        // "a." prefix, for example 17 becomes "a.17".
        id = "a." + ((Int32)pRetId.Value).ToString(CultureInfo.InvariantCulture);

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        // Each EntCatch maps a known database error code to a "does not exist" message naming the
        // offending input; EntEndCatch handles whatever none of them matched.
        CEntUtil.EntCatch(ex, "PDTX_SCM_OBJTP_NEX", () => objTypeId);
        CEntUtil.EntCatch(ex, "PDTX_SCM_PACKG_NEX", () => packageId);
        CEntUtil.EntCatch(ex, "PDTX_SCM_ANTGT_NEX", () => targetId);
        CEntUtil.EntEndCatch(ex);
      }
      finally {
        // The connection is closed on every path, including after a successful commit and after a
        // mapped exception.
        ConnClose(oDbConn);
      }
    }
    #endregion // Annotations
    #region AnnotationDelete

    /********************************************************************************
    * CDatabaseImpl.AnnotationDelete
    *
    * Deletes the annotation identified by id.
    *
    ********************************************************************************/
    public void AnnotationDelete(string id) {
      EntOpenInput();
      CEntCheck.EntCheckInput("id", id, true);
      EntCloseInput();
      // Deletion decodes the id with the annotation object id rule, as update and attribute access
      // do; AnnotationChangeType and AnnotationGetAttrValues use EntIdDeconvAnnotationId instead.
      int nId = CEntUtil.EntObjIdToInt(id, CEntCheck.EntIdDeconvAnnotationObjectId);

      NpgsqlConnection oDbConn = ConnOpen();

      try {
        NpgsqlCommand oCommand = CmdCreate(oDbConn, "up_spdm_ann_obj_delete");
        CmdAddParam(oCommand, "p_id", jqpvwk, nId);
        ConnCommit(oDbConn);
        oCommand.ExecuteNonQuery();

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        CEntUtil.EntCatch(ex, "PDTX_SCM_ANOBJ_NEX", () => id);
        CEntUtil.EntEndCatch(ex);

      } finally {
        ConnClose(oDbConn);
      }
    }
    #endregion // AnnotationDelete

    #region AnnotationChangeType

    /********************************************************************************
    * CDatabaseImpl.AnnotationChangeType
    *
    * Changes the type of the annotation identified by id to the new type objTypeId.
    *
    ********************************************************************************/
    public void AnnotationChangeType(string id, string objTypeId) {
      EntOpenInput();
      CEntCheck.EntCheckInput("id", id, true);
      CEntCheck.EntCheckInput("objTypeId", objTypeId, true);
      EntCloseInput();

      int nId = CEntUtil.EntObjIdToInt(id, CEntCheck.EntIdDeconvAnnotationId);
      int nObjTypeId = CEntUtil.EntIdToInt(objTypeId, CEntCheck.EntIdDeconvModelType);

      NpgsqlConnection oDbConn = ConnOpen();
      try {
        NpgsqlCommand oCommand = CmdCreate(oDbConn, "up_spdm_ann_obj_change_type");
        CmdAddParam(oCommand, "p_id", jqpvwk, nId);
        CmdAddParam(oCommand, "p_otid", jqpvwk, nObjTypeId);
        ConnCommit(oDbConn);
        oCommand.ExecuteNonQuery();

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        CEntUtil.EntCatch(ex, "PDTX_SCM_ANOBJ_NEX", () => id);
        CEntUtil.EntCatch(ex, "PDTX_SCM_OBJTP_NEX", () => objTypeId);
        CEntUtil.EntEndCatch(ex);

      } finally {
        ConnClose(oDbConn);
      }
    }
    #endregion // AnnotationChangeType

    #region AnnotationUpdate

    /********************************************************************************
    * CDatabaseImpl.AnnotationUpdate
    *
    * Update the annotation identified by id.
    *
    ********************************************************************************/
    public void AnnotationUpdate(string id, string name, string description) {
      EntOpenInput();
      CEntCheck.EntCheckInput("id", id, true);
      CEntCheck.EntCheckInput("name", name, true);
      CEntCheck.EntCheckInputOp("description", description);
      EntCloseInput();

      int nId = CEntUtil.EntObjIdToInt(id, CEntCheck.EntIdDeconvAnnotationObjectId);

      NpgsqlConnection oDbConn = ConnOpen();
      try {
        NpgsqlCommand oCommand = CmdCreate(oDbConn, "up_spdm_ann_obj_update");
        CmdAddParam(oCommand, "p_id", jqpvwk, nId);
        CmdAddParam(oCommand, "p_name", jqpvwn, name);
        CmdAddParam(oCommand, "p_descr", jqpvwo, description);

        ConnCommit(oDbConn);
        oCommand.ExecuteNonQuery();

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        CEntUtil.EntCatch(ex, "PDTX_SCM_ANOBJ_NEX", () => id);
        CEntUtil.EntEndCatch(ex);

      } finally {
        ConnClose(oDbConn);
      }
    }
    #endregion // AnnotationUpdate

    #region AnnotationGetDetails

    /********************************************************************************
    * CDatabaseImpl.AnnotationGetDetails
    *
    * Returns the details of the annotation identified by id.
    *
    ********************************************************************************/
    public void AnnotationGetDetails(string id, out bool isFound, out AnnotationRecord sDetails) {
      EntOpenInput();
      CEntCheck.EntCheckInput("id", id, true);

      isFound = false;
      sDetails = new AnnotationRecord();

      // An id that does not convert to an integer is treated as "not found" rather than an error,
      // leaving isFound false and an empty record.
      if (!CEntUtil.EntIdTryToInt(id, out Int32 nId))
        return;

      NpgsqlConnection oDbConn = ConnOpen();

      try {
        NpgsqlCommand oCommand = CmdCreate(oDbConn, "up_spdm_ann_obj_getdetail");

        NpgsqlParameter oPId = CmdAddParam(oCommand, "p_id", jqpvwk, nId);
        NpgsqlParameter oPObjTypeId = CmdAddOutParam(oCommand, "p_objtypeid", jqpvwk);
        NpgsqlParameter oPPackId = CmdAddOutParam(oCommand, "p_packid", jqpvwk);
        NpgsqlParameter oPName = CmdAddOutParam(oCommand, "p_name", jqpvwn);
        NpgsqlParameter oPDescr = CmdAddOutParam(oCommand, "p_descr", jqpvwo);
        NpgsqlParameter oPAssPackId = CmdAddOutParam(oCommand, "p_asspackid", jqpvwk);
        NpgsqlParameter oPAssAttrTypeId = CmdAddOutParam(oCommand, "p_assattrtypeid", jqpvwk);
        NpgsqlParameter oPAssObjTypeId = CmdAddOutParam(oCommand, "p_assobjtypeid", jqpvwk);
        NpgsqlParameter oPAssRelTypeId = CmdAddOutParam(oCommand, "p_assreltypeid", jqpvwk);
        NpgsqlParameter oPAssAttrDefId = CmdAddOutParam(oCommand, "p_assattrdefid", jqpvwk);
        NpgsqlParameter oPAssRelAttrDefId = CmdAddOutParam(oCommand, "p_assrelattrdefid", jqpvwk);

        ConnCommit(oDbConn);
        oCommand.ExecuteNonQuery();

        // A null name is taken to mean that no annotation with this id exists; every other output
        // is read only when the name is present.
        isFound = (DBNull.Value != oPName.Value);

        if (isFound) {
          // The "a." prefix gives the same object id form that AnnotationCreate returns, for
          // example 42 becomes "a.42".
          sDetails.ObjId = "a." + ((Int32)oPId.Value).ToString(CultureInfo.InvariantCulture);
          sDetails.TypeId = ((Int32)oPObjTypeId.Value).ToString(CultureInfo.InvariantCulture);
          sDetails.PackageId = ((Int32)oPPackId.Value).ToString(CultureInfo.InvariantCulture);
          sDetails.Name = ((String)oPName.Value);
          sDetails.Description = ((String)oPDescr.Value);

          // The target columns are tested in a fixed order and the first non-null wins, so if more
          // than one were set, Package takes precedence over AttrType and so on down the chain.
          if (DBNull.Value != oPAssPackId.Value) {
            sDetails.TargetType = AnnotationTargetType.Package;
            sDetails.TargetId = ((Int32)oPAssPackId.Value).ToString(CultureInfo.InvariantCulture);

          } else if (DBNull.Value != oPAssAttrTypeId.Value) {
            sDetails.TargetType = AnnotationTargetType.AttrType;
            sDetails.TargetId = ((Int32)oPAssAttrTypeId.Value).ToString(CultureInfo.InvariantCulture);

          } else if (DBNull.Value != oPAssObjTypeId.Value) {
            sDetails.TargetType = AnnotationTargetType.ObjType;
            sDetails.TargetId = ((Int32)oPAssObjTypeId.Value).ToString(CultureInfo.InvariantCulture);

          } else if (DBNull.Value != oPAssRelTypeId.Value) {
            sDetails.TargetType = AnnotationTargetType.RelType;
            sDetails.TargetId = ((Int32)oPAssRelTypeId.Value).ToString(CultureInfo.InvariantCulture);

          } else if (DBNull.Value != oPAssAttrDefId.Value) {
            sDetails.TargetType = AnnotationTargetType.AttrDef;
            sDetails.TargetId = ((Int32)oPAssAttrDefId.Value).ToString(CultureInfo.InvariantCulture);

          } else if (DBNull.Value != oPAssRelAttrDefId.Value) {
            sDetails.TargetType = AnnotationTargetType.RelAttrDef;
            sDetails.TargetId = ((Int32)oPAssRelAttrDefId.Value).ToString(CultureInfo.InvariantCulture);

          } else {
            // Any other case we can not handle.
            Trc.Error(null, "CDatabaseImpl.AnnotationGetDetails: AnnotationTargetType mismatch.");
          }
        }

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        CEntUtil.EntEndCatch(ex);

      } finally {
        ConnClose(oDbConn);
      }
    }
    #endregion // AnnotationGetDetails

    #region AnnotationGetAttrValue

    /********************************************************************************
    * CDatabaseImpl.AnnotationGetAttrValue
    *
    * Returns the attribute value identified by id and attrDefId.
    *
    ********************************************************************************/
    public void AnnotationGetAttrValue(string id, string attrDefId,
        AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned) {
      EntOpenInput();
      CEntCheck.EntCheckInput("id", id, true);
      CEntCheck.EntCheckInput("attrDefId", attrDefId, true);

      attrValue = null;
      isAttrValueAssigned = false;

      Int32 nId = CEntUtil.EntObjIdToInt(id, CEntCheck.EntIdDeconvAnnotationObjectId);
      Int32 nAttrDefId = CEntUtil.EntIdToInt(attrDefId, CEntCheck.EntIdDeconvAttrDefId);

      NpgsqlConnection oDbConn = ConnOpen();

      try {
        NpgsqlCommand oCommand = CmdCreate(oDbConn, "up_spdm_ann_obj_getattrval");
        CmdAddParam(oCommand, "p_id", jqpvwk, nId);
        CmdAddParam(oCommand, "p_attrdefid", jqpvwk, nAttrDefId);
        CmdAddParam(oCommand, "p_valuetype", jqpvwu, CEntUtil.EntIdDeconvAttrValueType(attrValueType));

        NpgsqlParameter oPValueString = CmdAddOutParam(oCommand, "p_value_string", jqpvxm);
        NpgsqlParameter oPValueInteger = CmdAddOutParam(oCommand, "p_value_integer", jqpvxn);
        NpgsqlParameter oPValueReal = CmdAddOutParam(oCommand, "p_value_real", jqpvxo);
        NpgsqlParameter oPValueDate = CmdAddOutParam(oCommand, "p_value_date", jqpvxp);

        ConnCommit(oDbConn);
        oCommand.ExecuteNonQuery();

        if (attrValueType == AttrValueType.Text || attrValueType == AttrValueType.Number) {
          // A null text value yields an empty string, so isAttrValueAssigned rather than the value
          // tells "unset" apart from "set to empty"; Number values travel as strings here.
          attrValue = (DBNull.Value == oPValueString.Value) ? "" : (String)oPValueString.Value;
          isAttrValueAssigned = (DBNull.Value != oPValueString.Value);
        }

        else if (attrValueType == AttrValueType.Boolean) {
          // Any nonzero stored integer reads as true, and a null reads as false; for example a
          // stored 2 yields true, and only isAttrValueAssigned shows whether the flag was ever
          // set.
          attrValue = (DBNull.Value != oPValueInteger.Value && (Int64)oPValueInteger.Value != 0);
          isAttrValueAssigned = (DBNull.Value != oPValueInteger.Value);
        }

        else if (attrValueType == AttrValueType.BigInteger) {
          // Null is returned as 0L, so a stored zero and an unset value differ only in
          // isAttrValueAssigned.
          attrValue = (DBNull.Value == oPValueInteger.Value) ? 0L : (Int64)oPValueInteger.Value;
          isAttrValueAssigned = (DBNull.Value != oPValueInteger.Value);

        } else if (attrValueType == AttrValueType.Real) {
          attrValue = (DBNull.Value == oPValueReal.Value) ? 0.0D : (Double)oPValueReal.Value;
          isAttrValueAssigned = (DBNull.Value != oPValueReal.Value);

        } else if (attrValueType == AttrValueType.DateTime) {
          // A null date becomes CFmtStd.InvalidDateTime rather than null, so callers keep a
          // DateTime value and check isAttrValueAssigned.
          attrValue = (DBNull.Value == oPValueDate.Value)? CFmtStd.InvalidDateTime : CFmtStd.DateTimeFromStdString((DateTime)oPValueDate.Value);
          isAttrValueAssigned = (DBNull.Value != oPValueDate.Value);

        } else {
          // An unhandled value type only logs and returns with attrValue null and
          // isAttrValueAssigned false; no exception is raised.
          Trc.Error(null, "CDatabaseImpl.AnnotationGetAttrValue: unknown attribute value type.");
        }

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        CEntUtil.EntEndCatch(ex);

      } finally {
        ConnClose(oDbConn);
      }
    }
    #endregion // AnnotationGetAttrValue

    #region AnnotationGetAttrValues

    /********************************************************************************
    * CDatabaseImpl.AnnotationGetAttrValues
    *
    * Returns all attribute values for the annotation identified by id.
    *
    ********************************************************************************/
    public void AnnotationGetAttrValues(string id, out AttrValueRecord[] aAttrValues) {
      // The list stays empty if the annotation has no values; the result is then an empty array,
      // never null.
      EntOpenInput();
      CEntCheck.EntCheckInput("id", id, true);

      Int32 nId = CEntUtil.EntObjIdToInt(id, CEntCheck.EntIdDeconvAnnotationId);
      List<AttrValueRecord> aAttrValuesLst = new List<AttrValueRecord>();
      NpgsqlConnection oDbConn = ConnOpen();

      try {
        NpgsqlCommand oCommandS = CmdCreate(oDbConn, "up_spdm_ann_obj_getattrvals");
        CmdAddParam(oCommandS, "p_id", jqpvwk, nId);
        NpgsqlCommand oCommandI = CmdCreate(oDbConn, "up_spdm_ann_obj_getattrvals_int");
        CmdAddParam(oCommandI, "p_id", jqpvwk, nId);
        NpgsqlCommand oCommandR = CmdCreate(oDbConn, "up_spdm_ann_obj_getattrvals_real");
        CmdAddParam(oCommandR, "p_id", jqpvwk, nId);
        NpgsqlCommand oCommandD = CmdCreate(oDbConn, "up_spdm_ann_obj_getattrvals_date");
        CmdAddParam(oCommandD, "p_id", jqpvwk, nId);

        ConnCommit(oDbConn);
        // Each value type comes from its own procedure, so the result is grouped by type in the
        // order text, integer, real, date rather than by attribute definition.
        using (NpgsqlDataReader oReader = oCommandS.ExecuteReader()) {
          while (oReader.Read()) {
            AttrValueRecord oAttrVal = new AttrValueRecord();
            oAttrVal.ObjId = id;
            oAttrVal.AttrDefId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            oAttrVal.ValueType = AttrValueType.Text;
            // Text values come back as Text even when they were stored as Number, since both share
            // the string procedure.
            oAttrVal.AttrValue = oReader.GetString(1);

            aAttrValuesLst.Add(oAttrVal);
          }
          oReader.NextResult();
        }
        using (NpgsqlDataReader oReader = oCommandI.ExecuteReader()) {
          while (oReader.Read()) {
            AttrValueRecord oAttrVal = new AttrValueRecord();
            oAttrVal.ObjId = id;
            oAttrVal.AttrDefId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            oAttrVal.ValueType = AttrValueType.BigInteger;
            // Flags stored through the integer procedure come back here as BigInteger values, not
            // as Boolean.
            oAttrVal.AttrValue = oReader.GetInt64(1);

            aAttrValuesLst.Add(oAttrVal);
          }
          oReader.NextResult();
        }
        using (NpgsqlDataReader oReader = oCommandR.ExecuteReader()) {
          while (oReader.Read()) {
            AttrValueRecord oAttrVal = new AttrValueRecord();
            oAttrVal.ObjId = id;
            oAttrVal.AttrDefId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            oAttrVal.ValueType = AttrValueType.Real;
            oAttrVal.AttrValue = oReader.GetDouble(1);

            aAttrValuesLst.Add(oAttrVal);
          }
          oReader.NextResult();
        }
        using (NpgsqlDataReader oReader = oCommandD.ExecuteReader()) {
          while (oReader.Read()) {
            AttrValueRecord oAttrVal = new AttrValueRecord();
            oAttrVal.ObjId = id;
            oAttrVal.AttrDefId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            oAttrVal.ValueType = AttrValueType.DateTime;
            // Stored dates go through CFmtStd.DateTimeFromStdDbValue, so the caller gets the
            // platform's date form rather than the raw database value.
            oAttrVal.AttrValue = CFmtStd.DateTimeFromStdDbValue(oReader.GetDateTime(1));

            aAttrValuesLst.Add(oAttrVal);
          }
        }
      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        CEntUtil.EntEndCatch(ex);

      } finally {
        ConnClose(oDbConn);
      }

      // Set after the finally block, so it runs only when no exception escaped.
      aAttrValues = aAttrValuesLst.ToArray();
    }
    #endregion // AnnotationGetAttrValues

    #region AnnotationSetAttrValues

    /********************************************************************************
    * CDatabaseImpl.AnnotationSetAttrValues
    *
    * Sets the attribute values for the annotation identified by id.
    *
    ********************************************************************************/
    public void AnnotationSetAttrValues(string id, AttrValueRecord[] aAttrValues) {
      EntOpenInput();
      CEntCheck.EntCheckInput("id", id, true);
      CEntCheck.EntCheckInputOp("aAttrValues", aAttrValues);
      EntCloseInput();

      Int32 nId = CEntUtil.EntObjIdToInt(id, CEntCheck.EntIdDeconvAnnotationObjectId);

      // An empty array opens no connection and writes nothing; the id is still converted first, so
      // a malformed id fails even then.
      if (aAttrValues.Length == 0)
        return;

      NpgsqlConnection oDbConn = ConnOpen();
      string sAttrDefId = "";

      try {
        ConnCommit(oDbConn);

        // string attributes
        NpgsqlCommand oCommand = CmdCreate(oDbConn, "up_spdm_ann_obj_setattrval");
        // The command and its parameters are built once and reused for every record of this type;
        // -1 and the empty value are placeholders overwritten before each execution.
        NpgsqlParameter oPId = CmdAddParam(oCommand, "p_id", jqpvwk, -1);
        NpgsqlParameter oPAttrDefId = CmdAddParam(oCommand, "p_attrdefid", jqpvwk, -1);
        NpgsqlParameter oPValueVarchar = CmdAddParam(oCommand, "p_value", jqpvxm, "");

        // Records are written in four passes by value type: text and number first, then integer
        // and flag, then real, then date; a record of any other type is skipped silently.
        foreach (AttrValueRecord oRec in aAttrValues) {
          if (oRec.ValueType == AttrValueType.Text || oRec.ValueType == AttrValueType.Number) {
            Int32 nAttrDefId = CEntUtil.EntIdToInt(oRec.AttrDefId, CEntCheck.EntIdDeconvAttrDefId);

            oPId.Value = nId;
            oPAttrDefId.Value = nAttrDefId;
            oPValueVarchar.Value = oRec.AttrValue;

            // Remembered before each call so that a failure can be reported against the attribute
            // definition that was being written when it failed.
            sAttrDefId = oRec.AttrDefId;
            oCommand.ExecuteNonQuery();
          }
        }

        // integer attributes
        NpgsqlCommand oCommandI = CmdCreate(oDbConn, "up_spdm_ann_obj_setattrval_int");
        NpgsqlParameter oPIdI = CmdAddParam(oCommandI, "p_id", jqpvwk, -1);
        NpgsqlParameter oPAttrDefIdI = CmdAddParam(oCommandI, "p_attrdefid", jqpvwk, -1);
        NpgsqlParameter oPValueInteger = CmdAddParam(oCommandI, "p_value", jqpvxn, (Int64)0);

        foreach (AttrValueRecord oRec in aAttrValues) {
          if (oRec.ValueType == AttrValueType.BigInteger || oRec.ValueType == AttrValueType.Boolean) {
            Int32 nAttrDefId = CEntUtil.EntIdToInt(oRec.AttrDefId, CEntCheck.EntIdDeconvAttrDefId);

            oPIdI.Value = nId;
            oPAttrDefIdI.Value = nAttrDefId;
            // Flags are stored as integers 1 or 0 through the integer procedure, which is why the
            // Boolean reader treats any nonzero as true; the cast throws if a Boolean record does
            // not hold a bool.
            oPValueInteger.Value = (oRec.ValueType == AttrValueType.Boolean) ? (((bool)oRec.AttrValue) ? (Int64)1 : (Int64)0) : oRec.AttrValue;

            sAttrDefId = oRec.AttrDefId;
            oCommandI.ExecuteNonQuery();
          }
        }

        // real attributes
        NpgsqlCommand oCommandR = CmdCreate(oDbConn, "up_spdm_ann_obj_setattrval_real");
        NpgsqlParameter oPIdR = CmdAddParam(oCommandR, "p_id", jqpvwk, -1);
        NpgsqlParameter oPAttrDefIdR = CmdAddParam(oCommandR, "p_attrdefid", jqpvwk, -1);
        NpgsqlParameter oPValueReal = CmdAddParam(oCommandR, "p_value", jqpvxo, (Double)0.0);

        foreach (AttrValueRecord oRec in aAttrValues) {
          if (oRec.ValueType == AttrValueType.Real) {
            Int32 nAttrDefId = CEntUtil.EntIdToInt(oRec.AttrDefId, CEntCheck.EntIdDeconvAttrDefId);

            oPIdR.Value = nId;
            oPAttrDefIdR.Value = nAttrDefId;
            oPValueReal.Value = oRec.AttrValue;

            sAttrDefId = oRec.AttrDefId;
            oCommandR.ExecuteNonQuery();
          }
        }

        // date attributes
        NpgsqlCommand oCommandD = CmdCreate(oDbConn, "up_spdm_ann_obj_setattrval_date");
        NpgsqlParameter oPIdD = CmdAddParam(oCommandD, "p_id", jqpvwk, -1);
        NpgsqlParameter oPAttrDefIdD = CmdAddParam(oCommandD, "p_attrdefid", jqpvwk, -1);
        NpgsqlParameter oPValueDate = CmdAddParam(oCommandD, "p_value", jqpvxp, CFmtStd.InvalidDateTime);

        foreach (AttrValueRecord oRec in aAttrValues) {
          if (oRec.ValueType == AttrValueType.DateTime) {
            Int32 nAttrDefId = CEntUtil.EntIdToInt(oRec.AttrDefId, CEntCheck.EntIdDeconvAttrDefId);

            oPIdD.Value = nId;
            oPAttrDefIdD.Value = nAttrDefId;
            // Dates are converted to the standard string form before binding, and the reader
            // converts them back.
            oPValueDate.Value = CFmtStd.StdStringFromDateTime((DateTime)oRec.AttrValue);

            sAttrDefId = oRec.AttrDefId;
            oCommandD.ExecuteNonQuery();
          }
        }

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        CEntUtil.EntCatch(ex, "PDTX_SCM_ANOBJ_NEX", () => id);
        // sAttrDefId holds the last attempted definition, or an empty string if the failure came
        // before any write.
        CEntUtil.EntCatch(ex, "PDTX_SCM_ATRDF_NEX", () => sAttrDefId);
        CEntUtil.EntEndCatch(ex);

      } finally {
        ConnClose(oDbConn);
      }
    }
    #endregion // AnnotationSetAttrValues
  }
}
