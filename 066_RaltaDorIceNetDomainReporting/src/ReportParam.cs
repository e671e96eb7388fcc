/*
 * Describes one input parameter of a report: its name, display text, value type, whether it is
 * optional, whether it is a list, and the report that owns it. Report.GetParam matches parameters
 * by Name. DynamicEnumReportParamsControlExtender reads Optional to decide on a required
 * validator. It also reads Name and Report.Name into select-link attributes and picker URLs.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Reporting
{
    public class ReportParam
    {
        private string m_name;
        private string m_displayName;
        private string m_description;
        private AttrValueType m_type;
        private bool m_optional;
        private bool m_isList = false;
        private Report m_pReport;

        /// <summary>
        /// These public fields have no default logic; the code that builds the parameter sets them
        /// directly.
        /// </summary>
        public ReportParamItemType ItemType;
        public ReportParamFieldType FieldType;
        public string TypeName;
        public string AttrDefDeclTypeName;
        public string AttrDefName;
        public string Category;

        public Report Report
        {
            get { return m_pReport; }
        }

        /// <summary>
        /// Sets only the owner; all other values are filled in through properties.
        /// </summary>
        public ReportParam(Report pReport)
        {
            m_pReport = pReport;
        }

        /// <summary>
        /// Name is not set here, so GetParam cannot find this parameter until Name is assigned.
        /// </summary>
        internal ReportParam(Report pReport, string displayName, AttrValueType type, string description, bool optional)
        {
            m_displayName = displayName;
            m_type = type;
            m_description = description;
            m_optional = optional;
            m_pReport = pReport;
        }

        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

		public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public AttrValueType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public bool Optional
        {
            get { return m_optional; }
            set { m_optional = value; }
        }

         public bool IsList
        {
            get { return m_isList; }
            set { m_isList = value; }
        }
    }
}
