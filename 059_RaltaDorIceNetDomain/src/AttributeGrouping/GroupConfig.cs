/*
 * Holds the settings for one object type's attribute group. The object type name is fixed at
 * construction. The display name and an optional ordering priority can be changed afterward
 * through their setters.
 */
namespace RaltaDor.IceNet.Domain.AttributeGrouping
{
    public class GroupConfig
    {
        private string m_objTypeName;
        private string m_displayName;

        /// <summary>
        /// Приоритет группы
        /// </summary>
        private int? m_orderPriority;
        /// <summary>
        /// Stores all three arguments as given, with no checks, so null names and a null priority
        /// are kept as-is.
        /// </summary>
        public GroupConfig(string objTypeName, string displayName, int? orderPriority)
        {
            m_objTypeName = objTypeName;
            m_displayName = displayName;
            m_orderPriority = orderPriority;
        }

        /// <summary>
        /// The type name has no setter, so only the constructor sets it.
        /// </summary>
        public string ObjTypeName
        {
            get
            {
                return m_objTypeName;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_displayName;
            }
            set
            {
                m_displayName = value;
            }
        }

        public int? OrderPriority
        {
            get
            {
                return m_orderPriority;
            }
            set
            {
                m_orderPriority = value;
            }
        }
    }
}
