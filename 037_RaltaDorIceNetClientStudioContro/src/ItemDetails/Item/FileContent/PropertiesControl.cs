/*
 * Shows the read-only properties of one file content item, fetched by uuid from the data service
 * passed to the base class. The constructor builds the designer layout, fills the label captions
 * and keeps the uuid. UpdateContent then asks the service for the item, copies each field into its
 * text box and records the height. HeightRequired and Title are read by the caller after or around
 * that refresh.
 */
using System.Drawing;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.FileContent
{
    [ItemDetailsContent(ItemType = ItemType.ic_cms_file_content, Priority = 0)] //File Content
    public partial class PropertiesControl : ContentBase, IContent
    {
        /// <summary>
        /// Stays -1 until UpdateContent succeeds. After that it holds the control's Height at that
        /// moment.
        /// </summary>
        private int m_heightRequired = -1;
        private string m_uuid = "";

        public PropertiesControl(IDataService pService, string uuid, ItemType itemType)
            : base(pService, uuid, itemType)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            m_pLabelUuid.Text = "Uuid:";
            m_pLabelVaultName.Text = "Vault Name:";
            m_pLabelSize.Text = "Size:";
            m_pLabelHash.Text = "Hash:";

            m_pLabelCreatedBy.Text = "Created By:";
            m_pLabelCreatedOn.Text = "Created On:";
            m_pLabelChangedBy.Text = "Changed By:";
            m_pLabelChangedOn.Text = "Changed On:";

            m_uuid = uuid;
        }

        public bool UpdateContent()
        {
            FileContentInfo fileContentInfo;

            // Any exception inside returns false instead of propagating. The finally block still
            // resumes layout on every path, including the early return.
            try
            {
                SuspendLayout();

                // On lookup failure the text boxes keep whatever an earlier call put in them.
                if (!Service.FileContentGetInfoByUuid(m_uuid, out fileContentInfo))
                {
                    return false;
                }

                m_pTextBoxUuid.Text = fileContentInfo.Uuid;
                m_pTextBoxVaultName.Text = fileContentInfo.VaultName;
                m_pTextBoxSize.Text = fileContentInfo.Size.ToString();
                m_pTextBoxHash.Text = fileContentInfo.Hash.ToString();

                m_pTextBoxCreatedBy.Text = fileContentInfo.CreatedBy.ToString();
                m_pTextBoxCreatedOn.Text = fileContentInfo.CreatedOn.ToString();
                m_pTextBoxChangedBy.Text = fileContentInfo.ChangedBy.ToString();
                m_pTextBoxChangedOn.Text = fileContentInfo.ChangedOn.ToString();

                // With Dock set to Fill, this is the height the parent currently gives, not a
                // measured content height.
                m_heightRequired = Height;

                return true;
            }
            catch { return false; }
            finally
            {
                ResumeLayout();
            }
        }

        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        public string Title
        {
            // The caption comes from the localization key, not a fixed string.
            get { return CL10nHelper.L10n("ItemDetails.Properties"); }
        }
    }
}
