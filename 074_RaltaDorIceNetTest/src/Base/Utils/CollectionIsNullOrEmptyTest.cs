/*
 * NUnit tests check that the IsNullOrEmpty extension returns true for null or zero-length arrays,
 * collections and sequences, and false once they hold an element. Each test builds its own input,
 * so they share no state and run in any order.
 */
using NUnit.Framework;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    [TestFixture()]
    public class CollectionIsNullOrEmptyTest
    {
        #region IsNullOrEmpty-Section

        [Test()]
        public void TestNullArray()
        {
            // Calling an extension on a null reference compiles as a static call, so this asserts
            // true rather than an exception.
            int[] array = null;
            Assert.IsTrue(array.IsNullOrEmpty());
        }

        [Test()]
        public void TestEmptyArray()
        {
            int[] array = new int[0];
            Assert.IsTrue(array.IsNullOrEmpty());
        }

        [Test()]
        public void TestArray()
        {
            // One default element (0) still makes the length 1, so the array counts as non-empty.
            int[] array = new int[1];
            Assert.IsFalse(array.IsNullOrEmpty());
        }

        [Test()]
        public void TestNullCollection()
        {
            ICollection<int> test = null;
            Assert.IsTrue(test.IsNullOrEmpty());

            // The same null case through the non-generic interface type.
            System.Collections.ICollection test2 = null;
            Assert.IsTrue(test2.IsNullOrEmpty());
        }

        [Test()]
        public void TestEmptyCollection()
        {
            ICollection<int> test = new HashSet<int>();
            Assert.IsTrue(test.IsNullOrEmpty());

            System.Collections.ICollection test2 = new System.Collections.ArrayList();
            Assert.IsTrue(test2.IsNullOrEmpty());

            // Declared only as IEnumerable, so emptiness comes from the sequence.
            IEnumerable<int> e = System.Linq.Enumerable.Empty<int>();
            Assert.IsTrue(e.IsNullOrEmpty());
        }

        [Test()]
        public void TestCollection()
        {
            // Holding the default value 0 still counts as non-empty.
            ICollection<int> test = new HashSet<int> {0};
            Assert.IsFalse(test.IsNullOrEmpty());

            System.Collections.ICollection test2 = new System.Collections.ArrayList {1};
            Assert.IsFalse(test2.IsNullOrEmpty());
        }

        #endregion
    }
}
