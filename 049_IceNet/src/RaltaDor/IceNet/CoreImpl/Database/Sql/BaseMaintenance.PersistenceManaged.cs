/*
 * Keeps the SQL Server layout behind object types in step with their metamodel. The
 * standard-storage attributes of a type can live as columns c_a_<attrDefId> of a per-type
 * extension table t_xo_<typeId>. Otherwise they are rows in the value tables that
 * GetRealObjAttrTable picks by value type. The methods create, reshape and drop these tables,
 * columns and indexes, and move values between the two layouts. Each one runs the same sequence:
 * checks, StartInvoke_Xpm, id validation, a connection, one SQL batch built as text, tracing,
 * BeginTransaction_Xpm, execution, and ConnClose_Xpm in finally. ObjTypeMoveAttrDef_Xpm composes
 * ObjTypeCreateAttrDef_Xpm and ObjTypeDeleteAttrDef_Xpm around its own copy.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    /// <summary>
    /// Implements the generic SQL-based metamodel IDatabase implementation.
    /// </summary>
    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        #region IDatabaseMaintenance implementation.

        /// <summary>
        /// Switches an object type between row-wise attribute storage and an extension table. With
        /// isExtended true it builds the table, copies the current values into its columns and then
        /// deletes the row-wise values. With false it copies the non-null column values back into
        /// the value tables and drops the table. Each direction is one batch executed by one
        /// command, so the copy and the cleanup run under the same transaction begun just before
        /// execution.
        /// </summary>
        public void ObjTypeSwitchExtended_Xpm( string objTypeId, bool isExtended )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( objTypeId ), objTypeId, true );

            this.StartInvoke_Xpm();
            // Schema changes need the SchemaChange access mode; the check runs after
            // StartInvoke_Xpm and before any connection is obtained.
            this.CheckAccess_Xpm( AccessMode.SchemaChange );
            // The parsed value is discarded, so the call matters only for the check it makes
            // against the invalid-object-type error; the same string is later pasted directly into
            // table names, constraint names and filters.
            XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );

            // The connection is closed in the finally block on every path, including the one where
            // no extendable attribute exists and no SQL runs.
            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                // Only attributes of standard storage get a column in the extension table.
                // If none qualify, the whole method does nothing and the type keeps its current
                // storage.
                ObjTypeGetAttrDefs( objTypeId, out ObjAttrDefRecord[] arrObjAttrDefRecord );
                // The loops below iterate this same array, so the column list, the insert list and
                // the select list line up position by position.
                ObjAttrDefRecord[] arrExtendable = arrObjAttrDefRecord.Where( r => r.StorageType == AttrStorageType.Standard ).ToArray();
                if ( arrExtendable.Length > 0 )
                {
                    StringBuilder strbSql = new StringBuilder();
                    // The extended branch emits CREATE, constraints, GRANT, copy and delete in
                    // that order in one batch; the copy must come after the CREATE and before the
                    // deletes.
                    if ( isExtended )
                    {
                        // Column c_id holds the object instance id, followed by one nullable
                        // column per extendable attribute, typed through GetNativeTypeName from
                        // the attribute's value type.
                        strbSql.Append(
                            "CREATE TABLE dbo.t_xo_" + objTypeId + "\n" +
                            "(\n" +
                            "    c_id        INT               NOT NULL,\n" );

                        for ( int i = 0; i < arrExtendable.Length; i++ )
                        {
                            ObjAttrDefRecord r = arrExtendable[ i ];
                            string strSqlNativeType = GetNativeTypeName( r.AttrType.ValueType );
                            // Every column but the last gets a trailing comma. For attributes 7
                            // and 9 this gives "c_a_7 <type>," and then "c_a_9 <type>", followed
                            // by the closing parenthesis.
                            strbSql.Append( "    c_a_" + r.Id + " " + strSqlNativeType + ( i < arrExtendable.Length - 1 ? "," : "" ) + "\n" );
                        }

                        // c_id is the clustered primary key, so an instance has at most one row
                        // here. The foreign key to t_objinst with ON DELETE CASCADE removes that
                        // row when its instance is deleted.
                        strbSql.Append(
                            ")\n\n" +
                            "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId + " PRIMARY KEY CLUSTERED (c_id)\n\n" +
                            "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE\n\n" );

                        // Grant database permissions.
                        strbSql.Append( "GRANT SELECT, INSERT, UPDATE, DELETE ON t_xo_" + objTypeId + " TO spdm_user\n\n" );

                        // Copies the existing values into the new table. Because both lists come
                        // from arrExtendable in the same order, column c_a_<id> receives the value
                        // selected through alias ai_<id>.
                        strbSql.Append(
                            "INSERT INTO t_xo_" + objTypeId + "\n" +
                            "(\n" +
                            "    c_id,\n" );
                        for ( int i = 0; i < arrExtendable.Length; i++ )
                        {
                            ObjAttrDefRecord r = arrExtendable[ i ];

                            strbSql.Append( "    c_a_" + r.Id + ( i < arrExtendable.Length - 1 ? "," : "" ) + "\n" );
                        }
                        strbSql.Append(
                            ")\n" +
                            "SELECT\n" +
                            "    oi.c_id,\n" );
                        for ( int i = 0; i < arrExtendable.Length; i++ )
                        {
                            ObjAttrDefRecord r = arrExtendable[ i ];

                            strbSql.Append( "    ai_" + r.Id + ".c_value" + ( i < arrExtendable.Length - 1 ? "," : "" ) + "\n" );
                        }
                        // Only instances whose type appears as c_subtypeid for objTypeId in
                        // t_objtype_cache get a row in the new table; the filter on the type id is
                        // added just below.
                        strbSql.Append(
                            "FROM t_objinst oi\n" +
                            "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" );

                        // One LEFT OUTER JOIN per attribute, each with its own alias and
                        // restricted to that definition id. An instance lacking a value for an
                        // attribute still gets a row, with NULL in that column, instead of
                        // dropping out of the insert.
                        foreach ( ObjAttrDefRecord r in arrExtendable )
                            strbSql.Append( "LEFT OUTER JOIN " + GetRealObjAttrTable( r.AttrType.ValueType ) + " ai_" + r.Id + " ON oi.c_id = ai_" + r.Id + ".c_objid AND ai_" + r.Id + ".c_attrdefid = " + r.Id + "\n" );

                        strbSql.Append(
                            "WHERE otc.c_objtypeid = " + objTypeId + "\n" );

                        // Deletes the row-wise values from the four value tables once they have
                        // been copied. The filter goes through t_attrdef by the owning object
                        // type, not by storage type. Placed after the INSERT ... SELECT in the
                        // batch, since running it first would leave the new columns empty.
                        strbSql.Append(
                            "\n" +
                            "DELETE ai\n" +
                            "FROM t_attrinst ai\n" +
                            "INNER JOIN t_attrdef ad ON ad.c_id = ai.c_attrdefid\n" +
                            "WHERE ad.c_objtypeid = " + objTypeId + "\n" +
                            "\n" +
                            "DELETE ai\n" +
                            "FROM t_attrinst_int ai\n" +
                            "INNER JOIN t_attrdef ad ON ad.c_id = ai.c_attrdefid\n" +
                            "WHERE ad.c_objtypeid = " + objTypeId + "\n" +
                            "\n" +
                            "DELETE ai\n" +
                            "FROM t_attrinst_real ai\n" +
                            "INNER JOIN t_attrdef ad ON ad.c_id = ai.c_attrdefid\n" +
                            "WHERE ad.c_objtypeid = " + objTypeId + "\n" +
                            "\n" +
                            "DELETE ai\n" +
                            "FROM t_attrinst_date ai\n" +
                            "INNER JOIN t_attrdef ad ON ad.c_id = ai.c_attrdefid\n" +
                            "WHERE ad.c_objtypeid = " + objTypeId + "\n" );
                    }
                    else
                    {
                        // Reverse direction: one INSERT per attribute into the value table for its
                        // type, skipping NULL columns so that no empty value rows appear. An
                        // instance with c_a_7 NULL gets no row for attribute 7.
                        foreach ( ObjAttrDefRecord r in arrExtendable )
                            strbSql.Append( "INSERT INTO " + GetRealObjAttrTable( r.AttrType.ValueType ) + " (c_objid, c_attrdefid, c_value) SELECT c_id, " + r.Id + ", c_a_" + r.Id + " FROM t_xo_" + objTypeId + " WHERE NOT c_a_" + r.Id + " IS NULL\n\n" );

                        // The DROP comes last in the batch, so every INSERT above reads the table
                        // before it is removed.
                        strbSql.Append(
                            "DROP TABLE t_xo_" + objTypeId + "\n" );
                    }

                    string strSql = strbSql.ToString();
                    TraceSqlStatement_Xpm( strSql );

                    SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                    sqlcmd.CommandText = strSql;
                    // Reached only when extendable attributes exist; the transaction starts after
                    // the command text is set and right before execution.
                    BeginTransaction_Xpm( sqlconn );
                    PrepareExecSqlCommand_Xpm( sqlcmd );
                    // The whole multi-statement batch goes to the server in one call; SQL Server
                    // runs its statements in the order they were appended.
                    sqlcmd.ExecuteNonQuery();
                }
            }
            catch ( IceNetRuntimeException )
            {
                // Library runtime and implementation exceptions pass through unchanged, so only
                // other exceptions reach translation below.
                throw;
            }
            catch ( DatabaseImplException )
            {
                throw;
            }
            catch ( Exception ex )
            {
                // The id is supplied as a lambda, so it is evaluated only if the translation uses
                // it.
                XpmHelper.TranslateException( ex, "PDTX_SCM_OBJTP_NEX", () => objTypeId );
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                // Runs after a rethrow as well, so the connection obtained above is always closed.
                ConnClose_Xpm( sqlconn );
            }
        }

        /// <summary>
        /// Drops the extension table of an object type when the type has any standard-storage
        /// attribute, and otherwise runs no SQL. The values held in the table's columns are not
        /// copied anywhere before the drop.
        /// </summary>
        public void ObjTypeDelete_Xpm( string id )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( id ), id, true );

            this.StartInvoke_Xpm();
            XpmHelper.ConvertIdFromString( id, Checker.InvalidObjTypeId );

            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                ObjTypeGetAttrDefs( id, out ObjAttrDefRecord[] arrObjAttrDefRecord );
                // Same selection as in ObjTypeSwitchExtended_Xpm; whether t_xo_<id> exists is
                // inferred from the definitions rather than queried from the database.
                ObjAttrDefRecord[] arrExtendable = arrObjAttrDefRecord.Where( r => r.StorageType == AttrStorageType.Standard ).ToArray();
                if ( arrExtendable.Length > 0 )
                {
                    string strSql =
                        "DROP TABLE t_xo_" + id + "\n";
                    TraceSqlStatement_Xpm( strSql );

                    SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                    sqlcmd.CommandText = strSql;
                    BeginTransaction_Xpm( sqlconn );
                    PrepareExecSqlCommand_Xpm( sqlcmd );
                    sqlcmd.ExecuteNonQuery();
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
                XpmHelper.TranslateException( ex, "PDTX_SCM_OBJTP_NEX", () => id );
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                ConnClose_Xpm( sqlconn );
            }
        }

        /// <summary>
        /// Deletes the rows that belong to direct instances of objTypeId from other tables. Each
        /// entry of aDeleteObjTypeInfo names an object type whose t_xo_ table is cleaned. Entries
        /// of aDeleteRelTypesFrom and aDeleteRelTypesTo name relation types whose t_xr_ table is
        /// cleaned on the from or the to end. All deletes share one transaction.
        /// </summary>
        public void ObjTypeDeleteInheritPrepare_Xpm( string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( objTypeId ), objTypeId, true );
            Checker.CheckParam( nameof( aDeleteObjTypeInfo ), aDeleteObjTypeInfo );
            Checker.CheckParam( nameof( aDeleteRelTypesFrom ), aDeleteRelTypesFrom );
            Checker.CheckParam( nameof( aDeleteRelTypesTo ), aDeleteRelTypesTo );

            this.StartInvoke_Xpm();

            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                // Begun before the loops so that every delete runs in one transaction; if all
                // three arrays are empty, the transaction is begun but no statement runs.
                BeginTransaction_Xpm( sqlconn );

                foreach ( string s in aDeleteObjTypeInfo )
                {
                    // objTypeId is parsed again on each pass and gives the same int every time; s
                    // is validated here only because it becomes part of the table name.
                    int id = XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );
                    XpmHelper.ConvertIdFromString( s, Checker.InvalidObjTypeId );
                    // The filter compares oi.c_objtypeid with the type itself, without
                    // t_objtype_cache, so rows of instances of subtypes stay in place.
                    string strSql =
                        "DELETE ai\n" +
                        "FROM t_xo_" + s + " ai\n" +
                        "INNER JOIN t_objinst oi ON ai.c_id = oi.c_id\n" +
                        "WHERE oi.c_objtypeid = @objtypeid\n";
                    TraceSqlStatement_Xpm( strSql );

                    SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                    sqlcmd.CommandText = strSql;
                    // The type id is bound as a parameter, while the table name cannot be
                    // parameterised and is built from s.
                    AddSqlParameter_Xpm( sqlcmd, "@objtypeid", wqydmd, id );
                    PrepareExecSqlCommand_Xpm( sqlcmd );
                    sqlcmd.ExecuteNonQuery();
                }

                // Relation rows are matched by their source end c_objfromid.
                foreach ( string s in aDeleteRelTypesFrom )
                {
                    int id = XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );
                    XpmHelper.ConvertIdFromString( s, Checker.InvalidRelTypeId );
                    string strSql =
                        "DELETE ri\n" +
                        "FROM t_xr_" + s + " ri\n" +
                        "INNER JOIN t_objinst oi ON ri.c_objfromid = oi.c_id\n" +
                        "WHERE oi.c_objtypeid = @objtypeid\n";
                    TraceSqlStatement_Xpm( strSql );

                    SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                    sqlcmd.CommandText = strSql;
                    AddSqlParameter_Xpm( sqlcmd, "@objtypeid", wqydmd, id );
                    PrepareExecSqlCommand_Xpm( sqlcmd );
                    sqlcmd.ExecuteNonQuery();
                }

                // Matched by the target end c_objtoid; a relation type listed in both arrays is
                // cleaned on both ends.
                foreach ( string s in aDeleteRelTypesTo )
                {
                    int id = XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );
                    XpmHelper.ConvertIdFromString( s, Checker.InvalidRelTypeId );
                    string strSql =
                        "DELETE ri\n" +
                        "FROM t_xr_" + s + " ri\n" +
                        "INNER JOIN t_objinst oi ON ri.c_objtoid = oi.c_id\n" +
                        "WHERE oi.c_objtypeid = @objtypeid\n";
                    TraceSqlStatement_Xpm( strSql );

                    SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                    sqlcmd.CommandText = strSql;
                    AddSqlParameter_Xpm( sqlcmd, "@objtypeid", wqydmd, id );
                    PrepareExecSqlCommand_Xpm( sqlcmd );
                    sqlcmd.ExecuteNonQuery();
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
                // No error-code translation here: exceptions not rethrown above go straight to the
                // default handling.
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                ConnClose_Xpm( sqlconn );
            }
        }

        /// <summary>
        /// Adds column c_a_&lt;attrDefId&gt; to the extension table of objTypeId, or creates the
        /// table with that single column when no other standard attribute keeps it in existence.
        /// The column's SQL type comes from valueType through GetNativeTypeName.
        /// </summary>
        public void ObjTypeCreateAttrDef_Xpm( string objTypeId, string attrDefId, AttrValueType valueType )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( objTypeId ), objTypeId, true );
            Checker.CheckParam( nameof( attrDefId ), attrDefId, true );

            this.StartInvoke_Xpm();
            XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );
            XpmHelper.ConvertIdFromString( attrDefId, Checker.InvalidAttrDefId );

            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                string strSql = null;
                string sqlnativetype = GetNativeTypeName( valueType );
                ObjTypeGetAttrDefs( objTypeId, out ObjAttrDefRecord[] arrObjAttrDefRecord );
                // Counts standard attributes other than the given one, because the definition
                // being added may already be among those returned. With standard ids {5, 8} and
                // attrDefId "8", {5} remains, so the table is taken to exist and gets a column.
                // With only {8}, the table is created. The ids are compared as r.Id.ToString()
                // against the string as passed.
                if ( arrObjAttrDefRecord.Where( r => r.StorageType == AttrStorageType.Standard && r.Id.ToString() != attrDefId ).ToArray().Length > 0 )
                {
                    // The column is added as NULL because existing rows have no value for the new
                    // attribute.
                    strSql =
                        "ALTER TABLE t_xo_" + objTypeId + " ADD c_a_" + attrDefId + " " + sqlnativetype + " NULL\n\n";
                }
                else
                {
                    // Same table shape as in ObjTypeSwitchExtended_Xpm, including key, cascade and
                    // grant, but with one attribute column and no data copy.
                    strSql =
                        "CREATE TABLE dbo.t_xo_" + objTypeId + "\n" +
                        "(\n" +
                        "    c_id        INT               NOT NULL,\n" +
                        "    c_a_" + attrDefId + " " + sqlnativetype + "\n" +
                        ")\n\n" +
                        "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId + " PRIMARY KEY CLUSTERED (c_id)\n\n" +
                        "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE\n\n" +
                        "GRANT SELECT, INSERT, UPDATE, DELETE ON t_xo_" + objTypeId + " TO spdm_user\n";
                }
                TraceSqlStatement_Xpm( strSql );

                SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                sqlcmd.CommandText = strSql;
                BeginTransaction_Xpm( sqlconn );
                PrepareExecSqlCommand_Xpm( sqlcmd );
                sqlcmd.ExecuteNonQuery();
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
                XpmHelper.TranslateException( ex, "PDTX_SCM_OBJTP_NEX", () => objTypeId );
                // Both translations are tried in turn, first with the object type code, then with
                // the attribute definition code.
                XpmHelper.TranslateException( ex, "PDTX_SCM_ATRDF_NEX", () => attrDefId );
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                ConnClose_Xpm( sqlconn );
            }
        }

        /// <summary>
        /// Removes one attribute's column, or the whole extension table when that attribute is the
        /// last standard-storage one. It uses the same "other than this id" test as
        /// ObjTypeCreateAttrDef_Xpm. With standard ids {5, 8} and attrDefId "8", column c_a_8 is
        /// dropped; with only {8}, t_xo_&lt;type&gt; is dropped. No values are copied out first.
        /// </summary>
        public void ObjTypeDeleteAttrDef_Xpm( string objTypeId, string attrDefId )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( objTypeId ), objTypeId, true );
            Checker.CheckParam( nameof( attrDefId ), attrDefId, true );

            this.StartInvoke_Xpm();
            XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );
            XpmHelper.ConvertIdFromString( attrDefId, Checker.InvalidAttrDefId );

            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                string strSql = null;
                ObjTypeGetAttrDefs( objTypeId, out ObjAttrDefRecord[] arrObjAttrDefRecord );
                if ( arrObjAttrDefRecord.Where( r => r.StorageType == AttrStorageType.Standard && r.Id.ToString() != attrDefId ).ToArray().Length > 0 )
                {
                    strSql =
                        "ALTER TABLE t_xo_" + objTypeId + " DROP COLUMN c_a_" + attrDefId + ";\n";
                }
                else
                {
                    strSql =
                        "DROP TABLE t_xo_" + objTypeId + "\n";
                }
                TraceSqlStatement_Xpm( strSql );

                SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                sqlcmd.CommandText = strSql;
                BeginTransaction_Xpm( sqlconn );
                PrepareExecSqlCommand_Xpm( sqlcmd );
                sqlcmd.ExecuteNonQuery();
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
                XpmHelper.TranslateException( ex, "PDTX_SCM_OBJTP_NEX", () => objTypeId );
                XpmHelper.TranslateException( ex, "PDTX_SCM_ATRDF_NEX", () => attrDefId );
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                ConnClose_Xpm( sqlconn );
            }
        }

        /// <summary>
        /// Moves the values of one attribute definition from a source to a target object type; each
        /// flag says whether that side uses an extension table. Only instances found under
        /// objTypeIdTgt in t_objtype_cache are copied. The order is: prepare the target column,
        /// copy in one batch, then remove the source column.
        /// </summary>
        public void ObjTypeMoveAttrDef_Xpm( string objTypeIdSrc, string objTypeIdTgt, string attrDefId, AttrValueType valueType, bool isExtendedSrc, bool isExtendedTgt )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( objTypeIdSrc ), objTypeIdSrc, true );
            Checker.CheckParam( nameof( objTypeIdTgt ), objTypeIdTgt, true );
            Checker.CheckParam( nameof( attrDefId ), attrDefId, true );

            this.StartInvoke_Xpm();
            this.CheckAccess_Xpm( AccessMode.SchemaChange );
            XpmHelper.ConvertIdFromString( objTypeIdSrc, Checker.InvalidObjTypeId );
            XpmHelper.ConvertIdFromString( objTypeIdTgt, Checker.InvalidObjTypeId );
            XpmHelper.ConvertIdFromString( attrDefId, Checker.InvalidAttrDefId );

            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                // Runs first so that the statements below can reference the target column; if the
                // target has no other standard attribute, this creates the table instead.
                if ( isExtendedTgt )
                    ObjTypeCreateAttrDef_Xpm( objTypeIdTgt, attrDefId, valueType ); // Create column if necessary.

                string strSql = null;
                // UPDATE first fills target rows that already exist for an instance. INSERT then
                // adds rows only for instances without a target row (NOT IN) and with a non-null
                // value, so c_id stays unique under the primary key.
                if ( isExtendedSrc && isExtendedTgt )
                {
                    strSql =
                        "UPDATE     tgt\n" +
                        "SET        tgt.c_a_" + attrDefId + " = src.c_a_" + attrDefId + "\n" +
                        "FROM       t_xo_" + objTypeIdSrc + " src\n" +
                        "INNER JOIN t_xo_" + objTypeIdTgt + " tgt ON src.c_id = tgt.c_id\n" +
                        "INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
                        "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
                        "WHERE      otc.c_objtypeid = " + objTypeIdTgt + ";\n" +
                        "\n" +
                        "INSERT\n" +
                        "INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + ")\n" +
                        "SELECT     src.c_id,\n" +
                        "           src.c_a_" + attrDefId + "\n" +
                        "FROM       t_xo_" + objTypeIdSrc + " src\n" +
                        "INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
                        "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
                        "WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
                        "AND        src.c_id NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " )\n" +
                        "AND NOT    src.c_a_" + attrDefId + " IS NULL;\n";
                }
                else if ( !isExtendedSrc && isExtendedTgt )
                {
                    // Values come from the value table for valueType, matched by definition id.
                    // After the column is filled, the final DELETE filters on c_attrdefid alone,
                    // not on the target type.
                    strSql =
                        "UPDATE     tgt\n" +
                        "SET        tgt.c_a_" + attrDefId + " = ai.c_value\n" +
                        "FROM       " + GetRealObjAttrTable( valueType ) + " ai\n" +
                        "INNER JOIN t_xo_" + objTypeIdTgt + " tgt ON ai.c_objid = tgt.c_id\n" +
                        "INNER JOIN t_objinst oi ON oi.c_id = tgt.c_id\n" +
                        "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
                        "WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
                        "AND        ai.c_attrdefid = " + attrDefId + ";\n" +
                        "\n" +
                        "INSERT\n" +
                        "INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + ")\n" +
                        "SELECT     ai.c_objid,\n" +
                        "           ai.c_value\n" +
                        "FROM       " + GetRealObjAttrTable( valueType ) + " ai\n" +
                        "INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid\n" +
                        "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
                        "WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
                        "AND        ai.c_attrdefid = " + attrDefId + "\n" +
                        "AND        ai.c_objid NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " );\n" +
                        "\n" +
                        "DELETE\n" +
                        "FROM       " + GetRealObjAttrTable( valueType ) + "\n" +
                        "WHERE      c_attrdefid = " + attrDefId + ";\n";
                }
                else if ( isExtendedSrc && !isExtendedTgt )
                {
                    // Back to row-wise storage: one value row for each non-null source value, with
                    // the definition id written as a literal; the source column is removed
                    // afterwards by the call at the end of the try block.
                    strSql =
                        "INSERT\n" +
                        "INTO       " + GetRealObjAttrTable( valueType ) + "\n" +
                        "(\n" +
                        "    c_objid,\n" +
                        "    c_attrdefid,\n" +
                        "    c_value\n" +
                        ")\n" +
                        "SELECT     src.c_id,\n" +
                        "           " + attrDefId + ",\n" +
                        "           src.c_a_" + attrDefId + "\n" +
                        "FROM       t_xo_" + objTypeIdSrc + " src\n" +
                        "INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
                        "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
                        "WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
                        "AND NOT    src.c_a_" + attrDefId + " IS NULL;\n";
                }
                else
                    ExceptionHelper.AssertFailed( null, "ObjTypeMoveAttrDef_Xpm does not allow !isExtendedSrc && !isExtendedTgt." );

                TraceSqlStatement_Xpm( strSql );

                SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                sqlcmd.CommandText = strSql;
                BeginTransaction_Xpm( sqlconn );
                PrepareExecSqlCommand_Xpm( sqlcmd );
                sqlcmd.ExecuteNonQuery();

                // Must follow the executed copy, since dropping the column or table earlier would
                // lose the values; it drops the whole source table when this was its last standard
                // attribute.
                if ( isExtendedSrc )
                    ObjTypeDeleteAttrDef_Xpm( objTypeIdSrc, attrDefId ); // Delete column if necessary.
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
                // As in ObjTypeDeleteInheritPrepare_Xpm, no error-code translation is tried.
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                ConnClose_Xpm( sqlconn );
            }
        }

        /// <summary>
        /// Creates an index on one attribute column of an extension table. The name is built as
        /// IX_t_xo_&lt;type&gt;_a_&lt;attr&gt;: type "12" and attribute "34" give IX_t_xo_12_a_34
        /// on t_xo_12 (c_a_34). The column must already exist.
        /// </summary>
        public void ObjTypeCreateAttrDefIndex_Xpm( string objTypeId, string attrDefId )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( objTypeId ), objTypeId, true );
            Checker.CheckParam( nameof( attrDefId ), attrDefId, true );

            this.StartInvoke_Xpm();
            XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );
            XpmHelper.ConvertIdFromString( attrDefId, Checker.InvalidAttrDefId );

            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                string strSql = 
                    "CREATE INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + " ON t_xo_" + objTypeId + " (c_a_" + attrDefId + ")\n\n";
                TraceSqlStatement_Xpm( strSql );

                SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                sqlcmd.CommandText = strSql;
                BeginTransaction_Xpm( sqlconn );
                PrepareExecSqlCommand_Xpm( sqlcmd );
                sqlcmd.ExecuteNonQuery();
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
                XpmHelper.TranslateException( ex, "PDTX_SCM_OBJTP_NEX", () => objTypeId );
                XpmHelper.TranslateException( ex, "PDTX_SCM_ATRDF_NEX", () => attrDefId );
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                ConnClose_Xpm( sqlconn );
            }
        }

        /// <summary>
        /// Drops the index by rebuilding the name used in ObjTypeCreateAttrDefIndex_Xpm, so the two
        /// methods must keep the same naming pattern; the column and table stay in place.
        /// </summary>
        public void ObjTypeDeleteAttrDefIndex_Xpm( string objTypeId, string attrDefId )
        {
            this.CheckDisposed_Xpm();
            Checker.CheckParam( nameof( objTypeId ), objTypeId, true );
            Checker.CheckParam( nameof( attrDefId ), attrDefId, true );

            this.StartInvoke_Xpm();
            XpmHelper.ConvertIdFromString( objTypeId, Checker.InvalidObjTypeId );
            XpmHelper.ConvertIdFromString( attrDefId, Checker.InvalidAttrDefId );

            SqlConnection sqlconn = GetRetrieveOrUpdateConnection_Xpm();

            try
            {
                string strSql =
                    "DROP INDEX IX_t_xo_" + objTypeId + "_a_" + attrDefId + " ON t_xo_" + objTypeId + ";\n\n";
                TraceSqlStatement_Xpm( strSql );

                SqlCommand sqlcmd = CreateSqlCommand_Xpm( sqlconn );
                sqlcmd.CommandText = strSql;
                BeginTransaction_Xpm( sqlconn );
                PrepareExecSqlCommand_Xpm( sqlcmd );
                sqlcmd.ExecuteNonQuery();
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
                XpmHelper.TranslateException( ex, "PDTX_SCM_OBJTP_NEX", () => objTypeId );
                XpmHelper.TranslateException( ex, "PDTX_SCM_ATRDF_NEX", () => attrDefId );
                XpmHelper.DefaultExceptionHandling( ex );
            }
            finally
            {
                ConnClose_Xpm( sqlconn );
            }
        }

        #endregion

    } // class SqlDatabase

} // namespace
