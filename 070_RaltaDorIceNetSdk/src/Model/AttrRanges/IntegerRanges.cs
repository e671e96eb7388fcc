namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
    /// <summary>
    /// Defines a range symbol
    /// </summary>
    public struct IntegerRangeSymbol
    {
        /// <summary>
        /// The range symbol is a comparison operator: "=", "<>", "<", ">", "<=", ">=".
        /// </summary>
        public string Symbol;

        /// <summary>
        /// The value to use in the range symbol.
        /// </summary>
        public long Value;
    }

    /// <summary>
    /// Defines a range interval
    /// </summary>
    public struct IntegerRangeInterval
    {
        /// <summary>
        /// The start of the interval
        /// </summary>
        public long StartValue;

        /// <summary>
        /// The end of the interval
        /// </summary>
        public long EndValue;
    }

    /// <summary>
    /// Defines a range step interval
    /// </summary>
    public struct IntegerRangeStepInterval
    {
        /// <summary>
        /// The start of the interval
        /// </summary>
        public long StartValue;

        /// <summary>
        /// The end of the interval
        /// </summary>
        public long EndValue;

        /// <summary>
        /// The increment
        /// </summary>
        public long Increment;
    }

    /// <summary>
    /// Defines a range open interval
    /// </summary>
    public struct IntegerRangeOpenInterval
    {
        /// <summary>
        /// The range is a comparison operator: "=", "<>", "<", ">", "<=", ">=".
        /// </summary>
        public string Operator;

        /// <summary>
        /// The value
        /// </summary>
        public long Value;

    }
}
