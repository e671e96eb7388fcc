/*
 * NUnit tests for the SDK's DistinctBy extension, which keeps one element per key. They check that
 * a null source or a null key selector throws, and check deduplication by Name and by ID with the
 * default, an explicit and a null key comparer, and with a null key. One list of seven Items is
 * built once for the fixture and shared by every test. Item equality needs both Name and ID to
 * match, so Assert.Contains finds only the exact person.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    // Inside the namespace, so the SDK's DistinctBy is found before System.Linq's (.NET 6+).
    using RaltaDor.IceNet.Sdk.Utils;

    /// <summary>
    /// Unit tests for the extension methods class <see cref="CollectionExtensions"/>
    /// </summary>
    [TestFixture]
    public class DistinctByTest
    {
        // nested type declarations

        private class PersonComparer : IEqualityComparer<int>
        {
            #region AbstractComparer

            /// <summary>
            /// Groups ints only by whether they are below 3, so 1 and 2 are equal, 3 through 6 are
            /// equal, and 2 and 3 are not.
            /// </summary>
            public bool Equals(int x, int y)
            {
                return (x < 3) == (y < 3);
            }

            public int GetHashCode(int obj)
            {
                // Hashes the same bool that Equals compares, so keys that are equal by Equals
                // always get the same hash.
                return EqualityComparer<bool>.Default.GetHashCode(obj < 3);
            }
            #endregion
        }

        private class Person
        {
            public string Name { get; set; }
            public override bool Equals(object obj)
            {

                return obj != null && obj is Person && ((Person)obj).Name == Name;
            }
            public override int GetHashCode()
            {
                // A null Name hashes as an empty string instead of throwing.
                return (Name ?? "").GetHashCode();
            }
        }

        private class Item : Person
        {
            public int ID { get; set; }
            public override bool Equals(object obj)
            {
                // Matching Names alone are not enough; the IDs must match too, so person1 and
                // person5 are different objects for the asserts.
                return base.Equals(obj) && ((Item)obj).ID == ID;
            }
            public override int GetHashCode()
            {
                // Combines the Name hash with the ID by XOR, in line with Equals using both.
                return base.GetHashCode() ^ ID;
            }
        }

        // fields

        Item person1 = new Item { ID = 1, Name = "John Doe" };
        Item person2 = new Item { ID = 2, Name = "Bill Wright" };
        Item person3 = new Item { ID = 3, Name = "Tom Jon" };
        Item person4 = new Item { ID = 4, Name = "William Tell" };
        /// <summary>
        /// person5 and person7 repeat person1's Name, and person6 differs from it only by letter
        /// case.
        /// </summary>
        Item person5 = new Item { ID = 5, Name = "John Doe" };
        Item person6 = new Item { ID = 6, Name = "JOHN DOE" };
        /// <summary>
        /// person7 shares ID 3 with person3, so deduplicating by ID merges those two.
        /// </summary>
        Item person7 = new Item { ID = 3, Name = "John Doe" };
        ICollection<Item> items = new List<Item>();

        [OneTimeSetUp]
        public void FixtureSetUp()
        {
            items = new List<Item>() { person1, person2, person3, person7, person4, person5, person6 };
        }

        [Test]
        public void TestNullCollection()
        {
            // The cast gives null a static type, so the extension method is selected and its null
            // check runs.
            Assert.Throws<ArgumentNullException>(() => ((ICollection<Item>)null).DistinctBy(i => i.Name));
        }

        [Test]
        public void TestNullKeySelector()
        {
            // A null selector gives nothing to infer TKey from, so the type arguments are written
            // out.
            Assert.Throws<ArgumentNullException>(() => items.DistinctBy<Item, string>(null));
        }

        [Test]
        public void TestDistinct()
        {
            var actual = items.DistinctBy(i => i.Name).ToList();
            // The seven Names hold five distinct values, because three "John Doe" items collapse
            // into one.
            Assert.AreEqual(actual.Count(), 5);
            Assert.Contains(person2, actual);
            Assert.Contains(person3, actual);
            Assert.Contains(person4, actual);
            Assert.DoesNotThrow(() => actual.Single(e => e.Name == person1.Name));
            actual = items.DistinctBy(i => i.ID).ToList();
            // The IDs 1, 2, 3, 3, 4, 5 and 6 hold six distinct values.
            Assert.AreEqual(actual.Count(), 6);
            Assert.Contains(person1, actual);
            Assert.Contains(person2, actual);
            Assert.Contains(person4, actual);
            Assert.Contains(person5, actual);
            Assert.DoesNotThrow(() => actual.Single(e => e.ID == person7.ID));
        }

        [Test]
        public void TestDistinctWithKeyComparer()
        {
            var comparer = StringComparer.CurrentCultureIgnoreCase;
            var actual = items.DistinctBy(i => i.Name, comparer).ToList();
            // Ignoring case also merges "JOHN DOE", which leaves four items.
            Assert.AreEqual(actual.Count(), 4);
            Assert.Contains(person2, actual);
            Assert.Contains(person3, actual);
            Assert.Contains(person4, actual);
            Assert.DoesNotThrow(() => actual.Single(e => comparer.Compare(e.Name, person1.Name) == 0));
            actual = items.DistinctBy(i => i.ID, new PersonComparer()).ToList();
            // With this comparer the IDs fall into two groups, below 3 and from 3 up, so exactly
            // one item is kept from each.
            Assert.AreEqual(2, actual.Count());
            Assert.DoesNotThrow(() => actual.Single(e => e.ID < 3));
            Assert.DoesNotThrow(() => actual.Single(e => e.ID >= 3));
        }

        [Test]
        public void TestDistinctWithNullComparer()
        {
            var actual = items.DistinctBy(i => i.Name, null).ToList();
            // Passing a null comparer gives the same counts as the default equality in
            // TestDistinct.
            Assert.AreEqual(actual.Count(), 5);
            Assert.Contains(person2, actual);
            Assert.Contains(person3, actual);
            Assert.Contains(person4, actual);
            Assert.DoesNotThrow(() => actual.Single(e => e.Name == person1.Name));
            actual = items.DistinctBy(i => i.ID, null).ToList();
            Assert.AreEqual(actual.Count(), 6);
            Assert.Contains(person1, actual);
            Assert.Contains(person2, actual);
            Assert.Contains(person4, actual);
            Assert.Contains(person5, actual);
            Assert.DoesNotThrow(() => actual.Single(e => e.ID == person7.ID));
        }

        [Test]
        public void TestDistinctWithNullKey()
        {
            var person8 = new Item { Name = null, ID = -1 };
            // Adds an eighth item to the shared list.
            items.Add(person8);
            var actual = items.DistinctBy(i => i.Name, StringComparer.CurrentCulture).ToList();
            // The null Name forms its own group next to the five distinct Names.
            Assert.AreEqual(actual.Count(), 6);
            Assert.Contains(person2, actual);
            Assert.Contains(person3, actual);
            Assert.Contains(person4, actual);
            Assert.Contains(person8, actual);
            Assert.DoesNotThrow(() => actual.Single(e => e.Name == person1.Name));
        }

    }
}
