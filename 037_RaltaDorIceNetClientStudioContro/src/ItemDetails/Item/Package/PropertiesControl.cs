/*
 * Shows a package's ID, name, display name, description and version and writes edits back through
 * the data service. UpdateContent loads the package and keeps it as the last known stored state in
 * m_sBackup. Each editable text box sends an update when focus leaves it with changed text, and
 * the Save button or Ctrl+S sends all four fields at once. After a successful update the sent
 * object becomes the new backup; when an exception is thrown, the affected text boxes are reset
 * from the backup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
    /// <summary>
    /// Zeigt die Attribute des Packages an.
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.Package , Priority=0)]
    public class PropertiesControl : ContentBase, IContent
    {
        /// <summary>
        /// Last package state loaded or successfully written; the Leave handlers compare against it
        /// and restore from it after an exception.
        /// </summary>
        private PackageInfo m_sBackup;
        private IContainer components;
        private Label m_pLabelID;
        private TextBox m_pTextBoxID;
        private Label m_pLabelName;
        private TextBox m_pTextBoxName;
        private Label m_pLabelDisplayName;
        private TextBox m_pTextBoxDisplayName;
        private Label m_pLabelDescription;
        private TextBox m_pTextBoxDescription;
        private Label m_pLabelVersion;
        private TextBox m_pTextBoxVersion;
        private Button m_pButtonSubmit;
        /// <summary>
        /// -1 until the first successful load; after that it is the control's own height.
        /// </summary>
        private int m_heightRequired = -1;

        /// <summary>
        /// Konstruktor.
        /// Bindet die Inhalte an Kontrollelemente.
        /// </summary>
        /// <param name="pService"></param>
        /// <param name="packageId"></param>
        /// <param name="itemType"></param>
        public PropertiesControl(IDataService pService, string packageId, ItemType itemType)
            : base(pService, packageId, itemType)
        {
            // The designer label texts are replaced right after InitializeComponent with localized
            // captions followed by a colon.
            InitializeComponent();
            Dock = DockStyle.Fill;
            m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
            m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
            m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName") + ":";
            m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
            m_pLabelVersion.Text = CL10nHelper.L10n("General.Version") + ":";
        }

        /// <summary>
        /// Ctrl+S runs the same save as the button and returns true so the key is reported as
        /// handled; all other keys go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if(keyData == (Keys.Control|Keys.S))
            {
                this.ButtonSubmit_Click(null, EventArgs.Empty);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// IceNet-Designer benoetigt eine Instanz.
        /// Die Methode wird aufgerufen, wenn kein Designer vorhanden ist!
        /// </summary>
        public PropertiesControl()
        {
            // Only the designer controls are built; the labels keep their fixed designer texts on
            // this path.
            InitializeComponent();
        }

        #region IContent members

        public bool UpdateContent()
        {
            try
            {
                this.SuspendLayout();

                PackageInfo packageInfo;
                // A false result from the service leaves the text boxes and the backup unchanged
                // and returns false.
                if (!Service.PackageGetInfo(ItemId, out packageInfo))
                {
                    return false;
                }

                m_pTextBoxID.Text = packageInfo.Id;
                m_pTextBoxName.Text = packageInfo.Name;
                m_pTextBoxDisplayName.Text = packageInfo.DisplayName;
                m_pTextBoxDescription.Text = packageInfo.Description;
                m_pTextBoxVersion.Text = packageInfo.Version;
                
                // Kept only after all text boxes are filled, so the backup matches what is shown.
                m_sBackup = packageInfo;
                // The layout holds no growing content, so the height needed is simply the current
                // height.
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

        /// <summary>
        /// Gibt die benötigte Höhe zurück.
        /// </summary>
        public int HeightRequired
        {
            get
            {
                return m_heightRequired;
            }
        }

        /// <summary>
        /// Gibt den Titel der Content zurück.
        /// </summary>
        public string Title
        {
            get
            {
                return CL10nHelper.L10n("ItemDetails.Properties");
            }
        }

        #endregion

        #region Event-Handler

        /// <summary>
        /// Sends an update only when the name differs from the backup; unchanged text causes no
        /// service call.
        /// </summary>
        private void TextBoxName_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox) sender;
            try
            {
                if (textBox.Text != m_sBackup.Name)
                {
                    PackageInfo tempPackageInfo = m_sBackup;
                    tempPackageInfo.Name = textBox.Text;
                    // On a false result the backup is not replaced and the text box keeps the
                    // user's text.
                    if (Service.PackageUpdate(tempPackageInfo))
                    {
                        m_sBackup = tempPackageInfo;
                    }
                }
            }
            catch
            {
                // After an exception the text box shows the backup's name again.
                textBox.Text = m_sBackup.Name;
            }
        }

        /// <summary>
        /// Same flow as the name field, applied to the display name.
        /// </summary>
        private void TextBoxDisplayName_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox) sender;
            try
            {
                if (textBox.Text != m_sBackup.DisplayName)
                {
                    PackageInfo tempPackageInfo = m_sBackup;
                    tempPackageInfo.DisplayName = textBox.Text;
                    if (Service.PackageUpdate(tempPackageInfo))
                    {
                        m_sBackup = tempPackageInfo;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.DisplayName;
            }
        }

        /// <summary>
        /// Same flow as the name field, applied to the description.
        /// </summary>
        private void TextBoxDescription_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox) sender;
            try
            {
                if (textBox.Text != m_sBackup.Description)
                {
                    PackageInfo tempPackageInfo = m_sBackup;
                    tempPackageInfo.Description = textBox.Text;
                    if (Service.PackageUpdate(tempPackageInfo))
                    {
                        m_sBackup = tempPackageInfo;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.Description;
            }
        }

        /// <summary>
        /// Same flow as the name field, applied to the version.
        /// </summary>
        private void TextBoxVersion_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox) sender;
            try
            {
                if (textBox.Text != m_sBackup.Version)
                {
                    PackageInfo tempPackageInfo = m_sBackup;
                    tempPackageInfo.Version = textBox.Text;
                    if (Service.PackageUpdate(tempPackageInfo))
                    {
                        m_sBackup = tempPackageInfo;
                    }
                }
            }
            catch
            {
                textBox.Text = m_sBackup.Version;
            }
        }

        /// <summary>
        /// Saves all four editable fields in one PackageUpdate call; the ID is not taken from its
        /// read-only text box.
        /// </summary>
        private void ButtonSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled for the duration of the call; the finally block enables it again on
                // every path.
                this.m_pButtonSubmit.Enabled = false;
                PackageInfo tempPackageInfo = m_sBackup;
                tempPackageInfo.Name = m_pTextBoxName.Text;
                tempPackageInfo.DisplayName = m_pTextBoxDisplayName.Text;
                tempPackageInfo.Description = m_pTextBoxDescription.Text;
                tempPackageInfo.Version = m_pTextBoxVersion.Text;
                if (Service.PackageUpdate(tempPackageInfo))
                {
                    m_sBackup = tempPackageInfo;
                }
                // The finally block still runs after this return, so the button is re-enabled.
                return;
            }
            catch
            {
                // After an exception all four editable text boxes are reset from the backup,
                // discarding unsaved edits.
                m_pTextBoxName.Text = m_sBackup.Name;
                m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
                m_pTextBoxDescription.Text = m_sBackup.Description;
                m_pTextBoxVersion.Text = m_sBackup.Version;
            }
            finally
            {
                this.m_pButtonSubmit.Enabled = true;
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ID box is read-only and italic; the description box is multiline and anchored on all
        /// sides, so it takes up vertical resizing, while the version row and the Save button are
        /// anchored to the bottom.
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
            this.m_pLabelVersion = new Label();
            this.m_pTextBoxVersion = new TextBox();
            this.m_pButtonSubmit = new Button();
            this.SuspendLayout();
            // 
            // m_pLabelID
            // 
            this.m_pLabelID.AutoSize = true;
            this.m_pLabelID.Location = new Point(3, 15);
            this.m_pLabelID.Name = "m_pLabelID";
            this.m_pLabelID.Size = new Size(21, 13);
            this.m_pLabelID.TabIndex = 0;
            this.m_pLabelID.Text = "ID:";
            // 
            // m_pTextBoxID
            // 
            this.m_pTextBoxID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.m_pTextBoxID.Location = new Point(109, 12);
            this.m_pTextBoxID.Name = "m_pTextBoxID";
            this.m_pTextBoxID.ReadOnly = true;
            this.m_pTextBoxID.Size = new Size(158, 22);
            this.m_pTextBoxID.TabIndex = 1;
            // 
            // m_pLabelName
            // 
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new Point(3, 41);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new Size(38, 13);
            this.m_pLabelName.TabIndex = 2;
            this.m_pLabelName.Text = "Name:";
            // 
            // m_pTextBoxName
            // 
            this.m_pTextBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxName.Location = new Point(109, 38);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new Size(158, 20);
            this.m_pTextBoxName.TabIndex = 3;
            this.m_pTextBoxName.Leave += new EventHandler(this.TextBoxName_Leave);
            // 
            // m_pLabelDisplayName
            // 
            this.m_pLabelDisplayName.AutoSize = true;
            this.m_pLabelDisplayName.Location = new Point(3, 67);
            this.m_pLabelDisplayName.Name = "m_pLabelDisplayName";
            this.m_pLabelDisplayName.Size = new Size(72, 13);
            this.m_pLabelDisplayName.TabIndex = 4;
            this.m_pLabelDisplayName.Text = "DisplayName:";
            // 
            // m_pTextBoxDisplayName
            // 
            this.m_pTextBoxDisplayName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxDisplayName.Location = new Point(109, 64);
            this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
            this.m_pTextBoxDisplayName.Size = new Size(158, 20);
            this.m_pTextBoxDisplayName.TabIndex = 5;
            this.m_pTextBoxDisplayName.Leave += new EventHandler(this.TextBoxDisplayName_Leave);
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new Point(3, 93);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new Size(63, 13);
            this.m_pLabelDescription.TabIndex = 6;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxDescription.Location = new Point(109, 90);
            this.m_pTextBoxDescription.Multiline = true;
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new Size(158, 54);
            this.m_pTextBoxDescription.TabIndex = 7;
            this.m_pTextBoxDescription.Leave += new EventHandler(this.TextBoxDescription_Leave);
            // 
            // m_pLabelVersion
            // 
            this.m_pLabelVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_pLabelVersion.AutoSize = true;
            this.m_pLabelVersion.Location = new Point(3, 153);
            this.m_pLabelVersion.Margin = new Padding(2, 0, 2, 0);
            this.m_pLabelVersion.Name = "m_pLabelVersion";
            this.m_pLabelVersion.Size = new Size(45, 13);
            this.m_pLabelVersion.TabIndex = 8;
            this.m_pLabelVersion.Text = "Version:";
            // 
            // m_pTextBoxVersion
            // 
            this.m_pTextBoxVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxVersion.Location = new Point(109, 150);
            this.m_pTextBoxVersion.Margin = new Padding(2);
            this.m_pTextBoxVersion.Name = "m_pTextBoxVersion";
            this.m_pTextBoxVersion.Size = new Size(158, 20);
            this.m_pTextBoxVersion.TabIndex = 9;
            this.m_pTextBoxVersion.Leave += new EventHandler(this.TextBoxVersion_Leave);
            // 
            // m_pButtonSubmit
            // 
            this.m_pButtonSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_pButtonSubmit.Location = new Point(192, 171);
            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
            this.m_pButtonSubmit.Size = new Size(75, 23);
            this.m_pButtonSubmit.TabIndex = 12;
            this.m_pButtonSubmit.Text = "Save";
            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
            this.m_pButtonSubmit.Click += new EventHandler(this.ButtonSubmit_Click);
            // 
            // PropertiesControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_pButtonSubmit);
            this.Controls.Add(this.m_pTextBoxVersion);
            this.Controls.Add(this.m_pLabelVersion);
            this.Controls.Add(this.m_pTextBoxDescription);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pTextBoxDisplayName);
            this.Controls.Add(this.m_pLabelDisplayName);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pTextBoxID);
            this.Controls.Add(this.m_pLabelID);
            this.MinimumSize = new Size(270, 194);
            this.Name = "PropertiesControl";
            this.Size = new Size(270, 194);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
