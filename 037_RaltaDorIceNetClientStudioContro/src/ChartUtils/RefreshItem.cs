/*
 * Chart parts to refresh; implicit values run from Texts at 0 to All at 5.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    internal enum RefreshItem
    {
        Texts,
        Properties,
        Images,

        Colors,
        Offline,
        All
    }
}
