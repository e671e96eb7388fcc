/*
 * Edits the markup documentation text attached to a schema item, for one documentation chosen from
 * a list. UpdateContent fills the combo box with documentation names sorted by name and maps each
 * combo index to its DocumentationInfo. Selecting an entry loads the text for that documentation,
 * the item's converted type and ItemId, and Save writes the box's text back under the same key.
 * Every text change, including one caused by loading, is forwarded to each open markup preview
 * control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    [ItemDetailsContent(ItemType = ItemType.ObjectType, Priority = 20, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.RelationshipType, Priority = 20, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.Package,    Priority = 20, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.Attribute,  Priority = 20, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.AttributeType, Priority = 20, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.RelAttrDef, Priority = 20, Collapsed = true)]
    public partial class MarkupTextControl : ContentBase , IContent
    {

        /// <summary>
        /// The key is the index returned by Items.Add, so it matches only while the combo box holds
        /// the items added in the last successful UpdateContent.
        /// </summary>
        Dictionary<int, DocumentationInfo> m_dcDocumentationIndexes;

        public MarkupTextControl(IDataService pService, string itemId, ItemType itemType)
            :base(pService, itemId, itemType)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            lblDocumentations.Text = CL10nHelper.L10n("General.Documentation");
            btnSave.Text = CL10nHelper.L10n("Button.Save");
        }

        public MarkupTextControl()
        {
            InitializeComponent();
        }

        #region IItemDetailsControl implementation

        public bool UpdateContent()
        {
            SuspendLayout();
            try
            {
                DocumentationInfo[] diInfos; 
                Service.DocumentationGetList(out diInfos);
                cbxDocumentations.Items.Clear();
                // On a null or empty list the combo box stays empty, Save is disabled and false is
                // returned.
                if (diInfos != null && diInfos.Length > 0)
                {
                    // Sorting before adding makes combo index 0 the first name in CompareTo order.
                    Array.Sort<DocumentationInfo>(diInfos, delegate(DocumentationInfo pInfo1, DocumentationInfo pInfo2){ return pInfo1.Name.CompareTo(pInfo2.Name); });
                    m_dcDocumentationIndexes = new Dictionary<int, DocumentationInfo>();
                    foreach (DocumentationInfo diInfo in diInfos)
                    {
                        int idxItem = cbxDocumentations.Items.Add(diInfo.Name);
                        m_dcDocumentationIndexes[idxItem] = diInfo;
                    }
                    // Setting the index raises SelectedIndexChanged, which loads the text for the
                    // first documentation, so the dictionary must already be filled at this point.
                    cbxDocumentations.SelectedIndex = 0;
                    btnSave.Enabled = true;
                }
                else
                {
                    btnSave.Enabled = false;
                    return false;
                }

                return true;

            }
            catch (ServiceErrorException e)
            {
                // Only ServiceErrorException is handled here; any other exception leaves the
                // method after ResumeLayout has run.
                GUIExceptionHelper.ManageException(this, "Unable to receive markup text", e);
                return false;
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// A fixed reported height; nothing in this class changes it.
        /// </summary>
        int m_heightRequired = 250;
        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.MarkupText"); } 
        }

        #endregion

        #region EventHandlers and private methods
        private void cbxDocumentations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string text;
                // The text is looked up by the chosen documentation's Id together with the item's
                // documentable type and its own id.
                Service.DocumentationMarkupTextGet(m_dcDocumentationIndexes[cbxDocumentations.SelectedIndex].Id, ConvertItemType(), ItemId, out text);
                // Line endings are normalised: CR is dropped and each LF becomes
                // Environment.NewLine, so both "a\r\nb" and "a\nb" show as two lines. Setting Text
                // also fires tbxMarkupText_TextChanged and so updates the previews.
                tbxMarkupText.Text = text.Replace("\r", "").Replace("\n", Environment.NewLine);
            }
            catch (Exception ex)
            {
                GUIExceptionHelper.ManageException(this, "Unable to receive markup text", ex);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Saves the text exactly as the box holds it, under the same key used for loading.
                Service.DocumentationMarkupTextSave(m_dcDocumentationIndexes[cbxDocumentations.SelectedIndex].Id, ConvertItemType(), ItemId, tbxMarkupText.Text);
            }
            catch (Exception ex)
            {
                GUIExceptionHelper.ManageException(this, "Unable to submit markup text", ex);
            }
        }

        /// <summary>
        /// Maps the six item types this control is registered for to the service's documentable
        /// types.
        /// </summary>
        private DocumentableItemType ConvertItemType()
        {
            switch (ItemType)
            {
                case RaltaDor.IceNet.Client.Studio.UI.ItemType.Attribute:
                    return DocumentableItemType.ObjAttrDef;
                case RaltaDor.IceNet.Client.Studio.UI.ItemType.ObjectType:
                    return DocumentableItemType.ObjType;
                case RaltaDor.IceNet.Client.Studio.UI.ItemType.RelationshipType:
                    return DocumentableItemType.RelType;
                case RaltaDor.IceNet.Client.Studio.UI.ItemType.Package:
                    return DocumentableItemType.Package;
                case RaltaDor.IceNet.Client.Studio.UI.ItemType.AttributeType:
                    return DocumentableItemType.AttrType;
                case RaltaDor.IceNet.Client.Studio.UI.ItemType.RelAttrDef:
                    return DocumentableItemType.RelAttrDef;
                // Any other type throws; the selection and save handlers catch it and report it
                // through GUIExceptionHelper.
                default:
                    // ich will eine Exception
                    throw new Exception("ConvertItemType: wrong parameter");
            }
        }

        internal void DispatchChange()
        {
            // Every control in the main frame is checked, and each one implementing
            // IMarkupPreviewControl receives the full current text.
            foreach (IControl pControl in ControlsConfig.Settings.MainFrame.AllControls)
            {
                if (pControl is RaltaDor.IceNet.Client.Studio.Controls.MarkupPreview.IMarkupPreviewControl)
                {
                    ((RaltaDor.IceNet.Client.Studio.Controls.MarkupPreview.IMarkupPreviewControl)pControl).ShowPreview(tbxMarkupText.Text);
                }
            }
        }

        private void tbxMarkupText_TextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, so the previews follow each keystroke.
            DispatchChange();
        }

        #endregion
    }
}
