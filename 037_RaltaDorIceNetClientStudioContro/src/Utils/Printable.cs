using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
    /// <summary>
    /// A wrapper-class providing a specialized ToString() method
    /// </summary>
    /// <typeparam name="T">Wrapped type</typeparam>
    public class Printable<T>
    {
        /// <summary>
        /// The item
        /// </summary>
        private T m_item;

        /// <summary>
        /// The ToString delegate
        /// </summary>
        private PrintMe m_dPrinter;

        /// <summary>
        /// ToString delegate
        /// </summary>
        /// <param name="item">Item to print</param>
        /// <returns>This item's string representation</returns>
        public delegate string PrintMe(T item);

        /// <summary>
        /// Standard CTOR
        /// </summary>
        /// <param name="item">Item to wrap</param>
        /// <param name="dPrinter">internally used ToString delegate</param>
        public Printable(T item, PrintMe dPrinter)
        {
            // The delegate is not checked here; a null printer only fails later, when ToString is
            // called.
            m_item = item;
            m_dPrinter = dPrinter;
        }

        /// <summary>
        /// Get the wrapped item
        /// </summary>
        public T Item
        {
            get
            {
                return m_item;
            }
        }

        /// <summary>
        /// Call internal monomorphic ToString delegate
        /// </summary>
        /// <returns>String representation</returns>
        public override string ToString()
        {
            // Controls such as combo boxes show ToString, so this delegate decides the visible
            // text while Item keeps the original object for lookups.
            return m_dPrinter(m_item);
        }
    }

    /// <summary>
    /// A static class to make printables
    /// </summary>
    public static class Printable
    {
        /// <summary>
        /// Utility function to construct a Printable
        /// </summary>
        /// <typeparam name="T">Wrapped type</typeparam>
        /// <param name="item">The item to be wrapped</param>
        /// <param name="dPrinter">internally used ToString delegate</param>
        /// <returns>A new Printable</returns>
        public static Printable<T> Make<T>(T item, Printable<T>.PrintMe dPrinter)
        {
            // A generic method lets T be inferred from the item, so callers need not spell out the
            // type as the constructor would require.
            return new Printable<T>(item, dPrinter);
        }
    }
}
