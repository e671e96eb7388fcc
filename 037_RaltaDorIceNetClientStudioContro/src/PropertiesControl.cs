/*
 * Shows and edits the properties of one relationship item in a WinForms panel. UpdateContent loads
 * the relationship from the data service, fills the read-only fields and the three link labels,
 * and keeps the result in m_sBackup. Later saves start from m_sBackup, and the link handlers read
 * ids from the Tags, so UpdateContent must succeed before either is used. Description is the only
 * editable field; it goes back to the server through RelationshipUpdate when its box loses focus,
 * when Save is clicked, or on Ctrl+S. The link labels open a details view of the relationship type
 * or of either endpoint object in the main frame.
 */
#region Using Directives

using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls
{
    namespace ItemDetails
    {
        namespace Item
        {
            namespace Relationship
            {
                [ItemDetailsContent(ItemType=UI.ItemType.ItRelationship, Priority=0)]
                public class PropertiesControl : ContentBase, IContent
                {
                    /// <summary>
                    /// Stays -1 until UpdateContent succeeds, then holds the control's Height at
                    /// that moment; HeightRequired exposes it unchanged.
                    /// </summary>
                    private int m_heightRequired = -1;

                    /// <summary>
                    /// Last relationship state known to match the server. Saves build their update
                    /// from it and assign it back only when RelationshipUpdate returns true, so a
                    /// failed save leaves it as it was.
                    /// </summary>
                    private RelationshipInfo m_sBackup;
                    
                    /// <summary>
                    /// The service and relationship id go to ContentBase, which exposes them as
                    /// Service and ItemId for UpdateContent and the save handlers.
                    /// </summary>
                    public PropertiesControl(WebProxy.IDataService pService, string relationshipId, UI.ItemType itemType)
                        : base(pService, relationshipId, itemType)
                    {                        
                        InitializeComponent();

                        // Fill docking makes the control take the whole area its host gives it,
                        // and the anchored children stretch with it.
                        Dock = DockStyle.Fill;

                        // set localized text
                        m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
                        // Each caption is looked up by resource key and replaces the English text
                        // set in InitializeComponent, so the constructor must call
                        // InitializeComponent first.
                        m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
                        m_pLabelCreatedBy.Text = CL10nHelper.L10n("ItemDetails.CreatedBy") + ":";
                        // The two "on" captions get no trailing colon, unlike the designer text
                        // "on:".
                        m_pLabelCreatedOn.Text = CL10nHelper.L10n("ItemDetails.On");
                        m_pLabelChangedBy.Text = CL10nHelper.L10n("ItemDetails.ChangedBy") + ":";
                        m_pLabelChangedOn.Text = CL10nHelper.L10n("ItemDetails.On");
                        m_pLabelRelationshipType.Text = CL10nHelper.L10n("General.RelationshipType") + ":";
                        // The From caption is built from two keys, for example "Object" + " " +
                        // "From" + ":" gives "Object From:".
                        m_pLabelObjectFrom.Text = CL10nHelper.L10n("General.Object") + " " + CL10nHelper.L10n("General.From") + ":";
                        m_pLabelObjectTo.Text = CL10nHelper.L10n("General.To") + ":";
                    }

                    /// <summary>
                    /// Ctrl+S runs the same save as the Save button. Returning true marks the key
                    /// as handled, so it is not passed on.
                    /// </summary>
                    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
                    {
                        // Ctrl+S
                        if (keyData == (Keys.Control | Keys.S))
                        {
                            // The null sender is harmless because ButtonSubmit_Click never reads
                            // it.
                            ButtonSubmit_Click(null, EventArgs.Empty);
                            return true;
                        }
                        // Other keys go to the default handling.
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
                    
                    /// <summary>
                    /// Calls only InitializeComponent, so the labels keep their designer text, Dock
                    /// is left unchanged, and no service or id is passed to the base.
                    /// </summary>
                    public PropertiesControl()
                    {
                        InitializeComponent();
                    }

                    /// <summary>
                    /// Returns true only when the server call succeeds and every field is filled. A
                    /// false return from RelationshipGetInfo and any exception both return false,
                    /// and in those cases m_sBackup and m_heightRequired are not updated.
                    /// </summary>
                    public bool UpdateContent()
                    {
                        try
                        {
                            // Layout is held back while the fields change. ResumeLayout sits in
                            // finally, so layout restarts on the early return and on exceptions
                            // too.
                            SuspendLayout();
                            RelationshipInfo sInfo;

                            // get information from server
                            if (!Service.RelationshipGetInfo(ItemId, out sInfo))
                            {
                                return false;
                            }

                            m_pTextBoxID.Text = sInfo.Id;
                            m_pTextBoxDescription.Text = sInfo.Description;
                            m_pTextBoxCreatedBy.Text = sInfo.CreatedBy;
                            m_pTextBoxCreatedOn.Text = sInfo.CreatedOn;
                            m_pTextBoxChangedBy.Text = sInfo.ChangedBy;
                            m_pTextBoxChangedOn.Text = sInfo.ChangedOn;
                            m_pTaskItemRelationshipType.Text = sInfo.RelTypeDisplayName;
                            // ObjectFrom and ObjectTo are dereferenced here, so a missing endpoint
                            // throws, and the catch turns that into a false return.
                            m_pTaskItemObjectFrom.Text = sInfo.ObjectFrom.Name;
                            m_pTaskItemObjectTo.Text = sInfo.ObjectTo.Name;

                            // Stored only after every field has been filled, so a failure partway
                            // through leaves the previous backup in place.
                            m_sBackup = sInfo;

                            // The Tags hold the ids that the LinkClicked handlers cast back to
                            // string and use to open the linked item.
                            m_pTaskItemRelationshipType.Tag = sInfo.RelTypeId;
                            m_pTaskItemObjectFrom.Tag = sInfo.ObjectFrom.Id;
                            m_pTaskItemObjectTo.Tag = sInfo.ObjectTo.Id;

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

                    public int HeightRequired
                    {
                        get
                        {
                            return m_heightRequired;
                        }
                    }

                    public string Title
                    {
                        get
                        {
                            return CL10nHelper.L10n("ItemDetails.Properties");
                        }
                    }

                    /// <summary>
                    /// method gets the image index of specified image id in CImageHelper
                    /// </summary>
                    /// <param name="imageId">Image id</param>
                    /// <returns>Image index of itme</returns>
                    private int GetImageIndex(string imageId)
                    {
                        try
                        {
                            if (!CImageHelper.Contains(imageId))
                            {
                                Image sImage = null;
                                Service.ServiceGetImage(imageId, out sImage);

                                if (sImage == null)
                                {
                                    return -1;
                                }

                                CImageHelper.AddImage(imageId, sImage);
                            }

                            return CImageHelper.GetIndex(imageId);
                        }
                        catch { }

                        return -1;
                    }

                    /// <summary>
                    /// Saves only when the text differs from the backup. If RelationshipUpdate
                    /// returns false, the edited text stays in the box while the backup keeps the
                    /// old value, so the next Leave tries again. If it throws, the box is reset to
                    /// the backed-up description.
                    /// </summary>
                    private void TextBoxDescription_Leave(object sender, EventArgs e)
                    {
                        TextBox sTextBox = (TextBox)sender;

                        try
                        {
                            // Comparing against the backup avoids a server call each time focus
                            // passes through the box without an edit.
                            if (sTextBox.Text != m_sBackup.Description)
                            {
                                RelationshipInfo sNew = m_sBackup;
                                sNew.Description = sTextBox.Text;

                                if (Service.RelationshipUpdate(sNew))
                                {
                                    m_sBackup = sNew;
                                }
                            }
                        }
                        catch
                        {
                            sTextBox.Text = m_sBackup.Description;
                        }
                    }

                    /// <summary>
                    /// Unlike the Leave handler, this always sends an update, even when the text is
                    /// unchanged. The button is disabled while the call runs and re-enabled in
                    /// finally whatever the outcome, which blocks repeated clicks during the call.
                    /// </summary>
                    private void ButtonSubmit_Click(object sender, EventArgs e)
                    {
                        try
                        {
                            m_pButtonSubmit.Enabled = false;

                            RelationshipInfo sNew = m_sBackup;
                            sNew.Description = m_pTextBoxDescription.Text;

                            if (Service.RelationshipUpdate(sNew))
                            {
                                m_sBackup = sNew;
                            }
                        }
                        catch
                        {
                            // On an exception the box goes back to the last value known to be
                            // saved.
                            m_pTextBoxDescription.Text = m_sBackup.Description;
                        }
                        finally
                        {
                            m_pButtonSubmit.Enabled = true;
                        }
                    }

                    /// <summary>
                    /// Opens the relationship type as a new details view. Only a left click acts.
                    /// </summary>
                    private void TaskItemRelationshipType_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            // Set by UpdateContent; before that the Tag is null.
                            string itemId = (string)m_pTaskItemRelationshipType.Tag;

                            // The same id is passed twice; the arguments differ from the object
                            // links only in the item type.
                            IItemDetailsControl sItemDetails = new ItemDetailsControl(
                                ControlsConfig.Settings.DataService,
                                ControlsConfig.Settings.MainFrame,
                                typeof(ItemDetailsControl).Name,
                                itemId,
                                UI.ItemType.ItRelationshipType,
                                itemId);

                            // LocateContent is the display style used by all three link handlers.
                            ControlsConfig.Settings.MainFrame.DisplayControl(sItemDetails, DisplayStyle.LocateContent);
                        }
                    }

                    /// <summary>
                    /// Same as the relationship type link, but opens the source object with
                    /// ItemType.ItObject.
                    /// </summary>
                    private void TaskItemObjectFrom_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            string itemId = (string)m_pTaskItemObjectFrom.Tag;

                            IItemDetailsControl sItemDetails = new ItemDetailsControl(
                                ControlsConfig.Settings.DataService,
                                ControlsConfig.Settings.MainFrame,
                                typeof(ItemDetailsControl).Name,
                                itemId,
                                UI.ItemType.ItObject,
                                itemId);

                            ControlsConfig.Settings.MainFrame.DisplayControl(sItemDetails, DisplayStyle.LocateContent);
                        }
                    }

                    /// <summary>
                    /// Mirrors the From link, using the target object's id.
                    /// </summary>
                    private void TaskItemObjectTo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            string itemId = (string)m_pTaskItemObjectTo.Tag;

                            IItemDetailsControl sItemDetails = new ItemDetailsControl(
                                ControlsConfig.Settings.DataService,
                                ControlsConfig.Settings.MainFrame,
                                typeof(ItemDetailsControl).Name,
                                itemId,
                                UI.ItemType.ItObject,
                                itemId);

                            ControlsConfig.Settings.MainFrame.DisplayControl(sItemDetails, DisplayStyle.LocateContent);
                        }
                    }
                    
                    /// <summary>
                    /// Clean up any resources being used.
                    /// </summary>
                    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
                    protected override void Dispose(bool disposing)
                    {
                        // components is disposed only when called from Dispose() rather than from
                        // a finalizer, and only if it was ever created.
                        if (disposing && (components != null))
                        {
                            components.Dispose();
                        }
                        base.Dispose(disposing);
                    }
                    
                    #region Component Designer generated code

                    /// <summary>
                    /// Required method for Designer support - do not modify
                    /// the contents of this method with the code editor.
                    /// </summary>
                    private void InitializeComponent()
                    {
                            this.m_pLabelID = new System.Windows.Forms.Label();
                            this.m_pTextBoxID = new System.Windows.Forms.TextBox();
                            this.m_pLabelDescription = new System.Windows.Forms.Label();
                            this.m_pTextBoxDescription = new System.Windows.Forms.TextBox();
                            this.m_pLabelCreatedBy = new System.Windows.Forms.Label();
                            this.m_pLabelChangedBy = new System.Windows.Forms.Label();
                            this.m_pSplitContainerCreatedChanged = new System.Windows.Forms.SplitContainer();
                            this.m_pTextBoxChangedBy = new System.Windows.Forms.TextBox();
                            this.m_pTextBoxCreatedBy = new System.Windows.Forms.TextBox();
                            this.m_pTextBoxChangedOn = new System.Windows.Forms.TextBox();
                            this.m_pLabelChangedOn = new System.Windows.Forms.Label();
                            this.m_pTextBoxCreatedOn = new System.Windows.Forms.TextBox();
                            this.m_pLabelCreatedOn = new System.Windows.Forms.Label();
                            this.m_pLabelRelationshipType = new System.Windows.Forms.Label();
                            this.m_pLabelObjectFrom = new System.Windows.Forms.Label();
                            this.m_pLabelObjectTo = new System.Windows.Forms.Label();
                            this.m_pTaskItemRelationshipType = new System.Windows.Forms.LinkLabel();
                            this.m_pTaskItemObjectFrom = new System.Windows.Forms.LinkLabel();
                            this.m_pTaskItemObjectTo = new System.Windows.Forms.LinkLabel();
                            this.m_pButtonSubmit = new System.Windows.Forms.Button();
                            this.m_pSplitContainerCreatedChanged.Panel1.SuspendLayout();
                            this.m_pSplitContainerCreatedChanged.Panel2.SuspendLayout();
                            this.m_pSplitContainerCreatedChanged.SuspendLayout();
                            this.SuspendLayout();
                            // 
                            // m_pLabelID
                            // 
                            this.m_pLabelID.AutoSize = true;
                            this.m_pLabelID.Location = new System.Drawing.Point(3, 15);
                            this.m_pLabelID.Name = "m_pLabelID";
                            this.m_pLabelID.Size = new System.Drawing.Size(21, 13);
                            this.m_pLabelID.TabIndex = 0;
                            this.m_pLabelID.Text = "ID:";
                            // 
                            // m_pTextBoxID
                            // 
                            this.m_pTextBoxID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pTextBoxID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                            this.m_pTextBoxID.Location = new System.Drawing.Point(109, 12);
                            this.m_pTextBoxID.Name = "m_pTextBoxID";
                            this.m_pTextBoxID.ReadOnly = true;
                            this.m_pTextBoxID.Size = new System.Drawing.Size(204, 22);
                            this.m_pTextBoxID.TabIndex = 1;
                            // 
                            // m_pLabelDescription
                            // 
                            this.m_pLabelDescription.AutoSize = true;
                            this.m_pLabelDescription.Location = new System.Drawing.Point(3, 39);
                            this.m_pLabelDescription.Name = "m_pLabelDescription";
                            this.m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
                            this.m_pLabelDescription.TabIndex = 2;
                            this.m_pLabelDescription.Text = "Description:";
                            // 
                            // m_pTextBoxDescription
                            // 
                            this.m_pTextBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pTextBoxDescription.Location = new System.Drawing.Point(109, 37);
                            this.m_pTextBoxDescription.Multiline = true;
                            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
                            this.m_pTextBoxDescription.Size = new System.Drawing.Size(204, 54);
                            this.m_pTextBoxDescription.TabIndex = 3;
                            this.m_pTextBoxDescription.Leave += new System.EventHandler(this.TextBoxDescription_Leave);
                            // 
                            // m_pLabelCreatedBy
                            // 
                            this.m_pLabelCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pLabelCreatedBy.AutoSize = true;
                            this.m_pLabelCreatedBy.Location = new System.Drawing.Point(3, 103);
                            this.m_pLabelCreatedBy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
                            this.m_pLabelCreatedBy.Name = "m_pLabelCreatedBy";
                            this.m_pLabelCreatedBy.Size = new System.Drawing.Size(61, 13);
                            this.m_pLabelCreatedBy.TabIndex = 4;
                            this.m_pLabelCreatedBy.Text = "Created by:";
                            // 
                            // m_pLabelChangedBy
                            // 
                            this.m_pLabelChangedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pLabelChangedBy.AutoSize = true;
                            this.m_pLabelChangedBy.Location = new System.Drawing.Point(3, 126);
                            this.m_pLabelChangedBy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
                            this.m_pLabelChangedBy.Name = "m_pLabelChangedBy";
                            this.m_pLabelChangedBy.Size = new System.Drawing.Size(67, 13);
                            this.m_pLabelChangedBy.TabIndex = 5;
                            this.m_pLabelChangedBy.Text = "Changed by:";
                            // 
                            // m_pSplitContainerCreatedChanged
                            // 
                            this.m_pSplitContainerCreatedChanged.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pSplitContainerCreatedChanged.IsSplitterFixed = true;
                            this.m_pSplitContainerCreatedChanged.Location = new System.Drawing.Point(102, 93);
                            this.m_pSplitContainerCreatedChanged.Margin = new System.Windows.Forms.Padding(2);
                            this.m_pSplitContainerCreatedChanged.Name = "m_pSplitContainerCreatedChanged";
                            // 
                            // m_pSplitContainerCreatedChanged.Panel1
                            // 
                            this.m_pSplitContainerCreatedChanged.Panel1.Controls.Add(this.m_pTextBoxChangedBy);
                            this.m_pSplitContainerCreatedChanged.Panel1.Controls.Add(this.m_pTextBoxCreatedBy);
                            // 
                            // m_pSplitContainerCreatedChanged.Panel2
                            // 
                            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pTextBoxChangedOn);
                            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pLabelChangedOn);
                            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pTextBoxCreatedOn);
                            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pLabelCreatedOn);
                            this.m_pSplitContainerCreatedChanged.Size = new System.Drawing.Size(214, 53);
                            this.m_pSplitContainerCreatedChanged.SplitterDistance = 96;
                            this.m_pSplitContainerCreatedChanged.SplitterWidth = 1;
                            this.m_pSplitContainerCreatedChanged.TabIndex = 6;
                            // 
                            // m_pTextBoxChangedBy
                            // 
                            this.m_pTextBoxChangedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pTextBoxChangedBy.Enabled = false;
                            this.m_pTextBoxChangedBy.Location = new System.Drawing.Point(5, 28);
                            this.m_pTextBoxChangedBy.Margin = new System.Windows.Forms.Padding(2);
                            this.m_pTextBoxChangedBy.Name = "m_pTextBoxChangedBy";
                            this.m_pTextBoxChangedBy.Size = new System.Drawing.Size(88, 20);
                            this.m_pTextBoxChangedBy.TabIndex = 1;
                            // 
                            // m_pTextBoxCreatedBy
                            // 
                            this.m_pTextBoxCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pTextBoxCreatedBy.Enabled = false;
                            this.m_pTextBoxCreatedBy.Location = new System.Drawing.Point(5, 6);
                            this.m_pTextBoxCreatedBy.Margin = new System.Windows.Forms.Padding(2);
                            this.m_pTextBoxCreatedBy.Name = "m_pTextBoxCreatedBy";
                            this.m_pTextBoxCreatedBy.Size = new System.Drawing.Size(88, 20);
                            this.m_pTextBoxCreatedBy.TabIndex = 0;
                            // 
                            // m_pTextBoxChangedOn
                            // 
                            this.m_pTextBoxChangedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pTextBoxChangedOn.Enabled = false;
                            this.m_pTextBoxChangedOn.Location = new System.Drawing.Point(24, 28);
                            this.m_pTextBoxChangedOn.Margin = new System.Windows.Forms.Padding(2);
                            this.m_pTextBoxChangedOn.Name = "m_pTextBoxChangedOn";
                            this.m_pTextBoxChangedOn.Size = new System.Drawing.Size(90, 20);
                            this.m_pTextBoxChangedOn.TabIndex = 3;
                            // 
                            // m_pLabelChangedOn
                            // 
                            this.m_pLabelChangedOn.AutoSize = true;
                            this.m_pLabelChangedOn.Location = new System.Drawing.Point(-2, 31);
                            this.m_pLabelChangedOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
                            this.m_pLabelChangedOn.Name = "m_pLabelChangedOn";
                            this.m_pLabelChangedOn.Size = new System.Drawing.Size(22, 13);
                            this.m_pLabelChangedOn.TabIndex = 2;
                            this.m_pLabelChangedOn.Text = "on:";
                            // 
                            // m_pTextBoxCreatedOn
                            // 
                            this.m_pTextBoxCreatedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pTextBoxCreatedOn.Enabled = false;
                            this.m_pTextBoxCreatedOn.Location = new System.Drawing.Point(24, 6);
                            this.m_pTextBoxCreatedOn.Margin = new System.Windows.Forms.Padding(2);
                            this.m_pTextBoxCreatedOn.Name = "m_pTextBoxCreatedOn";
                            this.m_pTextBoxCreatedOn.Size = new System.Drawing.Size(90, 20);
                            this.m_pTextBoxCreatedOn.TabIndex = 1;
                            // 
                            // m_pLabelCreatedOn
                            // 
                            this.m_pLabelCreatedOn.AutoSize = true;
                            this.m_pLabelCreatedOn.Location = new System.Drawing.Point(-2, 8);
                            this.m_pLabelCreatedOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
                            this.m_pLabelCreatedOn.Name = "m_pLabelCreatedOn";
                            this.m_pLabelCreatedOn.Size = new System.Drawing.Size(22, 13);
                            this.m_pLabelCreatedOn.TabIndex = 0;
                            this.m_pLabelCreatedOn.Text = "on:";
                            // 
                            // m_pLabelRelationshipType
                            // 
                            this.m_pLabelRelationshipType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pLabelRelationshipType.AutoSize = true;
                            this.m_pLabelRelationshipType.Location = new System.Drawing.Point(3, 151);
                            this.m_pLabelRelationshipType.Name = "m_pLabelRelationshipType";
                            this.m_pLabelRelationshipType.Size = new System.Drawing.Size(91, 13);
                            this.m_pLabelRelationshipType.TabIndex = 7;
                            this.m_pLabelRelationshipType.Text = "Relationship type:";
                            // 
                            // m_pLabelObjectFrom
                            // 
                            this.m_pLabelObjectFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pLabelObjectFrom.AutoSize = true;
                            this.m_pLabelObjectFrom.Location = new System.Drawing.Point(3, 173);
                            this.m_pLabelObjectFrom.Name = "m_pLabelObjectFrom";
                            this.m_pLabelObjectFrom.Size = new System.Drawing.Size(64, 13);
                            this.m_pLabelObjectFrom.TabIndex = 9;
                            this.m_pLabelObjectFrom.Text = "Object from:";
                            // 
                            // m_pLabelObjectTo
                            // 
                            this.m_pLabelObjectTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pLabelObjectTo.AutoSize = true;
                            this.m_pLabelObjectTo.Location = new System.Drawing.Point(3, 195);
                            this.m_pLabelObjectTo.Name = "m_pLabelObjectTo";
                            this.m_pLabelObjectTo.Size = new System.Drawing.Size(53, 13);
                            this.m_pLabelObjectTo.TabIndex = 11;
                            this.m_pLabelObjectTo.Text = "Object to:";
                            // 
                            // m_pTaskItemRelationshipType
                            // 
                            this.m_pTaskItemRelationshipType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pTaskItemRelationshipType.AutoSize = true;
                            this.m_pTaskItemRelationshipType.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                            this.m_pTaskItemRelationshipType.Location = new System.Drawing.Point(106, 151);
                            this.m_pTaskItemRelationshipType.Name = "m_pTaskItemRelationshipType";
                            this.m_pTaskItemRelationshipType.Size = new System.Drawing.Size(88, 13);
                            this.m_pTaskItemRelationshipType.TabIndex = 8;
                            this.m_pTaskItemRelationshipType.TabStop = true;
                            this.m_pTaskItemRelationshipType.Text = "Relationship type";
                            this.m_pTaskItemRelationshipType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TaskItemRelationshipType_LinkClicked);
                            // 
                            // m_pTaskItemObjectFrom
                            // 
                            this.m_pTaskItemObjectFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pTaskItemObjectFrom.AutoSize = true;
                            this.m_pTaskItemObjectFrom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                            this.m_pTaskItemObjectFrom.Location = new System.Drawing.Point(106, 173);
                            this.m_pTaskItemObjectFrom.Name = "m_pTaskItemObjectFrom";
                            this.m_pTaskItemObjectFrom.Size = new System.Drawing.Size(61, 13);
                            this.m_pTaskItemObjectFrom.TabIndex = 10;
                            this.m_pTaskItemObjectFrom.TabStop = true;
                            this.m_pTaskItemObjectFrom.Text = "Object from";
                            this.m_pTaskItemObjectFrom.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TaskItemObjectFrom_LinkClicked);
                            // 
                            // m_pTaskItemObjectTo
                            // 
                            this.m_pTaskItemObjectTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                            this.m_pTaskItemObjectTo.AutoSize = true;
                            this.m_pTaskItemObjectTo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                            this.m_pTaskItemObjectTo.Location = new System.Drawing.Point(106, 195);
                            this.m_pTaskItemObjectTo.Name = "m_pTaskItemObjectTo";
                            this.m_pTaskItemObjectTo.Size = new System.Drawing.Size(50, 13);
                            this.m_pTaskItemObjectTo.TabIndex = 12;
                            this.m_pTaskItemObjectTo.TabStop = true;
                            this.m_pTaskItemObjectTo.Text = "Object to";
                            this.m_pTaskItemObjectTo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TaskItemObjectTo_LinkClicked);
                            // 
                            // m_pButtonSubmit
                            // 
                            this.m_pButtonSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                            this.m_pButtonSubmit.Location = new System.Drawing.Point(237, 190);
                            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
                            this.m_pButtonSubmit.Size = new System.Drawing.Size(75, 23);
                            this.m_pButtonSubmit.TabIndex = 13;
                            this.m_pButtonSubmit.Text = "Save";
                            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
                            this.m_pButtonSubmit.Click += new System.EventHandler(this.ButtonSubmit_Click);
                            // 
                            // PropertiesControl
                            // 
                            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                            this.Controls.Add(this.m_pButtonSubmit);
                            this.Controls.Add(this.m_pTaskItemObjectTo);
                            this.Controls.Add(this.m_pTaskItemObjectFrom);
                            this.Controls.Add(this.m_pTaskItemRelationshipType);
                            this.Controls.Add(this.m_pLabelObjectTo);
                            this.Controls.Add(this.m_pLabelObjectFrom);
                            this.Controls.Add(this.m_pLabelRelationshipType);
                            this.Controls.Add(this.m_pLabelChangedBy);
                            this.Controls.Add(this.m_pLabelCreatedBy);
                            this.Controls.Add(this.m_pTextBoxDescription);
                            this.Controls.Add(this.m_pLabelDescription);
                            this.Controls.Add(this.m_pTextBoxID);
                            this.Controls.Add(this.m_pLabelID);
                            this.Controls.Add(this.m_pSplitContainerCreatedChanged);
                            this.MinimumSize = new System.Drawing.Size(315, 213);
                            this.Name = "PropertiesControl";
                            this.Size = new System.Drawing.Size(315, 213);
                            this.m_pSplitContainerCreatedChanged.Panel1.ResumeLayout(false);
                            this.m_pSplitContainerCreatedChanged.Panel1.PerformLayout();
                            this.m_pSplitContainerCreatedChanged.Panel2.ResumeLayout(false);
                            this.m_pSplitContainerCreatedChanged.Panel2.PerformLayout();
                            this.m_pSplitContainerCreatedChanged.ResumeLayout(false);
                            this.ResumeLayout(false);
                            this.PerformLayout();

                    }
                    #endregion
                    private System.ComponentModel.IContainer components;
                    private System.Windows.Forms.Label m_pLabelID;
                    private System.Windows.Forms.TextBox m_pTextBoxID;
                    private System.Windows.Forms.Label m_pLabelDescription;
                    /// <summary>
                    /// Multiline and anchored on all four sides, so it is the one field that grows
                    /// with the control. Its Leave event saves the description.
                    /// </summary>
                    private System.Windows.Forms.TextBox m_pTextBoxDescription;
                    private System.Windows.Forms.Label m_pLabelCreatedBy;
                    private System.Windows.Forms.Label m_pLabelChangedBy;
                    /// <summary>
                    /// Holds the by-name boxes in Panel1 and the on-date boxes with their captions
                    /// in Panel2. The fixed splitter keeps these two columns from being resized.
                    /// </summary>
                    private System.Windows.Forms.SplitContainer m_pSplitContainerCreatedChanged;
                    private System.Windows.Forms.TextBox m_pTextBoxChangedBy;
                    private System.Windows.Forms.TextBox m_pTextBoxCreatedBy;
                    private System.Windows.Forms.TextBox m_pTextBoxChangedOn;
                    private System.Windows.Forms.Label m_pLabelChangedOn;
                    private System.Windows.Forms.TextBox m_pTextBoxCreatedOn;
                    private System.Windows.Forms.Label m_pLabelCreatedOn;
                    private System.Windows.Forms.Label m_pLabelRelationshipType;
                    private System.Windows.Forms.Label m_pLabelObjectFrom;
                    private System.Windows.Forms.Label m_pLabelObjectTo;
                    /// <summary>
                    /// These three links show names, and their Tags carry the ids that
                    /// UpdateContent sets.
                    /// </summary>
                    private System.Windows.Forms.LinkLabel m_pTaskItemRelationshipType;
                    private System.Windows.Forms.LinkLabel m_pTaskItemObjectFrom;
                    private System.Windows.Forms.LinkLabel m_pTaskItemObjectTo;
                    /// <summary>
                    /// Save button; its click handler is shared with Ctrl+S.
                    /// </summary>
                    private System.Windows.Forms.Button m_pButtonSubmit;
                }
            }
        }
    }
}
