/*
 * A tool strip for a chart control that turns button clicks into three events. Three toggle
 * buttons act as a mutually exclusive text-style choice, a fourth toggles the advanced menu, and a
 * plain button requests a preview synchronization. The constructor builds and wires the buttons,
 * then seeds both toggle states from the chart. Code that sets a state raises a guard flag while
 * it changes Checked, so only user clicks reach subscribers. The chosen text style is kept in a
 * field and read back through GetTextStyle.
 */
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
	internal class CDataChartToolbar : ToolStrip
	{
		private DataChartControl m_pChartControl;
		private ToolStripButton m_pBcTextStyleTypeName;
		private ToolStripButton m_pBcTextStyleTypeDisplayName;
		private ToolStripButton m_pBcTextStyleNameOnly;
		private ToolStripButton m_pBcAdvancedMenu;
		private ToolStripButton m_pBcSynchronizePreview;
		/// <summary>
		/// Last style applied through SetTextStyle; GetTextStyle returns this value, not one read
		/// from the buttons.
		/// </summary>
		private NameTextStyle m_textStyle;
		/// <summary>
		/// True while SetTextStyleButtons rewrites the three check states; the style handlers and
		/// OnTextStyleSelectionChanged ignore every change made in that window.
		/// </summary>
		private bool m_updatingTextStyle;
		/// <summary>
		/// True while SetAdvancedMenu sets the toggle, so OnAdvancedMenuSelectionChanged stays
		/// silent for changes made in code.
		/// </summary>
		private bool m_updatingAdvancedMenu;

		internal event EventHandler TextStyleSelectionChanged;
		internal event EventHandler AdvancedMenuSelectionChanged;
		internal event EventHandler SynchronizePreviewClicked;

		internal CDataChartToolbar(DataChartControl pChartControl)
		{
			m_pChartControl = pChartControl;

			this.m_pBcTextStyleTypeName = new ToolStripButton(CImageHelper.GetImage("Chart-TypeName"));
			this.m_pBcTextStyleTypeName.CheckOnClick = true;
			this.m_pBcTextStyleTypeName.CheckedChanged += new EventHandler(TextStyleTypeName_PushedChanged);
			this.m_pBcTextStyleTypeName.ToolTipText = CL10nHelper.L10n("General.Type") + " " + CL10nHelper.L10n("General.Name");
			this.Items.Add(this.m_pBcTextStyleTypeName);

			this.m_pBcTextStyleTypeDisplayName = new ToolStripButton(CImageHelper.GetImage("Chart-TypeDisplayName"));
			this.m_pBcTextStyleTypeDisplayName.CheckOnClick = true;
			this.m_pBcTextStyleTypeDisplayName.CheckedChanged += new EventHandler(TextStyleTypeDisplayName_PushedChanged);
			this.m_pBcTextStyleTypeDisplayName.ToolTipText = CL10nHelper.L10n("General.Type") + " " + CL10nHelper.L10n("General.DisplayName");
			this.Items.Add(this.m_pBcTextStyleTypeDisplayName);

			this.m_pBcTextStyleNameOnly = new ToolStripButton(CImageHelper.GetImage("Chart-Presentation"));
			this.m_pBcTextStyleNameOnly.CheckOnClick = true;
			this.m_pBcTextStyleNameOnly.CheckedChanged += new EventHandler(TextStyleNameOnly_PushedChanged);
			this.m_pBcTextStyleNameOnly.ToolTipText = CL10nHelper.L10n("ToolTip.SwitchPresentation");
			this.Items.Add(this.m_pBcTextStyleNameOnly);

			this.Items.Add(new ToolStripSeparator());

			this.m_pBcAdvancedMenu = new ToolStripButton(CImageHelper.GetImage("Chart-AdvancedMenu"));
			this.m_pBcAdvancedMenu.CheckOnClick = true;
			this.m_pBcAdvancedMenu.CheckedChanged += new EventHandler(m_pBcAdvancedMenu_PushedChanged);
			this.m_pBcAdvancedMenu.ToolTipText = CL10nHelper.L10n("ToolTip.AdvancedMenu");
			this.Items.Add(this.m_pBcAdvancedMenu);

			this.m_pBcSynchronizePreview = new ToolStripButton(CImageHelper.GetImage("Chart-SynchronizePreview"));
			// A push button with no checked state, so its Click event is handled rather than
			// CheckedChanged.
			this.m_pBcSynchronizePreview.CheckOnClick = false;
			this.m_pBcSynchronizePreview.Click += new EventHandler(m_pBcSynchronizePreview_Click);
			this.m_pBcSynchronizePreview.ToolTipText = CL10nHelper.L10n("ToolTip.SynchronizePreview");
			this.Items.Add(this.m_pBcSynchronizePreview);

			// Runs after all buttons exist, since SetTextStyleButtons touches each one; the guard
			// flags keep these initial settings from raising events.
			this.SetTextStyle(m_pChartControl.Chart.TextStyle);
			this.SetAdvancedMenu(m_pChartControl.Chart.AdvancedMenu);
		}

		/// <summary>
		/// With CheckOnClick, clicking the checked button unchecks it, and the else branch checks
		/// it again so one style stays selected. That re-check fires this handler again outside the
		/// guard, which takes the checked branch and raises TextStyleSelectionChanged for the
		/// unchanged style.
		/// </summary>
		private void TextStyleTypeName_PushedChanged(object sender, EventArgs e)
		{
			if (!m_updatingTextStyle)
			{
				if (this.m_pBcTextStyleTypeName.Checked == true)
				{
					// SetTextStyle unchecks the other two buttons under the guard, so their
					// handlers do nothing; the event is raised after the flag is cleared.
					SetTextStyle(NameTextStyle.Name);
					OnTextStyleSelectionChanged();
				}
				else
				{
					this.m_pBcTextStyleTypeName.Checked = true;
				}
			}
		}

		private void TextStyleTypeDisplayName_PushedChanged(object sender, EventArgs e)
		{
			if (!m_updatingTextStyle)
			{
				if (this.m_pBcTextStyleTypeDisplayName.Checked == true)
				{
					SetTextStyle(NameTextStyle.DisplayName);
					OnTextStyleSelectionChanged();
				}
				else
				{
					this.m_pBcTextStyleTypeDisplayName.Checked = true;
				}
			}
		}

		private void TextStyleNameOnly_PushedChanged(object sender, EventArgs e)
		{
			if (!m_updatingTextStyle)
			{
				if (this.m_pBcTextStyleNameOnly.Checked == true)
				{
					SetTextStyle(NameTextStyle.Presentation);
					OnTextStyleSelectionChanged();
				}
				else
				{
					this.m_pBcTextStyleNameOnly.Checked = true;
				}
			}
		}

		/// <summary>
		/// Fires on every toggle in either direction, except while SetAdvancedMenu holds its guard.
		/// </summary>
		private void m_pBcAdvancedMenu_PushedChanged(object sender, EventArgs e)
		{
			OnAdvancedMenuSelectionChanged();
		}

		private void m_pBcSynchronizePreview_Click(object sender, EventArgs e)
		{
			OnSynchronizePreviewClicked();
		}

		private void OnTextStyleSelectionChanged()
		{
			if (!m_updatingTextStyle)
			{
				if (this.TextStyleSelectionChanged != null)
				{
					TextStyleSelectionChanged(this, new EventArgs());
				}
			}
		}

		private void OnAdvancedMenuSelectionChanged()
		{
			if (!m_updatingAdvancedMenu)
			{
				if (this.AdvancedMenuSelectionChanged != null)
				{
					AdvancedMenuSelectionChanged(this, new EventArgs());
				}
			}
		}

		private void OnSynchronizePreviewClicked()
		{
			if (this.SynchronizePreviewClicked != null)
			{
				SynchronizePreviewClicked(this, new EventArgs());
			}
		}

		/// <summary>
		/// Stores the style and syncs the buttons without raising TextStyleSelectionChanged;
		/// callers that want subscribers notified must raise it themselves, as the click handlers
		/// do.
		/// </summary>
		internal void SetTextStyle(NameTextStyle textStyle)
		{
			m_textStyle = textStyle;
			this.SetTextStyleButtons(m_textStyle);
		}

		/// <summary>
		/// Sets the toggle without notifying subscribers; the flag is cleared right after, so later
		/// user clicks raise the event again.
		/// </summary>
		internal void SetAdvancedMenu(bool enabled)
		{
			m_updatingAdvancedMenu = true;
			m_pBcAdvancedMenu.Checked = enabled;
			m_updatingAdvancedMenu = false;
		}

		internal void GetTextStyle(out NameTextStyle textStyle)
		{
			textStyle = m_textStyle;
		}

		/// <summary>
		/// For each of the three handled styles exactly one button ends checked; any other value
		/// leaves all three buttons unchanged.
		/// </summary>
		private void SetTextStyleButtons(NameTextStyle textStyle)
		{
			m_updatingTextStyle = true;
			switch (textStyle)
			{
				case NameTextStyle.Name:
					m_pBcTextStyleTypeName.Checked = true;
					m_pBcTextStyleTypeDisplayName.Checked = false;
					m_pBcTextStyleNameOnly.Checked = false;
					break;

				case NameTextStyle.DisplayName:
					m_pBcTextStyleTypeName.Checked = false;
					m_pBcTextStyleTypeDisplayName.Checked = true;
					m_pBcTextStyleNameOnly.Checked = false;
					break;

				case NameTextStyle.Presentation:
					m_pBcTextStyleTypeName.Checked = false;
					m_pBcTextStyleTypeDisplayName.Checked = false;
					m_pBcTextStyleNameOnly.Checked = true;
					break;
			}
			m_updatingTextStyle = false;
		}

	}
}
