/*
 * Model chart consistency, constrained or not; Constrained is zero and so the default.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public enum ModelChartConsistencyMode
    {
        Constrained,
        Unconstrained
    }
}
