/*
 * Asks the user for an id and an item type. On Find it walks the whole folder tree starting at
 * folder id "0" and, for each object found, asks the data service for relationships from that
 * object to the entered id. The combined relationships are exposed through SearchResult, and the
 * chosen type through ItemType, once the dialog returns OK. When the service reports an error, a
 * message box appears and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public partial class WhereUsedDialog : Form
    {
        #region Variables

        /// <summary>
        /// Stays null until a VaultObject search completes.
        /// </summary>
        private RelationshipInfo[] m_pSearchResult;
        private ItemType           m_selectedType;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_pButtonCancel;
        private System.Windows.Forms.Label m_pLabelId;
        private System.Windows.Forms.Label m_pLabelItemType;
        private System.Windows.Forms.Button m_pButtonFind;
        private System.Windows.Forms.TextBox m_ptextBoxId;
        private System.Windows.Forms.ComboBox m_pComboBoxTypes;
        #endregion

        #region Properties

        public RelationshipInfo[] SearchResult
        {
            get { return m_pSearchResult; }
        }

        public ItemType ItemType
        {
            get { return m_selectedType; }
        }

        #endregion

        #region Constructors

        public WhereUsedDialog()
        {
            this.InitializeComponent();

            this.Text = CL10nHelper.L10n("Control.SearchById");
            this.m_pLabelId.Text = CL10nHelper.L10n("General.Id");
            this.m_pLabelItemType.Text = CL10nHelper.L10n("ContextMenu.Item");
            this.m_pButtonFind.Text = CL10nHelper.L10n("General.Find");
            this.m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");

            this.PrepareTypesComboBox();
        }

        #endregion

        #region Members

        /// <summary>
        /// VaultObject is the only choice, and it is selected at once, so SelectedItem is never
        /// null when Find runs.
        /// </summary>
        private void PrepareTypesComboBox()
        {
            this.m_pComboBoxTypes.Items.Add(ItemType.VaultObject);
            this.m_pComboBoxTypes.SelectedIndex = 0;
        }

        /// <summary>
        /// Depth-first recursion: it adds this folder's objects, then each subfolder's objects in
        /// the order returned. It makes one FolderGetObjects call and one FolderGetDetails call per
        /// folder, and the recursion goes as deep as the folders are nested.
        /// </summary>
        private List<ObjectInfo> GetAllObjects(String folderId)
        {
            List<ObjectInfo> allObjects = new List<ObjectInfo>();

            ObjectInfo[] objectsArray;
            ControlsConfig.Settings.DataService.FolderGetObjects(folderId, out objectsArray);
            allObjects.AddRange(objectsArray);

            FolderInfo[] innerFolders;
            FolderInfo pDescendant, pParent;
            ControlsConfig.Settings.DataService.FolderGetDetails(folderId, out pDescendant,
                                                                            out pParent, out innerFolders);
            foreach (FolderInfo subFolder in innerFolders)
            {
                allObjects.AddRange(this.GetAllObjects(subFolder.Id));
            }

            return allObjects;
        }

        #endregion

        #region Control EventHandlers

        private void m_pButtonFind_Click(object sender, EventArgs e)
        {
            String id = this.m_ptextBoxId.Text;
            // An empty id does nothing, and the dialog stays open.
            if (String.IsNullOrEmpty(id)) return;

            this.m_selectedType = (ItemType)this.m_pComboBoxTypes.SelectedItem;

            try
            {
                if (this.m_selectedType == ItemType.VaultObject)
                {
                    // All objects are gathered before any relationship query, so the number of
                    // service calls grows with the total object count.
                    List<ObjectInfo> allObjects = this.GetAllObjects("0");

                    List<RelationshipInfo> searchResult = new List<RelationshipInfo>();
                    foreach (ObjectInfo pObjectInfo in allObjects)
                    {
                        RelationshipInfo[] relationships;
                        // Each object is queried as the subject, with the entered id as the
                        // target, in the subject-to-target direction.
                        ControlsConfig.Settings.DataService.ObjectGetRelationships(pObjectInfo.Id,
                            id, RelDirection.rtSubjectToTarget, out relationships);
                        searchResult.AddRange(relationships);
                    }

                    m_pSearchResult = searchResult.ToArray();
                }
                // A type other than VaultObject would reach this line with no search, but the
                // combo offers only VaultObject.
                this.DialogResult = DialogResult.OK;
            }
            catch (ServiceErrorException ex)
            {
                // Resetting to None keeps the modal form open so the user can correct the id.
                // Other exception types are not caught here.
                this.DialogResult = DialogResult.None;
                MessageBox.Show(
                    this.m_selectedType.ToString() + " with id [" + id + "] not found. " + ex.Message,
                    "Find Object");
            }
        }

        private void SearchByIdDialog_Load(object sender, EventArgs e)
        {
            this.ApplyStyle();
            this.Icon = RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;
        }

        #endregion

        /// <summary>
        /// Closing a modal form this way ends it with DialogResult Cancel, since that button is
        /// also the form's CancelButton.
        /// </summary>
        private void m_pButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
