/*
 * Maintains per-object-type extension tables named t_xo_<typeId>, which hold one column
 * c_a_<attrDefId> for each extended attribute, and removes a type's object rows from listed t_xo_
 * and t_xr_ tables. Each public method checks its arguments and requires an active transaction.
 * Each then creates its own connection, builds SQL text with ids spliced into table and column
 * names, runs it, and releases the connection in finally. Whether a type's t_xo_ table exists is
 * inferred from ObjTypeGetAttrDefs returning any extended attribute definition.
 * ObjTypeMoveAttrDef_Xpm chains the others: it adds the target column first, copies the data, then
 * drops the source column.
 */
using System;
using System.Linq;
using System.Data.OracleClient;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

using RaltaDor.IceNet.Core.Model;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        // ==================================================
        //       O P E R A T I O N S             object type
        // ==================================================
        public void ObjTypeDelete_Xpm( string id )
        {
            // Drops the type's t_xo_ table, but only when ObjTypeGetAttrDefs reports at least one
            // extended attribute definition. Otherwise nothing is executed, and the connection is
            // created and released without ever being opened. The parsed integer nID, not the raw
            // id string, is what gets spliced into the table name.
            TraceCaller();
            ArgumentChecker.RequireArgument("id", id, true);
            RequireActiveTransaction();
            int nID = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.ObjTypeIdFormat);
            OracleConnection x = CreateConnection();
            try
            {
                ObjAttrDefRecord[] recs;
                // Any extended definition means the t_xo_ table exists, so the filtered list only
                // needs to be non-empty.
                ObjTypeGetAttrDefs(id, out recs);
                ObjAttrDefRecord[] exRecs = recs.Where( o => o.isExtended ).ToArray();
                if( exRecs.Length > 0 )
                {

                    // delete tables
                    string s = "DROP TABLE t_xo_" + nID + ";\n";
                    LogSql(s);
                    // The DROP is logged, then wrapped by BuildExecuteImmediateBlock and logged
                    // again, so the log shows both the plain statement and the text actually
                    // executed.
                    s = BuildExecuteImmediateBlock(s);
                    LogSql(s);
                    OracleCommand cmd = CreateCommand(x);
                    cmd.CommandText = s;
                    // The connection is opened only here, after the command is prepared, so the
                    // no-table path never opens it.
                    OpenConnectionInternal(x);
                    EnsureMinimumTimeout(cmd);
                    cmd.ExecuteNonQuery();
                }
                
            }// try
            catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) { throw; }
            catch( DatabaseImplException ) { throw; }
            catch( Exception ex )
            {
                // Runtime exceptions and DatabaseImplException pass through untouched above. Any
                // other exception is first offered to HandleOracleError with the type-id error key
                // and a lazily built "ID: <id>" message, then to HandleDatabaseException.
                ModelDbMappings.HandleOracleError( ex, c253ae5189fe5634c8f9719c65d600218, () => "ID: " + id ); 
                ModelDbMappings.HandleDatabaseException( ex );
            }
            finally
            {
                // Runs on every path, including rethrows, so the connection from CreateConnection
                // is always released.
                ReleaseConnectionInternal(x);
            }
        }

        /// <summary>
        /// Deletes rows belonging to objects whose own type is exactly objTypeId: their rows in
        /// each listed t_xo_ table, and their relation rows in each listed t_xr_ table, matched on
        /// the from side and the to side separately. Objects of subtypes are not matched, because
        /// the subquery compares t_objinst.c_objtypeid directly instead of going through
        /// t_objtype_cache. All statements share one connection that is opened once. Empty arrays
        /// simply skip their loop.
        /// </summary>
        public void ObjTypeDeleteInheritPrepare_Xpm( string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo )
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);
            ArgumentChecker.RequireArgument("aDeleteObjTypeInfo", aDeleteObjTypeInfo);
            ArgumentChecker.RequireArgument("aDeleteRelTypesFrom", aDeleteRelTypesFrom);
            ArgumentChecker.RequireArgument("aDeleteRelTypesTo", aDeleteRelTypesTo);
            RequireActiveTransaction();
         
            OracleConnection conn = CreateConnection();
            try
            {
                OpenConnectionInternal(conn);
                    
                // delete OBJ-OBJ-INFOS
                foreach( string s in aDeleteObjTypeInfo )
                {
                    // objTypeId is re-parsed on every iteration with the same result and bound as
                    // :objtypeid. The info id is spliced into the table name, because a table name
                    // cannot be a bind variable. Example: objTypeId "5" and s "3" delete from
                    // t_xo_3 the rows whose c_id is an object instance of type 5.
                    int nObjTypeId = ModelDbMappings.ParseIntOrNotify( objTypeId, ArgumentChecker.ObjTypeIdFormat );
                    int nObjInfoId = ModelDbMappings.ParseIntOrNotify( s, ArgumentChecker.ObjTypeIdFormat );

                    string xCmdText = "DELETE\nFROM t_xo_" + nObjInfoId + "\nWHERE c_id IN\n  ( SELECT oi.c_id\n    FROM t_objinst oi\n    WHERE oi.c_objtypeid = :objtypeid );\n";
                    LogSql( xCmdText );

                    OracleCommand xCmd = CreateCommand( conn );
                    xCmd.CommandText = xCmdText;
                    AddInputParameter( xCmd, ":objtypeid", IdParam, nObjTypeId );
                        
                    EnsureMinimumTimeout( xCmd );
                    xCmd.ExecuteNonQuery();
                }
                    
                // delete REL-OBJ-INFOS by FROM
                foreach( string s in aDeleteRelTypesFrom )
                {
                    int nObjTypeId = ModelDbMappings.ParseIntOrNotify( objTypeId, ArgumentChecker.ObjTypeIdFormat );
                    // Relation-info ids are checked against the relation-type format. Rows are
                    // matched on c_objfromid here and on c_objtoid in the next loop.
                    int nRelInfoId = ModelDbMappings.ParseIntOrNotify( s, ArgumentChecker.RelTypeIdFormat );

                    string xCmdText = "DELETE\nFROM t_xr_" + nRelInfoId + "\nWHERE c_objfromid IN\n  ( SELECT  oi.c_id\n    FROM t_objinst oi \n    WHERE oi.c_objtypeid = :objtypeid );\n";
                    LogSql( xCmdText );

                    OracleCommand xCmd = CreateCommand( conn );
                    xCmd.CommandText = xCmdText;
                    AddInputParameter( xCmd, ":objtypeid", IdParam, nObjTypeId );

                    EnsureMinimumTimeout( xCmd );
                    xCmd.ExecuteNonQuery();
                }
                    
                // delete REL-OBJ-INFOS by TO
                foreach( string s in aDeleteRelTypesTo )
                {
                    int nObjTypeId = ModelDbMappings.ParseIntOrNotify( objTypeId, ArgumentChecker.ObjTypeIdFormat );
                    int nRelInfoId = ModelDbMappings.ParseIntOrNotify( s, ArgumentChecker.RelTypeIdFormat );

                    string xCmdText = "DELETE\nFROM t_xr_" + nRelInfoId + "\nWHERE c_objtoid IN\n  ( SELECT oi.c_id\n    FROM t_objinst oi\n    WHERE oi.c_objtypeid = :objtypeid );\n";
                    LogSql( xCmdText );

                    OracleCommand xCmd = CreateCommand( conn );
                    xCmd.CommandText = xCmdText;
                    AddInputParameter( xCmd, ":objtypeid", IdParam, nObjTypeId );

                    EnsureMinimumTimeout( xCmd );
                    xCmd.ExecuteNonQuery();
                }
            }// try
            catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) { throw; }
            catch( DatabaseImplException ) { throw; }
            catch( Exception ex )
            {
                // Unlike the other methods, there is no HandleOracleError step here; every
                // exception not rethrown above goes straight to HandleDatabaseException.
                ModelDbMappings.HandleDatabaseException( ex );
            }
            finally
            {
                ReleaseConnectionInternal( conn );
            }
        }
        
        /// <summary>
        /// Adds the column c_a_&lt;attrDefId&gt; for an extended attribute to the type's t_xo_
        /// table, creating the table first when the type has no extended definitions yet. Both ids
        /// are parse-checked against their formats, but the parsed values are discarded and the
        /// original strings are spliced into the DDL.
        /// </summary>
        public void ObjTypeCreateAttrDef_Xpm( string objTypeId, string attrDefId, AttrValueType valueType )
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            RequireActiveTransaction();
            ModelDbMappings.ParseIntOrNotify(objTypeId, ArgumentChecker.ObjTypeIdFormat);
            ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdPattern);

            OracleConnection conn = CreateConnection();
            try
            {
                string cmdText = null;
                // The column's SQL type comes from GetOracleColumnType and is used by both
                // branches.
                string colType = GetOracleColumnType(valueType);
                
                ObjAttrDefRecord[] recs;
                ObjTypeGetAttrDefs(objTypeId, out recs);
                ObjAttrDefRecord[] exRecs = recs.Where(o => o.isExtended).ToArray();
                // Any extended definition means t_xo_<objTypeId> already exists, so only a
                // nullable column is added. Example: objTypeId "12" and attrDefId "7" give ALTER
                // TABLE t_xo_12 ADD c_a_7 <type> NULL.
                if (exRecs.Length > 0)
                {
                    // alter table
                    cmdText = "ALTER TABLE t_xo_" + objTypeId + " ADD " + "c_a_" + attrDefId + " " + colType + " NULL;\n";
                    LogSql(cmdText);
                }
                else
                {
                    // The new table holds the key column c_id plus the first attribute column. Its
                    // primary key allows at most one row per object, and its foreign key to
                    // t_objinst with ON DELETE CASCADE removes the row when the object instance is
                    // deleted.
                    cmdText  = "CREATE TABLE t_xo_" + objTypeId + "\n";
                    cmdText += "(\n";
                    cmdText += "    c_id        INT               NOT NULL,\n";
                    cmdText += "    c_a_" + attrDefId+ " " + colType + "\n";
                    cmdText += ");\n";
                    cmdText += "\n";
                    cmdText += "ALTER TABLE t_xo_" + objTypeId + " " + "ADD CONSTRAINT " + "PK_t_xo_" + objTypeId + " PRIMARY KEY (c_id);\n";
                    cmdText += "\n";
                    cmdText += "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT " + "FK_t_xr_" + objTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE;\n";
                    LogSql(cmdText);
                }
                
                // Both variants pass through BuildExecuteImmediateBlock and are sent as a single
                // command, logged before and after wrapping.
                cmdText = BuildExecuteImmediateBlock(cmdText);
                LogSql(cmdText);
                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = cmdText;
                        
                OpenConnectionInternal(conn);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }// try
            catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) { throw; }
            catch( DatabaseImplException ) { throw; }
            catch( Exception ex )
            {
                // The exception is offered to HandleOracleError twice, once with the type-id key
                // and message and once with the attribute-id key, before the generic handler runs.
                ModelDbMappings.HandleOracleError( ex, c253ae5189fe5634c8f9719c65d600218, () => "ID: " + objTypeId ); 
                ModelDbMappings.HandleOracleError( ex, c38ff253fdac093d8c112b54c859be52c, () => "ID: " + attrDefId ); 
                ModelDbMappings.HandleDatabaseException( ex );
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }
                
        /// <summary>
        /// Removes an extended attribute's storage. If ObjTypeGetAttrDefs still returns extended
        /// definitions for the type, only column c_a_&lt;attrDefId&gt; is dropped from
        /// t_xo_&lt;objTypeId&gt;; if none are returned, the whole t_xo_ table is dropped. The
        /// branch therefore depends on the definitions stored at the moment of the call.
        /// </summary>
        public void ObjTypeDeleteAttrDef_Xpm( string objTypeId, string attrDefId )
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            RequireActiveTransaction();
            ModelDbMappings.ParseIntOrNotify(objTypeId, ArgumentChecker.ObjTypeIdFormat);
            ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdPattern);
            
            OracleConnection conn = CreateConnection();
            try
            {
                string cmdText = null;
    
                ObjAttrDefRecord[] recs;
                ObjTypeGetAttrDefs(objTypeId, out recs);
                ObjAttrDefRecord[] exRecs = recs.Where(o => o.isExtended).ToArray();
                if (exRecs.Length > 0)
                {
                    //   delete column
                    cmdText = "ALTER TABLE t_xo_" + objTypeId + " DROP COLUMN c_a_" + attrDefId + ";\n";
                    LogSql(cmdText);
                }
                else
                {
                    // drop table
                    cmdText = "DROP TABLE t_xo_" + objTypeId + ";\n";
                    LogSql(cmdText);
                }
                
                // As in the create path, the plain text and the wrapped text are both logged
                // before execution.
                cmdText = BuildExecuteImmediateBlock(cmdText);
                LogSql(cmdText);
                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = cmdText;
                        
                OpenConnectionInternal(conn);
                EnsureMinimumTimeout(cmd);
                cmd.ExecuteNonQuery();
            }// try
            catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) { throw; }
            catch( DatabaseImplException ) { throw; }
            catch( Exception ex )
            {
                ModelDbMappings.HandleOracleError( ex, c253ae5189fe5634c8f9719c65d600218, () => "ID: " + objTypeId ); 
                ModelDbMappings.HandleOracleError( ex, c38ff253fdac093d8c112b54c859be52c, () => "ID: " + attrDefId ); 
                ModelDbMappings.HandleDatabaseException( ex );
            }
            finally
            {
                ReleaseConnectionInternal(conn);
            }
        }

        /// <summary>
        /// Moves one attribute's stored values between storage forms when the attribute changes
        /// owner type. Extended storage means a column in a t_xo_ table; otherwise values are rows
        /// in the instance table chosen by GetAttrInstanceTable(valueType). Only objects whose type
        /// is the target type or one of its subtypes, per t_objtype_cache, receive values. Three
        /// flag combinations each build one PL/SQL block; both flags false is reported through
        /// ErrorLogger.
        /// </summary>
        public void ObjTypeMoveAttrDef_Xpm( string objTypeIdSrc, string objTypeIdTgt, string attrDefId, AttrValueType valueType, bool isExtendedSrc, bool isExtendedTgt )
        {
            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeIdSrc", objTypeIdSrc, true);
            ArgumentChecker.RequireArgument("objTypeIdTgt", objTypeIdTgt, true);
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            RequireActiveTransaction();
            ModelDbMappings.ParseIntOrNotify(objTypeIdSrc, ArgumentChecker.ObjTypeIdFormat);
            ModelDbMappings.ParseIntOrNotify(objTypeIdTgt, ArgumentChecker.ObjTypeIdFormat);
            ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdPattern);
            // Runs with AccessMode.Default before any work, ahead of the nested create and delete
            // calls below.
            ExecutePreCommitAction(AccessMode.Default);
                        
            OracleConnection conn = CreateConnection();
            try
            {
                // The target column must exist before the copy SQL below refers to
                // t_xo_<tgt>.c_a_<attr>. It is therefore added first through the create method,
                // which also creates the table when needed.
                if( isExtendedTgt ) { ObjTypeCreateAttrDef_Xpm( objTypeIdTgt, attrDefId, valueType ); }
                string cmdText = null;
                
                if( isExtendedSrc && isExtendedTgt )
                {
                    #region VARIANT: extended    --> extended
                    cmdText  = "DECLARE\n";
                    cmdText += "BEGIN\n";
                    // Extended to extended: first overwrite the values of target rows that already
                    // exist, limited to objects of the target type or its subtypes. The EXISTS
                    // guard leaves rows without a qualifying source untouched, instead of setting
                    // them to null.
                    cmdText += "    UPDATE t_xo_" + objTypeIdTgt + " tgt\n";
                    cmdText += "    SET tgt.c_a_" + attrDefId + " =\n";
                    cmdText += "      ( SELECT     src.c_a_" + attrDefId + "\n";
                    cmdText += "        FROM       t_xo_" + objTypeIdSrc + " src\n";
                    cmdText += "        WHERE      src.c_id = tgt.c_id )\n";
                    cmdText += "    WHERE EXISTS\n";
                    cmdText += "      ( SELECT     *\n";
                    cmdText += "        FROM       t_xo_" + objTypeIdSrc + " src\n";
                    cmdText += "        INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n";
                    cmdText += "        INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n";
                    cmdText += "        WHERE      src.c_id = tgt.c_id\n";
                    cmdText += "        AND        otc.c_objtypeid = " + objTypeIdTgt + " );\n";
                    cmdText += "    \n";
                    // Then insert rows for qualifying objects that have no target row yet,
                    // skipping null source values. Example: with source "3", target "12" and
                    // attribute "7", an object whose c_a_7 is NULL in t_xo_3 gets no new row in
                    // t_xo_12.
                    cmdText += "    INSERT\n";
                    cmdText += "    INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + ")\n";
                    cmdText += "    SELECT     src.c_id,\n";
                    cmdText += "               src.c_a_" + attrDefId + "\n";
                    cmdText += "    FROM       t_xo_" + objTypeIdSrc + " src\n";
                    cmdText += "    INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n";
                    cmdText += "    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n";
                    cmdText += "    WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n";
                    cmdText += "    AND        src.c_id NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " )\n";
                    cmdText += "    AND NOT    src.c_a_" + attrDefId + " IS NULL;\n";
                    cmdText += "END;\n";
                    #endregion
                }
                else if( !isExtendedSrc && isExtendedTgt )
                {
                    #region VARIANT: struct      --> extended
                    cmdText  = "DECLARE\n";
                    cmdText += "BEGIN\n";
                    // Struct to extended: the same update-then-insert pattern, reading c_value
                    // from this attribute id's rows in the instance table.
                    cmdText += "    UPDATE t_xo_" + objTypeIdTgt + " tgt\n";
                    cmdText += "    SET tgt.c_a_" + attrDefId + " =\n";
                    cmdText += "      ( SELECT     ai.c_value\n";
                    cmdText += "        FROM       " + GetAttrInstanceTable(valueType) + " ai\n";
                    cmdText += "        WHERE      ai.c_attrdefid = " + attrDefId + "\n";
                    cmdText += "        AND        ai.c_objid     = tgt.c_id )\n";
                    cmdText += "    WHERE EXISTS\n";
                    cmdText += "      ( SELECT     *\n";
                    cmdText += "        FROM       " + GetAttrInstanceTable(valueType) + " ai\n";
                    cmdText += "        INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid\n";
                    cmdText += "        INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n";
                    cmdText += "        WHERE      ai.c_objid = tgt.c_id\n";
                    cmdText += "        AND        otc.c_objtypeid = " + objTypeIdTgt + " );\n";
                    cmdText += "    \n";
                    cmdText += "    INSERT\n";
                    cmdText += "    INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + ")\n";
                    cmdText += "    SELECT     ai.c_objid,\n";
                    cmdText += "               ai.c_value\n";
                    cmdText += "    FROM       " + GetAttrInstanceTable(valueType) + " ai\n";
                    cmdText += "    INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid\n";
                    cmdText += "    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n";
                    cmdText += "    WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n";
                    cmdText += "    AND        ai.c_attrdefid = " + attrDefId + "\n";
                    cmdText += "    AND        ai.c_objid NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " );\n";
                    cmdText += "    \n";
                    // Afterwards every instance row of this attribute id is deleted, for all
                    // objects, not only the ones copied.
                    cmdText += "    DELETE\n";
                    cmdText += "    FROM       " + GetAttrInstanceTable(valueType) + "\n";
                    cmdText += "    WHERE      c_attrdefid = " + attrDefId + ";\n";
                    cmdText += "END;\n";
                    #endregion
                }
                else if( isExtendedSrc && !isExtendedTgt )
                {
                    #region VARIANT: extended --> struct
                    cmdText  = "DECLARE\n";
                    cmdText += "BEGIN\n";
                    // Extended to struct: inserts one instance row per qualifying object with a
                    // non-null value, storing attrDefId as a literal. The source column is dropped
                    // later, after execution.
                    cmdText += "    INSERT\n";
                    cmdText += "    INTO       " + GetAttrInstanceTable(valueType) + "\n";
                    cmdText += "    (\n";
                    cmdText += "        c_objid,\n";
                    cmdText += "        c_attrdefid,\n";
                    cmdText += "        c_value\n";
                    cmdText += "    )\n";
                    cmdText += "    SELECT     src.c_id,\n";
                    cmdText += "               " + attrDefId + ",\n";
                    cmdText += "               src.c_a_" + attrDefId + "\n";
                    cmdText += "    FROM       t_xo_" + objTypeIdSrc + " src\n";
                    cmdText += "    INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n";
                    cmdText += "    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n";
                    cmdText += "    WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n";
                    cmdText += "    AND NOT    src.c_a_" + attrDefId + " IS NULL;\n";
                    cmdText += "END;\n";
                    #endregion
                }
                else
                {
                    ErrorLogger.Report( null, "ObjTypeMoveAttrDef_Xpm does not allow !isExtendedSrc && !isExtendedTgt." );
                }
                
                // The block is logged and run as written, without passing through
                // BuildExecuteImmediateBlock.
                LogSql(cmdText);
                OracleCommand cmd = CreateCommand(conn);
                cmd.CommandText = cmdText;
                        
                OpenConnectionInternal(conn);
                EnsureMinimumTimeout(cmd);
                // The source storage is removed through ObjTypeDeleteAttrDef_Xpm only after the
                // copy has run, because the copy reads from it. When no extended definitions
                // remain, that call drops the whole source table.
                cmd.ExecuteNonQuery();
                
                // delete column in case src is xo
                if( isExtendedSrc ) { ObjTypeDeleteAttrDef_Xpm( objTypeIdSrc, attrDefId ); }
            }// try
            catch( RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) { throw; }
            catch( DatabaseImplException ) { throw; }
            catch( Exception ex )
            {
                // Exceptions not rethrown above, including those from the nested calls, go
                // straight to HandleDatabaseException without an id message.
                ModelDbMappings.HandleDatabaseException( ex );
            }
            finally
            {
                // The nested create and delete calls create and release their own connections;
                // only this method's connection is released here.
                ReleaseConnectionInternal(conn);
            }
        }
    }
}
