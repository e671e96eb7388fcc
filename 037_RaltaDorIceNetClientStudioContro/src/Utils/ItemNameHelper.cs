using System;
using System.Linq;

namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
    /// <summary>
    /// Helps with the handling of names with and without preceding fully qualified item name
    /// </summary>
    internal static class ItemNameHelper
    {
        /// <summary>
        /// The sign, which separates the container name from a child container or a item name
        /// </summary>
        private const char c_iceDotNetNameSeparationSign = '.';

        /// <summary>
        /// Gets the name of the item without any fully qualified name fragment
        /// if the given full name is not fully qualified, the original fullName is returned
        /// </summary>
        /// <param name="fullName">the full qualified item name</param>
        /// <param name="name">the name without any fully qualified name fragment if the given full name is fully qualified, the original fullName is returned</param>
        /// <returns>true, if a name could be determined from the split full name</returns>
        internal static bool ItemGetNameWithoutPrefix(string fullName, out string name)
        {
            // split the full qualified item name. make each splitted element a seperate item in string array. 
            string[] foo = fullName.Split(c_iceDotNetNameSeparationSign);
            // Split never returns an empty array, so this branch always runs and the method always
            // returns true; for "a.b.c" the name is "c", for "abc" it is "abc".
            if (foo.Length != 0)
            {
                // the item name is the last element of the string array
                name = foo[foo.Length - 1];
                return true;
            }
            else
            {
                name = fullName;
                return false;
            }
        }

        /// <summary>
        /// Gets the name without a given SubContainer Prefix
        /// </summary>
        /// <param name="fullName">containter name with prefix</param>
        /// <param name="containerName">sub container name (and prefix)</param>
        /// <param name="name">the container name without sub container prefix</param>
        /// <returns>true, if the prefix was removed</returns>
        internal static bool ItemGetNameByFullName(string fullName, string containerName, out string name)
        {
            // The subContainer name will be added with a point behind
            string subContainerName = containerName + c_iceDotNetNameSeparationSign;

            // If fullName has the prefix we remove it
            if (fullName.Contains(subContainerName))
            {
                // Cuts at the first occurrence anywhere, not only at the start: with container
                // "b", "a.b.c.d" yields "c.d". An empty container name matches the first dot.
                name = fullName.Substring(fullName.IndexOf(subContainerName) + subContainerName.Length);
                return true;
            }
            else
            {
                name = fullName;
                return false;
            }
        }

        /// <summary>
        /// Increase the item name with a given prefix. If the name has no preceding prefix, added it with a "."
        /// </summary>
        /// <param name="name">The name of the item</param>
        /// <param name="containerPrefix">different prefixes for containers or items</param>
        /// <param name="fullName">The item name with prefix</param>
        /// <returns>Returns false if the name is starting with a "." else it will return true</returns>
        internal static bool ItemAddSuperContainerPrefix(string name, string containerPrefix, out string fullName)
        {
            // if the name is starting with a point, no additional point is needed
            if (name.StartsWith(c_iceDotNetNameSeparationSign.ToString()))
            {
                // The name already carries its dot, so prefix "P" and name ".x" give "P.x".
                fullName = name.Insert(0, containerPrefix);
                return false;
            }
            else
            {
                // Prefix "P" and name "x" give "P.x"; an empty name gives "P.".
                fullName = name.Insert(0, containerPrefix + ".");
                return true;
            }
        }
    }
}
