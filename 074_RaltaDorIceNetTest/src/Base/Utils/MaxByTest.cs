/*
 * Tests the MaxBy extension on TestClass sequences. It must reject a null source or key selector
 * and throw on an empty sequence. It must use the default key comparer when none or null is given,
 * honour a supplied comparer, and return the earliest item among ties. Most tests share the
 * eight-item source field at the end, and a few declare a local source that shadows it.
 */
using RaltaDor.IceNet.Sdk.Utils;
using NUnit.Framework;
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    [TestFixture]
    public class MaxByTest
    {
        /// <summary>
        /// Equals and GetHashCode give value equality over both fields, hashing a null field as an
        /// empty string.
        /// </summary>
        internal class TestClass
        {
            public string Element = "000";
            public string Key = "0";

            public override bool Equals(object obj)
            {
                if (!(obj is TestClass o))
                {
                    return false;
                }

                return Element == o.Element && Key == o.Key;
            }

            public override int GetHashCode()
            {
                return (Element ?? "").GetHashCode() * 31 + (Key ?? "").GetHashCode();
            }
        }

        /// <summary>
        /// Orders by length alone, so equal-length strings compare as equal whatever their content.
        /// </summary>
        internal class LengthComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return x.Length.CompareTo(y.Length);
            }
        }


        [OneTimeSetUp]
        public void FixtureSetUp()
        { }

        [Test]
        public void TestNullSource()
        {
            // Because MaxBy is an extension method, it is still called on this null list and must
            // throw the argument exception itself.
            var source = default(List<TestClass>);

            Assert.Throws<ArgumentNullException>(() => source.MaxBy(o => o.Element));
            Assert.Throws<ArgumentNullException>(() => source.MaxBy(o => o.Element, StringComparer.Ordinal));
        }

        [Test]
        public void TestEmptySource()
        {
            var source = new List<TestClass>();

            Assert.Throws<InvalidOperationException>(() => source.MaxBy(o => o.Element));
            Assert.Throws<InvalidOperationException>(() => source.MaxBy(o => o.Element, StringComparer.Ordinal));
        }

        [Test]
        public void TestNullKeySelector()
        {
            Assert.Throws<ArgumentNullException>(() => source.MaxBy<TestClass, string>(null));
            Assert.Throws<ArgumentNullException>(() => source.MaxBy<TestClass, string>(null, StringComparer.Ordinal));
        }

        [Test]
        public void TestDefaultKeyComparer()
        {
            // The default string comparer ranks "3" above "21", "2", "1" and "0", so the item with
            // Key "3" wins.
            var result = source.MaxBy(o => o.Key);

            Assert.AreEqual("3", result.Key);
        }

        [Test]
        public void TestNullKeyComparer()
        {
            // A null comparer is expected to act like the default one and give the same "3".
            var result = source.MaxBy(o => o.Key, null);

            Assert.AreEqual("3", result.Key);
        }

        [Test]
        public void TestExplicitKeyComparer()
        {
            // Only "21" has length two, and every other key has length one.
            var result = source.MaxBy(o => o.Key, new LengthComparer());

            Assert.AreEqual("21", result.Key);
        }

        [Test]
        public void TestSingleElementSource()
        {
            var source = new List<TestClass>
            {
                new TestClass
                {
                    Element = "213",
                    Key = "4",
                }
            };

            var result = source.MaxBy(o => o.Element);

            // TestClass does not overload ==, so this checks that the same instance is returned,
            // not merely an equal one.
            Assert.IsTrue(source[0] == result);
        }

        [Test]
        public void TestFirstFoundOnTie()
        {
            // Both the fourth item (Key "0") and the sixth (Key "2") have Element "002", and the
            // Key check proves the earlier one is kept.
            var result = source.MaxBy(o => o.Element);

            Assert.AreEqual("002", result.Element);
            Assert.AreEqual("0", result.Key);
        }

        /// <summary>
        /// Item order matters here, because the tie test depends on which "002" item comes first.
        /// </summary>
        private ICollection<TestClass> source = new List<TestClass>
        {
            new TestClass
            {
                Element = "001",
                Key = "0",
            },
            new TestClass
            {
                Element = "000",
                Key = "1",
            },
            new TestClass
            {
                Element = "000",
                Key = "0",
            },
            new TestClass
            {
                Element = "002",
                Key = "0",
            },
            new TestClass
            {
                Element = "001",
                Key = "3",
            },
            new TestClass
            {
                Element = "002",
                Key = "2",
            },
            new TestClass
            {
                Element = "001",
                Key = "21",
            },
            new TestClass
            {
                Element = "001",
                Key = "0",
            }
        };
    }
}
