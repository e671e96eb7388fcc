/*
 * Counts object instances per object type name. Each instance is counted either under its own type
 * or, with inheritance on, under every type whose t_objtype_cache rows list the instance's type.
 * The specification holds the WithInheritance flag and passes it to a CompiledQuery at Compile
 * time, so changing the flag afterwards does not alter a query already compiled. The query takes
 * no input, so both parameter objects are empty.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Database.Query
{
    /// <summary>
    /// Queries the count of object instances per object type, optionally including instances of subtypes.
    /// </summary>
    public class ObjectInstancesCountQuerySpecification : IQuerySpecificationImpl
    {
        #region Specific query parameters

        /// <summary>
        /// Backing field for WithInheritance; false by default, which selects the count by each
        /// instance's own type.
        /// </summary>
        private bool withInheritance;

        public bool WithInheritance
        {
            get { return withInheritance; }
            set { withInheritance = value; }
        }

        #endregion
        #region Implementation

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository)
        {
            return new CompiledQuery(WithInheritance);
        }

        #endregion

        /// <summary>
        /// Parameter list
        /// </summary>
        public class Parameters : IQueryParameters
        {
        }

        /// <summary>
        /// Compiled Query
        /// </summary>
        public class CompiledQuery : CCompiledQueryImplBase
        {
            /// <summary>
            /// Fixed at construction; decides which of the two SQL texts Sql returns.
            /// </summary>
            private bool withInheritance;

            public CompiledQuery(bool withInheritance)
            {
                this.withInheritance = withInheritance;
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            protected override string Sql
            {
                get
                {
                    // Both texts group by type name and use inner joins, so a type with no
                    // matching instances produces no row. With inheritance, if type A's cache rows
                    // list A and B, and there are 2 A and 3 B instances, A's row counts 5.
                    if (!withInheritance)
                        return @"SELECT     ot.c_name,
           COUNT(*)
FROM       t_objtype ot
INNER JOIN t_objinst o ON  ot.c_id = o.c_objtypeid
GROUP BY   ot.c_name
ORDER BY   ot.c_name";
                    else
                        return @"SELECT     ot.c_name,
           COUNT(*)
FROM       t_objtype ot
INNER JOIN t_objtype_cache otc ON ot.c_id = otc.c_objtypeid
INNER JOIN t_objinst o ON  otc.c_subtypeid = o.c_objtypeid
GROUP BY   ot.c_name  
ORDER BY   ot.c_name";
                }
            }

            /// <summary>
            /// Neither SQL text contains a bind marker, so nothing is bound.
            /// </summary>
            protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
            {
                return new Parameter[0];
            }

            /// <summary>
            /// Column order must match the SELECT list: type name first, then the count.
            /// </summary>
            protected override DbTableColumn[] GetDbTableSchema()
            {
                DbTableColumn[] schema = new DbTableColumn[]
                {
                    new DbTableColumn("ObjTypeName", AttrValueType.String),
                    new DbTableColumn("Count", AttrValueType.Integer)
                };

                return schema;
            }
        }
    }
}
