/*
 * Pairs an arbitrary data object with a NodeType. The constructor sets both at once, the
 * properties set them one at a time, and the parameterless constructor leaves both at their
 * defaults.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes
{
    public class NodeData
    {
        private object m_Data;

        private NodeType m_NodeType;

        public NodeData()
        {
        }

        public NodeData(object data, NodeType nodeType)
        {
            m_Data = data;
            m_NodeType = nodeType;
        }

        public object Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public NodeType NodeType
        {
            get { return m_NodeType; }
            set { m_NodeType = value; }
        }
    }
}
