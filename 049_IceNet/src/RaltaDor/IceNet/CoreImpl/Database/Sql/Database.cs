/*
 * Maps meta-model calls for attribute definitions and relationship types onto stored procedures of
 * a SQL Server database through Microsoft.Data.SqlClient. The public methods share one pattern:
 * check preconditions, parse any string ids to Int32, create a connection with SqlConnect, build
 * the command and its parameters with CommandCreate and CommandParameterAdd, open the connection
 * with SqlConnectionOpen, execute, and hand the connection to SqlDisconnect in a finally block.
 * Results come back through parameters read after ExecuteNonQuery or through a SqlDataReader.
 * IceNetRuntimeException and DatabaseImplException pass through unchanged. Any other exception may
 * first be matched against stored procedure error codes and is then handed to
 * Assertion.NavigationalDatabaseExceptionDetected.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        #region --- Public methods ---------------------------------------------

        #region --- Meta model -------------------------------------------------

        public void ObjTypeGetAttrDef( string         attrDefId,
                                    out bool              isFound,
                                    out ObjAttrDefRecord  sAttrDef )
        {
            #region --- Preconditions --- 

            // Only attrDefId is checked because this is a read, so unlike the create, update and
            // delete methods no writeable check follows.
            this.PrecondCheckIsInitialised();
            PreconditionsCheck.isEmptyString( "attrDefId", attrDefId, true );

            #endregion

            // Both out values are set before anything can return, so the early return on an
            // unparseable id leaves isFound false and an empty record.
            isFound  = false;
            sAttrDef = new ObjAttrDefRecord();
            Int32 attrDefIdInt;
            // An id that does not parse as Int32, for example "abc", is reported as not found
            // rather than raised as an error, and SqlConnect is never reached for it.
            if( !Assertion.IdTryParse( attrDefId, out attrDefIdInt ) ) return;
            
            
            //
            // stored procedure in and out parameters
            //
            SqlConnection sdmConnection = this.SqlConnect();
            // SqlConnect runs before the try, so a failure there escapes these handlers and the
            // finally; only the work after it is covered by SqlDisconnect.
            try
            {

                // Only @adid is given a value. The other parameters are added without one and read
                // back after execution, so each name here must match a parameter of the procedure.
                // @at_id feeds both AttrTypeId and AttrType.Id.
                SqlCommand     myCommand = this.CommandCreate( sdmConnection, "up_spdm_objtype_attrdef_getdetail" );
                SqlParameter   pAdId  = this.CommandParameterAdd( myCommand, "@adid",         xsbynebqtoqi, attrDefIdInt);
                SqlParameter   pObjId  = this.CommandParameterAdd( myCommand, "@objtypeid",   xsbynebqtoqi); 
                SqlParameter   pName  = this.CommandParameterAdd( myCommand, "@name",       xsbynebqtoqj ); 
                SqlParameter   pDisp  = this.CommandParameterAdd( myCommand, "@dispname",      xsbynebqtoqk ); 
                SqlParameter   pDescr = this.CommandParameterAdd( myCommand, "@descr",         xsbynebqtoqm ); 
                SqlParameter   pStTp  = this.CommandParameterAdd( myCommand, "@storagetype",  xsbynebqtoqv );
                SqlParameter   pIndex = this.CommandParameterAdd( myCommand, "@indexed",      xsbynebqtorr );
                SqlParameter   pPos   = this.CommandParameterAdd( myCommand, "@pos",          xsbynebqtorj );
                SqlParameter   pAtId  = this.CommandParameterAdd( myCommand, "@at_id",        xsbynebqtoqi );
                SqlParameter   pAtNm  = this.CommandParameterAdd( myCommand, "@at_name",      xsbynebqtoqj );
                SqlParameter   pAtDi  = this.CommandParameterAdd( myCommand, "@at_dispname",  xsbynebqtoqk );
                SqlParameter   pAtDe  = this.CommandParameterAdd( myCommand, "@at_descr",     xsbynebqtoqm );
                SqlParameter   pAtTp  = this.CommandParameterAdd( myCommand, "@at_valtype",   xsbynebqtoqs );
                SqlParameter   pAtUm  = this.CommandParameterAdd( myCommand, "@at_uom",       xsbynebqtoqt );
                SqlParameter   pAtRn  = this.CommandParameterAdd( myCommand, "@at_rangespec", xsbynebqtoqu );
                SqlParameter   pAtPkId = this.CommandParameterAdd( myCommand, "@at_packid",   xsbynebqtoqi );
                
                this.SqlConnectionOpen( sdmConnection );
                
                myCommand.ExecuteNonQuery();                

                // A DBNull in @name is taken to mean no such attribute definition, and the other
                // values are cast only when it is non-null.
                isFound = !Convert.IsDBNull(pName.Value);
                if( isFound ) 
                {
                    // Integer ids are turned into strings with the invariant culture, as every id
                    // leaving this class is, so callers can pass them back to the Int32 parsing in
                    // the other methods.
                    sAttrDef.Id          = ((Int32)pAdId.Value).ToString(CultureInfo.InvariantCulture); 
                    sAttrDef.ObjTypeId   = ((Int32)pObjId.Value).ToString(CultureInfo.InvariantCulture); 
                    sAttrDef.AttrTypeId  = ((Int32)pAtId.Value).ToString(CultureInfo.InvariantCulture); 
                    sAttrDef.Name        = (String) pName.Value;
                    sAttrDef.DisplayName = (String) pDisp.Value;
                    sAttrDef.Description = (String) pDescr.Value;
                    // Trailing spaces are stripped before Assertion.ObjStorageTp maps the stored
                    // text; the value type text below is trimmed the same way before
                    // Assertion.ValueTp.
                    sAttrDef.StorageType = Assertion.ObjStorageTp(((String)pStTp.Value).TrimEnd());
                    sAttrDef.IsIndexed   = (Boolean)pIndex.Value;
                    sAttrDef.Position    = (Int32)  pPos.Value;
                    
                    sAttrDef.AttrType.Id          = ((Int32)pAtId.Value).ToString(CultureInfo.InvariantCulture); 
                    sAttrDef.AttrType.Name        = (String) pAtNm.Value;
                    sAttrDef.AttrType.DisplayName = (String) pAtDi.Value;
                    sAttrDef.AttrType.Description = (String) pAtDe.Value;
                    sAttrDef.AttrType.ValueType   = Assertion.ValueTp(((String)pAtTp.Value).TrimEnd());
                    sAttrDef.AttrType.Uom         = (String) pAtUm.Value;
                    sAttrDef.AttrType.RangeSpec   = (String) pAtRn.Value;
                    sAttrDef.AttrType.PackageId   = ((Int32)pAtPkId.Value).ToString(CultureInfo.InvariantCulture);
                }
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // Reached for any exception other than the two rethrown types, including a failed
                // cast of a read-back value. If NavigationalDatabaseExceptionDetected returns, the
                // method returns with whatever out values were set so far.
                Assertion.NavigationalDatabaseExceptionDetected( ex );
                return;
            }
            finally
            {
                // Runs on every exit from the try, rethrows included, so the connection from
                // SqlConnect is passed to SqlDisconnect on each of those paths.
                this.SqlDisconnect( sdmConnection );
            }
        }

        /// <summary>
        /// Runs up_spdm_objtypecache_generate with no parameters and no result. It requires the
        /// database to be both initialised and writeable.
        /// </summary>
        public void __UnitTestCreateObjTypeCache()
        {
            #region +++ Preconditions +++
            this.PrecondCheckIsInitialised();
            this.PrecondCheckIsWriteable();
            #endregion

            SqlConnection connection = this.SqlConnect();
            try
            {
                SqlCommand command = this.CommandCreate( connection, "up_spdm_objtypecache_generate" );
                this.SqlConnectionOpen( connection );
                // The timeout is applied after opening and before executing. In this class only
                // this call, RelTypeDelete and RelTypeDeleteRole set one through
                // CommandSetTimeout.
                this.CommandSetTimeout( command );

                command.ExecuteNonQuery();
                return;
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception _ex )
            {
                Assertion.NavigationalDatabaseExceptionDetected( _ex );
                return;
            }
            finally
            {
                this.SqlDisconnect( connection );
            }
        }


        #endregion --- Meta model ----------------------------------------------

        #region --- Relation management --- ------------------------------------

        public void RelTypeCreate( String     name, 
                                   String     displayName, 
                                   String     description,
                                   String     descriptionFrom,
                                   String     descriptionTo,
                                   Cardinality  cardinalityFrom,
                                   Cardinality  cardinalityTo,
                                   Boolean    isOrderedFrom,
                                   Boolean    isOrderedTo,
                                   String     packageId,
                                   Boolean    isExtended,
                                   out String id         )
        {
            #region --- Preconditions --- 
            this.PrecondCheckIsInitialised();
            // name, displayName and packageId go through isEmptyString, while description,
            // descriptionFrom and descriptionTo only go through isNull.
            PreconditionsCheck.isEmptyString( "name", name, true );
            PreconditionsCheck.isEmptyString( "displayName", displayName, true );
            PreconditionsCheck.isNull( "description", description );
            PreconditionsCheck.isNull( "descrFrom", descriptionFrom );
            PreconditionsCheck.isNull( "descrTo", descriptionTo );
            PreconditionsCheck.isEmptyString( "packageId", packageId, true ); 
            // The writeable check comes after the argument checks, so a bad argument is reported
            // before a read-only state is.
            this.PrecondCheckIsWriteable();
            #endregion

            // Set first so the out value is assigned on every path, including a return from the
            // general catch, where it stays empty.
            id = ""; // out initialisation

            // Parsing happens before SqlConnect, so a package id that is not an Int32 is dealt
            // with before any connection is made.
            Int32 packId = Assertion.IdParse( packageId, PreconditionsCheck.invalidPackageId );

            
            //
            // stored procedure in and out parameters
            //
            SqlConnection sdmConnection = this.SqlConnect();
            try
            {
                SqlCommand command = this.CommandCreate( sdmConnection, "up_spdm_reltype_create" );                
                SqlParameter pInputName  = this.CommandParameterAdd( command, "@name",       xsbynebqtoqj, name ); 
                SqlParameter pInputDisp  = this.CommandParameterAdd( command, "@dispname",   xsbynebqtoqk, displayName ); 
                SqlParameter pInputDesc  = this.CommandParameterAdd( command, "@descr",      xsbynebqtoqm, description );
                SqlParameter pInputDesT  = this.CommandParameterAdd( command, "@roledescr_from", xsbynebqtoqp, descriptionFrom );
                SqlParameter pInputDesF  = this.CommandParameterAdd( command, "@roledescr_to",     xsbynebqtoqp, descriptionTo );
                // Cardinality values are sent as strings from Assertion.CardinalityToStr, and
                // RelTypeGetList turns the stored text back with Assertion.CardinalityFromStr.
                SqlParameter pInputCardF = this.CommandParameterAdd( command, "@card_from",  xsbynebqtoqr,
                                                                     Assertion.CardinalityToStr(cardinalityFrom) );
                SqlParameter pInputCardT = this.CommandParameterAdd( command, "@card_to",    xsbynebqtoqr,
                                                                     Assertion.CardinalityToStr(cardinalityTo));
                SqlParameter pInputOrdeF = this.CommandParameterAdd( command, "@ordered_from", xsbynebqtorr, isOrderedFrom );
                SqlParameter pInputOrdeT = this.CommandParameterAdd( command, "@ordered_to", xsbynebqtorr, isOrderedTo );
                SqlParameter pInputPkid  = this.CommandParameterAdd( command, "@packid",     xsbynebqtoqi,
                                                                     packId );
                SqlParameter pInputExte  = this.CommandParameterAdd( command, "@extended",   xsbynebqtorr, isExtended );
                // @id gets no input value and is read after execution as the id of the new
                // relationship type.
                SqlParameter pOutputId   = this.CommandParameterAdd( command, "@id",         xsbynebqtoqi );
                this.SqlConnectionOpen( sdmConnection );
                
                command.ExecuteNonQuery();

                // The new id is returned as an invariant-culture string, matching the ids that
                // RelTypeGetList hands out.
                id = ((Int32)pOutputId.Value).ToString(CultureInfo.InvariantCulture);
                return;
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // Error codes are tried in order against the caught exception, so the package
                // check comes before the duplicate-name check. Each exception is passed as a
                // lambda over the caller's original arguments, which leaves building it to
                // Assertion.CommandException.
                Assertion.CommandException( ex, "PDTX_SCM_PACKG_NEX", () => PackageNotExistsExceptionCreate( packageId, ex ) );
                Assertion.CommandException( ex, "PDTX_SCM_RELTP_AEX", () => RelTypeAlreadyExistsExceptionCreate( name, ex ) );
                Assertion.NavigationalDatabaseExceptionDetected( ex );
                return;
            }
            finally
            {
                this.SqlDisconnect( sdmConnection );
            }
        }


        /// <summary>
        /// Deletes a relationship type by id through up_spdm_reltype_delete.
        /// </summary>
        public void RelTypeDelete( String id ) 
        {
            #region --- Preconditions --- 
            this.PrecondCheckIsInitialised();
            PreconditionsCheck.isEmptyString( "id", id, true );
            this.PrecondCheckIsWriteable();
            #endregion

            // Parsed before connecting. The original string id, not the parsed Int32, is what goes
            // into the not-exists exception below.
            Int32 typeId = Assertion.IdParse( id, PreconditionsCheck.invalidRelTypeId );

            
            //
            // stored procedure in and out parameters
            //
            SqlConnection connection = this.SqlConnect();
            try
            {
                SqlCommand command = this.CommandCreate( connection, "up_spdm_reltype_delete" );
                SqlParameter pInputTypeId  = this.CommandParameterAdd( command, "@id", 
                                                                        xsbynebqtoqi,
                                                                        typeId );
                                                                                                
                this.SqlConnectionOpen( connection );

                // Uses the same timeout helper as the cache generation call, set after the
                // connection is opened.
                this.CommandSetTimeout( command );
                command.ExecuteNonQuery();
                return;
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // Only the not-exists code is mapped for a delete, and any other failure goes
                // straight to NavigationalDatabaseExceptionDetected.
                Assertion.CommandException( ex, "PDTX_SCM_RELTP_NEX", () => RelTypeDoesNotExistExceptionCreate( id, ex ) );
                Assertion.NavigationalDatabaseExceptionDetected( ex );
                return;
            }
            finally
            {
                this.SqlDisconnect( connection );
            }
        }

      
        /// <summary>
        /// Overwrites the name, descriptions, cardinalities, ordering and extended flags of an
        /// existing relationship type. The package is not among the parameters;
        /// RelTypeMoveToPackage handles that.
        /// </summary>
        public void RelTypeUpdate( String     id,
                                   String     name,
                                    String    displayName, 
                                    String    description,
                                    String    descrFrom,
                                    String    descrTo,
                                   Cardinality cardFrom,
                                   Cardinality cardTo, 
                                   Boolean   isOrderedFrom,
                                   Boolean   isOrderedTo,
                                   Boolean   isExtended )
        {
            #region --- Preconditions --- 
            this.PrecondCheckIsInitialised();
            PreconditionsCheck.isEmptyString( "id", id, true );
            PreconditionsCheck.isEmptyString( "name", name, true );
            PreconditionsCheck.isEmptyString( "displayName", displayName, true );
            PreconditionsCheck.isNull( "description", description );
            PreconditionsCheck.isNull( "descrFrom", descrFrom );
            PreconditionsCheck.isNull( "descrTo", descrTo ); 
            this.PrecondCheckIsWriteable();
            #endregion

            // Uses the same Int32 parsing as RelTypeDelete, with invalidRelTypeId handed to
            // Assertion.IdParse.
            Int32 reltypeId = Assertion.IdParse( id, PreconditionsCheck.invalidRelTypeId );
            

            //
            // stored procedure in and out parameters
            //
            SqlConnection connection = this.SqlConnect();
            try
            {                
                SqlCommand command = this.CommandCreate( connection, "up_spdm_reltype_update" );
                SqlParameter pInputTypeId  = this.CommandParameterAdd( command, "@id",  xsbynebqtoqi,  reltypeId );
                SqlParameter pInputName  = this.CommandParameterAdd( command, "@name",
                                                                     xsbynebqtoqj,
                                                                     name ); 
                SqlParameter pInputDisp  = this.CommandParameterAdd( command, "@dispname", 
                                                                     xsbynebqtoqk,
                                                                     displayName ); 
                SqlParameter pInputDesc  = this.CommandParameterAdd( command, "@descr", 
                                                                     xsbynebqtoqm,
                                                                     description );
                SqlParameter pInputDesT  = this.CommandParameterAdd( command, "@roledescr_from", 
                                                                     xsbynebqtoqp,
                                                                     descrFrom );
                SqlParameter pInputDesF  = this.CommandParameterAdd( command, "@roledescr_to",   
                                                                     xsbynebqtoqp,
                                                                     descrTo );
                SqlParameter pInputCardF = this.CommandParameterAdd( command, "@card_from",  xsbynebqtoqr,
                                                                     Assertion.CardinalityToStr(cardFrom) );
                SqlParameter pInputCardT = this.CommandParameterAdd( command, "@card_to",    xsbynebqtoqr,
                                                                     Assertion.CardinalityToStr(cardTo) );
                SqlParameter pInputOrdeF = this.CommandParameterAdd( command, "@ordered_from", xsbynebqtorr, isOrderedFrom );
                SqlParameter pInputOrdeT = this.CommandParameterAdd( command, "@ordered_to", xsbynebqtorr, isOrderedTo );
                SqlParameter pInputExte  = this.CommandParameterAdd( command, "@extended",   xsbynebqtorr, isExtended );
                this.SqlConnectionOpen( connection );
                
                command.ExecuteNonQuery();
                return;
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // A missing type is checked before a name clash, since the update can fail on
                // either the id or the new name.
                Assertion.CommandException( ex, "PDTX_SCM_RELTP_NEX", () => RelTypeDoesNotExistExceptionCreate( id, ex ) );
                Assertion.CommandException( ex, "PDTX_SCM_RELTP_AEX", () => RelTypeAlreadyExistsExceptionCreate( name, ex ) );
                Assertion.NavigationalDatabaseExceptionDetected( ex );
                return;
            }
            finally
            {
                this.SqlDisconnect( connection );
            }
        }

       
        /// <summary>
        /// Moves a relationship type to another package through up_spdm_reltype_movetopack, sending
        /// both ids as Int32 values.
        /// </summary>
        public void RelTypeMoveToPackage( String id, String packId ) 
        {
            #region --- Preconditions --- 
            this.PrecondCheckIsInitialised();
            PreconditionsCheck.isEmptyString( "id", id, true );
            PreconditionsCheck.isEmptyString( "packId", packId, true ); 
            this.PrecondCheckIsWriteable();
            #endregion

            // Both ids are parsed before the connection is created, the relationship type id
            // first.
            Int32 reltypeId   = Assertion.IdParse( id, PreconditionsCheck.invalidRelTypeId );
            Int32 targetPackId = Assertion.IdParse( packId, PreconditionsCheck.invalidPackageId );

            
            //
            // stored procedure in and out parameters
            //
            SqlConnection connection = this.SqlConnect();
            try
            {
                SqlCommand command = this.CommandCreate( connection, "up_spdm_reltype_movetopack" );
                SqlParameter pInputTypeId  = this.CommandParameterAdd( command, "@id", xsbynebqtoqi, reltypeId );
                SqlParameter pInputTargPId = this.CommandParameterAdd( command, "@packid", xsbynebqtoqi, targetPackId );

                this.SqlConnectionOpen( connection );

                command.ExecuteNonQuery();
                return;
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // The codes are matched in this order, and each exception is built from the
                // caller's original string id.
                Assertion.CommandException( ex, "PDTX_SCM_RELTP_NEX", () => RelTypeDoesNotExistExceptionCreate( id, ex ) );
                Assertion.CommandException( ex, "PDTX_SCM_PACKG_NEX", () => PackageNotExistsExceptionCreate( packId, ex ) );
                Assertion.NavigationalDatabaseExceptionDetected( ex );
                return;
            }
            finally
            {
                this.SqlDisconnect( connection );
            }
        }

       
        /// <summary>
        /// Adds a role for objTypeId on the given direction of a relationship type through
        /// up_spdm_reltype_role_create.
        /// </summary>
        public void RelTypeCreateRole( String      relTypeId,
                                       Direction   direction,
                                       String      objTypeId )
        {
            #region --- Preconditions --- 
            this.PrecondCheckIsInitialised();
            PreconditionsCheck.isEmptyString( "relTypeId", relTypeId, true );
            PreconditionsCheck.isEmptyString( "objTypeId", objTypeId, true ); 
            this.PrecondCheckIsWriteable();
            #endregion

            Int32 reltypeId = Assertion.IdParse( relTypeId, PreconditionsCheck.invalidRelTypeId );
            Int32 objType   = Assertion.IdParse( objTypeId, PreconditionsCheck.invalidObjTypeId );


            //
            // stored procedure in and out parameters
            //
            SqlConnection connection = this.SqlConnect();
            try
            {
                SqlCommand command = this.CommandCreate( connection, "up_spdm_reltype_role_create" );
                SqlParameter pInputRelTypeId = this.CommandParameterAdd( command, "@reltypeid", xsbynebqtoqi, reltypeId );
                // The direction is sent as text from Assertion.DirectionToStr; RelTypeDeleteRole
                // converts it the same way for each of its commands.
                SqlParameter pInputDirection = this.CommandParameterAdd( command, "@direction", xsbynebqtoqq,
                                                                         Assertion.DirectionToStr( direction ) );
                SqlParameter pInputObjTypeId = this.CommandParameterAdd( command, "@objtypeid", xsbynebqtoqi, objType );

                this.SqlConnectionOpen( connection );

                command.ExecuteNonQuery();
                return;
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // Three codes are tried in turn: missing relationship type, missing object type,
                // and an existing role. The last exception receives the relationship type id,
                // direction and object type id together.
                Assertion.CommandException( ex, "PDTX_SCM_RELTP_NEX", () => RelTypeDoesNotExistExceptionCreate( relTypeId, ex ) );
                Assertion.CommandException( ex, "PDTX_SCM_OBJTP_NEX", () => ObjTypeDoesNotExistExceptionCreate( objTypeId, ex ) );
                Assertion.CommandException( ex, "PDTX_SCM_ROLTP_AEX", () => RelTypeRoleTypeAlreadyExistsExceptionCreate( relTypeId, direction, objTypeId, ex ) );
                Assertion.NavigationalDatabaseExceptionDetected( ex );
                return;
            }
            finally
            {
                this.SqlDisconnect( connection );
            }
        }

       
        /// <summary>
        /// Removes a role in two stages on one connection. First
        /// up_spdm_reltype_role_prepare_delete runs for each id in aObjTypesDelete, then a single
        /// up_spdm_reltype_role_delete runs for objTypeId.
        /// </summary>
        public void RelTypeDeleteRole( String     relTypeId,
                                       Direction  direction, 
                                       String     objTypeId,                                      
                                       String[]   aObjTypesDelete )
        {
            #region --- Preconditions --- 
            this.PrecondCheckIsInitialised();
            PreconditionsCheck.isEmptyString( "relTypeId", relTypeId, true );
            PreconditionsCheck.isEmptyString( "objTypeId", objTypeId, true );
            // aObjTypesDelete must not be null but may be empty. With an empty array the loop is
            // skipped and only the final delete runs.
            PreconditionsCheck.isNull( "aObjTypesDelete", aObjTypesDelete ); 
            this.PrecondCheckIsWriteable();
            #endregion

            Int32 reltypeId = Assertion.IdParse( relTypeId, PreconditionsCheck.invalidRelTypeId );
            Int32 objType   = Assertion.IdParse( objTypeId, PreconditionsCheck.invalidObjTypeId );

            
            //
            // stored procedure in and out parameters
            //
            SqlConnection connection = this.SqlConnect();
            try
            {
                // The connection is opened once before the loop because the prepare commands and
                // the final delete all run on it.
                this.SqlConnectionOpen( connection );

                // Each entry is parsed inside the try, unlike relTypeId and objTypeId. With {"4",
                // "x"}, the prepare call for 4 has already run when "x" fails to parse.
                foreach( String delObjTypeId in aObjTypesDelete )
                {
                    // handle listed objecttypes
                    Int32        delObjType    = Assertion.IdParse( delObjTypeId, PreconditionsCheck.invalidObjTypeId );

                    //
                    // stored procedure in and out parameters
                    //
                    SqlCommand command2 = this.CommandCreate( connection, "up_spdm_reltype_role_prepare_delete" );
                    // A new command is created per entry, each with the same relationship type id
                    // and direction and only the object type id changing.
                    SqlParameter pInputRelTypeId2 = this.CommandParameterAdd( command2, "@reltypeid", xsbynebqtoqi, reltypeId );
                    SqlParameter pInputObjTypeId2 = this.CommandParameterAdd( command2, "@objtypeid", xsbynebqtoqi, delObjType );
                    SqlParameter pInputDirection2 = this.CommandParameterAdd( command2, "@direction", xsbynebqtoqq,
                                                                              Assertion.DirectionToStr( direction ) );

                    this.CommandSetTimeout( command2 );
                    command2.ExecuteNonQuery();
                }

                // Reached only after every prepare call has finished without an exception. It uses
                // objTypeId, which need not be one of the entries in aObjTypesDelete.
                SqlCommand command = this.CommandCreate( connection, "up_spdm_reltype_role_delete" );
                SqlParameter pInputRelTypeId = this.CommandParameterAdd( command, "@reltypeid", xsbynebqtoqi, reltypeId );
                SqlParameter pInputObjTypeId = this.CommandParameterAdd( command, "@objtypeid", xsbynebqtoqi, objType );
                SqlParameter pInputDirection = this.CommandParameterAdd( command, "@direction", xsbynebqtoqq,
                                                                         Assertion.DirectionToStr( direction ) );

                this.CommandSetTimeout( command );
                command.ExecuteNonQuery();
                return;
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // Errors from any command, prepare or final, are mapped here against the caller's
                // relTypeId and objTypeId. A failing prepare call is therefore reported with
                // objTypeId, not with the entry that caused it.
                Assertion.CommandException( ex, "PDTX_SCM_RELTP_NEX", () => RelTypeDoesNotExistExceptionCreate( relTypeId, ex ) );
                Assertion.CommandException( ex, "PDTX_SCM_OBJTP_NEX", () => ObjTypeDoesNotExistExceptionCreate( objTypeId, ex ) );
                Assertion.CommandException( ex, "PDTX_SCM_ROLTP_NEX", () => RelTypeRoleTypeDoesNotExistExceptionCreate( relTypeId, direction, objTypeId, ex ) );
                Assertion.NavigationalDatabaseExceptionDetected( ex );
                return;
            }
            finally
            {
                this.SqlDisconnect( connection );
            }
        }

               
        /// <summary> 
        /// Returns a list of available RelationshipTypes in the Meta Object Model.
        /// </summary>
        /// <param name="aRelTypes">Array of relationshiptypes that are available.</param>
        public void RelTypeGetList( out RelTypeRecord[] aRelTypes )  
        {
            #region --- Preconditions --- 
            // Only the initialised check applies, since reading the list needs no writeable
            // database.
            this.PrecondCheckIsInitialised();
            #endregion


            // Rows are gathered in a list and turned into an array only at the end, so the out
            // parameter gets an empty array rather than null when there are no rows.
            List<RelTypeRecord> fillHelper = new List<RelTypeRecord>();


            //
            // stored procedure in and out parameters
            //
            SqlConnection connection = this.SqlConnect();
            try
            {
                SqlCommand myCommand = this.CommandCreate( connection, "up_spdm_reltype_getlist" );
                this.SqlConnectionOpen( connection );

                // The reader is disposed by the using block before the finally calls
                // SqlDisconnect.
                using( SqlDataReader reader = myCommand.ExecuteReader() )
                {
                    while( reader.Read() )
                    {
                        RelTypeRecord sType = new RelTypeRecord();
                        // Columns are read by position 0 to 11, so the column order of the
                        // procedure's result set must match these indexes. A NULL in any of them
                        // makes the typed getter throw into the general catch.
                        sType.Id                = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sType.Name               = reader.GetString(1);
                        sType.DisplayName        = reader.GetString(2);
                        sType.Description        = reader.GetString(3);
                        sType.DescriptionFrom    = reader.GetString(4);
                        sType.DescriptionTo      = reader.GetString(5);
                        // Trailing spaces are trimmed before Assertion.CardinalityFromStr, the
                        // reverse of the CardinalityToStr used when creating and updating.
                        sType.CardinalityFrom    = Assertion.CardinalityFromStr( reader.GetString(6).TrimEnd() );
                        sType.CardinalityTo      = Assertion.CardinalityFromStr( reader.GetString(7).TrimEnd() );
                        sType.IsOrderedFrom      = reader.GetBoolean(8);
                        sType.IsOrderedTo        = reader.GetBoolean(9);
                        sType.PackageId          = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        sType.IsExtended         = reader.GetBoolean(11);

                        fillHelper.Add( sType );
                    }
                }
            }
            catch( IceNetRuntimeException )
            {
                // preconditions
                throw;
            }
            catch( DatabaseImplException )
            {
                // impl has database exists exception
                throw;
            }
            catch( System.Exception ex )
            {
                // Unlike the other methods, there is no return here. If
                // NavigationalDatabaseExceptionDetected returns, control goes on to build the
                // array from the rows read before the failure.
                Assertion.NavigationalDatabaseExceptionDetected( ex );
            }
            finally
            {
                this.SqlDisconnect( connection );
            }

            // out (always initialized)
            aRelTypes = fillHelper.ToArray(); 
        }



        #endregion --- Relation management --- ---------------------------------


        #endregion --- Public methods ------------------------------------------
    }
}
