/*
 * Carries the data a select menu builder needs for one report parameter: the target menu, the
 * ReportParam, and the predefined value and display text. DynamicEnumReportParamsSelectMenuManager
 * builds it from select-link attributes that the extender stored. A missing predefined value
 * therefore arrives as an empty string, not null.
 */
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;

namespace RaltaDor.IceNet.Domain.Reporting.UI
{
    public class DynamicEnumReportParamsControlEventArgs : BasicBuildSelectEventArgs
    {
        private ReportParam m_pReportParam;
        private string m_predefinedDisplayValue;
        private string m_predefinedValue;

        public DynamicEnumReportParamsControlEventArgs(
            SelectMenu pSelectMenu,
            ReportParam pReportParam,
            string predefinedValue,
            string predefinedDisplayValue)
            : base(pSelectMenu)
        {
            m_pReportParam = pReportParam;
            m_predefinedValue = predefinedValue;
            m_predefinedDisplayValue = predefinedDisplayValue;
        }

        public string PredefinedDisplayValue
        {
            get { return m_predefinedDisplayValue; }
        }

        public string PredefinedValue
        {
            get { return m_predefinedValue; }
        }

        public ReportParam ReportParam
        {
            get { return m_pReportParam; }
        }
    }
}
