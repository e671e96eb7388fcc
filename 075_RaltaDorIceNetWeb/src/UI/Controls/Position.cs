namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Defines the position of controls within a panel.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// None leaves the control without a position within the panel.
        /// </summary>
        None,
        Left,
        Right,
        FarRight
    }
}
