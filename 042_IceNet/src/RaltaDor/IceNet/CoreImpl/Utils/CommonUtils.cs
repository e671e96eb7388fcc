using System;

namespace RaltaDor.IceNet.CoreImpl.Utils {
    /// <summary>
    /// This class contains utility and extension methods for various use cases.
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// Determines whether the specified double is within delta of value, exclusive.
        /// </summary>
        /// <param name="v0">The value to compare to doubleOther.</param>
        /// <param name="v1">The other double</param>
        /// <param name="epsilon">Tolerance of comparison.</param>
        /// <returns>True if argument is within delta of value; otherwise false.</returns>
        public static bool IsCloseTo(double v0, double v1, double epsilon)
        {
            // Both bounds are strict, so a difference of exactly epsilon is not close; with an
            // epsilon of zero the result is always false.
            return ((v0 - epsilon < v1) && (v1 < v0 + epsilon));
        }

        /// <summary>
        /// Determines if the specified argument's relative difference is within bounds of the delta parameter, exclusive.
        /// </summary>
        /// <param name="a">First argument to compare.</param>
        /// <param name="b">Second argument to compare.</param>
        /// <param name="maxRelDiff">The maximum desired relative difference for the comparison, exclusive.</param>
        /// <returns>True if argument is within maximum desired relative difference to reference; otherwise false.</returns>
        public static bool AreApproxSame(double a, double b, double maxRelDiff)
        {
            // The tolerance scales with the larger magnitude: for 100 and 99 with 0.01 the
            // difference 1 is within 100 * 0.01 = 1, so the result is true.
            var diff = Math.Abs(a - b);
            a = Math.Abs(a);
            b = Math.Abs(b);
            var largest = (b > a) ? b : a;
            // The bound is inclusive, so two zeros count as the same even with a relative
            // difference of zero.
            if (diff <= largest * maxRelDiff)
                return true;
            return false;
        }

    }
}
