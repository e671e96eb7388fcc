/*
 * Web control that shows the layouts of a report as radio buttons in a single group, with the
 * first one checked. When the report has no layouts, a single checked "default" button is shown.
 * Each button's ID is its layout name, so SelectedLayout finds the checked button and looks up the
 * layout by that ID. Report must be set before the Load event, because Load forces child control
 * creation.
 */
using System; 
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Reporting.UI.Controls
{
    public class ReportLayoutSelectControl : IceNetWebControl
    {
        private Report m_pReport;
        private List<RadioButton> m_radioButtons = new List<RadioButton>();

        public ReportLayoutSelectControl() : base()
        {
            // Building the child controls during Load means the buttons exist before postback
            // values are read from them.
            this.Load += new EventHandler(Page_Load);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            EnsureChildControls();
        }

        public Report Report
        {
            get { return m_pReport; }
            set { m_pReport = value; }
        }

        public Layout SelectedLayout
        {
            get { return m_pReport.GetLayout(GetSelectedLayoutName()); }
        }

        private string GetSelectedLayoutName()
        {
            foreach (RadioButton pButton in m_radioButtons)
            {
                if (pButton.Checked)
                {
                    // The button ID is the layout name, so it serves directly as the lookup key
                    // for GetLayout.
                    return pButton.ID;
                }
            }
            return null;
        }

        protected override void CreateChildControls()
        {
            // The layouts come from the reporting config, so the report's name must have a config
            // entry.
            Layout[] arLayouts = m_pReport.GetLayouts();
            if (arLayouts.Length > 0)
            {
                for (int i = 0; i < arLayouts.Length; i++)
                {
                    Layout layout = arLayouts[i];
                    RadioButton r = new RadioButton();
                    r.Text = layout.Description;
                    r.ID = layout.Name;
                    // The shared group name makes the buttons mutually exclusive.
                    r.GroupName = "layouts";
                    r.Checked = i == 0;
                    Controls.Add(r);
                    m_radioButtons.Add(r);
                    Controls.Add(new LiteralControl("<br/>"));
                }
            }
            else
            {
                // Without any layouts, a single checked button with ID "default" is shown.
                RadioButton r = new RadioButton();
                r.Text = "Default";
                r.ID = "default";
                r.GroupName = "layouts";
                r.Checked = true;
                m_radioButtons.Add(r);
                Controls.Add(r);
            }
        }
    }
}
