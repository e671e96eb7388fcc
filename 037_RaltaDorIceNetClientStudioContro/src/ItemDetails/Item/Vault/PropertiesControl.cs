/*
 * Shows a vault's properties and writes edits back through the data service. UpdateContent loads
 * the vault into the text boxes and keeps it in m_sBackup as the last saved state. Each editable
 * box sends its own field on focus loss, while Save or Ctrl+S sends all three fields at once.
 * m_sBackup moves forward only when VaultUpdate returns true, and any exception resets the
 * affected boxes to it.
 */
using System.ComponentModel;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Vault
{
    [ItemDetailsContent(ItemType = global::RaltaDor.IceNet.Client.Studio.UI.ItemType.Vault, Priority = 0)]
    public partial class PropertiesControl : ContentBase, RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.IContent
    {
        /// <summary>
        /// Last vault state the service accepted; every edit starts from it, and exceptions restore
        /// the boxes from it.
        /// </summary>
        private VaultInfo m_sBackup;

        public PropertiesControl(global::RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService, string packageId, global::RaltaDor.IceNet.Client.Studio.UI.ItemType itemType)
            : base(pService, packageId, itemType)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            // Replaces the designer's fixed label texts with localized ones; the vault type
            // label's designer text is replaced here too.
            m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
            m_pLabelName.Text = global::RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("General.Name") + ":";
            m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName") + ":";
            m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
            m_pLabelVaultType.Text = CL10nHelper.L10n("General.VaultType") + ":";
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+S runs the same path as the Save button; returning true stops the key from
            // reaching other handlers.
            if (keyData == (Keys.Control | Keys.S))
            {
                // The sender can be null because the click handler never reads it.
                ButtonSubmit_Click(null, System.EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public PropertiesControl()
        {
            InitializeComponent();
        }

        #region IContent interface implementation

        public bool UpdateContent()
        {
            try
            {
                // Layout stays suspended while the boxes are filled, and the finally block resumes
                // it on every exit, including the early false return.
                SuspendLayout();

                VaultInfo info;
                // If the lookup fails, the boxes, backup and height keep their earlier values.
                if (!Service.VaultGetInfo(ItemId, out info))
                {
                    return false;
                }

                m_pTextBoxID.Text = info.Id;
                m_pTextBoxName.Text = info.Name;
                m_pTextBoxDisplayName.Text = info.DisplayName;
                m_pTextBoxDescription.Text = info.Description;
                m_pTextBoxVaultType.Text = info.VaultType.ToString();

                m_sBackup = info;

                // HeightRequired stays -1 until a load succeeds.
                m_heightRequired = Height;

                return true;
            }
            catch { }
            finally
            {
                ResumeLayout();
            }
            // Reached only when an exception was swallowed above.
            return false;
        }
        public int HeightRequired { get { return m_heightRequired; } }
        public string Title { get { return CL10nHelper.L10n("ItemDetails.Properties"); } }
        #endregion

        private void TextBoxName_Leave(object sender, System.EventArgs e)
        {
            TextBox pSender = (TextBox)sender;
            try
            {
                // Nothing is sent when the text still matches the last saved name.
                if (pSender.Text != m_sBackup.Name)
                {
                    VaultInfo info = m_sBackup;
                    info.Name = pSender.Text;

                    // If the service returns false, the box keeps the new text but the backup does
                    // not change, so the next leave sends the edit again.
                    if (Service.VaultUpdate(info))
                    {
                        m_sBackup = info;
                    }
                }
            }
            catch
            {
                // An exception puts the last saved name back into the box.
                pSender.Text = m_sBackup.Name;
            }
        }
        private void TextBoxDisplayName_Leave(object sender, System.EventArgs e)
        {
            TextBox pSender = (TextBox)sender;
            try
            {
                if (pSender.Text != m_sBackup.DisplayName)
                {
                    VaultInfo info = m_sBackup;
                    info.DisplayName = pSender.Text;

                    if (Service.VaultUpdate(info))
                    {
                        m_sBackup = info;
                    }
                }
            }
            catch
            {
                pSender.Text = m_sBackup.DisplayName;
            }
        }
        private void TextBoxDescription_Leave(object sender, System.EventArgs e)
        {
            TextBox pSender = (TextBox)sender;
            try
            {
                if (pSender.Text != m_sBackup.Description)
                {
                    VaultInfo info = m_sBackup;
                    info.Description = pSender.Text;

                    if (Service.VaultUpdate(info))
                    {
                        m_sBackup = info;
                    }
                }
            }
            catch
            {
                pSender.Text = m_sBackup.Description;
            }
        }

        /// <summary>
        /// Sends name, display name and description together, starting from the backup, so ID and
        /// vault type come from the last load.
        /// </summary>
        private void ButtonSubmit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Disabled while the update runs; the finally block enables it again even after an
                // exception.
                m_pButtonSubmit.Enabled = false;

                VaultInfo info = m_sBackup;
                info.Name = m_pTextBoxName.Text;
                info.DisplayName = m_pTextBoxDisplayName.Text;
                info.Description = m_pTextBoxDescription.Text;

                if (Service.VaultUpdate(info))
                {
                    m_sBackup = info;
                }
            }
            catch
            {
                // On an exception, all three editable boxes go back to the last saved values.
                m_pTextBoxName.Text = m_sBackup.Name;
                m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
                m_pTextBoxDescription.Text = m_sBackup.Description;
            }
            finally
            {
                m_pButtonSubmit.Enabled = true;
            }
        }

        /// <summary>
        /// -1 means no successful load yet.
        /// </summary>
        private int m_heightRequired = -1;
    }

}
