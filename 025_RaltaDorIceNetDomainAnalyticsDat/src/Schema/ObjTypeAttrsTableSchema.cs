/*
 * Defines the table for an object type's table-valued attributes. It is named after the type's
 * table with a "_Table" suffix and starts with two integer columns, the owner's Id and a Row
 * number. Attribute columns are appended to Columns by other code, and GetAttrColumns picks them
 * out by runtime type, skipping the two fixed columns.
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
    public class ObjTypeAttrsTableSchema : BaseTable
    {
        public string ObjTypeId;
        public string ObjTypeName;
        public string ObjTypeShortName;
        public bool IsExtended;

        public ObjTypeAttrsTableSchema(IObjType objType, bool isExtended)
        {
            ObjTypeId = objType.Id;
            ObjTypeName = objType.Name;
            ObjTypeShortName = objType.GetShortName();
            Name = objType.GetTableName() + "_Table";
            Type = "Table Attributes";
            IsExtended = isExtended;

            // A null prefix concatenates as empty text, so with prefixing off the columns are
            // plain Id and Row.
            string prefix = null;
            if (Config.IsFieldPrefixEnabled)
            {
                prefix = ObjTypeShortName;
            }

            Columns.Add(new BaseColumn(prefix + "Id", AttrValueType.Integer));
            Columns.Add(new BaseColumn(prefix + "Row", AttrValueType.Integer));
        }

        public IEnumerable<AttrColumn> GetAttrColumns()
        {
            return Columns.Where(c => c is AttrColumn).Select(c => c as AttrColumn);
        }
    }
}
