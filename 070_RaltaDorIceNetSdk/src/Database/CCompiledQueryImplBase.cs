/*
 * Runs a subclass-supplied SQL text against an already open connection and copies every returned
 * record into a DbTable whose columns follow the subclass schema. Subclasses provide the SQL, the
 * column schema and the conversion of query parameters into Parameter entries. Execute binds those
 * entries through the command factory, using a ":" prefix for Oracle and an "@" prefix for SQL
 * Server and Postgres. It then reads each record by column position, turning database nulls and
 * numeric types into the value types the schema declares. Any other database family raises an
 * application exception, and debug logging lists the SQL and every parameter value before
 * execution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Sdk.Database
{
  /// <summary>
  /// Base class for compiled queries
  /// </summary>
  public abstract class CCompiledQueryImplBase : ICompiledQueryImpl
  {
    /// <summary>
    /// One logger shared by all subclasses; Execute consults it only at debug level.
    /// </summary>
    private static readonly ILogger m_logger = Utils.LoggingUtils.GetLogger("ic.db.qy");

    /// <summary>
    /// One bind value produced by GetDatabaseParameters; NeutralName carries no prefix, because
    /// Execute prepends ":" or "@" depending on the database family.
    /// </summary>
    protected class Parameter
    {
      public string NeutralName;
      public AttrValueType ValueType;
      /// <summary>
      /// When true, Value is cast to string and parsed as an int, and ValueType is not consulted.
      /// </summary>
      public bool IsId;
      /// <summary>
      /// Must box exactly the CLR type that matches ValueType (bool, string, long, double or
      /// DateTime), because Execute unboxes with direct casts; an int boxed for an Integer
      /// parameter would fail the (long) cast with InvalidCastException.
      /// </summary>
      public object Value;

      public Parameter(string neutralName, AttrValueType valueType, bool isId, object value)
      {
        this.NeutralName = neutralName;
        this.ValueType = valueType;
        this.IsId = isId;
        this.Value = value;
      }
    }

    #region compiled query implementation
    /// <summary>
    /// Result columns in reader order: schema column i is read from reader ordinal i, so the order
    /// must match the SELECT list, and reader columns beyond the schema length are ignored.
    /// </summary>
    protected abstract DbTableColumn[] GetDbTableSchema();

    protected abstract string Sql { get; }

    /// <summary>
    /// With debug logging on, this is called twice per Execute (once for the log, once for
    /// binding), so both calls must yield the same entries.
    /// </summary>
    protected abstract ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters);

    public abstract IQueryParameters GetParameters();

    /// <summary>
    /// Builds the command, binds every parameter, executes a reader and converts each record into a
    /// DbTableRow whose values follow GetDbTableSchema.
    /// </summary>
    public IQueryResult Execute(
      IDatabaseRepository pRepository,
      IDbConnection pOpenConnection, ICommandFactory pCommandFactory, 
      IQueryParameters pParameters)
    {
      DbTable result = null;
      string sql = Sql;

      // The parameter dump is built only when debug is enabled; a null value prints as empty
      // brackets, e.g. "name = []".
      if (m_logger.IsDebugEnabled)
      {
        StringBuilder builder = new StringBuilder();
        foreach (Parameter parameter in GetDatabaseParameters(pParameters))
        {
          builder.AppendLine(
            parameter.NeutralName + " = [" + (parameter.Value == null ? "" : parameter.Value.ToString()) + "]");
        }
        m_logger.Debug("CCompiledQueryImplBase.Execute(...);  ->  SQL/Parameters:\n\n" + sql + "\n\n" + builder.ToString());
      }

      // Oracle path: placeholders use the ":" prefix, an optional output cursor is bound, and
      // doubles are read through the command factory.
      if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
      {
        IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection);
        command.CommandType = CommandType.Text;
        command.CommandText = sql;
        foreach (Parameter queryParameter in GetDatabaseParameters(pParameters))
        {
          if (queryParameter.IsId)
          {
            int i;
            // IDs arrive as strings and are bound as Int, e.g. "42" binds 42.
            if (!int.TryParse((string)queryParameter.Value, out i))
              CApplicationException.GenerateWithDetailText(
                  null, "CCompiledQueryImplBase", "CCompiledQueryImplBase parameter error: " + queryParameter.NeutralName + " is not a valid ID.");

            pCommandFactory.AddInputParameter(command, ":" + queryParameter.NeutralName, ParameterType.Int, 0, i);
          }
          else
          {
            switch (queryParameter.ValueType)
            {
              case AttrValueType.Bool:
                // Booleans are bound as integers, true as 1 and false as 0.
                pCommandFactory.AddInputParameter(command, ":" + queryParameter.NeutralName, ParameterType.Int, 0,
                    ((bool)queryParameter.Value == true ? 1L : 0L));
                break;
              case AttrValueType.String:
                pCommandFactory.AddInputParameter(command, ":" + queryParameter.NeutralName, ParameterType.String, 0, ((string)queryParameter.Value));
                break;
              case AttrValueType.Integer:
                pCommandFactory.AddInputParameter(command, ":" + queryParameter.NeutralName, ParameterType.Int, 0, (long)queryParameter.Value);
                break;
              case AttrValueType.Real:
                pCommandFactory.AddInputParameter(command, ":" + queryParameter.NeutralName, ParameterType.Double, 0, (double)queryParameter.Value);
                break;
              case AttrValueType.DateTime:
                pCommandFactory.AddInputParameter(command, ":" + queryParameter.NeutralName, ParameterType.Timestamp, 0, (DateTime)queryParameter.Value);
                break;
              default:
                // Only the five listed value types can be bound; any other type aborts before the
                // command runs.
                throw CApplicationException.GenerateWithDetailText(null, "Wrong parameter type");
            }
          }
        }

        // A cursor output parameter is added only when the SQL text contains ":io_cursor", so that
        // exact spelling is what lets the reader receive the cursor's rows.
        if (sql.Contains(":io_cursor"))
        {
          pCommandFactory.AddOutputCursorParameter(command, ":io_cursor");
        }

        using (IDataReader reader = command.ExecuteReader())
        {
          // The schema is requested after the reader opens; every row gets exactly one slot per
          // schema column.
          DbTableColumn[] dbColumns = GetDbTableSchema();
          result = new DbTable(dbColumns);

          while (reader.Read())
          {
            object[] values = new object[dbColumns.Length];
            for (int i = 0; i < dbColumns.Length; ++i)
            {
              // String columns never yield null: a database null becomes "", and decimal or int
              // fields are formatted with invariant culture, e.g. decimal 3.50 becomes "3.50" and
              // int 7 becomes "7".
              if (dbColumns[i].ValueType == AttrValueType.String)
              {
                if (reader.IsDBNull(i))
                  values[i] = "";
                else if (reader.GetFieldType(i) == typeof(decimal))
                  values[i] = reader.GetDecimal(i).ToString(CultureInfo.InvariantCulture.NumberFormat);
                else if (reader.GetFieldType(i) == typeof(int))
                  values[i] = reader.GetInt32(i).ToString(CultureInfo.InvariantCulture.NumberFormat);
                else
                  values[i] = reader.GetString(i);
              }
              else if (reader.IsDBNull(i))
                values[i] = null;
              else
              {
                // Reached only for non-null values of the remaining types.
                switch (dbColumns[i].ValueType)
                {
                  case AttrValueType.Bool:
                    // Booleans are stored numerically; any nonzero value reads as true.
                    values[i] = reader.GetInt64(i) != 0;
                    break;
                  case AttrValueType.String:
                    values[i] = reader.GetString(i);
                    break;
                  case AttrValueType.Integer:
                    // Convert.ToInt64 accepts whichever numeric type the provider returns, e.g.
                    // decimal 12 becomes 12L.
                    values[i] = Convert.ToInt64(reader[i]);
                    break;
                  case AttrValueType.Real:
                    // Doubles are read through the command factory rather than GetDouble.
                    values[i] = pCommandFactory.ReadDouble(reader, i);
                    break;
                  case AttrValueType.DateTime:
                    // DateTime values pass through ConvertToSystemTime on this path; the SQL
                    // Server/Postgres path uses ConvertFromDatabaseTime instead.
                    values[i] = SystemTimeConverter.ConvertToSystemTime(reader.GetDateTime(i));
                    break;
                  default:
                    throw CApplicationException.GenerateWithDetailText(null, "Wrong result field type");
                }
              }
            }

            // Appends one table row for each record the reader yields.
            result.Rows.Add(new DbTableRow(values));
          }
        }
      }
      else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer || pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
      {
        // Same binding and reading as the Oracle path, except for the "@" prefix, the absence of a
        // cursor parameter, and different double and date handling.
        IDbCommand command = pCommandFactory.CreateCommand(pOpenConnection);
        command.CommandType = CommandType.Text;
        command.CommandText = sql;
        foreach (Parameter queryParameter in GetDatabaseParameters(pParameters))
        {
          if (queryParameter.IsId)
          {
            int i;
            if (!int.TryParse((string)queryParameter.Value, out i))
              CApplicationException.GenerateWithDetailText(
                  null, "CCompiledQueryImplBase", "CCompiledQueryImplBase parameter error: " + queryParameter.NeutralName + " is not a valid ID.");

            // "@" names the parameter for SQL Server and Postgres.
            pCommandFactory.AddInputParameter(command, "@" + queryParameter.NeutralName, ParameterType.Int, 0, i);
          }
          else
          {
            switch (queryParameter.ValueType)
            {
              case AttrValueType.Bool:
                pCommandFactory.AddInputParameter(command, "@" + queryParameter.NeutralName, ParameterType.Int, 0,
                    ((bool)queryParameter.Value == true ? 1L : 0L));
                break;
              case AttrValueType.String:
                pCommandFactory.AddInputParameter(command, "@" + queryParameter.NeutralName, ParameterType.String, 0, ((string)queryParameter.Value));
                break;
              case AttrValueType.Integer:
                pCommandFactory.AddInputParameter(command, "@" + queryParameter.NeutralName, ParameterType.Int, 0, (long)queryParameter.Value);
                break;
              case AttrValueType.Real:
                pCommandFactory.AddInputParameter(command, "@" + queryParameter.NeutralName, ParameterType.Double, 0, (double)queryParameter.Value);
                break;
              case AttrValueType.DateTime:
                pCommandFactory.AddInputParameter(command, "@" + queryParameter.NeutralName, ParameterType.Timestamp, 0, (DateTime)queryParameter.Value);
                break;
              default:
                throw CApplicationException.GenerateWithDetailText(null, "Wrong parameter type");
            }
          }
        }

        // No cursor parameter exists on this path; the reader returns the statement's own result
        // set.
        using (IDataReader reader = command.ExecuteReader())
        {
          DbTableColumn[] dbColumns = GetDbTableSchema();
          result = new DbTable(dbColumns);

          while (reader.Read())
          {
            object[] values = new object[dbColumns.Length];
            for (int i = 0; i < dbColumns.Length; ++i)
            {
              if (dbColumns[i].ValueType == AttrValueType.String)
              {
                if (reader.IsDBNull(i))
                  values[i] = "";
                else if (reader.GetFieldType(i) == typeof(decimal))
                  values[i] = reader.GetDecimal(i).ToString(CultureInfo.InvariantCulture.NumberFormat);
                else if (reader.GetFieldType(i) == typeof(int))
                  values[i] = reader.GetInt32(i).ToString(CultureInfo.InvariantCulture.NumberFormat);
                else
                  values[i] = reader.GetString(i);
              }
              else if (reader.IsDBNull(i))
                values[i] = null;
              else
              {
                switch (dbColumns[i].ValueType)
                {
                  case AttrValueType.Bool:
                    values[i] = reader.GetInt64(i) != 0;
                    break;
                  case AttrValueType.String:
                    values[i] = reader.GetString(i);
                    break;
                  case AttrValueType.Integer:
                    values[i] = Convert.ToInt64(reader[i]);
                    break;
                  case AttrValueType.Real:
                    // Doubles are read directly from the reader here.
                    values[i] = reader.GetDouble(i);
                    break;
                  case AttrValueType.DateTime:
                    // DateTime values pass through ConvertFromDatabaseTime on this path.
                    values[i] = SystemTimeConverter.ConvertFromDatabaseTime(reader.GetDateTime(i));
                    break;
                  default:
                    throw CApplicationException.GenerateWithDetailText(null, "Wrong result field type");
                }
              }
            }

            result.Rows.Add(new DbTableRow(values));
          }
        }
      }
      else
      {
        // Families other than Oracle, SQL Server and Postgres are rejected before any command is
        // created.
        throw CApplicationException.GenerateWithDetailText(null, "Unsupported Database Provider");
      }

      // Every supported branch assigns result, so a returned table may be empty but is not null.
      return result;
    }
    #endregion

  }
}
