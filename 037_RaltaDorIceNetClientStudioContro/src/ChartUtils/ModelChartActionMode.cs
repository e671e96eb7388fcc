/*
 * Action modes for the model chart; Empty is zero and so the default.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public enum ModelChartActionMode
    {
        Empty,
        RelType,
        Inherit,
        ObjType
    }
}
