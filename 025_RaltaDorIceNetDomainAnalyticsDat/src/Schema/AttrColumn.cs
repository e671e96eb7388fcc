/*
 * Describes a warehouse column that holds one attribute of an object type or a relationship type.
 * It keeps the attribute's names, id and storage type next to the column name and the SQL type
 * that BaseColumn derives from the value type. Value types other than DateTime, Integer, Real and
 * String make the base constructor throw.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema
{
    public class AttrColumn : BaseColumn
    {
        public string AttrDefName;
        public string AttrDefFullName;
        public string AttrDefId;
        public AttrStorageType StorageType;
        public bool IsIndexed;
        public IAttrDef AttrDef;
        public IRelAttrDef RelAttrDef;

        /// <summary>
        /// Only AttrDef is set here and RelAttrDef stays null; the relationship constructor does
        /// the reverse.
        /// </summary>
        public AttrColumn(IObjType objType, IAttrDef attrDef)
            : base(attrDef.AttrType.ValueType)
        {
            AttrDefName = attrDef.Name;
            AttrDefId = attrDef.Id;
            AttrDefFullName = objType.Name + "." + attrDef.Name;
            StorageType = attrDef.StorageType;
            AttrDef = attrDef;

            if (Config.IsFieldPrefixEnabled)
            {
                // With prefixing on, an attribute with field name Status on a type with short name
                // Inc becomes column IncStatus; with prefixing off it is just Status.
                Name = objType.GetShortName() + attrDef.GetFieldName();
            }
            else
            {
                Name = attrDef.GetFieldName();
            }
        }

        /// <summary>
        /// The name passed to the base constructor is replaced below, so the field-prefix setting
        /// alone decides the final name, as in the object-type constructor.
        /// </summary>
        public AttrColumn(IRelType relType, IRelAttrDef attrDef)
            : base(relType.GetShortName() + attrDef.GetFieldName(), attrDef.AttrType.ValueType)
        {
            AttrDefName = attrDef.Name;
            AttrDefId = attrDef.Id;
            AttrDefFullName = relType.Name + "." + attrDef.Name;
            StorageType = attrDef.StorageType;
            RelAttrDef = attrDef;

            if (Config.IsFieldPrefixEnabled)
            {
                Name = relType.GetShortName() + attrDef.GetFieldName();
            }
            else
            {
                Name = attrDef.GetFieldName();
            }
        }
    }
}
