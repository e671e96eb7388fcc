namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
    /// <summary>
    /// Defines a range symbol
    /// </summary>
    public struct RealRangeSymbol
    {
        /// <summary>
        /// The range symbol is a comparison operator: "=", "<>", "<", ">", "<=", ">=".
        /// </summary>
        public string Symbol;

        /// <summary>
        /// The value to use in the range symbol.
        /// </summary>
        public double Value;
    }
    /// <summary>
    /// Defines a range interval
    /// </summary>
    public struct RealRangeInterval
    {
        /// <summary>
        /// The start of the interval
        /// </summary>
        public double StartValue;

        /// <summary>
        /// The end of the interval
        /// </summary>
        public double EndValue;
    }

    /// <summary>
    /// Defines a range step interval
    /// </summary>
    public struct RealRangeStepInterval
    {
        /// <summary>
        /// The start of the interval
        /// </summary>
        public double StartValue;

        /// <summary>
        /// The end of the interval
        /// </summary>
        public double EndValue;

        /// <summary>
        /// The increment
        /// </summary>
        public double Increment;
    }

    /// <summary>
    /// Defines a range open interval
    /// </summary>
    public struct RealRangeOpenInterval
    {
        /// <summary>
        /// The range is a comparison operator: "=", "<>", "<", ">", "<=", ">=".
        /// </summary>
        public string Operator;

        /// <summary>
        /// The value
        /// </summary>
        public double Value;
    }
}
