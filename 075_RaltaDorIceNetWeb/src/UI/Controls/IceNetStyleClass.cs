namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Available style classes of WebControlBase class.
    /// </summary>
    public enum IceNetStyleClass
    {
        /// <summary>
        /// Each member names a style class applied to WebControlBase text.
        /// </summary>
        Normal,
        Title,
        SubTitle,
        Error,
        Italic,
        Bold
    }
}
