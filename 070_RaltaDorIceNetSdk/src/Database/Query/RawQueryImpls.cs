/*
 * Runs the instantiated-subtypes lookup directly against the connection instead of through a base
 * compiled query. The specification creates an InstantiatedSubtypesQuery carrying the SQL text.
 * Execute picks the family from the repository, rewrites bind markers for Oracle, binds both ids
 * as 4-byte integers and copies each reader row into a three-column DbTable. Oracle and SQL Server
 * follow the same steps apart from the marker, and any other family throws.
 */
using System;
using System.Data;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Database.Query
{
    /// <summary>
    /// Ids are held as strings but must parse as Int32, since Execute binds them as integers.
    /// </summary>
    public class InstantiatedSubtypesQueryParameters : IQueryParameters
    {
        public string ObjTypeId;
        public string FolderId;
    }

    public class InstantiatedSubtypesQuerySpecification : IQuerySpecificationImpl
    {
        #region IQuerySpecificationImpl

        ICompiledQuery IQuerySpecificationImpl.Compile(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository)
        {
            // The SQL lists types named as c_sub under the given type in t_inherit for which any
            // type in their t_objtype_cache rows has an instance in the folder. DISTINCT leaves
            // one row per type.
            return new InstantiatedSubtypesQuery()
            {
                sqlSelectDisregardAccess = @"SELECT DISTINCT ot.c_id,
                ot.c_name,
                ot.c_dispname
FROM            t_objtype       ot
INNER JOIN      t_inherit       ih  ON ot.c_id         = ih.c_sub
INNER JOIN      t_objtype_cache otc ON otc.c_objtypeid = ot.c_id
INNER JOIN      t_objinst       oi  ON oi.c_objtypeid  = otc.c_subtypeid
WHERE           ih.c_super     = @objtypeid
AND             oi.c_folderid  = @folderid
"
            };
        }

        IQueryParameters IQuerySpecification.GetParameters()
        {
            return new InstantiatedSubtypesQueryParameters();
        }

        #endregion
    }

    /// <summary>
    /// Compiled query for finding instantiated subtypes of a given objecttype.
    /// </summary>
    class InstantiatedSubtypesQuery : ICompiledQueryImpl
    {
        /// <summary>
        /// Written with @ markers; the Oracle branch of Execute swaps them for colons.
        /// </summary>
        internal string sqlSelectDisregardAccess;

        public IQueryParameters GetParameters()
        {
            return new InstantiatedSubtypesQueryParameters();
        }

        public IQueryResult Execute(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory commandFactory, IQueryParameters pParameters)
        {
            // The as cast yields null for any other parameter type, and the later field access
            // then throws NullReferenceException.
            InstantiatedSubtypesQueryParameters parameters = pParameters as InstantiatedSubtypesQueryParameters;

            DbTable querytable = null;

            if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
            {
                IDbCommand command = commandFactory.CreateCommand(pConnection);
                // Replaces every @ in the text, so the SQL must use @ only for bind markers.
                command.CommandText = sqlSelectDisregardAccess.Replace("@", ":");

                // Int32.Parse throws on null, non-numeric or out-of-range ids, before the command
                // runs.
                commandFactory.AddInputParameter(command, ":objtypeid", ParameterType.Int, 4, Int32.Parse(parameters.ObjTypeId));
                commandFactory.AddInputParameter(command, ":folderid", ParameterType.Int, 4, Int32.Parse(parameters.FolderId));

                using (IDataReader reader = command.ExecuteReader())
                {
                    querytable = new DbTable(new DbTableColumn[] {
                        new DbTableColumn("ObjTypeId", AttrValueType.String),
                        new DbTableColumn("ObjTypeName", AttrValueType.String),
                        new DbTableColumn("ObjTypeDisplayName", AttrValueType.String),
                    });

                    while (reader.Read())
                    {
                        // Column 0 is read as Int32 and turned into an invariant-culture string,
                        // so id 42 becomes "42" with no group separators, matching the String type
                        // declared for ObjTypeId.
                        object[] row = new object[] {
                            reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            reader.GetString(1),
                            reader.GetString(2)
                        };
                        querytable.Rows.Add(new DbTableRow(row));
                    }
                }
            }
            else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
            {
                IDbCommand command = commandFactory.CreateCommand(pConnection);
                command.CommandText = sqlSelectDisregardAccess;

                commandFactory.AddInputParameter(command, "@objtypeid", ParameterType.Int, 4, Int32.Parse(parameters.ObjTypeId));
                commandFactory.AddInputParameter(command, "@folderid", ParameterType.Int, 4, Int32.Parse(parameters.FolderId));

                using (IDataReader reader = command.ExecuteReader())
                {
                    querytable = new DbTable(new DbTableColumn[] {
                        new DbTableColumn("ObjTypeId", AttrValueType.String),
                        new DbTableColumn("ObjTypeName", AttrValueType.String),
                        new DbTableColumn("ObjTypeDisplayName", AttrValueType.String),
                    });

                    while (reader.Read())
                    {
                        object[] row = new object[] {
                            reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            reader.GetString(1),
                            reader.GetString(2)
                        };
                        querytable.Rows.Add(new DbTableRow(row));
                    }
                }
            }
            else
            {
                // Reached for any family other than Oracle or SQL Server, before any command is
                // created.
                throw new ApplicationException("Unsupported Database Provider");
            }

            // Never null here: each supported branch builds the table, which stays empty when the
            // reader returns no rows.
            return querytable;
        }
    }
}
