/*
 * These methods change the schema and data of per-relation-type tables named t_xr_<id>. They add
 * and drop attribute columns c_a_<attrDefId>, add and drop a c_bulk BLOB column, create and drop
 * an index on an attribute column, and delete rows by the object type of one side of the relation.
 * Every method runs the same sequence: fill an args object, trace, check arguments, require an
 * active transaction, check id formats, build and log the SQL, open the connection, apply the
 * minimum timeout, execute, and release the connection in finally. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged. Any other exception is packed with the args into a
 * failure context and handed to the ModelDbMappings handlers.
 */
using System;
using System.Data.OracleClient;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    public partial class OracleDatabase :
        RaltaDor.IceNet.Core.Database.Implementation.IDatabase,
        RaltaDor.IceNet.Core.Database.Query.ICommandFactory
    {
        /// <summary>
        /// Deletes from t_xr_&lt;relTypeId&gt; each row whose from-side or to-side object id,
        /// chosen by direction, belongs to an object of one of the listed object types. It runs one
        /// DELETE per entry in aObjTypesDelete. With an empty array the connection is still opened
        /// and released, but no statement runs.
        /// </summary>
        public void RelTypeDeleteRolePrepare_Xpm(
            string relTypeId,
            RaltaDor.IceNet.Core.Model.Direction direction,
            string[] aObjTypesDelete
        )
        {
            // The args object is filled before any check so the same instance can become the
            // Request of the failure context if execution fails.
            var args = new RelTypeRoleArgs();
            args.RelTypeId = relTypeId;

            // Start with Xpm support code...

            TraceCaller();
            ArgumentChecker.RequireArgument("relTypeId", args.RelTypeId, true);
            ArgumentChecker.RequireArgument("aObjTypesDelete", aObjTypesDelete);
            // All checks run before CreateConnection, so a failure here leaves no connection to
            // release.
            RequireActiveTransaction();

            // The parsed value is not kept here; the call checks the format of the id, which is
            // then concatenated as text into the table name.
            ModelDbMappings.ParseIntOrNotify(args.RelTypeId, ArgumentChecker.RelTypeIdFormat);

            // Main body...

            var con = CreateConnection();
            try
            {
                // For example, relTypeId "12" with Direction.From gives "DELETE FROM t_xr_12 ri
                // WHERE ri.c_objfromid IN (SELECT oi.c_id FROM t_objinst oi WHERE oi.c_objtypeid =
                // :objtypeid)". Any other direction value selects c_objtoid. Only the object type
                // is bound as a parameter, so the text is the same for every loop pass.
                var cmdText =
                    /***/ "DELETE\n" +
                    /***/ "FROM t_xr_" + args.RelTypeId + " ri\n" +
                    /***/ "WHERE ri.c_obj" + (
                    /***/     (direction == RaltaDor.IceNet.Core.Model.Direction.From) ? 
                    /***/     "from" : 
                    /***/     "to"
                    /***/ ) + "id IN\n" +
                    /***/ "  ( SELECT oi.c_id\n" +
                    /***/ "    FROM t_objinst oi\n" +
                    /***/ "    WHERE oi.c_objtypeid = :objtypeid )\n";

                // Logged once before the loop because every iteration runs this same text.
                LogSql(cmdText);

                // One open connection is shared by all iterations; finally releases it even if
                // opening or a later step throws.
                OpenConnectionInternal(con);

                foreach (var objType in aObjTypesDelete)
                {
                    // Unlike the relation type id, each object type id is parsed and its parsed
                    // value is what gets bound.
                    var objTypeId = ModelDbMappings.ParseIntOrNotify(objType, ArgumentChecker.ObjTypeIdFormat);
                    // A fresh command is created per object type on the shared connection, each
                    // carrying the same text.
                    var cmd = CreateCommand(con);
                    cmd.CommandText = cmdText;
                    AddInputParameter(
                        cmd,
                        ":objtypeid",
                        IdParam,
                        objTypeId
                    );
                    EnsureMinimumTimeout(cmd);
                    // Deletes run in array order; if one throws, the ones already executed are not
                    // undone by this method, and the loop stops there.
                    cmd.ExecuteNonQuery();
                }
            }
            // Default exception handling...
            catch (IceNetRuntimeException)
            {
                // Rethrown as is so exceptions already in the framework's own form are not wrapped
                // a second time.
                throw;
            }
            catch(RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The failure context bundles the request args with the exception so the report
                // callback can describe which ids were involved.
                var failure = new RoleFailureContext();
                failure.Request = args;
                failure.Error = ex;
                // Checks the exception against ErrorCode20017 with ReportTypeError as the
                // reporting callback, before the general handler below.
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.ReportTypeError);
                // General handling for any database exception not dealt with by the code-specific
                // check above.
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Adds a nullable column c_a_&lt;attrDefId&gt; to t_xr_&lt;relTypeId&gt;, typed from
        /// valueType. For example, ids "5" and "7" give "ALTER TABLE t_xr_5 ADD c_a_7 &lt;type&gt;
        /// NULL;".
        /// </summary>
        public void RelTypeCreateAttrDef_Xpm(
            string relTypeId,
            string attrDefId,
            RaltaDor.IceNet.Core.Model.AttrValueType valueType
        )
        {
            var args = new RelTypeAttrArgs();
            args.RelTypeId = relTypeId;
            args.AttrDefId = attrDefId;

            // Start with Xpm support code...

            TraceCaller();
            ArgumentChecker.RequireArgument("relTypeId", args.RelTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", args.AttrDefId, true);
            RequireActiveTransaction();

            ModelDbMappings.ParseIntOrNotify(args.RelTypeId, ArgumentChecker.RelTypeIdFormat);
            // This check passes AttrDefIdPattern, where the other methods here pass
            // AttrDefIdFormat.
            ModelDbMappings.ParseIntOrNotify(args.AttrDefId, ArgumentChecker.AttrDefIdPattern);

            // Main body...

            var con = CreateConnection();
            try
            {
                // The type mapping runs inside try, so an exception from it goes through the same
                // handling as a failed statement.
                var valueTypeStr = GetOracleColumnType(valueType);

                // Like every DDL text in this file, it ends in ";\n" and is then passed to
                // BuildExecuteImmediateBlock rather than executed directly.
                var cmdText =
                    /***/ "ALTER TABLE t_xr_" + args.RelTypeId + " ADD c_a_" + args.AttrDefId + " " +
                    /***/ "" + valueTypeStr + " NULL;\n";

                LogSql(cmdText);

                // The DDL is replaced by the block built around it; both the plain statement and
                // the block are logged, so the log shows each.
                cmdText = BuildExecuteImmediateBlock(cmdText);

                LogSql(cmdText);

                var cmd = CreateCommand(con);
                cmd.CommandText = cmdText;

                // The connection is opened only after the command text is complete, so failures
                // while building text never open it.
                OpenConnectionInternal(con);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }
            // Default exception handling...
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch(RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var failure = new AttrFailureContext();
                failure.Request = args;
                failure.Error = ex;
                // Two specific codes are checked in turn, first ErrorCode20017 with the type
                // report, then AttrFailureCode with the attribute-definition report, before the
                // general handler.
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.ReportTypeError);
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.ReportAttrDefError);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Adds the nullable BLOB column c_bulk to t_xr_&lt;id&gt;; id "12" gives "ALTER TABLE
        /// t_xr_12 ADD c_bulk BLOB NULL;". RelTypeDeleteBulk_Xpm drops this same column.
        /// </summary>
        public void RelTypeCreateBulk_Xpm(string id)
        {
            var args = new RelTypeBulkArgs();
            args.Id = id;

            // Start with Xpm support code...

            TraceCaller();
            ArgumentChecker.RequireArgument("id", args.Id, true);
            RequireActiveTransaction();

            ModelDbMappings.ParseIntOrNotify(args.Id, ArgumentChecker.RelTypeIdFormat);

            // Main body...

            var con = CreateConnection();
            try
            {
                var cmdText =
                    /***/ "ALTER TABLE t_xr_" + args.Id + " ADD c_bulk BLOB NULL;\n";

                LogSql(cmdText);

                cmdText = BuildExecuteImmediateBlock(cmdText);

                LogSql(cmdText);

                var cmd = CreateCommand(con);
                cmd.CommandText = cmdText;

                OpenConnectionInternal(con);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }
            // Default exception handling...
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch(RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var failure = new BulkFailureContext();
                failure.Request = args;
                failure.Error = ex;
                // Only the type-level code is checked here because no attribute definition is
                // involved.
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.ReportTypeError);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Drops column c_a_&lt;attrDefId&gt; from t_xr_&lt;id&gt;, the column that
        /// RelTypeCreateAttrDef_Xpm adds under the same naming.
        /// </summary>
        public void RelTypeDeleteAttrDef_Xpm(
            string id,
            string attrDefId
        )
        {
            var args = new RelTypeAttrDropArgs();
            args.Id = id;
            args.AttrDefId = attrDefId;

            // Start with Xpm support code...

            TraceCaller();
            ArgumentChecker.RequireArgument("id", args.Id, true);
            ArgumentChecker.RequireArgument("attrDefId", args.AttrDefId, true);
            RequireActiveTransaction();

            ModelDbMappings.ParseIntOrNotify(args.Id, ArgumentChecker.RelTypeIdFormat);
            ModelDbMappings.ParseIntOrNotify(args.AttrDefId, ArgumentChecker.AttrDefIdFormat);

            // Main body...

            var con = CreateConnection();
            try
            {
                // For ids "12" and "7" this gives "ALTER TABLE t_xr_12 DROP COLUMN c_a_7;".
                var cmdText =
                    /***/ "ALTER TABLE t_xr_" + args.Id + " DROP COLUMN c_a_" + args.AttrDefId + ";\n";

                LogSql(cmdText);

                cmdText = BuildExecuteImmediateBlock(cmdText);

                LogSql(cmdText);

                var cmd = CreateCommand(con);
                cmd.CommandText = cmdText;

                OpenConnectionInternal(con);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }
            // Default exception handling...
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch(RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var failure = new AttrDropFailureContext();
                failure.Request = args;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.ReportTypeError);
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.ReportAttrDefError);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Drops the c_bulk column added by RelTypeCreateBulk_Xpm, with the same steps and only the
        /// type-level error code checked.
        /// </summary>
        public void RelTypeDeleteBulk_Xpm(string id)
        {
            var args = new RelTypeBulkDropArgs();
            args.Id = id;

            // Start with Xpm support code...

            TraceCaller();
            ArgumentChecker.RequireArgument("id", args.Id, true);
            RequireActiveTransaction();

            ModelDbMappings.ParseIntOrNotify(args.Id, ArgumentChecker.RelTypeIdFormat);

            // Main body...

            var con = CreateConnection();
            try
            {
                var cmdText =
                    /***/ "ALTER TABLE t_xr_" + args.Id + " DROP COLUMN c_bulk;\n";

                LogSql(cmdText);

                cmdText = BuildExecuteImmediateBlock(cmdText);

                LogSql(cmdText);

                var cmd = CreateCommand(con);
                cmd.CommandText = cmdText;

                OpenConnectionInternal(con);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }
            // Default exception handling...
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch(RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var failure = new BulkDropFailureContext();
                failure.Request = args;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.ReportTypeError);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Creates an index named IX_t_xr_&lt;relTypeId&gt;_a_&lt;attrDefId&gt; on the single
        /// column c_a_&lt;attrDefId&gt;. For ids "12" and "7" this gives "CREATE INDEX
        /// IX_t_xr_12_a_7 ON t_xr_12 (c_a_7);".
        /// </summary>
        public void RelTypeCreateAttrDefIndex_Xpm(string relTypeId, string attrDefId)
        {
            var args = new RelTypeAttrIndexArgs();
            args.RelTypeId = relTypeId;
            args.AttrDefId = attrDefId;

            // Start with Xpm support code...

            TraceCaller();
            ArgumentChecker.RequireArgument("relTypeId", args.RelTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", args.AttrDefId, true);
            RequireActiveTransaction();

            ModelDbMappings.ParseIntOrNotify(args.RelTypeId, ArgumentChecker.RelTypeIdFormat);
            ModelDbMappings.ParseIntOrNotify(args.AttrDefId, ArgumentChecker.AttrDefIdFormat);

            // Main body...

            var con = CreateConnection();
            try
            {
                // The index name is built only from the two ids, which lets
                // RelTypeDeleteAttrDefIndex_Xpm rebuild it without being told the name.
                var cmdText =
                    /***/ "CREATE INDEX IX_t_xr_" + args.RelTypeId + "_a_" + args.AttrDefId +
                    /***/ " ON t_xr_" + args.RelTypeId + " (c_a_" + args.AttrDefId + ");\n";

                LogSql(cmdText);

                cmdText = BuildExecuteImmediateBlock(cmdText);

                LogSql(cmdText);

                var cmd = CreateCommand(con);
                cmd.CommandText = cmdText;

                OpenConnectionInternal(con);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }
            // Default exception handling...
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch(RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var failure = new AttrIndexFailureContext();
                failure.Request = args;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.ReportTypeError);
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.ReportAttrDefError);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Drops the index that RelTypeCreateAttrDefIndex_Xpm creates, rebuilding its name from the
        /// same two ids.
        /// </summary>
        public void RelTypeDeleteAttrDefIndex_Xpm(string relTypeId, string attrDefId)
        {
            var args = new RelTypeAttrIndexDropArgs();
            args.RelTypeId = relTypeId;
            args.AttrDefId = attrDefId;

            // Start with Xpm support code...

            TraceCaller();
            ArgumentChecker.RequireArgument("relTypeId", args.RelTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", args.AttrDefId, true);
            RequireActiveTransaction();

            ModelDbMappings.ParseIntOrNotify(args.RelTypeId, ArgumentChecker.RelTypeIdFormat);
            ModelDbMappings.ParseIntOrNotify(args.AttrDefId, ArgumentChecker.AttrDefIdFormat);

            // Main body...

            var con = CreateConnection();
            try
            {
                // The index name must match the creation pattern exactly; ids "12" and "7" give
                // "DROP INDEX IX_t_xr_12_a_7;".
                var cmdText =
                    /***/ "DROP INDEX IX_t_xr_" + args.RelTypeId + "_a_" + args.AttrDefId + ";\n";

                LogSql(cmdText);

                cmdText = BuildExecuteImmediateBlock(cmdText);

                LogSql(cmdText);

                var cmd = CreateCommand(con);
                cmd.CommandText = cmdText;

                OpenConnectionInternal(con);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }
            // Default exception handling...
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch(RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var failure = new AttrIndexDropFailureContext();
                failure.Request = args;
                failure.Error = ex;
                ModelDbMappings.HandleOracleError(failure.Error, ErrorCode20017, failure.ReportTypeError);
                ModelDbMappings.HandleOracleError(failure.Error, AttrFailureCode, failure.ReportAttrDefError);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                // Released whether the statement succeeded, failed or the connection never opened.
                ReleaseConnectionInternal(con);
            }
        }
    }
}
