using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class CollectionUtils
	{
		public delegate int MixedComparison<S, T>(S obj0, T obj1);
		public delegate T Conversion<S, T>(S obj);

		// Helper method for comparing an element of fixed, type known at compile time against an element
		// where the type is only known at runtime
		public static int CompareElements<S, T>(IEnumerable<S> pCollection0, IEnumerable<T> pCollection1, MixedComparison<S, T> dComparison)
		{
			if (pCollection0 == null)
				throw new ArgumentNullException("pCollection0");
			if (pCollection1 == null)
				throw new ArgumentNullException("pCollection1");
			if (dComparison == null)
				throw new ArgumentNullException("pCollectiondComparison");

			// The enumerators are not disposed here.
			IEnumerator<S> dEnumerator0 = pCollection0.GetEnumerator();
			IEnumerator<T> dEnumerator1 = pCollection1.GetEnumerator();

			while (true)
			{
				// Is any of the sequences at end?
				if (!dEnumerator0.MoveNext())
				{
					// First collection at end -> must return 1 except if both collections are also at end
					return dEnumerator1.MoveNext() ? 1 : 0;
				}

				// Reached only when the first sequence still has an element, so the first is
				// longer and -1 is returned.
				if (!dEnumerator1.MoveNext())
				{
					// Second collection at end -> we know that first collection is not at end
					return -1;
				}

				// Both collections haven't reached end yet, so compare current elements
				int nComparisonResult = dComparison(dEnumerator0.Current, dEnumerator1.Current);
				// Zero results continue to the next pair; equal sequences of equal length return
				// 0.
				if (nComparisonResult != 0)
					return nComparisonResult;
			}
		}

		// Convert any collection into another collection using the given conversion operator
		public static C Convert<S, T, C>(IEnumerable<S> cnSource, C cnTarget, Conversion<S, T> dConversion) where C : ICollection<T>
		{ return CollectionHelpers.Convert<S, T, C>(cnSource, cnTarget, obj => dConversion(obj)); }

		// Filter any collection using the given predicate
		public static C Filter<T, C>(IEnumerable<T> cnSource, C cnTarget, Predicate<T> dPredicate) where C : ICollection<T>
		{ return CollectionHelpers.Filter<T, C>(cnSource, cnTarget, dPredicate); }

		/// <summary>
		/// Predicate works on the source type S, and matches are added as the base type T.
		/// </summary>
		public static C Filter2<S, T, C>(IEnumerable<S> cnSource, C cnTarget, Predicate<S> dPredicate) where S : T where C : ICollection<T>
		{ return CollectionHelpers.Filter2<S, T, C>(cnSource, cnTarget, dPredicate); }

		public static C CreateFiltered<T, C>(IEnumerable<T> cnSource, Predicate<T> dPredicate) where C : ICollection<T>, new()
		{ return CollectionHelpers.CreateFiltered<T, C>(cnSource, dPredicate); }

		public static C CreateFiltered2<S, T, C>(IEnumerable<S> cnSource, Predicate<S> dPredicate) where S : T where C : ICollection<T>, new()
		{ return CollectionHelpers.CreateFiltered2<S, T, C>(cnSource, dPredicate); }

		public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
		{ return CollectionHelpers.IsNullOrEmpty<T>(enumerable); }

		public static bool IsNullOrEmpty(this IEnumerable enumerable)
		{ return CollectionHelpers.IsNullOrEmpty(enumerable); }

		// Create a standard array from a collection
		public static T[] ToArray<T>(ICollection<T> src)
		{ return CollectionHelpers.ToArray<T>(src); }

		// Create a standard array from a collection
		public static TgtT[] ToArray2<SrcT, TgtT>(ICollection<SrcT> src) where SrcT: TgtT
		{ return CollectionHelpers.ToArray2<SrcT, TgtT>(src); }

		// Create a standard array from a collection
		public static T[] ToArray<S, T>(ICollection<S> cnSource, Conversion<S, T> dConversion)
		{ return CollectionHelpers.ToArray<S, T>(cnSource, obj => dConversion(obj)); }

		// Enum parse, optionally case-insensitive; also callable as text.ParseEnum<T>()
		public static T ParseEnum<T>(this string text, bool ignoreCase = false)
		{ return CollectionHelpers.ParseEnum<T>(text, ignoreCase); }
		
		// Convert enum of type 'S' to enum of type 'T'
		public static T ConvertEnum<S, T>(S src)
		{
			// Maps by the name text of src, so both enums must share member names; an unmatched
			// name makes Enum.Parse throw.
			return (T)Enum.Parse(typeof(T), src.ToString());
		}

		// Are the bits of argument 2 part of argument 1
		public static bool IsFlagSet<T>(T value, T flag) where T : struct
		{ return CollectionHelpers.IsFlagSet<T>(value, flag); }

		// Check if value is part of set
		public static bool IsInSet<T>(T value, params T[] aValueSet) where T : struct
		{ return CollectionHelpers.IsInSet<T>(value, aValueSet); }

		// Convert a byte array to a uppercase hex string
		public static string ConvertToHexString(this byte[] aBytes)
		{ return CollectionHelpers.ConvertToHexString(aBytes); }

		// Convert a uppercase hex string to a byte array; also callable as hexString.ConvertFromHexString()
		public static byte[] ConvertFromHexString(this string hexString)
		{ return CollectionHelpers.ConvertFromHexString(hexString); }

		// Convert a byte array to an url compatible base64url string
		public static string ConvertToBase64UrlString(byte[] aBytes)
		{ return CollectionHelpers.ConvertToBase64UrlString(aBytes); }

		public static byte[] ConvertFromBase64UrlString(string base64UrlString)
		{ return CollectionHelpers.ConvertFromBase64UrlString(base64UrlString); }

		// Get a value from a dictionary or return a default value
		public static TValue GetValue<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary, TKey key, TValue defaultValue)
		{ return CollectionHelpers.GetValue<TKey, TValue>(dcDictionary, key, defaultValue); }

		// Get a value from a dictionary (thread-safe)
		public static bool TryGetValueSynchronized<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary, TKey key, out TValue value)
		{ return CollectionHelpers.TryGetValueSynchronized<TKey, TValue>(dcDictionary, key, out value); }

		// Set a dictionary value (thread-safe)
		public static void SetValueSynchronized<TKey, TValue>(IDictionary<TKey, TValue> dcDictionary, TKey key, TValue value)
		{ CollectionHelpers.SetValueSynchronized<TKey, TValue>(dcDictionary, key, value); }

		// Check if list contains duplicate values
		public static bool HasDuplicates<T>(IList<T> collection)
		{ return CollectionHelpers.HasDuplicates<T>(collection); }
	}
}
