/*
 * Derives table names for relationship types the same way object types get theirs, but uses the
 * relationship remaps and the relationship table prefix.
 */
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class IRelTypeExtension
    {
        public static string GetTableName(this IRelType relType)
        {
            string name;

            if (Config.RemapRelTypes.ContainsKey(relType.Name))
            {
                name = Config.RemapRelTypes[relType.Name];
            }
            else
            {
                // Keeps the text after the last dot, or the whole name when it has no dot.
                name = relType.Name.Substring(relType.Name.LastIndexOf(".") + 1);
            }

            if (Config.IsPackageNamespaceEnabled)
            {
                // The package separator dot becomes an underscore below, so the table name stays
                // one identifier.
                name = Config.RelTablePrefix + relType.Package.Name + "." + name;
            }
            else
            {
                name = Config.RelTablePrefix + name;
            }
            
            var regex = new Regex("[^a-zA-Z0-9]");
            // Cleans remapped names and the prefix too: every non-alphanumeric character becomes
            // an underscore.
            name = regex.Replace(name, "_");

            return name;
        }

        /// <summary>
        /// Returns the segment after the last dot, with no remap, prefix or cleaning.
        /// </summary>
        public static string GetShortName(this IRelType relType)
        {
            return relType.Name.Substring(relType.Name.LastIndexOf(".") + 1);
        }
    }
}
