/*
 * Carries the annotation calls of the PostgreSQL form of CDatabase: create, delete, change type,
 * update, read details, and read or write the typed attribute values of one annotation. Each call
 * checks its arguments through qwqhki and turns string ids into Int32 values with ktayok.fubqht.
 * It then runs one or more stored procedures of the up_spdm_ann_obj family, built with
 * CreateSqlCommand, AddInputParam and AddOutputParam, on a connection it creates, opens just
 * before executing and releases in a finally block. Writing calls run NotifyDbModification first;
 * reading calls do not. Exceptions other than IceNetRuntimeException and DatabaseImplException are
 * passed to ktayok.fubqia with named error codes and then to ktayok.fubqib.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using NpgsqlTypes;
using RaltaDor.IceNet.Core.Database.Query;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL {
  /// <summary>
  /// Implementation of the platform database abstraction layer for postgre sql.
  /// </summary>
  public partial class CDatabase : IDatabase, ICommandFactory {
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
      TraceFncApi();
      // packageId, objTypeId, targetId and name are checked through cwiber with true, while
      // description goes through cwibeq, so the two kinds of argument are checked by different
      // calls.
      qwqhki.cwiber("packageId", packageId, true);
      qwqhki.cwiber("objTypeId", objTypeId, true);
      qwqhki.cwiber("targetId", targetId, true);
      qwqhki.cwiber("name", name, true);
      qwqhki.cwibeq("description", description);
      // NotifyDbModification runs before the ids are converted and before any connection exists,
      // so it is reached even when a later step fails.
      NotifyDbModification();

      // Each string id becomes the Int32 bound below; the second argument differs per id and is
      // the qwqhki member matching that kind of id.
      int nPackId = ktayok.fubqht(packageId, qwqhki.cwibfc);
      int nObjTypeId = ktayok.fubqht(objTypeId, qwqhki.cwibfl);
      // The target id's handler comes from ktayok.InvalidIdHandler(targetType), because the target
      // can be one of several kinds of object, unlike the fixed package and object type handlers.
      int nTargetId = ktayok.fubqht(targetId, ktayok.InvalidIdHandler(targetType));

      // The out value is set to empty before any database work, so it already holds a value when
      // anything later fails.
      id = "";
      // The connection is created outside the try but opened inside it, so the finally block
      // releases it whether opening, executing or reading the result fails.
      NpgsqlConnection oDbConn = CreateConnectionInternally();
      try {
        NpgsqlCommand oCommand = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_create");
        AddInputParam(oCommand, "p_objtypeid", IntegerParam1, nObjTypeId);
        AddInputParam(oCommand, "p_packid", IntegerParam1, nPackId);
        // The target kind is sent as the code from ktayok.TargetTypeCode, not as the enum itself.
        AddInputParam(oCommand, "p_targettype", Char10Param5, ktayok.TargetTypeCode(targetType));
        AddInputParam(oCommand, "p_targetid", IntegerParam1, nTargetId);
        AddInputParam(oCommand, "p_name", Varchar256Param1, name);
        AddInputParam(oCommand, "p_descr", Varchar256Param2, description);
        // p_id is an output of the procedure and carries the integer key of the new annotation.
        NpgsqlParameter pRetId = AddOutputParam(oCommand, "p_id", IntegerParam1);

        OpenConnectionInternally(oDbConn);
        oCommand.ExecuteNonQuery();

        // The key is formatted with InvariantCulture and prefixed, so a key of 42 gives "a.42",
        // the same form AnnotationGetDetails writes into ObjId.
        id = "a." + ((Int32)pRetId.Value).ToString(CultureInfo.InvariantCulture);

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        // Each fubqia call pairs an error code with a deferred qwqhki call on the matching id,
        // here object type, package and target in that order; fubqib then receives the same
        // exception.
        ktayok.fubqia(ex, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(ex, objTypeId));
        ktayok.fubqia(ex, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(ex, packageId));
        ktayok.fubqia(ex, "PDTX_SCM_ANTGT_NEX", () => qwqhki.cwibgb(ex, targetId));
        ktayok.fubqib(ex);
      }
      finally {
        // Release runs on every path, after a rethrow as well as after success.
        ReleaseConnectionInternally(oDbConn);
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
      TraceFncApi();
      qwqhki.cwiber("id", id, true);
      NotifyDbModification();
      // Deletion decodes the id with the annotation object id rule, as every annotation call of
      // this driver does (AnnotationChangeType and AnnotationGetAttrValues too).
      int nId = ktayok.fubqht(id, qwqhki.cwibgb);

      NpgsqlConnection oDbConn = CreateConnectionInternally();

      try {
        NpgsqlCommand oCommand = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_delete");
        AddInputParam(oCommand, "p_id", IntegerParam1, nId);
        OpenConnectionInternally(oDbConn);
        oCommand.ExecuteNonQuery();

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        // Only the annotation object code is mapped, since id is the only argument this call
        // sends.
        ktayok.fubqia(ex, "PDTX_SCM_ANOBJ_NEX", () => qwqhki.cwibgb(ex, id));
        ktayok.fubqib(ex);

      } finally {
        ReleaseConnectionInternally(oDbConn);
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
      TraceFncApi();
      qwqhki.cwiber("id", id, true);
      qwqhki.cwiber("objTypeId", objTypeId, true);
      NotifyDbModification();

      // Both ids are converted before a connection is created.
      int nId = ktayok.fubqht(id, qwqhki.cwibgb);
      int nObjTypeId = ktayok.fubqht(objTypeId, qwqhki.cwibfl);

      NpgsqlConnection oDbConn = CreateConnectionInternally();
      try {
        NpgsqlCommand oCommand = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_change_type");
        AddInputParam(oCommand, "p_id", IntegerParam1, nId);
        AddInputParam(oCommand, "p_otid", IntegerParam1, nObjTypeId);
        OpenConnectionInternally(oDbConn);
        oCommand.ExecuteNonQuery();

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        // The two fubqia calls cover the annotation and the new object type, the two ids this call
        // sends.
        ktayok.fubqia(ex, "PDTX_SCM_ANOBJ_NEX", () => qwqhki.cwibgb(ex, id));
        ktayok.fubqia(ex, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(ex, objTypeId));
        ktayok.fubqib(ex);

      } finally {
        ReleaseConnectionInternally(oDbConn);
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
      TraceFncApi();
      qwqhki.cwiber("id", id, true);
      qwqhki.cwiber("name", name, true);
      qwqhki.cwibeq("description", description);
      NotifyDbModification();

      int nId = ktayok.fubqht(id, qwqhki.cwibgb);

      NpgsqlConnection oDbConn = CreateConnectionInternally();
      try {
        // p_id selects the row, and p_name and p_descr carry the new text with the same parameter
        // kinds AnnotationCreate uses.
        NpgsqlCommand oCommand = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_update");
        AddInputParam(oCommand, "p_id", IntegerParam1, nId);
        AddInputParam(oCommand, "p_name", Varchar256Param1, name);
        AddInputParam(oCommand, "p_descr", Varchar256Param2, description);

        OpenConnectionInternally(oDbConn);
        oCommand.ExecuteNonQuery();

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        // Only a missing annotation has its own code here; any other exception goes to fubqib
        // directly.
        ktayok.fubqia(ex, "PDTX_SCM_ANOBJ_NEX", () => qwqhki.cwibgb(ex, id));
        ktayok.fubqib(ex);

      } finally {
        ReleaseConnectionInternally(oDbConn);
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
      TraceFncApi();
      qwqhki.cwiber("id", id, true);

      // Both outputs are set first, so a caller that gets isFound false still receives an empty
      // AnnotationRecord rather than null.
      isFound = false;
      sDetails = new AnnotationRecord();

      // Unlike the other calls this one uses fubqhu; when it returns false the call ends at once
      // with isFound false and no connection created.
      if (!ktayok.fubqhu(id, out Int32 nId))
        return;

      NpgsqlConnection oDbConn = CreateConnectionInternally();

      try {
        NpgsqlCommand oCommand = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_getdetail");

        // p_id is bound as input, and its Value is read back below to build ObjId.
        NpgsqlParameter oPId = AddInputParam(oCommand, "p_id", IntegerParam1, nId);
        NpgsqlParameter oPObjTypeId = AddOutputParam(oCommand, "p_objtypeid", IntegerParam1);
        NpgsqlParameter oPPackId = AddOutputParam(oCommand, "p_packid", IntegerParam1);
        NpgsqlParameter oPName = AddOutputParam(oCommand, "p_name", Varchar256Param1);
        NpgsqlParameter oPDescr = AddOutputParam(oCommand, "p_descr", Varchar256Param2);
        // Each p_ass output stands for one target kind; the code below takes the first non-null
        // one in the order they are declared here.
        NpgsqlParameter oPAssPackId = AddOutputParam(oCommand, "p_asspackid", IntegerParam1);
        NpgsqlParameter oPAssAttrTypeId = AddOutputParam(oCommand, "p_assattrtypeid", IntegerParam1);
        NpgsqlParameter oPAssObjTypeId = AddOutputParam(oCommand, "p_assobjtypeid", IntegerParam1);
        NpgsqlParameter oPAssRelTypeId = AddOutputParam(oCommand, "p_assreltypeid", IntegerParam1);
        NpgsqlParameter oPAssAttrDefId = AddOutputParam(oCommand, "p_assattrdefid", IntegerParam1);
        NpgsqlParameter oPAssRelAttrDefId = AddOutputParam(oCommand, "p_assrelattrdefid", IntegerParam1);

        OpenConnectionInternally(oDbConn);
        oCommand.ExecuteNonQuery();

        // A null name is taken to mean no row was found, and the other outputs are then not read.
        isFound = (DBNull.Value != oPName.Value);

        if (isFound) {
          // Only ObjId gets the "a." prefix; TypeId and PackageId are plain numbers, so keys 7 and
          // 3 give "7" and "3".
          sDetails.ObjId = "a." + ((Int32)oPId.Value).ToString(CultureInfo.InvariantCulture);
          sDetails.TypeId = ((Int32)oPObjTypeId.Value).ToString(CultureInfo.InvariantCulture);
          sDetails.PackageId = ((Int32)oPPackId.Value).ToString(CultureInfo.InvariantCulture);
          sDetails.Name = ((String)oPName.Value);
          sDetails.Description = ((String)oPDescr.Value);

          // The target kind is chosen by the first non-null column in the order package, attribute
          // type, object type, relation type, object attribute definition, relation attribute
          // definition; if both package and object type were set, Package would win.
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
            sDetails.TargetType = AnnotationTargetType.ObjAttrDef;
            sDetails.TargetId = ((Int32)oPAssAttrDefId.Value).ToString(CultureInfo.InvariantCulture);

          } else if (DBNull.Value != oPAssRelAttrDefId.Value) {
            sDetails.TargetType = AnnotationTargetType.RelAttrDef;
            sDetails.TargetId = ((Int32)oPAssRelAttrDefId.Value).ToString(CultureInfo.InvariantCulture);

          } else {
            // Any other case we can not handle.
            qwqhkm.gpnvzf(null, "CDatabaseImpl.AnnotationGetDetails: AnnotationTargetType mismatch.");
          }
        }

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        // No error codes are mapped here; any exception of another kind goes straight to fubqib.
        ktayok.fubqib(ex);

      } finally {
        ReleaseConnectionInternally(oDbConn);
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
      TraceFncApi();
      qwqhki.cwiber("id", id, true);
      qwqhki.cwiber("attrDefId", attrDefId, true);

      // The outputs start as null and false, so they are assigned before any step can fail.
      attrValue = null;
      isAttrValueAssigned = false;

      Int32 nId = ktayok.fubqht(id, qwqhki.cwibgb);
      // The attribute definition id uses the cwibfp handler, the same one AnnotationSetAttrValues
      // uses for each record's AttrDefId.
      Int32 nAttrDefId = ktayok.fubqht(attrDefId, qwqhki.cwibfp);

      NpgsqlConnection oDbConn = CreateConnectionInternally();

      try {
        NpgsqlCommand oCommand = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_getattrval");
        AddInputParam(oCommand, "p_id", IntegerParam1, nId);
        AddInputParam(oCommand, "p_attrdefid", IntegerParam1, nAttrDefId);
        // The value type is sent as the code from ktayok.ValueTypeCode, and four typed outputs are
        // declared, one per storage column; only the one matching attrValueType is read after
        // execution.
        AddInputParam(oCommand, "p_valuetype", Char10Param3, ktayok.ValueTypeCode(attrValueType));

        NpgsqlParameter oPValueString = AddOutputParam(oCommand, "p_value_string", Varchar256Param9);
        NpgsqlParameter oPValueInteger = AddOutputParam(oCommand, "p_value_integer", BigintParam3);
        NpgsqlParameter oPValueReal = AddOutputParam(oCommand, "p_value_real", DoubleParam);
        NpgsqlParameter oPValueDate = AddOutputParam(oCommand, "p_value_date", TimestampParam1);

        OpenConnectionInternally(oDbConn);
        oCommand.ExecuteNonQuery();

        // Enum values share the string column, so they come back as strings; a null yields "" with
        // isAttrValueAssigned false.
        if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum) {
          attrValue = (DBNull.Value == oPValueString.Value) ? "" : (String)oPValueString.Value;
          isAttrValueAssigned = (DBNull.Value != oPValueString.Value);
        }

        else if (attrValueType == AttrValueType.Bool) {
          // Bool is kept in the integer column: any non-zero Int64 such as 2 gives true, 0 gives
          // false, and null gives false with isAttrValueAssigned false.
          attrValue = (DBNull.Value != oPValueInteger.Value && (Int64)oPValueInteger.Value != 0);
          isAttrValueAssigned = (DBNull.Value != oPValueInteger.Value);
        }

        else if (attrValueType == AttrValueType.Integer) {
          // A null integer yields 0L, a boxed Int64, so callers tell an unset value from zero only
          // by isAttrValueAssigned.
          attrValue = (DBNull.Value == oPValueInteger.Value) ? 0L : (Int64)oPValueInteger.Value;
          isAttrValueAssigned = (DBNull.Value != oPValueInteger.Value);

        } else if (attrValueType == AttrValueType.Real) {
          // Real follows the same rule, with 0.0D as the unset value.
          attrValue = (DBNull.Value == oPValueReal.Value) ? 0.0D : (Double)oPValueReal.Value;
          isAttrValueAssigned = (DBNull.Value != oPValueReal.Value);

        } else if (attrValueType == AttrValueType.DateTime) {
          // A null date becomes qwqhkk.sjfjjl rather than null, so callers keep a
          // DateTime value and check isAttrValueAssigned.
          attrValue = (DBNull.Value == oPValueDate.Value)? qwqhkk.sjfjjl : qwqhkk.pypmtc((DateTime)oPValueDate.Value);
          isAttrValueAssigned = (DBNull.Value != oPValueDate.Value);

        } else {
          // An attrValueType with no branch here reaches qwqhkm.gpnvzf with a message naming this
          // method.
          qwqhkm.gpnvzf(null, "CDatabaseImpl.AnnotationGetAttrValue: unknown attribute value type.");
        }

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        ktayok.fubqib(ex);

      } finally {
        ReleaseConnectionInternally(oDbConn);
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
      TraceFncApi();
      qwqhki.cwiber("id", id, true);

      Int32 nId = ktayok.fubqht(id, qwqhki.cwibgb);
      // Results are collected in a list and turned into the out array only after the finally block
      // has released the connection.
      List<AttrValueRecord> aAttrValuesLst = new List<AttrValueRecord>();
      NpgsqlConnection oDbConn = CreateConnectionInternally();

      try {
        // Four commands, one per storage type, are all built before the connection is opened and
        // then run one after another on it.
        NpgsqlCommand oCommandS = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_getattrvals");
        AddInputParam(oCommandS, "p_id", IntegerParam1, nId);
        NpgsqlCommand oCommandI = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_getattrvals_int");
        AddInputParam(oCommandI, "p_id", IntegerParam1, nId);
        NpgsqlCommand oCommandR = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_getattrvals_real");
        AddInputParam(oCommandR, "p_id", IntegerParam1, nId);
        NpgsqlCommand oCommandD = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_getattrvals_date");
        AddInputParam(oCommandD, "p_id", IntegerParam1, nId);

        OpenConnectionInternally(oDbConn);
        // Each reader sits in a using block and is disposed before the next command runs, since
        // one Npgsql connection serves only one open reader at a time.
        using (NpgsqlDataReader oReader = oCommandS.ExecuteReader()) {
          while (oReader.Read()) {
            AttrValueRecord oAttrVal = new AttrValueRecord();
            oAttrVal.ObjId = id;
            // Column 0 holds the attribute definition id and column 1 the value; ObjId is the id
            // as the caller passed it, not rebuilt from nId.
            oAttrVal.AttrDefId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            oAttrVal.ValueType = AttrValueType.String;
            oAttrVal.AttrValue = oReader.GetString(1);

            // Records are added grouped by storage kind, all strings first, then integers, reals
            // and dates, not in attribute definition order.
            aAttrValuesLst.Add(oAttrVal);
          }
          oReader.NextResult();
        }
        using (NpgsqlDataReader oReader = oCommandI.ExecuteReader()) {
          while (oReader.Read()) {
            AttrValueRecord oAttrVal = new AttrValueRecord();
            oAttrVal.ObjId = id;
            oAttrVal.AttrDefId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
            // Values written as Bool come back here typed Integer, and Enum values come back typed
            // String, because only these four storage kinds are read.
            oAttrVal.ValueType = AttrValueType.Integer;
            // Integers are read as Int64, matching the bigint parameter that
            // AnnotationSetAttrValues binds.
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
            // Stored dates are timestamps and come back as UTC DateTime values, as the
            // annotation's single date reader gives them.
            oAttrVal.AttrValue = qwqhkk.pypmtc(oReader.GetDateTime(1));

            aAttrValuesLst.Add(oAttrVal);
          }
        }
      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        ktayok.fubqib(ex);

      } finally {
        ReleaseConnectionInternally(oDbConn);
      }

      // The list becomes the out array after the finally block, so aAttrValues is assigned on
      // every normal return.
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
      TraceFncApi();
      qwqhki.cwiber("id", id, true);
      qwqhki.cwibeq("aAttrValues", aAttrValues);
      NotifyDbModification();

      // The id is converted even when there is nothing to write, since this happens before the
      // empty-array check.
      Int32 nId = ktayok.fubqht(id, qwqhki.cwibgb);

      // An empty array ends the call with no connection created, though NotifyDbModification has
      // already run.
      if (aAttrValues.Length == 0)
        return;

      NpgsqlConnection oDbConn = CreateConnectionInternally();
      // sAttrDefId holds the definition id of the record being written, so the catch block can
      // report which attribute definition a failure concerns.
      string sAttrDefId = "";

      try {
        // The connection is opened once up front because up to four commands, each possibly run
        // many times, share it.
        OpenConnectionInternally(oDbConn);

        // string attributes
        NpgsqlCommand oCommand = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_setattrval");
        // Parameters are added once with placeholder values and then reassigned per record, so one
        // command object serves every matching record.
        NpgsqlParameter oPId = AddInputParam(oCommand, "p_id", IntegerParam1, -1);
        NpgsqlParameter oPAttrDefId = AddInputParam(oCommand, "p_attrdefid", IntegerParam1, -1);
        NpgsqlParameter oPValueVarchar = AddInputParam(oCommand, "p_value", Varchar256Param9, "");

        // Each of the four passes scans the whole array and takes only its own types, so records
        // are written grouped by storage kind rather than in array order; a record whose type
        // matches no pass is not written.
        foreach (AttrValueRecord oRec in aAttrValues) {
          if (oRec.ValueType == AttrValueType.String || oRec.ValueType == AttrValueType.Enum) {
            // Each record's AttrDefId is converted inside the loop, only when that record is
            // reached.
            Int32 nAttrDefId = ktayok.fubqht(oRec.AttrDefId, qwqhki.cwibfp);

            oPId.Value = nId;
            oPAttrDefId.Value = nAttrDefId;
            oPValueVarchar.Value = oRec.AttrValue;

            // sAttrDefId is set before ExecuteNonQuery, so a failure in that call is reported with
            // this record's definition id.
            sAttrDefId = oRec.AttrDefId;
            oCommand.ExecuteNonQuery();
          }
        }

        // integer attributes
        NpgsqlCommand oCommandI = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_setattrval_int");
        NpgsqlParameter oPIdI = AddInputParam(oCommandI, "p_id", IntegerParam1, -1);
        NpgsqlParameter oPAttrDefIdI = AddInputParam(oCommandI, "p_attrdefid", IntegerParam1, -1);
        NpgsqlParameter oPValueInteger = AddInputParam(oCommandI, "p_value", BigintParam3, (Int64)0);

        foreach (AttrValueRecord oRec in aAttrValues) {
          // Bool shares the integer command with Integer, matching how the readers read Bool from
          // the integer column.
          if (oRec.ValueType == AttrValueType.Integer || oRec.ValueType == AttrValueType.Bool) {
            Int32 nAttrDefId = ktayok.fubqht(oRec.AttrDefId, qwqhki.cwibfp);

            oPIdI.Value = nId;
            oPAttrDefIdI.Value = nAttrDefId;
            // The int and Int64 branches of the inner conditional combine as Int64, so true binds
            // 1L and false 0L; Integer values are bound as they stand.
            oPValueInteger.Value = (oRec.ValueType == AttrValueType.Bool) ? (((bool)oRec.AttrValue) ? 1 : (Int64)0) : oRec.AttrValue;

            sAttrDefId = oRec.AttrDefId;
            oCommandI.ExecuteNonQuery();
          }
        }

        // real attributes
        NpgsqlCommand oCommandR = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_setattrval_real");
        NpgsqlParameter oPIdR = AddInputParam(oCommandR, "p_id", IntegerParam1, -1);
        NpgsqlParameter oPAttrDefIdR = AddInputParam(oCommandR, "p_attrdefid", IntegerParam1, -1);
        NpgsqlParameter oPValueReal = AddInputParam(oCommandR, "p_value", DoubleParam, 0.0);

        foreach (AttrValueRecord oRec in aAttrValues) {
          if (oRec.ValueType == AttrValueType.Real) {
            Int32 nAttrDefId = ktayok.fubqht(oRec.AttrDefId, qwqhki.cwibfp);

            oPIdR.Value = nId;
            oPAttrDefIdR.Value = nAttrDefId;
            oPValueReal.Value = oRec.AttrValue;

            sAttrDefId = oRec.AttrDefId;
            oCommandR.ExecuteNonQuery();
          }
        }

        // date attributes
        NpgsqlCommand oCommandD = CreateSqlCommand(oDbConn, "up_spdm_ann_obj_setattrval_date");
        NpgsqlParameter oPIdD = AddInputParam(oCommandD, "p_id", IntegerParam1, -1);
        NpgsqlParameter oPAttrDefIdD = AddInputParam(oCommandD, "p_attrdefid", IntegerParam1, -1);
        // The date parameter starts from qwqhkk.sjfjjl, the value AnnotationGetAttrValue returns
        // for a null date.
        NpgsqlParameter oPValueDate = AddInputParam(oCommandD, "p_value", TimestampParam1, qwqhkk.sjfjjl);

        foreach (AttrValueRecord oRec in aAttrValues) {
          if (oRec.ValueType == AttrValueType.DateTime) {
            Int32 nAttrDefId = ktayok.fubqht(oRec.AttrDefId, qwqhki.cwibfp);

            oPIdD.Value = nId;
            oPAttrDefIdD.Value = nAttrDefId;
            // Dates are bound as timestamps without a kind, and the reader marks them UTC
            // again.
            oPValueDate.Value = DateTime.SpecifyKind((DateTime)oRec.AttrValue, DateTimeKind.Unspecified);

            sAttrDefId = oRec.AttrDefId;
            oCommandD.ExecuteNonQuery();
          }
        }

      } catch (IceNetRuntimeException) {
        throw;
      } catch (DatabaseImplException) {
        throw;
      } catch (Exception ex) {
        // Both the annotation and the last attribute definition tried get their own codes;
        // sAttrDefId is still "" if the failure came before any record was reached.
        ktayok.fubqia(ex, "PDTX_SCM_ANOBJ_NEX", () => qwqhki.cwibgb(ex, id));
        ktayok.fubqia(ex, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(ex, sAttrDefId));
        ktayok.fubqib(ex);

      } finally {
        ReleaseConnectionInternally(oDbConn);
      }
    }
    #endregion // AnnotationSetAttrValues
  }
}
