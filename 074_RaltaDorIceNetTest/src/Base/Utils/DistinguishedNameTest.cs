/*
 * An NUnit fixture for DistinguishedName matching and printing. The assertions require that spaces
 * around commas and '=' are ignored, that "*" as the argument matches any name, and that a name
 * matches when it contains every component of the argument. The reverse direction is not required
 * to match.
 */
using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{

    /// <summary>
    /// Contains test cases for <see cref='DistinguishedNameTest'/>.<br/>
    /// Provides test cases for <see cref='DistinguishedName'/>.
    /// </summary>
    [TestFixture]
    public class DistinguishedNameTest
    {
        /// <summary>
        /// Tests whether the matching works correctly.
        /// </summary>
        [Test]
        public void MatchTest()
        {
            Assert.IsTrue(new DistinguishedName("cn=Robin,o=RaltaDor,c=DE").IsMatch(new DistinguishedName("*")));
            Assert.IsTrue(new DistinguishedName("cn=Robin, o=RaltaDor,  c = DE").IsMatch(new DistinguishedName("*")));

            Assert.IsTrue(new DistinguishedName("cn=Robin, o=RaltaDor,  c = DE").IsMatch(new DistinguishedName("cn=Robin,o=RaltaDor,c=DE")));

            // The argument leaves out o=RaltaDor yet still matches, because only the argument's
            // components have to be present in the receiver.
            Assert.IsTrue(new DistinguishedName("cn=Robin, o=RaltaDor,  c = DE").IsMatch(new DistinguishedName("cn=Robin,c=DE")));
            // Matching is not symmetric. A "*" receiver does not match a specific argument.
            Assert.IsFalse(new DistinguishedName("*").IsMatch(new DistinguishedName("cn=Robin,o=RaltaDor,c=DE")));

            // The receiver lacks the o=RaltaDor that the argument demands, so no match.
            Assert.IsFalse(new DistinguishedName("cn=Robin,        c=DE").IsMatch(new DistinguishedName("cn=Robin, o=RaltaDor,c=DE")));
            Assert.IsFalse(new DistinguishedName("cn=Robin,o=RaltaDor,c=DE").IsMatch(new DistinguishedName("cn=Casey,o=RaltaDor,c=DE")));

            Assert.IsTrue(new DistinguishedName("cn=Robin,cn=Casey,o=RaltaDor,c=DE").IsMatch(new DistinguishedName("cn=Robin,cn=Casey,o=RaltaDor,c=DE")));
            // The receiver holds two cn components and the argument names only one of them, which
            // is enough for a match. The next line swaps the two and must fail.
            Assert.IsTrue(new DistinguishedName("cn=Robin,cn=Casey,o=RaltaDor,c=DE").IsMatch(new DistinguishedName("cn=Robin,         o=RaltaDor,c=DE")));
            Assert.IsFalse(new DistinguishedName("cn=Robin,         o=RaltaDor,c=DE").IsMatch(new DistinguishedName("cn=Robin,cn=Casey,o=RaltaDor,c=DE")));
        }

        /// <summary>
        /// Tests whether printing works correctly.
        /// </summary>
        [Test]
        public void PrintTest()
        {
            Assert.AreEqual("*",                        new DistinguishedName("*").ToString());
            // Printing normalises the separator to a comma followed by one space.
            Assert.AreEqual("cn=Robin, o=RaltaDor, c=DE",  new DistinguishedName("cn=Robin,o=RaltaDor,c=DE").ToString());
        }
    }
}
