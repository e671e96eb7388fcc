namespace RaltaDor.IceNet.Domain.Development.Documentation
{
    /// <summary>
    /// Chart kinds known to the documentation; organization and package charts have object types
    /// but no value here.
    /// </summary>
    public enum ChartType
    {
        /// <summary>Corresponds to plugin "documentation" development chart-type enum value.</summary>
        ModelChart,
        /// <summary>Corresponds to plugin "documentation" development chart-type enum value.</summary>
        DataChart
    }
}
