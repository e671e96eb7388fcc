/*
 * Image drawing modes with explicit, non-contiguous values (0, 2, 3, 5, 6, 7); no member has the
 * value 1 or 4.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region ImageStretchModes

    public enum ImageStretchMode
    {
        Normal = 0,
        Transparent = 2,
        Tile = 3,
        Horizontal = 5,
        Stretch = 6,
        ARGBImage = 7
    }

    #endregion ImageStretchModes
}
