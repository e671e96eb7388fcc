using System;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Specifies the kind of reference to be created.
    /// </summary>
    [Obsolete("Use DHTML Tree in RaltaDor.IceNet.Web.Ajax.UI.Controls namespace instead.")]
    public enum ReferenceType
    {
        /// <summary>
        /// No link is made for the node.
        /// </summary>
        None,
        /// <summary>
        /// The node links by a plain address.
        /// </summary>
        Href,
        /// <summary>
        /// The node's click goes to a handler outside the tree.
        /// </summary>
        OuterHandler
    }

    /// <summary>
    /// Specifies display style of the tree.
    /// </summary>
    [Obsolete("Use DHTML Tree in RaltaDor.IceNet.Web.Ajax.UI.Controls namespace instead.")]
    public enum DhtmlTreeDisplayStyle
    {
        /// <summary>
        /// Plain tree drawing.
        /// </summary>
        Normal,
        /// <summary>
        /// Tree drawn with dotted connecting lines.
        /// </summary>
        Dotted
    }

    /// <summary>
    /// Represents information for the hyperlink tag for nodes in the tree.
    /// </summary>
    [Obsolete("Use DHTML Tree in RaltaDor.IceNet.Web.Ajax.UI.Controls namespace instead.")]
    public struct HyperLinkInfo
    {
        /// <summary>
        /// Specifies where to open hyperlink.
        /// </summary>
        public string Target;

        /// <summary>
        /// URL to open when hyperlink activated.
        /// </summary>
        public string Href;

        /// <summary>
        /// CSS class for the node's link tag.
        /// </summary>
        public string Class;
    }
}
