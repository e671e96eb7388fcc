/*
 * Describes a query listing the distinct object types recorded in t_inherit as subtypes of a given
 * type that have at least one instance, reached through a t_objtype_cache link, in a given folder.
 * The overrides supply the pieces: GetParameters creates the parameter object, Sql holds the text,
 * GetDatabaseParameters binds objtypeid and folderid as strings, and GetDbTableSchema names the
 * three result columns.
 */
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using log4net;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Data.Common;



namespace RaltaDor.IceNet.Sdk.Database.Query {
    internal class InstantiatedSubtypes2CompiledQuery : CCompiledQueryImplBase {
        public InstantiatedSubtypes2CompiledQuery() : base() {
        }
        public override IQueryParameters GetParameters() {
            return new InstantiatedSubtypes2QueryParameters();
        }
        protected override String Sql {
            get {
                // DISTINCT is needed because each matching cache row and instance repeats the type
                // row, so a type with three instances in the folder would otherwise come back
                // three times.
                return "SELECT DISTINCT ot.c_id,\n                ot.c_name,\n                ot.c_dispname\nFROM            t_objtype       ot\nINNER JOIN      t_inherit       ih  ON ot.c_id         = ih.c_sub\nINNER JOIN      t_objtype_cache otc ON otc.c_objtypeid = ot.c_id\nINNER JOIN      t_objinst       oi  ON oi.c_objtypeid  = otc.c_subtypeid\nWHERE           ih.c_super     = @objtypeid\nAND             oi.c_folderid  = @folderid\n";
            }
        }
        protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters) {
            // The parameters are cast to InstantiatedSubtypes2QueryParameters, the type that
            // GetParameters returns.
            return new Parameter[] {
                        new Parameter("objtypeid", AttrValueType.String, true, ((InstantiatedSubtypes2QueryParameters) pParameters).ObjTypeId),
                        new Parameter("folderid", AttrValueType.String, true, ((InstantiatedSubtypes2QueryParameters) pParameters).FolderId)
                    };
        }
        protected override DbTableColumn[] GetDbTableSchema() {
            // Column names pair with the SELECT list by position: c_id, c_name, c_dispname.
            return new DbTableColumn[] {
                        new DbTableColumn("ObjTypeId", AttrValueType.String),
                        new DbTableColumn("ObjTypeName", AttrValueType.String),
                        new DbTableColumn("ObjTypeDisplayName", AttrValueType.String)
                    };
        }
    }
}
