using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Read-only dictionary over four members a subclass supplies (Count, ContainsKey,
    /// TryGetValue, GetEnumerator); changing it throws NotSupportedException.
    /// </summary>
    public abstract class IDictionaryWrapper<TKey, TValue> : IDictionary<TKey, TValue>
    {
        public abstract int Count { get; }
        public abstract bool ContainsKey(TKey key);
        public abstract bool TryGetValue(TKey key, out TValue value);
        public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                // A missing key throws KeyNotFoundException, as Dictionary does.
                if (!TryGetValue(key, out value)) throw new KeyNotFoundException();
                return value;
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Keys and Values build a new list on each call by walking every entry; later changes to
        /// the source do not show in it.
        /// </summary>
        public ICollection<TKey> Keys { get { return this.Select(p => p.Key).ToList(); } }
        public ICollection<TValue> Values { get { return this.Select(p => p.Value).ToList(); } }
        public bool IsReadOnly { get { return true; } }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            // Both the key and the value must match; values are compared with the default equality
            // comparer.
            return TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
        }

        /// <summary>
        /// Enumerates every entry first; List.CopyTo throws if the array is too small from
        /// arrayIndex.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { this.ToList().CopyTo(array, arrayIndex); }

        public void Add(TKey key, TValue value) { throw new NotSupportedException(); }
        public void Add(KeyValuePair<TKey, TValue> item) { throw new NotSupportedException(); }
        public bool Remove(TKey key) { throw new NotSupportedException(); }
        public bool Remove(KeyValuePair<TKey, TValue> item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
