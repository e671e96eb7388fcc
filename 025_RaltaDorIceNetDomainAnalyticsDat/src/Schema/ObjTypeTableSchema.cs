/*
 * Defines the warehouse table for one object type: it records the type, names the table after it
 * and adds eleven fixed columns for identity, naming, type, folder and audit data. Attribute and
 * relationship columns are appended to Columns later by other code. GetAttrColumns and
 * GetRelColumns filter them back out by runtime type, so the fixed BaseColumn entries never appear
 * in either result. Through BaseColumn, Integer columns map to BIGINT, String to NVARCHAR(256) and
 * DateTime to DATETIME.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema
{
    public class ObjTypeTableSchema : BaseTable
    {
        public string ObjTypeId;
        public string ObjTypeName;
        public string ObjTypeShortName;
        public bool IsExtended;
        public IObjType ObjType;

        public ObjTypeTableSchema(IObjType objType, bool isExtended)
        {
            ObjType = objType;

            ObjTypeId = objType.Id;
            ObjTypeName = objType.Name;
            ObjTypeShortName = objType.GetShortName();
            Name = objType.GetTableName();
            Type = "Object";
            IsExtended = isExtended;

            // With field prefixing on, every fixed column carries the type's short name, so for a
            // short name Inc the columns become IncId, IncName and so on.
            string prefix = "";
            if (Config.IsFieldPrefixEnabled)
            {
                prefix = ObjTypeShortName;
            }

            Columns.Add(new BaseColumn(prefix + "Id", AttrValueType.Integer));
            Columns.Add(new BaseColumn(prefix + "Name", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "Description", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "Type", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "TypeDisplayName", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "FolderId", AttrValueType.Integer));
            Columns.Add(new BaseColumn(prefix + "Folder", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "CreatedBy", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "CreatedOn", AttrValueType.DateTime));
            Columns.Add(new BaseColumn(prefix + "ChangedBy", AttrValueType.String));
            Columns.Add(new BaseColumn(prefix + "ChangedOn", AttrValueType.DateTime));
        }

        /// <summary>
        /// The result is lazy: Where and Select run each time the sequence is enumerated, so
        /// columns added after the call still show up.
        /// </summary>
        public IEnumerable<AttrColumn> GetAttrColumns()
        {
            return Columns.Where(c => c is AttrColumn).Select(c => c as AttrColumn);
        }

        public IEnumerable<RelColumn> GetRelColumns()
        {
            return Columns.Where(c => c is RelColumn).Select(c => c as RelColumn);
        }
    }
}
