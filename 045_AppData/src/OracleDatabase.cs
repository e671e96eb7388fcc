/*
 * Holds an Oracle-backed database class; the part shown here switches how one object type's
 * attribute values are stored, between rows in per-value-type instance tables and one wide table
 * named t_xo_ plus the type id. ObjTypeSwitchExtended_Xpm first runs its guards: it traces the
 * caller, checks the argument, requires an active transaction, runs the pre-commit action and
 * parses the id. It then reads the type's attribute definitions and builds a script that moves
 * values one way or the other. BuildExecuteImmediateBlock wraps that script in one anonymous
 * PL/SQL block, LogSql records both forms, and a single command runs it on a connection that is
 * released in finally. The static OracleParamType fields and the error-code constants are
 * class-wide data shared by the class's commands.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        private const string SchemaVersionText = "7.0.0.1";

        /// <summary>
        /// ExtendedLogger is the one LogSql writes to, and only at debug level, so the generated
        /// SQL appears only when that logger is set to debug.
        /// </summary>
        private static readonly ILogger ExtendedLogger = LoggerFactory.GetLogger("ic.db.or.xp");
        private static readonly ILogger Log = LoggerFactory.GetLogger("ic.db.or");

        /// <summary>
        /// These codes lie in the range Oracle keeps for errors raised by applications (20000 to
        /// 20999); in this part, only ErrorCode20006 is used, passed to HandleOracleError when the
        /// storage switch fails.
        /// </summary>
        private const int ErrorCode20001 = 20001;
        private const int ErrorCode20002 = 20002;
        private const int ErrorCode20003 = 20003;
        private const int ErrorCode20005 = 20005;
        private const int ErrorCode20006 = 20006;
        private const int ErrorCode20007 = 20007;
        private const int ErrorCode20008 = 20008;
        private const int ErrorCode20009 = 20009;
        private const int ErrorCode20010 = 20010;
        private const int ErrorCode20011 = 20011;
        private const int AttrFailureCode = 20013;
        private const int ErrorCode20014 = 20014;
        private const int ArgumentErrorCode = 20016;
        private const int ErrorCode20017 = 20017;
        private const int ErrorCode20019 = 20019;
        private const int ErrorCode20020 = 20020;
        private const int ErrorCode20022 = 20022;
        private const int ErrorCode20023 = 20023;
        private const int ErrorCode20024 = 20024;
        private const int ErrorCode20025 = 20025;
        private const int ErrorCode20026 = 20026;
        private const int ErrorCode20028 = 20028;
        private const int ObjectNotFoundCode = 20029;
        private const int ErrorCode20031 = 20031;
        private const int AppErrorCode = 20032;
        private const int ErrorCode20033 = 20033;
        private const int ErrorCode20034 = 20034;
        private const int ErrorCode20036 = 20036;
        private const int ErrorCode20037 = 20037;
        private const int ErrorCode20038 = 20038;
        private const int ErrorCode20039 = 20039;
        private const int ErrorCode20040 = 20040;
        private const int ErrorCode20041 = 20041;
        private const int CreateErrorCode = 20042;
        private const int DeleteErrorCode = 20043;
        private const int ErrorCode20044 = 20044;
        private const int ErrorCode20045 = 20045;
        private const int ErrorCode20046 = 20046;
        private const int ErrorCode20047 = 20047;
        private const int ErrorCode20048 = 20048;
        private const int AliasDeleteErrorCode = 20049;
        private const int ErrorCode = 20050;
        private const int ErrorCode20051 = 20051;
        private const int ErrorCode20052 = 20052;
        private const int ErrorCode20053 = 20053;
        private const int ErrorCode20054 = 20054;
        private const int ErrorCode20055 = 20055;
        private const int ErrorCode20056 = 20056;
        private const int ErrorCode20057 = 20057;
        private const int ErrorCode20058 = 20058;
        private const int ErrorCode20059 = 20059;
        private const int DependencyErrorCode = 20060;
        private const int DependencyDuplicateCode = 20061;
        private const int DependencyMissingCode = 20062;
        private const int ErrorCode20063 = 20063;
        private const int ErrorCode20064 = 20064;
        private const int ErrorCode20065 = 20065;
        private const int ErrorCode20066 = 20066;
        private const int ErrorCode20067 = 20067;
        private const int ErrorCode20068 = 20068;
        private const int ErrorCode20069 = 20069;
        private const int ErrorCode20070 = 20070;
        private const int ErrorCode20071 = 20071;
        private const int ErrorCode20072 = 20072;

        /// <summary>
        /// Set by the constructor from ArgumentChecker.EncodeConnectionString, beside the unencoded
        /// ConnectionString kept in the next field.
        /// </summary>
        private string EncodedConnectionString;

        internal string ConnectionString;

        public OracleTransactionContext Options;

        public UpdateContext Session;

        public int Timeout;

        internal List<AccessMode> Items;

        public string DatabaseId { get; }

        /// <summary>
        /// Stores both the encoded and the raw form of the connection string; no connection is
        /// opened here.
        /// </summary>
        public OracleDatabase(string connectionString)
        {
            EncodedConnectionString = ArgumentChecker.EncodeConnectionString( connectionString );
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Each descriptor pairs an OracleType with a size used when binding parameters; BlobParam
        /// uses -1 and CursorParam 0 in place of a fixed length.
        /// </summary>
        internal static readonly OracleParamType IdParam = new OracleParamType(OracleType.Int32, 4);
        internal static readonly OracleParamType NameParam = new OracleParamType(OracleType.VarChar, 128);
        internal static readonly OracleParamType DisplayNameParam = new OracleParamType(OracleType.NVarChar, 64);
        internal static readonly OracleParamType ColumnDefinition04 = new OracleParamType(OracleType.NVarChar, 256);
        internal static readonly OracleParamType DescriptionParam = new OracleParamType(OracleType.NVarChar, 256);
        internal static readonly OracleParamType AliasIdParam = new OracleParamType(OracleType.NVarChar, 256);
        internal static readonly OracleParamType ColumnDefinition07 = new OracleParamType(OracleType.VarChar, 64);
        internal static readonly OracleParamType RoleDescriptionParam = new OracleParamType(OracleType.NVarChar, 256);
        internal static readonly OracleParamType DirectionParam = new OracleParamType(OracleType.Char, 10);
        internal static readonly OracleParamType CardinalityParam = new OracleParamType(OracleType.Char, 10);
        internal static readonly OracleParamType ValueTypeParam = new OracleParamType(OracleType.Char, 10);
        internal static readonly OracleParamType UomParam = new OracleParamType(OracleType.VarChar, 50);
        internal static readonly OracleParamType RangeSpecParam = new OracleParamType(OracleType.NVarChar, 512);
        internal static readonly OracleParamType StorageTypeParam = new OracleParamType(OracleType.Char, 1);
        internal static readonly OracleParamType NameParam2 = new OracleParamType(OracleType.VarChar, 128);
        internal static readonly OracleParamType PartyTypeParam = new OracleParamType(OracleType.Char, 1);
        internal static readonly OracleParamType ExternalIdParam = new OracleParamType(OracleType.NVarChar, 256);
        internal static readonly OracleParamType PwdHashParam = new OracleParamType(OracleType.VarChar, 256);
        internal static readonly OracleParamType PwdSaltParam = new OracleParamType(OracleType.VarChar, 256);
        internal static readonly OracleParamType VaultTypeParam = new OracleParamType(OracleType.Int32, 4);
        internal static readonly OracleParamType ColumnDefinition21 = new OracleParamType(OracleType.NVarChar, 2000);
        internal static readonly OracleParamType ColumnDefinition22 = new OracleParamType(OracleType.Number, 22);
        internal static readonly OracleParamType ColumnDefinition23 = new OracleParamType(OracleType.VarChar, 64);
        internal static readonly OracleParamType HashParam = new OracleParamType(OracleType.VarChar, 40);
        internal static readonly OracleParamType ColumnDefinition25 = new OracleParamType(OracleType.VarChar, 64);
        internal static readonly OracleParamType LongParam = new OracleParamType(OracleType.Number, 22);
        internal static readonly OracleParamType FileNameParam = new OracleParamType(OracleType.VarChar, 512);
        internal static readonly OracleParamType PositionParam = new OracleParamType(OracleType.Int32, 4);
        internal static readonly OracleParamType ColumnDefinition29 = new OracleParamType(OracleType.NVarChar, 256);
        internal static readonly OracleParamType ColumnDefinition30 = new OracleParamType(OracleType.Number, 22);
        internal static readonly OracleParamType ColumnDefinition31 = new OracleParamType(OracleType.Double, 8);
        internal static readonly OracleParamType DateValueType = new OracleParamType(OracleType.DateTime, 8);
        internal static readonly OracleParamType ColumnDefinition33 = new OracleParamType(OracleType.VarChar, 64);
        internal static readonly OracleParamType ColumnDefinition34 = new OracleParamType(OracleType.VarChar, 256);
        internal static readonly OracleParamType DateParam = new OracleParamType(OracleType.DateTime, 8);
        internal static readonly OracleParamType FlagParam = new OracleParamType(OracleType.Int32, 4);
        internal static readonly OracleParamType CountParam = new OracleParamType(OracleType.Int32, 4);
        internal static readonly OracleParamType RoleParam = new OracleParamType(OracleType.Char, 10);
        internal static readonly OracleParamType ItemTypeParam = new OracleParamType(OracleType.Char, 10);
        internal static readonly OracleParamType BlobParam = new OracleParamType(OracleType.Blob, -1);
        internal static readonly OracleParamType CursorParam = new OracleParamType(OracleType.Cursor, 0);

        /// <summary>
        /// The IsDebugEnabled check comes first so the newline concatenation is skipped entirely
        /// when debug output is off.
        /// </summary>
        private void LogSql( string sql )
        {
            if (ExtendedLogger.IsDebugEnabled) ExtendedLogger.Debug("SQL:" + Environment.NewLine + sql);
        }

        /// <summary>
        /// Turns a semicolon-separated script into one PL/SQL block, for example "CREATE TABLE a (x
        /// NUMBER);\nDROP TABLE b;" becomes BEGIN, EXECUTE IMMEDIATE 'CREATE TABLE a (x NUMBER)';
        /// EXECUTE IMMEDIATE 'DROP TABLE b'; END;. Since every ';' splits, statements passed in may
        /// use semicolons only as terminators.
        /// </summary>
        private string BuildExecuteImmediateBlock( string sql )
        {
            StringBuilder wrapper = new StringBuilder();

            wrapper.Append("BEGIN\n");

            foreach (string stText in sql.Split(new[] { ';' }))
            {
                string text = stText.Trim();

                // Trailing semicolons and blank gaps between statements yield empty fragments
                // after trimming; these are dropped so no empty EXECUTE IMMEDIATE is emitted.
                if (text.Length > 0)
                {
                    // Each statement becomes a PL/SQL string literal, so single quotes are doubled
                    // to keep the literal from ending early, and line breaks are turned into
                    // spaces so each statement sits on one line.
                    wrapper.AppendFormat("    EXECUTE IMMEDIATE '{0}';\n", text.Replace("\'", "\'\'").Replace("\r\n", " ").Replace("\n", " "));
                }
            }

            wrapper.Append("END;");

            return wrapper.ToString();
        }

        /// <summary>
        /// Passing true builds t_xo_&lt;objTypeId&gt; from the instance tables and then deletes the
        /// instance rows; false copies the wide table's non-null values back into the instance
        /// tables and drops it.
        /// </summary>
        public void ObjTypeSwitchExtended_Xpm(string objTypeId, bool isExtended)
        {
            ObjTypeRequest type = new ObjTypeRequest();

            type.ObjTypeId = objTypeId;

            TraceCaller();
            ArgumentChecker.RequireArgument("objTypeId", type.ObjTypeId, true);

            // The transaction and pre-commit checks run before any connection is created, so a
            // call made outside a transaction does no database work.
            RequireActiveTransaction();
            ExecutePreCommitAction(AccessMode.ReadWrite);

            // The id is later concatenated straight into table names, constraint names and WHERE
            // clauses, so this format check runs before any SQL is built.
            ModelDbMappings.ParseIntOrNotify(type.ObjTypeId, ArgumentChecker.ObjTypeIdFormat);

            // The connection is created outside the try so finally can always release it; it is
            // opened only when there is SQL to run.
            OracleConnection conn = CreateConnection();

            try
            {
                ObjTypeGetAttrDefs(type.ObjTypeId, out ObjAttrDefRecord[] attrDefVals);

                // Enum and Dataset definitions get no column and are not copied back, so this
                // switch does not move their values in either direction.
                ObjAttrDefRecord[] attrDefs = attrDefVals.Where(o => o.AttrType.ValueType != AttrValueType.Enum &&
                                                                     o.AttrType.ValueType != AttrValueType.Dataset).ToArray();

                // With no remaining definitions nothing is built or executed: no table is created
                // or dropped, and the connection is released unopened.
                if (attrDefs.Length > 0)
                {
                    StringBuilder sql = new StringBuilder();

                    if (isExtended)
                    {
                        // With objTypeId 12 and definitions 5 and 7 this yields CREATE TABLE
                        // t_xo_12 with c_id NUMBER(9, 0) NOT NULL, c_a_5 and c_a_7, each column
                        // typed by GetOracleColumnType from the value type.
                        sql.Append("CREATE TABLE t_xo_" + type.ObjTypeId + "\n(\n    c_id NUMBER(9, 0) NOT NULL,\n");

                        for (int i = 0; i < attrDefs.Length; i++)
                        {
                            string oraTypeName = GetOracleColumnType(attrDefs[i].AttrType.ValueType);

                            // The comma is written after every column but the last, because the
                            // column list closes right after it.
                            sql.Append("    c_a_" + attrDefs[i].Id + " " + oraTypeName + (i < attrDefs.Length - 1 ? "," : "") + "\n");
                        }

                        // The primary key keeps one wide row per instance, and the cascading
                        // foreign key removes that row when its t_objinst row is deleted.
                        sql.Append(");\n" +
                                   "\nALTER TABLE t_xo_" + type.ObjTypeId + " ADD CONSTRAINT PK_t_xo_" + type.ObjTypeId + " PRIMARY KEY (c_id);\n" +
                                   "\nALTER TABLE t_xo_" + type.ObjTypeId + " ADD CONSTRAINT FK_t_xr_" + type.ObjTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE;\n" +
                                   "\n");

                        // The INSERT column list and the SELECT list below are built by two loops
                        // over the same array, so column c_a_N is filled from alias ai_N in
                        // matching order.
                        sql.Append("INSERT INTO t_xo_" + type.ObjTypeId + "\n(\n    c_id,\n");

                        for (int i = 0; i < attrDefs.Length; i++)
                        {
                            sql.Append("    c_a_" + attrDefs[i].Id + (i < attrDefs.Length - 1 ? "," : "") + "\n");
                        }

                        sql.Append(")\nSELECT\n    oi.c_id,\n");

                        for (int i = 0; i < attrDefs.Length; i++)
                        {
                            sql.Append("    ai_" + attrDefs[i].Id + ".c_value" + (i < attrDefs.Length - 1 ? "," : "") + "\n");
                        }

                        // The cache join selects every instance whose type the cache lists as
                        // c_subtypeid for this type, not only rows where c_objtypeid equals the id
                        // directly.
                        sql.Append("FROM t_objinst oi\n" +
                                   "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");

                        foreach (ObjAttrDefRecord attrDef in attrDefs)
                        {
                            // LEFT OUTER JOIN keeps instances that lack a value for a definition,
                            // and they get NULL in that column; the c_attrdefid condition picks
                            // that definition's rows out of the table GetAttrInstanceTable chose
                            // for its value type.
                            sql.Append("LEFT OUTER JOIN " + GetAttrInstanceTable(attrDef.AttrType.ValueType) + " ai_" + attrDef.Id + " ON oi.c_id = ai_" + attrDef.Id + ".c_objid AND ai_" + attrDef.Id + ".c_attrdefid = " + attrDef.Id + "\n");
                        }

                        sql.Append("WHERE otc.c_objtypeid = " + type.ObjTypeId + ";\n");

                        // These deletes come after the INSERT in the script, so values are copied
                        // into the wide table before they are removed from the four instance
                        // tables.
                        sql.Append("\n" +
                                   "DELETE\n" +
                                   "FROM t_attrinst\n" +
                                   "WHERE c_attrdefid IN\n" +
                                   "  ( SELECT ad.c_id\n" +
                                   "    FROM t_attrdef ad\n" +
                                   "    WHERE ad.c_objtypeid = " + type.ObjTypeId + ");\n" +
                                   "\n" +
                                   "DELETE\n" +
                                   "FROM t_attrinst_int\n" +
                                   "WHERE c_attrdefid IN\n" +
                                   "  ( SELECT ad.c_id\n" +
                                   "    FROM t_attrdef ad\n" +
                                   "    WHERE ad.c_objtypeid = " + type.ObjTypeId + ");\n" +
                                   "\n" +
                                   "DELETE\n" +
                                   "FROM t_attrinst_real\n" +
                                   "WHERE c_attrdefid IN\n" +
                                   "  ( SELECT ad.c_id\n" +
                                   "    FROM t_attrdef ad\n" +
                                   "    WHERE ad.c_objtypeid = " + type.ObjTypeId + ");\n" +
                                   "\n" +
                                   "DELETE\n" +
                                   "FROM t_attrinst_date\n" +
                                   "WHERE c_attrdefid IN\n" +
                                   "  ( SELECT ad.c_id\n" +
                                   "    FROM t_attrdef ad\n" +
                                   "    WHERE ad.c_objtypeid = " + type.ObjTypeId + ");\n");
                    }
                    else
                    {
                        // One INSERT per definition goes to the table that matches its value type;
                        // the IS NULL filter skips empty columns, mirroring the NULLs the outer
                        // joins wrote, so no empty value rows are created.
                        foreach (ObjAttrDefRecord attrDef in attrDefs)
                        {
                            sql.Append("INSERT INTO " +
                                       GetAttrInstanceTable(attrDef.AttrType.ValueType) +
                                       " (c_objid, c_attrdefid, c_value) SELECT c_id, " + attrDef.Id + ", c_a_" + attrDef.Id + " FROM t_xo_" + type.ObjTypeId +
                                       " WHERE NOT c_a_" + attrDef.Id + " IS NULL;\n" +
                                       "\n");
                        }

                        // The DROP comes last, after every INSERT has read from the wide table.
                        sql.Append("DROP TABLE t_xo_" + type.ObjTypeId + ";\n");
                    }

                    string sqlText = sql.ToString();

                    // The raw script is logged before wrapping and the block after it, so the
                    // debug log shows both.
                    LogSql( sqlText );

                    sqlText = BuildExecuteImmediateBlock( sqlText );

                    LogSql( sqlText );

                    // One command runs the whole block. Static DDL cannot appear in a PL/SQL
                    // block, hence the EXECUTE IMMEDIATE wrapping, and Oracle commits DDL
                    // implicitly, so a CREATE or DROP that has run is not undone if a later
                    // statement fails.
                    OracleCommand cmd = CreateCommand(conn);

                    cmd.CommandText = sqlText;

                    OpenConnectionInternal( conn );

                    // The timeout adjustment is applied after the connection is opened and before
                    // the command runs.
                    EnsureMinimumTimeout( cmd );

                    cmd.ExecuteNonQuery();
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions of this runtime type and of DatabaseImplException below are rethrown
                // unchanged; only other exceptions go through the mapping in the last catch.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The failure record carries the request and the caught exception;
                // HandleOracleError gets ErrorCode20006 and the record's Context, then
                // HandleDatabaseException gets the same exception.
                ObjTypeFailure failure = new ObjTypeFailure();
                failure.Request = type;
                failure.Exception2 = ex;

                ModelDbMappings.HandleOracleError(failure.Exception2, ErrorCode20006, failure.Context);
                ModelDbMappings.HandleDatabaseException(failure.Exception2);
            }
            finally
            {
                // Runs on every path, including the early case with no definitions, where the
                // connection was created but never opened.
                ReleaseConnectionInternal(conn);
            }
        }
    }
}
