/*
 * An NUnit fixture that checks the SDK collection helpers. It covers the emptiness check for null,
 * empty and filled arrays and collections, a round trip through the URL-safe Base64 conversion for
 * random byte arrays of every length from 0 to 99, and duplicate detection on int and string
 * arrays. The tests share no state and can run in any order.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{

    /// <summary>
    /// Testfälle für die Klasse <see cref='CollectionUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='CollectionUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class CollectionUtilsTest
    {

        /// <summary>
        /// Testet eine <c>null</c>-Array-Eingabe.
        /// </summary>
        [Test]
        public void TestNullArray()
        {
            // A bare null gives the compiler no element type to infer, so the type argument has to
            // be written out to reach the generic array overload.
            Assert.IsTrue(CollectionUtils.IsNullOrEmpty<int>(null));
        }

        /// <summary>
        /// Testet eine leere Array-Eingabe.
        /// </summary>
        [Test]
        public void TestEmptyArray()
        {
            Assert.IsTrue(CollectionUtils.IsNullOrEmpty<int>(new int[] { }));
        }

        /// <summary>
        /// Testet eine Array-Eingabe.
        /// </summary>
        [Test]
        public void TestArray()
        {
            Assert.IsFalse(CollectionUtils.IsNullOrEmpty<int>(new int[] { 0 }));
        }

        /// <summary>
        /// Testet eine <c>null</c>-Collection-Eingabe.
        /// </summary>
        [Test]
        public void TestNullCollection()
        {
            // The cast selects the overload that takes ICollection<int>. The next line passes an
            // untyped null, which cannot infer a generic type argument and so binds to a
            // non-generic overload.
            Assert.IsTrue(CollectionUtils.IsNullOrEmpty((ICollection<int>)null));
            Assert.IsTrue(CollectionUtils.IsNullOrEmpty(null));
        }

        /// <summary>
        /// Testet eine leere Collection-Eingabe.
        /// </summary>
        [Test]
        public void TestEmptyCollection()
        {
            Assert.IsTrue(CollectionUtils.IsNullOrEmpty(new HashSet<int>()));
            Assert.IsTrue(CollectionUtils.IsNullOrEmpty(new ArrayList()));
            // The static type here is a plain sequence, not a collection, so this covers emptiness
            // for an enumerable that has no Count.
            Assert.IsTrue(CollectionUtils.IsNullOrEmpty(Enumerable.Empty<int>()));
        }

        /// <summary>
        /// Testet eine Collection-Eingabe.
        /// </summary>
        [Test]
        public void TestCollection()
        {
            // A single element is enough to count as non-empty. Its value is irrelevant, even when
            // it is 0 or the default.
            Assert.IsFalse(CollectionUtils.IsNullOrEmpty(new HashSet<int> { 0 }));
            Assert.IsFalse(CollectionUtils.IsNullOrEmpty(new ArrayList { 1 }));
        }

        /// <summary>
        /// Testet die Base64-URl-Encodierung/Decodierung von zufällig generierten Daten.
        /// </summary>
        [Test]
        public void TestBase64UrlEncoding()
        {
            // Lengths 0 to 99 include the empty array and every remainder of length mod 3, so each
            // Base64 padding case (none, one or two padding characters) passes through the
            // URL-safe encoder and decoder.
            for (int n = 0; n < 100; ++n)
            {
                byte[] rn = new byte[n];
                byte[] rm = null;
                using (RNGCryptoServiceProvider rnd = new RNGCryptoServiceProvider())
                {
                    rnd.GetBytes(rn);
                }

                string s = CollectionUtils.ConvertToBase64UrlString(rn);
                rm = CollectionUtils.ConvertFromBase64UrlString(s);

                // NUnit compares arrays element by element, so the decoded bytes must equal the
                // random input exactly, length included.
                Assert.AreEqual(rn, rm);

                // Printing the URL-safe string next to the standard Base64 string is only for
                // visual comparison. Neither output is asserted.
                OutputText.WriteLine(s);
                OutputText.WriteLine(Convert.ToBase64String(rn));
            }
        }

        /// <summary>
        /// Testet die Dublettenprüfung in Listen.
        /// </summary>
        [Test]
        public void TestDuplicates()
        {
           
            // Duplicate-free inputs, from nine values down to the empty array. Each must report
            // false.
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] { -3, 5, 9856, -2, 0, 464, 7632, 878979, 35353553 }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] { -3, 5, 9856, -2, 0, 464}));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] { 1, 2, 3, 4, 5 }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] { 1, 2, 3, 4 }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] { 1, 2, 3 }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] { -3, 3 }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] { -3 }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new int[] {}));

            // This input matches the first one except that -2 became -3, so the duplicate sits at
            // indexes 0 and 3 and is not adjacent.
            Assert.IsTrue(CollectionUtils.HasDuplicates(new int[] { -3, 5, 9856, -3, 0, 464, 7632, 878979, 35353553 }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new int[] { 0, 0 }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new int[] { -3, -3 }));
            // Here the duplicates sit at the very end, which checks that the last element is also
            // compared.
            Assert.IsTrue(CollectionUtils.HasDuplicates(new int[] { 1, 2, 3, 4, 4 }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new int[] { 1, 2, 3, 4, 5, 5 }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 9 }));

            // The string cases mirror the int cases one for one, so the same positions of
            // duplicates are checked for a reference type.
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { "-3", "5", "9856", "-2", "0", "464", "7632", "878979", "35353553" }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { "-3", "5", "9856", "-2", "0", "464" }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { "1", "2", "3", "4", "5" }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { "1", "2", "3", "4" }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { "1", "2", "3" }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { "-3", "3" }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { "-3" }));
            Assert.IsFalse(CollectionUtils.HasDuplicates(new string[] { }));

            Assert.IsTrue(CollectionUtils.HasDuplicates(new string[] { "-3", "5", "9856", "-3", "0", "464", "7632", "878979", "35353553" }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new string[] { "0", "0" }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new string[] { "-3", "-3" }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new string[] { "1", "2", "3", "4", "4" }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new string[] { "1", "2", "3", "4", "5", "5" }));
            Assert.IsTrue(CollectionUtils.HasDuplicates(new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "9" }));

        }
    }
}
