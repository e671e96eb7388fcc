/*
 * Maps catalog operations on object types, their inheritance links and attribute-type usage onto
 * stored procedure calls against SQL Server through ADO.NET. The methods share one pattern: guard
 * checks on the instance and arguments, string ids parsed to integers, a connection from
 * Connection_Open, a command built with Command_Create plus Command_Param_Add or
 * Command_Param_Output, ConnectionUse on that connection, execution, and Connection_Close in a
 * finally block. Reads come back either as rows through a SqlDataReader or as one record through
 * output parameters, with integer ids turned back into invariant-culture strings.
 * IceNetRuntimeException and DatabaseImplException pass through unchanged, while any other
 * exception goes to the QueryUtil marker checks and then to Exception_Omit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    // Raw ADO.NET implementation of the object type and inheritance
    // catalog operations.
    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        // Returns attribute definitions used by specified attribute type
        public void AttrTypeWhereUsedList (
            string id,
            out ObjAttrDefRecord[] aObjAttrDefs,
            out RelAttrDefRecord[] aRelAttrDefs )
        {
            // The guards run before Connection_Open, so a failed check throws while there is still
            // no connection to close.
            AssertConnected();
            QueryCheck.AssertNotBlank( "id", id, true );

            // IdParse is given QueryCheck.CheckIdAttrType here, while other methods pass the check
            // that matches their own id kind; only the parsed integer is bound to the procedure.
            int attrTypeIdCore = QueryUtil.IdParse( id, QueryCheck.CheckIdAttrType );
            // Rows collect in lists because their count is unknown until the reader is drained;
            // the lists become the out arrays only after the connection has been closed.
            List<ObjAttrDefRecord> aObjAttrDefsList = new List<ObjAttrDefRecord>();
            List<RelAttrDefRecord> aRelAttrDefsList = new List<RelAttrDefRecord>();

            SqlConnection connection = Connection_Open();
            try
            {
                // ConnectionUse is called once here, before both commands, because both procedures
                // run on this same connection.
                ConnectionUse( connection );

                SqlCommand objCommand = Command_Create( connection, "up_spdm_attrtype_wul" );
                Command_Param_Add( objCommand, "@id", wqydmd, attrTypeIdCore );

                // The reader sits in a using block so it is closed before the second command runs
                // on the same connection; SqlClient refuses a new command while a reader is still
                // open on a connection without multiple active result sets.
                using ( SqlDataReader targetObj = objCommand.ExecuteReader() )
                {
                    while ( targetObj.Read() )
                    {
                        ObjAttrDefRecord attrDef = new ObjAttrDefRecord();
                        // Ordinals 0 to 7 must match the column order of the procedure's result
                        // set. Integer ids are stored as invariant-culture strings, so 1234
                        // becomes "1234" whatever the thread culture.
                        attrDef.ObjTypeId = targetObj.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
                        attrDef.AttrTypeId = targetObj.GetInt32( 1 ).ToString( CultureInfo.InvariantCulture );
                        attrDef.Id = targetObj.GetInt32( 2 ).ToString( CultureInfo.InvariantCulture );
                        attrDef.Name = targetObj.GetString( 3 );
                        attrDef.DisplayName = targetObj.GetString( 4 );
                        attrDef.Description = targetObj.GetString( 5 );
                        // Column 6 carries the storage type as text, which
                        // QueryUtil.AttrDefStorageType_Value turns into the record's StorageType
                        // value.
                        attrDef.StorageType = QueryUtil.AttrDefStorageType_Value( targetObj.GetString( 6 ) );
                        attrDef.IsIndexed = targetObj.GetBoolean( 7 );
                        aObjAttrDefsList.Add( attrDef );
                    }
                }

                // The second procedure returns relation-side definitions in the same eight-column
                // layout, except that column 0 fills RelTypeId instead of ObjTypeId. The attribute
                // type id is bound again because each new command has its own parameter
                // collection.
                objCommand = Command_Create( connection, "up_spdm_attrtype_wul_r" );
                Command_Param_Add( objCommand, "@id", wqydmd, attrTypeIdCore );

                using ( SqlDataReader targetObj = objCommand.ExecuteReader() )
                {
                    while ( targetObj.Read() )
                    {
                        RelAttrDefRecord attrDef = new RelAttrDefRecord();
                        attrDef.RelTypeId = targetObj.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
                        attrDef.AttrTypeId = targetObj.GetInt32( 1 ).ToString( CultureInfo.InvariantCulture );
                        attrDef.Id = targetObj.GetInt32( 2 ).ToString( CultureInfo.InvariantCulture );
                        attrDef.Name = targetObj.GetString( 3 );
                        attrDef.DisplayName = targetObj.GetString( 4 );
                        attrDef.Description = targetObj.GetString( 5 );
                        attrDef.StorageType = QueryUtil.AttrDefStorageType_Value( targetObj.GetString( 6 ) );
                        attrDef.IsIndexed = targetObj.GetBoolean( 7 );
                        aRelAttrDefsList.Add( attrDef );
                    }
                }
            }
            catch ( IceNetRuntimeException )
            {
                // A bare throw keeps the original stack trace and keeps these two exception types
                // away from the general handler below.
                throw;
            }
            catch ( DatabaseImplException )
            {
                throw;
            }
            catch ( Exception ex )
            {
                // Every other exception is handed to Exception_Omit. This clause has to stay after
                // the specific ones, since C# rejects a more specific catch placed after catch
                // (Exception).
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                // Runs on success and on every exception path, so the connection is closed even
                // when a reader or command fails midway.
                Connection_Close( connection );
            }

            // Assigned only after the finally block; a procedure that returns no rows gives
            // zero-length arrays, not null.
            aObjAttrDefs = aObjAttrDefsList.ToArray();
            aRelAttrDefs = aRelAttrDefsList.ToArray();
        }

        // Creates a new object type
        public void ObjTypeCreate (
            string name,
            string displayName,
            string description,
            bool isAbstract,
            bool isBulk,
            string packId,
            bool isExtended,
            out string id )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "name", name, true );
            QueryCheck.AssertNotBlank( "displayName", displayName, true );
            // description goes through AssertNotNull rather than AssertNotBlank, so unlike name,
            // displayName and packId it is not held to the blank check.
            QueryCheck.AssertNotNull( "description", description );
            QueryCheck.AssertNotBlank( "packId", packId, true );

            AssertGlobalizationIuEn();
            // Creation requires AssertTransaction(TransactionStatus.Connected) to pass; the same
            // check appears in ObjTypeDelete and the three inheritance methods but not in
            // ObjTypeUpdate, ObjTypeMoveToPackage or the read methods.
            AssertTransaction( TransactionStatus.Connected );

            // Assigned up front so the out parameter has a value on every path that returns
            // normally, including one where the general catch completes without throwing.
            id = "";
            int packIdCore = QueryUtil.IdParse( packId, QueryCheck.CheckIdPackage );

            SqlConnection connection = Connection_Open();
            try
            {
                // Here all parameters are bound before ConnectionUse, whereas
                // AttrTypeWhereUsedList calls ConnectionUse before building its commands.
                SqlCommand objCommand = Command_Create( connection, "up_spdm_objtype_create" );
                Command_Param_Add( objCommand, "@name", wqydme, name );
                Command_Param_Add( objCommand, "@dispname", wqydmf, displayName );
                Command_Param_Add( objCommand, "@descr", wqydmh, description );
                Command_Param_Add( objCommand, "@abstract", wqydnm, isAbstract );
                Command_Param_Add( objCommand, "@bulk", wqydnm, isBulk );
                Command_Param_Add( objCommand, "@packid", wqydmd, packIdCore );
                Command_Param_Add( objCommand, "@extended", wqydnm, isExtended );
                // The new object type id comes back through the @id output parameter rather than
                // through a result set, so ExecuteNonQuery is enough.
                SqlParameter paramId = Command_Param_Output( objCommand, "@id", wqydmd );

                ConnectionUse( connection );
                objCommand.ExecuteNonQuery();

                // The cast unboxes the output value, so a new id of 57 is returned as "57". If @id
                // came back as DBNull the cast would throw InvalidCastException, which lands in
                // the general catch below.
                id = ((Int32)paramId.Value).ToString( CultureInfo.InvariantCulture );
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
                // Each SQLException_AssertContains call is given a marker string and a table name;
                // here one marker is checked for packages and one for object_types before the
                // fallback to Exception_Omit.
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_PACKG_NEX", "packages" );
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_OBJTP_AEX", "object_types" );
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Deletes the specified object type
        public void ObjTypeDelete ( string id )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "id", id, true );

            AssertGlobalizationIuEn();
            AssertTransaction( TransactionStatus.Connected );

            // The id is parsed after the globalization and transaction checks, so those fail first
            // when several preconditions are broken at once.
            int idCore = QueryUtil.IdParse( id, QueryCheck.CheckIdObjType );

            SqlConnection connection = Connection_Open();
            try
            {
                SqlCommand objCommand = Command_Create( connection, "up_spdm_objtype_delete" );
                Command_Param_Add( objCommand, "@id", wqydmd, idCore );

                ConnectionUse( connection );
                // ObjTypeDelete and the loops in ObjTypeDeleteInheritPrepare call Command_Prepare
                // before executing; the other methods execute their commands directly.
                Command_Prepare( objCommand );
                objCommand.ExecuteNonQuery();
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
                // Only the object_types marker is checked for a delete, before the fallback to
                // Exception_Omit.
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_OBJTP_NEX", "object_types" );
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Updates details of the specified object type
        public void ObjTypeUpdate (
            string id,
            string name,
            string displayName,
            string description,
            bool isAbstract,
            bool isBulk,
            bool isExtended )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "id", id, true );
            QueryCheck.AssertNotBlank( "name", name, true );
            QueryCheck.AssertNotBlank( "displayName", displayName, true );
            QueryCheck.AssertNotNull( "description", description );

            // Update checks the globalization state but makes no AssertTransaction call, unlike
            // ObjTypeCreate and ObjTypeDelete.
            AssertGlobalizationIuEn();

            int idCore = QueryUtil.IdParse( id, QueryCheck.CheckIdObjType );

            SqlConnection connection = Connection_Open();
            try
            {
                // Every field is sent on each call; there is no parameter for leaving a field
                // unchanged, so callers pass the full set of values.
                SqlCommand objCommand = Command_Create( connection, "up_spdm_objtype_update" );
                Command_Param_Add( objCommand, "@id", wqydmd, idCore );
                Command_Param_Add( objCommand, "@name", wqydme, name );
                Command_Param_Add( objCommand, "@dispname", wqydmf, displayName );
                Command_Param_Add( objCommand, "@descr", wqydmh, description );
                Command_Param_Add( objCommand, "@abstract", wqydnm, isAbstract );
                Command_Param_Add( objCommand, "@bulk", wqydnm, isBulk );
                Command_Param_Add( objCommand, "@extended", wqydnm, isExtended );

                ConnectionUse( connection );
                objCommand.ExecuteNonQuery();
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
                // Two markers are checked here, both against object_types, before the fallback to
                // Exception_Omit.
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_OBJTP_NEX", "object_types" );
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_OBJTP_AEX", "object_types" );
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Moves the specified object type to new package
        public void ObjTypeMoveToPackage (
            string id,
            string packId )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "id", id, true );
            QueryCheck.AssertNotBlank( "packId", packId, true );

            AssertGlobalizationIuEn();

            // Both ids are parsed before any connection is opened, so a malformed package id
            // aborts without a database call.
            int idCore = QueryUtil.IdParse( id, QueryCheck.CheckIdObjType );
            int packIdCore = QueryUtil.IdParse( packId, QueryCheck.CheckIdPackage );

            SqlConnection connection = Connection_Open();
            try
            {
                SqlCommand objCommand = Command_Create( connection, "up_spdm_objtype_movetopack" );
                Command_Param_Add( objCommand, "@id", wqydmd, idCore );
                Command_Param_Add( objCommand, "@packid", wqydmd, packIdCore );

                ConnectionUse( connection );
                objCommand.ExecuteNonQuery();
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
                // One marker is checked for object_types and one for packages, matching the two
                // ids this call binds.
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_OBJTP_NEX", "object_types" );
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_PACKG_NEX", "packages" );
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Creates a parent-child inheritance link between the specified catalog
        // object types
        public void ObjTypeCreateInherit (
            string supertypeId,
            string subtypeId )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "supertypeId", supertypeId, true );
            QueryCheck.AssertNotBlank( "subtypeId", subtypeId, true );

            AssertGlobalizationIuEn();
            AssertTransaction( TransactionStatus.Connected );

            // Both sides of the link are parsed with the object type check, since supertype and
            // subtype are both object type ids.
            int superTypeIdCore = QueryUtil.IdParse( supertypeId, QueryCheck.CheckIdObjType );
            int subTypeIdCore = QueryUtil.IdParse( subtypeId, QueryCheck.CheckIdObjType );

            SqlConnection connection = Connection_Open();
            try
            {
                // @super and @sub are bound by name from the matching arguments; passing the ids
                // in swapped order would send the reverse link to the procedure.
                SqlCommand objCommand = Command_Create( connection, "up_spdm_inherit_create" );
                Command_Param_Add( objCommand, "@super", wqydmd, superTypeIdCore );
                Command_Param_Add( objCommand, "@sub", wqydmd, subTypeIdCore );

                ConnectionUse( connection );
                objCommand.ExecuteNonQuery();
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
                // Three markers are checked: two against object_types, one for each side of the
                // link, and one against inherits.
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_SUPTP_NEX", "object_types" );
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_SUBTP_NEX", "object_types" );
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_INHER_AEX", "inherits" );
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Drops the parent-child inheritance link between the specified catalog
        // object types
        public void ObjTypeDeleteInherit (
            string supertypeId,
            string subtypeId )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "supertypeId", supertypeId, true );
            QueryCheck.AssertNotBlank( "subtypeId", subtypeId, true );

            AssertGlobalizationIuEn();
            AssertTransaction( TransactionStatus.Connected );

            int superTypeIdCore = QueryUtil.IdParse( supertypeId, QueryCheck.CheckIdObjType );
            int subTypeIdCore = QueryUtil.IdParse( subtypeId, QueryCheck.CheckIdObjType );

            SqlConnection connection = Connection_Open();
            try
            {
                // Deletion binds the same @super and @sub pair as creation, so a link is named by
                // its two endpoint ids.
                SqlCommand objCommand = Command_Create( connection, "up_spdm_inherit_delete" );
                Command_Param_Add( objCommand, "@super", wqydmd, superTypeIdCore );
                Command_Param_Add( objCommand, "@sub", wqydmd, subTypeIdCore );

                ConnectionUse( connection );
                objCommand.ExecuteNonQuery();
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
                // Only the inherits marker is checked for a delete.
                QueryUtil.SQLException_AssertContains( ex, "PDTX_SCM_INHER_NEX", "inherits" );
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Resolves the attribute and relation definitions that depend on an
        // inheritance link about to be deleted
        public void ObjTypeDeleteInheritPrepare (
            string objTypeId,
            string[] aDeleteObjTypeInfo,
            string[] aDeleteRelTypesFrom,
            string[] aDeleteRelTypesTo )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "objTypeId", objTypeId, true );
            QueryCheck.AssertNotNull( "aDeleteObjTypeInfo", aDeleteObjTypeInfo );
            QueryCheck.AssertNotNull( "aDeleteRelTypesFrom", aDeleteObjTypeInfo );
            QueryCheck.AssertNotNull( "aDeleteRelTypesTo", aDeleteObjTypeInfo );

            AssertGlobalizationIuEn();
            // Like the link create and delete methods, the preparation step requires
            // AssertTransaction(TransactionStatus.Connected) to pass before any command runs.
            AssertTransaction( TransactionStatus.Connected );

            SqlConnection connection = Connection_Open();
            try
            {
                // ConnectionUse is called once, and every command built in the three loops below
                // runs on this one connection.
                ConnectionUse( connection );

                // The loops run in a fixed order: attribute-definition work for each listed object
                // type, then relation types in the From direction, then relation types in the To
                // direction. When all three arrays are empty, no command runs.
                foreach ( string deleteObjTypeId in aDeleteObjTypeInfo )
                {
                    // objTypeId is parsed inside each loop, so its check only runs when at least
                    // one element exists.
                    int objTypeIdCore = QueryUtil.IdParse( objTypeId, QueryCheck.CheckIdObjType );
                    int deleteObjTypeIdCore = QueryUtil.IdParse( deleteObjTypeId, QueryCheck.CheckIdObjType );

                    // A fresh command is built and executed for each element before the next one
                    // is created; if one call fails, the calls before it have already run on this
                    // connection.
                    SqlCommand objCommand = Command_Create( connection, "up_spdm_inherit_delete_prep_attrs" );
                    Command_Param_Add( objCommand, "@objtypeid", wqydmd, objTypeIdCore );
                    Command_Param_Add( objCommand, "@delobjtypeid", wqydmd, deleteObjTypeIdCore );
                    Command_Prepare( objCommand );
                    objCommand.ExecuteNonQuery();
                }

                foreach ( string deleteRelTypeId in aDeleteRelTypesFrom )
                {
                    int objTypeIdCore = QueryUtil.IdParse( objTypeId, QueryCheck.CheckIdObjType );
                    int deleteRelTypeIdCore = QueryUtil.IdParse( deleteRelTypeId, QueryCheck.CheckIdRelType );

                    // The same procedure serves both relation loops; only the @direction value
                    // differs between them.
                    SqlCommand objCommand = Command_Create( connection, "up_spdm_inherit_delete_prep_rels" );
                    Command_Param_Add( objCommand, "@objtypeid", wqydmd, objTypeIdCore );
                    Command_Param_Add( objCommand, "@reltypeid", wqydmd, deleteRelTypeIdCore );
                    // QueryUtil.Direction_Value converts Direction.From into the value bound as
                    // @direction.
                    Command_Param_Add( objCommand, "@direction", wqydml, QueryUtil.Direction_Value( Direction.From ) );
                    Command_Prepare( objCommand );
                    objCommand.ExecuteNonQuery();
                }

                foreach ( string deleteRelTypeId in aDeleteRelTypesTo )
                {
                    int objTypeIdCore = QueryUtil.IdParse( objTypeId, QueryCheck.CheckIdObjType );
                    int deleteRelTypeIdCore = QueryUtil.IdParse( deleteRelTypeId, QueryCheck.CheckIdRelType );

                    SqlCommand objCommand = Command_Create( connection, "up_spdm_inherit_delete_prep_rels" );
                    Command_Param_Add( objCommand, "@objtypeid", wqydmd, objTypeIdCore );
                    Command_Param_Add( objCommand, "@reltypeid", wqydmd, deleteRelTypeIdCore );
                    // Direction.To is converted the same way, so a relation type id present in
                    // both arrays is processed once for each direction.
                    Command_Param_Add( objCommand, "@direction", wqydml, QueryUtil.Direction_Value( Direction.To ) );
                    Command_Prepare( objCommand );
                    objCommand.ExecuteNonQuery();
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
                // Errors from any of the three loops go straight to Exception_Omit, with no marker
                // checks.
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Searches the repository for target catalog object type
        // Populates isFound and sObjType
        public void ObjTypeGetDetails (
            string id,
            out bool isFound,
            out ObjTypeRecord sObjType )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "id", id, true );

            // Defaults are set before the id is parsed, so the early return below leaves isFound
            // false and an empty record.
            isFound = false;
            sObjType = new ObjTypeRecord();

            int idCore;
            // This overload of IdParse takes no check delegate and reports the outcome as a bool;
            // when it returns false the method returns with the defaults and makes no database
            // call.
            if ( !QueryUtil.IdParse( id, out idCore ) )
                return;

            SqlConnection connection = Connection_Open();
            try
            {
                SqlCommand objCommand = Command_Create( connection, "up_spdm_objtype_getdetail" );
                // Only @id is an input; the seven other parameters are outputs filled by the
                // procedure.
                SqlParameter paramId = Command_Param_Add( objCommand, "@id", wqydmd, idCore );
                SqlParameter paramName = Command_Param_Output( objCommand, "@name", wqydme );
                SqlParameter paramDispName = Command_Param_Output( objCommand, "@dispname", wqydmf );
                SqlParameter paramDescription = Command_Param_Output( objCommand, "@descr", wqydmh );
                SqlParameter paramIsAbstract = Command_Param_Output( objCommand, "@abstract", wqydnm );
                SqlParameter paramIsBulk = Command_Param_Output( objCommand, "@bulk", wqydnm );
                SqlParameter paramPackId = Command_Param_Output( objCommand, "@packid", wqydmd );
                SqlParameter paramIsExtended = Command_Param_Output( objCommand, "@extended", wqydnm );

                ConnectionUse( connection );
                objCommand.ExecuteNonQuery();

                // Existence is decided by @name coming back as DBNull; the other outputs are read
                // only when it is not, since casting DBNull.Value to string, bool or Int32 would
                // throw.
                isFound = !Convert.IsDBNull( paramName.Value );
                if ( isFound )
                {
                    // Id is rebuilt from the @id parameter, which here holds the parsed input id.
                    sObjType.Id = ((Int32)paramId.Value).ToString( CultureInfo.InvariantCulture );
                    sObjType.Name = (string)paramName.Value;
                    sObjType.DisplayName = (string)paramDispName.Value;
                    sObjType.Description = (string)paramDescription.Value;
                    sObjType.IsAbstract = (bool)paramIsAbstract.Value;
                    sObjType.IsBulk = (bool)paramIsBulk.Value;
                    sObjType.PackageId = ((Int32)paramPackId.Value).ToString( CultureInfo.InvariantCulture );
                    sObjType.IsExtended = (bool)paramIsExtended.Value;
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
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Variant which searches by the object type name
        public void ObjTypeGetDetailsByName (
            string name,
            out bool isFound,
            out ObjTypeRecord sObjType )
        {
            AssertConnected();
            QueryCheck.AssertNotBlank( "name", name, true );

            isFound = false;
            sObjType = new ObjTypeRecord();

            SqlConnection connection = Connection_Open();
            try
            {
                // The roles are reversed from ObjTypeGetDetails: @name is the input and @id is an
                // output.
                SqlCommand objCommand = Command_Create( connection, "up_spdm_objtype_getdetail_byname" );
                SqlParameter paramId = Command_Param_Output( objCommand, "@id", wqydmd );
                SqlParameter paramName = Command_Param_Add( objCommand, "@name", wqydme, name );
                SqlParameter paramDispName = Command_Param_Output( objCommand, "@dispname", wqydmf );
                SqlParameter paramDescription = Command_Param_Output( objCommand, "@descr", wqydmh );
                SqlParameter paramIsAbstract = Command_Param_Output( objCommand, "@abstract", wqydnm );
                SqlParameter paramIsBulk = Command_Param_Output( objCommand, "@bulk", wqydnm );
                SqlParameter paramPackId = Command_Param_Output( objCommand, "@packid", wqydmd );
                SqlParameter paramIsExtended = Command_Param_Output( objCommand, "@extended", wqydnm );

                ConnectionUse( connection );
                objCommand.ExecuteNonQuery();

                // Here @id decides whether the object type was found.
                isFound = !Convert.IsDBNull( paramId.Value );
                if ( isFound )
                {
                    sObjType.Id = ((Int32)paramId.Value).ToString( CultureInfo.InvariantCulture );
                    // Name is read back from the @name parameter, which here holds the name the
                    // caller passed in.
                    sObjType.Name = (string)paramName.Value;
                    sObjType.DisplayName = (string)paramDispName.Value;
                    sObjType.Description = (string)paramDescription.Value;
                    sObjType.IsAbstract = (bool)paramIsAbstract.Value;
                    sObjType.IsBulk = (bool)paramIsBulk.Value;
                    sObjType.PackageId = ((Int32)paramPackId.Value).ToString( CultureInfo.InvariantCulture );
                    sObjType.IsExtended = (bool)paramIsExtended.Value;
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
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }
        }

        // Returns object types related to specified role field
        public void ObjTypeGetList (
            ObjTypeRole role,
            string baseTypeId,
            out ObjTypeRecord[] aObjTypes )
        {
            AssertConnected();
            // baseTypeId is the one argument checked with false as the third argument; an empty
            // value is mapped to -1 below.
            QueryCheck.AssertNotBlank( "baseTypeId", baseTypeId, false );

            // A null or empty baseTypeId is sent as -1, so "" gives -1, while a non-empty value
            // goes through IdParse with the object type check.
            int baseTypeIdCore = String.IsNullOrEmpty( baseTypeId )
                ? -1 : QueryUtil.IdParse( baseTypeId, QueryCheck.CheckIdObjType );

            List<ObjTypeRecord> aObjTypesList = new List<ObjTypeRecord>();

            // Each listed role maps to the text the procedure expects, so ObjTypeRole.Both is sent
            // as "ALL". A role value outside the four cases leaves roleString empty and it is sent
            // as it is.
            string roleString = "";
            switch ( role )
            {
                case ObjTypeRole.Base:
                    roleString = "BASE";
                    break;
                case ObjTypeRole.Both:
                    roleString = "ALL";
                    break;
                case ObjTypeRole.Super:
                    roleString = "SUPER";
                    break;
                case ObjTypeRole.Sub:
                    roleString = "SUB";
                    break;
            }

            SqlConnection connection = Connection_Open();
            try
            {
                SqlCommand objCommand = Command_Create( connection, "up_spdm_objtype_getlist" );
                // The role travels as text with wqydno, while the base type id uses wqydmd like
                // the other integer ids.
                Command_Param_Add( objCommand, "@role", wqydno, roleString );
                Command_Param_Add( objCommand, "@basetypeid", wqydmd, baseTypeIdCore );

                ConnectionUse( connection );

                // Ordinals 0 to 7 follow the procedure's column order: id, name, display name,
                // description, the abstract and bulk flags, package id, then the extended flag.
                using ( SqlDataReader targetObj = objCommand.ExecuteReader() )
                {
                    while ( targetObj.Read() )
                    {
                        ObjTypeRecord objType = new ObjTypeRecord();
                        objType.Id = targetObj.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
                        objType.Name = targetObj.GetString( 1 );
                        objType.DisplayName = targetObj.GetString( 2 );
                        objType.Description = targetObj.GetString( 3 );
                        objType.IsAbstract = targetObj.GetBoolean( 4 );
                        objType.IsBulk = targetObj.GetBoolean( 5 );
                        // The package id is an integer column turned into an invariant-culture
                        // string, in the same way as Id at ordinal 0.
                        objType.PackageId = targetObj.GetInt32( 6 ).ToString( CultureInfo.InvariantCulture );
                        objType.IsExtended = targetObj.GetBoolean( 7 );
                        aObjTypesList.Add( objType );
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
                QueryUtil.Exception_Omit( ex );
            }
            finally
            {
                Connection_Close( connection );
            }

            // Assigned after the finally block; when no rows match, the caller receives an empty
            // array rather than null.
            aObjTypes = aObjTypesList.ToArray();
        }
    }
}
