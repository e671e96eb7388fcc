using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Web.UI {
    /// <summary>
    /// A collection base which fires the custom event <code>CollectionChanged</code> when it's changed.
    /// </summary>
    /// <typeparam name="T">The type of list item.</typeparam>
    public class GenericCollectionBase<T> : List<T> {
        /// <summary>
        /// Internal, so only code in this assembly can subscribe to changes.
        /// </summary>
        internal event EventHandler CollectionChanged;

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public new T this[int index] {
            get { return base[index]; }
            set {
                // The event fires only after the base call succeeds; an out-of-range index throws
                // and no event is raised.
                base[index] = value;
                FireCollectionChanged();
            }
        }

        /// <summary>
        /// Adds an object to the end of the <see cref="T:System.Collections.Generic.List`1"></see>.
        /// </summary>
        /// <param name="item">The object to be added to the end of the <see cref="T:System.Collections.Generic.List`1"></see>. The value can be null reference (Nothing in Visual Basic) for reference types.</param>
        public new void Add(T item) {
            base.Add(item);
            // Every change raises exactly one event, even AddRange with many items.
            FireCollectionChanged();
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the <see cref="T:System.Collections.Generic.List`1"></see>.
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to the end of the <see cref="T:System.Collections.Generic.List`1"></see>. The collection itself cannot be null, but it can contain elements that are null references (Nothing in Visual Basic), if type <paramref name="T"/> is a reference type.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="collection"></paramref> is null.</exception>
        public new void AddRange(IEnumerable<T> collection) {
            // An empty collection still raises the event.
            base.AddRange(collection);
            FireCollectionChanged();
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.Generic.List`1"></see>.
        /// </summary>
        public new void Clear() {
            // Clearing an already empty list still raises the event.
            base.Clear();
            FireCollectionChanged();
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:System.Collections.Generic.List`1"></see> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
        /// <param name="item">The object to insert. The value can be null reference (Nothing in Visual Basic) for reference types.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"></paramref> is less than 0.-or-<paramref name="index"></paramref> is greater than <see cref="P:System.Collections.Generic.List`1.Count"></see>.</exception>
        public new void Insert(int index, T item) {
            base.Insert(index, item);
            FireCollectionChanged();
        }

        /// <summary>
        /// Inserts the elements of a collection into the <see cref="T:System.Collections.Generic.List`1"></see> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="collection">The collection whose elements should be inserted into the <see cref="T:System.Collections.Generic.List`1"></see>. The collection itself cannot be null, but it can contain elements that are null references (Nothing in Visual Basic), if type <paramref name="T"/> is a reference type.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="collection"></paramref> is null.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"></paramref> is less than 0.-or-<paramref name="index"></paramref> is greater than <see cref="P:System.Collections.Generic.List`1.Count"></see>.</exception>
        public new void InsertRange(int index, IEnumerable<T> collection) {
            base.InsertRange(index, collection);
            FireCollectionChanged();
        }

        /// <summary>
        /// Removes all the elements that match the conditions defined by the specified predicate.
        /// </summary>
        /// <param name="match">The <see cref="T:System.Predicate`1"></see> delegate that defines the conditions of the elements to remove.</param>
        /// <returns>
        /// The number of elements removed from the <see cref="T:System.Collections.Generic.List`1"></see>.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="match"></paramref> is null.</exception>
        public new int RemoveAll(Predicate<T> match) {
            // The event fires even when no element was removed.
            int removeCount = base.RemoveAll(match);
            FireCollectionChanged();
            return removeCount;
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="T:System.Collections.Generic.List`1"></see>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"></paramref> is less than 0.-or-<paramref name="index"></paramref> is equal to or greater than <see cref="P:System.Collections.Generic.List`1.Count"></see>.</exception>
        public new void RemoveAt(int index) {
            base.RemoveAt(index);
            FireCollectionChanged();
        }

        /// <summary>
        /// Removes a range of elements from the <see cref="T:System.Collections.Generic.List`1"></see>.
        /// </summary>
        /// <param name="index">The zero-based starting index of the range of elements to remove.</param>
        /// <param name="count">The number of elements to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"></paramref> is less than 0.-or-<paramref name="count"></paramref> is less than 0.</exception>
        /// <exception cref="T:System.ArgumentException"><paramref name="index"></paramref> and <paramref name="count"></paramref> do not denote a valid range of elements in the <see cref="T:System.Collections.Generic.List`1"></see>.</exception>
        public new void RemoveRange(int index, int count) {
            base.RemoveRange(index, count);
            FireCollectionChanged();
        }

        private void FireCollectionChanged() {
            // No subscribers means the change passes silently; handlers run synchronously on the
            // calling thread.
            if (CollectionChanged != null) {
                CollectionChanged(this, EventArgs.Empty);
            }
        }
    }
}
