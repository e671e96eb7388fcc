using System;
namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Static entry points for tolerance-based equality of doubles.
    /// </summary>
    public static class MathUtils
    {
        public static bool IsEqual(double v0, double v1, double epsilon)
        {
            return Math.Abs(v0 - v1) <= epsilon;
        }

        /// <summary>
        /// maxRelDiff is a fraction of the operands' magnitude rather than a fixed gap, so it
        /// scales with the size of the numbers.
        /// </summary>
        public static bool IsEqualRelative(double v0, double v1, double maxRelDiff)
        {
            return Math.Abs(v0 - v1) <= maxRelDiff * Math.Max(Math.Abs(v0), Math.Abs(v1));
        }
    }
}
