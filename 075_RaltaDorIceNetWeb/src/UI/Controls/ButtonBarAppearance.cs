namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Defines the appearance of the buttons in the table.
    /// </summary>
    public enum ButtonBarAppearance
    {
        /// <summary>
        /// The buttons are ordered vertically.
        /// </summary>
        Vertical,

        /// <summary>
        /// The buttons are ordered horizontally (side by side).
        /// </summary>
        Horizontal
    }
}
