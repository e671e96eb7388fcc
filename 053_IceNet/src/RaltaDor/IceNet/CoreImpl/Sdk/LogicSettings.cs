/*
 * Holds a flat set of public, mutable settings fields: an integer mode, two groups of boolean
 * flags that all start false, and lists of strings and of ssprhm and ssprie values that each start
 * empty rather than null.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.SDK
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly; it has no constructor or methods,
    /// so callers read and set the fields directly.
    /// </summary>
    class LogicSettings
    {
        /// <summary>
        /// Starts at 0, and nothing here limits its range.
        /// </summary>
        public int Mode = 0;
        public bool EnableOption1 = false;
        public bool EnableOption2 = false;
        public bool EnableOption3 = false;
        public bool EnableOption4 = false;
        public bool EnableOption5 = false;
        public bool EnableOption6 = false;
        public bool EnableOption7 = false;
        public bool EnableOption8 = false;
        public bool EnableOption9 = false;
        public bool EnableOption10 = false;
        /// <summary>
        /// Each list is created when the object is built, so it can be enumerated without a null
        /// check unless a caller assigns null.
        /// </summary>
        public List<ssprhm> Items = new List<ssprhm>();
        public List<string> PrimaryNames = new List<string>();
        public List<string> SecondaryNames = new List<string>();
        public List<ssprie> Entries = new List<ssprie>();
        public bool EnableSecondaryOption1 = false;
        public bool EnableSecondaryOption2 = false;
        public bool EnableSecondaryOption3 = false;
        public bool EnableSecondaryOption4 = false;
        public bool EnableSecondaryOption5 = false;
        public bool EnableSecondaryOption6 = false;
        public bool EnableSecondaryOption7 = false;
        public bool EnableSecondaryOption8 = false;
        /// <summary>
        /// These lists are separate instances from PrimaryNames, SecondaryNames and Entries above,
        /// so changing one group leaves the other untouched.
        /// </summary>
        public List<string> SecondaryPrimaryNames = new List<string>();
        public List<string> SecondarySecondaryNames = new List<string>();
        public List<ssprie> SecondaryEntries = new List<ssprie>();
        public bool EnableSecondaryOption9 = false;
        public bool EnableSecondaryOption10 = false;
    }
}
