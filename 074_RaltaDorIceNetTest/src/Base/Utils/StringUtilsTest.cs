/*
 * An NUnit fixture for the SDK text helpers. Two tests only print output: zero-width-space
 * insertion, with U+200B shown as '_' so the breaks are visible, and the list of special folders
 * on the current machine. The camel-case test asserts each expected result.
 */
using System;
using System.Security.Cryptography;
using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    /// <summary>
    /// Testfälle für die Klasse <see cref='StringUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='TextUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class StringUtilsTest
    {
        /// <summary>
        /// Testet das Einfügen von Zero-Width-Spaces in Zeichenketten.
        /// </summary>
        [Test]
        public void InsertZeroWidthSpacesTest()
        {
            // The inputs vary word length, single and double spaces, leading and trailing spaces,
            // and an all-space string, with a limit of 3 passed on each call.
            string[] strings = new string[]
            {
                "blablubb",
                "bla blu bb",
                "bla  blu  bb",
                "bla blu bbb",
                "bla blu bbb ",
                "bla  blubb",
                "b l a  blubb",
                " bla  blubb  ",
                "    "
            };

            foreach (string s in strings)
            {
                OutputText.WriteLine("[" + s + "]");
                OutputText.WriteLine("[" + s.InsertZeroWidthSpaces(3).Replace('\u200B', '_') + "]");
                // A second pass on the output shows whether inserting again changes an already
                // processed string. The result is printed, not asserted.
                OutputText.WriteLine("[" + s.InsertZeroWidthSpaces(3).InsertZeroWidthSpaces(3).Replace('\u200B', '_') + "]");
                OutputText.WriteLine();
            }
        }

        /// <summary>
        /// Listet die verfügbaren SpecialFolders unter Windows.
        /// </summary>
        [Test]
        public void ListSpecialFoldersTest()
        {
            // This loops over every value of the enum. GetFolderPath is called for each one,
            // whether or not that folder exists here.
            foreach (Environment.SpecialFolder folderId in Enum.GetValues(typeof(Environment.SpecialFolder)))
            {
                // The format "{0,-25}" left-aligns the folder name in a 25-character column so
                // that the paths line up.
                OutputText.WriteLine(string.Format("{0,-25}: {1}", Enum.GetName(typeof(Environment.SpecialFolder), folderId), Environment.GetFolderPath(folderId)));
            }
        }

        /// <summary>
        /// Testet die Camel-Case-Bildung.
        /// </summary>
        [Test]
        public void CamelCaseTest()
        {
            // Expected pairs: a leading run of capitals becomes lowercase, except for a final
            // capital that starts a lowercase word ("IOStream" gives "ioStream"). An all-capital
            // word becomes fully lowercase ("IOS" gives "ios"), and an already camel-cased input
            // stays unchanged.
            string[,] tests = new string[,]
            {
                { "XmlValue",   "xmlValue" },
                { "IOStream",   "ioStream" },
                { "IOS",        "ios" },
                { "ID",         "id" },
                { "Id",         "id" },
                { "id",         "id" },
                { "PVehicle",   "pVehicle" },
                { "pVehicle",   "pVehicle" },
            };

            // GetLength(0) is the number of rows, so each of the eight pairs is checked once.
            for (int i = 0; i < tests.GetLength(0); ++i)
            {
                string r = tests[i, 0].ToCamelCase();
                OutputText.WriteLine(tests[i, 0] + " -> " + r);
                Assert.AreEqual(tests[i, 1], r);
            }
        }
    }
}
