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
        Bold,
        // spellings of the BatchHub sites (017, 063)
        Caption = SubTitle,
        Heading = SubTitle,
        LabelStrong = Bold,
        Warning = Error,
    }
}
