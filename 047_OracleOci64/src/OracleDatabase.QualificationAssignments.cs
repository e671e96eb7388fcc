/*
 * Reads and changes qualifications, the assignment of qualifications to parties on policies,
 * folders and objects, and policy classes in an Oracle database. Each method checks its arguments,
 * turns string ids into integers, takes a connection, builds a stored-procedure command or, in one
 * case, inline SQL, opens the connection, executes, and maps the output parameters or cursor rows
 * into records. Methods that change data call EnsureTransactionActive first, and two of the reads
 * call ExecutePreCommitAction(ToggleState.On) instead. Integer ids leave these methods as
 * invariant-culture strings. The connection is released in a finally block on every path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Diagnostics;
using System.Linq;

using Oracle.ManagedDataAccess.Client;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;


// == OracleDatabase ===========================================================

public partial class OracleDatabase : IDatabase, ICommandFactory
{
  #region Inquiry

  /// <summary>
  /// Finds a qualification by name through output parameters. Whether it was found depends only on
  /// whether p_id comes back as DBNull.
  /// </summary>
  public void QualificationGetDetailsByName( string name, out bool isFound, out QualificationRecord sQualification )
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "name", name, true );

    // Both out values are set before the try, so a normal return always leaves them defined; on a
    // miss the caller gets an empty record.
    isFound = false;
    sQualification = new QualificationRecord();

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx, "spdm_procs.up_spdm_quali_getdetail_bnm" );

      OracleParameter pId = AddOutputParameter2( scom, "p_id", IdParam );
      OracleParameter pName = AddInputParameter2( scom, "p_name", NameParam, name );
      OracleParameter pDisplayName = AddOutputParameter2( scom, "p_dispname", DisplayNameParam );
      OracleParameter pDescription = AddOutputParameter2( scom, "p_descr", DescriptionParam );

      OpenConnection( scx );

      scom.ExecuteNonQuery();

      isFound = !Convert.IsDBNull( pId.Value );

      if ( isFound )
      {
        // The cast requires the id output to be boxed as an int. InvariantCulture makes 1234 come
        // out as "1234", whatever the thread culture.
        sQualification.Id = ( (int) pId.Value ).ToString( CultureInfo.InvariantCulture );
        // Name is read back from the p_name parameter rather than copied from the argument.
        sQualification.Name = (string) pName.Value;
        sQualification.DisplayName = (string) pDisplayName.Value;
        // Only the description may be DBNull, in which case it becomes "". Name and DisplayName
        // are cast directly, so a DBNull in either would fail here.
        sQualification.Description = Convert.IsDBNull( pDescription.Value ) ? "" : (string) pDescription.Value;
      }
    }
    catch ( IceNetRuntimeException )
    {
      // The project's own exception types pass through unchanged. These catch clauses must stay
      // ahead of catch (Exception), which would otherwise route them into HandleDatabaseException.
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      // Any other failure goes to HandleDatabaseException. If that call returns instead of
      // throwing, the method ends with the out values as set so far.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // Runs on success, on rethrow and after the handler, so the connection is never left held.
      ReleaseConnection( scx );
    }
  }

  /// <summary>
  /// Returns every qualification from a REF CURSOR output parameter, reading columns by position: 0
  /// id, 1 name, 2 display name, 3 description.
  /// </summary>
  public void QualificationGetList( out QualificationRecord[] aQualifications )
  {
    LogCallerIfDebugEnabled();

    List<QualificationRecord> llstQualifications = new List<QualificationRecord>();

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx, "spdm_procs.up_spdm_quali_getlist" );

      // The cursor is bound as an output parameter, and ExecuteReader then reads its rows.
      AddOutputParameter2( scom, "io_cursor", CursorParam );

      OpenConnection( scx );

      // The reader is disposed before the finally block releases the connection.
      using ( OracleDataReader sdtr = scom.ExecuteReader() )
      {
        while ( sdtr.Read() )
        {
          QualificationRecord record = new QualificationRecord();

          // These ordinals must match the select list of the procedure. A reordered column would
          // break the casts or fill the wrong fields.
          record.Id = sdtr.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
          record.Name = sdtr.GetString( 1 );
          record.DisplayName = sdtr.GetString( 2 );
          record.Description = sdtr.IsDBNull( 3 ) ? "" : sdtr.GetString( 3 );

          llstQualifications.Add( record );
        }
      }
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      ReleaseConnection( scx );
    }

    // The array is built after the finally block. If a failure mid-read is handled without a
    // throw, the caller receives the rows read up to that point.
    aQualifications = llstQualifications.ToArray();
  }

  /// <summary>
  /// Assigns a qualification to a party on a policy, folder or object, and turns known Oracle error
  /// codes into item-specific exceptions.
  /// </summary>
  public void QualificationAssignmentSet( AuthorizedItemType itemType, string itemId, string partyId, string qualiId )
  {
    // The context holds the raw argument strings (item id as Code, qualification id as Owner,
    // party id as Alias). Only the catch block uses it, to build error messages.
    AssignmentContext context = new AssignmentContext();
    context.Code = itemId;
    context.Owner = qualiId;
    context.Alias = partyId;

    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "itemId", itemId, true );
    ArgumentValidator.NotNull( "partyId", partyId, true );
    ArgumentValidator.NotNull( "qualiId", qualiId, true );

    // A transaction must be active before any parsing or database work starts.
    EnsureTransactionActive();

    // Party ids and qualification ids go through different checks. Both must end up as Int32
    // values for the procedure.
    int lnPartyId = DbConversions.ParseIdOrThrow( partyId, ArgumentValidator.CheckPartyId );
    int lnQualiId = DbConversions.ParseIdOrThrow( qualiId, ArgumentValidator.CheckInt32 );
    // -1 is kept only if the item type is unsupported and Abort returns.
    int lnItemId2 = -1;

    // The same itemId string is decoded differently by type: Policy uses the process-id encoder,
    // Folder the folder-id encoder and Object the object-id encoder.
    if ( itemType == AuthorizedItemType.Policy )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToProcessId );
    }
    else if ( itemType == AuthorizedItemType.Folder )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToFolderId );
    }
    else if ( itemType == AuthorizedItemType.Object )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToObjectId );
    }
    else
    {
      // Any other item type is stopped here, before a connection is taken.
      ErrorLogger.Abort( null, string.Format( "Unsupported item type [{0}]", itemType ) );
    }

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx, "spdm_procs.up_spdm_qlass_set" );

      AddInputParameter2( scom, "p_partyid", IdParam, lnPartyId );
      // The formatted item type and the numeric id in p_itemid2 together identify the item to the
      // procedure.
      AddInputParameter2( scom, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType( itemType ) );
      AddInputParameter2( scom, "p_itemid2", IdParam, lnItemId2 );
      AddInputParameter2( scom, "p_qualiid", IdParam, lnQualiId );

      OpenConnection( scx );

      scom.ExecuteNonQuery();
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      // The exception is stored on the context so that its Throw callbacks can refer to it.
      context.Error = ex;

      // Each call pairs one Oracle error code with the context callback meant for it. The five
      // codes shared by all item types come first.
      DbConversions.HandleOracleError( context.Error, ErrorCode20037, context.ThrowCode );
      DbConversions.HandleOracleError( context.Error, ErrorCode20068, context.ThrowCodeNotNull );
      DbConversions.HandleOracleError( context.Error, ErrorCode20029, context.ThrowCodeNonEmpty );
      DbConversions.HandleOracleError( context.Error, ErrorCode20025, context.ThrowCodeValid );
      DbConversions.HandleOracleError( context.Error, ErrorCode20079, context.ThrowCodeRange );

      // Code 20069 is mapped according to the item type, so the same database error becomes an
      // Object-, Folder- or Policy-specific exception (Span, Ordered or Match).
      if ( itemType == AuthorizedItemType.Object )
      {
        DbConversions.HandleOracleError( context.Error, ErrorCode20069, context.ThrowCodeSpan );
      }
      else if ( itemType == AuthorizedItemType.Folder )
      {
        DbConversions.HandleOracleError( context.Error, ErrorCode20069, context.ThrowCodeOrdered );
      }
      else if ( itemType == AuthorizedItemType.Policy )
      {
        DbConversions.HandleOracleError( context.Error, ErrorCode20069, context.ThrowCodeMatch );
      }

      // Called last, after every specific code has been tried, as the generic fallback.
      DbConversions.HandleDatabaseException( context.Error );
    }
    finally
    {
      ReleaseConnection( scx );
    }
  }

  /// <summary>
  /// Mirrors QualificationAssignmentSet but calls the remove procedure. The context stores the item
  /// id as Name, and code 20070 takes the place of 20069 for the type-specific errors.
  /// </summary>
  public void QualificationAssignmentRemove( AuthorizedItemType itemType, string itemId, string partyId, string qualiId )
  {
    AssignmentRemoveContext context = new AssignmentRemoveContext();
    context.Name = itemId;
    context.Owner = qualiId;
    context.Alias = partyId;

    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "itemId", itemId, true );
    ArgumentValidator.NotNull( "partyId", partyId, true );
    ArgumentValidator.NotNull( "qualiId", qualiId, true );

    EnsureTransactionActive();

    int lnPartyId = DbConversions.ParseIdOrThrow( partyId, ArgumentValidator.CheckPartyId );
    int lnQualiId = DbConversions.ParseIdOrThrow( qualiId, ArgumentValidator.CheckInt32 );
    int lnItemId2 = -1;

    if ( itemType == AuthorizedItemType.Policy )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToProcessId );
    }
    else if ( itemType == AuthorizedItemType.Folder )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToFolderId );
    }
    else if ( itemType == AuthorizedItemType.Object )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToObjectId );
    }
    else
    {
      ErrorLogger.Abort( null, string.Format( "Unsupported item type [{0}]", itemType ) );
    }

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx, "spdm_procs.up_spdm_qlass_remove" );

      AddInputParameter2( scom, "p_partyid", IdParam, lnPartyId );
      AddInputParameter2( scom, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType( itemType ) );
      AddInputParameter2( scom, "p_itemid2", IdParam, lnItemId2 );
      AddInputParameter2( scom, "p_qualiid", IdParam, lnQualiId );

      OpenConnection( scx );

      scom.ExecuteNonQuery();
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      context.Error = ex;

      DbConversions.HandleOracleError( context.Error, ErrorCode20037, context.ThrowName );
      DbConversions.HandleOracleError( context.Error, ErrorCode20068, context.ThrowNameNotNull );
      DbConversions.HandleOracleError( context.Error, ErrorCode20029, context.ThrowNameNonEmpty );
      DbConversions.HandleOracleError( context.Error, ErrorCode20025, context.ThrowNameValid );
      DbConversions.HandleOracleError( context.Error, ErrorCode20079, context.ThrowNameRange );

      if ( itemType == AuthorizedItemType.Object )
      {
        // 20070 is the code this remove path maps by item type.
        DbConversions.HandleOracleError( context.Error, ErrorCode20070, context.ThrowNameSpan );
      }
      else if ( itemType == AuthorizedItemType.Folder )
      {
        DbConversions.HandleOracleError( context.Error, ErrorCode20070, context.ThrowNameOrdered );
      }
      else if ( itemType == AuthorizedItemType.Policy )
      {
        DbConversions.HandleOracleError( context.Error, ErrorCode20070, context.ThrowNameMatch );
      }

      DbConversions.HandleDatabaseException( context.Error );
    }
    finally
    {
      ReleaseConnection( scx );
    }
  }

  /// <summary>
  /// Checks whether a user, identified by name rather than party id, holds a qualification on an
  /// item. The procedure answers through an integer flag.
  /// </summary>
  public void QualificationAssignmentGet( AuthorizedItemType itemType, string itemId, string userName, string qualiId, out bool isQualified )
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "itemId", itemId, true );
    ArgumentValidator.NotNull( "userName", userName, true );
    ArgumentValidator.NotNull( "qualiId", qualiId, true );

    // This read uses ExecutePreCommitAction(ToggleState.On) rather than EnsureTransactionActive.
    // No party id is parsed because the user is passed by name.
    ExecutePreCommitAction( ToggleState.On );

    int lnQualiId = DbConversions.ParseIdOrThrow( qualiId, ArgumentValidator.CheckInt32 );
    int lnItemId2 = -1;

    if ( itemType == AuthorizedItemType.Policy )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToProcessId );
    }
    else if ( itemType == AuthorizedItemType.Folder )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToFolderId );
    }
    else if ( itemType == AuthorizedItemType.Object )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToObjectId );
    }
    else
    {
      ErrorLogger.Abort( null, string.Format( "Unsupported item type [{0}]", itemType ) );
    }

    // Defaults to false before the connection is taken, so a failure the handler absorbs reports
    // the user as not qualified.
    isQualified = false;

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx, "spdm_procs.up_spdm_qlass_get" );

      AddInputParameter2( scom, "p_username", UserNameParam, userName );
      AddInputParameter2( scom, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType( itemType ) );
      AddInputParameter2( scom, "p_itemid2", IdParam, lnItemId2 );
      AddInputParameter2( scom, "p_qualiid", IdParam, lnQualiId );

      OracleParameter pQualified = AddOutputParameter2( scom, "p_qualified", FlagParamType );

      OpenConnection( scx );

      scom.ExecuteNonQuery();

      // Any nonzero flag, for example 1, means qualified. A DBNull flag would fail the cast and
      // end up in catch (Exception).
      isQualified = ( (int) pQualified.Value ) != 0;
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      ReleaseConnection( scx );
    }
  }

  /// <summary>
  /// Lists every qualification assignment on one item from a cursor. Unlike the other reads, it
  /// calls neither transaction helper.
  /// </summary>
  public void QualificationAssignmentGetList( AuthorizedItemType itemType, string itemId, out QualificationAssignmentRecord[] aQualifications )
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "itemId", itemId, true );

    int lnItemId2 = -1;

    if ( itemType == AuthorizedItemType.Policy )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToProcessId );
    }
    else if ( itemType == AuthorizedItemType.Folder )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToFolderId );
    }
    else if ( itemType == AuthorizedItemType.Object )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToObjectId );
    }
    else
    {
      ErrorLogger.Abort( null, string.Format( "Unsupported item type [{0}]", itemType ) );
    }

    List<QualificationAssignmentRecord> llstQualifications = new List<QualificationAssignmentRecord>();

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx, "spdm_procs.up_spdm_qlass_getlist" );

      AddInputParameter2( scom, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType( itemType ) );
      AddInputParameter2( scom, "p_itemid2", IdParam, lnItemId2 );
      AddOutputParameter2( scom, "io_cursor", CursorParam );

      OpenConnection( scx );

      using ( OracleDataReader sdtr = scom.ExecuteReader() )
      {
        while ( sdtr.Read() )
        {
          QualificationAssignmentRecord record = new QualificationAssignmentRecord();

          // ItemType and ItemId are copied from the arguments, not read from the cursor, so ItemId
          // keeps the caller's string form rather than the parsed integer.
          record.ItemType = itemType;
          record.ItemId = itemId;
          record.PartyId = sdtr.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
          record.PartyName = sdtr.GetString( 1 );
          // Trailing spaces are trimmed from the party type column before parsing, so padded
          // values still match.
          record.PartyType = DbConversions.ParsePartyType( sdtr.GetString( 2 ).TrimEnd() );
          record.QualificationId = sdtr.GetInt32( 3 ).ToString( CultureInfo.InvariantCulture );
          record.QualificationName = sdtr.GetString( 4 );
          record.QualificationDisplayName = sdtr.GetString( 5 );

          llstQualifications.Add( record );
        }
      }
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      ReleaseConnection( scx );
    }

    aQualifications = llstQualifications.ToArray();
  }

  /// <summary>
  /// Decides, using inline SQL, whether a user holds any of several qualifications through any
  /// policy assigned to an object. Only the Object item type is accepted.
  /// </summary>
  public void PolicyQualificationAssignmentGet( AuthorizedItemType itemType, string itemId, string userName, bool ignoreMemberships, string[] aQualiIds, out bool isQualified )
  {
    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "itemId", itemId, true );
    ArgumentValidator.NotNull( "userName", userName, true );
    // Every element of the array must pass CheckQualiIdItem before it is mapped below.
    ArgumentValidator.NotNullArray( "aQualiIds", aQualiIds, true, AttrDefFilters.Instance.CheckQualiIdItem );

    ExecutePreCommitAction( ToggleState.On );

    // Each qualification id string becomes an integer through FindQualiIdIndex. The results are
    // written into the SQL text by QueryInClause rather than bound as parameters.
    int[] lanQualiId = aQualiIds.Select( AttrDefFilters.Instance.FindQualiIdIndex ).ToArray();
    int lnItemId2 = -1;

    if ( itemType == AuthorizedItemType.Object )
    {
      lnItemId2 = DbConversions.ParseIdOrThrow( itemId, ArgumentValidator.EncodePathToObjectId );
    }
    else
    {
      ErrorLogger.Abort( null, string.Format( "Unsupported item type [{0}]", itemType ) );
    }

    isQualified = false;

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateCommand2( scx );

      // The outer query takes policies assigned to the object whose id appears in the subquery.
      // With ignoreMemberships, the subquery joins t_pol_qlass straight to t_partyinfo by party
      // id; otherwise it goes through t_member_cache from party to user ids. Either way it then
      // filters on the qualification list and the user name. FETCH FIRST 1 ROWS ONLY stops at the
      // first match.
      scom.CommandText =
        $@"SELECT
      po.c_policyid
FROM  t_policy_obj_ass po
WHERE po.c_objid = :objid
AND   po.c_policyid IN
  ( SELECT qla.c_policyid
    FROM  t_pol_qlass qla
{ (
ignoreMemberships ?
$@"    INNER JOIN t_partyinfo pyi ON qla.c_partyid  = pyi.c_id
" :
$@"    INNER JOIN t_member_cache mc ON qla.c_partyid = mc.c_partyid
    INNER JOIN t_partyinfo pyi ON mc.c_userid  = pyi.c_id
"
              ) }    WHERE qla.c_qualiid { ArgumentValidator.QueryInClause( lanQualiId ) }
    AND   pyi.c_name = :username
  )
FETCH FIRST 1 ROWS ONLY";

      // Only the object id and the user name are bound. Their names include the colon used in the
      // SQL text.
      AddInputParameter2( scom, ":objid", IdParam, lnItemId2 );
      AddInputParameter2( scom, ":username", UserNameParam, userName );

      OpenConnection( scx );

      // ExecuteScalar gives null when no row matches. The returned policy id is not used, only
      // whether a row exists.
      object nObjPolId = scom.ExecuteScalar();

      isQualified = ( nObjPolId != null );
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      ReleaseConnection( scx );
    }
  }

  #endregion

  #region Management

  /// <summary>
  /// Creates a policy class and returns its new id. Names in the System namespace are refused
  /// before any database call.
  /// </summary>
  public void PolicyClassCreate( string name, string displayName, string description, out string id )
  {
    PolicyClassCreateContext context = new PolicyClassCreateContext();
    context.Source = name;

    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "name", name, true );
    ArgumentValidator.NotNull( "displayName", displayName, true );
    ArgumentValidator.NotNullObject( "description", description );

    EnsureTransactionActive();

    // "System.Audit" is rejected, but "System" or "SystemX" is not, because the check needs the
    // trailing dot. The comparison is culture-sensitive.
    if ( name.StartsWith( "System." ) )
    {
      ArgumentValidator.Abort( null, "Cannot create policy classes in namespace 'System'" );
    }

    // id is set before the connection is taken, so it has a value even if the handler returns
    // without throwing.
    id = "";

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx,
        "spdm_procs.up_spdm_polcls_create" );

      AddInputParameter2( scom, "p_name", NameParam, name );
      AddInputParameter2( scom, "p_dispname", DisplayNameParam, displayName );
      AddInputParameter2( scom, "p_descr", DescriptionParam, description );

      OracleParameter pId = AddOutputParameter2( scom, "p_id", IdParam );

      OpenConnection( scx );

      scom.ExecuteNonQuery();

      // The new id comes from the p_id output and is formatted with the invariant culture, as in
      // the other methods.
      id = ( (int) pId.Value ).ToString( CultureInfo.InvariantCulture );
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      context.Error = ex;

      // Code 20075 is reported through the name held in the context.
      DbConversions.HandleOracleError( context.Error, ErrorCode20075, context.ThrowSource );

      DbConversions.HandleDatabaseException( context.Error );
    }
    finally
    {
      ReleaseConnection( scx );
    }
  }

  /// <summary>
  /// Updates a policy class after loading its current record. Both the new name and the stored name
  /// are checked against the System prefix, so a class can neither be renamed into nor out of that
  /// namespace.
  /// </summary>
  public void PolicyClassUpdate( string id, string name, string displayName, string description )
  {
    PolicyClassUpdateContext context = new PolicyClassUpdateContext();
    context.Target = id;
    context.Destination = name;

    LogCallerIfDebugEnabled();

    ArgumentValidator.NotNull( "id", id, true );
    ArgumentValidator.NotNull( "name", name, true );
    ArgumentValidator.NotNull( "displayName", displayName, true );
    ArgumentValidator.NotNullObject( "description", description );

    EnsureTransactionActive();

    bool isFound;
    PolicyClassRecord rRecord;

    // The existing record is read first, through a separate call with its own connection, to
    // confirm the id and to get the current name.
    PolicyClassGetDetails( id, out isFound, out rRecord );

    if ( !isFound )
    {
      ArgumentValidator.AbortNotFound( null, id );
    }

    // For example, renaming "App.X" to "System.X" fails on the new name, and renaming "System.Y"
    // to "App.Y" fails on the stored name.
    if ( name.StartsWith( "System." ) || rRecord.Name.StartsWith( "System." ) )
    {
      ArgumentValidator.Abort( null, "Cannot modify policy classes in namespace 'System'" );
    }

    // The id is parsed only after the lookup and the namespace checks have passed.
    int lnId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.CheckInt32 );

    OracleConnection scx = GetConnection();

    try
    {
      OracleCommand scom = CreateProcedureCommand( scx,
        "spdm_procs.up_spdm_polcls_update" );

      AddInputParameter2( scom, "p_id", IdParam, lnId );
      AddInputParameter2( scom, "p_name", NameParam, name );
      AddInputParameter2( scom, "p_dispname", DisplayNameParam, displayName );
      AddInputParameter2( scom, "p_descr", DescriptionParam, description );

      OpenConnection( scx );

      scom.ExecuteNonQuery();
    }
    catch ( IceNetRuntimeException )
    {
      throw;
    }
    catch ( DatabaseImplException )
    {
      throw;
    }
    catch ( Exception ex )
    {
      context.Error = ex;

      // Code 20076 is reported against the class id and 20075 against the new name, matching how
      // PolicyClassCreate reports 20075 for its name.
      DbConversions.HandleOracleError( context.Error, ErrorCode20076, context.ThrowTarget );
      DbConversions.HandleOracleError( context.Error, ErrorCode20075, context.ThrowDestination );

      DbConversions.HandleDatabaseException( context.Error );
    }
    finally
    {
      ReleaseConnection( scx );
    }
  }
  #endregion
}
