namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Specifies the permissible styles of tab strip items.
    /// </summary>
    public enum TabStripItemStyle
    {
        /// <summary>
        /// Default is the ordinary style; Special marks an item that is styled differently.
        /// </summary>
        Default,
        Special
    }
}
