/*
 * Defines the database query that lists a folder subtree from a given root, in rows that describe
 * folders, their objects and those objects' relationships; FoldersUtils.FastClone consumes it.
 * Compiling binds the repository's database family, which selects a SQL resource written for that
 * family. The root folder id is then bound as the only parameter.
 */
using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Folders.Query
{
    public class FolderTreeCompleteQuerySpecification : IQuerySpecificationImpl
    {
        int _maxResults;

        public int MaxResults
        {
            get
            {
                return _maxResults;
            }
            set
            {
                _maxResults = value;
            }
        }

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            // The database family and MaxResults are captured at compile time, so later changes to
            // MaxResults do not reach an already compiled query.
            return new CompiledQuery(pRepository.Database.DatabaseFamily, this.MaxResults);
        }

        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// Id of the subtree root, bound as rootfolderid.
            /// </summary>
            public string FolderId;
        }

        public class CompiledQuery : CCompiledQueryImplBase
        {
            internal readonly DatabaseFamily _databaseFamily;
            internal readonly int _maxResults;

            public CompiledQuery(DatabaseFamily databaseFamily, int maxResults) 
            {
                _databaseFamily = databaseFamily;
                _maxResults = maxResults;
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            protected override string Sql
            {
                get 
                {
                    // Oracle and Postgres have their own files, and any other family falls back to
                    // the MSSQL file. Example: Postgres resolves to
                    // RaltaDor.IceNet.Domain.Folders.Query.FolderTreeCompleteQuerySpecification_Postgres.sql.
                    string filename = "RaltaDor.IceNet.Domain.Folders.Query.FolderTreeCompleteQuerySpecification_"
                        + (_databaseFamily == DatabaseFamily.Oracle ? "Oracle" : (_databaseFamily == DatabaseFamily.Postgres ? "Postgres" : "MSSQL"))
                        + ".sql";
                    
                    // Line endings are normalized to "\n" after the embedded resource is read.
                    return ReflectionUtils.GetTextResource(typeof(FolderTreeCompleteQuerySpecification).Assembly, filename)
                        .Replace(Environment.NewLine, "\n");
                }
            }

            protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
            {
                // Casts to this class's Parameters, so parameters from another specification throw
                // InvalidCastException.
                return new Parameter[] 
                { 
                    new Parameter("rootfolderid", AttrValueType.String, true, ((Parameters)pParameters).FolderId), 
                };
            }

            protected override DbTableColumn[] GetDbTableSchema()
            {
                // FastClone reads these columns by position (1 FolderId, 2 ParentFolderId, 3
                // ObjectId, 5 RelationshipId, 7 RelatedObjectId), so reordering them breaks it.
                return new DbTableColumn[]
                { 
                    new DbTableColumn("Level", AttrValueType.Integer),
                    new DbTableColumn("FolderId", AttrValueType.String),
                    new DbTableColumn("ParentFolderId", AttrValueType.String),
                    new DbTableColumn("ObjectId", AttrValueType.String),
                    new DbTableColumn("ObjTypeName", AttrValueType.String),
                    new DbTableColumn("RelationshipId", AttrValueType.String),
                    new DbTableColumn("RelTypeName", AttrValueType.String),
                    new DbTableColumn("RelatedObjectId", AttrValueType.String),
                };
            }
        }
    }
}
