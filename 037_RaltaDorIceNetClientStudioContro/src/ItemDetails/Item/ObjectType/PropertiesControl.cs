/*
 * Shows and edits one object type's properties and saves them through the data service.
 * UpdateContent fills the controls from ObjTypeGetInfo, ObjTypeGetExtended and PackageGetInfo and
 * records the loaded state in m_sBackup and m_backupIsExtended. Each Leave handler compares its
 * control with that record and sends only the changed field. The Save button, or Ctrl+S, sends all
 * editable fields at once. On an exception the controls are reset from the record. UpdateContent
 * must succeed before any edit, because every handler reads the record.
 */
using RaltaDor.IceNet.Client.Studio.UI;
using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

// ReSharper disable once CheckNamespace
namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType
{
    /// <summary>
    /// \ingroup ice_client_studio_controls_itemdetails_items
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.ObjectType, Priority = 0)]
    public class PropertiesControl : ContentBase, IContent
    {
        /// <summary>
        /// Last object type state loaded or accepted by ObjTypeUpdate. Handlers compare against it
        /// and restore from it; it is replaced only after a successful update.
        /// </summary>
        private ObjectTypeInfo m_sBackup;
        /// <summary>
        /// Extended flag as last read or set, kept apart from m_sBackup because it goes through
        /// ObjTypeGetExtended and ObjTypeSetExtended instead of ObjTypeUpdate.
        /// </summary>
        private bool m_backupIsExtended;
        private System.ComponentModel.IContainer components;
        private Label m_pLabelID;
        private TextBox m_pTextBoxID;
        private Label m_pLabelName;
        private TextBox m_pTextBoxName;
        private Label m_pLabelDisplayName;
        private TextBox m_pTextBoxDisplayName;
        private Label m_pLabelDescription;
        private TextBox m_pTextBoxDescription;
        private CheckBox m_pCheckBoxIsAbstract;
        private CheckBox m_pCheckBoxIsBulk;
        private Label m_pLabelPackage;
        private LinkLabel m_pTaskItemPackage;
        private Button m_pButtonSubmit;
        private CheckBox m_pCheckBoxIsExtended;
        /// <summary>
        /// Stays -1 until UpdateContent succeeds once.
        /// </summary>
        private int m_heightRequired = -1;

        /// <summary>
        /// InitializeComponent must run before the label texts below, which replace the designer's
        /// default texts with localized ones.
        /// </summary>
        public PropertiesControl(IDataService pService, string objectTypeId, ItemType itemType)
            : base(pService, objectTypeId, itemType)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;

            // Labels get a trailing colon; the three checkbox captions do not.
            m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
            m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
            m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName") + ":";
            m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
            m_pCheckBoxIsAbstract.Text = CL10nHelper.L10n("ItemDetails.Abstract");
            m_pCheckBoxIsBulk.Text = CL10nHelper.L10n("ItemDetails.Bulk");
            m_pCheckBoxIsExtended.Text = CL10nHelper.L10n("ItemDetails.Extended");
            m_pLabelPackage.Text = CL10nHelper.L10n("General.Package") + ":";
        }

        /// <summary>
        ///  Überschrieben, um für die Tastenkombination STRG+S festzulegen, dass ein Button-Klick eingeleitet wird.
        /// </summary>
        /// <param name="msg">Systemweit eindeutige Windows-Botschaft</param>
        /// <param name="keyData">Bits, die die Taste beschreiben, die gedrückt wurde.</param>
        /// <returns><f>true</f>, wenn die Tastenkombination verarbeitet wurde. Andernfalls <f>false</f>.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Matches Ctrl+S exactly, so Ctrl+Shift+S falls through to the base class. The submit
            // handler ignores its sender, so passing null is harmless, and returning true marks
            // the key as consumed.
            if (keyData == (Keys.Control | Keys.S))
            {
                ButtonSubmit_Click(null, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public PropertiesControl()
        {
            // Only builds the controls: it sets no Dock and no localized texts.
            InitializeComponent();
        }

        /// <summary>
        /// Inhaltsaktualisierung bzw. erste Anzeige vorbereiten.
        /// </summary>
        /// <returns><f>true</f>, wenn der Aktualisierungsprozess erfolgreich abgewickelt wurde. Andernfalls <f>false</f>.</returns>
        public bool UpdateContent()
        {
            try
            {
                // Paired with ResumeLayout in finally, so every early return still resumes layout.
                SuspendLayout();
                ObjectTypeInfo pObjectType;
                // Any failing call returns false and can leave the controls partly filled, while
                // m_sBackup still holds its previous value.
                if (!Service.ObjTypeGetInfo(ItemId, out pObjectType)) return false;
                m_pTextBoxID.Text = pObjectType.Id;
                m_pTextBoxName.Text = pObjectType.Name;
                m_pTextBoxDisplayName.Text = pObjectType.DisplayName;
                m_pTextBoxDescription.Text = pObjectType.Description;
                m_pCheckBoxIsAbstract.Checked = pObjectType.IsAbstract;
                m_pCheckBoxIsBulk.Checked = pObjectType.IsBulk;
                // The out argument writes straight into m_backupIsExtended, so this field is
                // updated even if the package lookup below fails.
                if (!Service.ObjTypeGetExtended(pObjectType.Id, out m_backupIsExtended)) return false;
                m_pCheckBoxIsExtended.Checked = m_backupIsExtended;
                PackageInfo pPackage;
                if (!Service.PackageGetInfo(pObjectType.PackageId, out pPackage)) return false;
                m_pTaskItemPackage.Text = pPackage.DisplayName;
                // Assigned only after all three service calls succeed.
                m_sBackup = pObjectType;
                // The package id kept in Tag is read back when the package link is clicked.
                m_pTaskItemPackage.Tag = pPackage.Id;
                // The layout is fixed, so the current height is reported as the height needed.
                m_heightRequired = Height;
                return true;
            }
            catch
            {
                /* Nothing */
            }
            finally
            {
                ResumeLayout();
            }
            // Reached only when an exception was swallowed above.
            return false;
        }

        /// <summary>
        /// The height required
        /// </summary>
        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.Properties"); }
        }

        /// <summary>
        /// Behandlungsevent bei einer Namensänderung
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void TextBoxName_Leave(object sender, EventArgs e)
        {
            // This handler is wired only to the name text box in InitializeComponent.
            var pSender = (TextBox)sender;
            try
            {
                // Unchanged text makes no service call, so moving focus through the fields costs
                // nothing.
                if (pSender.Text != m_sBackup.Name)
                {
                    var sInfo = m_sBackup;
                    sInfo.Name = pSender.Text;
                    // If ObjTypeUpdate returns false, the edited text stays visible and the backup
                    // is kept, so the next Leave sends it again.
                    if (Service.ObjTypeUpdate(sInfo)) m_sBackup = sInfo;
                }
            }
            catch
            {
                // On an exception the last accepted name is shown again.
                pSender.Text = m_sBackup.Name;
            }
        }

        /// <summary>
        /// Behandlungsevent bei einer Änderung der Anzeigebezeichnung
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void TextBoxDisplayName_Leave(object sender, EventArgs e)
        {
            var pSender = (TextBox)sender;
            try
            {
                // Same compare, update and restore pattern as the name field, applied to
                // DisplayName.
                if (pSender.Text != m_sBackup.DisplayName)
                {
                    var sInfo = m_sBackup;
                    sInfo.DisplayName = pSender.Text;
                    if (Service.ObjTypeUpdate(sInfo)) m_sBackup = sInfo;
                }
            }
            catch
            {
                pSender.Text = m_sBackup.DisplayName;
            }
        }

        /// <summary>
        /// Behandlungsevent bei einer Änderung der Beschreibung
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void TextBoxDescription_Leave(object sender, EventArgs e)
        {
            var pSender = (TextBox)sender;
            try
            {
                // Same pattern for the multiline description.
                if (pSender.Text != m_sBackup.Description)
                {
                    var sInfo = m_sBackup;
                    sInfo.Description = pSender.Text;
                    if (Service.ObjTypeUpdate(sInfo)) m_sBackup = sInfo;
                }
            }
            catch
            {
                pSender.Text = m_sBackup.Description;
            }
        }

        /// <summary>
        /// Behandlungsevent bei einer Änderung des Kennzeichens für abstrakten Objekttyp
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void CheckBoxAbstract_Leave(object sender, EventArgs e)
        {
            CheckBox pSender = (CheckBox)sender;
            try
            {
                // Wired to Leave, not CheckedChanged, so a toggle is sent only when focus leaves
                // the checkbox.
                if (pSender.Checked != m_sBackup.IsAbstract)
                {
                    ObjectTypeInfo sInfo = m_sBackup;
                    sInfo.IsAbstract = pSender.Checked;
                    if (Service.ObjTypeUpdate(sInfo)) m_sBackup = sInfo;
                }
            }
            catch
            {
                pSender.Checked = m_sBackup.IsAbstract;
            }
        }

        /// <summary>
        /// Behandlungsevent bei einer Änderung des Kennzeichens für Stapelverarbeitung aktiviert
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void CheckBoxBulk_Leave(object sender, EventArgs e)
        {
            CheckBox pSender = (CheckBox)sender;
            try
            {
                // Same pattern as the abstract flag, for IsBulk.
                if (pSender.Checked != m_sBackup.IsBulk)
                {
                    ObjectTypeInfo sInfo = m_sBackup;
                    sInfo.IsBulk = pSender.Checked;
                    if (Service.ObjTypeUpdate(sInfo)) m_sBackup = sInfo;
                }
            }
            catch
            {
                pSender.Checked = m_sBackup.IsBulk;
            }
        }

        /// <summary>
        /// Behandlungsevent bei einer Änderung des Kennzeichens für Erweiterung aktiviert
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void m_pCheckBoxIsExtended_Leave(object sender, EventArgs e)
        {
            CheckBox pSender = (CheckBox)sender;
            try
            {
                // The && skips the service call when the flag is unchanged. The flag is set by
                // object type id, and a forced content refresh from the base class follows only
                // after the service returns true.
                if (pSender.Checked != m_backupIsExtended && Service.ObjTypeSetExtended(m_sBackup.Id, pSender.Checked))
                {
                    m_backupIsExtended = pSender.Checked;
                    OnForceUpdateContent();
                }
            }
            catch
            {
                // On an exception the checkbox returns to the last known flag.
                pSender.Checked = m_backupIsExtended;
            }
        }

        /// <summary>
        /// Anzuwendende Änderungen vornehmen.
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void ButtonSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled during the calls, and finally re-enables it even after an
                // exception.
                m_pButtonSubmit.Enabled = false;
                // The five editable fields come from the controls; the Id and PackageId stay as
                // loaded.
                ObjectTypeInfo sInfo = m_sBackup;
                sInfo.Name = m_pTextBoxName.Text;
                sInfo.DisplayName = m_pTextBoxDisplayName.Text;
                sInfo.Description = m_pTextBoxDescription.Text;
                sInfo.IsAbstract = m_pCheckBoxIsAbstract.Checked;
                sInfo.IsBulk = m_pCheckBoxIsBulk.Checked;
                // A false result keeps the old backup, but the extended flag below is still
                // attempted with the same Id.
                if (Service.ObjTypeUpdate(sInfo)) m_sBackup = sInfo;
                // Unlike the extended Leave handler, no forced content refresh follows a change
                // here.
                if (m_pCheckBoxIsExtended.Checked != m_backupIsExtended)
                {
                    if (Service.ObjTypeSetExtended(sInfo.Id, m_pCheckBoxIsExtended.Checked))
                        m_backupIsExtended = m_pCheckBoxIsExtended.Checked;
                }
            }
            catch
            {
                // On an exception the five fields return to the last accepted values.
                m_pTextBoxName.Text = m_sBackup.Name;
                m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
                m_pTextBoxDescription.Text = m_sBackup.Description;
                m_pCheckBoxIsAbstract.Checked = m_sBackup.IsAbstract;
                m_pCheckBoxIsBulk.Checked = m_sBackup.IsBulk;
            }
            finally
            {
                m_pButtonSubmit.Enabled = true;
            }
        }

        /// <summary>
        /// Behandlungsevent bei einem Klick auf den Link zum Paket des angezeigten Elementes
        /// </summary>
        /// <param name="sender">Auslösendes Element</param>
        /// <param name="e">Eventargumente</param>
        private void TaskItemPackage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only a left-button click opens the package.
            if (e.Button == MouseButtons.Left)
            {
                // The package id was placed in Tag by UpdateContent.
                string sPackageId = (string)m_pTaskItemPackage.Tag;
                // The package id serves both as the item id and as the last argument, and the
                // control's type name is passed as the third.
                IItemDetailsControl pDetailsControl = new ItemDetails.ItemDetailsControl(
                    ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame,
                    typeof (ItemDetails.ItemDetailsControl).Name, sPackageId, ItemType.Package, sPackageId);
                // Shows the package details in the main frame with DisplayStyle.Switch.
                ControlsConfig.Settings.MainFrame.DisplayControl(pDetailsControl, DisplayStyle.Switch);
            }
        }

        /// <summary>
        /// Verwendete Ressourcen freigeben.
        /// </summary>
        /// <param name="disposing"><f>true</f>, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when one exists, then lets the base class release
            // the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. The ID box is read-only, the text boxes stretch with the width,
        /// and the description also stretches in height while the bottom row stays anchored to the
        /// bottom edge. The Leave, Click and LinkClicked handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            m_pLabelID = new Label();
            m_pTextBoxID = new TextBox();
            m_pLabelName = new Label();
            m_pTextBoxName = new TextBox();
            m_pLabelDisplayName = new Label();
            m_pTextBoxDisplayName = new TextBox();
            m_pLabelDescription = new Label();
            m_pTextBoxDescription = new TextBox();
            m_pCheckBoxIsAbstract = new CheckBox();
            m_pCheckBoxIsBulk = new CheckBox();
            m_pLabelPackage = new Label();
            m_pTaskItemPackage = new LinkLabel();
            m_pButtonSubmit = new Button();
            m_pCheckBoxIsExtended = new CheckBox();
            SuspendLayout();
            // 
            // m_pLabelID
            // 
            m_pLabelID.AutoSize = true;
            m_pLabelID.Location = new System.Drawing.Point(3, 15);
            m_pLabelID.Name = "m_pLabelID";
            m_pLabelID.Size = new System.Drawing.Size(21, 13);
            m_pLabelID.TabIndex = 0;
            m_pLabelID.Text = "ID:";
            // 
            // m_pTextBoxID
            // 
            m_pTextBoxID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_pTextBoxID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            m_pTextBoxID.Location = new System.Drawing.Point(109, 12);
            m_pTextBoxID.Name = "m_pTextBoxID";
            m_pTextBoxID.ReadOnly = true;
            m_pTextBoxID.Size = new System.Drawing.Size(158, 20);
            m_pTextBoxID.TabIndex = 1;
            // 
            // m_pLabelName
            // 
            m_pLabelName.AutoSize = true;
            m_pLabelName.Location = new System.Drawing.Point(3, 41);
            m_pLabelName.Name = "m_pLabelName";
            m_pLabelName.Size = new System.Drawing.Size(38, 13);
            m_pLabelName.TabIndex = 2;
            m_pLabelName.Text = "Name:";
            // 
            // m_pTextBoxName
            // 
            m_pTextBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_pTextBoxName.Location = new System.Drawing.Point(109, 38);
            m_pTextBoxName.Name = "m_pTextBoxName";
            m_pTextBoxName.Size = new System.Drawing.Size(158, 20);
            m_pTextBoxName.TabIndex = 3;
            m_pTextBoxName.Leave += new EventHandler(TextBoxName_Leave);
            // 
            // m_pLabelDisplayName
            // 
            m_pLabelDisplayName.AutoSize = true;
            m_pLabelDisplayName.Location = new System.Drawing.Point(3, 67);
            m_pLabelDisplayName.Name = "m_pLabelDisplayName";
            m_pLabelDisplayName.Size = new System.Drawing.Size(72, 13);
            m_pLabelDisplayName.TabIndex = 4;
            m_pLabelDisplayName.Text = "DisplayName:";
            // 
            // m_pTextBoxDisplayName
            // 
            m_pTextBoxDisplayName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_pTextBoxDisplayName.Location = new System.Drawing.Point(109, 64);
            m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
            m_pTextBoxDisplayName.Size = new System.Drawing.Size(158, 20);
            m_pTextBoxDisplayName.TabIndex = 5;
            m_pTextBoxDisplayName.Leave += new EventHandler(TextBoxDisplayName_Leave);
            // 
            // m_pLabelDescription
            // 
            m_pLabelDescription.AutoSize = true;
            m_pLabelDescription.Location = new System.Drawing.Point(3, 93);
            m_pLabelDescription.Name = "m_pLabelDescription";
            m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
            m_pLabelDescription.TabIndex = 6;
            m_pLabelDescription.Text = "Description:";
            // 
            // m_pTextBoxDescription
            // 
            m_pTextBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pTextBoxDescription.Location = new System.Drawing.Point(109, 90);
            m_pTextBoxDescription.Multiline = true;
            m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            m_pTextBoxDescription.Size = new System.Drawing.Size(158, 66);
            m_pTextBoxDescription.TabIndex = 7;
            m_pTextBoxDescription.Leave += new EventHandler(TextBoxDescription_Leave);
            // 
            // m_pCheckBoxIsAbstract
            // 
            m_pCheckBoxIsAbstract.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_pCheckBoxIsAbstract.AutoSize = true;
            m_pCheckBoxIsAbstract.Location = new System.Drawing.Point(6, 162);
            m_pCheckBoxIsAbstract.Name = "m_pCheckBoxIsAbstract";
            m_pCheckBoxIsAbstract.Size = new System.Drawing.Size(64, 17);
            m_pCheckBoxIsAbstract.TabIndex = 8;
            m_pCheckBoxIsAbstract.Text = "abstract";
            m_pCheckBoxIsAbstract.UseVisualStyleBackColor = true;
            m_pCheckBoxIsAbstract.Leave += new EventHandler(CheckBoxAbstract_Leave);
            // 
            // m_pCheckBoxIsBulk
            // 
            m_pCheckBoxIsBulk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_pCheckBoxIsBulk.AutoSize = true;
            m_pCheckBoxIsBulk.Location = new System.Drawing.Point(109, 162);
            m_pCheckBoxIsBulk.Name = "m_pCheckBoxIsBulk";
            m_pCheckBoxIsBulk.Size = new System.Drawing.Size(46, 17);
            m_pCheckBoxIsBulk.TabIndex = 9;
            m_pCheckBoxIsBulk.Text = "bulk";
            m_pCheckBoxIsBulk.UseVisualStyleBackColor = true;
            m_pCheckBoxIsBulk.Leave += new EventHandler(CheckBoxBulk_Leave);
            // 
            // m_pLabelPackage
            // 
            m_pLabelPackage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_pLabelPackage.AutoSize = true;
            m_pLabelPackage.Location = new System.Drawing.Point(3, 191);
            m_pLabelPackage.Name = "m_pLabelPackage";
            m_pLabelPackage.Size = new System.Drawing.Size(53, 13);
            m_pLabelPackage.TabIndex = 10;
            m_pLabelPackage.Text = "Package:";
            // 
            // m_pTaskItemPackage
            // 
            m_pTaskItemPackage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_pTaskItemPackage.AutoSize = true;
            m_pTaskItemPackage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_pTaskItemPackage.Location = new System.Drawing.Point(106, 191);
            m_pTaskItemPackage.Name = "m_pTaskItemPackage";
            m_pTaskItemPackage.Size = new System.Drawing.Size(50, 13);
            m_pTaskItemPackage.TabIndex = 11;
            m_pTaskItemPackage.TabStop = true;
            m_pTaskItemPackage.Text = "Package";
            m_pTaskItemPackage.LinkClicked += new LinkLabelLinkClickedEventHandler(TaskItemPackage_LinkClicked);
            // 
            // m_pButtonSubmit
            // 
            m_pButtonSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_pButtonSubmit.Location = new System.Drawing.Point(192, 183);
            m_pButtonSubmit.Name = "m_pButtonSubmit";
            m_pButtonSubmit.Size = new System.Drawing.Size(75, 23);
            m_pButtonSubmit.TabIndex = 12;
            m_pButtonSubmit.Text = "Save";
            m_pButtonSubmit.UseVisualStyleBackColor = true;
            m_pButtonSubmit.Click += new EventHandler(ButtonSubmit_Click);
            // 
            // m_pCheckBoxIsExtended
            // 
            m_pCheckBoxIsExtended.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_pCheckBoxIsExtended.AutoSize = true;
            m_pCheckBoxIsExtended.Location = new System.Drawing.Point(208, 162);
            m_pCheckBoxIsExtended.Name = "m_pCheckBoxIsExtended";
            m_pCheckBoxIsExtended.Size = new System.Drawing.Size(102, 17);
            m_pCheckBoxIsExtended.TabIndex = 13;
            m_pCheckBoxIsExtended.Text = "extended (XPM)";
            m_pCheckBoxIsExtended.UseVisualStyleBackColor = true;
            m_pCheckBoxIsExtended.Leave += new EventHandler(m_pCheckBoxIsExtended_Leave);
            // 
            // PropertiesControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(m_pCheckBoxIsExtended);
            Controls.Add(m_pButtonSubmit);
            Controls.Add(m_pTaskItemPackage);
            Controls.Add(m_pLabelPackage);
            Controls.Add(m_pCheckBoxIsBulk);
            Controls.Add(m_pCheckBoxIsAbstract);
            Controls.Add(m_pTextBoxDescription);
            Controls.Add(m_pLabelDescription);
            Controls.Add(m_pTextBoxDisplayName);
            Controls.Add(m_pLabelDisplayName);
            Controls.Add(m_pTextBoxName);
            Controls.Add(m_pLabelName);
            Controls.Add(m_pTextBoxID);
            Controls.Add(m_pLabelID);
            MinimumSize = new System.Drawing.Size(270, 209);
            Name = "PropertiesControl";
            Size = new System.Drawing.Size(270, 209);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
