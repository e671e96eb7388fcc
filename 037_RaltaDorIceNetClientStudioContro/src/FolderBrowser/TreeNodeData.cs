/*
 * Payload attached to a folder-browser tree node, holding its node type and element data plus
 * relation and folder fields that both constructors start as empty strings and
 * RelDirection.Undefined.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser
{
    public class TreeNodeData
    {
        public TreeNodeType NodeType;
        public object ElementData;
        public string LastFolderId;
        public RelDirection RelDirection;
        public string SourceNodeId;

        public TreeNodeData(object elementData, TreeNodeType nodeType)
        {
            NodeType = nodeType;
            ElementData = elementData;
            SourceNodeId = "";
            LastFolderId = "";
            RelDirection = RelDirection.Undefined;
        }

        /// <summary>
        /// For nodes that carry no element data; ElementData stays null.
        /// </summary>
        public TreeNodeData(TreeNodeType nodeType)
        {
            NodeType = nodeType;
            ElementData = null;
            SourceNodeId = "";
            LastFolderId = "";
            RelDirection = RelDirection.Undefined;
        }
    }
}
