/*
 * Stores a set of distinct items as the keys of a Dictionary whose values all point to one shared
 * marker object, so membership, add and remove are dictionary key operations. Set algebra is
 * offered as operators (union, intersection, difference, symmetric difference), and each builds
 * and returns a new set without changing either operand. Each method that takes an IEnumerable
 * first copies the argument into a temporary set and then applies the matching operator. The
 * comparison operators read sets as subsets, and equality is built from an equal count plus a
 * subset test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UniqueSet<TItem> : ICollection<TItem>, ICollection
{
    // We wish to save memory for all sets: we avoid allocating
    // an entire object for each dummy value and use one object for all
    // instances of the set.

    private class Marker
    {
    };
    static Marker DummyValueObject = new Marker();
    Dictionary<TItem, Marker> data;
    public UniqueSet()
    {
        data = new Dictionary<TItem, Marker>();
    }
    /// <summary>
    /// Only this constructor and the copy constructor set a comparer; the other constructors, and
    /// the results of every operator except union, use the default comparer for TItem.
    /// </summary>
    public UniqueSet(IEqualityComparer<TItem> comparer)
    {
        data = new Dictionary<TItem, Marker>(comparer);
    }
    public UniqueSet(int capacity)
    {
        data = new Dictionary<TItem, Marker>(capacity);
    }
    public UniqueSet(UniqueSet<TItem> original)
    {
        // copy efficiently
        data = new Dictionary<TItem, Marker>(original.data, original.data.Comparer);
    }
    /// <summary>
    /// Duplicates in the input collapse through Add, so {1, 1, 2} gives a set with Count 2.
    /// </summary>
    public UniqueSet(IEnumerable<TItem> original)
    {
        data = new Dictionary<TItem, Marker>();
        AddRange(original);
    }
    public int Count
    {
        get { return data.Count; }
    }
    public void Add(TItem item)
    {
        // replace any existing value
        data[item] = DummyValueObject;
    }
    public void AddRange(IEnumerable<TItem> range)
    {
        foreach (TItem item in range)
        {
            Add(item);
        }
    }
    public UniqueSet<TOutput> ConvertAll<TOutput>(Converter<TItem, TOutput> converter)
    {
        // The capacity is only a starting size: the converter may map distinct items to equal
        // outputs, so x => x % 2 on {1, 2, 3} gives {1, 0} with Count 2.
        UniqueSet<TOutput> h = new UniqueSet<TOutput>(Count);
        foreach (TItem item in this)
        {
            h.Add(converter(item));
        }
        return h;
    }
    /// <summary>
    /// Stops at the first item that fails the predicate and returns true for an empty set.
    /// </summary>
    public bool TrueForAll(Predicate<TItem> predicate)
    {
        foreach (TItem item in this)
        {
            if (!predicate(item))
                return false;
        }
        return true;
    }
    public UniqueSet<TItem> Filter(Predicate<TItem> predicate)
    {
        UniqueSet<TItem> h = new UniqueSet<TItem>();
        foreach (TItem item in this)
        {
            if (predicate(item))
            {
                h.Add(item);
            }
        }
        return h;
    }
    public void ForEach(Action<TItem> action)
    {
        foreach (TItem item in this)
        {
            action(item);
        }
    }
    public void Clear()
    {
        data.Clear();
    }
    public bool Contains(TItem item)
    {
        return data.ContainsKey(item);
    }
    /// <summary>
    /// Items are written in the order the dictionary enumerates its keys.
    /// </summary>
    public void CopyTo(TItem[] array, int index)
    {
        data.Keys.CopyTo(array, index);
    }
    /// <summary>
    /// Removes an element from the set and returns whether
    /// the element existed.
    /// </summary>
    public bool Remove(TItem item)
    {
        return data.Remove(item);
    }
    #region ICollection< T > implementation
    public IEnumerator<TItem> GetEnumerator()
    {
        return data.Keys.GetEnumerator();
    }
    public bool IsReadOnly { get { return false; } }
    #endregion
    #region Additional set operators from
    // http://mathworld.wolfram.com/topics/SetTheory.html

    public static UniqueSet<TItem> operator |(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        // Union starts from a copy of a, so the result keeps a's comparer, then adds b's items,
        // which Add ignores if they are already present.
        UniqueSet<TItem> newSet = new UniqueSet<TItem>(a);
        newSet.AddRange(b);
        return newSet;
    }
    public UniqueSet<TItem> ItemsInEitherSetIn(IEnumerable<TItem> b)
    {
        return this | new UniqueSet<TItem>(b);
    }
    public static UniqueSet<TItem> operator &(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        // Intersection keeps the items of a that b's Contains accepts, so the test uses b's
        // comparer.
        UniqueSet<TItem> newSet = new UniqueSet<TItem>();
        foreach (TItem item in a)
        {
            if (b.Contains(item))
            {
                newSet.Add(item);
            }
        }
        return newSet;
    }
    public UniqueSet<TItem> ItemsInBothSetsIn(IEnumerable<TItem> b)
    {
        return this & new UniqueSet<TItem>(b);
    }
    public static UniqueSet<TItem> operator -(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        UniqueSet<TItem> newSet = new UniqueSet<TItem>();
        foreach (TItem item in a)
        {
            if (!b.Contains(item))
            {
                newSet.Add(item);
            }
        }
        return newSet;
    }
    public UniqueSet<TItem> Except(IEnumerable<TItem> b)
    {
        return this - new UniqueSet<TItem>(b);
    }
    public static UniqueSet<TItem> operator ^(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        // Symmetric difference collects the items of a missing from b, then the items of b missing
        // from a: {1, 2} ^ {2, 3} gives {1, 3}.
        UniqueSet<TItem> newSet = new UniqueSet<TItem>();
        foreach (TItem item in a)
        {
            if (!b.Contains(item))
            {
                newSet.Add(item);
            }
        }
        foreach (TItem item in b)
        {
            if (!a.Contains(item))
            {
                newSet.Add(item);
            }
        }
        return newSet;
    }
    public UniqueSet<TItem> SymmetricExcept(IEnumerable<TItem> b)
    {
        return this ^ new UniqueSet<TItem>(b);
    }
    public static UniqueSet<TItem> Empty
    {
        // Returns a new instance on each access, so a caller that adds to it does not change any
        // other set.
        get { return new UniqueSet<TItem>(0); }
    }
    public static bool operator <(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        // Proper subset needs fewer items and every item in b: {1} < {1, 2} is true, while {1, 2}
        // < {1, 2} is false because the counts match.
        return (a.Count < b.Count) && (a <= b);
    }
    public static bool operator <=(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        foreach (TItem item in a)
        {
            if (!b.Contains(item))
            {
                return false;
            }
        }
        return true;
    }
    public static bool operator ==(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        if (ReferenceEquals(a, b)) return true;
        // The casts to object compare references directly and keep this test from calling the
        // overloaded operator again.
        if ((object)a == null || (object)b == null) return false;
        // With equal counts and a contained in b, the two sets hold the same items.
        return (a.Count == b.Count) && (a <= b);
    }
    public static bool operator >(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        return b < a;
    }
    public static bool operator >=(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        return b <= a;
    }
    public static bool operator !=(UniqueSet<TItem> a, UniqueSet<TItem> b)
    {
        return !(a == b);
    }
    public override bool Equals(Object obj)
    {
        UniqueSet<TItem> a = this;
        UniqueSet<TItem> b = obj as UniqueSet<TItem>;
        // This comparison goes through the overloaded ==, which returns false when obj is null or
        // is not a UniqueSet of the same item type.
        if (b == null) return false;
        return (a == b);
    }
    public override int GetHashCode()
    {
        // XOR of item hashes does not depend on enumeration order, so sets that are equal under ==
        // get the same hash; for int items {1, 2} gives 1 ^ 2 = 3, and an empty set gives 0.
        int hash = 0;
        foreach (TItem item in this)
        {
            hash = hash ^ item.GetHashCode();
        }
        return hash;
    }


    #endregion
    #region Explicit ICollection implementation
    /// <summary>
    /// The non-generic ICollection members all forward to the dictionary's key collection.
    /// </summary>
    void ICollection.CopyTo(Array array, int arrayIndex)
    {
        ((ICollection)data.Keys).CopyTo(array, arrayIndex);
    }
    object ICollection.SyncRoot
    {
        get { return ((ICollection)data.Keys).SyncRoot; }
    }
    bool ICollection.IsSynchronized
    {
        get { return ((ICollection)data.Keys).IsSynchronized; }
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return ((ICollection)data.Keys).GetEnumerator();
    }
    #endregion
}
