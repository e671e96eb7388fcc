/*
 * Derives table names for object types from a configured remap or from the type name's last dotted
 * segment. A configured prefix is added, and optionally the package name.
 */
using System;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class IObjTypeExtension
    {
        public static string GetTableName(this IObjType objType)
        {
            string name;

            if (Config.RemapObjTypes.ContainsKey(objType.Name))
            {
                name = Config.RemapObjTypes[objType.Name];
            }
            else
            {
                // LastIndexOf gives -1 when there is no dot, so such a name is kept whole.
                // Core.Document gives Document.
                name = objType.Name.Substring(objType.Name.LastIndexOf(".") + 1);
            }

            if (Config.IsPackageNamespaceEnabled)
            {
                // The dot added here is turned into an underscore below. A prefix obj_ with
                // package Core and name Document gives obj_Core_Document.
                name = Config.ObjTablePrefix + objType.Package.Name + "." + name;
            }
            else
            {
                name = Config.ObjTablePrefix + name;
            }

            var regex = new Regex("[^a-zA-Z0-9]");
            // The prefix is cleaned as well, so its non-alphanumeric characters also become
            // underscores.
            name = regex.Replace(name, "_");

            return name;
        }

        /// <summary>
        /// Same last-segment rule as GetTableName, but with no remap, prefix or cleaning.
        /// </summary>
        public static string GetShortName(this IObjType objType)
        {
            return objType.Name.Substring(objType.Name.LastIndexOf(".") + 1);
        }
    }
}
