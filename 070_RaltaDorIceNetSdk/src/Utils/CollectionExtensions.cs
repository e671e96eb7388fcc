/*
 * Extension methods for sequences and lists: converting items into a target collection through
 * CollectionHelpers, keeping the first item for each key, picking the item with the largest or
 * smallest key, shuffling a list in place or yielding a shuffled copy lazily, and wrapping one
 * item as a sequence. The public DistinctBy overloads check their arguments right away and then
 * hand off to a private iterator. This means a null argument throws at the call, not at the first
 * enumeration. MaxBy and MinBy read the source once and throw on an empty source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// Extension form of <see cref="CollectionUtils.Convert{S, T, C}"/>: adds the converted items
		/// to the target collection and returns it.
		/// </summary>
		public static C Convert<S, T, C>(this IEnumerable<S> cnSource, C cnTarget, Func<S, T> dConversion) where C : ICollection<T>
		{
			return CollectionHelpers.Convert<S, T, C>(cnSource, cnTarget, dConversion);
		}

		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (keySelector == null)
			{
				throw new ArgumentNullException("keySelector");
			}
			// A null comparer is passed on, and the implementation replaces it with
			// EqualityComparer<TKey>.Default.
			return source.DistinctBy(keySelector, null);
		}

		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> keyComparer)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (keySelector == null)
			{
				throw new ArgumentNullException("keySelector");
			}
			return source.DistinctByImplementation(keySelector, keyComparer);
		}

		/// <summary>
		/// This is an iterator, so nothing runs until the result is enumerated, and each new
		/// enumeration starts with an empty key set. Of the items that share a key, only the first
		/// one met is yielded. For example, the keys a, b, a, c yield the items at positions 0, 1
		/// and 3.
		/// </summary>
		private static IEnumerable<TSource> DistinctByImplementation<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> keyComparer)
		{
			if (keyComparer == null)
			{
				keyComparer = EqualityComparer<TKey>.Default;
			}
			HashSet<TKey> hashSet = new HashSet<TKey>(keyComparer);
			using (IEnumerator<TSource> enumerator = source.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TSource tsource = enumerator.Current;
					TKey item = keySelector(tsource);
					if (hashSet.Add(item))
					{
						yield return tsource;
					}
				}
			}
		}

		/// <summary>
		/// The result for a tie is decided by the strict comparison in the overload below.
		/// </summary>
		public static SourceType MaxBy<SourceType, KeyType>(this IEnumerable<SourceType> source, Func<SourceType, KeyType> keySelector)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (keySelector == null)
			{
				throw new ArgumentNullException("keySelector");
			}
			return source.MaxBy(keySelector, Comparer<KeyType>.Default);
		}

		public static SourceType MaxBy<SourceType, KeyType>(this IEnumerable<SourceType> source, Func<SourceType, KeyType> keySelector, IComparer<KeyType> keyComparer)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (keySelector == null)
			{
				throw new ArgumentNullException("keySelector");
			}
			if (keyComparer == null)
			{
				keyComparer = Comparer<KeyType>.Default;
			}
			SourceType sourceType;
			using (IEnumerator<SourceType> enumerator = source.GetEnumerator())
			{
				// The first item sets the starting best key, so an empty source has no result and
				// throws.
				if (!enumerator.MoveNext())
				{
					throw new InvalidOperationException("source cannot be empty");
				}
				SourceType sourceType2 = enumerator.Current;
				KeyType keyType = keySelector(sourceType2);
				while (enumerator.MoveNext())
				{
					KeyType keyType2 = keySelector(enumerator.Current);
					// The comparison is strict (> 0), so on a tie the earlier item is kept. For
					// the keys 3, 7, 7 the item returned is the first 7.
					if (keyComparer.Compare(keyType2, keyType) > 0)
					{
						sourceType2 = enumerator.Current;
						keyType = keyType2;
					}
				}
				sourceType = sourceType2;
			}
			return sourceType;
		}

		public static SourceType MinBy<SourceType, KeyType>(this IEnumerable<SourceType> source, Func<SourceType, KeyType> keySelector)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (keySelector == null)
			{
				throw new ArgumentNullException("keySelector");
			}
			return source.MinBy(keySelector, Comparer<KeyType>.Default);
		}

		public static SourceType MinBy<SourceType, KeyType>(this IEnumerable<SourceType> source, Func<SourceType, KeyType> keySelector, IComparer<KeyType> keyComparer)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (keySelector == null)
			{
				throw new ArgumentNullException("keySelector");
			}
			if (keyComparer == null)
			{
				keyComparer = Comparer<KeyType>.Default;
			}
			SourceType sourceType;
			using (IEnumerator<SourceType> enumerator = source.GetEnumerator())
			{
				if (!enumerator.MoveNext())
				{
					throw new InvalidOperationException("source cannot be empty");
				}
				SourceType sourceType2 = enumerator.Current;
				KeyType keyType = keySelector(sourceType2);
				while (enumerator.MoveNext())
				{
					KeyType keyType2 = keySelector(enumerator.Current);
					// The comparison is strict (< 0), so the earliest item with the smallest key
					// is returned. For the keys 5, 2, 2 the item returned is the first 2.
					if (keyComparer.Compare(keyType2, keyType) < 0)
					{
						sourceType2 = enumerator.Current;
						keyType = keyType2;
					}
				}
				sourceType = sourceType2;
			}
			return sourceType;
		}


		// Shuffle the list.
		public static void Shuffle<T>(this IList<T> list)
		{
			list.Shuffle(new Random());
		}

		// Shuffle in-place using the Fisher-Yates algorithm
		public static void Shuffle<T>(this IList<T> list, Random rng)
		{
			// Lists with 0 or 1 items are left unchanged because the loop needs n > 1.
			int n = list.Count;
			while (n > 1)
			{
				n--;
				// The index is drawn from [0, n], which includes n itself, so an item may stay in
				// its place. Each slot from n upward holds its final value after the swap.
				int index = rng.Next(n + 1);
				T value = list[index];
				list[index] = list[n];
				list[n] = value;
			}
		}

		// Shuffle by enumerating source and performing Fisher-Yates
		// shuffle on the copy.
		public static IEnumerable<T> Shuffled<T>(this IEnumerable<T> source, Random rng)
		{
			// The source is copied only when enumeration starts, and the caller's collection is
			// never reordered.
			var buffer = source.ToArray();
			for (var i = buffer.Length - 1; i >= 0; i--)
			{
				var swapIndex = rng.Next(i + 1);
				// The chosen item is yielded at once. Its slot is then filled with buffer[i],
				// which is the last not-yet-yielded item. Because i only goes down, buffer[i]
				// never needs to be written back.
				yield return buffer[swapIndex];
				buffer[swapIndex] = buffer[i];
			}
		}

		// Turn a single item into an enumerable sequence
		public static IEnumerable<T> Yield<T>(this T item)
		{
			// The result is always a sequence of exactly one element, even when item is null.
			yield return item;
		}
	}
}
