/*
 * Shows and edits the properties of a single object item: the constructor translates the labels,
 * and UpdateContent pulls the object's details, lock state and folder name from the data service
 * into the controls. A copy of the last saved ObjectInfo is kept in m_sBackup and is the base for
 * every later write. Name and description are written back when their boxes lose focus, or
 * together with a picked object type on Save or Ctrl+S. The lock link locks or unlocks the object
 * and then re-reads the lock state. The folder and type links open a details view docked to the
 * right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Object
{
    [ItemDetailsContent(ItemType = ItemType.AESCryptoObject, Priority = 0)]
    [ItemDetailsContent(ItemType = ItemType.RSACryptoObject, Priority = 0)]
    [ItemDetailsContent(ItemType = ItemType.FileObject, Priority = 0)]
    [ItemDetailsContent(ItemType = ItemType.X509CryptoObject, Priority = 0)]
    [ItemDetailsContent(ItemType = ItemType.SigningRequestCsr, Priority = 0)]
    public partial class PropertiesControl : ContentBase, IContent
    {
        /// <summary>
        /// Main constructor. It builds the layout, fills the parent, hooks the lock icon to the
        /// shared image list and sets every label from the localisation keys.
        /// </summary>
        public PropertiesControl(IDataService pService, string objectId, ItemType itemType) : base (pService, objectId, itemType)
        {
            this.InitializeComponent();
            this.Dock = DockStyle.Fill;

            //Label deklarieren
            this.m_pLockImage.Text = "   ";
            // The designer's placeholder text is replaced with spaces, and the icon is then picked
            // by ImageIndex in UpdateLockInfo.
            this.m_pLockImage.ImageList = CImageHelper.ImageList;
            //Uebersetzungen bekanntgeben
            this.m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
            this.m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
            this.m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
            this.m_pLabelCreatedBy.Text = CL10nHelper.L10n("ItemDetails.CreatedBy") + ":";
            // The three "on" labels sit beside a "by" box, so they take the translated text with
            // no colon, unlike the other labels.
            this.m_pLabelCreatedOn.Text = CL10nHelper.L10n("ItemDetails.On");
            this.m_pLabelChangedBy.Text = CL10nHelper.L10n("ItemDetails.ChangedBy") + ":";
            this.m_pLabelChangedOn.Text = CL10nHelper.L10n("ItemDetails.On");
            this.m_pLabelLockedBy.Text = CL10nHelper.L10n("ItemDetails.LockedBy") + ":";
            this.m_pLabelLockedOn.Text = CL10nHelper.L10n("ItemDetails.On");
            this.m_pCheckBoxFile.Text = CL10nHelper.L10n("General.File");
            this.m_pLabelFolder.Text = CL10nHelper.L10n("General.Folder") + ":";
            this.m_pLabelObjectType.Text = CL10nHelper.L10n("General.ObjectType") + ":";
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+S runs the same save path as the Save button and returns true, so the key goes
            // no further. The null sender is harmless because ButtonSubmit_Click never reads it.
            if (keyData == (Keys.S | Keys.Control))
            {
                this.ButtonSubmit_Click(null, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    
        /// <summary>
        /// Holds the type picked in ObjTypeSelectDialog. Its Id stays null until a pick is made,
        /// and Save and the type link both test for that.
        /// </summary>
        ObjectTypeInfo m_ObjTypeInfo;
        /// <summary>
        /// Stays -1 until UpdateContent succeeds once.
        /// </summary>
        int m_heightRequired = -1;
        
        /// <summary>
        /// Only builds the layout. It passes nothing to the base and skips the docking and the
        /// translated labels that the other constructor applies.
        /// </summary>
        public PropertiesControl()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Returns false if any service call reports failure or anything throws. The exception is
        /// swallowed, and the finally block still resumes layout on every path.
        /// </summary>
        public bool UpdateContent()
        {
            try
            {
                this.SuspendLayout();
                ObjectDetail objDetail;
                if (!this.Service.ObjectGetDetails(this.ItemId, out objDetail))
                    return false;

                this.m_pTextBoxID.Text = objDetail.ObjInfo.Id;
                this.m_pTextBoxName.Text = objDetail.ObjInfo.Name;
                this.m_pTextBoxDescription.Text = objDetail.ObjInfo.Description;
                this.m_pTextBoxCreatedBy.Text = objDetail.ObjInfo.CreatedBy;
                this.m_pTextBoxCreatedOn.Text = objDetail.ObjInfo.CreatedOn;
                this.m_pTextBoxChangedBy.Text = objDetail.ObjInfo.ChangedBy;
                this.m_pTextBoxChangedOn.Text = objDetail.ObjInfo.ChangedOn;
                this.m_pCheckBoxFile.Checked = objDetail.ObjInfo.IsFile;
                // The lock fields and icon must be filled before the folder lookup. A failure here
                // stops the fill with the folder link left unchanged.
                if (!UpdateLockInfo())
                    return false;
                FolderInfo fInfo;
                if (!this.Service.FolderGetInfo(objDetail.ObjInfo.FolderId, out fInfo))
                    return false;
                this.m_pTaskItemFolder.Text = fInfo.Name;
                this.m_pTaskItemObjectType.Text = CL10nHelper.L10n("Button.GoToDefinition");
                this.m_pTextBoxObjectType.Text = objDetail.ObjInfo.ObjTypeDisplayName;
                // The stored copy is the base for later writes. The Leave handlers compare the
                // boxes against it, and on an error the boxes are reset from it.
                this.m_sBackup = objDetail.ObjInfo;
                 // The Tags carry the ids the two link handlers open later. Until this runs they
                 // are null.
                 this.m_pTaskItemFolder.Tag = objDetail.ObjInfo.FolderId;
                this.m_pTaskItemObjectType.Tag = objDetail.ObjInfo.ObjTypeId;
    
                m_heightRequired = Height;
                return true;
            }
            catch
            {
            }
            finally
            {
                this.ResumeLayout();
            }
            return false;
        }

        ObjectInfo m_sBackup;
        bool m_isLocked;
        string m_lockedBy;
        string m_lockedOn;

        /// <summary>
        /// Caches the lock flag, owner and time in fields that the lock link reads to choose
        /// between lock and unlock. A lock held by the configured user shows the blue icon. A lock
        /// held by anyone else shows the red icon and disables the link. No lock clears the icon
        /// with -1.
        /// </summary>
        private bool UpdateLockInfo()
        {
            if (!this.Service.ObjectGetLock(this.ItemId, out this.m_isLocked, out this.m_lockedBy, out this.m_lockedOn))
                return false;
            this.m_pTaskItemLockUnlock.Text = this.m_isLocked ? CL10nHelper.L10n("ContextMenu.UnlockObject") : CL10nHelper.L10n("ContextMenu.LockObject");
            this.m_pTextBoxLockedBy.Text = this.m_lockedBy;
            this.m_pTextBoxLockedOn.Text = this.m_lockedOn;
            if (this.m_isLocked)
            {
                if (this.m_lockedBy.Equals(ControlsConfig.Settings.UserName))
                    this.m_pLockImage.ImageIndex = CImageHelper.GetIndex("System-LockedBlue");
                else
                {
                    this.m_pTaskItemLockUnlock.Enabled = false;
                    this.m_pLockImage.ImageIndex = CImageHelper.GetIndex("System-LockedRed");
                }
            }
            else
                this.m_pLockImage.ImageIndex = -1;
            return true;
        }

        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.Properties"); }
        }

        /// <summary>
        /// Adds an image to the shared list on first use, fetching it from the service. It returns
        /// -1 if the service gives no image or if anything throws, so a caller can always assign
        /// the result to ImageIndex.
        /// </summary>
        private int GetImageIndex(string imageId)
        {
            try
            {
                if (!CImageHelper.Contains(imageId))
                {
                    Image img = null;
                    this.Service.ServiceGetImage(imageId, out img);
                    if (img == null)
                        return -1;
                    CImageHelper.AddImage(imageId, img);
                }
                return CImageHelper.GetIndex(imageId);
            }
            catch
            {
                return -1;
            }
        }


        private void TextBoxName_Leave(object sender, EventArgs e)
        {
            TextBox tBox = (TextBox)sender;
            try
            {
                // Writes only when the text differs from the stored copy. m_sBackup changes only
                // when ObjectUpdate returns true, so after a false return the edit stays on screen
                // and the next Leave tries again. An exception puts the saved name back in the
                // box.
                if (tBox.Text != m_sBackup.Name)
                {
                    ObjectInfo sInfo = m_sBackup;
                    sInfo.Name = tBox.Text;
                    if (this.Service.ObjectUpdate(sInfo))
                        m_sBackup = sInfo;
                }
            }
            catch
            {
                tBox.Text = m_sBackup.Name;
            }
        }

        private void TextBoxDescription_Leave(object sender, EventArgs e)
        {
            TextBox tBox = (TextBox)sender;
            try
            {
                // Follows the same rules as the name handler, applied to the description.
                if (tBox.Text != m_sBackup.Description)
                {
                    ObjectInfo sInfo = m_sBackup;
                    sInfo.Description = tBox.Text;
                    if (this.Service.ObjectUpdate(sInfo))
                        m_sBackup = sInfo;
                }
            }
            catch
            {
                tBox.Text = m_sBackup.Description;
            }
        }

        private void ButtonSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabling the button stops a second save while this one runs. The finally block
                // turns it back on whatever the outcome.
                this.m_pButtonSubmit.Enabled = false;

                ObjectInfo sInfo = m_sBackup;
                sInfo.Name = this.m_pTextBoxName.Text;
                sInfo.Description = this.m_pTextBoxDescription.Text;
                if (this.Service.ObjectUpdate(sInfo))
                {
                    m_sBackup = sInfo;
                }
                // The type change runs whether or not the name and description update succeeded.
                // Its branch saves sInfo as the new backup, which then also carries the new name
                // and description.
                if (m_ObjTypeInfo.Id != null && this.Service.ObjectChangeType(sInfo.Id, m_ObjTypeInfo.Id))
                {
                    sInfo.ObjTypeDisplayName = m_ObjTypeInfo.DisplayName;
                    sInfo.ObjTypeName = m_ObjTypeInfo.Name;
                    sInfo.ObjTypeId = m_ObjTypeInfo.Id;
                    m_sBackup = sInfo;
                }
            }
            catch (ServiceErrorException serviceErrorException)
            {
                // A service error only shows the server's message and leaves the edited text in
                // place. Any other exception also resets both boxes to the stored copy.
                MessageBox.Show("Can't update object: " + serviceErrorException.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception exception)
            {
                MessageBox.Show("Can't update object: " + exception.Message, "Server error:");
                this.m_pTextBoxName.Text = this.m_sBackup.Name;
                this.m_pTextBoxDescription.Text = this.m_sBackup.Description;
            }
            finally
            {
                this.m_pButtonSubmit.Enabled = true;
            }
        }

        private void TaskItemLockUnlock_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only left clicks act. The flag cached by the last UpdateLockInfo decides between
            // lock and unlock. If the service returns false the display is not refreshed, and on
            // success the lock state is read again.
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    if (!this.m_isLocked)
                    {
                        if (!this.Service.ObjectLock(this.ItemId))
                            return;
                    }
                    else
                    {
                        if (!this.Service.ObjectUnLock(this.ItemId))
                            return;
                    }
                    this.UpdateLockInfo();
                }
                catch (ServiceErrorException serviceErrorException)
                {
                    MessageBox.Show("Can't Lock/Unlock object: " + serviceErrorException.ServiceResult["ErrorMessage"].ToString(), "Server error:");
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Can't Lock/Unlock object: " + exception.Message, "Unexpected error:");
                }
            }
        }

        private void TaskItemObjectType_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                string id;
                // The picked type is preferred over the loaded one, even before Save. The
                // definition opened is therefore the one shown in the type box.
                if (m_ObjTypeInfo.Id != null)
                    id = m_ObjTypeInfo.Id;
                else
                    id = (string)this.m_pTaskItemObjectType.Tag;
                IItemDetailsControl rControl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, id, ItemType.ObjectType, id);
                ControlsConfig.Settings.MainFrame.DisplayControl(rControl, DisplayStyle.DockedRight);
            }
        }

        private void TaskItemFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The Tag holds the folder id set by UpdateContent and is null before the first
                // successful fill.
                string tag = (string)this.m_pTaskItemFolder.Tag;
                IItemDetailsControl rControl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, tag, ItemType.Folder, tag);
                ControlsConfig.Settings.MainFrame.DisplayControl(rControl, DisplayStyle.DockedRight);
            }
        }

        private void m_pButtonObjType_Click(object sender, EventArgs e)
        {
            ObjTypeSelectDialog dlg = new ObjTypeSelectDialog();
            // Only OK applies the pick. The choice just updates the text box and m_ObjTypeInfo,
            // and reaches the server only on Save.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_ObjTypeInfo = dlg.ObjectTypeInfo;
                this.m_pTextBoxObjectType.Text = m_ObjTypeInfo.DisplayName;
            }
        }
    }
}
