/*
 * Builds the model chart's toolbar, raises events when the user changes any of its buttons, and
 * lets the owner set button states without raising them. It has four action-mode buttons that act
 * as a radio group, and three independent toggles for name text style, attribute definitions and
 * chart mode. The constructor creates the buttons, wires their CheckedChanged handlers, and then
 * loads their states from the chart control's Chart. Each Set method turns on its group's updating
 * flag while it writes Checked, so that write is not reported back as a user event.
 */
using System;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
  internal class CModelChartToolbar : ToolStrip
  {
    /// <summary>
    /// The owning chart control. It is read only in the constructor, which needs it and its Chart
    /// to be non-null.
    /// </summary>
    private ModelChartControl m_pChartControl = null;

    private ToolStripButton m_pBcTextStyleSwitch = null;
    private ToolStripButton m_pBcMoveMode = null;
    private ToolStripButton m_pBcRelTypeMode = null;
    private ToolStripButton m_pBcInheritanceMode = null;
    private ToolStripButton m_pBcCreateObjType = null;
    private ToolStripButton m_pBcChartMode = null;
    private ToolStripButton m_pBcShowAttributeDefinitions = null;

    /// <summary>
    /// The mode last passed to SetActionMode, which GetActionMode hands back; the buttons alone do
    /// not hold it.
    /// </summary>
    private ModelChartActionMode m_actionMode = ModelChartActionMode.Empty;

    /// <summary>
    /// One flag per button group. Each is true only while its Set method writes Checked, so the
    /// handlers and On... methods stay silent during that write.
    /// </summary>
    private bool m_updatingTextStyle = false;
    private bool m_updatingChartMode = false;
    private bool m_updatingActionMode = false;
    private bool m_updatingShowAttributeDefinitions = false;

    /// <summary>
    /// These events carry no data. They fire only for changes the user makes, so a listener must
    /// read the new state elsewhere, for example through GetActionMode.
    /// </summary>
    internal event EventHandler ModeSelectionChanged = null;
    internal event EventHandler TextStyleSelectionChanged = null;
    internal event EventHandler ChartModeChanged = null;
    internal event EventHandler ShowAttributeDefinitionsChanged = null;

    internal CModelChartToolbar(ModelChartControl pChartControl)
    {
      m_pChartControl = pChartControl;

      // MOVE MODE PUSH BUTTON
      m_pBcMoveMode = new ToolStripButton(CImageHelper.GetImage("Chart-MoveMode"));
      m_pBcMoveMode.CheckOnClick = true;
      m_pBcMoveMode.CheckedChanged += MoveMode_PushedChanged;
      m_pBcMoveMode.ToolTipText = CL10nHelper.L10n("ToolTip.MoveMode");
      this.Items.Add(m_pBcMoveMode);

      // RELATION MODE PUSH BUTTON
      m_pBcRelTypeMode = new ToolStripButton(CImageHelper.GetImage("Chart-RelationTypeMode"));
      m_pBcRelTypeMode.CheckOnClick = true;
      m_pBcRelTypeMode.CheckedChanged += RelTypeMode_PushedChanged;
      m_pBcRelTypeMode.ToolTipText = CL10nHelper.L10n("ToolTip.RelTypeMode");
      this.Items.Add(m_pBcRelTypeMode);

      // INHERITANCE MODE PUSH BUTTON
      m_pBcInheritanceMode = new ToolStripButton(CImageHelper.GetImage("Chart-InheritanceMode"));
      m_pBcInheritanceMode.CheckOnClick = true;
      m_pBcInheritanceMode.CheckedChanged += InheritanceMode_PushedChanged;
      m_pBcInheritanceMode.ToolTipText = CL10nHelper.L10n("ToolTip.InheritanceMode");
      this.Items.Add(m_pBcInheritanceMode);

      // CREATE OBJECT TYPE MODE PUSH BUTTON
      m_pBcCreateObjType = new ToolStripButton(CImageHelper.GetImage("System-ObjectTypeNew"));
      m_pBcCreateObjType.CheckOnClick = true;
      m_pBcCreateObjType.CheckedChanged += ObjTypeMode_PushedChanged;
      m_pBcCreateObjType.ToolTipText = CL10nHelper.L10n("ToolTip.ObjTypeMode");
      this.Items.Add(m_pBcCreateObjType);

      this.Items.Add(new ToolStripSeparator());

      // TEXT STYLE PUSH BUTTON
      m_pBcTextStyleSwitch = new ToolStripButton(CImageHelper.GetImage("Chart-SwitchNames"));
      m_pBcTextStyleSwitch.CheckOnClick = true;
      m_pBcTextStyleSwitch.CheckedChanged += TextStyleSwitch_PushedChanged;
      m_pBcTextStyleSwitch.ToolTipText = CL10nHelper.L10n("ToolTip.SwitchNames");
      this.Items.Add(m_pBcTextStyleSwitch);

      // SHOW ATTRIBUTE DEFINITIONS PUSH BUTTON
      m_pBcShowAttributeDefinitions = new ToolStripButton(CImageHelper.GetImage("System-AttributeDefinition"));
      m_pBcShowAttributeDefinitions.CheckOnClick = true;
      m_pBcShowAttributeDefinitions.CheckedChanged += ShowAttributeDefinitions_PushedChanged;
      m_pBcShowAttributeDefinitions.ToolTipText = CL10nHelper.L10n("ToolTip.ShowAttributeDefinitions");
      this.Items.Add(m_pBcShowAttributeDefinitions);

      this.Items.Add(new ToolStripSeparator());

      // CHART MODE PUSH BUTTON
      m_pBcChartMode = new ToolStripButton(CImageHelper.GetImage("Chart-IsUmlView"));
      m_pBcChartMode.CheckOnClick = true;
      m_pBcChartMode.CheckedChanged += ChartMode_PushedChanged;
      m_pBcChartMode.ToolTipText = CL10nHelper.L10n("ToolTip.IsUmlView");
      this.Items.Add(m_pBcChartMode);

      // init toolbar buttons states
      SetActionMode(m_pChartControl.Chart.ActionMode);
      SetTextStyle(m_pChartControl.Chart.TextStyle);
      SetChartMode(m_pChartControl.Chart.ChartMode);
      SetShowAttributeDefinitions(m_pChartControl.Chart.ShowAttributeDefinitions);
    }


    /// <summary>
    /// The four mode handlers follow one pattern. Clicking an unchecked button checks it, sets the
    /// mode and raises the event. Clicking the checked button unchecks it through CheckOnClick, and
    /// the else branch checks it again. That write re-enters this handler with Checked true, so the
    /// mode is set again and ModeSelectionChanged still fires once.
    /// </summary>
    private void MoveMode_PushedChanged(object sender, EventArgs e)
    {
      if (!m_updatingActionMode)
      {
        if (m_pBcMoveMode.Checked)
        {
          // SetActionModeButtons unchecks the other three buttons while m_updatingActionMode is
          // true, so their handlers do nothing and do not undo this choice.
          SetActionMode(ModelChartActionMode.Empty);
          // This runs after SetActionMode has returned and cleared the flag, so the event does
          // reach subscribers.
          OnModeSelectionChanged();
        }
        else
          m_pBcMoveMode.Checked = true;
      }
    }

    private void RelTypeMode_PushedChanged(object sender, EventArgs e)
    {
      if (!m_updatingActionMode)
      {
        if (m_pBcRelTypeMode.Checked)
        {
          SetActionMode(ModelChartActionMode.RelType);
          OnModeSelectionChanged();
        }
        else
          m_pBcRelTypeMode.Checked = true;
      }
    }

    private void InheritanceMode_PushedChanged(object sender, EventArgs e)
    {
      if (!m_updatingActionMode)
      {
        if (m_pBcInheritanceMode.Checked)
        {
          SetActionMode(ModelChartActionMode.Inherit);
          OnModeSelectionChanged();
        }
        else
          m_pBcInheritanceMode.Checked = true;
      }
    }

    private void ObjTypeMode_PushedChanged(object sender, EventArgs e)
    {
      if (!m_updatingActionMode)
      {
        if (m_pBcCreateObjType.Checked)
        {
          SetActionMode(ModelChartActionMode.ObjType);
          OnModeSelectionChanged();
        }
        else
          m_pBcCreateObjType.Checked = true;
      }
    }

    /// <summary>
    /// The three toggle handlers always forward the change. Programmatic writes are filtered out by
    /// the flag check inside the matching On... method.
    /// </summary>
    private void TextStyleSwitch_PushedChanged(object sender, EventArgs e)
    {
      OnTextStyleSelectionChanged();
    }

    private void ChartMode_PushedChanged(object sender, EventArgs e)
    {
      OnChartModeChanged();
    }

    private void ShowAttributeDefinitions_PushedChanged(object sender, EventArgs e)
    {
      OnShowAttributeDefinitionsChanged();
    }

    private void OnModeSelectionChanged()
    {
      // Fires only when not inside SetActionModeButtons and when at least one subscriber exists.
      if (!m_updatingActionMode && ModeSelectionChanged != null)
        ModeSelectionChanged(this, new EventArgs());
    }

    private void OnTextStyleSelectionChanged()
    {
      if (!m_updatingTextStyle && TextStyleSelectionChanged != null)
        TextStyleSelectionChanged(this, new EventArgs());
    }

    private void OnChartModeChanged()
    {
      if (!m_updatingChartMode && ChartModeChanged != null)
        ChartModeChanged(this, new EventArgs());
    }

    private void OnShowAttributeDefinitionsChanged()
    {
      if (!m_updatingShowAttributeDefinitions && ShowAttributeDefinitionsChanged != null)
        ShowAttributeDefinitionsChanged(this, new EventArgs());
    }

    internal void SetActionMode(ModelChartActionMode actionMode)
    {
      // The field is stored before the buttons change, so it is already current during any handler
      // that runs while they update.
      m_actionMode = actionMode;
      SetActionModeButtons(m_actionMode);
    }

    /// <summary>
    /// The button is checked only for DisplayName. Any other NameTextStyle value unchecks it.
    /// </summary>
    internal void SetTextStyle(NameTextStyle textStyle)
    {
      m_updatingTextStyle = true;
      if (textStyle == NameTextStyle.DisplayName)
        m_pBcTextStyleSwitch.Checked = true;
      else
        m_pBcTextStyleSwitch.Checked = false;
      m_updatingTextStyle = false;
    }

    /// <summary>
    /// The mapping is inverted: IceNet unchecks the button, and every other ModelChartMode checks
    /// it.
    /// </summary>
    internal void SetChartMode(ModelChartMode mode)
    {
      m_updatingChartMode = true;
      if (mode == ModelChartMode.IceNet)
        m_pBcChartMode.Checked = false;
      else
        m_pBcChartMode.Checked = true;
      m_updatingChartMode = false;
    }

    internal void SetShowAttributeDefinitions(bool show)
    {
      m_updatingShowAttributeDefinitions = true;
      m_pBcShowAttributeDefinitions.Checked = show;
      m_updatingShowAttributeDefinitions = false;
    }

    /// <summary>
    /// Returns the stored mode through an out parameter rather than reading the buttons.
    /// </summary>
    internal void GetActionMode(out ModelChartActionMode actionMode)
    {
      actionMode = m_actionMode;
    }

    /// <summary>
    /// Checks exactly one of the four buttons and unchecks the rest. For example, RelType leaves
    /// only m_pBcRelTypeMode checked. A value outside the four cases leaves every button as it was,
    /// even though SetActionMode has already stored it.
    /// </summary>
    private void SetActionModeButtons(ModelChartActionMode actionMode)
    {
      // Without this flag, each Checked write below would re-enter a mode handler. That handler
      // would call SetActionMode again and raise ModeSelectionChanged for a change the user did
      // not make.
      m_updatingActionMode = true;
      switch (actionMode)
      {
        case ModelChartActionMode.Empty:
          m_pBcMoveMode.Checked = true;
          m_pBcRelTypeMode.Checked = false;
          m_pBcInheritanceMode.Checked = false;
          m_pBcCreateObjType.Checked = false;
          break;
        case ModelChartActionMode.RelType:
          m_pBcMoveMode.Checked = false;
          m_pBcRelTypeMode.Checked = true;
          m_pBcInheritanceMode.Checked = false;
          m_pBcCreateObjType.Checked = false;
          break;
        case ModelChartActionMode.Inherit:
          m_pBcMoveMode.Checked = false;
          m_pBcRelTypeMode.Checked = false;
          m_pBcInheritanceMode.Checked = true;
          m_pBcCreateObjType.Checked = false;
          break;
        case ModelChartActionMode.ObjType:
          m_pBcMoveMode.Checked = false;
          m_pBcRelTypeMode.Checked = false;
          m_pBcInheritanceMode.Checked = false;
          m_pBcCreateObjType.Checked = true;
          break;
      }
      m_updatingActionMode = false;
    }
  }
}
