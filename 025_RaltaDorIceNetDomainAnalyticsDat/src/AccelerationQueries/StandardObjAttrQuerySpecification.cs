using System;
using System.Collections.Generic;
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries
{
    /// <summary>
    /// Parameters for one batch: objects whose type is ObjTypeId or one of its subtypes, with IDs
    /// between MinObjectId and MaxObjectId inclusive. ObjTypeId must parse as an Int32 or Execute
    /// throws.
    /// </summary>
    public class StandardObjAttrQueryParameters : IQueryParameters
    {
        public string ObjTypeId { get; set; }
        public string MinObjectId { get; set; }
        public string MaxObjectId { get; set; }
    }

    /// <summary>
    /// Result rows come back ordered by object ID ascending, so all values of one object are
    /// adjacent.
    /// </summary>
    public class StandardObjAttrQueryResult<ValueType> : IQueryResult
    {
        public struct ResultSet
        {
            public int ObjectId { get; set; }
            public int AttrDefId { get; set; }
            public ValueType Value { get; set; }
        }
        public List<ResultSet> AttrValues = new List<ResultSet>();
    }

    /// <summary>
    /// ValueType selects the storage table and the reader conversion; only string, long, bool,
    /// double and DateTime are accepted, and any other type throws in the constructor.
    /// </summary>
    internal class StandardObjAttrCompiledQuery<ValueType> : ICompiledQueryImpl
    {
        // Method that uses a database reader to convert database values to .NET native value types.
        private delegate ValueType ReadValue(IDataReader reader, int fieldIndex);

        private string             m_sql;
        private string             m_paramPrefix;
        private ReadValue          m_dReadValue;

        public StandardObjAttrCompiledQuery(DatabaseFamily databaseFamily)
        {
            //parameter prefixes
            m_paramPrefix  = databaseFamily == DatabaseFamily.Oracle ? ":" : "@";

            //  Set up the table suffix and the read value delegate.
            string tableSuffix = "";
            // Strings live in the unsuffixed table, and a database NULL comes back as an empty
            // string rather than null.
            if (typeof(ValueType) == typeof(string))
            {
                tableSuffix = "";
                m_dReadValue = delegate(IDataReader r, int i) { return (ValueType) (dynamic) (r.IsDBNull(i) ? "" : r.GetString(i)); };
            }
            else if (typeof(ValueType) == typeof(Int64))
            {
                tableSuffix = "_int";
                // No IsDBNull check here, so a NULL value in the column makes GetInt64 throw.
                m_dReadValue = delegate(IDataReader r, int i) { return (ValueType) (dynamic) r.GetInt64(i); };
            }
            else if (typeof(ValueType) == typeof(bool))
            {
                // Booleans share the integer table; any value above zero reads as true, so 0 and
                // negative values both give false.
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
                // Dates are passed through AsUtc before being returned.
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
                SELECT  o.c_id         AS f_objid,
                        ai.c_attrdefid AS f_attrdefid,
                        ai.c_value     AS f_value
                FROM t_objinst o
                INNER JOIN t_objtype_cache                 otc1 ON o.c_objtypeid  = otc1.c_subtypeid
                INNER JOIN t_attrinst" + tableSuffix + @" ai   ON o.c_id         = ai.c_objid
                INNER JOIN t_attrdef                       ad   ON ai.c_attrdefid = ad.c_id
                INNER JOIN t_objtype_cache                 otc2 ON ad.c_objtypeid = otc2.c_objtypeid
                WHERE otc1.c_objtypeid =  " + m_paramPrefix + @"objtypeid
                AND   otc2.c_subtypeid =  " + m_paramPrefix + @"objtypeid
                AND   o.c_id           >= " + m_paramPrefix + @"minobjid 
                AND   o.c_id           <= " + m_paramPrefix + @"maxobjid
                ORDER BY f_objid ASC";
        }

        #region ICompiledQueryImpl Members

        /// <summary>
        /// Returns a fresh, empty parameter object for the caller to fill in before Execute.
        /// </summary>
        public IQueryParameters GetParameters()
        {
            return new StandardObjAttrQueryParameters();
        }

        /// <summary>
        /// Expects a StandardObjAttrQueryParameters; any other type gives a null p and the first
        /// property access throws.
        /// </summary>
        public IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            var p = parameters as StandardObjAttrQueryParameters;

            var qr = new StandardObjAttrQueryResult<ValueType>();
            using (var dbCommand = commandFactory.CreateCommand(openConnection))
            {
                dbCommand.CommandText = m_sql;

                // The type ID is parsed here, while the range bounds go through as strings and
                // rely on the provider to convert them to Int32.
                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "objtypeid", ParameterType.Int, 4,                               (int) Int32.Parse(p.ObjTypeId));
                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "minobjid",  ParameterType.Int, 4,                               p.MinObjectId);
                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "maxobjid",  ParameterType.Int, 4,                               p.MaxObjectId);

                // One hour, because a whole ID range of attribute values is read in one query.
                dbCommand.CommandTimeout = 3600;
                var reader = dbCommand.ExecuteReader();
                while (reader.Read())
                {
                    // Columns are read by position, so this order must match the SELECT list:
                    // object ID, attribute definition ID, value.
                    var attrValue = new StandardObjAttrQueryResult<ValueType>.ResultSet {ObjectId = reader.GetInt32(0), AttrDefId = reader.GetInt32(1), Value = m_dReadValue(reader, 2)}; 
                    qr.AttrValues.Add(attrValue);
                }
                reader.Close();
            }

            return qr;
        }

        #endregion
    }

    public class StandardObjAttrQuerySpecification<ValueType> : IQuerySpecificationImpl
    {
        #region IQuerySpecificationImpl Members

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new StandardObjAttrCompiledQuery<ValueType>(pRepository.Database.DatabaseFamily);
        }

        public IQueryParameters GetParameters()
        {
            return new StandardObjAttrQueryParameters();
        }

        #endregion
    }
}
