using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Web
{
    /// <summary>
    /// this class is an auxiliary data structure that allows us to access a collection to add/remove items, using a
    /// system's generic collection (faster access) memorized in a property. A SizeChanged event is raised whenever
    /// items are added, removed or cleared.
    /// </summary>
    public class GenericCollection<T> : ICollection<T>
    {
        /// <summary>
        /// event that is raise when a collection changes.
        /// </summary>
        internal event EventHandler SizeChanged;

        /// <summary>
        /// system's generic collection for fast access.
        /// </summary>
        private List<T> _items;

        internal GenericCollection()
        {
            // The constructor is internal, so only this assembly creates instances, and
            // SizeChanged has internal subscribers only.
            _items = new List<T>();
        }

        /// <summary>
        /// Replacing an element through the indexer keeps Count the same, so it raises no
        /// SizeChanged event.
        /// </summary>
        public T this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        /// <summary>
        /// Adds an object reference to the collection.
        /// </summary>
        /// <param name="item">The item being added.</param>
        public void Add(T item)
        {
           // The item goes to the underlying list before the event fires, so handlers already see
           // the new Count.
           _items.Add(item);

            // raise size changed event
            OnSizeChanged();
        }

        /// <summary>
        /// Clears the collection of all object references. Declared inherited from ICollection&lt;T&gt;
        /// </summary>
        public void Clear()
        {
            // SizeChanged fires even when the collection was already empty.
            _items.Clear();
            // raise size changed event
            OnSizeChanged();
        }

        /// <summary>
        /// Copies the all objects in the collection to the target array.
        /// </summary>
        /// <param name="array">The object array target</param>
        /// <exception cref="ArgumentNullException"><paramref name="array" /> is <see langword="null" />
        ///   .</exception>
        public void CopyTo(T[] array)
        {
            _items.CopyTo(array);
        }

        /// <summary>
        /// Copies the all objects in the collection to the target array, starting at the specified index.
        /// Declared inherited from ICollection&lt;T&gt;
        /// </summary>
        /// <param name="array">The object array target</param>
        /// <param name="index">The index in the target array at which copying begins</param>
        /// <exception cref="ArgumentNullException"><paramref name="array" /> is <see langword="null" />
        ///   .</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index" /> is negative.
        /// </exception>
        /// <exception cref="ArgumentException">The target array is too small.
        /// </exception>
        public void CopyTo(T[] array, int index)
        {
            _items.CopyTo(array, index);
        }

        /// <summary>
        /// Returns the current number of items in the collection.
        /// Declared inherited from ICollection&lt;T&gt;
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes an object reference from the collection.
        /// Declared inherited from ICollection&lt;T&gt;
        /// </summary>
        /// <param name="item">The object being removed.</param>
        /// <returns>true if an occurrence of the item was removed</returns>
        public bool Remove(T item)
        {
            // List.Remove drops only the first matching element and reports whether it removed one.
            bool returnValue = _items.Remove(item);
            if (returnValue)
                OnSizeChanged();
            return returnValue;
        }

        /// <summary>
        /// Returns an enumerator for use in foreach loops
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            // This walks the list by index rather than with the list's own enumerator. Adding or
            // removing during a foreach therefore does not throw, and Count is read again on every
            // step.
            for (int i = 0; i < _items.Count; i++)
            {
                yield return _items[i];
            }
        }

        /// <summary>
        /// Returns an enumerator for use in foreach loops
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic path uses List's enumerator, which throws if the list changes during
            // enumeration, unlike the generic path above.
            return _items.GetEnumerator();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        /// this method raises the SizeChanged event
        /// </summary>
        private void OnSizeChanged()
        {
            // With no subscribers the event field is null, so this check is what makes raising the
            // event safe.
            if (SizeChanged != null)
            {
                SizeChanged(this, new EventArgs());
            }
        }
    }
}
