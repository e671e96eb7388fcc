using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Provides methods allowing construction of pairs.
    /// </summary>
    /// <remarks>
    /// <para>The methods of this class can be used to construct pairs of type parameters without writing a lot of typing. Useful when defining a dictionary structure or a query.</para>
    /// <para>Because the construction of pairs via "new" keyword cannot have type parameters deducted automatically, <see cref="Make{T1, T2}(T1, T2)"/> is a method, which returns a pair of precise types without any additional user effort. You'll get an intellisense as for the actual type of the pair.</para>
    /// </remarks>
    /// <example>
    /// var firstname = new[] { Pair.Make("john", "Jonathan"), Pair.Make("bill", "William") }.ToDictionary(p => p.First, p => p.Second)
    /// </example>
    public static class Pair
    {
        /// <summary>
        /// Returns a pair of values.
        /// </summary>
        /// <typeparam name="T1">
        /// First item type
        /// </typeparam>
        /// <typeparam name="T2">
        /// Second item type
        /// </typeparam>
        /// <param name="first">
        /// First item.
        /// </param>
        /// <param name="second">
        /// Second item.
        /// </param>
        /// <returns>
        /// A pair object of type T1 and T2.
        /// </returns>
        public static Pair<T1, T2> Make<T1, T2>(T1 first, T2 second)
        {
            return new Pair<T1, T2>(first, second);
        }
    }

    /// <summary>
    /// A pair of distinct values, comparable via their Equals implementation.
    /// </summary>
    /// <typeparam name="T1">The type of first value.</typeparam>
    /// <typeparam name="T2">The type of second value.</typeparam>
    public struct Pair<T1, T2> : IEquatable<Pair<T1, T2>>
    {
        /// <summary>
        /// The first item.
        /// </summary>
        public readonly T1 First;
        /// <summary>
        /// The second item.
        /// </summary>
        public readonly T2 Second;

        /// <summary>
        /// Seed and multiplier for the two-step hash; both are internal, so other code in the
        /// assembly may rely on the same values.
        /// </summary>
        internal const int HashSeed = 17;
        internal const int HashMultiplier = 127;

        /// <summary>
        /// Initializes a new instance of the pair.
        /// </summary>
        /// <param name="first">The first item.</param>
        /// <param name="second">The second item.</param>
        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        /// <summary>
        /// Gets the hash code of the pair.
        /// </summary>
        public override int GetHashCode()
        {
            // The multiply-add is allowed to wrap around instead of throwing on overflow in a
            // checked build.
            unchecked
            {
                int hash = HashSeed;
                // A value equal to default(T1) hashes as 0, so a null reference is never
                // dereferenced; for value types a zero value also contributes 0.
                hash = hash * HashMultiplier + (EqualityComparer<T1>.Default.Equals(First, default(T1)) ? 0 : First.GetHashCode());
                hash = hash * HashMultiplier + (EqualityComparer<T2>.Default.Equals(Second, default(T2)) ? 0 : Second.GetHashCode());
                // With both items at their default, the hash is 17 * 127 * 127 = 274193.
                return hash;
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(Pair<T1, T2> other)
        {
            // Each side calls Equals on this pair's item unless it is default, in which case the
            // other item must also be default; this keeps null from being dereferenced.
            return (!EqualityComparer<T1>.Default.Equals(First, default(T1)) ? First.Equals(other.First) : EqualityComparer<T1>.Default.Equals(other.First, default(T1)))
                && (!EqualityComparer<T2>.Default.Equals(Second, default(T2)) ? Second.Equals(other.Second) : EqualityComparer<T2>.Default.Equals(other.Second, default(T2)));
        }

        /// <summary>
        /// Determines if an object obj is equal to this object.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        public override bool Equals(object obj)
        {
            // The null check is redundant with the is test, and the cast unboxes a copy of the
            // boxed pair.
            return obj != null && obj is Pair<T1, T2> && Equals((Pair<T1, T2>)obj);
        }

        /// <summary>
        /// Checks if two objects are equal
        /// </summary>
        public static bool operator ==(Pair<T1, T2> one, Pair<T1, T2> other)
        {
            return one.Equals(other);
        }

        /// <summary>
        /// Checks if two objects are not equal
        /// </summary>
        public static bool operator !=(Pair<T1, T2> one, Pair<T1, T2> other)
        {
            return !one.Equals(other);
        }
    }
}
