using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Search
{
    /// <summary>
    /// Polozka zobrazujici textovy reprezentaci typu dotazu.
    /// </summary>
    public class QueryTypeItem
    {
        private AttrQueryType m_queryType;
        private string m_displayType;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public QueryTypeItem(AttrQueryType queryType, string displayType)
        {
            m_queryType = queryType;
            m_displayType = displayType;
        }

        /// <summary>
        /// Typ dotazu.
        /// </summary>
        public AttrQueryType QueryType
        {
            get
            {
                return m_queryType;
            }
        }

        /// <summary>
        /// Textová reprezentace typu dotazu.
        /// </summary>
        public override string ToString()
        {
            return m_displayType;
        }
    }
}
