/*
 * PostgreSQL part of CDatabase: it builds Npgsql commands and typed parameters, reads values,
 * forwards server notices, and writes the SQL that maintains per-type side tables named
 * t_xo_<objTypeId>. In such a table, each Standard-storage attribute is a column c_a_<attrDefId>;
 * otherwise values are rows in the value table chosen by AttrValueTypeToTableName. Each database
 * method builds its SQL by joining ids into the text, opens the connection, and runs the command.
 * It rethrows IceNetRuntimeException and DatabaseImplException unchanged, passes other exceptions
 * to ktayok, and releases the connection in finally. ObjTypeMoveAttrDef_Xpm calls the create and
 * delete attribute methods, and each of them uses its own connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using Npgsql;
using NpgsqlTypes;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
  public partial class CDatabase
    : IDatabase
    , ICommandFactory
  {
    #region X Methods

    /// <summary>
    /// Calls the stored routine named below, with the expiration as its only parameter. The command
    /// and parameter are built before the connection is opened, so a failure while building them
    /// still reaches the finally block.
    /// </summary>
    public void CommonCacheDataClean (DateTime expiration)
    {
      TraceFncApi ();

      NpgsqlConnection conn = CreateConnectionInternally ();

      try
      {
        NpgsqlCommand cmd = CreateSqlCommand(conn, "up_spdm_common_cache_data_clean");
        AddInputParam (cmd, "p_expiration", TimestampParam1, expiration);

        OpenConnectionInternally(conn);

        cmd.ExecuteNonQuery ();
      }
      catch (IceNetRuntimeException)
      {
        // The framework's own exception types are rethrown as they are, so only other exceptions,
        // such as NpgsqlException, reach ktayok.fubqib below.
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception x)
      {
        ktayok.fubqib (x);
      }
      finally
      {
        // Runs on every path, including after a rethrow, so each CreateConnectionInternally is
        // matched by exactly one release.
        ReleaseConnectionInternally (conn);
      }
      //End try-catch
    }

    public IDbCommand CreateCommand (IDbConnection pConnection)
    {
      // The cast means a connection that is not an NpgsqlConnection fails here with
      // InvalidCastException.
      return CreateBlankSqlCommand((NpgsqlConnection) pConnection);
    }

    /// <summary>
    /// The parameter's database type and size come from _addParameter. Only the value is set here,
    /// and Direction is left as it is.
    /// </summary>
    public DbParameter AddInputParameter (IDbCommand pCommand, string name, ParameterType type, int size, object value)
    {
      DbParameter oParameter = _addParameter (pCommand, name, type, size);

      if (value is DateTime)
      {
        // Only the Kind flag is cleared; the ticks stay the same. A UTC value of 14:00 is sent as
        // 14:00, not converted to local time, which suits the Timestamp type without time zone
        // chosen in _addParameter.
        oParameter.Value = DateTime.SpecifyKind((DateTime) value, DateTimeKind.Unspecified);
      }
      else
      {
        oParameter.Value = value;
      }

      return oParameter;
    }

    public DbParameter AddInputSetParameter (string queryName, IDbCommand pCommand, string name, ParameterType type, bool isCaseSensitive, string[] values)
    {
      NpgsqlParameter oParameter = ((NpgsqlCommand)pCommand).Parameters.Add(new NpgsqlParameter());

      // Build the array of values.
      oParameter.ParameterName = name;

      // Only String and NString map to an array type (varchar[]). Any other type hands the
      // mismatch message to qwqhkm.gpnvzf.
      if (type == ParameterType.String || type == ParameterType.NString)
      {
        oParameter.NpgsqlDbType = NpgsqlDbType.Array | NpgsqlDbType.Varchar;
      }
      else
      {
        qwqhkm.gpnvzf (null, "CDatabaseImpl.AddInputSetParameter type mismatch. Only [VarChar] and [NVarChar] allowed.");
      }

      oParameter.Direction = ParameterDirection.Input;
      // The whole array is bound as one value of PostgreSQL array type, so the statement needs a
      // single placeholder however many elements the array holds.
      oParameter.Value = values;

      return oParameter;
    }

    public DbParameter AddInputSetParameter (string queryName, IDbCommand pCommand, string name, int[] values)
    {
      NpgsqlParameter oParameter = ((NpgsqlCommand)pCommand).Parameters.Add(new NpgsqlParameter());

      // Build the array of values.
      oParameter.ParameterName = name;
      // Same as the string overload, but the array is bound as integer[].
      oParameter.NpgsqlDbType = NpgsqlDbType.Array | NpgsqlDbType.Integer;
      oParameter.Direction = ParameterDirection.Input;
      oParameter.Value = values;

      return oParameter;
    }

    public DbParameter AddOutputParameter (IDbCommand pCommand, string name, ParameterType type, int size)
    {
      // Output parameters reuse the same type mapping as input parameters; the value is filled in
      // by the provider after execution.
      DbParameter oParameter = _addParameter (pCommand, name, type, size);

      oParameter.Direction = ParameterDirection.Output;

      return oParameter;
    }

    public DbParameter AddOutputCursorParameter (IDbCommand pCommand, string name)
    {
      // The returned exception is thrown, so this call never produces a parameter on this
      // database.
      throw qwqhkm.gpnvze (null, "ICommandFactory.AddOutputCursorParameter not supported for PostgreSQL.");
    }

    /// <summary>
    /// Maps ParameterType to NpgsqlDbType and adds the parameter to the command. Char, String,
    /// NString and Blob use the caller's size, while Int, Long, Double and Timestamp ignore it and
    /// use fixed sizes of 4, 8, 8 and 8. For example, (Int, 50) yields an Integer parameter of size
    /// 4. String and NString both become Varchar.
    /// </summary>
    private DbParameter _addParameter (IDbCommand cmd, string name, ParameterType type, int size)
    {
      NpgsqlCommand oCommand = (NpgsqlCommand)cmd;
      NpgsqlParameter oParameter = null;

      switch (type)
      {
        case ParameterType.Char:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Char, size);
          break;
        case ParameterType.String:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Varchar, size);
          break;
        case ParameterType.NString:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Varchar, size);
          break;
        case ParameterType.Int:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Integer, 4);
          break;
        case ParameterType.Long:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Bigint, 8);
          break;
        case ParameterType.Double:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Double, 8);
          break;
        case ParameterType.Timestamp:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Timestamp, 8);
          break;
        case ParameterType.Blob:
          oParameter = oCommand.Parameters.Add(name, NpgsqlDbType.Bytea, size);
          break;
        default:
          // Any enum value not listed above throws, and no parameter is added to the command.
          throw qwqhkm.gpnvze (null, "Unknown ParameterType.");
      }
      //End switch
      return oParameter;
    }

    public double ReadDouble (IDataReader pReader, int index)
    {
      // Thin wrapper over the reader; a NULL column makes GetDouble throw, so callers check
      // IsDBNull first.
      return pReader.GetDouble (index);
    }

    public string ReadString (IDataReader pReader, int index)
    {
      // GetString on a NULL column throws InvalidCastException, so callers must check IsDBNull
      // first.
      return pReader.GetString (index);
    }

    // Character large objects are Oracle's (the BatchHub job log on Oracle); PostgreSQL keeps the
    // log as bytea and reads and appends it in SQL, as SQL Server does.
    public void AppendClob (IDataReader pReader, int index, string data)
    {
      // Both character large object members throw unconditionally on this database.
      throw new NotSupportedException ();
    }

    public string ReadClob (IDataReader pReader, int index)
    {
      throw new NotSupportedException ();
    }

    /// <summary>
    /// Wraps the handler in an anonymous delegate that passes on only the notice's message text.
    /// The delegate cannot be unsubscribed later, and each call adds another subscription, so
    /// registering twice delivers every notice twice.
    /// </summary>
    public void RegisterInfoMessageHandler (IDbConnection pConnection, EventHandler<MessageEventArgs> dHandler)
    {
      ((NpgsqlConnection) pConnection).Notice += delegate (object sender, NpgsqlNoticeEventArgs e)
      {
        dHandler (sender, new MessageEventArgs (e.Notice.MessageText));
      };
    }

    private void _logQuery (string query)
    {
      // The check keeps the string joining off the normal path when debug logging is disabled.
      if (logger2.IsDebugEnabled)
      {
        logger2.Debug ("SQL:" + Environment.NewLine + query);
      }
      //End if
    }

    #region Implementation - X-Esqueleto Methods

    /// <summary>
    ///   <para>Switches one object type to extended or not.</para>
    /// </summary>
    /// <param name="objTypeId">The object type id.</param>
    /// <param name="isExtended">The extended flag.</param>
    public void ObjTypeSwitchExtended_Xpm (string objTypeId, bool isExtended)
    {
      // When isExtended is true, this creates t_xo_<objTypeId>, copies the attribute values into
      // it, and then deletes the type's rows from the four value tables. When it is false, it
      // copies the column values back into value rows and drops the table. The statements run in
      // order as one multi-statement command.
      TraceFncApi ();

      qwqhki.cwiber ("objTypeId", objTypeId, true);
      NotifyDbModification ();

      RegisterPreCommitAction(ktayop.eoxhrn);

      ktayok.fubqht (objTypeId, qwqhki.cwibfl);

      NpgsqlConnection conn = CreateConnectionInternally ();

      try
      {
        ObjAttrDefRecord [] aoAllAttrDefs;
        // Only Standard-storage definitions become columns. If there are none, no SQL runs, so the
        // type's tables are left exactly as they were.
        ObjTypeGetAttrDefs (objTypeId, out aoAllAttrDefs);

        ObjAttrDefRecord [] aoAttrDefs;
        aoAttrDefs = aoAllAttrDefs.Where (x => x.StorageType == AttrStorageType.Standard).ToArray ();

        if (aoAttrDefs.Length > 0)
        {
          StringBuilder sqlCode = new StringBuilder();

          if (isExtended)
          {
            // Example: type 7 with Standard attributes 12 and 15 gives CREATE TABLE t_xo_7 (c_id
            // INT NOT NULL, c_a_12 <type>, c_a_15 <type>). The comma is written after every column
            // except the last.
            sqlCode.Append ("CREATE TABLE t_xo_" + objTypeId + "\n(\n    c_id        INT               NOT NULL,\n");
            for (int i = 0; i < aoAttrDefs.Length; i++)
            {
              string dbType = ConvertAttrValueTypeTxAttributeValueTypePgt (aoAttrDefs [i].AttrType.ValueType);
              sqlCode.Append ("    c_a_" + aoAttrDefs [i].Id + " " + dbType + (i < aoAttrDefs.Length - 1 ? "," : "") + "\n");
            }

            // The primary key allows one side row per object. ON DELETE CASCADE removes that row
            // whenever its t_objinst row is deleted.
            sqlCode.Append (");\n\n" +
              "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId + " PRIMARY KEY (c_id);\n\n" +
              "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE;\n\n");

            // This target column list and the SELECT list below both come from aoAttrDefs in the
            // same order, so each value lands in its own column.
            sqlCode.Append ("INSERT INTO t_xo_" + objTypeId + "\n(\n    c_id,\n");
            for (int i = 0; i < aoAttrDefs.Length; i++)
            {
              sqlCode.Append ("    c_a_" + aoAttrDefs [i].Id + (i < aoAttrDefs.Length - 1 ? "," : "") + "\n");
            }

            sqlCode.Append (")\n" +
              "SELECT\n" +
              "    oi.c_id,\n");

            for (int i = 0; i < aoAttrDefs.Length; i++)
            {
              sqlCode.Append ("    ai_" + aoAttrDefs [i].Id + ".c_value" + (i < aoAttrDefs.Length - 1 ? "," : "") + "\n");
            }

            // Picks instances whose c_objtypeid appears as c_subtypeid in a t_objtype_cache row
            // whose c_objtypeid is this type.
            sqlCode.Append (
              "FROM t_objinst oi\n" +
              "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");
            foreach (ObjAttrDefRecord o in aoAttrDefs)
            {
              // The LEFT OUTER JOIN keeps objects that have no value for an attribute; they get
              // NULL in that column. Each attribute gets its own alias ai_<id> on the table
              // matching its value type.
              sqlCode.Append ("LEFT OUTER JOIN " + AttrValueTypeToTableName (o.AttrType.ValueType) + " ai_" + o.Id + " ON oi.c_id = ai_" + o.Id + ".c_objid AND ai_" + o.Id + ".c_attrdefid = " + o.Id + "\n");
            }

            sqlCode.Append (
              "WHERE otc.c_objtypeid = " + objTypeId + ";\n");

            // These DELETEs run after the INSERT in the same text, so the values are copied before
            // they are removed. The subquery covers every definition of the type in t_attrdef, not
            // only the Standard ones.
            sqlCode.Append (
              "\nDELETE" +
              "\nFROM t_attrinst" +
              "\nWHERE c_attrdefid IN" +
              "\n  ( SELECT ad.c_id" +
              "\n    FROM t_attrdef ad" +
              "\n    WHERE ad.c_objtypeid = " + objTypeId + ");" +
              "\n" +
              "\nDELETE" +
              "\nFROM t_attrinst_int" +
              "\nWHERE c_attrdefid IN" +
              "\n  ( SELECT ad.c_id" +
              "\n    FROM t_attrdef ad" +
              "\n    WHERE ad.c_objtypeid = " + objTypeId + ");" +
              "\n" +
              "\nDELETE" +
              "\nFROM t_attrinst_real" +
              "\nWHERE c_attrdefid IN" +
              "\n  ( SELECT ad.c_id" +
              "\n    FROM t_attrdef ad" +
              "\n    WHERE ad.c_objtypeid = " + objTypeId + ");" +
              "\n" +
              "\nDELETE" +
              "\nFROM t_attrinst_date" +
              "\nWHERE c_attrdefid IN" +
              "\n  ( SELECT ad.c_id" +
              "\n    FROM t_attrdef ad" +
              "\n    WHERE ad.c_objtypeid = " + objTypeId + ");" +
              "\n");
          }
          else
          {
            // One INSERT per attribute, skipping NULL columns. For example, object 100 with c_a_12
            // = 5 and c_a_15 NULL yields only the row (100, 12, 5). The DROP follows, after all
            // the copies.
            foreach (ObjAttrDefRecord o in aoAttrDefs)
            {
              sqlCode.Append ("INSERT INTO " + AttrValueTypeToTableName (o.AttrType.ValueType) + " (c_objid, c_attrdefid, c_value) SELECT c_id, " + o.Id + ", c_a_" + o.Id + " FROM t_xo_" + objTypeId + " WHERE NOT c_a_" + o.Id + " IS NULL;\n\n");
            }

            sqlCode.Append (
              "DROP TABLE t_xo_" + objTypeId + ";\n");
          }

          String sql = sqlCode.ToString();
          // The full statement text is logged before execution, so a failing statement can be read
          // in the debug log.
          _logQuery (sql);
          NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
          sqlComm.CommandText = sql;

          OpenConnectionInternally (conn);
          prepareCommand (sqlComm);
          sqlComm.ExecuteNonQuery ();
        }//End if
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception x)
      {
        // The lambda defers the qwqhki.cwibfl call, so it is evaluated only if ktayok.fubqia
        // invokes it. ktayok.fubqib always runs afterwards.
        ktayok.fubqia(x, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(x, objTypeId));
        ktayok.fubqib(x);
      }
      finally
      {
        ReleaseConnectionInternally (conn);
      }
      //End try-catch
    }

    /// <summary>
    ///   <para>Deletes one object type.</para>
    /// </summary>
    /// <param name="id">The object type id.</param>
    public void ObjTypeDelete_Xpm (string id)
    {
      // Drops t_xo_<id> only if the type still has Standard definitions. If the lookup returns
      // none, nothing is dropped, so this must run while the definitions are still stored.
      TraceFncApi ();

      qwqhki.cwiber ("id", id, true);
      NotifyDbModification ();

      ktayok.fubqht (id, qwqhki.cwibfl);

      NpgsqlConnection conn = CreateConnectionInternally ();

      try
      {
        ObjAttrDefRecord [] aoAllAttrDefs;
        ObjTypeGetAttrDefs (id, out aoAllAttrDefs);

        ObjAttrDefRecord [] aoAttrDefs;
        aoAttrDefs = aoAllAttrDefs.Where (x => x.StorageType == AttrStorageType.Standard).ToArray ();

        if (aoAttrDefs.Length > 0)
        {
          String sql = "DROP TABLE t_xo_" + id + ";\n";
          _logQuery (sql);
          NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
          sqlComm.CommandText = sql;

          OpenConnectionInternally (conn);
          prepareCommand (sqlComm);
          sqlComm.ExecuteNonQuery ();
        }//End if
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception x)
      {
        ktayok.fubqia(x, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(x, id));
        ktayok.fubqib(x);
      }
      finally
      {
        ReleaseConnectionInternally (conn);
      }
      //End try-catch
    }

    /// <summary>
    ///   <para>Deletes inherited relationships, in preparation for type deletion.</para>
    /// </summary>
    /// <param name="objTypeId">The object type id.</param>
    /// <param name="aDeleteObjTypeInfo">The object type ids info.</param>
    /// <param name="aDeleteRelTypesFrom">The from relationship type ids.</param>
    /// <param name="aDeleteRelTypesTo">The to relationship type ids.</param>
    /// <remarks>
    ///   <para>
    ///     The aDeleteObjTypeInfo are ids of subtypes as well as the objTypeId itself. <br/>
    ///     The aDeleteRelTypesFrom are inherit-marked relationship types with object type as source. <br/>
    ///     The aDeleteRelTypesTo are inherit-marked relationship types with object type as target.
    ///   </para>
    /// </remarks>
    public void ObjTypeDeleteInheritPrepare_Xpm (string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo)
    {
      // Runs three kinds of DELETE on one open connection: side-table rows for each id in
      // aDeleteObjTypeInfo, then relationship-table rows by source and by target. Each statement
      // is limited to instances whose c_objtypeid equals objTypeId exactly. Empty arrays produce
      // no statements.
      TraceFncApi ();

      qwqhki.cwiber ("objTypeId", objTypeId, true);
      qwqhki.cwibeq ("aDeleteObjTypeInfo", aDeleteObjTypeInfo);
      qwqhki.cwibeq ("aDeleteRelTypesFrom", aDeleteRelTypesFrom);
      qwqhki.cwibeq ("aDeleteRelTypesTo", aDeleteRelTypesTo);
      NotifyDbModification ();

      NpgsqlConnection conn = CreateConnectionInternally ();

      try
      {
        OpenConnectionInternally (conn);

        foreach (string id in aDeleteObjTypeInfo)
        {
          // The integer bound to @objtypeid is the value ktayok.fubqht returns for objTypeId. The
          // call for id keeps no result, because id only goes into the table name, which a
          // parameter cannot supply.
          int iObjTypeId = ktayok.fubqht (objTypeId, qwqhki.cwibfl);
          ktayok.fubqht (id, qwqhki.cwibfl);

          String sql =
            "DELETE" +
            "\nFROM t_xo_" + id +
            "\nWHERE c_id IN" +
            "\n  ( SELECT oi.c_id" +
            "\n    FROM t_objinst oi" +
            "\n    WHERE oi.c_objtypeid = @objtypeid );\n";
          _logQuery (sql);
          NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
          sqlComm.CommandText = sql;
          AddInputParam (sqlComm, "@objtypeid", IntegerParam1, iObjTypeId);
          prepareCommand (sqlComm);

          sqlComm.ExecuteNonQuery ();
        }//End foreach

        foreach (string id in aDeleteRelTypesFrom)
        {
          int iObjTypeId = ktayok.fubqht (objTypeId, qwqhki.cwibfl);
          // Relationship ids are passed with qwqhki.cwibfr and address t_xr_<id> tables; matching
          // is on c_objfromid.
          ktayok.fubqht (id, qwqhki.cwibfr);

          String sql =
            "DELETE" +
            "\nFROM t_xr_" + id +
            "\nWHERE c_objfromid IN" +
            "\n  ( SELECT  oi.c_id" +
            "\n    FROM t_objinst oi " +
            "\n    WHERE oi.c_objtypeid = @objtypeid );\n";

          _logQuery (sql);
          NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
          sqlComm.CommandText = sql;
          AddInputParam (sqlComm, "@objtypeid", IntegerParam1, iObjTypeId);
          prepareCommand (sqlComm);

          sqlComm.ExecuteNonQuery ();
        }//End foreach

        foreach (string id in aDeleteRelTypesTo)
        {
          int iObjTypeId = ktayok.fubqht (objTypeId, qwqhki.cwibfl);
          // Same as the loop above, but matching on c_objtoid, so relationships pointing at the
          // type's objects are removed.
          ktayok.fubqht (id, qwqhki.cwibfr);

          String sql =
            "DELETE" +
            "\nFROM t_xr_" + id +
            "\nWHERE c_objtoid IN" +
            "\n  ( SELECT oi.c_id" +
            "\n    FROM t_objinst oi" +
            "\n    WHERE oi.c_objtypeid = @objtypeid );\n";
          _logQuery (sql);
          NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
          sqlComm.CommandText = sql;
          AddInputParam (sqlComm, "@objtypeid", IntegerParam1, iObjTypeId);
          prepareCommand (sqlComm);

          sqlComm.ExecuteNonQuery ();
        }//End foreach
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception x)
      {
        ktayok.fubqib (x);
      }
      finally
      {
        ReleaseConnectionInternally (conn);
      }
      //End try-catch
    }


    /// <summary>
    ///   <para>Creates one attribute on type.</para>
    /// </summary>
    /// <param name="objTypeId">The business object type id.</param>
    /// <param name="attrDefId">The attribute definition id.</param>
    /// <param name="valueType">The attribute value type.</param>
    public void ObjTypeCreateAttrDef_Xpm (string objTypeId, string attrDefId, AttrValueType valueType)
    {
      // Adds one column to the type's side table, or creates the table with only c_id and this
      // column when no other Standard attribute exists. Example: if type 7 already has attribute
      // 12, adding 20 gives ALTER TABLE t_xo_7 ADD c_a_20 <type> NULL.
      TraceFncApi ();

      qwqhki.cwiber ("objTypeId", objTypeId, true);
      qwqhki.cwiber ("attrDefId", attrDefId, true);
      NotifyDbModification ();

      ktayok.fubqht (objTypeId, qwqhki.cwibfl);
      ktayok.fubqht (attrDefId, qwqhki.cwibfp);

      NpgsqlConnection conn = CreateConnectionInternally ();

      try
      {
        string sql = null;

        // Add attribute to auxiliary table if exists.
        string dbType = ConvertAttrValueTypeTxAttributeValueTypePgt (valueType);

        ObjAttrDefRecord [] aoAttrDefsDummy;
        ObjTypeGetAttrDefs (objTypeId, out aoAttrDefsDummy);

        // This inspects the other attribute definitions (the new one is stored already). If any
        // other extended attribute exists, the side table exists and only a column is added.
        // Otherwise the table is created with this single attribute column.
        if( aoAttrDefsDummy.Where(x => x.StorageType == AttrStorageType.Standard && x.Id != attrDefId).ToArray().Length > 0 )
        {
          sql =
            "ALTER TABLE t_xo_" + objTypeId +
            " ADD c_a_" + attrDefId + " " + dbType + " NULL;\n\n";
        }
        else
        {
          // Same layout, key and cascade as the table built in ObjTypeSwitchExtended_Xpm, so later
          // switches and moves address the same column names.
          sql =
            "CREATE TABLE t_xo_" + objTypeId + "\n(\n" +
            "    c_id        INT               NOT NULL,\n" +
            "    c_a_" + attrDefId + " " + dbType + "\n" +
            ");\n\n" +
            "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId + " PRIMARY KEY (c_id);\n\n" +
            "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE;\n\n";
        }
        _logQuery (sql);
        NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
        sqlComm.CommandText = sql;

        OpenConnectionInternally (conn);
        prepareCommand (sqlComm);
        sqlComm.ExecuteNonQuery ();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception x)
      {
        ktayok.fubqia(x, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(x, objTypeId));
        // Both codes are offered, so whichever one ktayok.fubqia recognises can report the missing
        // type or the missing attribute.
        ktayok.fubqia(x, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(x, attrDefId));
        ktayok.fubqib(x);
      }
      finally
      {
        ReleaseConnectionInternally (conn);
      }
      //End try-catch
    }

    /// <summary>
    ///   <para>Deletes one attribute from type.</para>
    /// </summary>
    /// <param name="objTypeId">The business object type id.</param>
    /// <param name="attrDefId">The attribute definition id.</param>
    public void ObjTypeDeleteAttrDef_Xpm (string objTypeId, string attrDefId)
    {
      // Example: if type 7 keeps Standard attribute 12, deleting 20 runs ALTER TABLE t_xo_7 DROP
      // COLUMN c_a_20. If no other attribute remains, the whole table is dropped. Either way the
      // column's values are gone; they are not moved.
      TraceFncApi ();

      qwqhki.cwiber ("objTypeId", objTypeId, true);
      qwqhki.cwiber ("attrDefId", attrDefId, true);
      NotifyDbModification ();

      ktayok.fubqht (objTypeId, qwqhki.cwibfl);
      ktayok.fubqht (attrDefId, qwqhki.cwibfp);

      NpgsqlConnection conn = CreateConnectionInternally ();

      try
      {
        string sql = null;

        ObjAttrDefRecord [] aoAttrDefsDummy;
        ObjTypeGetAttrDefs (objTypeId, out aoAttrDefsDummy);

        // When other extended attributes remain besides this one (whose row is still stored),
        // only the column is dropped; otherwise the whole side table goes.
        if ( aoAttrDefsDummy.Where(x => x.StorageType == AttrStorageType.Standard && x.Id != attrDefId).ToArray().Length > 0 )
        {
          sql =
            "ALTER TABLE t_xo_" + objTypeId +
            " DROP COLUMN c_a_" + attrDefId + ";\n";
        }
        else
        {
          sql =
            "DROP TABLE t_xo_" + objTypeId + ";\n";
        }
        _logQuery (sql);
        NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
        sqlComm.CommandText = sql;

        OpenConnectionInternally (conn);
        prepareCommand (sqlComm);
        sqlComm.ExecuteNonQuery ();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception x)
      {
        ktayok.fubqia(x, "PDTX_SCM_OBJTP_NEX", () => qwqhki.cwibfl(x, objTypeId));
        ktayok.fubqia(x, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(x, attrDefId));
        ktayok.fubqib(x);
      }
      finally
      {
        ReleaseConnectionInternally (conn);
      }
      //End try-catch
    }


    /// <summary>
    ///   <para>Moves one attribute between two types. Different valuetypes allowed.</para>
    /// </summary>
    /// <param name="objTypeIdSrc">The source type.</param>
    /// <param name="objTypeIdTgt">The target type.</param>
    /// <param name="attrDefId">The attribute id.</param>
    /// <param name="valueType">The attribute type.</param>
    /// <param name="isExtendedSrc"></param>
    /// <param name="isExtendedTgt"></param>
    /// <remarks>
    ///   <para>
    ///     This move a single attribs definition an existing values. It is also possible to
    ///     change the type of the attribute at the same time.
    ///   </para>
    ///   <para>
    ///     The pairs of extended flags are:
    ///
    ///                          Items to move                  
    ///                | attrs in t_attrdef                 |
    ///     Target     | extended          | !extended      |
    ///     -----------+-------------------+----------------+
    ///     !extended  | 2 select from src | 1 select & del |
    ///     -----------+-------------------+----------------+
    ///     extended   | 3 select & del    | 4 select & del |
    ///
    ///     Cases 2 & 3: The src type cannot be extended to be removed.
    ///     Case 4     : Not allowed on "ObjTypeDeleteAttrDef_Xpm". The above case move
    ///                  the single entries so this case is never used
    ///   </para>
    /// </remarks>
    public void ObjTypeMoveAttrDef_Xpm (string objTypeIdSrc, string objTypeIdTgt, string attrDefId, AttrValueType valueType, bool isExtendedSrc, bool isExtendedTgt)
    {
      // Order matters here. The target column is created first, because the UPDATE and INSERT
      // refer to it. The copy runs next. The source column is dropped last, because the copy reads
      // it. The nested create and delete calls each acquire their own connection.
      TraceFncApi ();

      qwqhki.cwiber ("objTypeIdSrc", objTypeIdSrc, true);
      qwqhki.cwiber ("objTypeIdTgt", objTypeIdTgt, true);
      qwqhki.cwiber ("attrDefId", attrDefId, true);
      NotifyDbModification ();

      RegisterPreCommitAction(ktayop.eoxhrn);

      ktayok.fubqht (objTypeIdSrc, qwqhki.cwibfl);
      ktayok.fubqht (objTypeIdTgt, qwqhki.cwibfl);
      ktayok.fubqht (attrDefId, qwqhki.cwibfp);

      NpgsqlConnection conn = CreateConnectionInternally ();

      try
      {
        // First add attr definition to the new objtype.
        if (isExtendedTgt)
        {
          ObjTypeCreateAttrDef_Xpm (objTypeIdTgt, attrDefId, valueType);
        }

        //
        // Now update tgt objects from src.
        //
        String sql = null;

        // Both extended: rows of objects that already have a target row are updated, and the
        // remaining objects are inserted. Example: object 100 in both tables is updated, while
        // object 101, found only in the source, is inserted when its value is not NULL.
        if ( isExtendedSrc && isExtendedTgt)
        {
          sql =
            "UPDATE t_xo_" + objTypeIdTgt + " tgt\n" +
            "SET c_a_" + attrDefId + " =\n" +
            "  ( SELECT     src.c_a_" + attrDefId + "\n" +
            "    FROM       t_xo_" + objTypeIdSrc + " src\n" +
            "    WHERE      src.c_id = tgt.c_id )\n" +
            "WHERE EXISTS\n" +
            "  ( SELECT     *\n" +
            "    FROM       t_xo_" + objTypeIdSrc + " src\n" +
            "    INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
            "    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
            "    WHERE      src.c_id = tgt.c_id\n" +
            "    AND        otc.c_objtypeid = " + objTypeIdTgt + " );\n\n" +
            "INSERT\n" +
            "INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId +")\n" +
            "SELECT     src.c_id,\n" +
            "           src.c_a_" + attrDefId + "\n" +
            "FROM       t_xo_" + objTypeIdSrc + " src\n" +
            "INNER JOIN t_objinst oi ON oi.c_id = src.c_id\n" +
            "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
            "WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
            "AND        src.c_id NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " )\n" +
            "AND NOT    src.c_a_" + attrDefId + " IS NULL;\n";
        }
        else if(!isExtendedSrc && isExtendedTgt)
        {
          // The values come from the value table instead of a source column. The final DELETE
          // removes every row of attrDefId, not only those of the target's objects.
          sql =
            "UPDATE t_xo_" + objTypeIdTgt + " tgt\n" +
            "SET c_a_" + attrDefId + " =\n" +
            "  ( SELECT     ai.c_value\n" +
            "    FROM       " + AttrValueTypeToTableName (valueType) + " ai\n" +
            "    WHERE      ai.c_attrdefid = " + attrDefId + "\n" +
            "    AND        ai.c_objid     = tgt.c_id )\n" +
            "WHERE EXISTS\n" +
            "  ( SELECT     *\n" +
            "    FROM       " + AttrValueTypeToTableName (valueType) + " ai\n" +
            "    INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid\n" +
            "    INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
            "    WHERE      ai.c_objid = tgt.c_id\n" +
            "    AND        otc.c_objtypeid = " + objTypeIdTgt + " );\n\n" +
            "INSERT\n" +
            "INTO       t_xo_" + objTypeIdTgt + " ( c_id, c_a_" + attrDefId + ")\n" +
            "SELECT     ai.c_objid,\n" +
            "           ai.c_value\n" +
            "FROM       " + AttrValueTypeToTableName(valueType) + " ai\n" +
            "INNER JOIN t_objinst oi ON oi.c_id = ai.c_objid\n" +
            "INNER JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n" +
            "WHERE      otc.c_objtypeid = " + objTypeIdTgt + "\n" +
            "AND        ai.c_attrdefid = " + attrDefId + "\n" +
            "AND        ai.c_objid NOT IN ( SELECT c_id FROM t_xo_" + objTypeIdTgt + " );\n\n" +
            "DELETE\n" +
            "FROM       " + AttrValueTypeToTableName(valueType) + "\n" +
            "WHERE      c_attrdefid = " + attrDefId + ";\n";
        }
        else if (isExtendedSrc && !isExtendedTgt)
        {
          // Extended source into row storage: each non-NULL column value becomes a row (c_objid,
          // attrDefId, value) for objects under the target type. The source column is dropped
          // afterwards.
          sql =
            "INSERT\n" +
            "INTO       " + AttrValueTypeToTableName (valueType) + "\n" +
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
        {
          qwqhkm.gpnvzf (null, "ObjTypeMoveAttrDef_Xpm does not allow !isExtendedSrc && !isExtendedTgt.");
        }
        // If neither flag is set, sql is still null when it reaches this point.
        _logQuery (sql);
        NpgsqlCommand sqlComm = CreateBlankSqlCommand(conn);
        sqlComm.CommandText = sql;

        OpenConnectionInternally (conn);
        prepareCommand (sqlComm);
        sqlComm.ExecuteNonQuery ();

        if (isExtendedSrc)
        {
          // Runs only after ExecuteNonQuery has copied the data, and may drop t_xo_<objTypeIdSrc>
          // entirely if no other Standard attribute is left there.
          ObjTypeDeleteAttrDef_Xpm (objTypeIdSrc, attrDefId);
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
      catch (Exception x)
      {
        ktayok.fubqib (x);
      }
      finally
      {
        ReleaseConnectionInternally (conn);
      }
      //End try-catch
    }
    #endregion
    #endregion
  }
}
