/*
 * Wraps the stored procedures of the spdm_procs package to read folder details, a folder's parent,
 * its child folders, its object count and its objects, and to create and delete objects. Each
 * method checks and parses the string ids to integers, creates a connection, builds a
 * stored-procedure command with typed input and output parameters, opens the connection, executes,
 * and maps output parameters or cursor rows into FolderRecord or ObjectRecord values with ids
 * rendered as invariant-culture strings. IceNetRuntimeException and DatabaseImplException are
 * rethrown unchanged, and any other exception goes to ModelDbMappings. ObjectCreate and
 * ObjectDelete first offer that exception to handlers for specific Oracle error codes. Each method
 * releases its connection in a finally block, and the two write methods call
 * RequireActiveTransaction before touching the database.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Globalization;

namespace App.Data
{
  public partial class OracleDatabase : IDatabase, ICommandFactory
  {
    /// <summary>
    /// Reads the details of a folder.
    /// </summary>
    public void FolderGetDetails( 
             string  id       ,
         out bool    isFound  ,
         out FolderRecord  sFolder
      )
    { // FolderGetDetails
      TraceCaller();
      ArgumentChecker.RequireArgument( "id", id, true );

      // Both outputs are set before parsing because C# requires out parameters to be assigned on
      // every return path, including the early return just below.
      isFound   = false;
      sFolder   = default(FolderRecord);

      int folderId;

      // An id that does not parse as an integer is reported as not found (isFound false, default
      // record) without opening a connection, rather than raising an error.
      if( ! ModelDbMappings.TryParseInt( id, out folderId ))
        return;

      // The connection is created outside the try so that the finally block can always reach it
      // for release.
      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_folder_getdetail" );
        // pId is kept because the returned Id is read back from this input parameter, so it is the
        // invariant-culture form of the parsed integer, not the caller's original string.
        OracleParameter pId = AddInputParameter( myCommand, "p_id" , IdParam, folderId );
        OracleParameter pName = AddOutputParameter( myCommand, "p_name" , ColumnDefinition04 );
        OracleParameter pDescr = AddOutputParameter( myCommand, "p_descr" , DescriptionParam );
        OracleParameter pCrtdBy = AddOutputParameter( myCommand, "p_crtd_by" , NameParam2 );
        OracleParameter pCrtdOn = AddOutputParameter( myCommand, "p_crtd_on" , DateParam );
        OracleParameter pMdfdBy = AddOutputParameter( myCommand, "p_mdfd_by" , NameParam2 );
        OracleParameter pMdfdOn = AddOutputParameter( myCommand, "p_mdfd_on" , DateParam );

        OpenConnectionInternal( conn );
        myCommand.ExecuteNonQuery();

        // Whether the folder exists is judged only by p_name being DBNull. The other outputs are
        // cast without null checks, so the procedure must fill them whenever it returns a name, or
        // the casts throw into the generic catch below.
        isFound = ! Convert.IsDBNull( pName.Value );
        if( isFound )
        {
          sFolder.Id            = ((int)pId.Value).ToString( CultureInfo.InvariantCulture );
          sFolder.Name          = (string)        pName.Value;
          // A null description becomes an empty string, so callers get "" instead of null for this
          // field.
          sFolder.Description   = Convert.IsDBNull( pDescr.Value ) ? ""
                                : (string)        pDescr.Value;
          sFolder.CreatedBy     = (string)        pCrtdBy.Value;
          sFolder.CreatedOn     = DateConverter.NormalizeDate((DateTime)	pCrtdOn.Value);

          sFolder.ChangedBy     = (string)        pMdfdBy.Value;
          sFolder.ChangedOn     = DateConverter.NormalizeDate((DateTime)	pMdfdOn.Value);
        }
      }
      catch( IceNetRuntimeException )
      {
        // Bare throw keeps the original stack. These specific catches must stay ahead of
        // catch(Exception), which would otherwise take them too.
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        // If this handler returns instead of throwing, the outputs keep whatever was assigned
        // before the failure, which may be a partly filled record with isFound already true.
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        // Runs on success, on the early rethrows and after the generic handler, so the connection
        // is released on every path once created.
        ReleaseConnectionInternal( conn );
      }
    } // FolderGetDetails

    /// <summary>
    /// Reads the parent of a folder.
    /// </summary>
    public void FolderGetParent(
                    string  id            ,
                out bool    isFound       ,
                out FolderRecord  sParentFolder
      )
    {// FolderGetParent
      TraceCaller();
      ArgumentChecker.RequireArgument( "id", id, true );

      isFound   = false;
      sParentFolder   = default(FolderRecord);

      int folderId;

      if( ! ModelDbMappings.TryParseInt( id, out folderId ))
        return;

      OracleConnection conn = CreateConnection();
      try
      {
        // Unlike FolderGetDetails, the input parameter is not kept: the parent's id comes from the
        // separate output p_parentid.
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_folder_get_parent" );
        AddInputParameter( myCommand, "p_id" , IdParam, folderId );
        OracleParameter pId = AddOutputParameter( myCommand, "p_parentid" , IdParam );
        OracleParameter pName = AddOutputParameter( myCommand, "p_parentname" , ColumnDefinition04 );
        OracleParameter pDescr = AddOutputParameter( myCommand, "p_parentdescr" , DescriptionParam );
        OracleParameter pCrtdBy = AddOutputParameter( myCommand, "p_parentcrtd_by" , NameParam2 );
        OracleParameter pCrtdOn = AddOutputParameter( myCommand, "p_parentcrtd_on" , DateParam );
        OracleParameter pMdfdBy = AddOutputParameter( myCommand, "p_parentmdfd_by" , NameParam2 );
        OracleParameter pMdfdOn = AddOutputParameter( myCommand, "p_parentmdfd_on" , DateParam );

        OpenConnectionInternal( conn );
        myCommand.ExecuteNonQuery();

        // As with the details read, a DBNull parent name is the only signal for "no parent found",
        // and the remaining outputs are then left at their defaults.
        isFound = ! Convert.IsDBNull( pName.Value );
        if( isFound )
        {
          sParentFolder.Id            = ((int)pId.Value).ToString( CultureInfo.InvariantCulture );
          sParentFolder.Name          = (string)        pName.Value;
          sParentFolder.Description   = Convert.IsDBNull( pDescr.Value ) ? ""
                                  : (string)        pDescr.Value;
          sParentFolder.CreatedBy     = (string)        pCrtdBy.Value;
          sParentFolder.CreatedOn     = DateConverter.NormalizeDate((DateTime)	pCrtdOn.Value);

          sParentFolder.ChangedBy     = (string)        pMdfdBy.Value;
          sParentFolder.ChangedOn     = DateConverter.NormalizeDate((DateTime)	pMdfdOn.Value);
        }
      }
      catch( IceNetRuntimeException )
      {
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        ReleaseConnectionInternal( conn );
      }
    } // FolderGetParent

    /// <summary>
    /// Reads the child folders of a folder.
    /// </summary>
    public void FolderGetChildren(
                    string  id            ,
                out FolderRecord[]  aChildFolders
      )
    {// FolderGetChildren
      TraceCaller();
      ArgumentChecker.RequireArgument( "id", id, true );

      // An unparseable id is passed to ParseIntOrNotify with the NonNullCheck handler, not
      // answered with the quiet not-found return used by the details and parent reads.
      int folderId = ModelDbMappings.ParseIntOrNotify( id, new ModelDbMappings.NotFoundHandler( ArgumentChecker.NonNullCheck ));

      // The list is created before the try so the array assignment after finally always has a
      // list, even if no row is read.
      List<FolderRecord> alChildFolders = new List<FolderRecord>();

      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_folder_get_children" );
        AddInputParameter( myCommand, "p_id" , IdParam, folderId );
        // The rows come back through the io_cursor ref-cursor output parameter, which
        // ExecuteReader exposes as the reader below.
        AddOutputParameter( myCommand, "io_cursor" , CursorParam );

        OpenConnectionInternal( conn );
        // The using block disposes the reader before the finally block releases the connection.
        using( OracleDataReader myReader = myCommand.ExecuteReader() )
        { // using
          while (myReader.Read())
          { // while
            FolderRecord  folder = default(FolderRecord);

            // Columns are read by ordinal: 0 id, 1 name, 2 description (nullable), 3 creator, 4
            // creation date, 5 modifier, 6 modification date. The procedure's cursor must keep
            // this order.
            folder.Id            = myReader.GetInt32 (  0 ).ToString( CultureInfo.InvariantCulture );
            folder.Name          = myReader.GetString(  1 );
            folder.Description   = myReader.IsDBNull (  2 ) ? "" : myReader.GetString(  2 );
            folder.CreatedBy     = myReader.GetString(  3 );
            folder.CreatedOn     = DateConverter.NormalizeDate(myReader.GetDateTime(  4 ));
            folder.ChangedBy     = myReader.GetString(  5 );
            folder.ChangedOn     = DateConverter.NormalizeDate(myReader.GetDateTime(  6 ));

            alChildFolders.Add( folder );
          } // while
        } // using
      }
      catch( IceNetRuntimeException )
      {
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        ReleaseConnectionInternal( conn );
      }

      // Assigned after the try/finally, so if the generic handler returns rather than throws, the
      // caller still gets a non-null array holding the rows read so far.
      aChildFolders = alChildFolders.ToArray();
    } // FolderGetChildren

    /// <summary>
    /// Reads the number of objects in a folder.
    /// </summary>
    public void FolderGetObjsCount(
                    string  id          ,
                out int     count
      )
    {// FolderGetObjsCount
      TraceCaller();
      ArgumentChecker.RequireArgument( "id", id, true );

      int folderId = ModelDbMappings.ParseIntOrNotify( id, new ModelDbMappings.NotFoundHandler( ArgumentChecker.NonNullCheck ));

      // count stays -1 unless the procedure's value is actually read, for example when the generic
      // handler returns without throwing.
      count = -1;

      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_folder_getobjscount" );
        AddInputParameter( myCommand, "p_id" , IdParam, folderId );
        OracleParameter pCount = AddOutputParameter( myCommand, "p_count" , CountParam );

        OpenConnectionInternal( conn );
        myCommand.ExecuteNonQuery();
        // A DBNull p_count would fail this unboxing cast and land in the generic catch, leaving
        // count at -1.
        count = (int)pCount.Value;
      }
      catch( IceNetRuntimeException )
      {
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        ReleaseConnectionInternal( conn );
      }
    } // FolderGetObjsCount

    /// <summary>
    /// Reads the objects of a folder.
    /// </summary>
    public void FolderGetObjs(
                  string  id          ,
                  int     maxCount    ,
                  out ObjectRecord[]  aObjects
      )
    {// FolderGetObjs
      TraceCaller();
      ArgumentChecker.RequireArgument( "id", id, true );

      int folderId = ModelDbMappings.ParseIntOrNotify( id, new ModelDbMappings.NotFoundHandler( ArgumentChecker.NonNullCheck ));

      List<ObjectRecord> alObjects  = new List<ObjectRecord>();

      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_folder_getobjs" );
        AddInputParameter( myCommand, "p_id" , IdParam, folderId );
        // maxCount is passed through unchecked; how the procedure treats zero or negative values
        // is decided in the database.
        AddInputParameter( myCommand, "p_max_count" , CountParam, maxCount );
        AddOutputParameter( myCommand, "io_cursor" , CursorParam );

        OpenConnectionInternal( conn );
        using( OracleDataReader myReader = myCommand.ExecuteReader() )
        { // using
          while (myReader.Read())
          { // while
            ObjectRecord  obj = default(ObjectRecord);

            // Cursor layout: 0 object id, 1 type id, 2 folder id, 3 name, 4 description, 5–8
            // creator/created/modifier/modified, 9 lock owner, 10 lock date. FolderGetObjsByType
            // reads the same layout, so the two must change together.
            obj.ObjId         = myReader.GetInt32 (  0 ).ToString( CultureInfo.InvariantCulture );
            obj.TypeId        = myReader.GetInt32 (  1 ).ToString( CultureInfo.InvariantCulture );
            obj.FolderId      = myReader.GetInt32 (  2 ).ToString( CultureInfo.InvariantCulture );
            obj.Name          = myReader.GetString(  3 );
            obj.Description   = myReader.IsDBNull ( 4 ) ? "" : myReader.GetString(  4 );
            obj.CreatedBy     = myReader.GetString(  5 );
            obj.CreatedOn     = DateConverter.NormalizeDate(myReader.GetDateTime(  6 ));
            obj.ChangedBy     = myReader.GetString(  7 );
            obj.ChangedOn     = DateConverter.NormalizeDate(myReader.GetDateTime(  8 ));
            // An unlocked object has null lock columns, which map to an empty LockedBy and
            // DateConverter.NullDate, so ObjectRecord never carries nulls for them.
            obj.LockedBy      = myReader.IsDBNull ( 9 ) ? "" : myReader.GetString(  9  );
            obj.LockedOn      = myReader.IsDBNull ( 10) ? DateConverter.NullDate : DateConverter.NormalizeDate( myReader.GetDateTime(  10 ));

            alObjects.Add( obj );
          } // while
        } // using
      }
      catch( IceNetRuntimeException )
      {
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        ReleaseConnectionInternal( conn );
      }

      // Transfer to array and return
      aObjects = alObjects.ToArray();
    } // FolderGetObjs

    /// <summary>
    /// Reads the objects of a folder that have the given type.
    /// </summary>
    public void FolderGetObjsByType(
                  string  id           ,
                  string objTypeId        ,
                  bool  inclSubtypes    ,
                  int    maxCount         ,
                  out ObjectRecord[]  aObjects
      )
    {// FolderGetObjsByType
      TraceCaller();
      ArgumentChecker.RequireArgument( "id"       , id      , true );
      ArgumentChecker.RequireArgument( "objTypeId", objTypeId, true );
      ExecutePreCommitAction( AccessMode.Read );

      int folderId  = ModelDbMappings.ParseIntOrNotify( id, new ModelDbMappings.NotFoundHandler( ArgumentChecker.NonNullCheck ));
      // The type id is parsed with its own ObjTypeIdFormat handler, so a malformed type id is
      // handled separately from a malformed folder id.
      int ntypeId   = ModelDbMappings.ParseIntOrNotify( objTypeId, new ModelDbMappings.NotFoundHandler( ArgumentChecker.ObjTypeIdFormat ));

      List<ObjectRecord> alObjects  = new List<ObjectRecord>();

      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_folder_getobjs_bytype" );
        AddInputParameter( myCommand, "p_id" , IdParam, folderId );
        AddInputParameter( myCommand, "p_otid" , IdParam, ntypeId );
        // The boolean is sent as a numeric flag: true becomes 1 and false becomes 0.
        AddInputParameter( myCommand, "p_incl_subtypes" , FlagParam, inclSubtypes ? 1 : 0 );
        AddInputParameter( myCommand, "p_max_count" , CountParam, maxCount );
        AddOutputParameter( myCommand, "io_cursor" , CursorParam );

        OpenConnectionInternal( conn );
        using( OracleDataReader myReader = myCommand.ExecuteReader() )
        { // using
          while (myReader.Read())
          { // while
            ObjectRecord  obj = default(ObjectRecord);

            // Same column ordinals as in FolderGetObjs.
            obj.ObjId         = myReader.GetInt32 (  0 ).ToString( CultureInfo.InvariantCulture );
            obj.TypeId        = myReader.GetInt32 (  1 ).ToString( CultureInfo.InvariantCulture );
            obj.FolderId      = myReader.GetInt32 (  2 ).ToString( CultureInfo.InvariantCulture );
            obj.Name          = myReader.GetString(  3 );
            obj.Description   = myReader.IsDBNull ( 4 ) ? "" : myReader.GetString(  4 );
            obj.CreatedBy     = myReader.GetString(  5 );
            obj.CreatedOn     = DateConverter.NormalizeDate(myReader.GetDateTime(  6 ));
            obj.ChangedBy     = myReader.GetString(  7 );
            obj.ChangedOn     = DateConverter.NormalizeDate(myReader.GetDateTime(  8 ));
            obj.LockedBy      = myReader.IsDBNull ( 9 ) ? "" : myReader.GetString(  9  );
            obj.LockedOn      = myReader.IsDBNull ( 10) ? DateConverter.NullDate : DateConverter.NormalizeDate( myReader.GetDateTime(  10 ));

            alObjects.Add( obj );
          } // while
        } // using
      }
      catch( IceNetRuntimeException )
      {
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        ReleaseConnectionInternal( conn );
      }

      // Transfer to array and return
      aObjects = alObjects.ToArray();
    } // FolderGetObjsByType

    /// <summary>
    /// Reads the root folders.
    /// </summary>
    /// <param name="sRootFolders">The root folders.</param>
    public void FolderGetRoots( out FolderRecord[]  sRootFolders )
    {  // Folder_GetRoots
      // Root folders are read as the children of id "0", so this depends on
      // up_spdm_folder_get_children returning the top-level folders for that id.
      FolderGetChildren( "0", out sRootFolders );
    }  // Folder_GetRoots

    /// <summary>
    /// Creates an object in a folder.
    /// </summary>
    public void ObjectCreate(
                    string folderId      ,
                    string objTypeId,
                    string name        ,
                    string description ,
                    out string  id
      )
    { // ObjectCreate
      // The context is filled with the raw folder and type id strings before any check, so the
      // failure handlers below can report them. Name and description are not stored in it.
      ObjectCreateContext context = new ObjectCreateContext();
      context.Owner     = this;
      context.FolderId  = folderId;
      context.ObjTypeId = objTypeId;

      TraceCaller();
      ArgumentChecker.RequireArgument( "folderId", folderId    , true );
      ArgumentChecker.RequireArgument( "objTypeId", objTypeId, true );
      ArgumentChecker.RequireArgument( "name", name, true );
      ArgumentChecker.RequireArgument( "description", (object)description );

      // Creation is only allowed inside an active transaction. This check runs before the ids are
      // parsed or a connection is made.
      RequireActiveTransaction();

      int nFolderId = ModelDbMappings.ParseIntOrNotify( folderId, new ModelDbMappings.NotFoundHandler( ArgumentChecker.NonNullCheck ));
      int nObjTypeId = ModelDbMappings.ParseIntOrNotify( objTypeId, new ModelDbMappings.NotFoundHandler( ArgumentChecker.ObjTypeIdFormat ));

      // id starts empty so that it is still "" if the generic handler returns without throwing.
      id = "";

      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_obj_create" );
        AddInputParameter( myCommand, "p_objtypeid" , IdParam, nObjTypeId );
        AddInputParameter( myCommand, "p_folderid" , IdParam, nFolderId );
        AddInputParameter( myCommand, "p_name" , ColumnDefinition04, name);
        AddInputParameter( myCommand, "p_descr" , DescriptionParam, description );
        // The creating user and timestamp come from Session2, not from the caller's arguments.
        AddInputParameter( myCommand, "p_userid" , IdParam, Session2.UserId );
        AddInputParameter( myCommand, "p_timestamp" , DateParam, Session2.Timestamp );
        // The new object's id is assigned by the procedure and returned through this output, then
        // converted to an invariant-culture string after execution.
        OracleParameter pId = AddOutputParameter( myCommand, "p_id" , IdParam );

        OpenConnectionInternal( conn );
        myCommand.ExecuteNonQuery();
        id = ((int)pId.Value).ToString( CultureInfo.InvariantCulture );
      }
      catch( IceNetRuntimeException )
      {
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        // The failure object bundles the request context and the caught exception for the
        // code-specific error actions.
        ObjectCreateFailure failure = new ObjectCreateFailure();
        failure.Request    = context;
        failure.Exception2 = exc;

        // Each known Oracle error code is paired with its own action, and all three are tried
        // before the generic HandleDatabaseException fallback. Any new code mapping belongs above
        // that last call.
        ModelDbMappings.HandleOracleError( exc, ErrorCode20066, new ModelDbMappings.ErrorAction( failure.HandleError20066 ));
        ModelDbMappings.HandleOracleError( exc, ErrorCode20025, new ModelDbMappings.ErrorAction( failure.HandleError20025 ));
        ModelDbMappings.HandleOracleError( exc, ErrorCode20006, new ModelDbMappings.ErrorAction( failure.HandleError20006 ));
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        ReleaseConnectionInternal( conn );
      }
    } // ObjectCreate

    /// <summary>
    /// Deletes an object.
    /// </summary>
    /// <param name="id">The id of the object.</param>
    public void ObjectDelete( string id )
    { // ObjectDelete
      // The context records the id string as given, before validation, for use by the not-found
      // handler.
      ObjectDeleteContext context = new ObjectDeleteContext();
      context.ObjectId = id;

      TraceCaller();
      ArgumentChecker.RequireArgument( "id", id, true );

      RequireActiveTransaction();

      // An unparseable object id goes to the IdPattern handler, unlike the folder reads, which use
      // NonNullCheck.
      int objId = ModelDbMappings.ParseIntOrNotify( id, new ModelDbMappings.NotFoundHandler( ArgumentChecker.IdPattern ));

      OracleConnection conn = CreateConnection();
      try
      {
        OracleCommand myCommand = CreateStoredProcedureCommand( conn, "spdm_procs.up_spdm_obj_delete" );
        AddInputParameter( myCommand, "p_id" , IdParam, objId );

        OpenConnectionInternal( conn );
        myCommand.ExecuteNonQuery();
      }
      catch( IceNetRuntimeException )
      {
        throw;
      }
      catch( DatabaseImplException )
      {
        throw;
      }
      catch( Exception exc )
      {
        ObjectDeleteFailure failure = new ObjectDeleteFailure();
        failure.Request    = context;
        failure.Exception2 = exc;

        // The Oracle object-not-found code is routed to HandleObjectNotFound before the generic
        // handling.
        ModelDbMappings.HandleOracleError( exc, ObjectNotFoundCode, new ModelDbMappings.ErrorAction( failure.HandleObjectNotFound ));
        ModelDbMappings.HandleDatabaseException( exc );
      }
      finally
      {
        ReleaseConnectionInternal( conn );
      }
    } // ObjectDelete
  } // The class
} // The namespace
