/*
 * Lists, creates, deletes, retypes, updates, touches, moves and reads single objects in the Oracle
 * store. Every method follows the same sequence: log the call, check the string arguments, parse
 * ids to integers, take a connection, build a stored-procedure command, open the connection,
 * execute, and release the connection in finally. The two listing methods map cursor rows to
 * ObjectRecord by column position, while ObjectGetDetails maps output parameters instead. Writing
 * methods first call EnsureTransactionActive, and most of them also pass the session user id and
 * timestamp. Errors are matched against specific error codes before a generic handler takes the
 * rest.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using Oracle.ManagedDataAccess.Client;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
  /// <summary>
  /// Returns the objects of one folder as an array built from the rows of the procedure's result
  /// cursor. The id must be numeric text; maxCount goes to the procedure unchanged, so how zero or
  /// negative values behave is decided there.
  /// </summary>
  public void FolderGetObjs( string id,
                             int maxCount,
                             out ObjectRecord[] aObjects )
  {
    // These are declared without a value, and conn gets one before the try, so the finally block
    // can always release it.
    OracleConnection conn;
    OracleCommand cmd;
    ObjectRecord rObject;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter

    ArgumentValidator.CheckString( "id", id, true );

    // The folder id is converted before any connection is taken, so a malformed id fails without
    // touching the database.
    int iId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.InvalidFolderId );

    // Read records and create object structure with destination type
    System.Collections.Generic.List<ObjectRecord>
      _arr_obj = new System.Collections.Generic.List<ObjectRecord>();

    // Open connection
    conn = GetConnection();

    try
    {
      // The procedure sends its rows back through the io_cursor output parameter, and
      // ExecuteReader below reads that cursor.
      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_folder_getobjs" );

      AddInputParameter2( cmd, "p_id", IdParam,
                          iId );
      AddInputParameter2( cmd, "p_max_count", CountParamType,
                          maxCount );
      AddOutputParameter2( cmd, "io_cursor",
                           CursorParam );

      // The connection is opened only after all parameters are attached, which keeps it open for
      // the shortest time.
      OpenConnection( conn );

      // The using block disposes the reader even when mapping a row throws, before the finally
      // releases the connection.
      using( OracleDataReader reader = cmd.ExecuteReader() )
      {
        while( reader.Read() )
        {
          // Columns are read by position, so the procedure must return, in this order: object id,
          // type id, folder id, name, description, creator, created-on, changer, changed-on,
          // locker, locked-on.
          rObject = new ObjectRecord();

          // Integer ids become invariant-culture text, so the value 42 always becomes "42",
          // whatever the thread's culture is.
          rObject.ObjId      = reader.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
          rObject.TypeId     = reader.GetInt32( 1 ).ToString( CultureInfo.InvariantCulture );
          rObject.FolderId   = reader.GetInt32( 2 ).ToString( CultureInfo.InvariantCulture );
          rObject.Name       = reader.GetString( 3 );

          // Description may be NULL in the row; it is stored as an empty string so callers never
          // see null.
          if( !reader.IsDBNull( 4 ) )
          {
            rObject.Description = reader.GetString( 4 );
          }
          else
          {
            rObject.Description = "";
          }

          // Creator, changer and both timestamps are read without a null check, so a NULL in
          // columns 5 to 8 makes the Get call throw.
          rObject.CreatedBy  = reader.GetString( 5 );

          // Stored times are converted with DateConverter.ToLocalTime before they reach the
          // record.
          rObject.CreatedOn  = DateConverter.ToLocalTime(
                                                 reader.GetDateTime( 6 ));

          rObject.ChangedBy  = reader.GetString( 7 );

          rObject.ChangedOn  = DateConverter.ToLocalTime(
                                                 reader.GetDateTime( 8 ));

          // An unlocked object has NULL in the lock columns; LockedBy then becomes "" and LockedOn
          // becomes DateConverter.NullDate.
          if( !reader.IsDBNull( 9 ) )
          {
            rObject.LockedBy  = reader.GetString( 9 );
          }
          else
          {
            rObject.LockedBy = "";
          }

          rObject.LockedOn   = reader.IsDBNull( 10 )
                                                 ? DateConverter.NullDate
                                                 : DateConverter.ToLocalTime(
                                                     reader.GetDateTime( 10 ));

          // Append object to object array list
          _arr_obj.Add( rObject );
        } // while( reader.Read() )
      } // using reader
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      // Exceptions of the application's own types are rethrown untouched, so the generic handler
      // below does not wrap them again. C# requires these specific catches to come before
      // catch(Exception).
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // Any other exception, driver errors included, goes to the shared database error
      // translation.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is returned on every path, success or failure.
      ReleaseConnection( conn );
    }

    // Copy records to object array
    aObjects = _arr_obj.ToArray();
  }


  /// <summary>
  /// Works like FolderGetObjs, but also filters by object type and can include subtypes. It returns
  /// rows with the same eleven-column layout.
  /// </summary>
  public void FolderGetObjsByType( string id,
                                   string objTypeId,
                                   bool inclSubtypes,
                                   int maxCount,
                                   out ObjectRecord[] aObjects )
  {
    OracleConnection conn;
    OracleCommand cmd;
    ObjectRecord rObject;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter

    ArgumentValidator.CheckString( "id", id, true );
    // Both ids must pass the string check before the pre-commit action and the parsing run.
    ArgumentValidator.CheckString( "objTypeId", objTypeId, true );

    // Unlike FolderGetObjs, this listing calls ExecutePreCommitAction with ToggleState.Off before
    // it parses any id.
    ExecutePreCommitAction( ToggleState.Off );

    int iId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.InvalidFolderId );
    // A malformed type id fails here with the type-id error code, which is kept apart from the
    // folder-id failure on the line above.
    int iObjTypeId = DbConversions.ParseIdOrThrow( objTypeId, ArgumentValidator.InvalidObjTypeId );

    // Read records and create object structure with destination type
    System.Collections.Generic.List<ObjectRecord>
      _arr_obj = new System.Collections.Generic.List<ObjectRecord>();

    // Open connection
    conn = GetConnection();

    try
    {
      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_folder_getobjs_bytype" );

      AddInputParameter2( cmd, "p_id", IdParam,
                          iId );
      AddInputParameter2( cmd, "p_otid", IdParam,
                          iObjTypeId );
      // The flag goes to the procedure as an integer: true becomes 1 and false becomes 0.
      AddInputParameter2( cmd, "p_incl_subtypes", FlagParamType,
                          inclSubtypes ? 1 : 0 );
      AddInputParameter2( cmd, "p_max_count", CountParamType,
                          maxCount );
      AddOutputParameter2( cmd, "io_cursor",
                           CursorParam );

      OpenConnection( conn );

      // The row mapping below must stay in line with FolderGetObjs, because both read the same
      // column order.
      using( OracleDataReader reader = cmd.ExecuteReader() )
      {
        while( reader.Read() )
        {
          rObject = new ObjectRecord();

          // Ids are turned into invariant-culture strings, as in FolderGetObjs.
          rObject.ObjId      = reader.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
          rObject.TypeId     = reader.GetInt32( 1 ).ToString( CultureInfo.InvariantCulture );
          rObject.FolderId   = reader.GetInt32( 2 ).ToString( CultureInfo.InvariantCulture );
          rObject.Name       = reader.GetString( 3 );

          if( !reader.IsDBNull( 4 ) )
          {
            rObject.Description = reader.GetString( 4 );
          }
          else
          {
            rObject.Description = "";
          }

          // Columns 5 to 8 are not null-checked, so a NULL there throws during Get.
          rObject.CreatedBy  = reader.GetString( 5 );

          rObject.CreatedOn  = DateConverter.ToLocalTime(
                                                 reader.GetDateTime( 6 ));

          rObject.ChangedBy  = reader.GetString( 7 );

          rObject.ChangedOn  = DateConverter.ToLocalTime(
                                                 reader.GetDateTime( 8 ));

          if( !reader.IsDBNull( 9 ) )
          {
            rObject.LockedBy  = reader.GetString( 9 );
          }
          else
          {
            rObject.LockedBy = "";
          }

          // A NULL lock date becomes DateConverter.NullDate instead of a converted time.
          rObject.LockedOn   = reader.IsDBNull( 10 )
                                                  ? DateConverter.NullDate
                                                  : DateConverter.ToLocalTime(
                                                      reader.GetDateTime( 10 ));

          // Append object to object array list
          _arr_obj.Add( rObject );
        } // while( reader.Read() )
      } // using reader
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      // The application's own exceptions pass through unchanged.
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // Every other failure is translated by the shared handler.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released whether the read succeeded or not.
      ReleaseConnection( conn );
    }

    // Copy records to object array
    aObjects = _arr_obj.ToArray();
  }


  /// <summary>
  /// Root folders are the children of the id "0", so this call passes "0" to FolderGetChildren and
  /// hands its result straight back.
  /// </summary>
  public void FolderGetRoots( out FolderRecord[] sRootFolders )
  {
    // Fetch the direct associates for the root object

    FolderGetChildren( "0", out sRootFolders );
  }


  /// <summary>
  /// Creates an object in a folder and returns the new numeric id as text. Name must pass the
  /// string check; description may be empty but not null.
  /// </summary>
  public void ObjectCreate( string folderId,
                            string objTypeId,
                            string name,
                            string description,
                            out string id )
  {
    OracleConnection conn;
    OracleCommand cmd;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter
          
    ArgumentValidator.CheckString( "folderId", folderId, true );
    ArgumentValidator.CheckString( "objTypeId", objTypeId, true );
    // The name is checked the same way as the ids, while description below only has to be
    // non-null.
    ArgumentValidator.CheckString( "name", name, true );
    ArgumentValidator.CheckNotNull( "description", description );

    // The write must run inside an active transaction, and this check comes before id parsing, so
    // it applies even to malformed input.
    EnsureTransactionActive();

    int iFolderId = DbConversions.ParseIdOrThrow( folderId, ArgumentValidator.InvalidFolderId );
    int iObjTypeId = DbConversions.ParseIdOrThrow( objTypeId, ArgumentValidator.InvalidObjTypeId );
    // The out parameter gets a value before the try, because C# needs it assigned on every path,
    // including when the catch block returns normally.
    id = "";

    // Open connection
    conn = GetConnection();

    try 
    {
      // Process database stored procedure

      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_obj_create" );

      AddInputParameter2( cmd, "p_objtypeid" , IdParam,
                          iObjTypeId );
      AddInputParameter2( cmd, "p_folderid"  , IdParam,
                          iFolderId );
      // The name is bound with BinarySpec256, the same spec that ObjectUpdate and ObjectGetDetails
      // use for it.
      AddInputParameter2( cmd, "p_name"      , BinarySpec256,
                          name );
      AddInputParameter2( cmd, "p_descr"     , DescriptionParam,
                          description );
      // The acting user and the session timestamp come from Session, not from the caller.
      AddInputParameter2( cmd, "p_userid"    , IdParam,
                          Session.UserIdInteger );
      AddInputParameter2( cmd, "p_timestamp" , TimestampParam,
                          Session.Timestamp );

      // The keyed new id comes back through the p_id output parameter, whose reference is kept for
      // reading after execution.
      OracleParameter paOut = AddOutputParameter2( cmd, "p_id", 
                                                   IdParam );
    
      OpenConnection( conn );
      cmd.ExecuteNonQuery();

      // The output value is cast to Int32 and formatted invariantly; for example, 1057 becomes
      // "1057".
      id = ((Int32)paOut.Value).ToString( CultureInfo.InvariantCulture );
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // Each known error code is paired with a delegate that throws its domain exception. The
      // checks run before the generic handler so a known code can surface as its specific
      // exception.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20066,
                      delegate { throw new DBErrObjectIsLockedByOtherUser( folderId ); } );
      // This code is reported against the target folder id, not against the new object.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20025,
                      delegate { throw new DBErrInvalidTargetFolder( folderId ); } );
      // A missing object type is reported with the caller's original type id text.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20006,
                      delegate { throw new DBErrObjectTypeDoesNotExist( objTypeId ); } );

      // Whatever none of the code checks handled goes to the generic translation.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released on every path.
      ReleaseConnection( conn );
    }

  }


  /// <summary>
  /// Deletes one object by id inside the active transaction and does not pass the session user or
  /// timestamp.
  /// </summary>
  public void ObjectDelete( string id )
  {
    OracleConnection conn;
    OracleCommand cmd;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter

    ArgumentValidator.CheckString( "id", id, true );

    // Deleting requires an active transaction, and this check runs before the id is parsed.
    EnsureTransactionActive();

    // The object-id error code is used here, so it is separate from the folder-id failures in the
    // listing methods.
    int iId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.InvalidObjectId );

    // Open connection
    conn = GetConnection();

    try
    {
      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_obj_delete" );

      // The id is the only parameter; no user id or timestamp is sent.
      AddInputParameter2( cmd, "p_id", IdParam,
                          iId );

      OpenConnection( conn );
      cmd.ExecuteNonQuery();
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // A missing object is reported as DBErrObjectDoesNotExist with the caller's id text.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20029,
                      delegate { throw new DBErrObjectDoesNotExist( id ); } );
      // All other failures go to the shared handler.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released on every path.
      ReleaseConnection( conn );
    }
  }


  /// <summary>
  /// Changes an object's type and records the acting user and timestamp.
  /// </summary>
  public void ObjectChangeType( string id, string objTypeId )
  {
    OracleConnection conn;
    OracleCommand cmd;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter

    ArgumentValidator.CheckString( "id", id, true );
    ArgumentValidator.CheckString( "objTypeId", objTypeId, true );

    // An active transaction is required before any parsing or database work.
    EnsureTransactionActive();

    int iId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.InvalidObjectId );
    // Both ids are parsed separately, each with its own invalid-id code.
    int iObjTypeId = DbConversions.ParseIdOrThrow( objTypeId, ArgumentValidator.InvalidObjTypeId );

    // Open connection
    conn = GetConnection();

    try
    {
      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_obj_change_type" );

      AddInputParameter2( cmd, "p_id", IdParam,
                          iId );
      AddInputParameter2( cmd, "p_otid", IdParam,
                          iObjTypeId );
      // Session supplies the user and timestamp, just as in ObjectUpdate and ObjectTouch.
      AddInputParameter2( cmd, "p_userid", IdParam,
                          Session.UserIdInteger );
      AddInputParameter2( cmd, "p_timestamp", TimestampParam,
                          Session.Timestamp );

      OpenConnection( conn );
      cmd.ExecuteNonQuery();
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // Three codes are checked here: another user's lock, a missing object, and a missing target
      // type. Only the last one reports objTypeId instead of id.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20066,
                      delegate { throw new DBErrObjectIsLockedByOtherUser( id ); } );
      DbConversions.HandleOracleError( ex,
                      ErrorCode20029,
                      delegate { throw new DBErrObjectDoesNotExist( id ); } );
      DbConversions.HandleOracleError( ex,
                      ErrorCode20006,
                      delegate { throw new DBErrObjectTypeDoesNotExist( objTypeId ); } );
      // Codes not matched above reach the generic handler.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released on every path.
      ReleaseConnection( conn );
    }
  }


  /// <summary>
  /// Updates an object's name and description and stamps it with the session user and time.
  /// </summary>
  public void ObjectUpdate( string id, string name, string description )
  {
    OracleConnection conn;
    OracleCommand cmd;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter

    ArgumentValidator.CheckString( "id", id, true );
    ArgumentValidator.CheckString( "name", name, true );
    // An empty description is accepted, but a null one is rejected.
    ArgumentValidator.CheckNotNull( "description", description );

    // An update requires an active transaction.
    EnsureTransactionActive();

    int iId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.InvalidObjectId );

    // Open connection
    conn = GetConnection();

    try
    {
      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_obj_update" );

      AddInputParameter2( cmd, "p_id", IdParam,
                          iId );
      // The name and description use the same parameter specs as in ObjectCreate.
      AddInputParameter2( cmd, "p_name", BinarySpec256,
                          name );
      AddInputParameter2( cmd, "p_descr", DescriptionParam,
                          description );
      // The acting user and timestamp come from Session.
      AddInputParameter2( cmd, "p_userid", IdParam,
                          Session.UserIdInteger );
      AddInputParameter2( cmd, "p_timestamp", TimestampParam,
                          Session.Timestamp );

      OpenConnection( conn );
      cmd.ExecuteNonQuery();
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // A lock held by another user and a missing object each map to their own exception;
      // everything else falls through.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20066,
                      delegate { throw new DBErrObjectIsLockedByOtherUser( id ); } );
      DbConversions.HandleOracleError( ex,
                      ErrorCode20029,
                      delegate { throw new DBErrObjectDoesNotExist( id ); } );
      // Unmatched failures go to the shared handler.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released on every path.
      ReleaseConnection( conn );
    }
  }


  /// <summary>
  /// Records a change mark on an object, passing only its id, the session user and the timestamp.
  /// </summary>
  public void ObjectTouch( string id )
  {
    OracleConnection conn;
    OracleCommand cmd;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter

    ArgumentValidator.CheckString( "id", id, true );

    // Touching counts as a write, so an active transaction is required.
    EnsureTransactionActive();

    int iId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.InvalidObjectId );

    // Open connection
    conn = GetConnection();

    try
    {
      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_obj_touch" );

      AddInputParameter2( cmd, "p_id",       IdParam,
                          iId );
      AddInputParameter2( cmd, "p_userid",   IdParam,
                          Session.UserIdInteger );
      // The session timestamp is the time the procedure receives for this touch.
      AddInputParameter2( cmd, "p_timestamp", TimestampParam,
                          Session.Timestamp );

      OpenConnection( conn );
      cmd.ExecuteNonQuery();
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // A lock held by another user and a missing object are handled just as in ObjectUpdate.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20066,
                      delegate { throw new DBErrObjectIsLockedByOtherUser( id ); } );
      DbConversions.HandleOracleError( ex,
                      ErrorCode20029,
                      delegate { throw new DBErrObjectDoesNotExist( id ); } );
      // Other failures go to the generic translation.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released on every path.
      ReleaseConnection( conn );
    }
  }


  /// <summary>
  /// Moves an object into another folder; unlike ObjectUpdate and ObjectTouch, it sends no user id
  /// or timestamp.
  /// </summary>
  public void ObjectMove( string id, string folderId )
  {
    OracleConnection conn;
    OracleCommand cmd;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter
          
    ArgumentValidator.CheckString( "id", id, true );
    ArgumentValidator.CheckString( "folderId", folderId, true );

    // The move requires an active transaction before the ids are parsed.
    EnsureTransactionActive();

    int iId = DbConversions.ParseIdOrThrow( id, ArgumentValidator.InvalidObjectId );
    // The target folder id uses the folder-specific invalid-id code.
    int iFolderId = DbConversions.ParseIdOrThrow( folderId, ArgumentValidator.InvalidFolderId );

    // Open connection
    conn = GetConnection();

    try 
    {
      // Process database stored procedure

      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_obj_move" );

      // Only the object id and the target folder id are bound.
      AddInputParameter2( cmd, "p_id" , IdParam, iId );
      AddInputParameter2( cmd, "p_folderid"  , IdParam,
                          iFolderId );
    
      OpenConnection( conn );
      cmd.ExecuteNonQuery();
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // A missing object and an invalid target folder are mapped here, each reported with its own
      // original id text.
      DbConversions.HandleOracleError( ex,
                      ErrorCode20029,
                      delegate { throw new DBErrObjectDoesNotExist( id ); } );
      DbConversions.HandleOracleError( ex,
                      ErrorCode20025,
                      delegate { throw new DBErrInvalidTargetFolder( folderId ); } );

      // Remaining failures go to the shared handler.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released on every path.
      ReleaseConnection( conn );
    }
  }


  /// <summary>
  /// Reads one object's details through output parameters. If the object is not found, isFound
  /// stays false and sObject stays an empty record.
  /// </summary>
  public void ObjectGetDetails( string id,
                                out bool isFound,
                                out ObjectRecord sObject )
  {
    OracleConnection conn;
    OracleCommand cmd;

    LogCallerIfDebugEnabled();

    // Check logical plausibility of input parameter

    ArgumentValidator.CheckString( "id", id, true );

    // Both out values are set before any exit, so an early return or a failed lookup leaves a
    // defined result.
    isFound = false;
    sObject = new ObjectRecord();

    int num;

    // Unlike the other methods, an id that is not numeric is not an error here; the method just
    // returns without a record and never opens a connection.
    if( !DbConversions.TryParseId( id, out num ) )
    {
      return;
    }

    // Open connection
    conn = GetConnection();

    try
    {
      cmd = CreateProcedureCommand( conn, "spdm_procs.up_spdm_obj_getdetail" );

      // The input parameter is kept as well, because its value is read back later for ObjId.
      OracleParameter paIdOut       = AddInputParameter2( cmd,
                                          "p_id"        ,
                                          IdParam , num );
      OracleParameter paTypeIdOut   = AddOutputParameter2( cmd,
                                          "p_objtypeid" ,
                                          IdParam );
      OracleParameter paFolderIdOut = AddOutputParameter2( cmd,
                                          "p_folderid"  ,
                                          IdParam );
      // The name output decides below whether the object exists.
      OracleParameter paNameOut     = AddOutputParameter2( cmd,
                                          "p_name"      ,
                                          BinarySpec256);
      OracleParameter paDescrOut    = AddOutputParameter2( cmd,
                                          "p_descr"     ,
                                          DescriptionParam);
      OracleParameter paCrtdByOut   = AddOutputParameter2( cmd,
                                          "p_crtd_by"   ,
                                          UserNameParam);
      OracleParameter paCrtdOnOut   = AddOutputParameter2( cmd,
                                          "p_crtd_on"   ,
                                          TimestampParam);
      OracleParameter paMdfdByOut   = AddOutputParameter2( cmd,
                                          "p_mdfd_by"   ,
                                          UserNameParam);
      OracleParameter paMdfdOnOut   = AddOutputParameter2( cmd,
                                          "p_mdfd_on"   ,
                                          TimestampParam);
      OracleParameter paLockByOut   = AddOutputParameter2( cmd,
                                          "p_lckd_by"   ,
                                          UserNameParam);
      OracleParameter paLockOnOut   = AddOutputParameter2( cmd,
                                          "p_lckd_on"   ,
                                          TimestampParam);

      // The connection is opened only after all output parameters are bound.
      OpenConnection( conn );
      cmd.ExecuteNonQuery();

      // Check whether object exists or not

      isFound = !Convert.IsDBNull( paNameOut.Value );

      // A NULL name means the procedure found no object, so every field is left at its default.
      if( isFound )
      {
        // ObjId is read back from the p_id input parameter, not from a separate output.
        sObject.ObjId       = ((Int32)paIdOut.Value).ToString( CultureInfo.InvariantCulture );
        sObject.TypeId      = ((Int32)paTypeIdOut.Value).ToString( CultureInfo.InvariantCulture );
        sObject.FolderId    = ((Int32)paFolderIdOut.Value).ToString( CultureInfo.InvariantCulture );
        // Name, creator, changer and both timestamps are cast directly, so a DBNull there would
        // throw when the object exists.
        sObject.Name        = (String)paNameOut.Value;

        // A NULL description becomes "", matching the listing methods.
        if( !Convert.IsDBNull( paDescrOut.Value ) )
        {
          sObject.Description = (String)paDescrOut.Value;
        }
        else
        {
          sObject.Description = "";
        }

        sObject.CreatedBy   = (String)paCrtdByOut.Value;
        sObject.CreatedOn   = DateConverter.ToLocalTime(
                                          (DateTime)paCrtdOnOut.Value);
        sObject.ChangedBy   = (String)paMdfdByOut.Value;
        sObject.ChangedOn   = DateConverter.ToLocalTime(
                                          (DateTime)paMdfdOnOut.Value);

        // Only this path trims trailing spaces from the lock holder's name; the listing methods
        // keep the value as read.
        if( !Convert.IsDBNull( paLockByOut.Value ) )
        {
          sObject.LockedBy    = ((String)paLockByOut.Value).TrimEnd();
        }
        else
        {
          sObject.LockedBy = "";
        }

        // An unlocked object gets DateConverter.NullDate; otherwise the lock time is converted to
        // local time.
        sObject.LockedOn    = Convert.IsDBNull( paLockOnOut.Value )
                                    ? DateConverter.NullDate
                                    : DateConverter.ToLocalTime(
                                        (DateTime)paLockOnOut.Value);
      }
    }
    catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException )
    {
      // The application's own exceptions are rethrown unchanged.
      throw;
    }
    catch( DatabaseImplException )
    {
      // Rethrow nested function exception
      throw;
    }
    catch( Exception ex )
    {
      // This read maps no specific error codes; every failure goes to the generic handler.
      DbConversions.HandleDatabaseException( ex );
    }
    finally
    {
      // The connection is released on every path.
      ReleaseConnection( conn );
    }
  }

}
