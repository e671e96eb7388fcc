/*
 * Shows a folder's properties and lets the user edit its name and description. The constructor
 * localizes the labels, and UpdateContent loads the folder through Service.FolderGetInfo, fills
 * the text boxes and stores the result in m_sBackup as the last saved state. Edits go back through
 * Service.FolderUpdate when a box loses focus, when Save is clicked, or when Ctrl+S is pressed.
 * m_sBackup is replaced only when an update reports success, and an exception puts the boxes back
 * to its values. UpdateContent has to succeed before any edit, since every handler reads
 * m_sBackup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Folder
{
    [ItemDetailsContent(ItemType = ItemType.Folder, Priority = 0)]
    public partial class PropertiesControl : ContentBase, IContent
    {
        /// <summary>
        /// Last folder state the service confirmed, used both to detect changes and to roll the
        /// boxes back.
        /// </summary>
        private FolderInfo m_sBackup;
        /// <summary>
        /// Stays -1 until UpdateContent succeeds, then holds the control's height at load time.
        /// </summary>
        private int m_heightRequired = -1;

        public PropertiesControl(IDataService pService, String folderId, ItemType itemType)
            : base(pService, folderId, itemType)
        {
            InitializeComponent();

            this.Dock = DockStyle.Fill;

            m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
            m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
            m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";

            m_pLabelCreatedBy.Text = CL10nHelper.L10n("ItemDetails.CreatedBy") + ":";
            // The "on" labels get no colon because they sit between two boxes on the same row.
            m_pLabelCreatedOn.Text = CL10nHelper.L10n("ItemDetails.On");
            m_pLabelChangedBy.Text = CL10nHelper.L10n("ItemDetails.ChangedBy") + ":";
            m_pLabelChangedOn.Text = CL10nHelper.L10n("ItemDetails.On");
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+S saves from anywhere in the control; returning true marks the key as handled
            // so it goes no further.
            if ((Int32)keyData == (Int32)(Keys.Control | Keys.S))
            {
                ButtonSubmit_Click(null, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// This constructor builds only the layout: it sets no service, item id or localized
        /// labels.
        /// </summary>
        public PropertiesControl()
        {
            InitializeComponent();
        }

        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();
                FolderInfo pData;
                // When the service reports failure, the boxes and m_sBackup keep their previous
                // contents.
                if (!Service.FolderGetInfo(ItemId, out pData))
                {
                    return false;
                }
                m_pTextBoxID.Text = pData.Id;
                m_pTextBoxName.Text = pData.Name;
                m_pTextBoxDescription.Text = pData.Description;
                m_pTextBoxCreatedBy.Text = pData.CreatedBy;
                m_pTextBoxCreatedOn.Text = pData.CreatedOn;
                m_pTextBoxChangedBy.Text = pData.ChangedBy;
                m_pTextBoxChangedOn.Text = pData.ChangedOn;

                m_sBackup = pData;

                m_heightRequired = Height;

                return true;
            }
            catch
            {
            }
            finally
            {
                // This runs on every exit, including the early return and swallowed exceptions, so
                // layout is never left suspended.
                ResumeLayout();
            }
            return false;
        }

        public Int32 HeightRequired { get { return m_heightRequired; } }
        public String Title { get { return CL10nHelper.L10n("ItemDetails.Properties"); } }

        private void TextBoxName_Leave(object sender, System.EventArgs e)
        {
            TextBox pTextBox = (TextBox)sender;
            try
            {
                // A server call happens only when the text differs from the last saved name, so
                // tabbing through without edits sends nothing.
                if (pTextBox.Text != m_sBackup.Name)
                {
                    FolderInfo pData = m_sBackup;
                    pData.Name = pTextBox.Text;
                    if (Service.FolderUpdate(pData))
                    {
                        // If FolderUpdate returns false, the box keeps the unsaved text while
                        // m_sBackup keeps the old name.
                        m_sBackup = pData;
                    }
                }
            }
            catch
            {
                pTextBox.Text = m_sBackup.Name;
            }
        }

        private void TextBoxDescription_Leave(object sender, System.EventArgs e)
        {
            TextBox pTextBox = (TextBox)sender;
            try
            {
                // Same change check and rollback as for the name, applied to the description.
                if (pTextBox.Text != m_sBackup.Description)
                {
                    FolderInfo pData = m_sBackup;
                    pData.Description = pTextBox.Text;
                    if (Service.FolderUpdate(pData))
                    {
                        m_sBackup = pData;
                    }
                }
            }
            catch
            {
                pTextBox.Text = m_sBackup.Description;
            }
        }

        private void ButtonSubmit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The button is disabled during the call and re-enabled in finally, whether or not
                // the update succeeds or throws.
                m_pButtonSubmit.Enabled = false;

                // Name and description are sent together in one update, unlike the per-field Leave
                // handlers.
                FolderInfo pData = m_sBackup;
                pData.Name = m_pTextBoxName.Text;
                pData.Description = m_pTextBoxDescription.Text;

                if (Service.FolderUpdate(pData))
                {
                    m_sBackup = pData;
                }
            }
            catch
            {
                m_pTextBoxName.Text = m_sBackup.Name;
                m_pTextBoxDescription.Text = m_sBackup.Description;
            }
            finally
            {
                m_pButtonSubmit.Enabled = true;
            }
        }
    }
}
