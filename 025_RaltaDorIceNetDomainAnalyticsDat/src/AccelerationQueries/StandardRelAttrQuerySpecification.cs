using System;
using System.Collections.Generic;
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries
{
    /// <summary>
    /// Unlike the object query, the range bounds here are long values, yet they are bound as 4-byte
    /// Int32 parameters.
    /// </summary>
    public class StandardRelAttrQueryParameters : IQueryParameters
    {
        public string RelTypeId { get; set; }
        public long   MinObjectId { get; set; }
        public long   MaxObjectId { get; set; }
    }

    /// <summary>
    /// Rows are ordered by relationship ID ascending, so values of one relationship are adjacent.
    /// </summary>
    public class StandardRelAttrQueryResult<ValueType> : IQueryResult
    {
        public struct ResultSet
        {
            public int RelId { get; set; }
            public int AttrDefId { get; set; }
            public ValueType Value { get; set; }
        }
        public List<ResultSet> AttrValues = new List<ResultSet>();
    }

    /// <summary>
    /// Same type rules as the object query, but reads the relationship attribute tables with the _r
    /// infix; relationship types are matched exactly, with no subtype cache.
    /// </summary>
    internal class StandardRelAttrCompiledQuery<ValueType> : ICompiledQueryImpl
    {
        // Method that uses a database reader to convert database values to .NET native value types.
        private delegate ValueType ReadValue(IDataReader reader, int fieldIndex);

        private string             m_sql;
        private string             m_paramPrefix;
        private ReadValue          m_dReadValue;

        public StandardRelAttrCompiledQuery(DatabaseFamily databaseFamily)
        {
            //parameter prefixes
            m_paramPrefix  = databaseFamily == DatabaseFamily.Oracle ? ":" : "@";

            //  Set up the table suffix and the read value delegate.
            string tableSuffix = "";
            // NULL strings become empty strings.
            if (typeof(ValueType) == typeof(string))
            {
                tableSuffix = "";
                m_dReadValue = delegate(IDataReader r, int i) { return (ValueType) (dynamic) (r.IsDBNull(i) ? "" : r.GetString(i)); };
            }
            else if (typeof(ValueType) == typeof(Int64))
            {
                tableSuffix = "_int";
                m_dReadValue = delegate(IDataReader r, int i) { return (ValueType) (dynamic) r.GetInt64(i); };
            }
            else if (typeof(ValueType) == typeof(bool))
            {
                // Booleans come from the integer table; values above zero are true.
                tableSuffix = "_int";
                m_dReadValue = delegate(IDataReader r, int i) { return (ValueType) (dynamic) (r.GetInt64(i) > 0); };
            }
            else if (typeof(ValueType) == typeof(double))
            {
                tableSuffix = "_real";
                m_dReadValue = delegate(IDataReader r, int i) { return (ValueType) (dynamic) r.GetDouble(i); };
            }
            else if (typeof(ValueType) == typeof(DateTime))
            {
                tableSuffix = "_date";
                m_dReadValue = delegate(IDataReader r, int i) { return (ValueType) (dynamic) RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.AsUtc(r.GetDateTime(i)); };
            }
            else
                throw new ApplicationException("Generic parameter ValueType must be one of [string, long, double, DateTime]. But we've got " + typeof(ValueType).Name + ".");

            //  Setup the SQL
            //
            //  As this query has various levels of performance from different database engines it has been moved here to allow as much
            //  optimisation as possible.  Initialy I started to look at this from the object instance side but selecting the types of 
            //  objects became a real bear when configuration rules allowed for polymorphism.  So we approach this one from the attribute
            //  side.  The main one for Hsql, SqlServer and PostgreSql is that there is no concept of parameter markers in the database
            //  this must be performed by Iceweb, Oracle these are necessary to allow the query to be stored in cache
            m_sql = @"
                SELECT  r.c_id         AS f_relid,
                        ai.c_attrdefid AS f_attrdefid,
                        ai.c_value     AS f_value
                FROM t_relinst r
                INNER JOIN t_attrinst_r" + tableSuffix + @" ai   ON r.c_id         = ai.c_relid
                INNER JOIN t_attrdef_r                       ad   ON ai.c_attrdefid = ad.c_id
                WHERE r.c_reltypeid    =  " + m_paramPrefix + @"reltypeid
                AND   r.c_id           >= " + m_paramPrefix + @"minrelid 
                AND   r.c_id           <= " + m_paramPrefix + @"maxrelid
                ORDER BY f_relid ASC";
        }

        #region ICompiledQueryImpl Members

        public IQueryParameters GetParameters()
        {
            return new StandardRelAttrQueryParameters();
        }

        /// <summary>
        /// Expects a StandardRelAttrQueryParameters; the range bounds feed minrelid and maxrelid
        /// despite the MinObjectId and MaxObjectId names.
        /// </summary>
        public IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            var p = parameters as StandardRelAttrQueryParameters;

            var qr = new StandardRelAttrQueryResult<ValueType>();
            using (var dbCommand = commandFactory.CreateCommand(openConnection))
            {
                dbCommand.CommandText = m_sql;

                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "reltypeid", ParameterType.Int, 4,                               (int) Int32.Parse(p.RelTypeId));
                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "minrelid",  ParameterType.Int, 4,                               p.MinObjectId);
                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "maxrelid",  ParameterType.Int, 4,                               p.MaxObjectId);

                // No command timeout is set here, so the provider default applies.
                var reader = dbCommand.ExecuteReader();
                while (reader.Read())
                {
                    // Positional reads must follow the SELECT order: relationship ID, attribute
                    // definition ID, value.
                    var attrValue = new StandardRelAttrQueryResult<ValueType>.ResultSet {RelId = reader.GetInt32(0), AttrDefId = reader.GetInt32(1), Value = m_dReadValue(reader, 2)}; 
                    qr.AttrValues.Add(attrValue);
                }
                reader.Close();
            }

            return qr;
        }

        #endregion
    }

    public class StandardRelAttrQuerySpecification<ValueType> : IQuerySpecificationImpl
    {
        #region IQuerySpecificationImpl Members

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new StandardRelAttrCompiledQuery<ValueType>(pRepository.Database.DatabaseFamily);
        }

        public IQueryParameters GetParameters()
        {
            return new StandardRelAttrQueryParameters();
        }

        #endregion
    }
}
