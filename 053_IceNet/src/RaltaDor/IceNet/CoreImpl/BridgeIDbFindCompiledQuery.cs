/*
 * Runs a precompiled find query against SQL Server or Oracle and turns the reader's rows into a
 * DbTable whose columns follow the specification's fields and the result value types given at
 * construction. Execute casts the passed parameters and has them bind themselves onto a new text
 * command through InitCommand. It then walks each row with a reader-column cursor that is kept
 * apart from the field index, because one object ID field can span several reader columns when the
 * object type has more than one ID field. ID fields become a "!"-prefixed reference string, names
 * and descriptions become strings, and attribute fields are read by their value type. Any other
 * database family is passed to ThrowDatabaseError4701.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;
using System.Text;
using System.Data;
using System;

////////////////////////////////////////////////////////////////////////////////

namespace RaltaDor.IceNet.CoreImpl
{
    internal class BridgeIDbFindCompiledQuery : ICompiledQueryImpl, ICompiledQuery
    {
        internal static readonly ILogger Logger = qwqhmi.semqkr ("ic.db.qy"); // Logger.

        internal SqlBridgeFindQuerySpecification schema;
        internal string expressionTableNamePrefix;
        internal ObjTypeConfig objTypeConfig;
        /// <summary>
        /// Indexed in step with schema.Fields, so it needs at least one entry per specification
        /// field, or building the columns fails.
        /// </summary>
        internal List <AttrValueType> resultValueTypes;
        /// <summary>
        /// Handed unchanged to InitCommand as its last argument when the command's parameters are
        /// bound.
        /// </summary>
        internal QueryParameterMap database;
        internal string sql;

        //--------------------------------------------------------

        public BridgeIDbFindCompiledQuery (SqlBridgeFindQuerySpecification schema, string sql, string expressionTableNamePrefix,
                                            ObjTypeConfig objTypeConfig, QueryParameterMap database,
                                            List <AttrValueType> resultValueTypesList) 
        {
            this.schema = schema;
            this.sql = sql;
            this.expressionTableNamePrefix = expressionTableNamePrefix;
            this.objTypeConfig = objTypeConfig;
            this.database = database;
            this.resultValueTypes = resultValueTypesList;
        }

        //--------------------------------------------------------

        public IQueryResult Execute (IDatabaseRepository repo, IDbConnection conn, ICommandFactory factory, IQueryParameters queryParameters)
        {
            // The cast throws InvalidCastException if the caller passes parameters of another
            // type; they are cast again below for InitCommand.
            Sdk.ISqlBridgeFindQueryParameters parameters = (Sdk.ISqlBridgeFindQueryParameters) queryParameters;

            // debug:
            if (Logger.IsDebugEnabled) {
                // The trace text is built only when debug logging is on, so normal runs skip the
                // cost of tracing every parameter.
                StringBuilder buff = new StringBuilder ();
                parameters.Trace (buff, schema, 0);
                Logger.Debug ("SqlBridgeFindCompiledQuery.Execute(...); SQL:\n\n" + sql + "\nParameters:\n\n" + buff.ToString ());
            }

            DbTable table = null;

            if (repo.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                IDbCommand cmd = factory.CreateCommand (conn);
                cmd.CommandType = CommandType.Text;
                // The SQL is used exactly as compiled; the parameter values reach it only through
                // the InitCommand call that follows.
                cmd.CommandText = sql;
                ((Sdk.ISqlBridgeFindQueryParameters) queryParameters).InitCommand (repo, cmd, factory, schema, null, database);

                IDataReader reader = cmd.ExecuteReader ();
                // There is one table column per specification field, not per reader column; a
                // multi-part ID field takes several reader columns but yields a single table
                // column.
                DbTableColumn[] columns = new DbTableColumn [schema.Fields.Count];
                for (int f = 0; f < schema.Fields.Count; f++) {
                    string name = schema.Fields [f].Name;
                    AttrValueType valueType = resultValueTypes [f];
                    columns [f] = new DbTableColumn (name, valueType);
                } // for
                table = new DbTable (columns);

                while (reader.Read ()) {
                    object[] values = new object [schema.Fields.Count];
                    // The reader-column cursor i runs ahead of f: with NumberOfIdFields = 3, an
                    // ObjID field at f = 0 reads columns 0, 1 and 2, so an ObjName field at f = 1
                    // reads column 3.
                    int i = 0;
                    for (int f = 0; f < schema.Fields.Count; f++) {
                        // For a multi-part ID only its first reader column is tested for null; the
                        // later parts are read without this check.
                        if (! reader.IsDBNull (i)) {
                            if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjID) {
                                string objIdServices = "";
                                if (objTypeConfig.NumberOfIdFields > 1) {
                                    // Each part is passed through
                                    // EncodeStringFieldForEscapedString with "|" and the parts are
                                    // joined by "|"; i moves forward after every part but the
                                    // last, and the i++ at the end of the field loop steps past
                                    // the last part.
                                    for (int kk = 0; kk < objTypeConfig.NumberOfIdFields; kk++) {
                                        objIdServices += StringUtil.EncodeStringFieldForEscapedString (GetString (reader, i), "|");
                                        if (kk < objTypeConfig.NumberOfIdFields - 1) {
                                            objIdServices += "|";
                                            i ++;
                                        }
                                    }
                                } else {
                                    objIdServices = GetString (reader, i);
                                }
                                // With prefix "T" and a single ID "42" the value becomes "!T,42";
                                // with two ID parts it becomes "!T," followed by the encoded parts
                                // joined by "|".
                                values [f] = "!" + expressionTableNamePrefix + "," + objIdServices;
                            } else if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjName || 
                                       schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjDescription) {
                                // GetString goes through GetValue().ToString(), so any column type
                                // is accepted for name and description fields.
                                values [f] = GetString (reader, i);
                            } else if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjAttr) {
                                // Enum and String are read as strings, and Bool from an Int64
                                // where any nonzero value is true (0 gives false, 2 gives true). A
                                // value type matched by none of these branches leaves the slot
                                // null.
                                if (columns [f].ValueType == AttrValueType.Enum || columns [f].ValueType == AttrValueType.String) {
                                    values [f] = reader.GetString (i);
                                } else if (columns [f].ValueType == AttrValueType.Bool) {
                                    values [f] = reader.GetInt64 (i) != 0;
                                } else if (columns [f].ValueType == AttrValueType.Integer) {
                                    values [f] = reader.GetInt64 (i);
                                } else if (columns [f].ValueType == AttrValueType.Real) {
                                    // In this branch Real values are read through the command
                                    // factory's ReadDouble rather than straight from the reader.
                                    values [f] = factory.ReadDouble (reader, i);
                                } else if (columns [f].ValueType == AttrValueType.DateTime) {
                                    // DateTime values are read as DateTime and then passed through
                                    // qwqhkk.pypmtc before they are stored.
                                    values [f] = qwqhkk.pypmtc (reader.GetDateTime (i));
                                }
                            } else {
                                // Any field type other than ObjID, ObjName, ObjDescription or
                                // ObjAttr stops the row walk with a database error naming the
                                // field.
                                ExceptionHelper.ThrowDatabaseError4701 (null, schema.Name, "SqlBridgeFindCompiledQuery.Execute: result field [Name=" + schema.Fields [f].Name + "] type mismatch");
                            }
                        } else { // IsDBNull()
                            if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjDescription) {
                                // A null description becomes an empty string; other null fields
                                // keep the default null in values.
                                values [f] = ""; // empty list (not known yet)
                            } else if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjID && objTypeConfig.NumberOfIdFields > 1) {
                                // A null multi-part ID skips its remaining parts so the cursor
                                // stays aligned: with 3 ID fields starting at column 0, i becomes
                                // 2 here and 3 after the i++ below.
                                i += objTypeConfig.NumberOfIdFields - 1;
                            }
                        }
                        i++;
                    } // for
                    table.Rows.Add (new DbTableRow (values));
                } // while

                reader.Close ();
            } else if (repo.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                IDbCommand cmd = factory.CreateCommand (conn);
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                ((Sdk.ISqlBridgeFindQueryParameters) queryParameters).InitCommand (repo, cmd, factory, schema, null, database);

                IDataReader reader = cmd.ExecuteReader ();
                DbTableColumn[] columns = new DbTableColumn [schema.Fields.Count];
                for (int f = 0; f < schema.Fields.Count; f++) {
                    string name = schema.Fields [f].Name;
                    AttrValueType valueType = resultValueTypes [f];
                    columns [f] = new DbTableColumn (name, valueType);
                } // for
                table = new DbTable (columns);

                while (reader.Read ()) {
                    object[] values = new object [schema.Fields.Count];
                    int i = 0;
                    for (int f = 0; f < schema.Fields.Count; f++) {
                        if (! reader.IsDBNull (i)) {
                            if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjID) {
                                string objIdServices = "";
                                if (objTypeConfig.NumberOfIdFields > 1) {
                                    for (int kk = 0; kk < objTypeConfig.NumberOfIdFields; kk++) {
                                        objIdServices += StringUtil.EncodeStringFieldForEscapedString (GetString (reader, i), "|");
                                        if (kk < objTypeConfig.NumberOfIdFields - 1) {
                                            objIdServices += "|";
                                            i ++;
                                        }
                                    }
                                } else {
                                    objIdServices = GetString (reader, i);
                                }
                                values [f] = "!" + expressionTableNamePrefix + "," + objIdServices;
                            } else if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjName || 
                                       schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjDescription) {
                                values [f] = GetString (reader, i);
                            } else if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjAttr) {
                                if (columns [f].ValueType == AttrValueType.Enum || columns [f].ValueType == AttrValueType.String) {
                                    values [f] = reader.GetString (i);
                                } else if (columns [f].ValueType == AttrValueType.Bool) {
                                    values [f] = reader.GetInt64 (i) != 0;
                                } else if (columns [f].ValueType == AttrValueType.Integer) {
                                    values [f] = reader.GetInt64 (i);
                                } else if (columns [f].ValueType == AttrValueType.Real) {
                                    values [f] = reader.GetDouble (i);
                                } else if (columns [f].ValueType == AttrValueType.DateTime) {
                                    values [f] = qwqhkk.pypmtc (reader.GetDateTime (i));
                                }
                            } else {
                                ExceptionHelper.ThrowDatabaseError4701 (null, schema.Name, "SqlBridgeFindCompiledQuery.Execute: result field [Name=" + schema.Fields [f].Name + "] type mismatch");
                            }
                        } else if (schema.Fields [f].FieldType == SqlBridgeFindFieldType.ObjID && objTypeConfig.NumberOfIdFields > 1) {
                            // Same cursor skip as in the SQL Server branch, so the fields after a
                            // null multi-part ID still read their own columns.
                            i += objTypeConfig.NumberOfIdFields - 1;
                        }
                        i++;
                    } // for
                    table.Rows.Add (new DbTableRow (values));
                } // while

                reader.Close ();
            } else {
                ExceptionHelper.ThrowDatabaseError4701 (null, schema.Name, "Database implementation not supported by SqlBridgeFindQuery");
            }

            // The DbTable is returned as the IQueryResult; rows appear in the order the reader
            // returned them.
            return table;
        }  // IQueryResult Execute()
        //-------------------------------------------------------------------
        public IQueryParameters GetParameters ()
        {
            // Parameters come from the find specification, so the same specification shapes both
            // the parameters and the bound command.
            return schema.GetParameters ();
        }
        //-------------------------------------------------------------------
        private string GetString (IDataReader reader, int field)
        {
            // ToString on GetValue turns any provider type into text, which is why it is used for
            // ID parts, names and descriptions.
            return reader.GetValue (field).ToString ();
        }
    } // class BridgeIDbFindCompiledQuery
} // RaltaDor.IceNet.CoreImpl
