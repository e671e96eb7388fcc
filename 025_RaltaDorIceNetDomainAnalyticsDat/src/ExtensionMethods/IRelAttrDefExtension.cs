using System;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class IRelAttrDefExtension
    {
        /// <summary>
        /// The remap key is the relationship type name joined to the attribute name, and the lookup
        /// uses the relation attribute remaps.
        /// </summary>
        public static string GetFieldName(this IRelAttrDef relAttrDef)
        {
            string name;

            if (Config.RemapRelAttrDefs.ContainsKey(relAttrDef.RelType.Name + relAttrDef.Name))
            {
                name = Config.RemapRelAttrDefs[relAttrDef.RelType.Name + relAttrDef.Name];
            }
            else
            {
                name = relAttrDef.Name;
            }

            // Non-alphanumeric characters become underscores, so "Qty/Unit" becomes "Qty_Unit".
            var regex = new Regex("[^a-zA-Z0-9]");
            name = regex.Replace(name, "_");

            return name;
        }
    }
}
