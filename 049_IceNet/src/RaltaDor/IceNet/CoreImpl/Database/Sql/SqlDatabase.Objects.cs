/*
 * Reads and changes objects and lists folder contents in a SQL Server database for SqlDatabase.
 * Each method that reaches the database follows the same order: a leading nepjchjwapuo call,
 * argument checks, conversion of string ids to int through knobesavewak.rwhovstgbsmz, a connection
 * from nepjchjwapuf, a command on it, parameters from nepjchjwapuk or nepjchjwapum, nepjchjwapug
 * on the connection just before execution, and nepjchjwapuh in finally. All of them except
 * ObjectGetList call named stored procedures, while ObjectGetList builds parameterized SELECT
 * text. Results come back as ObjectRecord values whose integer ids are turned into
 * invariant-culture strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Microsoft.Data.SqlClient;
using knobesavewam = RaltaDor.IceNet.CoreImpl.Database.Sql.SqlDatabase;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Lists objects of one type in one folder through up_spdm_folder_getobjs_bytype.
        /// inclSubtypes and maxCount go to the procedure unchanged, and each result row is read by
        /// column position 0 to 10 into an ObjectRecord.
        /// </summary>
        public void FolderGetObjsByType(string id, string objTypeId, bool inclSubtypes, int maxCount,
            out ObjectRecord[] aObjects)
        {
            nepjchjwapuo();
            // Both ids are checked with the flag true before conversion. Folder ids are then
            // converted with the pruifpgxhhkp delegate and type ids with pruifpgxhhkd, the same
            // pairing used by every method in this class.
            fddllecnpdik.pruifpgxhhjj(nameof(id), id, true);
            fddllecnpdik.pruifpgxhhjj(nameof(objTypeId), objTypeId, true);
            // Called here unconditionally. ObjectGetList makes the same call only when a type id
            // is given together with inclSubtypes.
            nepjchjwapur(knobesavewap.fbggowrivtjf);
            int num1 = knobesavewak.rwhovstgbsmz(id, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp));
            int num2 = knobesavewak.rwhovstgbsmz(objTypeId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkd));
            List<ObjectRecord> objectRecordList = new List<ObjectRecord>();
            // The connection is taken before the try so that the finally block can always pass it
            // to nepjchjwapuh, whether execution succeeds or fails.
            SqlConnection connection = nepjchjwapuf();
            try
            {
                SqlCommand command = nepjchjwapui(connection, "up_spdm_folder_getobjs_bytype");
                nepjchjwapuk(command, "@id", xsbynebqtoqi, num1);
                nepjchjwapuk(command, "@otid", xsbynebqtoqi, num2);
                nepjchjwapuk(command, "@incl_subtypes", xsbynebqtorr, inclSubtypes);
                nepjchjwapuk(command, "@max_count", xsbynebqtors, maxCount);
                // nepjchjwapug runs only after every parameter is attached, immediately before the
                // reader is opened.
                nepjchjwapug(connection);
                using (SqlDataReader sqlDataReader = command.ExecuteReader())
                {
                    while (sqlDataReader.Read())
                    {
                        ObjectRecord objectRecord = default(ObjectRecord);
                        // Columns 0 to 2 hold integer ids and are rendered with the invariant
                        // culture, so a value such as 1234 becomes "1234" regardless of the
                        // thread's culture settings.
                        objectRecord.ObjId = sqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        objectRecord.TypeId = sqlDataReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        objectRecord.FolderId = sqlDataReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        objectRecord.Name = sqlDataReader.GetString(3);
                        objectRecord.Description = sqlDataReader.GetString(4);
                        // User names lose their trailing spaces, so "smith   " becomes "smith".
                        // Columns 3 and 4 (name and description) are read without trimming.
                        objectRecord.CreatedBy = sqlDataReader.GetString(5).TrimEnd();
                        objectRecord.CreatedOn = fddllecnpdim.baxcimwftlvz(sqlDataReader.GetDateTime(6));
                        objectRecord.ChangedBy = sqlDataReader.GetString(7).TrimEnd();
                        objectRecord.ChangedOn = fddllecnpdim.baxcimwftlvz(sqlDataReader.GetDateTime(8));
                        // Columns 9 and 10 are null for an object without a lock. Such a record
                        // gets LockedBy "" and LockedOn fddllecnpdim.phekbmimipoc, not a converted
                        // date.
                        objectRecord.LockedBy = sqlDataReader.IsDBNull(9) ? "" : sqlDataReader.GetString(9).TrimEnd();
                        objectRecord.LockedOn = sqlDataReader.IsDBNull(10) ? fddllecnpdim.phekbmimipoc : fddllecnpdim.baxcimwftlvz(sqlDataReader.GetDateTime(10));
                        objectRecordList.Add(objectRecord);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // IceNetRuntimeException and DatabaseImplException propagate unchanged. Any other
                // exception is passed to knobesavewak.rwhovstgbsnh.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                nepjchjwapuh(connection);
            }

            // The array is built only after the connection has been released. When no row matched,
            // it is empty rather than null.
            aObjects = objectRecordList.ToArray();
        }

        public void FolderGetRoots(out FolderRecord[] sRootFolders)
        {
            // Root folders are obtained as the children of folder id "0", so the result has
            // exactly the shape that FolderGetChildren returns.
            FolderGetChildren("0", out sRootFolders);
        }

        public void ObjectCreate(string folderId, string objTypeId, string name, string description,
            out string id)
        {
            nepjchjwapuo();
            fddllecnpdik.pruifpgxhhjj(nameof(folderId), folderId, true);
            fddllecnpdik.pruifpgxhhjj(nameof(objTypeId), objTypeId, true);
            fddllecnpdik.pruifpgxhhjj(nameof(name), name, true);
            // The description goes through pruifpgxhhji, which takes no flag, whereas folder id,
            // type id and name are checked with pruifpgxhhjj and true.
            fddllecnpdik.pruifpgxhhji(nameof(description), description);
            // nepjchjwapup is called by every write method in this class (create, delete, change
            // type, update, touch, move), always after the argument checks. The read methods do
            // not call it.
            nepjchjwapup();
            int num1 = knobesavewak.rwhovstgbsmz(folderId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp));
            int num2 = knobesavewak.rwhovstgbsmz(objTypeId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkd));
            // id receives a value before the try, which the language requires of an out parameter
            // on every path that leaves the method normally.
            id = "";
            var connection = nepjchjwapuf();
            try
            {
                var command = nepjchjwapui(connection, "up_spdm_obj_create");
                nepjchjwapuk(command, "@objtypeid", xsbynebqtoqi, num2);
                nepjchjwapuk(command, "@folderid", xsbynebqtoqi, num1);
                nepjchjwapuk(command, "@name", xsbynebqtoql, name);
                nepjchjwapuk(command, "@descr", xsbynebqtoqm, description);
                // Create, ChangeType, Update and Touch all send waskdqranyqi.ppnwrxiwcuyn as
                // @userid and waskdqranyqi.Timestamp as @timestamp. Delete and Move send neither.
                nepjchjwapuk(command, "@userid", xsbynebqtoqi, (object) this.waskdqranyqi.ppnwrxiwcuyn);
                nepjchjwapuk(command, "@timestamp", xsbynebqtorq, (object) this.waskdqranyqi.Timestamp);
                // @id is added through nepjchjwapum with no value. Once ExecuteNonQuery returns,
                // its Value is cast to int, so 42 yields "42".
                SqlParameter sqlParameter = this.nepjchjwapum(command, "@id", xsbynebqtoqi);
                this.nepjchjwapug(connection);
                command.ExecuteNonQuery();
                id = ((int) sqlParameter.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                nepjchjwapuh(connection);
            }
        }

        /// <summary>
        /// Deletes one object through up_spdm_obj_delete, sending only its id. Object ids are
        /// converted with the pruifpgxhhkt delegate.
        /// </summary>
        public void ObjectDelete(string id)
        {
            this.nepjchjwapuo();
            fddllecnpdik.pruifpgxhhjj(nameof(id), id, true);
            this.nepjchjwapup();
            int num = knobesavewak.rwhovstgbsmz(id, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
            SqlConnection connection = this.nepjchjwapuf();
            try
            {
                SqlCommand command = this.nepjchjwapui(connection, "up_spdm_obj_delete");
                this.nepjchjwapuk(command, "@id", xsbynebqtoqi, num);
                this.nepjchjwapug(connection);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                this.nepjchjwapuh(connection);
            }
        }

        /// <summary>
        /// Assigns a new type to an existing object through up_spdm_obj_change_type. The object id
        /// is converted with pruifpgxhhkt and the type id with pruifpgxhhkd before the connection
        /// is opened.
        /// </summary>
        public void ObjectChangeType(string id, string objTypeId)
        {
            this.nepjchjwapuo();
            fddllecnpdik.pruifpgxhhjj(nameof(id), id, true);
            fddllecnpdik.pruifpgxhhjj(nameof(objTypeId), objTypeId, true);
            this.nepjchjwapup();
            int num1 = knobesavewak.rwhovstgbsmz(id, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
            int num2 = knobesavewak.rwhovstgbsmz(objTypeId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkd));
            SqlConnection connection = this.nepjchjwapuf();
            try
            {
                SqlCommand command = this.nepjchjwapui(connection, "up_spdm_obj_change_type");
                this.nepjchjwapuk(command, "@id", xsbynebqtoqi, num1);
                this.nepjchjwapuk(command, "@otid", xsbynebqtoqi, num2);
                this.nepjchjwapuk(command, "@userid", xsbynebqtoqi, (object) this.waskdqranyqi.ppnwrxiwcuyn);
                this.nepjchjwapuk(command, "@timestamp", xsbynebqtorq, (object) this.waskdqranyqi.Timestamp);
                this.nepjchjwapug(connection);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                this.nepjchjwapuh(connection);
            }
        }

        /// <summary>
        /// Replaces an object's name and description through up_spdm_obj_update. The arguments are
        /// checked exactly as in ObjectCreate, so name is required and description uses the
        /// flagless check.
        /// </summary>
        public void ObjectUpdate(string id, string name, string description)
        {
            this.nepjchjwapuo();
            fddllecnpdik.pruifpgxhhjj(nameof(id), id, true);
            fddllecnpdik.pruifpgxhhjj(nameof(name), name, true);
            fddllecnpdik.pruifpgxhhji(nameof(description), description);
            this.nepjchjwapup();
            int num = knobesavewak.rwhovstgbsmz(id, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
            SqlConnection connection = this.nepjchjwapuf();
            try
            {
                SqlCommand command = this.nepjchjwapui(connection, "up_spdm_obj_update");
                this.nepjchjwapuk(command, "@id", xsbynebqtoqi, num);
                this.nepjchjwapuk(command, "@name", xsbynebqtoql, name);
                this.nepjchjwapuk(command, "@descr", xsbynebqtoqm, description);
                this.nepjchjwapuk(command, "@userid", xsbynebqtoqi, (object) this.waskdqranyqi.ppnwrxiwcuyn);
                this.nepjchjwapuk(command, "@timestamp", xsbynebqtorq, (object) this.waskdqranyqi.Timestamp);
                this.nepjchjwapug(connection);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                this.nepjchjwapuh(connection);
            }
        }

        /// <summary>
        /// Calls up_spdm_obj_touch with only the object id, user id and timestamp, leaving name,
        /// description, type and folder out of the parameter list.
        /// </summary>
        public void ObjectTouch(string id)
        {
            this.nepjchjwapuo();
            fddllecnpdik.pruifpgxhhjj(nameof(id), id, true);
            this.nepjchjwapup();
            int num = knobesavewak.rwhovstgbsmz(id, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
            SqlConnection connection = this.nepjchjwapuf();
            try
            {
                SqlCommand command = this.nepjchjwapui(connection, "up_spdm_obj_touch");
                this.nepjchjwapuk(command, "@id", xsbynebqtoqi, num);
                this.nepjchjwapuk(command, "@userid", xsbynebqtoqi, (object) this.waskdqranyqi.ppnwrxiwcuyn);
                this.nepjchjwapuk(command, "@timestamp", xsbynebqtorq, (object) this.waskdqranyqi.Timestamp);
                this.nepjchjwapug(connection);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                this.nepjchjwapuh(connection);
            }
        }

        /// <summary>
        /// Moves an object to another folder through up_spdm_obj_move. The object id uses the
        /// pruifpgxhhkt delegate and the folder id uses pruifpgxhhkp.
        /// </summary>
        public void ObjectMove(string id, string folderId)
        {
            this.nepjchjwapuo();
            fddllecnpdik.pruifpgxhhjj(nameof(id), id, true);
            fddllecnpdik.pruifpgxhhjj(nameof(folderId), folderId, true);
            this.nepjchjwapup();
            int num1 = knobesavewak.rwhovstgbsmz(id, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
            int num2 = knobesavewak.rwhovstgbsmz(folderId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp));
            SqlConnection connection = this.nepjchjwapuf();
            try
            {
                SqlCommand command = this.nepjchjwapui(connection, "up_spdm_obj_move");
                this.nepjchjwapuk(command, "@id", xsbynebqtoqi, num1);
                this.nepjchjwapuk(command, "@folderid", xsbynebqtoqi, num2);
                this.nepjchjwapug(connection);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                this.nepjchjwapuh(connection);
            }
        }

        /// <summary>
        /// Fetches one object through output parameters of up_spdm_obj_getdetail instead of a
        /// result set. isFound reports whether the procedure returned a name.
        /// </summary>
        public void ObjectGetDetails(string id, out bool isFound, out ObjectRecord sObject)
        {
            nepjchjwapuo();
            fddllecnpdik.pruifpgxhhjj(nameof(id), id, true);
            // Both out values are set first, so an early return still yields isFound false and an
            // empty ObjectRecord.
            isFound = false;
            sObject = new ObjectRecord();
            int num;
            // Unlike the other methods, the id goes through rwhovstgbsna, which returns a bool.
            // When it returns false, the method exits before any connection is opened.
            if (!knobesavewak.rwhovstgbsna(id, out num))
                return;
            SqlConnection connection = this.nepjchjwapuf();
            try
            {
                SqlCommand command = this.nepjchjwapui(connection, "up_spdm_obj_getdetail");
                // @id goes in as an input, and its Value is read back afterwards to fill ObjId.
                SqlParameter sqlParameter1 = this.nepjchjwapuk(command, "@id", xsbynebqtoqi, num);
                SqlParameter sqlParameter2 = this.nepjchjwapum(command, "@objtypeid", xsbynebqtoqi);
                SqlParameter sqlParameter3 = this.nepjchjwapum(command, "@folderid", xsbynebqtoqi);
                SqlParameter sqlParameter4 = this.nepjchjwapum(command, "@name", xsbynebqtoql);
                SqlParameter sqlParameter5 = this.nepjchjwapum(command, "@descr", xsbynebqtoqm);
                SqlParameter sqlParameter6 = this.nepjchjwapum(command, "@crtd_by", xsbynebqtoqw);
                SqlParameter sqlParameter7 = this.nepjchjwapum(command, "@crtd_on", xsbynebqtorq);
                SqlParameter sqlParameter8 = this.nepjchjwapum(command, "@mdfd_by", xsbynebqtoqw);
                SqlParameter sqlParameter9 = this.nepjchjwapum(command, "@mdfd_on", xsbynebqtorq);
                SqlParameter sqlParameter10 = this.nepjchjwapum(command, "@lckd_by", xsbynebqtoqw);
                SqlParameter sqlParameter11 = this.nepjchjwapum(command, "@lckd_on", xsbynebqtorq);
                this.nepjchjwapug(connection);
                command.ExecuteNonQuery();
                // The decision rests on @name alone. Once it is non-null, the type id, folder id
                // and audit outputs are cast directly without null checks.
                isFound = !Convert.IsDBNull(sqlParameter4.Value);
                if (isFound)
                {
                    sObject.ObjId = ((int) sqlParameter1.Value).ToString(CultureInfo.InvariantCulture);
                    sObject.TypeId = ((int) sqlParameter2.Value).ToString(CultureInfo.InvariantCulture);
                    sObject.FolderId = ((int) sqlParameter3.Value).ToString(CultureInfo.InvariantCulture);
                    sObject.Name = (string) sqlParameter4.Value;
                    sObject.Description = (string) sqlParameter5.Value;
                    sObject.CreatedBy = ((string) sqlParameter6.Value).TrimEnd();
                    sObject.CreatedOn = fddllecnpdim.baxcimwftlvz((DateTime) sqlParameter7.Value);
                    sObject.ChangedBy = ((string) sqlParameter8.Value).TrimEnd();
                    sObject.ChangedOn = fddllecnpdim.baxcimwftlvz((DateTime) sqlParameter9.Value);
                    // The lock outputs are nullable and default to "" and
                    // fddllecnpdim.phekbmimipoc, the same way the reader-based methods handle
                    // columns 9 and 10.
                    sObject.LockedBy = Convert.IsDBNull(sqlParameter10.Value) ? "" : ((string) sqlParameter10.Value).TrimEnd();
                    sObject.LockedOn = Convert.IsDBNull(sqlParameter11.Value) ? fddllecnpdim.phekbmimipoc : fddllecnpdim.baxcimwftlvz((DateTime) sqlParameter11.Value);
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
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                nepjchjwapuh(connection);
            }
        }

        /// <summary>
        /// Builds a SELECT statement from whichever filters are supplied. A null or empty objTypeId
        /// or folderId drops that condition, and maxResults of zero or below drops the TOP clause,
        /// so calling with no filters and 0 returns every object.
        /// </summary>
        public void ObjectGetList(
            string objTypeId,
            bool inclSubtypes,
            string folderId,
            int maxResults,
            out ObjectRecord[] aObjects)
        {
            nepjchjwapuo();
            // The non-short-circuit & still evaluates to true only when a type id is given and
            // inclSubtypes is set.
            if (!string.IsNullOrEmpty(objTypeId) & inclSubtypes)
                nepjchjwapur(knobesavewap.fbggowrivtjf);
            aObjects = null;
            // -1 is a placeholder for an absent filter. It is never sent, because the matching
            // parameter is added only when the id is non-empty.
            int num1 = !string.IsNullOrEmpty(objTypeId) ? knobesavewak.rwhovstgbsmz(objTypeId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkd)) : -1;
            int num2 = !string.IsNullOrEmpty(folderId) ? knobesavewak.rwhovstgbsmz(folderId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp)) : -1;
            List<ObjectRecord> objectRecordList = new List<ObjectRecord>();
            SqlConnection connection = nepjchjwapuf();
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // The row limit goes in as the @max_count parameter rather than as text inside the
                // statement.
                if (maxResults > 0)
                    stringBuilder.Append("SELECT TOP (@max_count)\n");
                else
                    stringBuilder.Append("SELECT\n");
                // The column order must match the reader indices below. Index 5 is the creator's
                // name from pc, 7 the modifier's name from pm, 9 the lock holder's name from pl,
                // and 10 the lock timestamp from lk.
                stringBuilder.Append("\t\t \t\toi.c_id,\n\t\t\t\toi.c_objtypeid,\n\t\t\t\toi.c_folderid,\n\t\t\t\toi.c_name,\n\t\t\t\toi.c_descr,\n\t\t\t\tpc.c_name,\n\t\t\t\toi.c_crtd_on,\n\t\t\t\tpm.c_name,\n\t\t\t\toi.c_mdfd_on,\n\t\t\t\tpl.c_name,\n\t\t\t\tlk.c_timestamp\nFROM \t\t\tt_objinst oi\n");
                // With subtypes, each object is joined to t_objtype_cache on its own type as
                // c_subtypeid, so filtering on the cache's c_objtypeid matches a type and its
                // subtypes.
                if (!string.IsNullOrEmpty(objTypeId) & inclSubtypes)
                    stringBuilder.Append("INNER JOIN\t\tt_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");
                // The inner joins keep only objects whose creator and modifier rows exist in
                // t_partyinfo. The outer joins keep unlocked objects and leave columns 9 and 10
                // null for them.
                stringBuilder.Append("INNER JOIN      t_partyinfo pc ON oi.c_crtd_by = pc.c_id\nINNER JOIN      t_partyinfo pm ON oi.c_mdfd_by = pm.c_id\nLEFT OUTER JOIN t_lock \t lk ON oi.c_id      = lk.c_objid\nLEFT OUTER JOIN t_partyinfo pl ON lk.c_userid  = pl.c_id\n");
                if (!string.IsNullOrEmpty(objTypeId))
                {
                    // For example, objTypeId "5" with inclSubtypes true produces "WHERE
                    // otc.c_objtypeid = @objtypeid", and with inclSubtypes false the condition
                    // tests oi.c_objtypeid instead.
                    string str = inclSubtypes ? "otc" : "oi";
                    stringBuilder.Append("WHERE\t\t\t" + str + ".c_objtypeid\t= @objtypeid\n");
                }
                if (!string.IsNullOrEmpty(folderId))
                {
                    // The folder condition opens the WHERE clause when no type filter was written,
                    // and is joined with AND otherwise.
                    string str = string.IsNullOrEmpty(objTypeId) ? "WHERE" : "AND";
                    stringBuilder.Append(str + "\toi.c_folderid\t= @folderid\n");
                }

                string cmdText = stringBuilder.ToString();
                // The finished statement text is written through the static xsbynebqtoqh member's
                // DebugFormat. Caller-supplied values never enter the text; they appear only as
                // parameter names.
                knobesavewam.xsbynebqtoqh.DebugFormat("SQL: \n{0}", cmdText);
                // nepjchjwapuj creates a command on the connection without a procedure name, and
                // the generated text is then assigned as its CommandText.
                SqlCommand command = this.nepjchjwapuj(connection);
                command.CommandText = cmdText;
                // Parameters are added under the same conditions that produced their placeholders,
                // so the statement and its parameter list always agree.
                if (!string.IsNullOrEmpty(objTypeId))
                    this.nepjchjwapuk(command, "@objtypeid", knobesavewam.xsbynebqtoqi, num1);
                if (!string.IsNullOrEmpty(folderId))
                    this.nepjchjwapuk(command, "@folderid", knobesavewam.xsbynebqtoqi, num2);
                if (maxResults > 0)
                    this.nepjchjwapuk(command, "@max_count", knobesavewam.xsbynebqtors, maxResults);
                this.nepjchjwapug(connection);
                using (SqlDataReader sqlDataReader = command.ExecuteReader())
                {
                    while (sqlDataReader.Read())
                    {
                        ObjectRecord objectRecord = default(ObjectRecord);
                        objectRecord.ObjId = sqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        objectRecord.TypeId = sqlDataReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        objectRecord.FolderId = sqlDataReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        objectRecord.Name = sqlDataReader.GetString(3);
                        objectRecord.Description = sqlDataReader.GetString(4);
                        objectRecord.CreatedBy = sqlDataReader.GetString(5).TrimEnd();
                        objectRecord.CreatedOn = fddllecnpdim.baxcimwftlvz(sqlDataReader.GetDateTime(6));
                        objectRecord.ChangedBy = sqlDataReader.GetString(7).TrimEnd();
                        objectRecord.ChangedOn = fddllecnpdim.baxcimwftlvz(sqlDataReader.GetDateTime(8));
                        objectRecord.LockedBy = sqlDataReader.IsDBNull(9) ? "" : sqlDataReader.GetString(9).TrimEnd();
                        objectRecord.LockedOn = sqlDataReader.IsDBNull(10) ? fddllecnpdim.phekbmimipoc : fddllecnpdim.baxcimwftlvz(sqlDataReader.GetDateTime(10));
                        objectRecordList.Add(objectRecord);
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
            catch (Exception ex)
            {
                knobesavewak.rwhovstgbsnh(ex);
            }
            finally
            {
                nepjchjwapuh(connection);
            }

            // As in FolderGetObjsByType, the result array is built after the connection is
            // released, and it is empty when no rows matched.
            aObjects = objectRecordList.ToArray();
        }

        public void ObjectGetRels(
            string id,
            RelDirection direction,
            out RelArcRecord[] aArcs)
        {
            // Passes "" as the second argument to the four-argument ObjectGetRels overload,
            // forwarding id and direction unchanged.
            ObjectGetRels(id, "", direction, out aArcs);
        }
    }
}
