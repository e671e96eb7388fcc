using System;
using Control = System.Web.UI.Control;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Reporting.UI
{
    /// <summary>
    /// Event data that ShowSelectLink handlers fill to configure one parameter row. The fields
    /// choose hidden-value mode, predefined values, a popup URL and a select menu manager.
    /// BuildSelectLink creates the link only when a manager has been set.
    /// </summary>
    public class ShowLinkEventArgs : EventArgs
    {
        ReportParam m_pReportParam;
        /// <summary>
        /// True means a separate read-only display box is shown next to the value box.
        /// </summary>
        public bool HiddenValueControl;
        public object PredefinedValue;
        public string PredefinedDisplayValue;
        /// <summary>
        /// When non-null, a popup picker link is added; the report and param query string is
        /// appended to it.
        /// </summary>
        public string Url;
        public DynamicEnumReportParamsSelectMenuManager SelectMenuManager;

        public ReportParam ReportParam
        {
            get { return m_pReportParam; }
        }

        public ShowLinkEventArgs(ReportParam pReportParam)
        {
            m_pReportParam = pReportParam;
        }

        /// <summary>
        /// Returns null without a manager. The value box always comes first, followed by the
        /// display box when one exists.
        /// </summary>
        internal SelectLink BuildSelectLink(TextBox pTextBoxValue, TextBox pTextBoxDisplayValue)
        {
            SelectLink ret = null;
            if (this.SelectMenuManager != null)
            {
                if (pTextBoxDisplayValue != null)
                {
                    ret = new SelectLink(new Control[] { pTextBoxValue, pTextBoxDisplayValue });
                }
                else
                {
                    ret = new SelectLink(new Control[] { pTextBoxValue });
                }
                ret.SelectMenuManager = SelectMenuManager;
            }
            return ret;
        }
    }
}
