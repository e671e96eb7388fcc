using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries.Xpm
{
    // Queries over the extended (persistence-managed) storage of the SQL Server driver: one table
    // t_xo_<objtypeid> per object type with a column c_a_<attrdefid> per attribute and one table
    // t_xr_<reltypeid> per relationship type (c_id, c_descr, c_objfromid, c_objtoid, c_posfrom,
    // c_posto, c_crtd_by/on, c_mdfd_by/on and c_a_<relattrdefid>). Table and column names come from
    // XpmNameResolver; the id range and the row limit are parameters.

    /// <summary>
    /// The compiled form of an Xpm query: its SQL depends on the types in the parameters, so it is
    /// built when the query runs.
    /// </summary>
    internal class XpmCompiledQuery : ICompiledQueryImpl
    {
        /// <summary>
        /// Delegates let each specification supply its own parameter factory and execute method
        /// without a separate compiled-query class.
        /// </summary>
        private readonly Func<IQueryParameters> m_dGetParameters;
        private readonly Func<IDatabaseRepository, IDbConnection, ICommandFactory, IQueryParameters, IQueryResult> m_dExecute;

        public XpmCompiledQuery(Func<IQueryParameters> dGetParameters, Func<IDatabaseRepository, IDbConnection, ICommandFactory, IQueryParameters, IQueryResult> dExecute)
        {
            m_dGetParameters = dGetParameters;
            m_dExecute = dExecute;
        }

        public IQueryParameters GetParameters()
        {
            return m_dGetParameters();
        }

        public IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            return m_dExecute(repository, openConnection, commandFactory, parameters);
        }
    }

    public class XpmObjAttrQueryParameters : IQueryParameters
    {
        public IObjType ObjType { get; set; }
        public IAttrDef[] AttrDefs { get; set; }
        public string MinObjectId { get; set; }
        public string MaxObjectId { get; set; }
    }

    public class XpmObjAttrQueryResult : IQueryResult
    {
        public struct ResultSet
        {
            public int ObjectId { get; set; }
            public int AttrDefId { get; set; }
            public object Value { get; set; }
        }
        public List<ResultSet> AttrValues = new List<ResultSet>();
    }

    /// <summary>
    /// Values of the given attribute definitions (all declared by one object type) for the objects
    /// of ObjType and its subtypes with ids in [MinObjectId, MaxObjectId]; unassigned values are left out.
    /// </summary>
    public class XpmObjAttrQuerySpecification : IQuerySpecificationImpl
    {
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            // Nothing is prepared here; the SQL is built in Execute because table and column names
            // depend on the types in the parameters.
            return new XpmCompiledQuery(GetParameters, Execute);
        }

        public IQueryParameters GetParameters()
        {
            return new XpmObjAttrQueryParameters();
        }

        IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            var p = (XpmObjAttrQueryParameters)parameters;
            var resolver = new XpmNameResolver();
            var qr = new XpmObjAttrQueryResult();
            // With no attribute definitions no query is sent, since the SELECT list would have no
            // attribute columns.
            if (p.AttrDefs == null || p.AttrDefs.Length == 0)
                return qr;

            // The table comes from the first definition's object type, so all AttrDefs must be
            // declared by that type; reader column i + 1 holds AttrDefs[i], and both id bounds are
            // inclusive.
            string sql = "SELECT xo.c_id, " + string.Join(", ", p.AttrDefs.Select(a => resolver.GetExIceColumnName(a))) + "\n"
                + "FROM " + resolver.GetExIceTableName(p.AttrDefs[0].ObjType) + " xo\n"
                + "INNER JOIN t_objinst o ON o.c_id = xo.c_id\n"
                + "INNER JOIN t_objtype_cache otc ON o.c_objtypeid = otc.c_subtypeid\n"
                + "WHERE otc.c_objtypeid = @objtypeid AND xo.c_id >= @minobjid AND xo.c_id <= @maxobjid\n"
                + "ORDER BY xo.c_id ASC";
            using (var dbCommand = commandFactory.CreateCommand(openConnection))
            {
                dbCommand.CommandText = sql;
                // ObjType.Id must parse as Int32, otherwise Int32.Parse throws before the command
                // runs.
                commandFactory.AddInputParameter(dbCommand, "@objtypeid", ParameterType.Int, 4, Int32.Parse(p.ObjType.Id));
                commandFactory.AddInputParameter(dbCommand, "@minobjid", ParameterType.Int, 4, p.MinObjectId);
                commandFactory.AddInputParameter(dbCommand, "@maxobjid", ParameterType.Int, 4, p.MaxObjectId);
                // One hour, in seconds, for large id ranges.
                dbCommand.CommandTimeout = 3600;
                using (var reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        for (int i = 0; i < p.AttrDefs.Length; i++)
                        {
                            // NULL columns are skipped, so e.g. three attributes over two rows
                            // with one NULL give five entries.
                            if (!reader.IsDBNull(i + 1))
                                qr.AttrValues.Add(new XpmObjAttrQueryResult.ResultSet { ObjectId = reader.GetInt32(0), AttrDefId = Int32.Parse(p.AttrDefs[i].Id), Value = reader.GetValue(i + 1) });
                        }
                    }
                }
            }
            return qr;
        }
    }

    public class XpmRelAttrQueryParameters : IQueryParameters
    {
        public IRelType RelType { get; set; }
        public IRelAttrDef[] RelAttrDefs { get; set; }
        public long MinRelId { get; set; }
        public long MaxRelId { get; set; }
    }

    public class XpmRelAttrQueryResult : IQueryResult
    {
        public List<Attribute> Attributes = new List<Attribute>();
    }

    /// <summary>
    /// Values of the relationship attribute definitions kept in their own columns (bulk values are
    /// not read) for the relationships with ids in [MinRelId, MaxRelId]; unassigned values are left out.
    /// </summary>
    public class XpmRelAttrQuerySpecification : IQuerySpecificationImpl
    {
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new XpmCompiledQuery(GetParameters, Execute);
        }

        public IQueryParameters GetParameters()
        {
            return new XpmRelAttrQueryParameters();
        }

        IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            var p = (XpmRelAttrQueryParameters)parameters;
            var resolver = new XpmNameResolver();
            var qr = new XpmRelAttrQueryResult();
            // Only Table-stored definitions have a column of their own; a null RelAttrDefs counts
            // as empty and returns without a query.
            IRelAttrDef[] columns = (p.RelAttrDefs ?? new IRelAttrDef[0]).Where(a => a.StorageType == AttrStorageType.Table).ToArray();
            if (columns.Length == 0)
                return qr;

            string sql = "SELECT xr.c_id, " + string.Join(", ", columns.Select(a => resolver.GetExIceColumnName(a))) + "\n"
                + "FROM " + resolver.GetExIceTableName(p.RelType) + " xr\n"
                + "WHERE xr.c_id >= @minrelid AND xr.c_id <= @maxrelid\n"
                + "ORDER BY xr.c_id ASC";
            using (var dbCommand = commandFactory.CreateCommand(openConnection))
            {
                dbCommand.CommandText = sql;
                commandFactory.AddInputParameter(dbCommand, "@minrelid", ParameterType.Long, 8, p.MinRelId);
                commandFactory.AddInputParameter(dbCommand, "@maxrelid", ParameterType.Long, 8, p.MaxRelId);
                dbCommand.CommandTimeout = 3600;
                using (var reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        for (int i = 0; i < columns.Length; i++)
                        {
                            if (!reader.IsDBNull(i + 1))
                                qr.Attributes.Add(new Attribute { Id = Convert.ToInt64(reader.GetValue(0)), AttrDefId = Int32.Parse(columns[i].Id), Value = reader.GetValue(i + 1) });
                        }
                    }
                }
            }
            return qr;
        }
    }

    public class XpmRelInstQueryParameters : IQueryParameters
    {
        public IRelType RelType { get; set; }
        public long MinRelId { get; set; }
        public int MaxResults { get; set; }
    }

    public class XpmRelInstQueryResult : IQueryResult
    {
        public DbTable Table { get; set; }
    }

    /// <summary>
    /// Up to MaxResults relationships of RelType with an id greater than MinRelId, ordered by id, in
    /// the columns of the find query the warehouse reads for relationships that are not extended.
    /// </summary>
    public class XpmRelInstQuerySpecification : IQuerySpecificationImpl
    {
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new XpmCompiledQuery(GetParameters, Execute);
        }

        public IQueryParameters GetParameters()
        {
            return new XpmRelInstQueryParameters();
        }

        IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            var p = (XpmRelInstQueryParameters)parameters;
            var table = new DbTable(new[] {
                new DbTableColumn("Id", AttrValueType.Integer),
                new DbTableColumn("Description", AttrValueType.String),
                new DbTableColumn("Type", AttrValueType.String),
                new DbTableColumn("TypeDisplayName", AttrValueType.String),
                new DbTableColumn("FromId", AttrValueType.Integer),
                new DbTableColumn("ToId", AttrValueType.Integer),
                new DbTableColumn("CreatedBy", AttrValueType.String),
                new DbTableColumn("CreatedOn", AttrValueType.DateTime),
                new DbTableColumn("ChangedBy", AttrValueType.String),
                new DbTableColumn("ChangedOn", AttrValueType.DateTime),
            });
            // TOP with an ascending order and an exclusive lower bound allows paging: the next
            // call passes the last Id read as MinRelId. The LEFT JOINs keep relationships whose
            // creator or modifier has no party row.
            string sql = "SELECT TOP (@maxresults) xr.c_id, xr.c_descr, xr.c_objfromid, xr.c_objtoid, pc.c_name, xr.c_crtd_on, pm.c_name, xr.c_mdfd_on\n"
                + "FROM " + new XpmNameResolver().GetExIceTableName(p.RelType) + " xr\n"
                + "LEFT JOIN t_partyinfo pc ON pc.c_id = xr.c_crtd_by\n"
                + "LEFT JOIN t_partyinfo pm ON pm.c_id = xr.c_mdfd_by\n"
                + "WHERE xr.c_id > @minrelid\n"
                + "ORDER BY xr.c_id ASC";
            using (var dbCommand = commandFactory.CreateCommand(openConnection))
            {
                dbCommand.CommandText = sql;
                commandFactory.AddInputParameter(dbCommand, "@maxresults", ParameterType.Int, 4, p.MaxResults);
                commandFactory.AddInputParameter(dbCommand, "@minrelid", ParameterType.Long, 8, p.MinRelId);
                dbCommand.CommandTimeout = 3600;
                using (var reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Values must follow the DbTable column order; Type and TypeDisplayName
                        // come from RelType, and NULL description or party names become "".
                        table.Rows.Add(new DbTableRow(new object[] {
                            Convert.ToInt64(reader.GetValue(0)), reader.IsDBNull(1) ? "" : reader.GetString(1), p.RelType.Name, p.RelType.DisplayName,
                            Convert.ToInt64(reader.GetValue(2)), Convert.ToInt64(reader.GetValue(3)),
                            reader.IsDBNull(4) ? "" : reader.GetString(4), reader.GetDateTime(5),
                            reader.IsDBNull(6) ? "" : reader.GetString(6), reader.GetDateTime(7) }));
                    }
                }
            }
            return new XpmRelInstQueryResult { Table = table };
        }
    }
}
