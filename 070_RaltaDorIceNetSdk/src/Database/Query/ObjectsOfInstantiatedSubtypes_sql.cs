/*
 * Lists the distinct subtypes of a given object type that have instances in a given folder. The
 * specification only hands out an empty InstantiatedSubtypes2QueryParameters and a new
 * InstantiatedSubtypes2Query. The caller fills ObjTypeId and FolderId. The compiled query binds
 * them to the markers in its fixed SQL and declares the three returned columns.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Database.Query;

namespace RaltaDor.IceNet.Sdk.Database.Query
{
    /// <summary>
    /// Returns the instantiated subtypes of a given type
    /// </summary>
    public class InstantiatedSubtypes2QueryParameters : IQueryParameters
    {
        /// <summary>
        /// Bound as string values by GetDatabaseParameters; a null here is passed on unchanged as
        /// the parameter value.
        /// </summary>
        public string ObjTypeId;
        public string FolderId;
    }

    /// <summary>
    /// Returns the instantiated subtypes of a given type
    /// </summary>
    public class InstantiatedSubtypes2QuerySpecification : IQuerySpecificationImpl
    {
        #region IQuerySpecificationImpl

        ICompiledQuery IQuerySpecificationImpl.Compile(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository)
        {
            return new InstantiatedSubtypes2Query();
        }

        IQueryParameters IQuerySpecification.GetParameters()
        {
            return new InstantiatedSubtypes2QueryParameters();
        }

        #endregion
    }
}

namespace RaltaDor.IceNet.Sdk.Database.Query
{
    internal class InstantiatedSubtypes2Query : CCompiledQueryImplBase
    {
        public override IQueryParameters GetParameters()
        {
            return new InstantiatedSubtypes2QueryParameters();
        }

        /// <summary>
        /// Picks types named as c_sub in t_inherit rows whose c_super is the given type. It then
        /// keeps those for which any type listed in their t_objtype_cache rows has an instance in
        /// the folder. DISTINCT collapses the several instance matches per type into one row.
        /// </summary>
        protected override string Sql
        {
            get
            {
                return @"SELECT DISTINCT ot.c_id,
                ot.c_name,
                ot.c_dispname
FROM            t_objtype       ot
INNER JOIN      t_inherit       ih  ON ot.c_id         = ih.c_sub
INNER JOIN      t_objtype_cache otc ON otc.c_objtypeid = ot.c_id
INNER JOIN      t_objinst       oi  ON oi.c_objtypeid  = otc.c_subtypeid
WHERE           ih.c_super     = @objtypeid
AND             oi.c_folderid  = @folderid
";
            }
        }

        protected override ICollection<CCompiledQueryImplBase.Parameter> GetDatabaseParameters(IQueryParameters pParameters)
        {
            return new CCompiledQueryImplBase.Parameter[]
                    { new CCompiledQueryImplBase.Parameter("objtypeid", Core.Model.AttrValueType.String, true,
                        ((InstantiatedSubtypes2QueryParameters)pParameters).ObjTypeId),
                      new CCompiledQueryImplBase.Parameter("folderid", Core.Model.AttrValueType.String, true,
                        ((InstantiatedSubtypes2QueryParameters)pParameters).FolderId)
                    };
        }

        /// <summary>
        /// Three columns in SELECT order: type id, name, display name.
        /// </summary>
        protected override DbTableColumn[] GetDbTableSchema()
        {
            return new DbTableColumn[] {
            new DbTableColumn("ObjTypeId", AttrValueType.String),
            new DbTableColumn("ObjTypeName", AttrValueType.String),
            new DbTableColumn("ObjTypeDisplayName", AttrValueType.String),
        };
        }
    }
}
