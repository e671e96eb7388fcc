/*
 * Counts relationship instances per relationship type name, with no parameters, returning one row
 * per type sorted by name. Compile and both GetParameters methods return new instances; the
 * compiled query supplies the SQL, an empty database parameter list and a two-column result
 * schema.
 */
namespace RaltaDor.IceNet.Sdk.Database.Query
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using System.Collections.Generic;

    public class RelationshipInstancesCountQuerySpecification : IQuerySpecificationImpl
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        /// <summary>
        /// Specifies the parameters of the Database Query "RelationshipInstancesCount".
        /// </summary>
        public class Parameters : IQueryParameters
        {
        }

        /// <summary>
        /// Definition of the Database Query "RelationshipInstancesCount".
        /// </summary>
        public class CompiledQuery : CCompiledQueryImplBase
        {
            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            protected override string Sql
            {
                get
                {
                    // The inner join drops types without instances, so no row has a zero count;
                    // types A with 3 instances and B with none yield only the row (A, 3).
                    return @"SELECT     rt.c_name,
           COUNT(*)
FROM       t_reltype rt
INNER JOIN t_relinst r ON  rt.c_id = r.c_reltypeid
GROUP BY   rt.c_name
ORDER BY   rt.c_name";
                }
            }

            /// <summary>
            /// The SQL has no placeholders, so there is nothing to bind.
            /// </summary>
            protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
            {
                return new Parameter[0];
            }

            /// <summary>
            /// Column order matches the SELECT list: c_name becomes RelTypeName and COUNT(*)
            /// becomes Count.
            /// </summary>
            protected override DbTableColumn[] GetDbTableSchema()
            {
                return new[]
                {
                    new DbTableColumn( "RelTypeName", AttrValueType.String ),
                    new DbTableColumn( "Count", AttrValueType.Integer ),
                };
            }
        }
    }
}
