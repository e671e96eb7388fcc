/*
 * Implements the folder-content and object operations of the PostgreSQL-backed CDatabase through
 * Npgsql. Most operations call a stored procedure by name, and ObjectGetList instead builds its
 * SQL text at runtime. Most methods run in the same order: trace the call, check arguments through
 * qwqhki, turn string ids into integers with ktayok.fubqht, create a connection, bind named
 * parameters, open the connection just before executing, and release it in a finally block.
 * Readers map result columns by position into ObjectRecord values, trimming user names and
 * converting timestamps with AsUtc. Writers call NotifyDbModification first and bind
 * updateContext's user id and timestamp where the procedure takes them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Data;
using System.Data.Common;

using Npgsql;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    /** @cond INTERNAL */
    public partial class CDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Returns up to maxCount objects of folder id by reading the result set of
        /// up_spdm_folder_getobjs row by row into a list, then copying the list into the out array.
        /// </summary>
        public void FolderGetObjs(string id, int maxCount, out ObjectRecord[] aObjects)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);

            // The lambda passed to ktayok.fubqht calls ThrowModelError2700 with the value and no
            // inner exception, which is the same error ObjectCreate and ObjectMove raise when the
            // database reports the folder code.
            int iId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));

            List<ObjectRecord> objs = new List<ObjectRecord>();

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            // The connection is created before the try, so the finally block always has a
            // connection to release; opening happens inside the try, so a failure while opening
            // also reaches the catch clauses.
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_folder_getobjs");
                AddInputParam(command, "p_id", IntegerParam1, iId);
                AddInputParam(command, "p_max_count", IntegerParam4, maxCount);

                // --- perform operation
                OpenConnectionInternally(conn);
                // The reader expects this column order: object id, type id, folder id, name,
                // description, creator, creation time, modifier, change time, lock owner, lock
                // time.
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        ObjectRecord objRec = new ObjectRecord();
                        // Integer ids are formatted with the invariant culture, so the id text
                        // does not depend on the thread's culture settings.
                        objRec.ObjId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        objRec.TypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        objRec.FolderId = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        objRec.Name = reader.GetString(3);
                        objRec.Description = reader.GetString(4);
                        // User names are trimmed at the end, as in the other readers in this
                        // class, so trailing padding in the stored name does not reach the caller.
                        objRec.CreatedBy = reader.GetString(5).TrimEnd();
                        objRec.CreatedOn = reader.GetDateTime(6).AsUtc();
                        objRec.ChangedBy = reader.GetString(7).TrimEnd();
                        objRec.ChangedOn = reader.GetDateTime(8).AsUtc();
                        // The lock columns may be null; in that case LockedBy becomes an empty
                        // string and LockedOn becomes DateTimeExtensions.MIN_UTC_VALUE, so callers
                        // never receive null here.
                        objRec.LockedBy = reader.IsDBNull(9) ? "" : reader.GetString(9).TrimEnd();
                        objRec.LockedOn = reader.IsDBNull(10) ? DateTimeExtensions.MIN_UTC_VALUE : reader.GetDateTime(10).AsUtc();

                        objs.Add(objRec);
                    }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) { ktayok.fubqib(ex); }
            finally
            {
                // Runs on success and on every exception path, including failures while binding
                // parameters or opening the connection.
                ReleaseConnectionInternally(conn);
            }

            // The array is built after the connection is released; when the folder yields no rows,
            // the caller gets an empty array, not null.
            aObjects = objs.ToArray();
        }

        /// <summary>
        /// Works like FolderGetObjs but also filters by object type, and when inclSubtypes is true
        /// the procedure is asked to include subtypes as well. The result columns are mapped in the
        /// same order.
        /// </summary>
        public void FolderGetObjsByType(  string id
                                        , string objTypeId
                                        , bool inclSubtypes
                                        , int maxCount
                                        , out ObjectRecord[] aObjects)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);
            qwqhki.cwiber("objTypeId", objTypeId, true);
            // Unlike ObjectGetList, which runs this action only when subtypes are requested, this
            // method runs it on every call, before any id is converted.
            ExecuteRegisteredPreCommitAction(ktayop.eoxhrn);

            int iId = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError2700(null, v));
            // The type id uses qwqhki.cwibfl as its callback, the same method that ObjectCreate
            // and ObjectChangeType call when the database reports the type code.
            int iObjTypeId = ktayok.fubqht(objTypeId, qwqhki.cwibfl);

            List<ObjectRecord> objs = new List<ObjectRecord>();

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_folder_getobjs_bytype");
                AddInputParam(command, "p_id", IntegerParam1, iId);
                AddInputParam(command, "p_otid", IntegerParam1, iObjTypeId);
                AddInputParam(command, "p_incl_subtypes", BooleanParam, inclSubtypes);
                AddInputParam(command, "p_max_count", IntegerParam4, maxCount);

                // --- perform operation
                OpenConnectionInternally(conn);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        ObjectRecord objRec = new ObjectRecord();
                        objRec.ObjId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        objRec.TypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        objRec.FolderId = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        objRec.Name = reader.GetString(3);
                        objRec.Description = reader.GetString(4);
                        objRec.CreatedBy = reader.GetString(5).TrimEnd();
                        objRec.CreatedOn = reader.GetDateTime(6).AsUtc();
                        objRec.ChangedBy = reader.GetString(7).TrimEnd();
                        objRec.ChangedOn = reader.GetDateTime(8).AsUtc();
                        objRec.LockedBy = reader.IsDBNull(9) ? "" : reader.GetString(9).TrimEnd();
                        objRec.LockedOn = reader.IsDBNull(10) ? DateTimeExtensions.MIN_UTC_VALUE : reader.GetDateTime(10).AsUtc();

                        objs.Add(objRec);
                    }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) { ktayok.fubqib(ex); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }

            // The array is built from the collected list after the finally block, so an empty
            // result produces a zero-length array.
            aObjects = objs.ToArray();
        }

        /// <summary>
        /// Treats root folders as the children of folder id "0" and returns whatever
        /// FolderGetChildren produces for that id.
        /// </summary>
        public void FolderGetRoots(out FolderRecord[] sRootFolders)
        {
            FolderGetChildren("0", out sRootFolders);
        }

        /// <summary>
        /// Inserts a new object through up_spdm_obj_create and returns the new database id as text
        /// in id.
        /// </summary>
        public void ObjectCreate(  string folderId
                                 , string objTypeId
                                 , string name
                                 , string description
                                 , out string id)
        {
            TraceFncApi();
            qwqhki.cwiber("folderId", folderId, true);
            qwqhki.cwiber("objTypeId", objTypeId, true);
            qwqhki.cwiber("name", name, true);
            // The description goes through cwibeq, not cwiber, and has no third argument.
            qwqhki.cwibeq("description", description);
            // Called before the ids are converted, so it runs even when a later conversion throws.
            NotifyDbModification();

            int iFolderId= ktayok.fubqht(folderId, v => ExceptionHelper.ThrowModelError2700(null, v));
            int iObjTypeId = ktayok.fubqht(objTypeId, qwqhki.cwibfl);

            // C# requires an out parameter to be assigned on every return path; setting it before
            // the try covers paths where the body never reaches the assignment from the output
            // parameter.
            id = "";

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_obj_create");
                AddInputParam(command, "p_objtypeid", IntegerParam1, iObjTypeId);
                AddInputParam(command, "p_folderid", IntegerParam1, iFolderId);
                AddInputParam(command, "p_name", Varchar256Param1, name);
                AddInputParam(command, "p_descr", Varchar256Param2, description);
                // The acting user's id and the update timestamp come from updateContext; the same
                // pair is bound by ObjectChangeType, ObjectUpdate and ObjectTouch.
                AddInputParam(command, "p_userid", IntegerParam1, updateContext.UserIdInteger);
                AddInputParam(command, "p_timestamp", TimestampParam2, updateContext.Timestamp);
                // The procedure writes the new object's id into this output parameter. Its Value
                // is read only after ExecuteNonQuery has returned.
                NpgsqlParameter paramObjId= AddOutputParam(command, "p_id", IntegerParam1);
                
                // --- perform operation
                OpenConnectionInternally(conn);
                command.ExecuteNonQuery();

                // For example, an output value of 42 becomes the string "42".
                id = ((int)paramObjId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) 
            {
                // The same exception is handed to ktayok.fubqia with each code string and a
                // throwing callback in turn: the user code maps to database error 4320 with the
                // user name, the folder code to model error 2700, and the type code to
                // qwqhki.cwibfl. ktayok.fubqib is called last.
                ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
                ktayok.fubqia(ex, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(ex, folderId));
                ktayok.fubqia(ex, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(ex, objTypeId));
                ktayok.fubqib(ex); 
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Deletes the object through up_spdm_obj_delete. No user id or timestamp is bound for this
        /// procedure.
        /// </summary>
        public void ObjectDelete( string id )
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);
            NotifyDbModification();

            // The object id uses qwqhki.cwibgb as its callback, the same method the catch block
            // calls for the object code.
            int iId = ktayok.fubqht(id, qwqhki.cwibgb);

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_obj_delete");
                AddInputParam(command, "p_id", IntegerParam1, iId);

                // --- perform operation
                OpenConnectionInternally(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) 
            {
                ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
                ktayok.fubqib(ex); 
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Changes an object's type through up_spdm_obj_change_type and records the acting user and
        /// timestamp.
        /// </summary>
        public void ObjectChangeType(string id, string objTypeId)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);
            qwqhki.cwiber("objTypeId", objTypeId, true);
            NotifyDbModification();

            int iId = ktayok.fubqht(id, qwqhki.cwibgb);
            int iObjTypeId = ktayok.fubqht(objTypeId, qwqhki.cwibfl);

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_obj_change_type");
                AddInputParam(command, "p_id", IntegerParam1, iId);
                AddInputParam(command, "p_otid", IntegerParam1, iObjTypeId);
                AddInputParam(command, "p_userid", IntegerParam1, updateContext.UserIdInteger);
                AddInputParam(command, "p_timestamp", TimestampParam2, updateContext.Timestamp);

                // --- perform operation
                OpenConnectionInternally(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) 
            {
                // Error codes are checked for the user first, then the object, then the type, each
                // with its own throwing callback, before the general ktayok.fubqib call.
                ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
                ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
                ktayok.fubqia(ex, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(ex, objTypeId));
                ktayok.fubqib(ex); 
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Updates name and description through up_spdm_obj_update. The folder and type are not
        /// changed here; ObjectMove and ObjectChangeType handle those.
        /// </summary>
        public void ObjectUpdate(  string id
                                 , string name
                                 , string description)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);
            qwqhki.cwiber("name", name, true);
            qwqhki.cwibeq("description", description);
            NotifyDbModification();

            int iId = ktayok.fubqht(id, qwqhki.cwibgb);

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_obj_update");
                AddInputParam(command, "p_id", IntegerParam1, iId);
                AddInputParam(command, "p_name", Varchar256Param1, name);
                AddInputParam(command, "p_descr", Varchar256Param2, description);
                AddInputParam(command, "p_userid", IntegerParam1, updateContext.UserIdInteger);
                AddInputParam(command, "p_timestamp", TimestampParam2, updateContext.Timestamp);

                // --- perform operation
                OpenConnectionInternally(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) 
            {
                // Here the object code is checked before the user code, the reverse of the order
                // in ObjectChangeType and ObjectTouch.
                ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
                ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
                ktayok.fubqib(ex); 
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Calls up_spdm_obj_touch with only the object id, the acting user and the timestamp, and
        /// sends no other object data.
        /// </summary>
        public void ObjectTouch(string id)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);
            NotifyDbModification();

            int iId = ktayok.fubqht(id, qwqhki.cwibgb);

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_obj_touch");
                AddInputParam(command, "p_id", IntegerParam1, iId);
                AddInputParam(command, "p_userid", IntegerParam1, updateContext.UserIdInteger);
                AddInputParam(command, "p_timestamp", TimestampParam2, updateContext.Timestamp);

                // --- perform operation
                OpenConnectionInternally(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) 
            {
                ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
                ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
                ktayok.fubqib(ex); 
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Moves an object to another folder through up_spdm_obj_move. No user id or timestamp is
        /// bound.
        /// </summary>
        public void ObjectMove(  string id
                               , string folderId)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);
            qwqhki.cwiber("folderId", folderId, true);
            NotifyDbModification();

            int iId = ktayok.fubqht(id, qwqhki.cwibgb);
            // The object id and the folder id use different callbacks, cwibgb and model error
            // 2700, matching the two codes mapped in the catch block.
            int iFolderId = ktayok.fubqht(folderId, v => ExceptionHelper.ThrowModelError2700(null, v));

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_obj_move");
                AddInputParam(command, "p_id", IntegerParam1, iId);
                AddInputParam(command, "p_folderid", IntegerParam1, iFolderId);

                // --- perform operation
                OpenConnectionInternally(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) 
            {
                ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
                ktayok.fubqia(ex, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(ex, folderId));
                ktayok.fubqib(ex); 
            }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Reads one object's fields through the output parameters of up_spdm_obj_getdetail, not
        /// through a result set.
        /// </summary>
        public void ObjectGetDetails( string id
                                    , out bool isFound
                                    , out ObjectRecord sObject)
        {
            TraceFncApi();
            qwqhki.cwiber("id", id, true);

            // The defaults are set first, so every early return leaves isFound false and sObject
            // as an empty record.
            isFound = false;
            sObject = new ObjectRecord();

            int iId;
            // When ktayok.fubqhu returns false, the method returns without opening a database
            // connection, and the caller sees the object as not found.
            if (!ktayok.fubqhu(id, out iId))
                return;

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                NpgsqlCommand command = CreateSqlCommand(conn, "up_spdm_obj_getdetail");
                // This is an input parameter, but its Value is read back later to fill ObjId, so
                // ObjId is simply iId formatted as text.
                NpgsqlParameter paramObjId = AddInputParam(command, "p_id", IntegerParam1, iId);
                NpgsqlParameter paramObjTypeId = AddOutputParam(command, "p_objtypeid", IntegerParam1);
                NpgsqlParameter paramFolderId = AddOutputParam(command, "p_folderid", IntegerParam1);
                NpgsqlParameter paramName = AddOutputParam(command, "p_name", Varchar256Param1);
                NpgsqlParameter paramDescr = AddOutputParam(command, "p_descr", Varchar256Param2);
                NpgsqlParameter paramCrtdBy = AddOutputParam(command, "p_crtd_by", Varchar128Param2);
                NpgsqlParameter paramCrtdOn = AddOutputParam(command, "p_crtd_on", TimestampParam2);
                NpgsqlParameter paramMdfdBy = AddOutputParam(command, "p_mdfd_by", Varchar128Param2);
                NpgsqlParameter paramMdfdOn = AddOutputParam(command, "p_mdfd_on", TimestampParam2);
                NpgsqlParameter paramLckdBy = AddOutputParam(command, "p_lckd_by", Varchar128Param2);
                NpgsqlParameter paramLckdOn = AddOutputParam(command, "p_lckd_on", TimestampParam2);

                // --- perform operation
                OpenConnectionInternally(conn);
                command.ExecuteNonQuery();

                // A null name output decides that no object was found; the other outputs are then
                // left unread and sObject keeps its defaults.
                isFound = !Convert.IsDBNull(paramName.Value);
                if( isFound )
                {
                    // The unguarded casts assume each non-lock output holds a value whenever the
                    // name is present; only the two lock outputs are checked for null.
                    sObject.ObjId = ((int)paramObjId.Value).ToString(CultureInfo.InvariantCulture);
                    sObject.TypeId = ((int)paramObjTypeId.Value).ToString(CultureInfo.InvariantCulture);
                    sObject.FolderId = ((int)paramFolderId.Value).ToString(CultureInfo.InvariantCulture);
                    sObject.Name = (string)paramName.Value;
                    sObject.Description = (string)paramDescr.Value;
                    sObject.CreatedBy = ((string)paramCrtdBy.Value).TrimEnd();
                    sObject.CreatedOn = ((DateTime)paramCrtdOn.Value).AsUtc();
                    sObject.ChangedBy = ((string)paramMdfdBy.Value).TrimEnd();
                    sObject.ChangedOn = ((DateTime)paramMdfdOn.Value).AsUtc();
                    // As in the row readers, a missing lock owner or time becomes an empty string
                    // or DateTimeExtensions.MIN_UTC_VALUE.
                    sObject.LockedBy = Convert.IsDBNull(paramLckdBy.Value) ? "" : ((string)paramLckdBy.Value).TrimEnd();
                    sObject.LockedOn = Convert.IsDBNull(paramLckdOn.Value) ? DateTimeExtensions.MIN_UTC_VALUE : ((DateTime)paramLckdOn.Value).AsUtc();
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) { ktayok.fubqib(ex); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }
        }

        /// <summary>
        /// Builds and runs a SELECT over t_objinst, adding filters for type and folder only when
        /// those ids are non-empty, and a row limit only when maxResults is positive.
        /// </summary>
        public void ObjectGetList( string    objTypeId
                                 , bool      inclSubtypes
                                 , string    folderId
                                 , int       maxResults
                                 , out ObjectRecord[] aObjects)
        {
            TraceFncApi();
            // The action runs only when the query will join t_objtype_cache, which happens when a
            // type is given and subtypes are included.
            if (!string.IsNullOrEmpty(objTypeId) & inclSubtypes)
                ExecuteRegisteredPreCommitAction(ktayop.eoxhrn);

            // This value is overwritten at the end of the method.
            aObjects = null;

            // An empty id leaves -1 here, but that value is never bound, because the parameter is
            // added only when the matching id is non-empty.
            int iObjTypeId = string.IsNullOrEmpty(objTypeId) ? -1 : ktayok.fubqht(objTypeId, qwqhki.cwibfl);
            int iFolderId = string.IsNullOrEmpty(folderId) ? -1 : ktayok.fubqht(folderId, v => ExceptionHelper.ThrowModelError2700(null, v));
            
            List<ObjectRecord> objs = new List<ObjectRecord>();

            // --- open DB access
            NpgsqlConnection conn = CreateConnectionInternally();
            try
            {
                // --- prepare command
                StringBuilder text = new StringBuilder();
                // The selected columns are in the same order the reader below expects;
                // lk.c_timestamp becomes LockedOn.
                text.Append(
@"SELECT 		oi.c_id,
				oi.c_objtypeid,
				oi.c_folderid,
				oi.c_name,
				oi.c_descr,
				pc.c_name,
				oi.c_crtd_on,
				pm.c_name,
				oi.c_mdfd_on,
				pl.c_name,
				lk.c_timestamp
FROM 			t_objinst oi
");

                // Joining on c_subtypeid lets the later WHERE clause filter on otc.c_objtypeid, so
                // objects of any type listed as a subtype of the requested type match as well.
                if (!string.IsNullOrEmpty(objTypeId) & inclSubtypes)
                    text.Append(
@"INNER JOIN		t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
");
                // Creator and modifier names use inner joins, so only rows with a matching
                // t_partyinfo entry for both are returned. Lock data uses outer joins, so unlocked
                // objects still appear with null lock columns.
                text.Append(
@"INNER JOIN      t_partyinfo pc ON oi.c_crtd_by = pc.c_id
INNER JOIN      t_partyinfo pm ON oi.c_mdfd_by = pm.c_id
LEFT OUTER JOIN t_lock 	 lk ON oi.c_id      = lk.c_objid
LEFT OUTER JOIN t_partyinfo pl ON lk.c_userid  = pl.c_id
");
                // With subtypes the filter applies to the cache table's type column; without
                // subtypes it applies to the object's own type column.
                if (!string.IsNullOrEmpty(objTypeId))
                {
                    string table = inclSubtypes ? "otc" : "oi";
                    text.Append(
@"WHERE			" + table + @".c_objtypeid	= @objtypeid
");
                }

                // The folder condition starts the clause only when no type condition was written
                // before it. For example, with an empty objTypeId and folderId "5", the text ends
                // with "WHERE oi.c_folderid = @folderid".
                if (!string.IsNullOrEmpty(folderId))
                {
                    string condition = string.IsNullOrEmpty(objTypeId) ? "WHERE" : "AND";
                    text.Append(condition + 
@"	oi.c_folderid	= @folderid
");
                }
                // A maxResults of zero or less adds no FETCH clause, so all matching rows are
                // returned.
                if (maxResults > 0)
                    text.Append(
@"FETCH FIRST @max_count ROWS ONLY
");
                string sql = text.ToString();
                // Only the SQL text is logged; the id values are bound as parameters and do not
                // appear in it.
                logger.DebugFormat("SQL: \n{0}", sql);

                // A blank command is used because the text is plain SQL, not a procedure name, and
                // each parameter is added under the same condition that wrote its placeholder.
                NpgsqlCommand command = CreateBlankSqlCommand(conn);
                command.CommandText = sql;
                if (!string.IsNullOrEmpty(objTypeId))
                    AddInputParam(command, "objtypeid", IntegerParam1, iObjTypeId);
                if (!string.IsNullOrEmpty(folderId))
                    AddInputParam(command, "folderid", IntegerParam1, iFolderId);
                if (maxResults > 0)
                    AddInputParam(command, "max_count", IntegerParam4, maxResults);

                // --- perform operation
                OpenConnectionInternally(conn);
                // The ordinals match the SELECT list; columns 5, 7 and 9 are the party names of
                // the creator, the modifier and the lock owner.
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        ObjectRecord objRec = new ObjectRecord();
                        objRec.ObjId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        objRec.TypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        objRec.FolderId = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        objRec.Name = reader.GetString(3);
                        objRec.Description = reader.GetString(4);
                        objRec.CreatedBy = reader.GetString(5).TrimEnd();
                        objRec.CreatedOn = reader.GetDateTime(6).AsUtc();
                        objRec.ChangedBy = reader.GetString(7).TrimEnd();
                        objRec.ChangedOn = reader.GetDateTime(8).AsUtc();
                        // Both lock columns come from outer joins, so they are null for objects
                        // without a row in t_lock.
                        objRec.LockedBy = reader.IsDBNull(9) ? "" : reader.GetString(9).TrimEnd();
                        objRec.LockedOn = reader.IsDBNull(10) ? DateTimeExtensions.MIN_UTC_VALUE : reader.GetDateTime(10).AsUtc();

                        objs.Add(objRec);
                    }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception ex) { ktayok.fubqib(ex); }
            finally
            {
                ReleaseConnectionInternally(conn);
            }

            // No rows gives an empty array, not the null assigned earlier.
            aObjects = objs.ToArray();
        }

        /// <summary>
        /// Passes an empty string as the second argument of the four-argument ObjectGetRels
        /// overload and returns its arcs unchanged.
        /// </summary>
        public void ObjectGetRels( string          id
                                 , RelDirection    direction
                                 , out RelArcRecord[] aArcs)
        {
            ObjectGetRels(id, "", direction, out aArcs);
        }
    }
    /** @endcond */
}
