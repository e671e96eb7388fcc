/*
 * Builds table and column names from the ids of object types, relationship types and attribute
 * definitions; column names for table-stored attributes carry an xo or xr alias prefix, and other
 * storage types throw.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries.Xpm
{ 
    public class XpmNameResolver
    {
        public string GetExIceTableName(IObjType objType)
        {
            // An object type whose Id is 7 yields "t_xo_7".
            return String.Format("t_xo_{0}", objType.Id);
        }

        public string GetExIceTableName(IRelType relType)
        {
            return String.Format("t_xr_{0}", relType.Id);
        }

        public string GetExIceColumnName(IAttrDef attrDef)
        {
            if (attrDef.StorageType == AttrStorageType.Table)
                return String.Format("xo.c_a_{0}", attrDef.Id);

            throw new Exception("Cannot resolve column name for object attribute definition.");
        }

        public string GetExIceColumnName(IRelAttrDef attrDef)
        {
            // Every bulk-stored relationship attribute maps to the same column, with no alias
            // prefix.
            if (attrDef.StorageType == AttrStorageType.Bulk)
                return "c_bulk";

            if (attrDef.StorageType == AttrStorageType.Table)
                return String.Format("xr.c_a_{0}", attrDef.Id);

            throw new Exception("Cannot resolve column name for relationship attribute definition.");
        }
    }
}
