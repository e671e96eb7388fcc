using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
    /// <summary>
    /// Collects a name and value and counts occurrences, then emits a combo item labelled "name
    /// [count]"; the count starts at 1, so a single occurrence reads "name [1]".
    /// </summary>
    public class DummyArray
    {
        private string m_name;
        private string m_value;
        private int m_pos;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Value</param>
        public DummyArray(string name, string value)
        {
            m_name = name;
            m_value = value;
            m_pos = 1;
        }
        /// <summary>
        /// Increase the count
        /// </summary>
        public void Increment()
        {
            m_pos++;
        }

        /// <summary>
        /// Convert to relation combo item
        /// </summary>
        public RelComboItem ConvertToRCI()
        {

            return new RelComboItem(m_value, m_name + " [" + m_pos.ToString() + "]");
        }
    }
}
