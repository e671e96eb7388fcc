/*
 * Converts the AttrStorageType enum to and from the display strings Standard, Bulk and Table. Both
 * directions use the same three constants, so a value that is shown and then read back maps to the
 * same member.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
    public class MapAttributeStorageType {
        private const string c_standard = "Standard";
        private const string c_bulk = "Bulk";
        private const string c_table = "Table";

        public static string GetDisplayValueFromAttributeStorageType(AttrStorageType attributeStorageType)
        {            
            switch (attributeStorageType)
            {
                case AttrStorageType.Standard: return c_standard;
                case AttrStorageType.Bulk: return c_bulk;
                case AttrStorageType.Table: return c_table;
                // Any other enum value, such as an undefined integer cast to the enum, throws
                // instead of returning a default.
                default: throw new ApplicationException("Storage type mismatch");
            }
        }

        public static AttrStorageType GetAttributeStorageTypeFromDisplayValue(string attributeStorageType)
        {
            switch (attributeStorageType)
            {
                case c_standard: return AttrStorageType.Standard;
                case c_bulk:  return AttrStorageType.Bulk;
                case c_table: return AttrStorageType.Table;               
                // Matching is exact and case-sensitive, so "standard", a padded string or null all
                // reach this ApplicationException.
                default: throw new ApplicationException("Storage type mismatch");
            }
        }
    }
}
