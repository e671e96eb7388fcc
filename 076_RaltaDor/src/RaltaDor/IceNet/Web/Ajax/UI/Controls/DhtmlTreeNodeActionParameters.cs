namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    public class DhtmlTreeNodeActionParameters
    {
        public DhtmlTreeControlSettings Settings = new DhtmlTreeControlSettings();

        public string ActionName;
        /// <summary>
        /// Node path of the tree node the requested action refers to.
        /// </summary>
        public string nodes;  // node path for requested tree-node access

        /// <summary>
        /// Separates the full ids of several nodes in <see cref="nodes"/>; the parts of a full id are URL-encoded, so
        /// the comma never occurs inside one.
        /// </summary>
        public const char c_nodeSeparator = ',';
    } 

    public class DhtmlTreeControlSettings
    {
        /// <summary>
        /// These settings carry the control configuration to the node-loading service along with
        /// each action.
        /// </summary>
        public IceNetAjaxAttributesCollection UserParams;
        
        public string MainFrameId, TreeId, TreeDisplayStyle;
        public string TreeNodeTarget, DhtmlTreeManagerIdentifier, PostBackClientHyperlink, PopupMenuManagerIdentifier;
    }

}
