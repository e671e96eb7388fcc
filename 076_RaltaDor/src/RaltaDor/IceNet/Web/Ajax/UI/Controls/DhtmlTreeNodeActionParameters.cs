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
