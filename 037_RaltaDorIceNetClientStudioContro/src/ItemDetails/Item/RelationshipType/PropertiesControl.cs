/*
 * Shows the properties of one relationship type in a tab and writes edits back through the data
 * service. UpdateContent loads the item, its extended flag and its package, fills the controls and
 * keeps the loaded item in m_sBackup. Each name, description and cardinality handler compares its
 * control with m_sBackup and sends only a changed field through RelTypeUpdate, replacing the
 * backup on success and restoring the control on an exception. The Save button, or Ctrl+S, sends
 * every field at once, while the extended flag uses its own get and set calls and its own backup.
 * The package link opens that package's details in a new tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.RelationshipType
{
    /// <summary>
    /// Relationship type information content
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.RelationshipType, Priority = 0)]
    public class PropertiesControl : ContentBase , IContent
    {
        #region private fields
        /// <summary>
        /// Contains the backup of the item on load or on submit.
        /// </summary>
        private RelTypeInfo m_sBackup;

        /// <summary>
        /// Stays -1 until UpdateContent runs to its end, so HeightRequired reports -1 before the
        /// first load and after any load that fails before the height is recorded.
        /// </summary>
        private int m_heightRequired = -1;

        /// <summary>
        /// Contains backup of IsExtended flag, as it is not supported by RelTypeInfo.
        /// </summary>
        bool m_backupIsExtended;

        /// <summary>
        /// Disposed in Dispose only when non-null; InitializeComponent never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label m_pLabelID;
        private TextBox m_pTextBoxID;
        private Label m_pLabelName;
        private TextBox m_pTextBoxName;
        private Label m_pLabelDisplayName;
        private TextBox m_pTextBoxDisplayName;
        private Label m_pLabelDescription;
        private TextBox m_pTextBoxDescription;
        private Label m_pLabelCardinalityFrom;
        private ComboBox m_pComboBoxCardinalityFrom;
        private Label m_pLabelCardinalityTo;
        private ComboBox m_pComboBoxCardinalityTo;
        private Label m_pLabelRoleDescriptionFrom;
        private TextBox m_pTextBoxRoleDescriptionFrom;
        private Label m_pLabelRoleDescriptionTo;
        private TextBox m_pTextBoxRoleDescriptionTo;
        private CheckBox m_pCheckBoxOrderedFrom;
        private CheckBox m_pCheckBoxOrderedTo;
        private Label m_pLabelPackage;
        private LinkLabel m_pLinkLabelPackage;
        private Button m_pButtonSubmit;
        private CheckBox m_pCheckBoxIsExtended;

        #endregion

        #region constructor

        /// <summary>
        /// Main constructor
        /// </summary>
        public PropertiesControl(WebProxy.IDataService pService, string relationshipTypeId, ItemType itemType)
            : base(pService, relationshipTypeId, itemType)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Fill docking makes the control take the whole area of its host, so the Height read
            // at the end of UpdateContent is the size the host gave it.
            this.Dock = DockStyle.Fill;			
			
            // Localize the texts 
			this.m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
			this.m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
			this.m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName") + ":";
			this.m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
			this.m_pLabelRoleDescriptionFrom.Text = CL10nHelper.L10n("ItemDetails.RoleDescription") + " " + CL10nHelper.L10n("General.From") + ":";
			// The "To" labels show only "To:" and depend on the matching "From" label before them
			// for context; the designer texts are overwritten here, so these keys decide what the
			// user sees.
			this.m_pLabelRoleDescriptionTo.Text = CL10nHelper.L10n("General.To") + ":";
			this.m_pLabelCardinalityFrom.Text = CL10nHelper.L10n("General.Cardinality") + " " + CL10nHelper.L10n("General.From") + ":";
			this.m_pLabelCardinalityTo.Text = CL10nHelper.L10n("General.To") + ":";			
			this.m_pLabelPackage.Text = CL10nHelper.L10n("General.Package") + ":";
			this.m_pCheckBoxOrderedFrom.Text = CL10nHelper.L10n("ItemDetails.Ordered") + " " + CL10nHelper.L10n("General.From");
            this.m_pCheckBoxIsExtended.Text = CL10nHelper.L10n("ItemDetails.Extended");
            this.m_pCheckBoxOrderedTo.Text = CL10nHelper.L10n("General.To");
        }
        #endregion


        /// <summary>
        /// Ctrl+S runs the same save as the button. Passing a null sender works because
        /// ButtonSubmit_Click never reads sender, and returning true marks the key as handled so it
        /// does not travel further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.S))
            {
                ButtonSubmit_Click(null, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Designer constructor
        /// </summary>
        public PropertiesControl()
        {
            // Implicitly calls the parameterless base constructor and skips the localization, so
            // labels keep their designer texts and no service or item id is set.
            InitializeComponent();
        }

        #region interface implementation

        /// <summary>
        /// Updates the content within the ItemDetailsControl according to the given item Id
        /// within the containing table of the calling ItemType.
        /// </summary>
        public bool UpdateContent()
        {
            // Each service call that returns false ends the load early with false, and any
            // exception also yields false. The finally block resumes layout on every exit path,
            // including the early returns. Controls filled before a failing call keep their new
            // values.
            try
            {
                // Hide the content during update
                SuspendLayout();

                // Get item info from webservice
                RelTypeInfo info;
                if (!Service.RelTypeGetInfo(ItemId, out info))
                    return false;

                m_pTextBoxID.Text = info.Id;
                m_pTextBoxName.Text = info.Name;
                m_pTextBoxDisplayName.Text = info.DisplayName;
                m_pTextBoxDescription.Text = info.Description;
                m_pTextBoxRoleDescriptionFrom.Text = info.RoleDescrFrom;
                m_pTextBoxRoleDescriptionTo.Text = info.RoleDescrTo;

                // The flag is written straight into its backup field, so the value shown and the
                // value later compared in m_pCheckBoxIsExtended_Leave come from the same load.
                if (!Service.RelTypeGetExtended(info.Id, out m_backupIsExtended))
                    return false;

                m_pCheckBoxIsExtended.Checked = m_backupIsExtended;

                PackageInfo packageInfo;
                if (!Service.PackageGetInfo(info.PackageId, out packageInfo))
                    return false;

                m_pLinkLabelPackage.Text = packageInfo.DisplayName;
                // The backup is replaced only after the package lookup succeeds. It must be set
                // before the combo selections below, because setting SelectedIndex raises the
                // cardinality handlers, which then find the selection equal to the backup and send
                // nothing.
                m_sBackup = info;
                m_pLinkLabelPackage.Tag = packageInfo.Id;

                // This array fixes the order of entries in both combo boxes, and both boxes get
                // the same display strings that the handlers later turn back into Cardinality
                // values.
                string[] cardinalities = new string[]
                {
                    MapCardinality.GetDisplayValueFromCardinality(Cardinality.ZeroToMany),
                    MapCardinality.GetDisplayValueFromCardinality(Cardinality.ZeroToOne),
                    MapCardinality.GetDisplayValueFromCardinality(Cardinality.One),
                    MapCardinality.GetDisplayValueFromCardinality(Cardinality.OneToMany),
                    MapCardinality.GetDisplayValueFromCardinality(Cardinality.Many)
                };
                // Clearing first keeps repeated loads from adding the five entries again, for
                // example 10 entries after a second load.
                m_pComboBoxCardinalityFrom.Items.Clear();
                m_pComboBoxCardinalityTo.Items.Clear();
                m_pComboBoxCardinalityFrom.Items.AddRange(cardinalities);
                m_pComboBoxCardinalityTo.Items.AddRange(cardinalities);

                // IndexOf returns -1 when the item's cardinality has no display string in the
                // list, and SelectedIndex -1 leaves the combo with no selection.
                m_pComboBoxCardinalityFrom.SelectedIndex = m_pComboBoxCardinalityFrom.Items.IndexOf(MapCardinality.GetDisplayValueFromCardinality(info.CardinalityFrom));
                m_pComboBoxCardinalityTo.SelectedIndex = m_pComboBoxCardinalityTo.Items.IndexOf(MapCardinality.GetDisplayValueFromCardinality(info.CardinalityTo));

                m_pCheckBoxOrderedFrom.Checked = info.IsOrderedFrom;
                m_pCheckBoxOrderedTo.Checked = info.IsOrderedTo;

                // The recorded height is at least 342 because MinimumSize is 530 by 342.
                m_heightRequired = Height;

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Maintain layout in normal case
                ResumeLayout();
            }
        }

        /// <summary>
        /// Gets the required height for the content.
        /// </summary>
        public int HeightRequired
        {
            get
            {
                return m_heightRequired;
            }
        }

        /// <summary>
        /// Gets the tab title for the content.
        /// </summary>
        public string Title
        {
            get
            {
                // Looked up on every read, so the tab title follows the current localization.
                return CL10nHelper.L10n("ItemDetails.Properties");
            }
        }

        #endregion

        #region event handler

        /// <summary>
        /// Leaving the box sends an update only when the text differs from the backup, so tabbing
        /// through unchanged fields makes no service call. Example: the backup name is "A" and the
        /// user types "B" and leaves. The update is sent, and on success the backup name becomes
        /// "B", so leaving again sends nothing. When RelTypeUpdate returns false, the box keeps "B"
        /// and the backup keeps "A". On an exception the box is reset to "A".
        /// </summary>
        private void TextBoxName_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            try
            {
                if (textBox.Text != m_sBackup.Name)
                {
                    RelTypeInfo updated = m_sBackup;
                    updated.Name = textBox.Text;
                    if (Service.RelTypeUpdate(updated))
                    {
                        m_sBackup = updated;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.Name;
            }
        }

        /// <summary>
        /// Same compare, update and restore steps as TextBoxName_Leave, applied to the display
        /// name.
        /// </summary>
        private void TextBoxDisplayName_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            try
            {
                if (textBox.Text != m_sBackup.DisplayName)
                {
                    RelTypeInfo updated = m_sBackup;
                    updated.DisplayName = textBox.Text;
                    if (Service.RelTypeUpdate(updated))
                    {
                        m_sBackup = updated;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.DisplayName;
            }
        }

        /// <summary>
        /// Same steps as TextBoxName_Leave for the multiline description; the update is sent only
        /// when focus leaves the box, not per keystroke.
        /// </summary>
        private void TextBoxDescription_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            try
            {
                if (textBox.Text != m_sBackup.Description)
                {
                    RelTypeInfo updated = m_sBackup;
                    updated.Description = textBox.Text;
                    if (Service.RelTypeUpdate(updated))
                    {
                        m_sBackup = updated;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.Description;
            }
        }

        /// <summary>
        /// Same steps as TextBoxName_Leave for the role description of the "from" end.
        /// </summary>
        private void TextBoxRoleDescriptionFrom_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            try
            {
                if (textBox.Text != m_sBackup.RoleDescrFrom)
                {
                    RelTypeInfo updated = m_sBackup;
                    updated.RoleDescrFrom = textBox.Text;
                    if (Service.RelTypeUpdate(updated))
                    {
                        m_sBackup = updated;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.RoleDescrFrom;
            }
        }

        /// <summary>
        /// Same steps as TextBoxName_Leave for the role description of the "to" end.
        /// </summary>
        private void TextBoxRoleDescriptionTo_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            try
            {
                if (textBox.Text != m_sBackup.RoleDescrTo)
                {
                    RelTypeInfo updated = m_sBackup;
                    updated.RoleDescrTo = textBox.Text;
                    if (Service.RelTypeUpdate(updated))
                    {
                        m_sBackup = updated;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.RoleDescrTo;
            }
        }

        /// <summary>
        /// Runs on every change of selection rather than on Leave, so each pick is sent at once.
        /// The check compares display strings, and the chosen text is turned back into a
        /// Cardinality. On an exception, setting Text to the backup's display string reselects that
        /// item in the drop-down list, which raises this handler again; the text then equals the
        /// backup, so nothing more is sent.
        /// </summary>
        private void ComboBoxCardinalityFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            try
            {
                if (comboBox.Text != MapCardinality.GetDisplayValueFromCardinality(m_sBackup.CardinalityFrom))
                {
                    RelTypeInfo updated = m_sBackup;
                    updated.CardinalityFrom = MapCardinality.GetCardinalityFromDisplayValue(comboBox.Text);
                    if (Service.RelTypeUpdate(updated))
                    {
                        m_sBackup = updated;
                    }
                }

            }
            catch
            {
                comboBox.Text = MapCardinality.GetDisplayValueFromCardinality(m_sBackup.CardinalityFrom);
            }
        }

        /// <summary>
        /// Mirror of ComboBoxCardinalityFrom_SelectedIndexChanged for the "to" cardinality.
        /// </summary>
        private void ComboBoxCardinalityTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            try
            {
                if (comboBox.Text != MapCardinality.GetDisplayValueFromCardinality(m_sBackup.CardinalityTo))
                {
                    RelTypeInfo updated = m_sBackup;
                    updated.CardinalityTo = MapCardinality.GetCardinalityFromDisplayValue(comboBox.Text);
                    if (Service.RelTypeUpdate(updated))
                    {
                        m_sBackup = updated;
                    }
                }

            }
            catch
            {
                comboBox.Text = MapCardinality.GetDisplayValueFromCardinality(m_sBackup.CardinalityTo);
            }
        }

        /// <summary>
        /// Both ordered check boxes do nothing on Leave, so their values reach the service only
        /// through ButtonSubmit_Click.
        /// </summary>
        private void CheckBoxOrderedFrom_Leave(object sender, EventArgs e)
        {
        }

        private void CheckBoxOrderedTo_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The extended flag is set through its own call keyed by the item id, not through
        /// RelTypeUpdate. On success the local flag is updated and OnForceUpdateContent is called.
        /// On an exception the check box returns to the last known value.
        /// </summary>
        private void m_pCheckBoxIsExtended_Leave(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            try
            {
                if (checkBox.Checked != m_backupIsExtended)
                {
                    if (Service.RelTypeSetExtended(m_sBackup.Id, checkBox.Checked))
                    {
                        m_backupIsExtended = checkBox.Checked;
                        OnForceUpdateContent();
                    }
                }
            }
            catch
            {
                checkBox.Checked = m_backupIsExtended;
            }
        }

        /// <summary>
        /// Disabling the button for the duration blocks further clicks, and the finally block
        /// re-enables it even when an exception occurs. On an exception every field returns to the
        /// backup. Resetting the combo texts raises their handlers, which find the values equal to
        /// the backup and send nothing. The extended flag is not part of this save.
        /// </summary>
        private void ButtonSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Prevent double clicking
                m_pButtonSubmit.Enabled = false;

                // Starting from the backup keeps fields with no control, such as Id and PackageId,
                // as they were loaded.
                RelTypeInfo updated = m_sBackup;

                updated.Name = m_pTextBoxName.Text;
                updated.DisplayName = m_pTextBoxDisplayName.Text;
                updated.Description = m_pTextBoxDescription.Text;
                updated.RoleDescrFrom = m_pTextBoxRoleDescriptionFrom.Text;
                updated.RoleDescrTo = m_pTextBoxRoleDescriptionTo.Text;
                updated.CardinalityFrom = MapCardinality.GetCardinalityFromDisplayValue(m_pComboBoxCardinalityFrom.Text);
                updated.CardinalityTo = MapCardinality.GetCardinalityFromDisplayValue(m_pComboBoxCardinalityTo.Text);
                updated.IsOrderedFrom = m_pCheckBoxOrderedFrom.Checked;
                updated.IsOrderedTo = m_pCheckBoxOrderedTo.Checked;
                if (Service.RelTypeUpdate(updated))
                {
                    m_sBackup = updated;
                }
            }
            catch
            {
                m_pTextBoxName.Text = m_sBackup.Name;
                m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
                m_pTextBoxDescription.Text = m_sBackup.Description;
                m_pTextBoxRoleDescriptionFrom.Text = m_sBackup.RoleDescrFrom;
                m_pTextBoxRoleDescriptionTo.Text = m_sBackup.RoleDescrTo;
                m_pComboBoxCardinalityFrom.Text = MapCardinality.GetDisplayValueFromCardinality(m_sBackup.CardinalityFrom);
                m_pComboBoxCardinalityTo.Text = MapCardinality.GetDisplayValueFromCardinality(m_sBackup.CardinalityTo);
                m_pCheckBoxOrderedFrom.Checked = m_sBackup.IsOrderedFrom;
                m_pCheckBoxOrderedTo.Checked = m_sBackup.IsOrderedTo;
            }
            finally
            {
                // Allow further submits
                m_pButtonSubmit.Enabled = true;
            }
        }

        /// <summary>
        /// Reacts only to the left mouse button. The package id comes from the Tag set in
        /// UpdateContent and opens a details control of type Package in a new tab of the main
        /// frame.
        /// </summary>
        private void LinkLabelPackage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                string id = (string)m_pLinkLabelPackage.Tag;
                IItemDetailsControl newItemDetailsControl = new ItemDetailsControl(
                    ControlsConfig.Settings.DataService,
                    ControlsConfig.Settings.MainFrame,
                    typeof(ItemDetailsControl).Name,
                    id,
                    ItemType.Package,
                    id);


                ControlsConfig.Settings.MainFrame.DisplayControl(newItemDetailsControl, DisplayStyle.NewTab);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the components container when disposing and it is non-null, then lets the base
        /// class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the child controls and wires every event handler; without this wiring
        /// no edit would reach the service. AutoScaleMode None keeps the fixed pixel layout, and
        /// DropDownList combo boxes limit choices to the listed cardinalities. Designer texts are
        /// overwritten by the localization in the main constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pLabelID = new Label();
            this.m_pTextBoxID = new TextBox();
            this.m_pLabelName = new Label();
            this.m_pTextBoxName = new TextBox();
            this.m_pLabelDisplayName = new Label();
            this.m_pTextBoxDisplayName = new TextBox();
            this.m_pLabelDescription = new Label();
            this.m_pTextBoxDescription = new TextBox();
            this.m_pLabelCardinalityFrom = new Label();
            this.m_pComboBoxCardinalityFrom = new ComboBox();
            this.m_pLabelCardinalityTo = new Label();
            this.m_pComboBoxCardinalityTo = new ComboBox();
            this.m_pLabelRoleDescriptionFrom = new Label();
            this.m_pTextBoxRoleDescriptionFrom = new TextBox();
            this.m_pLabelRoleDescriptionTo = new Label();
            this.m_pTextBoxRoleDescriptionTo = new TextBox();
            this.m_pCheckBoxOrderedFrom = new CheckBox();
            this.m_pCheckBoxOrderedTo = new CheckBox();
            this.m_pLabelPackage = new Label();
            this.m_pLinkLabelPackage = new LinkLabel();
            this.m_pButtonSubmit = new Button();
            this.m_pCheckBoxIsExtended = new CheckBox();
            this.SuspendLayout();
            // 
            // m_pLabelID
            // 
            this.m_pLabelID.AutoSize = true;
            this.m_pLabelID.Location = new Point(2, 7);
            this.m_pLabelID.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelID.Name = "m_pLabelID";
            this.m_pLabelID.Size = new Size(21, 13);
            this.m_pLabelID.TabIndex = 0;
            this.m_pLabelID.Text = "ID:";
            // 
            // m_pTextBoxID
            // 
            this.m_pTextBoxID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxID.Location = new Point(166, 5);
            this.m_pTextBoxID.Margin = new Padding(2);
            this.m_pTextBoxID.Name = "m_pTextBoxID";
            this.m_pTextBoxID.ReadOnly = true;
            this.m_pTextBoxID.Size = new Size(362, 20);
            this.m_pTextBoxID.TabIndex = 1;
            // 
            // m_pLabelName
            // 
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new Point(2, 30);
            this.m_pLabelName.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new Size(38, 13);
            this.m_pLabelName.TabIndex = 2;
            this.m_pLabelName.Text = "Name:";
            // 
            // m_pTextBoxName
            // 
            this.m_pTextBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxName.Location = new Point(166, 28);
            this.m_pTextBoxName.Margin = new Padding(2);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new Size(362, 20);
            this.m_pTextBoxName.TabIndex = 3;
            this.m_pTextBoxName.Leave += new EventHandler(this.TextBoxName_Leave);
            // 
            // m_pLabelDisplayName
            // 
            this.m_pLabelDisplayName.AutoSize = true;
            this.m_pLabelDisplayName.Location = new Point(2, 53);
            this.m_pLabelDisplayName.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelDisplayName.Name = "m_pLabelDisplayName";
            this.m_pLabelDisplayName.Size = new Size(72, 13);
            this.m_pLabelDisplayName.TabIndex = 4;
            this.m_pLabelDisplayName.Text = "DisplayName:";
            // 
            // m_pTextBoxDisplayName
            // 
            this.m_pTextBoxDisplayName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxDisplayName.Location = new Point(166, 50);
            this.m_pTextBoxDisplayName.Margin = new Padding(2);
            this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
            this.m_pTextBoxDisplayName.Size = new Size(362, 20);
            this.m_pTextBoxDisplayName.TabIndex = 5;
            this.m_pTextBoxDisplayName.Leave += new EventHandler(this.TextBoxDisplayName_Leave);
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new Point(2, 76);
            this.m_pLabelDescription.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new Size(63, 13);
            this.m_pLabelDescription.TabIndex = 6;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxDescription.Location = new Point(166, 73);
            this.m_pTextBoxDescription.Margin = new Padding(2);
            this.m_pTextBoxDescription.Multiline = true;
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new Size(362, 66);
            this.m_pTextBoxDescription.TabIndex = 7;
            this.m_pTextBoxDescription.Leave += new EventHandler(this.TextBoxDescription_Leave);
            // 
            // m_pLabelCardinalityFrom
            // 
            this.m_pLabelCardinalityFrom.AutoSize = true;
            this.m_pLabelCardinalityFrom.Location = new Point(2, 150);
            this.m_pLabelCardinalityFrom.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelCardinalityFrom.Name = "m_pLabelCardinalityFrom";
            this.m_pLabelCardinalityFrom.Size = new Size(81, 13);
            this.m_pLabelCardinalityFrom.TabIndex = 8;
            this.m_pLabelCardinalityFrom.Text = "Cardinality from:";
            // 
            // m_pComboBoxCardinalityFrom
            // 
            this.m_pComboBoxCardinalityFrom.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_pComboBoxCardinalityFrom.FormattingEnabled = true;
            this.m_pComboBoxCardinalityFrom.Location = new Point(166, 148);
            this.m_pComboBoxCardinalityFrom.Margin = new Padding(2);
            this.m_pComboBoxCardinalityFrom.Name = "m_pComboBoxCardinalityFrom";
            this.m_pComboBoxCardinalityFrom.Size = new Size(126, 21);
            this.m_pComboBoxCardinalityFrom.TabIndex = 9;
            this.m_pComboBoxCardinalityFrom.SelectedIndexChanged += new EventHandler(this.ComboBoxCardinalityFrom_SelectedIndexChanged);
            // 
            // m_pLabelCardinalityTo
            // 
            this.m_pLabelCardinalityTo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_pLabelCardinalityTo.AutoSize = true;
            this.m_pLabelCardinalityTo.Location = new Point(370, 151);
            this.m_pLabelCardinalityTo.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelCardinalityTo.Name = "m_pLabelCardinalityTo";
            this.m_pLabelCardinalityTo.Size = new Size(70, 13);
            this.m_pLabelCardinalityTo.TabIndex = 10;
            this.m_pLabelCardinalityTo.Text = "Cardinality to:";
            // 
            // m_pComboBoxCardinalityTo
            // 
            this.m_pComboBoxCardinalityTo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_pComboBoxCardinalityTo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_pComboBoxCardinalityTo.FormattingEnabled = true;
            this.m_pComboBoxCardinalityTo.Location = new Point(426, 148);
            this.m_pComboBoxCardinalityTo.Margin = new Padding(2);
            this.m_pComboBoxCardinalityTo.Name = "m_pComboBoxCardinalityTo";
            this.m_pComboBoxCardinalityTo.Size = new Size(101, 21);
            this.m_pComboBoxCardinalityTo.TabIndex = 11;
            this.m_pComboBoxCardinalityTo.SelectedIndexChanged += new EventHandler(this.ComboBoxCardinalityTo_SelectedIndexChanged);
            // 
            // m_pLabelRoleDescriptionFrom
            // 
            this.m_pLabelRoleDescriptionFrom.AutoSize = true;
            this.m_pLabelRoleDescriptionFrom.Location = new Point(2, 175);
            this.m_pLabelRoleDescriptionFrom.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelRoleDescriptionFrom.Name = "m_pLabelRoleDescriptionFrom";
            this.m_pLabelRoleDescriptionFrom.Size = new Size(109, 13);
            this.m_pLabelRoleDescriptionFrom.TabIndex = 12;
            this.m_pLabelRoleDescriptionFrom.Text = "Role description from:";
            // 
            // m_pTextBoxRoleDescriptionFrom
            // 
            this.m_pTextBoxRoleDescriptionFrom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxRoleDescriptionFrom.Location = new Point(166, 172);
            this.m_pTextBoxRoleDescriptionFrom.Margin = new Padding(2);
            this.m_pTextBoxRoleDescriptionFrom.Multiline = true;
            this.m_pTextBoxRoleDescriptionFrom.Name = "m_pTextBoxRoleDescriptionFrom";
            this.m_pTextBoxRoleDescriptionFrom.Size = new Size(362, 54);
            this.m_pTextBoxRoleDescriptionFrom.TabIndex = 13;
            this.m_pTextBoxRoleDescriptionFrom.Leave += new EventHandler(this.TextBoxRoleDescriptionFrom_Leave);
            // 
            // m_pLabelRoleDescriptionTo
            // 
            this.m_pLabelRoleDescriptionTo.AutoSize = true;
            this.m_pLabelRoleDescriptionTo.Location = new Point(2, 233);
            this.m_pLabelRoleDescriptionTo.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelRoleDescriptionTo.Name = "m_pLabelRoleDescriptionTo";
            this.m_pLabelRoleDescriptionTo.Size = new Size(98, 13);
            this.m_pLabelRoleDescriptionTo.TabIndex = 14;
            this.m_pLabelRoleDescriptionTo.Text = "Role description to:";
            // 
            // m_pTextBoxRoleDescriptionTo
            // 
            this.m_pTextBoxRoleDescriptionTo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxRoleDescriptionTo.Location = new Point(166, 231);
            this.m_pTextBoxRoleDescriptionTo.Margin = new Padding(2);
            this.m_pTextBoxRoleDescriptionTo.Multiline = true;
            this.m_pTextBoxRoleDescriptionTo.Name = "m_pTextBoxRoleDescriptionTo";
            this.m_pTextBoxRoleDescriptionTo.Size = new Size(362, 54);
            this.m_pTextBoxRoleDescriptionTo.TabIndex = 15;
            this.m_pTextBoxRoleDescriptionTo.Leave += new EventHandler(this.TextBoxRoleDescriptionTo_Leave);
            // 
            // m_pCheckBoxOrderedFrom
            // 
            this.m_pCheckBoxOrderedFrom.AutoSize = true;
            this.m_pCheckBoxOrderedFrom.Location = new Point(4, 289);
            this.m_pCheckBoxOrderedFrom.Margin = new Padding(2);
            this.m_pCheckBoxOrderedFrom.Name = "m_pCheckBoxOrderedFrom";
            this.m_pCheckBoxOrderedFrom.Size = new Size(85, 17);
            this.m_pCheckBoxOrderedFrom.TabIndex = 16;
            this.m_pCheckBoxOrderedFrom.Text = "ordered from";
            this.m_pCheckBoxOrderedFrom.UseVisualStyleBackColor = true;
            this.m_pCheckBoxOrderedFrom.Leave += new EventHandler(this.CheckBoxOrderedFrom_Leave);
            // 
            // m_pCheckBoxOrderedTo
            // 
            this.m_pCheckBoxOrderedTo.AutoSize = true;
            this.m_pCheckBoxOrderedTo.Location = new Point(166, 289);
            this.m_pCheckBoxOrderedTo.Margin = new Padding(2);
            this.m_pCheckBoxOrderedTo.Name = "m_pCheckBoxOrderedTo";
            this.m_pCheckBoxOrderedTo.Size = new Size(74, 17);
            this.m_pCheckBoxOrderedTo.TabIndex = 17;
            this.m_pCheckBoxOrderedTo.Text = "ordered to";
            this.m_pCheckBoxOrderedTo.UseVisualStyleBackColor = true;
            this.m_pCheckBoxOrderedTo.Leave += new EventHandler(this.CheckBoxOrderedTo_Leave);
            // 
            // m_pLabelPackage
            // 
            this.m_pLabelPackage.AutoSize = true;
            this.m_pLabelPackage.Location = new Point(3, 317);
            this.m_pLabelPackage.Name = "m_pLabelPackage";
            this.m_pLabelPackage.Size = new Size(53, 13);
            this.m_pLabelPackage.TabIndex = 18;
            this.m_pLabelPackage.Text = "Package:";
            // 
            // m_pLinkLabelPackage
            // 
            this.m_pLinkLabelPackage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_pLinkLabelPackage.AutoSize = true;
            this.m_pLinkLabelPackage.ImageAlign = ContentAlignment.MiddleLeft;
            this.m_pLinkLabelPackage.Location = new Point(163, 317);
            this.m_pLinkLabelPackage.Name = "m_pLinkLabelPackage";
            this.m_pLinkLabelPackage.Size = new Size(50, 13);
            this.m_pLinkLabelPackage.TabIndex = 19;
            this.m_pLinkLabelPackage.TabStop = true;
            this.m_pLinkLabelPackage.Text = "Package";
            this.m_pLinkLabelPackage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelPackage_LinkClicked);
            // 
            // m_pButtonSubmit
            // 
            this.m_pButtonSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_pButtonSubmit.Location = new Point(452, 312);
            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
            this.m_pButtonSubmit.Size = new Size(75, 23);
            this.m_pButtonSubmit.TabIndex = 20;
            this.m_pButtonSubmit.Text = "Save";
            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
            this.m_pButtonSubmit.Click += new EventHandler(this.ButtonSubmit_Click);
            // 
            // m_pCheckBoxIsExtended
            // 
            this.m_pCheckBoxIsExtended.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_pCheckBoxIsExtended.AutoSize = true;
            this.m_pCheckBoxIsExtended.Location = new Point(297, 289);
            this.m_pCheckBoxIsExtended.Name = "m_pCheckBoxIsExtended";
            this.m_pCheckBoxIsExtended.Size = new Size(102, 17);
            this.m_pCheckBoxIsExtended.TabIndex = 21;
            this.m_pCheckBoxIsExtended.Text = "extended (XPM)";
            this.m_pCheckBoxIsExtended.UseVisualStyleBackColor = true;
            this.m_pCheckBoxIsExtended.Leave += new EventHandler(this.m_pCheckBoxIsExtended_Leave);
            // 
            // PropertiesControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_pCheckBoxIsExtended);
            this.Controls.Add(this.m_pButtonSubmit);
            this.Controls.Add(this.m_pLinkLabelPackage);
            this.Controls.Add(this.m_pLabelPackage);
            this.Controls.Add(this.m_pCheckBoxOrderedTo);
            this.Controls.Add(this.m_pCheckBoxOrderedFrom);
            this.Controls.Add(this.m_pTextBoxRoleDescriptionTo);
            this.Controls.Add(this.m_pLabelRoleDescriptionTo);
            this.Controls.Add(this.m_pTextBoxRoleDescriptionFrom);
            this.Controls.Add(this.m_pLabelRoleDescriptionFrom);
            this.Controls.Add(this.m_pComboBoxCardinalityTo);
            this.Controls.Add(this.m_pLabelCardinalityTo);
            this.Controls.Add(this.m_pComboBoxCardinalityFrom);
            this.Controls.Add(this.m_pLabelCardinalityFrom);
            this.Controls.Add(this.m_pTextBoxDescription);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pTextBoxDisplayName);
            this.Controls.Add(this.m_pLabelDisplayName);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pTextBoxID);
            this.Controls.Add(this.m_pLabelID);
            this.Margin = new Padding(2);
            this.MinimumSize = new Size(530, 342);
            this.Name = "PropertiesControl";
            this.Size = new Size(530, 342);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
