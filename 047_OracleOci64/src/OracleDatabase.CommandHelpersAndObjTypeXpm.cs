/*
 * Turns object-type and attribute-definition changes into Oracle DDL and DML, and maps values
 * between the driver's parameter, reader and LOB types and the framework's own types. The _Xpm
 * methods share one pattern: validate arguments, require an active transaction, take a pooled
 * connection, and read the type's attribute definitions when needed. They then build SQL text for
 * the per-type t_xo_ table, log it, wrap multi-statement scripts in a PL/SQL block through
 * WrapInPlsqlBlock, and execute it. Errors are then translated, and the connection is released in
 * a finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
    public DbParameter AddOutputCursorParameter(IDbCommand pCommand, string name)
    {
        // The cursor parameter is added with size 0 and direction Output, so the caller reads the
        // result set after execution rather than binding a value.
        var cur = ((OracleCommand)pCommand).Parameters.Add(name, CursorParam.DbType, 0);
        cur.Direction = ParameterDirection.Output;
        return cur;
    }

    private OracleParameter CreateOracleParameter(IDbCommand pCommand, string pName, ParameterType pParameterType, int pSize)
    {
        // Each framework ParameterType maps to exactly one Oracle type. Only Char, String, NString
        // and Blob use pSize; Int, Long, Double and Timestamp get fixed sizes of 4, 22, 8 and 8.
        OracleCommand lCommand = (OracleCommand)pCommand;
        OracleParameter lParameter;
        switch (pParameterType)
        {
            case ParameterType.Char:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.Char, pSize);
                break;
            case ParameterType.String:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.Varchar2, pSize);
                break;
            case ParameterType.NString:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.NVarchar2, pSize);
                break;
            case ParameterType.Int:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.Int32, 4);
                break;
            case ParameterType.Long:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.Decimal, 22);
                break;
            case ParameterType.Double:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.Double, 8);
                break;
            case ParameterType.Timestamp:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.Date, 8);
                break;
            case ParameterType.Blob:
                lParameter = lCommand.Parameters.Add(pName, OracleDbType.Blob, pSize);
                break;
            default:
                // Any ParameterType without a case here ends in a logged exception, so adding a
                // new enum member requires a matching case.
                throw ErrorLogger.CreateLoggedException(null, "Unknown ParameterType.");
        }
        return lParameter;
    }

    /// <summary>
    /// Build XML array format.
    /// </summary>
    /// <param name="pParameters">Array elements.</param>
    /// <returns>Result XML string.</returns>
    private static string BuildXmlArray(string[] pParameters)
    {
        StringBuilder lSb = new StringBuilder();
        // The XML declaration is omitted so the result holds only the element fragment. For
        // example, { "a", "b" } becomes "<s><v>a</v><v>b</v></s>", and XmlWriter escapes
        // characters such as '<' in each value.
        using (XmlWriter lWriter = XmlWriter.Create(lSb, new XmlWriterSettings { OmitXmlDeclaration = true }))
        {
            lWriter.WriteStartElement("s");
            foreach (string s in pParameters)
            {
                lWriter.WriteElementString("v", s);
            }

            lWriter.WriteEndElement();
        }
        // The StringBuilder is read only after the using block has disposed the writer, which
        // flushes any buffered output; reading it inside the block could return incomplete XML.
        return lSb.ToString();
    }

    /// <summary>
    /// Build XML array format from integer array.
    /// </summary>
    private static string BuildIntXmlArray(int[] pParameters)
    {
        string[] lStrings = new string[pParameters.Length];
        for (int i = 0; i < pParameters.Length; ++i)
        {
            // Invariant culture keeps the text of every number, including a minus sign, the same
            // whatever the thread culture. For example, { 3, -1 } becomes
            // "<s><v>3</v><v>-1</v></s>".
            lStrings[i] = pParameters[i].ToString(CultureInfo.InvariantCulture);
        }

        return BuildXmlArray(lStrings);
    }

    /// <summary>
    /// Return double value of given field.
    /// </summary>
    /// <param name="pReader">DB reader.</param>
    /// <param name="index">Field index.</param>
    /// <returns>Field value.</returns>
    public double ReadDouble(IDataReader pReader, int index)
    {
        return ((OracleDataReader)pReader).GetDouble(index);
    }

    /// <summary>
    /// Return VARCHAR value of given field.
    /// </summary>
    /// <param name="pReader">DB reader.</param>
    /// <param name="index">Field index.</param>
    /// <returns>Field value.</returns>
    public string ReadString(IDataReader pReader, int index)
    {
        // A database NULL comes back as an empty string rather than null, so callers cannot tell
        // NULL from an empty VARCHAR.
        if (pReader.IsDBNull(index))
            return "";
        return pReader.GetString(index);
    }

    /// <summary>
    /// Append string o CLOB value of given field.
    /// </summary>
    /// <param name="pReader">DB reader.</param>
    /// <param name="index">Field index.</param>
    /// <param name="data">String data to append.</param>
    public void AppendClob(IDataReader pReader, int index, string data)
    {
        OracleClob clob = ((OracleDataReader)pReader).GetOracleClob(index);
        // Moving Position to Length before writing makes the write extend the existing CLOB
        // content rather than overwrite it from the start.
        clob.Position = clob.Length;
        clob.Write(data.ToCharArray(), 0, data.Length);
    }

    /// <summary>
    /// Return clob value of given field.
    /// </summary>
    /// <param name="pReader">DB reader.</param>
    /// <param name="index">Field index.</param>
    /// <returns>Field value.</returns>
    public string ReadClob(IDataReader pReader, int index)
    {
        // The whole CLOB is read into one string through the Value property.
        return ((OracleDataReader)pReader).GetOracleClob(index).Value;
    }

    /// <summary>
    /// Register DB command information message event handler.
    /// </summary>
    /// <param name="pConnection">Database connection.</param>
    /// <param name="dHandler">Event handler.</param>
    public void RegisterInfoMessageHandler(IDbConnection pConnection, EventHandler<MessageEventArgs> dHandler)
    {
        ((OracleConnection)pConnection).InfoMessage +=
            (sender, pArgs) => dHandler(sender, new MessageEventArgs(pArgs.Message));
    }

    public static bool IsNullValue(object parameterValue)
    {
        if (parameterValue == null)
        {
            // A null reference is a caller error. A database null must arrive as DBNull or as a
            // driver value whose IsNull reports it.
            throw new ArgumentNullException("parameterValue");
        }

        // Values that implement INullable report nullness themselves; anything else counts as null
        // only when it is DBNull.
        INullable nullable = parameterValue as INullable;

        if (nullable == null)
        {
            return Convert.IsDBNull(parameterValue);
        }

        return nullable.IsNull;
    }

    /// <summary>
    /// Write SQL to debug stream.
    /// </summary>
    /// <param name="parSql">SQL.</param>
    private void LogSql(string parSql)
    {
        // The check keeps the string concatenation from running when debug logging is off, which
        // matters for the large generated scripts.
        if (ExtendedDatabaseLogger.IsDebugEnabled)
        {
            ExtendedDatabaseLogger.Debug("SQL:" + Environment.NewLine + parSql);
        }
    }

    private string WrapInPlsqlBlock(string parStmt)
    {
        // Splits the script on ';' and emits each non-empty, trimmed piece as its own EXECUTE
        // IMMEDIATE, so several DDL statements run in one ExecuteNonQuery call. Single quotes are
        // doubled and line breaks become spaces so each statement fits inside one PL/SQL string
        // literal. For example, "DROP TABLE t_xo_5;\n" gives "BEGIN\n    EXECUTE IMMEDIATE 'DROP
        // TABLE t_xo_5';\nEND;".
        StringBuilder lExecCmd = new StringBuilder();
        lExecCmd.Append("BEGIN\n");
        foreach (string lOneCmd in parStmt.Split(';'))
        {
            string lTrimmed = lOneCmd.Trim();
            if (lTrimmed.Length > 0)
            {
                lExecCmd.AppendFormat(
                    "    EXECUTE IMMEDIATE '{0}';\n",
                    lTrimmed.Replace("'", "''").Replace("\r\n", " ").Replace("\n", " "));
            }
        }

        lExecCmd.Append("END;");
        return lExecCmd.ToString();
    }

    public void ObjTypeSwitchExtended_Xpm(String objTypeId, Boolean isExtended)
    {
        // Switches an object type between having its standard attribute values in the shared value
        // tables and having them as columns of t_xo_<objTypeId>. Both directions run as one PL/SQL
        // block inside the caller's transaction.
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("objTypeId", objTypeId, true);
        EnsureTransactionActive();
        ExecutePreCommitAction(ToggleState.Off);

        // The id is parsed before anything else so a malformed value raises the object-type id
        // exception before the connection is taken and before it is spliced into SQL text.
        DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.CreateInvalidObjTypeIdException);

        // Get connection from connection pool.
        OracleConnection lConn = GetConnection();

        try
        {
            // Get attribute definition list for this object type.
            ObjAttrDefRecord[] lObjAttributeList;
            // Only Standard storage attributes get a c_a_<id> column. When the type has none, no
            // SQL is built or executed in either direction.
            ObjTypeGetAttrDefs(objTypeId, out lObjAttributeList);

            // Only use attributes stored in the object (single values), not bulk or table attributes.
            ObjAttrDefRecord[] lStandardAttributes =
                lObjAttributeList.Where(oar => oar.StorageType == AttrStorageType.Standard).ToArray();

            // Do nothing if there are no standard attributes.
            if (!(lStandardAttributes.Length == 0))
            {
                StringBuilder lCommand = new StringBuilder();

                if (isExtended)
                {
                    // The new table has c_id plus one column per standard attribute, typed from
                    // its value type. The trailing comma is added only when i < Length - 1; for
                    // ids 11 and 12 this yields "c_a_11 <type>," then "c_a_12 <type>".
                    lCommand.Append("CREATE TABLE t_xo_" + objTypeId + "\n(\n    c_id NUMBER(9, 0) NOT NULL,\n");

                    for (int i = 0; i < lStandardAttributes.Length; ++i)
                    {
                        string lAttributeDefinition = GetAttrValueDbTypeName(lStandardAttributes[i].AttrType.ValueType);

                        lCommand.Append("    c_a_" + lStandardAttributes[i].Id + " " + lAttributeDefinition +
                                        ((i < lStandardAttributes.Length - 1) ? "," : "") + "\n");
                    }

                    lCommand.Append(");\n\n");

                    // The primary key on c_id and the cascading foreign key to t_objinst are
                    // created before the copy, so each copied row must match an existing object
                    // instance, and deleting an instance later removes its row here.
                    lCommand.Append("ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId +
                                    " PRIMARY KEY (c_id);\n\n");

                    lCommand.Append("ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId +
                                    "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE;\n\n");

                    lCommand.Append("INSERT INTO t_xo_" + objTypeId + "\n(\n    c_id,\n");
                    for (int i = 0; i < lStandardAttributes.Length; ++i)
                    {
                        lCommand.Append("    c_a_" + lStandardAttributes[i].Id + (i < lStandardAttributes.Length - 1 ? "," : "") + "\n");
                    }
                    lCommand.Append(")\n");
                    // The SELECT column list repeats the same attribute order as the INSERT list,
                    // so value alias ai_<id> lands in column c_a_<id>.
                    lCommand.Append("SELECT\n    oi.c_id,\n");
                    for (int i = 0; i < lStandardAttributes.Length; ++i)
                    {
                        lCommand.Append("    ai_" + lStandardAttributes[i].Id + ".c_value" + (i < lStandardAttributes.Length - 1 ? "," : "") + "\n");
                    }
                    // Joining through t_objtype_cache and filtering on otc.c_objtypeid picks
                    // instances whose type is listed for this object type in the cache, including
                    // its subtypes as the cache records them.
                    lCommand.Append("FROM t_objinst oi\nINNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");

                    foreach (var att in lStandardAttributes)
                    {
                        var a = att;
                        // Each attribute gets its own LEFT OUTER JOIN aliased ai_<id> on its value
                        // table, so an instance with no stored value still gets a row, with NULL
                        // in that column.
                        lCommand.Append("LEFT OUTER JOIN " + GetAttrValueTableName(a.AttrType.ValueType) + " ai_" + a.Id + " ON oi.c_id = ai_" + a.Id + ".c_objid AND ai_" + a.Id + ".c_attrdefid = " + a.Id + "\n");
                    }

                    lCommand.Append("WHERE otc.c_objtypeid = " + objTypeId + ";\n");

                    // After the copy, rows for this type's attribute definitions are removed from
                    // t_attrinst and its _int, _real and _date variants. This runs after the
                    // INSERT so the values are read before they are deleted.
                    lCommand.Append("\nDELETE\nFROM t_attrinst\nWHERE c_attrdefid IN\n  ( SELECT ad.c_id\n    FROM t_attrdef ad\n    WHERE ad.c_objtypeid = " + objTypeId + ");\n\nDELETE\nFROM t_attrinst_int\nWHERE c_attrdefid IN\n  ( SELECT ad.c_id\n    FROM t_attrdef ad\n    WHERE ad.c_objtypeid = " + objTypeId + ");\n\nDELETE\nFROM t_attrinst_real\nWHERE c_attrdefid IN\n  ( SELECT ad.c_id\n    FROM t_attrdef ad\n    WHERE ad.c_objtypeid = " + objTypeId + ");\n\nDELETE\nFROM t_attrinst_date\nWHERE c_attrdefid IN\n  ( SELECT ad.c_id\n    FROM t_attrdef ad\n    WHERE ad.c_objtypeid = " + objTypeId + ");\n");
                }
                else
                {
                    foreach (var t in lStandardAttributes)
                    {
                        var a = t;
                        // The reverse direction copies each column back into its value table,
                        // skipping NULLs so no empty value rows are created, and only then drops
                        // the table.
                        lCommand.Append("INSERT INTO " + GetAttrValueTableName(a.AttrType.ValueType) + " (c_objid, c_attrdefid, c_value) SELECT c_id, " + a.Id + ", c_a_" + a.Id + " FROM t_xo_" + objTypeId + " WHERE NOT c_a_" + a.Id + " IS NULL;\n\n");
                    }
                    lCommand.Append("DROP TABLE t_xo_" + objTypeId + ";\n");
                }

                string lStmt = lCommand.ToString();

                // The raw script is logged first and the wrapped block second, so the debug log
                // shows both forms.
                LogSql(lStmt);
                lStmt = WrapInPlsqlBlock(lStmt);
                LogSql(lStmt);

                // Execute SQL.
                OracleCommand lSqlCommand = CreateCommand2(lConn);
                lSqlCommand.CommandText = lStmt;
                OpenConnection(lConn);
                // The command timeout is raised before execution because the copy and delete
                // statements scale with the number of instances.
                EnsureMinimumCommandTimeout(lSqlCommand);
                lSqlCommand.ExecuteNonQuery();
            }
        }
        catch (IceNetRuntimeException)
        {
            // Framework exceptions are rethrown unchanged so the generic handler below does not
            // wrap them a second time.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Other errors go first to HandleOracleError with ErrorCode20006 and a factory that
            // logs an exception naming objTypeId, then to HandleDatabaseException.
            DbConversions.HandleOracleError(ex, ErrorCode20006, () => ErrorLogger.CreateLoggedException(ex, objTypeId));
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            // The pooled connection is returned on every path, including when an exception is
            // thrown.
            ReleaseConnection(lConn);
        }
    }

    public void ObjTypeDelete_Xpm(String id)
    {
        // Drops the per-type t_xo_ table when an object type is deleted.
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", id, true);
        EnsureTransactionActive();

        DbConversions.ParseIdOrThrow(id, ArgumentValidator.CreateInvalidObjTypeIdException);

        // Get connection from connection pool.
        OracleConnection lConn = GetConnection();

        try
        {
            // Get attribute definition list for this object type.
            ObjAttrDefRecord[] lObjAttributeList;
            ObjTypeGetAttrDefs(id, out lObjAttributeList);

            // Only use attributes stored in the object (single values), not bulk or table attributes.
            ObjAttrDefRecord[] lStandardAttributes =
                lObjAttributeList.Where(oar => oar.StorageType == AttrStorageType.Standard).ToArray();

            // The table is dropped only when standard attributes exist. The attribute-definition
            // methods below create t_xo_ with the first standard attribute and drop it with the
            // last, so a type without them is expected to have no table.
            if (lStandardAttributes.Length > 0)
            {
                string lDML = "DROP TABLE t_xo_" + id + ";\n";

                LogSql(lDML);
                lDML = WrapInPlsqlBlock(lDML);
                LogSql(lDML);

                // Execute SQL.
                OracleCommand lSqlCommand = CreateCommand2(lConn);
                lSqlCommand.CommandText = lDML;
                OpenConnection(lConn);
                EnsureMinimumCommandTimeout(lSqlCommand);
                lSqlCommand.ExecuteNonQuery();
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
            DbConversions.HandleOracleError(ex, ErrorCode20006, () => ErrorLogger.CreateLoggedException(ex, id));
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(lConn);
        }
    }

    public void ObjTypeDeleteInheritPrepare_Xpm(
        string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo)
    {
        // Removes rows that belong to instances of objTypeId from per-type object tables t_xo_<s>
        // and relation tables t_xr_<s> listed by the caller. The parent rows themselves are left
        // in place.
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("objTypeId", objTypeId, true);
        ArgumentValidator.CheckNotNull("aDeleteObjTypeInfo", aDeleteObjTypeInfo);
        ArgumentValidator.CheckNotNull("aDeleteRelTypesFrom", aDeleteRelTypesFrom);
        ArgumentValidator.CheckNotNull("aDeleteRelTypesTo", aDeleteRelTypesTo);
        EnsureTransactionActive();

        // Get connection from connection pool.
        OracleConnection lConn = GetConnection();

        try
        {
            // The connection is opened once and shared by every statement in the three loops.
            // Empty arrays execute nothing but still open and release it.
            OpenConnection(lConn);

            foreach (string s in aDeleteObjTypeInfo)
            {
                // objTypeId is parsed again on each pass; the resulting integer is bound as
                // :objtypeid, while s only has to parse before it is spliced in as a table suffix.
                int lId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.CreateInvalidObjTypeIdException);
                DbConversions.ParseIdOrThrow(s, ArgumentValidator.CreateInvalidObjTypeIdException);

                string lDelObjInfo =
                    "DELETE\nFROM t_xo_" + s + "\nWHERE c_id IN" +
                    "\n  ( SELECT oi.c_id" +
                    "\n    FROM t_objinst oi" +
                    "\n    WHERE oi.c_objtypeid = :objtypeid )\n";

                LogSql(lDelObjInfo);
                OracleCommand lSqlCommand = CreateCommand2(lConn);
                lSqlCommand.CommandText = lDelObjInfo;
                // Each statement is a single DELETE, so it runs without WrapInPlsqlBlock and can
                // take a bound parameter.
                AddInputParameter2(lSqlCommand, ":objtypeid", IdParam, lId);
                EnsureMinimumCommandTimeout(lSqlCommand);
                lSqlCommand.ExecuteNonQuery();
            }

            foreach (string s in aDeleteRelTypesFrom)
            {
                int lId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.CreateInvalidObjTypeIdException);
                DbConversions.ParseIdOrThrow(s, ArgumentValidator.CreateInvalidRelTypeIdException);

                // For relation tables the match is on c_objfromid, the side where the object is
                // the source; the next loop handles c_objtoid.
                string lDelRelFrom =
                    "DELETE" +
                    "\nFROM t_xr_" + s +
                    "\nWHERE c_objfromid IN" +
                    "\n  ( SELECT  oi.c_id" +
                    "\n    FROM t_objinst oi " +
                    "\n    WHERE oi.c_objtypeid = :objtypeid )\n";

                LogSql(lDelRelFrom);
                OracleCommand lSqlCommand = CreateCommand2(lConn);
                lSqlCommand.CommandText = lDelRelFrom;
                AddInputParameter2(lSqlCommand, ":objtypeid", IdParam, lId);
                EnsureMinimumCommandTimeout(lSqlCommand);
                lSqlCommand.ExecuteNonQuery();
            }

            foreach (string s in aDeleteRelTypesTo)
            {
                int lId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.CreateInvalidObjTypeIdException);
                DbConversions.ParseIdOrThrow(s, ArgumentValidator.CreateInvalidRelTypeIdException);

                string lDelRelTo =
                    "DELETE" +
                    "\nFROM t_xr_" + s +
                    "\nWHERE c_objtoid IN" +
                    "\n  ( SELECT oi.c_id" +
                    "\n    FROM t_objinst oi" +
                    "\n    WHERE oi.c_objtypeid = :objtypeid )\n";

                LogSql(lDelRelTo);
                OracleCommand lSqlCommand = CreateCommand2(lConn);
                lSqlCommand.CommandText = lDelRelTo;
                AddInputParameter2(lSqlCommand, ":objtypeid", IdParam, lId);
                EnsureMinimumCommandTimeout(lSqlCommand);
                lSqlCommand.ExecuteNonQuery();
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
            // Unlike the other _Xpm methods, no Oracle error code is mapped to a specific
            // exception here; every other failure goes straight to HandleDatabaseException.
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(lConn);
        }
    }

    public void ObjTypeCreateAttrDef_Xpm(String objTypeId, String attrDefId, AttrValueType valueType)
    {
        // Adds the storage column for a new attribute definition, creating t_xo_<objTypeId> when
        // this is the type's first standard attribute.
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("objTypeId", objTypeId, true);
        ArgumentValidator.CheckString("attrDefId", attrDefId, true);
        EnsureTransactionActive();

        DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.CreateInvalidObjTypeIdException);
        DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.CreateInvalidAttrDefIdException);

        // Get connection from connection pool.
        OracleConnection lConn = GetConnection();

        try
        {
            string lAlterTable = null;

            // The column type comes from the attribute's value type, the same mapping the extended
            // switch uses.
            string lSqlType = GetAttrValueDbTypeName(valueType);

            // Test whether the table has been created before.
            ObjAttrDefRecord[] lParentAttrDefs;
            this.ObjTypeGetAttrDefs(objTypeId, out lParentAttrDefs);
            // attrDefId is excluded so the check works whether or not the new definition is
            // already listed. Any other standard attribute means the table already exists.
            ObjAttrDefRecord[] lStandardAttrDefs =
                lParentAttrDefs.Where(oa => oa.Id != attrDefId && oa.StorageType == AttrStorageType.Standard).ToArray();

            // If table has been created, add column.
            if (lStandardAttrDefs.Length > 0)
            {
                // The column is added as NULL because existing instance rows have no value for it.
                lAlterTable =
                    "ALTER TABLE t_xo_" + objTypeId + " ADD c_a_" + attrDefId + " " + lSqlType + " NULL;\n";
            }
            else
            {
                // The first attribute creates the table with the same primary key and cascading
                // foreign key as the extended switch, so later columns can be added with ALTER
                // TABLE.
                lAlterTable =
                    "CREATE TABLE t_xo_" + objTypeId +
                    "\n(" +
                    "\n    c_id        INT               NOT NULL," +
                    "\n    c_a_" + attrDefId + " " + lSqlType +
                    "\n);" +
                    "\n" +
                    "\nALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId + " PRIMARY KEY (c_id);" +
                    "\n" +
                    "\nALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE;\n";
            }

            LogSql(lAlterTable);
            lAlterTable = WrapInPlsqlBlock(lAlterTable);
            LogSql(lAlterTable);

            // Execute SQL.
            OracleCommand lSqlCommand = CreateCommand2(lConn);
            lSqlCommand.CommandText = lAlterTable;
            OpenConnection(lConn);
            EnsureMinimumCommandTimeout(lSqlCommand);
            lSqlCommand.ExecuteNonQuery();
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
            DbConversions.HandleOracleError(ex, ErrorCode20006, () => ErrorLogger.CreateLoggedException(ex, objTypeId));
            // Errors matching AttrDefErrorCode are mapped to an exception naming attrDefId, after
            // the object-type code mapping.
            DbConversions.HandleOracleError(ex, AttrDefErrorCode, () => ErrorLogger.CreateLoggedException(ex, attrDefId));
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(lConn);
        }
    }

    public void ObjTypeDeleteAttrDef_Xpm(String objTypeId, String attrDefId)
    {
        // Removes the storage column of a deleted attribute definition, or the whole t_xo_ table
        // when it was the last standard attribute.
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("objTypeId", objTypeId, true);
        ArgumentValidator.CheckString("attrDefId", attrDefId, true);
        EnsureTransactionActive();

        DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.CreateInvalidObjTypeIdException);
        DbConversions.ParseIdOrThrow(attrDefId, ArgumentValidator.CreateInvalidAttrDefIdException);

        // Get connection from connection pool.
        OracleConnection lConn = GetConnection();

        try
        {
            string lDML = null;

            ObjAttrDefRecord[] lParentAttrDefs;
            this.ObjTypeGetAttrDefs(objTypeId, out lParentAttrDefs);
            // Excluding attrDefId counts the standard attributes that remain. For example, with
            // standard attributes 11 and 12 and attrDefId "12", one remains, so only column c_a_12
            // is dropped; with only 12, the table is dropped.
            ObjAttrDefRecord[] lStandardAttrDefs =
                lParentAttrDefs.Where(oa => oa.Id != attrDefId && oa.StorageType == AttrStorageType.Standard).ToArray();

            if (lStandardAttrDefs.Length > 0)
            {
                lDML = "ALTER TABLE t_xo_" + objTypeId + " DROP COLUMN c_a_" + attrDefId + ";\n";
            }
            else
            {
                // Dropping the table rather than its last column keeps the rule used above that
                // the table exists only while standard attributes do.
                lDML = "DROP TABLE t_xo_" + objTypeId + ";\n";
            }

            LogSql(lDML);
            lDML = WrapInPlsqlBlock(lDML);
            LogSql(lDML);

            // Execute SQL.
            OracleCommand lSqlCommand = CreateCommand2(lConn);
            lSqlCommand.CommandText = lDML;
            OpenConnection(lConn);
            EnsureMinimumCommandTimeout(lSqlCommand);
            lSqlCommand.ExecuteNonQuery();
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
            DbConversions.HandleOracleError(ex, ErrorCode20006, () => ErrorLogger.CreateLoggedException(ex, objTypeId));
            // Attribute-definition errors are mapped as in ObjTypeCreateAttrDef_Xpm; anything
            // unmatched reaches HandleDatabaseException.
            DbConversions.HandleOracleError(ex, AttrDefErrorCode, () => ErrorLogger.CreateLoggedException(ex, attrDefId));
            DbConversions.HandleDatabaseException(ex);
        }
        finally
        {
            ReleaseConnection(lConn);
        }
    }
}
