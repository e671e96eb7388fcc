using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.Utils {
    
    /// <summary>
    /// Class that can replace the KeyValuePair struct in many contexts
    /// </summary>
    public struct UsefulPair<S, T> : IEquatable<UsefulPair<S, T>>
    {
        /// <summary>
        /// The first element of the pair.
        /// </summary>
        public readonly S First;

        /// <summary>
        /// The second element of the pair.
        /// </summary>
        public readonly T Second;

        /// <summary>
        /// A random prime
        /// </summary>
        internal const int kPrimeNumber = 17;

        /// <summary>
        /// A random prime
        /// </summary>
        internal const int kMultiplicationPrime = 127;

        /// <summary>
        /// Constructs a pair from the specified values.
        /// </summary>
        /// <param name="first">The first element of the pair.</param>
        /// <param name="second">The second element of the pair.</param>
        public UsefulPair(S first, T second)
        {
            First = first;
            Second = second;
        }

        public override int GetHashCode()
        {
            int hash = kPrimeNumber;
            // Members equal to their default, such as null, hash as 0, so no GetHashCode call is
            // made on a null value.
            hash = (kMultiplicationPrime * hash) + ((EqualityComparer<S>.Default.Equals(First, default(S))) ? 0 : First.GetHashCode());
            hash = (kMultiplicationPrime * hash) + ((EqualityComparer<T>.Default.Equals(Second, default(T))) ? 0 : Second.GetHashCode());
            return hash;
        }

        /// <summary>
        /// A default First is compared through the default comparer so a null member is never
        /// dereferenced; both members must match.
        /// </summary>
        public bool Equals(UsefulPair<S, T> other)
        {
            //check whether the compared object is null. 
            if (!EqualityComparer<S>.Default.Equals(First, default(S)) ?
                First.Equals(other.First) :
                EqualityComparer<S>.Default.Equals(other.First, default(S)))
            {
                return !EqualityComparer<T>.Default.Equals(Second, default(T)) ?
                    Second.Equals(other.Second) :
                    EqualityComparer<T>.Default.Equals(other.Second, default(T));
            }
            return false;
        }

        /// <summary>
        /// Boxed pairs of other generic arguments never compare equal, even if their values match.
        /// </summary>
        public override bool Equals(object obj)
        {
            //check for null and compare run-time types. 
            return (obj != null && obj is UsefulPair<S, T>) && Equals((UsefulPair<S, T>)obj);
        }

        public static bool operator ==(UsefulPair<S, T> one, UsefulPair<S, T> other)
        {
            return one.Equals(other);
        }

        public static bool operator !=(UsefulPair<S, T> one, UsefulPair<S, T> other)
        {
            return !one.Equals(other);
        }
    }

    /// <summary>
    /// Class that provides UsefulPair-specific helper methods.
    /// </summary>
    public static class UsefulPair
    {
        public static UsefulPair<S, T> Create<S, T>(S first, T second)
        {
            return new UsefulPair<S, T>(first, second);
        }
    }
}
