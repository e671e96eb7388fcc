/*
 * Defines the warehouse table for one relationship type, named after the type. It adds ten fixed
 * columns: identity, description, type, the FromId and ToId endpoints, and audit data. Unlike the
 * object table, it has no Name or folder columns. Attribute columns added later are returned by
 * GetAttrColumns, which filters by runtime type so the fixed columns are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema
{
    public class RelTypeTableSchema : BaseTable
    {
        public string RelTypeId;
        public string RelTypeName;
        public string RelTypeShortName;
        public IRelType RelType;
        public bool IsExtended;

        public RelTypeTableSchema(IRelType relType, bool isExtended)
        {
            RelTypeId = relType.Id;
            RelTypeName = relType.Name;
            RelTypeShortName = relType.GetShortName();
            Name = relType.GetTableName();
            Type = "Relationship";
            IsExtended = isExtended;
            RelType = relType;

            // An empty prefix leaves the plain names; with prefixing on and a short name Rel,
            // FromId becomes RelFromId.
            string prefix = "";
            if (Config.IsFieldPrefixEnabled)
            {
                prefix = RelTypeShortName;
            }

            // FromId and ToId are Integer and so become BIGINT, the same SQL type as the Id
            // columns of the object tables.
            Columns.Add(new BaseColumn(prefix + "Id", AttrValueType.Integer));
            Columns.Add(new BaseColumn(prefix + "Description", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "Type", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "TypeDisplayName", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "FromId", AttrValueType.Integer));
            Columns.Add(new BaseColumn(prefix + "ToId", AttrValueType.Integer));
            Columns.Add(new BaseColumn(prefix + "CreatedBy", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "CreatedOn", AttrValueType.DateTime));
            Columns.Add(new BaseColumn(prefix + "ChangedBy", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "ChangedOn", AttrValueType.DateTime));
        }

        public IEnumerable<AttrColumn> GetAttrColumns()
        {
            return Columns.Where(c => c is AttrColumn).Select(c => c as AttrColumn);
        }
    }

}
