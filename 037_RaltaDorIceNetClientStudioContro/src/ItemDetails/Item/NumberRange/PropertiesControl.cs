/*
 * Shows and edits a number range's name, display name, description and min/max limits through the
 * data service. UpdateContent fetches the range and a preview of its next value, fills the fields
 * and keeps the fetched record in m_sBackup. The Save button or Ctrl+S writes the edited fields
 * onto a record taken from that backup and sends it to the service. On an exception during saving,
 * the fields are reset from the backup, so UpdateContent is expected to have run first.
 */
using System;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.NumberRange
{
	[ItemDetailsContent(ItemType = ItemType.NumberRange, Priority = 0)]
	public partial class PropertiesControl : ContentBase, IContent
	{
		/// <summary>
		/// Ctrl+S runs the same save path as the Save button, with a null sender; returning true
		/// stops further handling of the key.
		/// </summary>
		protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == (Keys.Control | Keys.S))
			{
				m_pButtonSubmit_Click(null, EventArgs.Empty);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		public PropertiesControl() : base()
		{
			InitializeComponent();
		}

		public PropertiesControl(IDataService pService, string rangeId, ItemType itemType) : base(pService, rangeId, itemType)
		{
			// Stays -1 until UpdateContent loads data successfully, which sets it to the control's
			// height.
			HeightRequired = -1;

			InitializeComponent();
			Dock = DockStyle.Fill;

			m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
			m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
			m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName") + ":";
			m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
			m_pLabelMin.Text = CL10nHelper.L10n("General.Min") + ":";
			m_pLabelMax.Text = CL10nHelper.L10n("General.Max") + ":";
			m_pLabelNextValue.Text = CL10nHelper.L10n("General.NextValuePreview");
			m_pButtonSubmit.Text = CL10nHelper.L10n("General.Save");

			// Raises the designer's upper limit of 100 to long.MaxValue; Max starts empty, which
			// saving turns into -1.
			m_pTextBoxMin.Maximum = long.MaxValue;
			m_pTextBoxMin.Value = 0;
			m_pTextBoxMax.Maximum = long.MaxValue;
			m_pTextBoxMax.Value = null;
		}

		public Int32 HeightRequired
		{
			get;
			private set;
		}

		public String Title
		{
			get
			{
				return CL10nHelper.L10n("ItemDetails.Properties");
			}
		}

		public Boolean UpdateContent()
		{
			NumberRangeInfo pNumberRange;

			try
			{
				SuspendLayout();

				if (!Service.NumberRangeGetInfo(ItemId, out pNumberRange))
				{
					return false;
				}

				m_pTextBoxID.Text = ItemId;
				m_pTextBoxName.Text = pNumberRange.Name;
				m_pTextBoxDisplayName.Text = pNumberRange.DisplayName;
				m_pTextBoxDescription.Text = pNumberRange.Description;
				// A negative stored limit shows as an empty box; UpdateValue maps an empty box
				// back to -1.
				m_pTextBoxMin.Value = (pNumberRange.MinValue < 0) ? null : pNumberRange.MinValue;
				m_pTextBoxMax.Value = (pNumberRange.MaxValue < 0) ? null : pNumberRange.MaxValue;

				Int64[] aNextValues;

				// A failed preview only puts "Error" in the field; the load still returns true.
				if (!Service.NumberRangeGetNextValuePreviews(new String[] { ItemId }, out aNextValues))
				{
					m_pTextBoxNextValue.Text = "Error";
				}
				else
				{
					m_pTextBoxNextValue.Text = aNextValues[0].ToString();
				}

				m_sBackup = pNumberRange;
				HeightRequired = Height;
			}
			catch
			{
				return false;
			}
			finally
			{
				ResumeLayout();
			}

			return true;
		}

		private void m_pButtonSubmit_Click(object sender, EventArgs e)
		{
			try
			{
				// Disabling the button blocks a second save while one runs; the finally block
				// re-enables it even after an error.
				m_pButtonSubmit.Enabled = false;
				UpdateValue();
			}
			catch (ServiceErrorException ex)
			{
				RestoreFromBackup();
				System.Windows.Forms.MessageBox.Show(
					"Can't update the number range: " + ex.ServiceResult["ErrorMessage"].ToString(),
					"Server error:");
			}
			catch (Exception ex)
			{
				RestoreFromBackup();
				System.Windows.Forms.MessageBox.Show(
					"Can't update the number range: " + ex.Message,
					"Unexpected error:");
			}
			finally
			{
				m_pButtonSubmit.Enabled = true;
			}
		}

		private void UpdateValue()
		{
			NumberRangeInfo pNumberRange = m_sBackup;

			pNumberRange.Name = m_pTextBoxName.Text;
			pNumberRange.DisplayName = m_pTextBoxDisplayName.Text;
			pNumberRange.Description = m_pTextBoxDescription.Text;
			pNumberRange.MinValue = (Int64)(m_pTextBoxMin.Value ?? -1);
			pNumberRange.MaxValue = (Int64)(m_pTextBoxMax.Value ?? -1);

			// A false result leaves m_sBackup as it was and shows no message; only exceptions
			// reset the fields.
			if (!Service.NumberRangeUpdate(pNumberRange))
			{
				return;
			}

			m_sBackup = pNumberRange;
		}

		private void RestoreFromBackup()
		{
			m_pTextBoxName.Text = m_sBackup.Name;
			m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
			m_pTextBoxDescription.Text = m_sBackup.Description;
			// Min is written back exactly as stored, while a negative Max shows as an empty box.
			m_pTextBoxMin.Text = m_sBackup.MinValue.ToString();
			m_pTextBoxMax.Text = (m_sBackup.MaxValue < 0) ? String.Empty : m_sBackup.MaxValue.ToString();
		}
	}
}
