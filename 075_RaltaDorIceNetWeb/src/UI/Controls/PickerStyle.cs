namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Defines how the current value of the control is displayed.
    /// </summary>
    public enum PickerStyle
    {
        /// <summary>
        /// Use a text box.
        /// </summary>
        TextBox,

        /// <summary>
        /// Use a label.
        /// </summary>
        Label
    }
}
