/*
 * The two axes along which a chart can be resized.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public enum ChartResize
    {
        Horizontal,
        Vertical
    }
}
