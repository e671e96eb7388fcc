/*
 * Defines two query specifications that build their SQL per database family. The delete
 * specification loads its SQL from an embedded resource chosen by scope, subtype recursion and
 * family, fills a folder placeholder according to the find range, and binds only the parameters
 * that text uses. The abstract-instances specification assembles its SELECT inline, optionally
 * joining on a supertype and capping rows with TOP or ROWNUM. In both, the specification's
 * settings are passed to a CompiledQuery at Compile, and the database family comes from the
 * repository given to Compile.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Database.Query
{
    /// <summary>
    /// Deletes all Objects of Type.
    /// 
    /// Parameters:
    ///   objtypeid   - object type id
    ///   packageid   - package id (package scope)
    ///   folderid    - folder id to limit on
    /// </summary>
    public class DeleteAllObjectsOfTypeQuerySpecification : IQuerySpecificationImpl
    {
        /// <summary>
        /// Package scope selects the package resource and binds packageid. ObjType scope binds
        /// objtypeid and lets RecurseSubtypes choose the resource.
        /// </summary>
        public enum ObjectScope
        {
            ObjType,
            Package
        }

        public bool RecurseSubtypes { get; set; }
        public FindRange FindRange { get; set; }
        public ObjectScope Scope { get; set; }

        #region Implementation

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository)
        {
            // Settings are handed over here, so the compiled query works from the values they have
            // at this call.
            return new CompiledQuery(pRepository.Database.DatabaseFamily, RecurseSubtypes, FindRange, Scope);
        }

        #endregion

        /// <summary>
        /// Parameter list
        /// </summary>
        public class Parameters : IQueryParameters
        {
            public string ObjTypeId;
            public string PackageId;
            public string FolderId;

            public Parameters() { }
        }

        /// <summary>
        /// Compiled Query
        /// </summary>
        public class CompiledQuery : CCompiledQueryImplBase
        {
            /// <summary>
            /// Any family other than Oracle is treated SQL Server style, both for the resource name
            /// and for the bind marker.
            /// </summary>
            private DatabaseFamily databaseFamily;
            private bool recurseSubtypes;
            private FindRange findRange;
            private ObjectScope scope;
            
            public CompiledQuery(DatabaseFamily databaseFamily, bool recurseSubtypes, FindRange findRange, ObjectScope scope)
            {
                this.databaseFamily     = databaseFamily;
                this.recurseSubtypes    = recurseSubtypes;
                this.findRange          = findRange;
                this.scope              = scope;
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            internal string bindMarker
            {
                get { return databaseFamily == DatabaseFamily.Oracle ? ":" : "@"; }
            }

            /// <summary>
            /// The Global range inserts a folder restriction using the family's bind marker,
            /// FolderTree drops the placeholder, and any other range throws ApplicationException
            /// when Sql is read.
            /// </summary>
            protected override string Sql
            {
                get
                {
                    // The resource name is the full type name plus a suffix and a family tag. For
                    // example, Oracle with ObjType scope and RecurseSubtypes true gives
                    // DeleteAllObjectsOfTypeQuerySpecificationRecurseSubtypes_Oracle.sql after the
                    // namespace. Package scope ignores RecurseSubtypes, and ObjType scope without
                    // recursion adds no suffix.
                    string resourceName = typeof(DeleteAllObjectsOfTypeQuerySpecification).FullName;
                    resourceName += scope == ObjectScope.Package ? "Package" : recurseSubtypes ? "RecurseSubtypes" : "";
                    resourceName += "_" + (databaseFamily == DatabaseFamily.Oracle ? "Oracle" : "MSSQL") + ".sql";
                    // The text is read from the assembly containing the compiled query, so the
                    // resource must be embedded there under exactly this name.
                    string sql = ReflectionUtils.GetTextResource(typeof(DeleteAllObjectsOfTypeQuerySpecification.CompiledQuery).Assembly, resourceName);
                    // normalize CR+LF
                    sql = sql.Replace(Environment.NewLine, "\n");
                    // replace all/{parent} statement
                    if (findRange == FindRange.Global)
                        sql = sql.Replace("${oi_folder_clause}", "AND oi.c_folderid = " + bindMarker + "folderid");
                    else if (findRange == FindRange.FolderTree)
                        sql = sql.Replace("${oi_folder_clause}", "");
                    else
                        throw new ApplicationException("DeleteAllObjectsOfTypeQuerySpecification: Find Range [" + findRange.ToString() + "] is not supported.");
                    // The text is rebuilt, including the resource read, on every access to Sql.
                    return sql;
                }
            }

            /// <summary>
            /// Must agree with Sql: packageid or objtypeid by scope, plus folderid only for the
            /// Global range, the one case where the folder clause is inserted. For example, ObjType
            /// scope with FolderTree binds just objtypeid. Casts without checking, so the
            /// parameters must be this class's Parameters.
            /// </summary>
            protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
            {
                List<Parameter> parameters = new List<Parameter>();

                if (scope == ObjectScope.Package)
                    parameters.Add(new Parameter("packageid", AttrValueType.String, true, ((Parameters)pParameters).PackageId));
                else
                    parameters.Add(new Parameter("objtypeid", AttrValueType.String, true, ((Parameters)pParameters).ObjTypeId));

                if (findRange == FindRange.Global)
                    parameters.Add(new Parameter("folderid", AttrValueType.String, true, ((Parameters)pParameters).FolderId));

                return parameters.ToArray();
            }

            /// <summary>
            /// No result columns are declared for this statement.
            /// </summary>
            protected override DbTableColumn[] GetDbTableSchema()
            {
                DbTableColumn[] schema = new DbTableColumn[0];

                return schema;
            }
        }
    }
}

namespace RaltaDor.IceNet.Sdk.Database.Query
{
    /// <summary>
    /// Finds all instances of abstract types, optionally limited to subtypes of a given super type
    ///
    /// Parameters:
    ///   supertypeid - object type id of super type
    /// </summary>
    public class InstancesOfAbstractTypesQuerySpecification : IQuerySpecificationImpl
    {
        /// <summary>
        /// When true, only types listed as subtypes of the given supertype in t_objtype_cache are
        /// searched, and supertypeid is bound.
        /// </summary>
        public bool SpecificSupertype { get; set; }
        /// <summary>
        /// Row cap; zero or negative means no cap.
        /// </summary>
        public int MaxResults { get; set; }

        #region Implementation

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository)
        {
            return new CompiledQuery(pRepository.Database.DatabaseFamily, SpecificSupertype, MaxResults);
        }

        #endregion

        /// <summary>
        /// Parameter list
        /// </summary>
        public class Parameters : IQueryParameters
        {
            public string SupertypeId;

            public Parameters() { }
        }

        /// <summary>
        /// Compiled Query
        /// </summary>
        public class CompiledQuery : CCompiledQueryImplBase
        {
            private DatabaseFamily databaseFamily;
            private bool specificSupertype;
            private int maxResults;
            
            public CompiledQuery(DatabaseFamily databaseFamily, bool specificSupertype, int maxResults)
            {
                this.databaseFamily   = databaseFamily;
                this.specificSupertype = specificSupertype;
                this.maxResults       = maxResults;
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            protected override string Sql
            {
                get
                {
                    // Three placeholders are filled after assembly. {@} becomes the family's bind
                    // marker, {sql: top} becomes TOP n only on SQL Server, and {ora: and rownum}
                    // becomes AND ROWNUM <= n only on Oracle. With MaxResults 50, SQL Server reads
                    // SELECT TOP 50 and Oracle appends AND ROWNUM <= 50. For other families, or a
                    // cap of 0, both are removed and the query is unlimited. Any non-zero
                    // c_abstract counts as abstract.
                    return (@"SELECT {sql: top}
                o.c_id,
                o.c_name,
                ot.c_id,
                ot.c_name,
                ot.c_dispname
FROM            t_objinst       o
INNER JOIN      t_objtype       ot   ON  ot.c_id          = o.c_objtypeid
" + (specificSupertype ?
@"INNER JOIN      t_objtype_cache otc  ON ot.c_id           = otc.c_subtypeid
                                     AND otc.c_objtypeid  = {@}supertypeid
" : "") +
@"WHERE           ot.c_abstract != 0
{ora: and rownum}
")
                    .Replace("{@}", databaseFamily == DatabaseFamily.Oracle ? ":" : "@")
                    .Replace("{sql: top}", databaseFamily == DatabaseFamily.SqlServer && maxResults > 0 ? "TOP " + maxResults.ToString() : "")
                    .Replace("{ora: and rownum}", databaseFamily == DatabaseFamily.Oracle && maxResults > 0 ? "AND ROWNUM <= " + maxResults.ToString() : "");
                }
            }

            protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
            {
                // The supertype is bound only when the SQL joins on it.
                return specificSupertype
                    ? new Parameter[] { new Parameter("supertypeid", AttrValueType.String, true, ((Parameters)pParameters).SupertypeId) }
                    : new Parameter[0];
            }

            /// <summary>
            /// Five columns in SELECT order: instance id and name, then type id, name and display
            /// name.
            /// </summary>
            protected override DbTableColumn[] GetDbTableSchema()
            {
                return new DbTableColumn[]
                {
                    new DbTableColumn("ObjectId", AttrValueType.String),
                    new DbTableColumn("ObjectName", AttrValueType.String),
                    new DbTableColumn("ObjTypeId", AttrValueType.String),
                    new DbTableColumn("ObjTypeName", AttrValueType.String),
                    new DbTableColumn("ObjTypeDisplayName", AttrValueType.String),
                };
            }
        }
    }
}
