/*
 * An NUnit fixture for MathUtils.IsEqualRelative with a relative tolerance of 1e-9. It shows that
 * near 1 tiny offsets count as equal, while at very small magnitudes a factor of two still counts
 * as different.
 */
using System;
using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    /// <summary>
    /// Testfälle für die Klasse <see cref='MathUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='MathUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class MathUtilsTest
    {
        /// <summary>
        /// Prüft das von '==' abweichende Double-Vergleichsverfahren.
        /// </summary>
        [Test]
        public void CompareTest()
        {
            double one = 1;
            double smallOne = 1e-15;
            double verySmall = Double.Epsilon;

            Assert.IsTrue(MathUtils.IsEqualRelative(one, one, 1e-9));
            Assert.IsTrue(MathUtils.IsEqualRelative(one, one + smallOne, 1e-9));
            // Adding Double.Epsilon to 1 rounds back to exactly 1 in double arithmetic, so this is
            // really the identical-value case.
            Assert.IsTrue(MathUtils.IsEqualRelative(one, one + verySmall, 1e-9));
            Assert.IsFalse(MathUtils.IsEqualRelative(one, 2 * one, 1e-9));

            Assert.IsTrue(MathUtils.IsEqualRelative(smallOne, smallOne, 1e-9));
            // The absolute gap is only 1e-15, but relative to the values it is 100 percent, so the
            // result must be false. This shows the comparison is relative, not absolute.
            Assert.IsFalse(MathUtils.IsEqualRelative(smallOne, 2 * smallOne, 1e-9));

            Assert.IsTrue(MathUtils.IsEqualRelative(verySmall, verySmall, 1e-9));
            // Doubling the smallest subnormal is exact, and the result is again a 100 percent
            // relative difference.
            Assert.IsFalse(MathUtils.IsEqualRelative(verySmall, 2 * verySmall, 1e-9));
        }
    }
}
