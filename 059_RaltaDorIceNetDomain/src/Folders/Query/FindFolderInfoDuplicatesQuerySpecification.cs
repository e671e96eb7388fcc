/*
 * Defines a database query with no parameters whose SQL is an embedded resource and whose result
 * has two string columns, FolderId and FolderName, which FoldersUtils.GetFolderInfoDuplicates
 * reads.
 */
using System;
using System.Collections.Generic;


using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Folders.Query
{
    public class FindFolderInfoDuplicatesQuerySpecification : IQuerySpecificationImpl
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        /// <summary>
        /// The repository is not consulted, so the same SQL text serves every database family.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        public class Parameters : IQueryParameters
        {
        }

        public class CompiledQuery : CCompiledQueryImplBase
        {
            public CompiledQuery()
            {
            }

            public override IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            protected override string Sql
            {
                get 
                {
                    string filename = "RaltaDor.IceNet.Domain.Folders.Query.FindFolderInfoDuplicatesQuerySpecification.sql";
                    // The resource is read again from the assembly that holds
                    // FolderTreeCompleteQuerySpecification on each access, and platform line
                    // endings are turned into single "\n" characters.
                    return ReflectionUtils.GetTextResource(typeof(FolderTreeCompleteQuerySpecification).Assembly, filename)
                        .Replace(Environment.NewLine, "\n");
                }
            }

            protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
            {
                // No bind parameters, matching the empty Parameters class.
                return new Parameter[0];
            }

            protected override DbTableColumn[] GetDbTableSchema()
            {
                // Order matters: callers read row[0] as the folder id and row[1] as the folder
                // name.
                return new DbTableColumn[]
                {
                    new DbTableColumn("FolderId", AttrValueType.String),
                    new DbTableColumn("FolderName", AttrValueType.String),
                };
            }
        }
    }
}
