/*
 * Implements the object-type and attribute-definition part of an Oracle-backed database class by
 * calling stored procedures in the spdm_procs package. The read methods bind their inputs and an
 * output cursor parameter, read each row by column position into records, and return them as an
 * array. The write methods follow one fixed order: validate the arguments, require an active
 * transaction, parse the string ids to integers, bind the parameters, then execute. Every method
 * takes a connection from GetConnection and hands it back in a finally block through
 * ReleaseConnection, so it is released whether the call succeeds or fails. On failure,
 * IceNetRuntimeException and DatabaseImplException pass through unchanged, while any other
 * exception goes first to specific HandleOracleError checks and then to HandleDatabaseException.
 */
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
   /// <summary>
   /// Lists object types for a role relative to an optional base type. For example, role Sub with
   /// baseTypeId "42" calls the procedure with p_role "SUB" and p_basetypeid 42, and returns one
   /// record per cursor row.
   /// </summary>
   public void ObjTypeGetList(ObjTypeRole role, string baseTypeId, out ObjTypeRecord[] aObjTypes)
   {
      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(baseTypeId), baseTypeId, false);

      // A null or empty baseTypeId is sent as -1 instead of being parsed, so callers may omit the
      // base type; any other text must parse as an id or ParseIdOrThrow raises ObjTypeIdInvalid.
      int nDbBaseTypeId = string.IsNullOrEmpty(baseTypeId) ? -1 : DbConversions.ParseIdOrThrow(baseTypeId, ArgumentValidator.ObjTypeIdInvalid);

      List<ObjTypeRecord> lTypes = new List<ObjTypeRecord>();

      // A role value outside the four cases leaves sDbRole as the empty string, and that empty
      // string is what gets sent.
      string sDbRole = "";
      switch (role) {
         case ObjTypeRole.Base: sDbRole = "BASE"; break;
         case ObjTypeRole.Super: sDbRole = "SUPER"; break;
         case ObjTypeRole.Sub: sDbRole = "SUB"; break;
         case ObjTypeRole.All: sDbRole = "ALL"; break;
      }

      // The connection is fetched outside the try block, so the finally block only releases a
      // connection that was actually obtained.
      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_getlist");
         // The role text is bound with the DateSpecD parameter spec, as it stands here.
         AddInputParameter2(oaCommand, "p_role", DateSpecD, sDbRole);
         AddInputParameter2(oaCommand, "p_basetypeid", IdParam, nDbBaseTypeId);
         AddOutputParameter2(oaCommand, "io_cursor", CursorParam);

         // The connection is opened only after every parameter has been bound, so a failure while
         // building the command never opens it.
         OpenConnection(oaConnection);
         using(OracleDataReader oaReader = oaCommand.ExecuteReader())
         {
            while(oaReader.Read())
            {
               // Columns are read by position, so the procedure's cursor must return them in
               // exactly this order. Only column 3 is checked for NULL; the other columns are read
               // directly.
               ObjTypeRecord rTypeRec = default(ObjTypeRecord);
               rTypeRec.Id = oaReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
               rTypeRec.Name = oaReader.GetString(1);
               rTypeRec.DisplayName = oaReader.GetString(2);
               // A NULL description becomes the empty string, so callers never receive null in
               // this field.
               rTypeRec.Description = oaReader.IsDBNull(3) ? "" : oaReader.GetString(3);
               rTypeRec.IsAbstract = oaReader.GetInt32(4) != 0;
               rTypeRec.IsBulk = oaReader.GetInt32(5) != 0;
               rTypeRec.PackageId = oaReader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
               rTypeRec.IsExtended = oaReader.GetInt32(7) != 0;

               lTypes.Add(rTypeRec);
            }
         }
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX) { DbConversions.HandleDatabaseException(eX); }
      finally { ReleaseConnection(oaConnection); }

      // The array is built after the connection is released, from whatever rows were collected.
      aObjTypes = lTypes.ToArray();
   }

   /// <summary>
   /// Returns the relationship role types of an object type in one direction. Every returned record
   /// carries the caller's direction value, not a value read from the database.
   /// </summary>
   public void ObjTypeGetRoles(string id, RelDirection direction, out RoleTypeRecord[] aRoleTypes)
   {
      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(id), id, true);

      // Unlike ObjTypeGetList, id is checked with the true flag and always parsed; it has no -1
      // fallback.
      int nDbId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ObjTypeIdInvalid);

      List<RoleTypeRecord> lRoleTypeRecs = new List<RoleTypeRecord>();

      OracleConnection oaConnection = GetConnection();

      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_roles_getlist");
         AddInputParameter2(oaCommand, "p_id", IdParam, nDbId);
         // Forward maps to Direction.From, and every other RelDirection value maps to Direction.To
         // before FormatDirection turns it into the procedure's direction text.
         AddInputParameter2(oaCommand, "p_direction", DirectionParam,
            DbConversions.FormatDirection(direction == RelDirection.Forward ? Direction.From : Direction.To));
         AddOutputParameter2(oaCommand, "io_cursor", CursorParam);

         OpenConnection(oaConnection);
         using(OracleDataReader oaReader = oaCommand.ExecuteReader())
         {
            while(oaReader.Read())
            {
               RoleTypeRecord rRoleTypeRec = default(RoleTypeRecord);
               rRoleTypeRec.RelTypeId = oaReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
               rRoleTypeRec.RelTypeName = oaReader.GetString(1);
               rRoleTypeRec.RelTypeDisplayName = oaReader.GetString(2);
               rRoleTypeRec.RelTypeDescription = oaReader.IsDBNull(3) ? "" : oaReader.GetString(3);
               rRoleTypeRec.RelTypeDescriptionFrom = oaReader.IsDBNull(4) ? "" : oaReader.GetString(4);
               rRoleTypeRec.RelTypeDescriptionTo = oaReader.IsDBNull(5) ? "" : oaReader.GetString(5);
               // Cardinality text has trailing whitespace removed before parsing, so fixed-width
               // padding in the column cannot affect ParseCardinality.
               rRoleTypeRec.RelTypeCardinalityFrom = DbConversions.ParseCardinality(oaReader.GetString(6).TrimEnd());
               rRoleTypeRec.RelTypeCardinalityTo = DbConversions.ParseCardinality(oaReader.GetString(7).TrimEnd());
               rRoleTypeRec.RelTypeIsOrderedFrom = oaReader.GetInt32(8) != 0;
               rRoleTypeRec.RelTypeIsOrderedTo = oaReader.GetInt32(9) != 0;
               rRoleTypeRec.RelTypePackageId = oaReader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
               rRoleTypeRec.RelTypeIsExtended = oaReader.GetInt32(11) != 0;
               // The requested direction is copied onto each row so callers can tell which side of
               // the relation the row came from.
               rRoleTypeRec.Direction = direction;

               lRoleTypeRecs.Add(rRoleTypeRec);
            }
         }
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX) { DbConversions.HandleDatabaseException(eX); }
      finally { ReleaseConnection(oaConnection); }

      aRoleTypes = lRoleTypeRecs.ToArray();
   }

   /// <summary>
   /// Creates an attribute definition on an object type and returns its new id as invariant-culture
   /// text. objTypeId, attrTypeId and name are kept in the state object's Name, Kind and Qualifier
   /// fields. The later HandleOracleError calls read their log values from that same state object.
   /// </summary>
   public void ObjTypeCreateAttrDef(string objTypeId,
                                    string attrTypeId,
                                    string name,
                                    string displayName,
                                    string description,
                                    AttrStorageType storageType,
                                    bool isIndexed,
                                    int position,
                                    out string id)
   {
      // The state object is filled before validation, so the arguments are checked and parsed
      // through its fields.
      AttrDefCreateState state = new AttrDefCreateState();
      state.Name = objTypeId;
      state.Kind = attrTypeId;
      state.Qualifier = name;

      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(objTypeId), state.Name, true);
      ArgumentValidator.CheckString(nameof(attrTypeId), state.Kind, true);
      ArgumentValidator.CheckString(nameof(name), state.Qualifier, true);
      ArgumentValidator.CheckString(nameof(displayName), displayName, true);
      // The description only has to be non-null; an empty description is allowed, while
      // displayName goes through the stricter CheckString.
      ArgumentValidator.CheckNotNull(nameof(description), description);

      // Each write method requires an active transaction before it parses ids or opens a
      // connection, so nothing reaches the database outside a transaction.
      EnsureTransactionActive();

      int nDbObjTypeId = DbConversions.ParseIdOrThrow(state.Name, ArgumentValidator.ObjTypeIdInvalid);
      int nDbObjAttrTypeId = DbConversions.ParseIdOrThrow(state.Kind, ArgumentValidator.AttrTypeIdInvalid);

      // id is assigned before the try block so the out parameter is definitely assigned even if
      // the catch block returns without throwing.
      id = "";

      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_attrdef_create");
         AddInputParameter2(oaCommand, "p_objtypeid", IdParam, nDbObjTypeId);
         AddInputParameter2(oaCommand, "p_attrtypeid", IdParam, nDbObjAttrTypeId);
         AddInputParameter2(oaCommand, "p_name", NameParam, state.Qualifier);
         AddInputParameter2(oaCommand, "p_dispname", DisplayNameParam, displayName);
         AddInputParameter2(oaCommand, "p_descr", DescriptionParam, description);
         AddInputParameter2(oaCommand, "p_storagetype", FlagSpec,
            DbConversions.FormatAttrStorageType(storageType));
         // The boolean is sent as 1 or 0; for example, isIndexed true binds p_is_indexed to 1.
         AddInputParameter2(oaCommand, "p_is_indexed", FlagParamType, isIndexed ? 1 : 0);
         AddInputParameter2(oaCommand, "p_pos", PositionParam, position);
         OracleParameter oaParId = AddOutputParameter2(oaCommand, "p_id", IdParam);

         OpenConnection(oaConnection);
         oaCommand.ExecuteNonQuery();

         // The cast requires the output parameter's Value to hold a boxed int. Any other type
         // throws here and lands in the generic catch below.
         id = ((int)oaParId.Value).ToString(CultureInfo.InvariantCulture);
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX)
      {
         state.Error = eX;

         // The specific Oracle error codes are tried in this order, each paired with a log value
         // taken from the state, before the general HandleDatabaseException fallback handles the
         // exception.
         DbConversions.HandleOracleError(state.Error, ErrorCode20006, state.LogName);
         DbConversions.HandleOracleError(state.Error, ErrorCode20002, state.LogKind);
         DbConversions.HandleOracleError(state.Error, ErrorCode20014, state.LogNameQualifier);

         // This fallback is reached for any exception not dealt with by the code-specific checks
         // above.
         DbConversions.HandleDatabaseException(state.Error);
      }
      finally { ReleaseConnection(oaConnection); }
   }

   /// <summary>
   /// Deletes one attribute definition from an object type. Both ids are required, and the
   /// objTypeId and attrDefId values are held in the state's Subject and Detail fields.
   /// </summary>
   public void ObjTypeDeleteAttrDef(string objTypeId, string attrDefId)
   {
      AttrDefDeleteState state = new AttrDefDeleteState();
      state.Subject = objTypeId;
      state.Detail = attrDefId;

      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(objTypeId), state.Subject, true);
      ArgumentValidator.CheckString(nameof(attrDefId), state.Detail, true);

      // The transaction check comes after argument validation, so a bad argument is reported
      // before any transaction problem.
      EnsureTransactionActive();

      int nDbObjTypeId = DbConversions.ParseIdOrThrow(state.Subject, ArgumentValidator.ObjTypeIdInvalid);
      int nDbObjAttrDefId = DbConversions.ParseIdOrThrow(state.Detail, ArgumentValidator.AttrDefIdInvalid);

      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_attrdef_delete");
         AddInputParameter2(oaCommand, "p_objtypeid", IdParam, nDbObjTypeId);
         AddInputParameter2(oaCommand, "p_attrdefid", IdParam, nDbObjAttrDefId);

         OpenConnection(oaConnection);
         oaCommand.ExecuteNonQuery();
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX)
      {
         state.Error = eX;

         // ErrorCode20006 is paired with the object-type log value and AttrDefErrorCode with the
         // attribute-definition log value, matching the two ids that were sent.
         DbConversions.HandleOracleError(state.Error, ErrorCode20006, state.LogSubject);
         DbConversions.HandleOracleError(state.Error, AttrDefErrorCode, state.LogDetail);

         DbConversions.HandleDatabaseException(state.Error);
      }
      finally { ReleaseConnection(oaConnection); }
   }

   /// <summary>
   /// Updates the name, display name, description, storage type and indexing flag of an attribute
   /// definition that is located by its id alone. Its position and attribute type are not touched
   /// here.
   /// </summary>
   public void ObjTypeUpdateAttrDef(string attrDefId,
                                    string name,
                                    string displayName,
                                    string description,
                                    AttrStorageType storageType,
                                    bool isIndexed)
   {
      AttrDefUpdateState state = new AttrDefUpdateState();
      state.Reason = attrDefId;
      state.Hint = name;

      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(attrDefId), state.Reason, true);
      ArgumentValidator.CheckString(nameof(name), state.Hint, true);
      ArgumentValidator.CheckString(nameof(displayName), displayName, true);
      ArgumentValidator.CheckNotNull(nameof(description), description);

      EnsureTransactionActive();

      // Only the attribute-definition id is parsed; name and displayName are sent as text after
      // the CheckString calls.
      int nDbObjAttrDefId = DbConversions.ParseIdOrThrow(state.Reason, ArgumentValidator.AttrDefIdInvalid);

      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_attrdef_update");
         AddInputParameter2(oaCommand, "p_attrdefid", IdParam, nDbObjAttrDefId);
         AddInputParameter2(oaCommand, "p_name", NameParam, state.Hint);
         AddInputParameter2(oaCommand, "p_dispname", DisplayNameParam, displayName);
         AddInputParameter2(oaCommand, "p_descr", DescriptionParam, description);
         AddInputParameter2(oaCommand, "p_storagetype", FlagSpec,
            DbConversions.FormatAttrStorageType(storageType));
         AddInputParameter2(oaCommand, "p_is_indexed", FlagParamType, isIndexed ? 1 : 0);

         OpenConnection(oaConnection);
         oaCommand.ExecuteNonQuery();
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX)
      {
         state.Error = eX;

         // AttrDefErrorCode uses the id's log value and ErrorCode20014 uses the name's, the same
         // pairing used for ErrorCode20014 and the name in ObjTypeCreateAttrDef.
         DbConversions.HandleOracleError(state.Error, AttrDefErrorCode, state.LogReason);
         DbConversions.HandleOracleError(state.Error, ErrorCode20014, state.LogHint);

         DbConversions.HandleDatabaseException(state.Error);
      }
      finally { ReleaseConnection(oaConnection); }
   }

   /// <summary>
   /// Changes which attribute type an existing attribute definition uses, through the
   /// up_spdm_objtype_attrdef_chatp procedure.
   /// </summary>
   public void ObjTypeChangeAttrDefAttrType(string attrDefId,
                                            string attrTypeId)
   {
      AttrDefTypeChangeState state = new AttrDefTypeChangeState();
      state.Context = attrDefId;
      state.Note = attrTypeId;

      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(attrDefId), state.Context, true);
      ArgumentValidator.CheckString(nameof(attrTypeId), state.Note, true);

      EnsureTransactionActive();

      int nDbObjAttrDefId = DbConversions.ParseIdOrThrow(state.Context, ArgumentValidator.AttrDefIdInvalid);
      int nDbObjAttrTypeId = DbConversions.ParseIdOrThrow(state.Note, ArgumentValidator.AttrTypeIdInvalid);

      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_attrdef_chatp");
         AddInputParameter2(oaCommand, "p_attrdefid", IdParam, nDbObjAttrDefId);
         AddInputParameter2(oaCommand, "p_attrtypeid", IdParam, nDbObjAttrTypeId);

         OpenConnection(oaConnection);
         oaCommand.ExecuteNonQuery();
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX)
      {
         state.Error = eX;

         // The error pairing mirrors the parameter order: the definition id goes with
         // AttrDefErrorCode and the attribute type id with ErrorCode20002.
         DbConversions.HandleOracleError(state.Error, AttrDefErrorCode, state.LogContext);
         DbConversions.HandleOracleError(state.Error, ErrorCode20002, state.LogNote);

         DbConversions.HandleDatabaseException(state.Error);
      }
      finally { ReleaseConnection(oaConnection); }
   }

   /// <summary>
   /// Moves an attribute definition to the given object type at the given position. The state
   /// stores attrDefId as Owner and objTypeId as Member.
   /// </summary>
   public void ObjTypeMoveAttrDef(string attrDefId,
                                  string objTypeId,
                                  int position)
   {
      AttrDefMoveState state = new AttrDefMoveState();
      state.Owner = attrDefId;
      state.Member = objTypeId;

      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(attrDefId), state.Owner, true);
      ArgumentValidator.CheckString(nameof(objTypeId), state.Member, true);

      EnsureTransactionActive();

      int nDbObjAttrDefId = DbConversions.ParseIdOrThrow(state.Owner, ArgumentValidator.AttrDefIdInvalid);
      int nDbObjTypeId = DbConversions.ParseIdOrThrow(state.Member, ArgumentValidator.ObjTypeIdInvalid);

      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_attrdef_move");
         AddInputParameter2(oaCommand, "p_attrdefid", IdParam, nDbObjAttrDefId);
         AddInputParameter2(oaCommand, "p_objtypeid", IdParam, nDbObjTypeId);
         // position is passed through without any range check in this method, so the procedure
         // decides which values are valid.
         AddInputParameter2(oaCommand, "p_pos", PositionParam, position);

         OpenConnection(oaConnection);
         oaCommand.ExecuteNonQuery();
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX)
      {
         state.Error = eX;

         // Three codes are checked here. ErrorCode20014 receives a log value that combines both
         // ids, because the error it reports concerns the definition within its target type.
         DbConversions.HandleOracleError(state.Error, AttrDefErrorCode, state.LogOwner);
         DbConversions.HandleOracleError(state.Error, ErrorCode20006, state.LogMember);
         DbConversions.HandleOracleError(state.Error, ErrorCode20014, state.LogOwnerMember);

         DbConversions.HandleDatabaseException(state.Error);
      }
      finally { ReleaseConnection(oaConnection); }
   }

   /// <summary>
   /// Sets only the position of an attribute definition within its current object type, so unlike
   /// ObjTypeMoveAttrDef it needs no object type id.
   /// </summary>
   public void ObjTypeSetAttrDefPos(string attrDefId, int position)
   {
      AttrDefPosState state = new AttrDefPosState();
      state.Status = attrDefId;

      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(attrDefId), state.Status, true);

      EnsureTransactionActive();

      int nDbObjAttrDefId = DbConversions.ParseIdOrThrow(state.Status, ArgumentValidator.AttrDefIdInvalid);

      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_attrdef_setpos");
         AddInputParameter2(oaCommand, "p_attrdefid", IdParam, nDbObjAttrDefId);
         AddInputParameter2(oaCommand, "p_pos", PositionParam, position);

         OpenConnection(oaConnection);
         oaCommand.ExecuteNonQuery();
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX)
      {
         state.Error = eX;

         // Only AttrDefErrorCode is checked specifically, since the attribute-definition id is the
         // only id this call sends.
         DbConversions.HandleOracleError(state.Error, AttrDefErrorCode, state.LogStatus);

         DbConversions.HandleDatabaseException(state.Error);
      }
      finally
      { ReleaseConnection(oaConnection); }
   }

   /// <summary>
   /// Returns attribute definitions, each joined with the details of its attribute type, for one
   /// object type. A null or empty id is sent as -1 in the same way ObjTypeGetList handles its base
   /// type.
   /// </summary>
   public void ObjTypeGetAttrDefs(string id, out ObjAttrDefRecord[] aAttrDefs)
   {
      LogCallerIfDebugEnabled();

      ArgumentValidator.CheckString(nameof(id), id, false);

      // For example, id "" becomes -1 without parsing, while id "7" becomes 7.
      int nDbId = string.IsNullOrEmpty(id) ? -1 : DbConversions.ParseIdOrThrow(id, ArgumentValidator.ObjTypeIdInvalid);

      List<ObjAttrDefRecord> lAttributeRecs = new List<ObjAttrDefRecord>();

      OracleConnection oaConnection = GetConnection();
      try
      {
         OracleCommand oaCommand = CreateProcedureCommand(oaConnection, "spdm_procs.up_spdm_objtype_atrdf_getlist");
         AddInputParameter2(oaCommand, "p_id", IdParam, nDbId);
         AddOutputParameter2(oaCommand, "io_cursor", CursorParam);

         OpenConnection(oaConnection);
         using(OracleDataReader oaReader = oaCommand.ExecuteReader())
         {
            while(oaReader.Read())
            {
               ObjAttrDefRecord rAttributeRec = default(ObjAttrDefRecord);
               rAttributeRec.ObjTypeId = oaReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
               rAttributeRec.AttrTypeId = oaReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
               rAttributeRec.Id = oaReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
               rAttributeRec.Name = oaReader.GetString(3);
               rAttributeRec.DisplayName = oaReader.GetString(4);
               rAttributeRec.Description = oaReader.IsDBNull(5) ? "" : oaReader.GetString(5);
               // Storage type text is trimmed at the end before parsing, as the cardinality
               // columns are in ObjTypeGetRoles.
               rAttributeRec.StorageType = DbConversions.ParseAttrStorageType(oaReader.GetString(6).TrimEnd());
               rAttributeRec.IsIndexed = oaReader.GetInt32(7) != 0;
               rAttributeRec.Position = oaReader.GetInt32(8);

               // The nested attribute type takes its id from column 1, which has already been
               // read, instead of from a separate column; its other fields come from columns 9 to
               // 15.
               rAttributeRec.AttrType.Id = rAttributeRec.AttrTypeId;
               rAttributeRec.AttrType.Name = oaReader.GetString(9);
               rAttributeRec.AttrType.DisplayName = oaReader.GetString(10);
               rAttributeRec.AttrType.Description = oaReader.IsDBNull(11) ? "" : oaReader.GetString(11);
               rAttributeRec.AttrType.ValueType = DbConversions.ParseAttrValueType(oaReader.GetString(12).TrimEnd());
               rAttributeRec.AttrType.Uom = oaReader.IsDBNull(13) ? "" : oaReader.GetString(13);
               rAttributeRec.AttrType.RangeSpec = oaReader.IsDBNull(14) ? "" : oaReader.GetString(14);
               rAttributeRec.AttrType.PackageId = oaReader.GetInt32(15).ToString(CultureInfo.InvariantCulture);

               lAttributeRecs.Add(rAttributeRec);
            }
         }
      }
      catch(IceNetRuntimeException) { throw; }
      catch(DatabaseImplException) { throw; }
      catch(Exception eX) { DbConversions.HandleDatabaseException(eX); }
      finally { ReleaseConnection(oaConnection); }

      // Rows keep the order in which the cursor returned them; no sorting by Position is done
      // here.
      aAttrDefs = lAttributeRecs.ToArray();
   }
}
