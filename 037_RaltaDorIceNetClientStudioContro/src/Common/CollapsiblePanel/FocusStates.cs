/*
 * Focus states, either None or Mouse; None is the default value.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region Focus

    public enum FocusStates
    {
        None,
        Mouse
    }

    #endregion Focus
}
