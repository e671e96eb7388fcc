/*
 * Builds the column name for an object attribute. A configured remap keyed on type name plus
 * attribute name wins over the plain attribute name, and the result keeps only ASCII letters and
 * digits.
 */
using System;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class IAttrDefExtension
    {
        public static string GetFieldName(this IAttrDef attrDef)
        {
            string name;

            // The key joins the two names with no separator, so type Part and attribute Code look
            // up PartCode.
            if (Config.RemapObjAttrDefs.ContainsKey(attrDef.ObjType.Name + attrDef.Name))
            {
                name = Config.RemapObjAttrDefs[attrDef.ObjType.Name + attrDef.Name];
            }
            else
            {
                name = attrDef.Name;
            }

            var regex = new Regex("[^a-zA-Z0-9]");
            // Every other character becomes an underscore, in remapped names too: Part No. gives
            // Part_No_.
            name = regex.Replace(name, "_");

            return name;
        }
    }
}
