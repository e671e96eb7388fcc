using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    /// <summary>
    /// The tool bar of the organization chart: move mode or party mode (drawing memberships), like
    /// the model chart's tool bar.
    /// </summary>
    internal class OrganizationChartToolBar : ToolStrip
    {
        private readonly OrganizationChartControl m_pChartControl;
        private readonly ToolStripButton m_pBcMoveMode;
        private readonly ToolStripButton m_pBcPartyMode;
        private OrganizationChartActionMode m_actionMode = OrganizationChartActionMode.Empty;
        private bool m_updatingActionMode = false;

        internal event EventHandler ModeSelectionChanged = null;

        internal OrganizationChartToolBar(OrganizationChartControl pChartControl)
        {
            m_pChartControl = pChartControl;

            m_pBcMoveMode = new ToolStripButton(CImageHelper.GetImage("Chart-MoveMode"));
            m_pBcMoveMode.CheckOnClick = true;
            m_pBcMoveMode.CheckedChanged += (s, e) => ModeButtonChanged(m_pBcMoveMode, OrganizationChartActionMode.Empty);
            m_pBcMoveMode.ToolTipText = CL10nHelper.L10n("ToolTip.MoveMode");
            Items.Add(m_pBcMoveMode);

            m_pBcPartyMode = new ToolStripButton(CImageHelper.GetImage("Chart-RelationTypeMode"));
            m_pBcPartyMode.CheckOnClick = true;
            m_pBcPartyMode.CheckedChanged += (s, e) => ModeButtonChanged(m_pBcPartyMode, OrganizationChartActionMode.Party);
            m_pBcPartyMode.ToolTipText = CL10nHelper.L10n("ToolTip.RelTypeMode");
            Items.Add(m_pBcPartyMode);

            ActionMode = OrganizationChartActionMode.Empty;
        }

        internal OrganizationChartActionMode ActionMode
        {
            get { return m_actionMode; }
            set
            {
                m_actionMode = value;
                m_updatingActionMode = true;
                m_pBcMoveMode.Checked = value == OrganizationChartActionMode.Empty;
                m_pBcPartyMode.Checked = value == OrganizationChartActionMode.Party;
                m_updatingActionMode = false;
            }
        }

        private void ModeButtonChanged(ToolStripButton pButton, OrganizationChartActionMode mode)
        {
            if (m_updatingActionMode || !pButton.Checked)
                return;
            ActionMode = mode;
            ModeSelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
