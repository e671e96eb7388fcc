using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator
{
    /// <summary>
    /// Class is used as Tag to store data behind tree node.
    /// </summary>
    public class NodeData
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, until Data is set.
        /// </summary>
        private object m_Data = null;
        /// <summary>
        /// Unset, this holds the enum's default value, not necessarily NodeType.None.
        /// </summary>
        private NodeType m_NodeType;

        /// <summary>
        /// Creates NodeData
        /// </summary>
        public NodeData()
        {
        }

        /// <summary>
        /// Creates NodeData
        /// </summary>
        /// <param name="data">Object typed data</param>
        /// <param name="nodeType">Node type</param>
        public NodeData(object data, NodeType nodeType)
        {
            // Stored as given, with no null check; readers must cast Data according to NodeType.
            m_Data = data;
            m_NodeType = nodeType;
        }

        /// <summary>
        /// Gets or sets object typed value 
        /// which is under this node.
        /// </summary>
        public object Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        /// <summary>
        /// Gets or sets Node type
        /// </summary>
        public NodeType NodeType
        {
            get { return m_NodeType; }
            set { m_NodeType = value; }
        }
    }
}
