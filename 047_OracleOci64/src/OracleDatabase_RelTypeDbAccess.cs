/*
 * Data-access methods for relationship types and object-type attribute definitions, each built on
 * stored procedures of the spdm_procs package called through the Oracle managed client. The
 * methods share one sequence: log the caller, check arguments, turn string IDs into ints, take a
 * connection from GetConnection, build a procedure command, open the connection, execute, map
 * output parameters or cursor rows into records, and release the connection in a finally block.
 * Methods that change data call EnsureTransactionActive first, while ObjTypeGetAttrDef and
 * RelTypeGetList do not. The layer's own exception types pass through unchanged. Any other
 * exception goes through DbConversions, first against specific Oracle error codes where listed and
 * then generically.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase
{
  #region Instance part (not thread safe)
  /// <summary>
  /// Looks up one attribute definition together with its attribute type. An ID that does not parse
  /// as an Int32 is reported as not found (isFound false, empty record) without touching the
  /// database, rather than as an error.
  /// </summary>
  public void ObjTypeGetAttrDef(string attrDefId, out bool isFound, out ObjAttrDefRecord sAttrDef)
  {
	LogCallerIfDebugEnabled();
	ArgumentValidator.pruifpgxhhjj("attrDefId", attrDefId, true);
	
	// Prepare result variables
	isFound = false; 
	// sAttrDef gets a fresh record before the early return, so callers receive a non-null object
	// even when isFound is false.
	sAttrDef = new ObjAttrDefRecord();

    // If attribute definition ID can not be converted to Int32, then attribute definition does not exist ...
    int iid;
    if (!DbConversions.TryParseId(attrDefId, out iid))
	{
	  return;
	}
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_objtype_atrdf_getdt");	 
	  
	  // Define parameters
	  OracleParameter pid = AddInputParameter2(ospca, "p_adid", IdParam, iid);
	  // Every value comes back through output parameters filled by a single procedure call, so no
	  // reader or cursor is involved here.
	  OracleParameter potid = AddOutputParameter2(ospca, "p_objtypeid", IdParam);
	  OracleParameter pname = AddOutputParameter2(ospca, "p_name", NameParam);
	  OracleParameter pdn = AddOutputParameter2(ospca, "p_dispname", DisplayNameParam);
	  OracleParameter pd = AddOutputParameter2(ospca, "p_descr", DescriptionParam);
	  OracleParameter st = AddOutputParameter2(ospca, "p_storagetype", FlagSpec);
	  OracleParameter io = AddOutputParameter2(ospca, "p_is_indexed", FlagParamType);
	  OracleParameter pos = AddOutputParameter2(ospca, "p_pos", PositionParam);
	  OracleParameter po = AddOutputParameter2(ospca, "p_at_id", IdParam);
	  OracleParameter poa = AddOutputParameter2(ospca, "p_at_name", NameParam);
	  OracleParameter poadn = AddOutputParameter2(ospca, "p_at_dispname", DisplayNameParam);
	  OracleParameter poad = AddOutputParameter2(ospca, "p_at_descr", DescriptionParam);
	  OracleParameter poavt = AddOutputParameter2(ospca, "p_at_valtype", ValueTypeParam);
	  OracleParameter poauom = AddOutputParameter2(ospca, "p_at_uom", UomParam);
	  OracleParameter poarang = AddOutputParameter2(ospca, "p_at_rangespec", RangeSpecParam);
	  OracleParameter poapackid = AddOutputParameter2(ospca, "p_at_packid", IdParam);
	  
      // The connection is opened only after the command is fully built, and ReleaseConnection in
      // the finally block runs whether or not execution succeeds.
      OpenConnection(conn);
      ospca.ExecuteNonQuery();
	  
	  // Read from output parameters
	  isFound = !Convert.IsDBNull(pname.Value);
	  // A NULL name is the not-found signal. The remaining outputs are read only when a name came
	  // back.
	  if (isFound)
	  {
	    // Integer outputs become invariant-culture strings, e.g. 1234 becomes "1234" with no group
	    // separator regardless of the thread culture.
	    sAttrDef.Id = ((int)pid.Value).ToString(CultureInfo.InvariantCulture);
        sAttrDef.ObjTypeId = ((int)potid.Value).ToString(CultureInfo.InvariantCulture);
	    // AttrTypeId and AttrType.Id below both come from the same p_at_id output.
	    sAttrDef.AttrTypeId = ((int)po.Value).ToString(CultureInfo.InvariantCulture);
		sAttrDef.Name = (string)pname.Value;
		sAttrDef.DisplayName = (string)pdn.Value;
	    // Optional text outputs map NULL to an empty string, so Description, Uom and RangeSpec are
	    // set to "" instead of null.
	    sAttrDef.Description = Convert.IsDBNull(pd.Value) ? "" : (string)pd.Value;
		// TrimEnd(null) removes trailing white space before parsing, so a value such as "X  " is
		// parsed as "X".
		sAttrDef.StorageType = DbConversions.ParseAttrStorageType(((string)st.Value).TrimEnd(null));
		// Flags arrive as integers, and any nonzero value means true.
		sAttrDef.IsIndexed = ((int)io.Value) != 0;
		sAttrDef.Position = (int)pos.Value;
	    sAttrDef.AttrType.Id = ((int)po.Value).ToString(CultureInfo.InvariantCulture);
		sAttrDef.AttrType.Name = (string)poa.Value;
		sAttrDef.AttrType.DisplayName = (string)poadn.Value;
	    sAttrDef.AttrType.Description = Convert.IsDBNull(poad.Value) ? "" : (string)poad.Value;
		sAttrDef.AttrType.ValueType = DbConversions.ParseAttrValueType(((string)poavt.Value).TrimEnd(null));
	    sAttrDef.AttrType.Uom = Convert.IsDBNull(poauom.Value) ? "" : (string)poauom.Value;
	    sAttrDef.AttrType.RangeSpec = Convert.IsDBNull(poarang.Value) ? "" : (string)poarang.Value;
	    sAttrDef.AttrType.PackageId = ((int)poapackid.Value).ToString(CultureInfo.InvariantCulture);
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
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }

  /// <summary>
  /// Asks the database to regenerate its object-type cache with one parameterless procedure call.
  /// Unlike the lookup above, it requires an active transaction.
  /// </summary>
  public void RebuildObjTypeCache()
  {
	LogCallerIfDebugEnabled();
	EnsureTransactionActive();
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_objtypecache_generate");	 
	  
      OpenConnection(conn);
      ospca.ExecuteNonQuery();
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
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }
  
  /// <summary>
  /// Creates a relationship type and returns its new ID as an invariant-culture string. Argument
  /// checks and the parsing of packageId both happen before GetConnection is called.
  /// </summary>
  public void RelTypeCreate(string name, string displayName, string description, string descriptionFrom, string descriptionTo, 
      Cardinality cardinalityFrom, Cardinality cardinalityTo, bool isOrderedFrom, bool isOrderedTo, string packageId, bool isExtended, out string id)
  {
	LogCallerIfDebugEnabled();
	ArgumentValidator.pruifpgxhhjj("name", name, true);
	ArgumentValidator.pruifpgxhhjj("displayName", displayName, true);
    ArgumentValidator.pruifpgxhhji("description", description);
	ArgumentValidator.pruifpgxhhji("descrFrom", descriptionFrom);
	ArgumentValidator.pruifpgxhhji("descrTo", descriptionTo);
	ArgumentValidator.pruifpgxhhjj("packageId", packageId, true);
	// Writes require an active transaction, and this check comes after the argument checks.
	EnsureTransactionActive();
	
	// Prepare result variables
	id = ""; 

    // Validate arguments ...
    int ipackageId = DbConversions.ParseIdOrThrow(packageId, ArgumentValidator.pruifpgxhhju);
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_create");	 
	  
	  // Define parameters
	  AddInputParameter2(ospca, "p_name", NameParam, name);
	  AddInputParameter2(ospca, "p_dispname", DisplayNameParam, displayName);
	  AddInputParameter2(ospca, "p_descr", DescriptionParam, description);
	  // The two role descriptions are bound with the BinarySpec256D spec rather than
	  // DescriptionParam.
	  AddInputParameter2(ospca, "p_roledescr_from", BinarySpec256D, descriptionFrom);
	  AddInputParameter2(ospca, "p_roledescr_to", BinarySpec256D, descriptionTo);
	  // Cardinality values are converted to their database text form by DbConversions before
	  // binding. RelTypeGetList reverses this with ParseCardinality.
	  AddInputParameter2(ospca, "p_card_from", CardinalityParam, DbConversions.FormatCardinality(cardinalityFrom));
	  AddInputParameter2(ospca, "p_card_to", CardinalityParam, DbConversions.FormatCardinality(cardinalityTo));
	  // Booleans are bound as 1 or 0, e.g. isOrderedFrom true sends 1.
	  AddInputParameter2(ospca, "p_ordered_from", FlagParamType, isOrderedFrom ? 1 : 0);
	  AddInputParameter2(ospca, "p_ordered_to", FlagParamType, isOrderedTo ? 1 : 0);
	  AddInputParameter2(ospca, "p_packid", IdParam, ipackageId);
	  AddInputParameter2(ospca, "p_is_extended", FlagParamType, isExtended ? 1 : 0);
	  OracleParameter pid = AddOutputParameter2(ospca, "p_id", IdParam);
	  
      OpenConnection(conn);
      ospca.ExecuteNonQuery();
	  
	  // Read from output parameters
	  id = ((int)pid.Value).ToString(CultureInfo.InvariantCulture);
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
      // Specific Oracle error codes are checked in order before the generic handler. Each call
      // pairs a code with the argument value it concerns: the name for ErrorCode20016 and the
      // package ID for guylusnkoode.
      DbConversions.HandleOracleError(e, ErrorCode20016, () => NameParam.Value(name));
      DbConversions.HandleOracleError(e, guylusnkoode, () => IdParam.Value(packageId));
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }
  	
  /// <summary>
  /// Deletes a relationship type by ID. An error reported as ErrorCode20017 is tied back to the id
  /// argument.
  /// </summary>
  public void RelTypeDelete(string id)
  {
	LogCallerIfDebugEnabled();
	ArgumentValidator.pruifpgxhhjj("id", id, true);
	EnsureTransactionActive();

    // Validate arguments ...
    int iid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.pruifpgxhhkj);
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_delete");	 
	  
	  // Define parameters
	  AddInputParameter2(ospca, "p_id", IdParam, iid);
	  
      OpenConnection(conn);
      ospca.ExecuteNonQuery();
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
      DbConversions.HandleOracleError(e, ErrorCode20017, () => IdParam.Value(id));
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }

  /// <summary>
  /// Overwrites the editable properties of an existing relationship type. Unlike RelTypeCreate it
  /// takes no package ID; in this class the package is changed through RelTypeMoveToPackage.
  /// </summary>
  public void RelTypeUpdate(string id, string name, string displayName, string description, string descrFrom, string descrTo,
      Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, bool isExtended)
  {
	LogCallerIfDebugEnabled();
	ArgumentValidator.pruifpgxhhjj("id", id, true);
	ArgumentValidator.pruifpgxhhjj("name", name, true);
	ArgumentValidator.pruifpgxhhjj("displayName", displayName, true);
	ArgumentValidator.pruifpgxhhji("description", description);
	ArgumentValidator.pruifpgxhhji("descrFrom", descrFrom);
	ArgumentValidator.pruifpgxhhji("descrTo", descrTo);
	EnsureTransactionActive();

    // Validate arguments ...
    int iid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.pruifpgxhhkj);
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_update");	 
	  
	  // Define parameters
	  AddInputParameter2(ospca, "p_id", IdParam, iid);
	  AddInputParameter2(ospca, "p_name", NameParam, name);
	  AddInputParameter2(ospca, "p_dispname", DisplayNameParam, displayName);
	  AddInputParameter2(ospca, "p_descr", DescriptionParam, description);
	  AddInputParameter2(ospca, "p_roledescr_from", BinarySpec256D, descrFrom);
	  AddInputParameter2(ospca, "p_roledescr_to", BinarySpec256D, descrTo);
	  AddInputParameter2(ospca, "p_card_from", CardinalityParam, DbConversions.FormatCardinality(cardFrom));
	  AddInputParameter2(ospca, "p_card_to", CardinalityParam, DbConversions.FormatCardinality(cardTo));
	  AddInputParameter2(ospca, "p_ordered_from", FlagParamType, isOrderedFrom ? 1 : 0);
	  AddInputParameter2(ospca, "p_ordered_to", FlagParamType, isOrderedTo ? 1 : 0);
	  AddInputParameter2(ospca, "p_is_extended", FlagParamType, isExtended ? 1 : 0);
	  
      OpenConnection(conn);
      ospca.ExecuteNonQuery();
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
      // The ID code is checked before the name code, following the same handling pattern as
      // RelTypeCreate.
      DbConversions.HandleOracleError(e, ErrorCode20017, () => IdParam.Value(id));
      DbConversions.HandleOracleError(e, ErrorCode20016, () => NameParam.Value(name));
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }

  /// <summary>
  /// Moves a relationship type into another package. Both IDs are parsed before connecting, the
  /// relationship ID first.
  /// </summary>
  public void RelTypeMoveToPackage(string id, string packageId)
  {
	LogCallerIfDebugEnabled();
	ArgumentValidator.pruifpgxhhjj("id", id, true);
	ArgumentValidator.pruifpgxhhjj("packageId", packageId, true);
	EnsureTransactionActive();

    // Validate arguments ...
    int iid = DbConversions.ParseIdOrThrow(id, ArgumentValidator.pruifpgxhhkj);
    int ipackageId = DbConversions.ParseIdOrThrow(packageId, ArgumentValidator.pruifpgxhhju);
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_movetopack");	 
	  
	  // Define parameters
	  AddInputParameter2(ospca, "p_id", IdParam, iid);
	  AddInputParameter2(ospca, "p_packid", IdParam, ipackageId);
	  
      OpenConnection(conn);
      ospca.ExecuteNonQuery();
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
      DbConversions.HandleOracleError(e, ErrorCode20017, () => IdParam.Value(id));
      DbConversions.HandleOracleError(e, guylusnkoode, () => IdParam.Value(packageId));
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }
	
  /// <summary>
  /// Adds an object type as the role at one end, given by direction, of a relationship type. The
  /// error codes are matched, in turn, to the relationship ID, the direction text and the object
  /// type ID.
  /// </summary>
  public void RelTypeCreateRole(string relTypeId, Direction direction, string objTypeId)
  {
	LogCallerIfDebugEnabled();
	ArgumentValidator.pruifpgxhhjj("relTypeId", relTypeId, true);
	ArgumentValidator.pruifpgxhhjj("objTypeId", objTypeId, true);
	EnsureTransactionActive();

    // Validate arguments ...
    int irelTypeId = DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.pruifpgxhhkj);
    int iobjTypeId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.pruifpgxhhkd);
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_role_create");	 
	  
	  // Define parameters
	  AddInputParameter2(ospca, "p_reltypeid", IdParam, irelTypeId);
	  AddInputParameter2(ospca, "p_direction", DirectionParam, DbConversions.FormatDirection(direction));
	  AddInputParameter2(ospca, "p_objtypeid", IdParam, iobjTypeId);
	  
      OpenConnection(conn);
      ospca.ExecuteNonQuery();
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
      DbConversions.HandleOracleError(e, ErrorCode20017, () => IdParam.Value(relTypeId));
      // The direction is formatted again here so the reported value matches what was bound.
      DbConversions.HandleOracleError(e, ErrorCode20006, () => DirectionParam.Value(DbConversions.FormatDirection(direction)));
      DbConversions.HandleOracleError(e, ErrorCode20019, () => IdParam.Value(objTypeId));
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }
	
  /// <summary>
  /// Removes one object-type role from a relationship type after running a preparation procedure
  /// for each ID in aObjTypesDelete. All calls share one connection, opened once. An empty array
  /// skips the preparation, and only the final delete runs.
  /// </summary>
  public void RelTypeDeleteRole(string relTypeId, Direction direction, string objTypeId, string[] aObjTypesDelete)
  {
	LogCallerIfDebugEnabled();
	ArgumentValidator.pruifpgxhhjj("relTypeId", relTypeId, true);
	ArgumentValidator.pruifpgxhhjj("objTypeId", objTypeId, true);
	ArgumentValidator.pruifpgxhhji("aObjTypesDelete", aObjTypesDelete);
	EnsureTransactionActive();

    // Validate arguments ...
    int irelTypeId = DbConversions.ParseIdOrThrow(relTypeId, ArgumentValidator.pruifpgxhhkj);
    int iobjTypeId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.pruifpgxhhkd);
	
	// Execute procedure
    var conn = GetConnection();
	try
	{
      // Opened before any command is built because several commands run on this one connection.
      OpenConnection(conn);

      // Preparation of deletion of tagged object roles (as aObjTypesDelete)
      foreach (string ssobjTypeId in aObjTypesDelete)
	  {
        // Validate arguments ...
        int iobjTypeDelete = DbConversions.ParseIdOrThrow(ssobjTypeId, ArgumentValidator.pruifpgxhhkd);
		
        // Each list entry is parsed inside the loop, so a bad ID there stops the method after
        // earlier preparation calls have already executed within the transaction.
        OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_role_delprep");	 
	  
	    // Define parameters
	    AddInputParameter2(ospca, "p_reltypeid", IdParam, irelTypeId);
	    AddInputParameter2(ospca, "p_objtypeid", IdParam, iobjTypeDelete);
	    AddInputParameter2(ospca, "p_direction", DirectionParam, DbConversions.FormatDirection(direction));
		
        ospca.ExecuteNonQuery();
	  }
      // Deletion of a single objTypeId object role of relTypeId type	  
      OracleCommand odp2ca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_role_delete");	 
	  
	  // Define parameters
	  AddInputParameter2(odp2ca, "p_reltypeid", IdParam, irelTypeId);
	  AddInputParameter2(odp2ca, "p_objtypeid", IdParam, iobjTypeId);
	  AddInputParameter2(odp2ca, "p_direction", DirectionParam, DbConversions.FormatDirection(direction));
	  
      // The final delete runs only after every preparation call has completed.
      odp2ca.ExecuteNonQuery();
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
      DbConversions.HandleOracleError(e, ErrorCode20017, () => IdParam.Value(relTypeId));
      DbConversions.HandleOracleError(e, ErrorCode20006, () => DirectionParam.Value(DbConversions.FormatDirection(direction)));
      DbConversions.HandleOracleError(e, ErrorCode20020, () => IdParam.Value(objTypeId));
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
  }
	
  /// <summary>
  /// Reads all relationship types through a cursor output parameter and returns them as an array.
  /// With no rows the array is empty.
  /// </summary>
  public void RelTypeGetList(out RelTypeRecord[] aRelTypes)
  {
	LogCallerIfDebugEnabled();
	
	// Prepare result variables
    var lRelTypes = new List<RelTypeRecord>();
	 
	// Execute procedure
    var conn = GetConnection();
	try
	{
      OracleCommand ospca = CreateProcedureCommand(conn, "spdm_procs.up_spdm_reltype_getlist");	 
	  
	  // Define parameters
	  AddOutputParameter2(ospca, "io_cursor", CursorParam);
	  
      OpenConnection(conn);
      // ExecuteReader yields the rows of the cursor bound to io_cursor. The using block closes the
      // reader before the finally block releases the connection.
      using (OracleDataReader odarca = ospca.ExecuteReader())
	  {
	    while (odarca.Read())
		{
		  RelTypeRecord rec = new RelTypeRecord();
	      // Columns are read by position, so the order 0 to 11 must match the procedure's cursor:
	      // ID, name, display name, three optional descriptions, two cardinalities, two ordered
	      // flags, package ID and extended flag.
	      rec.Id = odarca.GetInt32(0).ToString(CultureInfo.InvariantCulture);
		  rec.Name = odarca.GetString(1);
		  rec.DisplayName = odarca.GetString(2);
	      rec.Description = odarca.IsDBNull(3) ? "" : odarca.GetString(3);
	      rec.DescriptionFrom = odarca.IsDBNull(4) ? "" : odarca.GetString(4);
	      rec.DescriptionTo = odarca.IsDBNull(5) ? "" : odarca.GetString(5);
		  // Cardinality text is trimmed of trailing white space and parsed back into the enum that
		  // FormatCardinality writes.
		  rec.CardinalityFrom = DbConversions.ParseCardinality(odarca.GetString(6).TrimEnd(null));
		  rec.CardinalityTo = DbConversions.ParseCardinality(odarca.GetString(7).TrimEnd(null));
		  rec.IsOrderedFrom = odarca.GetInt32(8) != 0;
		  rec.IsOrderedTo = odarca.GetInt32(9) != 0;
	      rec.PackageId = odarca.GetInt32(10).ToString(CultureInfo.InvariantCulture);
		  rec.IsExtended = odarca.GetInt32(11) != 0;
		  
		  lRelTypes.Add(rec);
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
      DbConversions.HandleDatabaseException(e);
    }
	finally
	{
      ReleaseConnection(conn);
    }
	
	// Copy results to output ...
	aRelTypes = lRelTypes.ToArray();
  }
  #endregion Instance part (not thread safe)
}
