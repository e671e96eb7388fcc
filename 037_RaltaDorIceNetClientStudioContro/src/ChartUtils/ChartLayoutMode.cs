/*
 * Chart layout choices; Hierarchical is an alias with the same value as Hierarchic, so the two
 * compare equal.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public enum ChartLayoutMode
    {
        Default,
        Hierarchic,
        Orthogonal,
        Symmetric,
        Tree,
        // the SmartClient's spelling
        Hierarchical = Hierarchic
    }
}
