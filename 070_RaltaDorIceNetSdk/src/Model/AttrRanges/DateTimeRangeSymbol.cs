using System;

namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
    /// <summary>
    /// Defines a range symbol
    /// </summary>
    public struct DateTimeRangeSymbol
    {
        /// <summary>
        /// The range symbol is a comparison operator: "=", "<>", "<", ">", "<=", ">=".
        /// </summary>
        public string Symbol;

        /// <summary>
        /// The value to use in the range symbol.
        /// </summary>
        public DateTime Value;
    }
}
