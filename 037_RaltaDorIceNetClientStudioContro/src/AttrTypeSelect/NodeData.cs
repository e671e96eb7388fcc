/*
 * Pairs an untyped payload object with a NodeType tag so both travel together; either can be read
 * or replaced later through the properties.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.AttrTypeSelect
{
    public class NodeData
    {
        private object m_Data;
        private NodeType m_NodeType;

        /// <summary>
        /// Leaves Data null and NodeType at its type's default until the setters assign them.
        /// </summary>
        public NodeData() { }
        public NodeData(object data, NodeType nodeType)
        {
            this.m_Data = data;
            this.m_NodeType = nodeType;
        }
        public object Data { get => m_Data; set => m_Data = value; }
        public NodeType NodeType { get => m_NodeType; set => m_NodeType = value; }
    }
}
