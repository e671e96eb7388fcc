using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// The collection, enum and encoding helpers behind CollectionUtils.
    /// </summary>
    internal static class CollectionHelpers
    {
        /// <summary>
        /// Appends to cnTarget without clearing it and returns the same instance, so calls can be
        /// chained or made inline.
        /// </summary>
        public static C Convert<S, T, C>(IEnumerable<S> cnSource, C cnTarget, Func<S, T> dConversion) where C : ICollection<T>
        {
            foreach (S item in cnSource) cnTarget.Add(dConversion(item));
            return cnTarget;
        }

        public static C Filter<T, C>(IEnumerable<T> cnSource, C cnTarget, Predicate<T> dPredicate) where C : ICollection<T>
        {
            foreach (T item in cnSource) if (dPredicate(item)) cnTarget.Add(item);
            return cnTarget;
        }

        /// <summary>
        /// The predicate sees the derived type S, but the items go into a collection of the base
        /// type T.
        /// </summary>
        public static C Filter2<S, T, C>(IEnumerable<S> cnSource, C cnTarget, Predicate<S> dPredicate) where S : T where C : ICollection<T>
        {
            foreach (S item in cnSource) if (dPredicate(item)) cnTarget.Add(item);
            return cnTarget;
        }

        public static C CreateFiltered<T, C>(IEnumerable<T> cnSource, Predicate<T> dPredicate) where C : ICollection<T>, new()
        {
            return Filter<T, C>(cnSource, new C(), dPredicate);
        }

        public static C CreateFiltered2<S, T, C>(IEnumerable<S> cnSource, Predicate<S> dPredicate) where S : T where C : ICollection<T>, new()
        {
            return Filter2<S, T, C>(cnSource, new C(), dPredicate);
        }

        /// <summary>
        /// Any() pulls at most one element, so a lazy sequence is started but not walked to the
        /// end.
        /// </summary>
        public static bool IsNullOrEmpty<T>(IEnumerable<T> enumerable) { return enumerable == null || !enumerable.Any(); }

        /// <summary>
        /// Only the first MoveNext is done; the rest of the sequence is never read.
        /// </summary>
        public static bool IsNullOrEmpty(IEnumerable enumerable) { return enumerable == null || !enumerable.GetEnumerator().MoveNext(); }

        public static T[] ToArray<T>(ICollection<T> src) { return src.ToArray(); }

        public static TgtT[] ToArray2<SrcT, TgtT>(ICollection<SrcT> src) where SrcT : TgtT { return src.Select(p => (TgtT)p).ToArray(); }

        public static T[] ToArray<S, T>(ICollection<S> cnSource, Func<S, T> dConversion) { return cnSource.Select(dConversion).ToArray(); }

        /// <summary>
        /// An unknown name throws ArgumentException.
        /// </summary>
        public static T ParseEnum<T>(string text, bool ignoreCase) { return (T)Enum.Parse(typeof(T), text, ignoreCase); }

        /// <summary>
        /// Every bit of flag must be set: value 0b0110 with flag 0b0100 is true, but with flag
        /// 0b0101 it is false. A zero flag is always set. Convert.ToUInt64 throws OverflowException
        /// for a negative underlying value.
        /// </summary>
        public static bool IsFlagSet<T>(T value, T flag) where T : struct
        {
            ulong f = System.Convert.ToUInt64(flag);
            return (System.Convert.ToUInt64(value) & f) == f;
        }

        public static bool IsInSet<T>(T value, T[] aValueSet) where T : struct { return Array.IndexOf(aValueSet, value) >= 0; }

        /// <summary>
        /// Uppercase pairs with no separator: { 0x0A, 0xFF } gives "0AFF".
        /// </summary>
        public static string ConvertToHexString(byte[] aBytes) { return BitConverter.ToString(aBytes).Replace("-", ""); }

        /// <summary>
        /// Two characters per byte; with an odd length the last character is ignored ("0AF" gives
        /// one byte). A non-hex pair throws FormatException.
        /// </summary>
        public static byte[] ConvertFromHexString(string hexString)
        {
            var result = new byte[hexString.Length / 2];
            for (int i = 0; i < result.Length; i++) result[i] = System.Convert.ToByte(hexString.Substring(2 * i, 2), 16);
            return result;
        }

        /// <summary>
        /// URL-safe alphabet with padding dropped: one byte encodes to four characters ending "==",
        /// and only two are kept.
        /// </summary>
        public static string ConvertToBase64UrlString(byte[] aBytes)
        {
            return System.Convert.ToBase64String(aBytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static byte[] ConvertFromBase64UrlString(string base64UrlString)
        {
            string s = base64UrlString.Replace('-', '+').Replace('_', '/');
            // Restores the padding: a length of 2 mod 4 gets "==", 3 mod 4 gets "=", 0 gets none.
            // A length of 1 mod 4 gets "===" and FromBase64String throws FormatException.
            return System.Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4));
        }

        public static TValue GetValue<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            return dcDictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Locks on the dictionary itself, so every other access to it must lock the same instance
        /// to be serialized with this one.
        /// </summary>
        public static bool TryGetValueSynchronized<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary, TKey key, out TValue value)
        {
            lock (dcDictionary) return dcDictionary.TryGetValue(key, out value);
        }

        public static void SetValueSynchronized<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary, TKey key, TValue value)
        {
            lock (dcDictionary) dcDictionary[key] = value;
        }

        /// <summary>
        /// Uses the element type's default equality; a HashSet keeps one null, so two nulls count
        /// as a duplicate.
        /// </summary>
        public static bool HasDuplicates<T>(IList<T> collection) { return new HashSet<T>(collection).Count != collection.Count; }
    }
}
