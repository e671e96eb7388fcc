namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Association type cardinality types
    /// </summary>
    public enum Cardinality
    {
        /// <summary>Corresponds development cardinality enum value.</summary>
        Aggregation,
        /// <summary>Corresponds development cardinality enum value.</summary>
        C1,
        /// <summary>Corresponds development cardinality enum value.</summary>
        C0_1,
        /// <summary>Corresponds development cardinality enum value.</summary>
        C0_n,
        /// <summary>Corresponds development cardinality enum value.</summary>
        C1_n
    }
}
