namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Holds the character used to indicate required fields.
    /// </summary>
    public static class RequiredFieldIndicator
    {
        /// <summary>
        /// HTML markup, not plain text; it must be written to output unencoded or the span tags
        /// will show literally.
        /// </summary>
        public const string RequiredStarIndicator = "<span class=\"ice_text_error\">*</span>";
    }
}
