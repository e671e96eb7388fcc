/*
 * Immutable struct with value equality that groups three values, for example to act as a composite
 * dictionary key. The non-generic Triplet.Make lets the compiler infer the three type arguments.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Sdk.Utils {
    public struct Triplet<T1, T2, T3> : IEquatable<Triplet<T1, T2, T3>> {

        public readonly T1 First;
        public readonly T2 Second;
        public readonly T3 Third;

        /// <summary>
        /// Hash seed and multiplier. If the fields hash to 1, 2 and 3, the result is
        /// ((17*127+1)*127+2)*127+3 = 34838897. Larger values wrap around in the default unchecked
        /// context.
        /// </summary>
        internal const int kHashFieldOffset = 17;
        internal const int kHashFieldMultiply = 127;

        public Triplet(T1 first, T2 second,T3 third) {
            First = first;
            Second = second;
            Third = third;
        }


        public override int GetHashCode() {
            int hashCode = kHashFieldOffset;
            // A field equal to its type's default, such as null, contributes 0, so GetHashCode is
            // never called on a null field.
            hashCode = hashCode * kHashFieldMultiply + (EqualityComparer<T1>.Default.Equals(First, default(T1)) ? 0 : First.GetHashCode());
            hashCode = hashCode * kHashFieldMultiply + (EqualityComparer<T2>.Default.Equals(Second, default(T2)) ? 0 : Second.GetHashCode());
            hashCode = hashCode * kHashFieldMultiply + (EqualityComparer<T3>.Default.Equals(Third, default(T3)) ? 0 : Third.GetHashCode());
            return hashCode;
        }

        /// <summary>
        /// A default-valued field matches only a default-valued field on the other side. Any other
        /// field is compared with its own Equals(object).
        /// </summary>
        public bool Equals(Triplet<T1, T2, T3> other) {
            return (EqualityComparer<T1>.Default.Equals(First, default(T1)) ? EqualityComparer<T1>.Default.Equals(other.First, default(T1)) : First.Equals(other.First))
                && (EqualityComparer<T2>.Default.Equals(Second, default(T2)) ? EqualityComparer<T2>.Default.Equals(other.Second, default(T2)) : Second.Equals(other.Second))
                 && (EqualityComparer<T3>.Default.Equals(Third, default(T3)) ? EqualityComparer<T3>.Default.Equals(other.Third, default(T3)) : Third.Equals(other.Third));
        }

        /// <summary>
        /// Only a boxed Triplet with the same type arguments can be equal; any other object gives
        /// false.
        /// </summary>
        public override bool Equals(object obj) {
            return obj != null && obj is Triplet<T1, T2, T3> && Equals((Triplet<T1, T2, T3>) obj);
        }

        public static bool operator ==(Triplet<T1, T2, T3> one, Triplet<T1, T2, T3> other) {
            return one.Equals(other);
        }

        public static bool operator !=(Triplet<T1, T2, T3> one, Triplet<T1, T2, T3> other) {
            return !one.Equals(other);
        }

    }

    public static class Triplet {

        /// <summary>
        /// Type inference lets callers write Triplet.Make(a, b, c) without naming T1, T2 and T3.
        /// </summary>
        public static Triplet<T1, T2, T3> Make<T1, T2, T3>(T1 first, T2 second, T3 third) {
            return new Triplet<T1, T2, T3>(first, second, third);
        }

    }
}
