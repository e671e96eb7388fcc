/*
 * Maps node type names to image names and returns DefaultIcon for any type that has no entry.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.InstanceTree
{
    public class InstanceTreeNodeImagesDictionary : Dictionary<string, string>
    {
        private string m_defaultIcon;

        public string DefaultIcon
        {
            get { return m_defaultIcon; }
            set { m_defaultIcon = value; }
        }

        public InstanceTreeNodeImagesDictionary(string DefaultIcon)
        {
            m_defaultIcon = DefaultIcon;
        }

        public string GetNodeImage(string typeName)
        {
            if (ContainsKey(typeName))
                return this[typeName];

            return m_defaultIcon;
        }

        /// <summary>
        /// Keeps the first image registered for a type; later calls for the same type are ignored
        /// instead of throwing.
        /// </summary>
        public void TryAddImageName(string typeName, string imageName)
        {
            if (!ContainsKey(typeName))
                Add(typeName, imageName);
        }
    }
}
