/*
 * Represents a relationship type as a link in the model chart, carrying a Direction and taking its
 * font from the chart defaults. It writes no custom data of its own. ReadData acts only for two
 * older chart versions, passing the stored cardinality and role description to the chart's
 * PrepareCompatibility. GetToolStripMenuItems builds its context menu with remove, delete and
 * linearize entries.
 */
using System;

using Lassalle.Flow;

using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using CardinalityHelper = RaltaDor.IceNet.Client.Studio.Controls.Utils.MapCardinality;
using RaltaDor.IceNet.Client.Studio.WebProxy;


namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
	internal class CRelLink : Link, ILink
	{
		ModelChartControl m_pChartControl;

		Direction m_direction;

		#region Constructor
		internal CRelLink(ModelChartControl modelChartControl, Direction direction)
		{
			m_pChartControl = modelChartControl;
			m_direction = direction;
			StandardAppearance();
		}
        /// <summary>
        /// This constructor skips StandardAppearance, so the font and the direction stay at their
        /// defaults.
        /// </summary>
        internal CRelLink(ModelChartControl modelChartControl)
        {
            m_pChartControl = modelChartControl;
        }
		#endregion


		#region Interface

		/// <summary>
		/// The setter only stores the value and triggers no redraw.
		/// </summary>
		internal Direction Direction
		{
			get { return m_direction; }
			set
			{
				if (m_direction != value)
				{
					m_direction = value;
				}
			}
		}
		#endregion

		#region Private Methoden
		private void StandardAppearance()
		{
			Font = m_pChartControl.Chart.DefLinkProp.Font;
		}
		#endregion Private Methoden

		#region ILink Member

		public string WriteType
		{
			get { return "RelType"; }
		}

		#pragma warning disable IDE0060 // Nicht verwendete Parameter entfernen
		/// <summary>
		/// The CustomData element is left with no children by this link.
		/// </summary>
		public void WriteData(System.Xml.XmlElement xeCustomData)
		#pragma warning restore IDE0060 // Nicht verwendete Parameter entfernen
		{
		}

		/// <param name="xeCustomData">Xml-Elements 'CustomData'</param>
		public void ReadData(System.Xml.XmlElement xeCustomData)
		{
			// Both elements are looked up before the version check but used only for 2.2.0 and
			// 2.1.0. For those versions Cardinality must exist, and for 2.2.0 RoleDescription must
			// exist too.
			System.Xml.XmlElement xeMappedCardinality = (System.Xml.XmlElement)xeCustomData.SelectSingleNode("Cardinality");
			System.Xml.XmlElement xeRoleDescription = (System.Xml.XmlElement)xeCustomData.SelectSingleNode("RoleDescription");

			string version = m_pChartControl.Chart.Version;
			if (version != null)
			{
				int length = version.Length;

				// Dispatches on the last character of a five-character version, then compares the
				// whole string. Only 2.2.0 and 2.1.0 do anything; any other version or length
				// leaves the link unchanged.
				if (length == 5)
				{
					switch (version[4])
					{
						case '6':
							if (version == "2.3.6")
							{
							
							}
							break;

						case '5':
							if (version == "2.3.5")
							{
							
							}
							break;

						case '4':
							if (version == "2.3.4")
							{
							
							}
							break;

						case '3':
							if (version == "2.3.3")
							{
							
							}
							break;

						case '2':
							if (version == "2.3.2")
							{
							
							}
							break;

						case '1':
							if (version == "2.3.1")
							{
				
							}
							break;

						case '0':
							if (version == "2.3.0")
							{
							}
							else if (version == "2.2.0")
							{
								this.m_pChartControl.Chart.PrepareCompatibility(this, CardinalityHelper.GetCardinalityFromDisplayValue(xeMappedCardinality.InnerText), xeRoleDescription.InnerText);
							}
							else if (version == "2.1.0")
							{
								// Version 2.1.0 carries no role description, so an empty string is
								// passed.
								this.m_pChartControl.Chart.PrepareCompatibility(this, CardinalityHelper.GetCardinalityFromDisplayValue(xeMappedCardinality.InnerText), "");
							}
							break;
					}
				}
			}
		}

		#endregion

		#region Menüverarbeitung

		/// <summary>
		/// The separator sits at index 2, so the linearize handler is wired at index 3.
		/// </summary>
		internal System.Windows.Forms.ToolStripItem[] GetToolStripMenuItems()
		{
			System.Windows.Forms.ToolStripItem[] aMenuItems = new System.Windows.Forms.ToolStripItem[]{
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Remove")),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Delete")),
				new System.Windows.Forms.ToolStripSeparator(),
				new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Linearize"))
			};
			aMenuItems[0].ImageIndex = CImageHelper.GetIndex("System-Remove");
			aMenuItems[0].Click += new EventHandler(MenuRemove_Click);
			aMenuItems[1].ImageIndex = CImageHelper.GetIndex("System-Delete");
			aMenuItems[1].Click += new EventHandler(MenuDelete_Click);
			aMenuItems[3].ImageIndex = CImageHelper.GetIndex("Chart-Linearize");
			aMenuItems[3].Click += new EventHandler(MenuLinearize_Click);

			return aMenuItems;
		}

		/// <summary>
		/// Acts on the chart's current selection. Delete instead passes this link to
		/// UserActionDeleteRole.
		/// </summary>
		private void MenuRemove_Click(object sender, EventArgs e)
		{
			m_pChartControl.Chart.RemoveSelected();
		}
		private void MenuDelete_Click(object sender, EventArgs e)
		{
			m_pChartControl.UserActionDeleteRole(this);
		}
		/// <summary>
		/// Unlike Remove, this acts only on this link, by emptying its Points collection.
		/// </summary>
		private void MenuLinearize_Click(object sender, EventArgs e)
		{
			Points.Clear();
		}

		#endregion
	}
}
