using System;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Provides methods facilitating printable function support.
    /// </summary>
    public static class Printable
    {
        /// <summary>
        /// Returns a printable object for the item given.
        /// </summary>
        /// <typeparam name="T">
        /// Printable item type.
        /// </typeparam>
        /// <param name="item">
        /// An item which should be printed by calling <paramref name="dPrinter"/>.
        /// </param>
        /// <param name="dPrinter">
        /// A printer function to print the item.
        /// </param>
        /// <returns>
        /// A printable object.
        /// </returns>
        public static Printable<T> Make<T>(T item, Printable<T>.Print dPrinter)
        {
            // Exists so T is inferred from the arguments, which new Printable<T> cannot do.
            return new Printable<T>(item, dPrinter);
        }
    }

    /// <summary>
    /// Class allowing a generic printable object support.
    /// </summary>
    /// <remarks>
    /// Provides a custom ToString implementation based on the function specified.
    /// </remarks>
    /// <example>
    /// Console.WriteLine(Printable.Make(item, i => String.Format("&lt;item id={0}", i.Id)))
    /// </example>
    /// <typeparam name="T">Type of item wrapped.</typeparam>
    public class Printable<T>
    {
        /// <summary>
        /// The printing function.
        /// </summary>
        /// <param name="item">
        /// An item to print
        /// </param>
        /// <returns>
        /// A string representation of the item given.
        /// </returns>
        public delegate string Print(T item);

        private T item;
        /// <summary>
        /// Neither field is checked for null; a null printer only shows up as a failure when
        /// ToString is called.
        /// </summary>
        private Print dPrinter;

        /// <summary>
        /// Initializes a new printable object.
        /// </summary>
        /// <param name="item">An item to wrap.</param>
        /// <param name="dPrinter">A printing function the item printing calls.</param>
        public Printable(T item, Print dPrinter)
        {
            this.item = item;
            this.dPrinter = dPrinter;
        }

        /// <summary>
        /// Returns a string printed by the printing function.
        /// </summary>
        /// <returns>
        /// A string printed by the printing function.
        /// </returns>
        public override string ToString()
        {
            // The printer runs again on every call, so the text follows any change to a mutable
            // item, and any exception the printer throws passes straight to the caller.
            return dPrinter(item);
        }
    }
}
