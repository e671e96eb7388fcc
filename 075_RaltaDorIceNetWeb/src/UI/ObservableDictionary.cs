using System;
using System.Collections;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Web.UI {
    /// <summary>
    /// A dictionary which fires <code>CollectionChanged</code> when an entry is added, replaced or removed
    /// (the dictionary counterpart of <see cref="GenericCollectionBase{T}"/>).
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue> {
        /// <summary>
        /// Keys and Values hand out the inner dictionary's own read-only collections, so they
        /// follow later changes. Nothing changed through them raises the event.
        /// </summary>
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

        /// <summary>
        /// Raised after every change.
        /// </summary>
        public event EventHandler CollectionChanged;

        private void FireCollectionChanged() {
            if (CollectionChanged != null) {
                CollectionChanged(this, EventArgs.Empty);
            }
        }

        public TValue this[TKey key] {
            get { return dictionary[key]; }
            set {
                // Fires on every set, whether the key is new, the old value is replaced or the
                // same value is stored again.
                dictionary[key] = value;
                FireCollectionChanged();
            }
        }

        public ICollection<TKey> Keys { get { return dictionary.Keys; } }

        public ICollection<TValue> Values { get { return dictionary.Values; } }

        public int Count { get { return dictionary.Count; } }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly { get { return false; } }

        public void Add(TKey key, TValue value) {
            // A duplicate key throws from the inner Add before the event, so listeners see no
            // change.
            dictionary.Add(key, value);
            FireCollectionChanged();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key) {
            bool removed = dictionary.Remove(key);
            // Removing a missing key raises no event.
            if (removed) {
                FireCollectionChanged();
            }
            return removed;
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) {
            // Removes only when both the key and the value match under the default comparers;
            // otherwise no event.
            bool removed = ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Remove(item);
            if (removed) {
                FireCollectionChanged();
            }
            return removed;
        }

        public void Clear() {
            dictionary.Clear();
            // Fires even when the dictionary was already empty.
            FireCollectionChanged();
        }

        public bool ContainsKey(TKey key) {
            return dictionary.ContainsKey(key);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) {
            return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);
        }

        public bool TryGetValue(TKey key, out TValue value) {
            return dictionary.TryGetValue(key, out value);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
            ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
            // Changing the dictionary while this enumerator is in use makes its next MoveNext
            // throw.
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return dictionary.GetEnumerator();
        }
    }
}
