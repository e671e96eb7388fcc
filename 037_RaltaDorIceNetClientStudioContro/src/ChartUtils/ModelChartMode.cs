/*
 * Model chart modes; Uml is zero and so the default value.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public enum ModelChartMode
    {
        Uml,
        IceNet
    }
}
