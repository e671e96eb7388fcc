/*
 * Static helpers used across the library: a debug-log wrapper, fold, filter and convert loops over
 * collections, enum parsing and flag tests, hex and base64url conversion, dictionary access under
 * a lock, duplicate detection and an order-dependent collection hash. The methods hold no mutable
 * state and need no call order. The only chain is that GetCollectionFingerprint builds on
 * GetCollectionHashCode, which uses the two hash constants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using RaltaDor.IceNet.Core.Runtime;
using Encoding = System.Text.Encoding;

namespace RaltaDor.IceNet
{
    public static class CoreLog
    {
        /// <summary>
        /// Passes InvariantCulture as the format provider, so numbers in the message are formatted
        /// the same whatever the current thread culture is.
        /// </summary>
        public static void Log_DebugFormat(string format, params object[] args)
        {
            Log.DebugFormat(CultureInfo.InvariantCulture, format, args);
        }

        internal static readonly ILogger Log = qwqhmi.semqkr("ic.cl");
    }

    public static class Util
    {
        /// <summary>
        /// Seed and multiplier for GetCollectionHashCode.
        /// </summary>
        internal const int kHashSeed = 17;
        internal const int kHashFactor = 127;

        public delegate TARG ForEachAccumulator<TARG>(TARG intermediateResult, TARG nextItem);
        /// <summary>
        /// Left fold: the accumulator gets the running result and the next item, in enumeration
        /// order. An empty source returns startValue unchanged. For example, start 0 with (a, b)
        /// =&gt; a + b over {1, 2, 3} gives 1, then 3, then 6.
        /// </summary>
        public static TARG ForEachAccumulate<TARG>(IEnumerable<TARG> cnSource, TARG startValue, ForEachAccumulator<TARG> dAcc)
        {
            TARG intermediateResult = startValue;
            foreach (TARG val in cnSource)
            {
                intermediateResult = dAcc(intermediateResult, val);
            }
            return intermediateResult;
        }

        /// <summary>
        /// Converts every item and adds it to the caller's collection, which is returned as the
        /// same instance so calls can be chained.
        /// </summary>
        public static TDest ForEachCollect<TsrcItem, TDestItem, TDest>(IEnumerable<TsrcItem> cnSource, TDest cnTarget, Conversion<TsrcItem, TDestItem> dConversion)
            where TDest : ICollection<TDestItem>
        {
            foreach (TsrcItem itm in cnSource)
            {
                cnTarget.Add(dConversion(itm));
            }
            return cnTarget;
        }

        /// <summary>
        /// Adds only the items the predicate accepts to the given collection, which keeps whatever
        /// it already held.
        /// </summary>
        public static TDest ForEachCollect<TsrcItem, TDest>(IEnumerable<TsrcItem> cnSource, TDest cnTarget, Predicate<TsrcItem> dPredicate)
            where TDest : ICollection<TsrcItem>
        {
            foreach (TsrcItem itm in cnSource)
            {
                if (dPredicate(itm))
                {
                    cnTarget.Add(itm);
                }
            }
            return cnTarget;
        }

        /// <summary>
        /// Same filter, but the target holds a base type of the source items; the constraint
        /// TsrcItem : TDestItem lets each item be added without a cast.
        /// </summary>
        public static TDest ForEachCollect<TsrcItem, TDestItem, TDest>(IEnumerable<TsrcItem> cnSource, TDest cnTarget, Predicate<TsrcItem> dPredicate)
            where TsrcItem : TDestItem
            where TDest : ICollection<TDestItem>
        {
            foreach (TsrcItem itm in cnSource)
            {
                if (dPredicate(itm))
                {
                    cnTarget.Add(itm);
                }
            }
            return cnTarget;
        }

        /// <summary>
        /// Filters into a fresh collection made with the parameterless constructor, so the caller
        /// only names the collection type.
        /// </summary>
        public static TDest ForEachCollect<TsrcItem, TDest>(IEnumerable<TsrcItem> cnSource, Predicate<TsrcItem> dPredicate)
            where TDest : ICollection<TsrcItem>, new()
        {
            TDest cnRes = new TDest();
            foreach (TsrcItem itm in cnSource)
            {
                if (dPredicate(itm))
                {
                    cnRes.Add(itm);
                }
            }
            return cnRes;
        }

        public static TDest ForEachCollect<TsrcItem, TDestItem, TDest>(IEnumerable<TsrcItem> cnSource, Predicate<TsrcItem> dPredicate)
            where TsrcItem : TDestItem
            where TDest : ICollection<TDestItem>, new()
        {
            TDest cnRes = new TDest();
            foreach (TsrcItem itm in cnSource)
            {
                if (dPredicate(itm))
                {
                    cnRes.Add(itm);
                }
            }
            return cnRes;
        }

        /// <summary>
        /// A null reference counts as empty. Only the first MoveNext runs, so a lazy sequence is
        /// started but never fully enumerated.
        /// </summary>
        public static bool IsEmpty<T>(IEnumerable<T> enumerable)
        {
            return enumerable == null || !enumerable.GetEnumerator().MoveNext();
        }

        public static bool IsEmpty(IEnumerable enumerable)
        {
            return enumerable == null || !enumerable.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// The array is sized from Count and filled in enumeration order.
        /// </summary>
        public static TDest[] ToArray<TDest>(ICollection<TDest> src)
        {
            TDest[] array = new TDest[src.Count];
            int count = 0;
            foreach (TDest val in src)
            {
                array[count] = val;
                ++count;
            }
            return array;
        }

        public static TDest[] ToArray<TsrcItem, TDest>(ICollection<TsrcItem> src) 
            where TsrcItem : TDest
        {
            TDest[] array = new TDest[src.Count];
            int count = 0;
            foreach (TsrcItem val in src)
            {
                array[count] = val;
                ++count;
            }
            return array;
        }

        public delegate TDest Conversion<TsrcItem, TDest>(TsrcItem obj);
        /// <summary>
        /// Applies the conversion to each item in enumeration order; the array length comes from
        /// Count.
        /// </summary>
        public static TDest[] ToArray<TsrcItem, TDest>(ICollection<TsrcItem> cnSource, Conversion<TsrcItem, TDest> dConversion)
        {
            TDest[] array = new TDest[cnSource.Count];
            int i = 0;
            foreach (TsrcItem val in cnSource)
            {
                array[i++] = dConversion(val);
            }
            return array;
        }

        /// <summary>
        /// Returns a new array with all of aSource0 followed by all of aSource1. Neither argument
        /// may be null, because both lengths are read.
        /// </summary>
        public static T[] AppendToArray<T>(T[] aSource0, T[] aSource1)
        {
            T[] newArray = new T[aSource0.Length + aSource1.Length];
            Array.Copy(aSource0, 0, newArray, 0, aSource0.Length);
            Array.Copy(aSource1, 0, newArray, aSource0.Length, aSource1.Length);
            return newArray;
        }


        /// <summary>
        /// Converts a string into enum, or throws an exception.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"><paramref name="text"/> has zero length, pr it contains names of enums that are not <typeparamref name="T"/>, or that have different case.</exception>
        public static T ParseEnum<T>(string text, bool ignoreCase = false)
        {
            try
            {
                // Enum.Parse also accepts numeric text and comma-separated names.
                return (T)Enum.Parse(typeof(T), text, ignoreCase);
            }
            catch (ArgumentException ex)
            {
                // Catches ArgumentException and its subclasses, including the one for null text,
                // and adds the enum type name to the message. An OverflowException from a number
                // too large for the underlying type is not caught.
                throw new ArgumentException("Error parsing enum " + typeof(T).Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Returns enums TDest in the same textual representation as TSrc.
        /// This is "ordinal cast", meaning that there are no type checks performed; and the result is valid
        /// only for enums that have identical names.
        /// </summary>
        /// <typeparam name="TSrc"></typeparam>
        /// <typeparam name="TDest"></typeparam>
        /// <param name="src"></param>
        public static TDest ConvertEnum<TSrc, TDest>(TSrc src)
        {
            // The conversion goes through the name. A value with no name in TSrc prints as its
            // number, which Enum.Parse then reads as a numeric value of TDest.
            return (TDest)Enum.Parse(typeof(TDest), src.ToString());
        }

        /// <summary>
        /// Returns true if all bits of flag are set in value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="flag"></param>
        public static bool HasFlag<TEnum>(TEnum value, TEnum flag) where TEnum : struct
        {
            // Both values are converted to Int32 before masking. A zero flag always gives true,
            // because (v & 0) == 0.
            int iValue = Convert.ToInt32(value);
            int iFlag = Convert.ToInt32(flag); 
            return (iValue & iFlag) == iFlag;
        }

        public static bool InValueSet<TEnum>(TEnum value, params TEnum[] aValueSet) where TEnum : struct
        {
            // Uses the default equality of TEnum; an empty set gives false.
            return Array.IndexOf(aValueSet, value) >= 0;
        }


        public static string ByteArrayToHexString(byte[] aBytes)
        {
            return CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aBytes);
        }

        public static byte[] HexStringToByteArray(string hexString)
        {
            return CoreImpl.Base.StringUtil.ConvertHexStringToBinary(hexString);
        }

   
        public static string ByteArrayToBase64Url(byte[] aBytes)
        {
            // Standard base64 with padding removed and '+' and '/' swapped for '-' and '_'. For
            // example, bytes FB FF become "+/8=" and then "-_8".
            return Convert.ToBase64String(aBytes)
                .TrimEnd('=')
                .Replace('+', '-')
                .Replace('/', '_');
        }

        public static byte[] Base64UrlToByteArray(string base64UrlString)
        {
            var txt = base64UrlString
                .Replace('_', '/')
                .Replace('-', '+');

            // Padding is rebuilt from the length mod 4. "-_8" has length 3, so one '=' is added to
            // give "+/8=" again. A remainder of 1 cannot come from any byte count and is rejected.
            switch (txt.Length % 4)
            {
                case 2: txt += "=="; break;
                case 3: txt += "="; break;
                case 0: break;
                default: throw new ArgumentException("Invalid base64url string.", "base64url");
            }

            return Convert.FromBase64String(txt);
        }

        /// <summary>
        /// Returns the associated value in the dictionary, or defaultValue if not found.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dcDictionary"></param>
        /// <param name="key"></param>
        public static TValue GetValueOrDefault<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary,
                                                               TKey key, TValue defaultValue)
        {
            // Takes no lock, unlike the two helpers below.
            return dcDictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
        }

        /// <summary>
        /// Atomic get.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dcDictionary"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static bool DictionaryTryGetValue<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary,
                                                                 TKey key, out TValue value)
        {
            bool fSuccess = false;
            // Locks on the dictionary object itself. This is atomic only against code that locks
            // the same instance, as DictionarySetValue does.
            lock (dcDictionary)
            {
                fSuccess = dcDictionary.TryGetValue(key, out value);
            }
            return fSuccess;
        }

        /// <summary>
        /// Atomic set.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dcDictionary"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void DictionarySetValue<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary, TKey key, TValue value)
        {
            lock (dcDictionary)
            {
                // The indexer adds the key or replaces the value already stored for it.
                dcDictionary[key] = value;
            }
        }

        /// <summary>
        /// Checks whether any two items in list are equal.
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static bool HasDuplicates<TItem>(IList<TItem> collection)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            // Short lists are compared pairwise, without allocating a set. Six items take at most
            // 1+2+3+4+5 = 15 comparisons. Lists with zero or one item return false without any
            // comparison.
            if (collection.Count <= 6) // approx limit, not determinted by measurement
            {
                IEqualityComparer<TItem> eqCmp = EqualityComparer<TItem>.Default;
                int l = collection.Count;
                for (int i = 1; i < l; i++)
                {
                    for (int j = 0; j < i; j++)
                    {
                        if (eqCmp.Equals(collection[i], collection[j]))
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // HashSet.Add returns false for a value already present, so the scan stops at the
                // first repeat. Both branches use the default equality comparer.
                ISet<TItem> set = new HashSet<TItem>();
                foreach (var item in collection)
                {
                    if (!set.Add(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Computes a hash code for a collection of items.
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static int GetCollectionHashCode<TItem>(IEnumerable<TItem> collection)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            int hash = kHashSeed;
            foreach (TItem t in collection)
            {
                // Order matters, and overflow wraps because of unchecked. For the ints {1, 2}: 17
                // becomes 127*17+1 = 2160, then 127*2160+2 = 274322. For {2, 1}: 2161, then
                // 274448.
                hash = unchecked((kHashFactor * hash) + t.GetHashCode());
            }

            return hash;
        }

        public static string GetCollectionFingerprint(IEnumerable<string> collection)
        {
            // The cast to uint keeps the digits free of a minus sign; a hash of -1 gives
            // "h4294967295". An empty collection gives "h17".
            uint hash = (uint) GetCollectionHashCode(collection);

            return "h" + hash.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
