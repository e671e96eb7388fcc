/*
 * Lets the user upload a file as a new content version on the server, or as an update to the
 * latest one, with a description and a target vault. The first constructor serves a file tracked
 * in the local workspace: it uploads from the work folder, hides the file chooser and offers the
 * workspace option. The second serves a server object: the user picks a path from a combo that
 * recalls recent uploads. Both constructors query the data service for vaults and existing
 * versions before the form is shown. On OK, SaveFileOnServer hashes and streams the file to
 * Service.FileWrite, and the chosen path is moved to the top of the recent-files list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.FileRepository;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.WebProxy.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public class VersionNewQueryDialog : Form
    {
        private Panel panel1;
        private Panel panel2;
        private Button m_pButtonOK;
        private Button m_pButtonCancel;
        /// <summary>// Required designer variable.</summary>
        private Container components = null;
        /// <summary>
        /// Set only by the workspace constructor; the OK handler uses its Id to decide which upload
        /// path to take.
        /// </summary>
        private LocalObjectInfo m_pLocalObjectInfo;
        /// <summary>
        /// Set only by the server-object constructor.
        /// </summary>
        private ObjectInfo m_sObjectInfo;
        /// <summary>
        /// Supplies WorkfolderPath, which is joined with the local file name to locate the file to
        /// upload.
        /// </summary>
        private CLocalFileHelper m_pXMLInfo;
        private Panel m_PanelFile;
        private Label m_pLabelFile;
        private Button m_pButtonSelect;
        private Panel panel4;
        private GroupBox m_pGroupBoxWorkspace;
        private GroupBox m_pGroupBoxContentVersion;
        private RadioButton m_pUpdateAsCurrent;
        private RadioButton m_pUpdateAsNew;
        private TextBox m_pDescription;
        private Label m_pLabelDescription;
        private IDataService Service;
        private ComboBox m_ComboBoxFileName;
        private CheckBox m_pCheckBoxRemove;
        private TextBox m_pTextBoxLatest;
        private Label m_pLabelVault;
        private ComboBox m_pComboBoxVaultName;

        /// <summary>
        /// Holds one path per line, newest first. The OK handler caps it at ten lines, and both
        /// constructors load it into the file combo.
        /// </summary>
        internal readonly string recentFile = Path.Combine(ConfigurationHelper.ConfigurationPath, "VersionNewQueryDialog.txt");

        /// <summary>
        /// Write-only; hidden from designer serialization so setting it at design time is not
        /// persisted.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FileName
        {
            set
            {
                m_ComboBoxFileName.Text = value;
            }
        }

        /// <summary>
        /// The inverse of the remove checkbox. The workspace constructor checks that box, so this
        /// defaults to false there.
        /// </summary>
        public bool FileLeftForView
        {
            get { return !m_pCheckBoxRemove.Checked; }
        }

        /// <summary>
        /// Returns the vault's Name, not its displayed label. The combo is a DropDownList filled
        /// only with Printable&lt;VaultInfo&gt; items.
        /// </summary>
        public string VaultName
        {
            get { return ((Printable<VaultInfo>)m_pComboBoxVaultName.SelectedItem).Item.Name; }
        }

        /// <summary>
        /// Each vault is labelled with its DisplayName, or its Name when DisplayName is empty. The
        /// first vault is the default unless a vault whose Name equals the configured default
        /// appears. For example, with A and B where B is configured, B ends up selected. Setting
        /// Text on the DropDownList selects the item whose label matches.
        /// </summary>
        private void InitializeValutNameCombobox()
        {
            VaultInfo[] vaults;
            Service.VaultGetList(out vaults);

            string defaultVault = null;

            foreach (var vault in vaults)
            {
                var printableVault = Printable.Make(vault, item => ! string.IsNullOrEmpty(item.DisplayName) ? item.DisplayName : item.Name);

                if (defaultVault == null)
                    defaultVault = printableVault.ToString();

                m_pComboBoxVaultName.Items.Add(printableVault);

                if (vault.Name.Equals(ConfigurationHelper.DefaultVaultName))
                    defaultVault = printableVault.ToString();
            }

            m_pComboBoxVaultName.Text = defaultVault;
        }

        /// <summary>
        /// Fills the read-only "latest" box from the file's content versions, looked up by server
        /// object Id first, else by local object Id.
        /// </summary>
        private void InitializeVersionsCombobox()
        {
            ContentVersionInfo[] aVersions = null;

            if (m_sObjectInfo.Id != null)
            {
                if (!m_sObjectInfo.IsFile)
                    throw new ApplicationException("Error. Object is not a File. Cannot retrieve file versions.");
                Service.FileGetContentVersions(m_sObjectInfo.Id, out aVersions);
            }
            else
                if (m_pLocalObjectInfo.Id != null)
                    Service.FileGetContentVersions(m_pLocalObjectInfo.Id, out aVersions);

            if (aVersions.Any())
            {
                // Picks the entry whose Version equals the maximum. For example, versions 1, 2 and
                // 3 give "Version 3 - \"name\"".
                var latestVersion = aVersions.Single(v => v.Version == (aVersions.Max(m => m.Version)));
                m_pTextBoxLatest.Text = string.Format("Version {0} - \"{1}\"", latestVersion.Version, latestVersion.FileName);
                // Starts disabled because "Create new" is checked by default; the Update existing
                // handler enables it.
                m_pTextBoxLatest.Enabled = false;
            }
            else
            {
                m_pTextBoxLatest.Enabled = false;
                // With no versions, nothing exists to update, so only "Create new" stays
                // selectable.
                m_pUpdateAsCurrent.Enabled = false;
            }
        }

        public VersionNewQueryDialog(CLocalFileHelper pXMLInfo, LocalObjectInfo pLocalObjectInfo)
        {
            Service = ControlsConfig.Settings.DataService;

            m_pXMLInfo = pXMLInfo;
            m_pLocalObjectInfo = pLocalObjectInfo;

            InitializeComponent();
            InitializeValutNameCombobox();
            InitializeVersionsCombobox();

            m_pGroupBoxWorkspace.Enabled = true;
            // Defaults to removing the file from the local workspace list after upload.
            m_pCheckBoxRemove.Checked = true;

            this.Text = "File: " + m_pLocalObjectInfo.ObjectName;
            // Drops the file panel's height but adds 30 back, so a 49-pixel panel shrinks the form
            // by 19. The file panel is then hidden, because this mode uploads from the work
            // folder.
            Size = new Size(Size.Width, Size.Height - m_PanelFile.Size.Height + 30);
            m_PanelFile.Visible = false;
            m_PanelFile.Size = new Size(0, 0);

            if (File.Exists(recentFile))
            {
                foreach (var line in File.ReadAllLines(recentFile))
                    m_ComboBoxFileName.Items.Add(line);
            }
        }

        public VersionNewQueryDialog(ObjectInfo sObjectInfo)
        {
            Service = ControlsConfig.Settings.DataService;

            m_pXMLInfo = new CLocalFileHelper(Service);
            m_sObjectInfo = sObjectInfo;

            InitializeComponent();
            InitializeValutNameCombobox();
            InitializeVersionsCombobox();

            // A server object has no workspace entry, so the remove option is greyed out.
            m_pGroupBoxWorkspace.Enabled = false;

            this.Text = "File: " + m_sObjectInfo.Name;

            if (File.Exists(recentFile))
            {
                foreach (var line in File.ReadAllLines(recentFile))
                    m_ComboBoxFileName.Items.Add(line);
            }
        }
        /// <summary>// Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            m_PanelFile = new Panel();
            m_ComboBoxFileName = new ComboBox();
            m_pLabelFile = new Label();
            m_pButtonSelect = new Button();
            panel4 = new Panel();
            m_pGroupBoxWorkspace = new GroupBox();
            m_pCheckBoxRemove = new CheckBox();
            m_pGroupBoxContentVersion = new GroupBox();
            m_pTextBoxLatest = new TextBox();
            m_pComboBoxVaultName = new ComboBox();
            m_pUpdateAsCurrent = new RadioButton();
            m_pUpdateAsNew = new RadioButton();
            m_pDescription = new TextBox();
            m_pLabelDescription = new Label();
            panel2 = new Panel();
            m_pButtonOK = new Button();
            m_pButtonCancel = new Button();
            m_pLabelVault = new Label();
            panel1.SuspendLayout();
            m_PanelFile.SuspendLayout();
            panel4.SuspendLayout();
            m_pGroupBoxWorkspace.SuspendLayout();
            m_pGroupBoxContentVersion.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(m_PanelFile);
            panel1.Controls.Add(panel4);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(337, 274);
            panel1.TabIndex = 1;
            // 
            // m_PanelFile
            // 
            m_PanelFile.Controls.Add(m_ComboBoxFileName);
            m_PanelFile.Controls.Add(m_pLabelFile);
            m_PanelFile.Controls.Add(m_pButtonSelect);
            m_PanelFile.Dock = DockStyle.Fill;
            m_PanelFile.Location = new Point(0, 0);
            m_PanelFile.Name = "m_PanelFile";
            m_PanelFile.Size = new Size(337, 49);
            m_PanelFile.TabIndex = 3;
            // 
            // m_ComboBoxFileName
            // 
            m_ComboBoxFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_ComboBoxFileName.FormattingEnabled = true;
            m_ComboBoxFileName.Location = new Point(8, 23);
            m_ComboBoxFileName.Name = "m_ComboBoxFileName";
            m_ComboBoxFileName.Size = new Size(285, 21);
            m_ComboBoxFileName.TabIndex = 9;
            // 
            // m_pLabelFile
            // 
            m_pLabelFile.Location = new Point(5, 9);
            m_pLabelFile.Name = "m_pLabelFile";
            m_pLabelFile.Size = new Size(26, 13);
            m_pLabelFile.TabIndex = 2;
            m_pLabelFile.Text = "File:";
            // 
            // m_pButtonSelect
            // 
            m_pButtonSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_pButtonSelect.Location = new Point(297, 23);
            m_pButtonSelect.Name = "m_pButtonSelect";
            m_pButtonSelect.Size = new Size(31, 22);
            m_pButtonSelect.TabIndex = 1;
            m_pButtonSelect.Text = "...";
            m_pButtonSelect.UseVisualStyleBackColor = true;
            m_pButtonSelect.Click += m_pButtonSelect_Click;
            // 
            // panel4
            // 
            panel4.Controls.Add(m_pLabelVault);
            panel4.Controls.Add(m_pGroupBoxWorkspace);
            panel4.Controls.Add(m_pComboBoxVaultName);
            panel4.Controls.Add(m_pGroupBoxContentVersion);
            panel4.Controls.Add(m_pDescription);
            panel4.Controls.Add(m_pLabelDescription);
            panel4.Dock = DockStyle.Bottom;
            panel4.Location = new Point(0, 49);
            panel4.Name = "panel4";
            panel4.Size = new Size(337, 225);
            panel4.TabIndex = 8;
            // 
            // m_pGroupBoxWorkspace
            // 
            m_pGroupBoxWorkspace.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pGroupBoxWorkspace.Controls.Add(m_pCheckBoxRemove);
            m_pGroupBoxWorkspace.Location = new Point(8, 173);
            m_pGroupBoxWorkspace.Name = "m_pGroupBoxWorkspace";
            m_pGroupBoxWorkspace.Size = new Size(320, 46);
            m_pGroupBoxWorkspace.TabIndex = 7;
            m_pGroupBoxWorkspace.TabStop = false;
            m_pGroupBoxWorkspace.Text = "Workspace";
            // 
            // m_pCheckBoxRemove
            // 
            m_pCheckBoxRemove.AutoSize = true;
            m_pCheckBoxRemove.Location = new Point(6, 19);
            m_pCheckBoxRemove.Name = "m_pCheckBoxRemove";
            m_pCheckBoxRemove.Size = new Size(200, 17);
            m_pCheckBoxRemove.TabIndex = 8;
            m_pCheckBoxRemove.Text = "Remove file from local workspace list";
            m_pCheckBoxRemove.UseVisualStyleBackColor = true;
            // 
            // m_pGroupBoxContentVersion
            // 
            m_pGroupBoxContentVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pGroupBoxContentVersion.Controls.Add(m_pTextBoxLatest);
            m_pGroupBoxContentVersion.Controls.Add(m_pUpdateAsCurrent);
            m_pGroupBoxContentVersion.Controls.Add(m_pUpdateAsNew);
            m_pGroupBoxContentVersion.Location = new Point(8, 98);
            m_pGroupBoxContentVersion.Name = "m_pGroupBoxContentVersion";
            m_pGroupBoxContentVersion.Size = new Size(320, 69);
            m_pGroupBoxContentVersion.TabIndex = 2;
            m_pGroupBoxContentVersion.TabStop = false;
            m_pGroupBoxContentVersion.Text = "Content version";
            // 
            // m_pTextBoxLatest
            // 
            m_pTextBoxLatest.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_pTextBoxLatest.Location = new Point(115, 40);
            m_pTextBoxLatest.Name = "m_pTextBoxLatest";
            m_pTextBoxLatest.ReadOnly = true;
            m_pTextBoxLatest.Size = new Size(195, 20);
            m_pTextBoxLatest.TabIndex = 24;
            // 
            // m_pComboBoxVaultName
            // 
            m_pComboBoxVaultName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_pComboBoxVaultName.DropDownStyle = ComboBoxStyle.DropDownList;
            m_pComboBoxVaultName.FormattingEnabled = true;
            m_pComboBoxVaultName.Location = new Point(8, 71);
            m_pComboBoxVaultName.Margin = new Padding(3, 0, 3, 3);
            m_pComboBoxVaultName.Name = "m_pComboBoxVaultName";
            m_pComboBoxVaultName.Size = new Size(320, 21);
            m_pComboBoxVaultName.TabIndex = 21;
            // 
            // m_pUpdateAsCurrent
            // 
            m_pUpdateAsCurrent.Location = new Point(6, 40);
            m_pUpdateAsCurrent.Name = "m_pUpdateAsCurrent";
            m_pUpdateAsCurrent.Size = new Size(103, 18);
            m_pUpdateAsCurrent.TabIndex = 3;
            m_pUpdateAsCurrent.Text = "Update existing";
            m_pUpdateAsCurrent.CheckedChanged += m_pUpdateAsCurrent_CheckedChanged;
            // 
            // m_pUpdateAsNew
            // 
            m_pUpdateAsNew.Checked = true;
            m_pUpdateAsNew.Location = new Point(6, 16);
            m_pUpdateAsNew.Name = "m_pUpdateAsNew";
            m_pUpdateAsNew.Size = new Size(224, 18);
            m_pUpdateAsNew.TabIndex = 2;
            m_pUpdateAsNew.TabStop = true;
            m_pUpdateAsNew.Text = "Create new";
            m_pUpdateAsNew.CheckedChanged += m_pUpdateAsNew_CheckedChanged;
            // 
            // m_pDescription
            // 
            m_pDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pDescription.Location = new Point(8, 23);
            m_pDescription.Name = "m_pDescription";
            m_pDescription.Size = new Size(320, 20);
            m_pDescription.TabIndex = 1;
            // 
            // m_pLabelDescription
            // 
            m_pLabelDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pLabelDescription.Location = new Point(8, 7);
            m_pLabelDescription.Name = "m_pLabelDescription";
            m_pLabelDescription.Size = new Size(231, 16);
            m_pLabelDescription.TabIndex = 4;
            m_pLabelDescription.Text = "Version description:";
            // 
            // panel2
            // 
            panel2.Controls.Add(m_pButtonOK);
            panel2.Controls.Add(m_pButtonCancel);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 274);
            panel2.Name = "panel2";
            panel2.Size = new Size(337, 37);
            panel2.TabIndex = 2;
            // 
            // m_pButtonOK
            // 
            m_pButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_pButtonOK.FlatStyle = FlatStyle.System;
            m_pButtonOK.Location = new Point(131, 6);
            m_pButtonOK.Name = "m_pButtonOK";
            m_pButtonOK.Size = new Size(95, 24);
            m_pButtonOK.TabIndex = 5;
            m_pButtonOK.Text = "OK";
            m_pButtonOK.Click += m_pButtonOK_Click;
            // 
            // m_pButtonCancel
            // 
            m_pButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_pButtonCancel.DialogResult = DialogResult.Cancel;
            m_pButtonCancel.FlatStyle = FlatStyle.System;
            m_pButtonCancel.Location = new Point(232, 6);
            m_pButtonCancel.Name = "m_pButtonCancel";
            m_pButtonCancel.Size = new Size(96, 24);
            m_pButtonCancel.TabIndex = 6;
            m_pButtonCancel.Text = "Cancel";
            // 
            // m_pLabelVault
            // 
            m_pLabelVault.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pLabelVault.Location = new Point(8, 53);
            m_pLabelVault.Name = "m_pLabelVault";
            m_pLabelVault.Size = new Size(231, 16);
            m_pLabelVault.TabIndex = 22;
            m_pLabelVault.Text = "Vault:";
            // 
            // VersionNewQueryDialog
            // 
            AcceptButton = m_pButtonOK;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = m_pButtonCancel;
            ClientSize = new Size(337, 311);
            ControlBox = false;
            Controls.Add(panel1);
            Controls.Add(panel2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "VersionNewQueryDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Upload to server";
            Load += VersionNewQueryDialog_Load;
            KeyDown += VersionNewQueryDialog_KeyDown;
            panel1.ResumeLayout(false);
            m_PanelFile.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            m_pGroupBoxWorkspace.ResumeLayout(false);
            m_pGroupBoxWorkspace.PerformLayout();
            m_pGroupBoxContentVersion.ResumeLayout(false);
            m_pGroupBoxContentVersion.PerformLayout();
            panel2.ResumeLayout(false);
            ResumeLayout(false);

        }

        /// <summary>
        /// The form has no control box, so Escape is the keyboard route to closing it.
        /// </summary>
        private void VersionNewQueryDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void VersionNewQueryDialog_Load(object sender, EventArgs e)
        {
            // Styling and the icon are applied at load, after both constructors have run.
            this.ApplyStyle();
            Icon = Properties.Resources.App;
        }

        /// <summary>
        /// Shows a progress dialog while the file is hashed, then reopened and streamed to the
        /// server. The "Create new" radio state tells FileWrite whether to add a version or update
        /// the latest one. The finally block closes the progress dialog even when hashing or the
        /// upload throws.
        /// </summary>
        private ContentVersionInfo SaveFileOnServer(string fileId, string filePath, string fileName, string objectName)
        {
            ProgressDialog pProgress = null;

            try
            {
                pProgress = new ProgressDialog(objectName);
                pProgress.Show();
                pProgress.TopLevel = true;
                ContentVersionInfo result;

                var hash = FileUtils.CalculateHash(filePath);

                using(var fileStream = File.OpenRead(filePath))
                    Service.FileWrite(fileId, m_pDescription.Text, VaultName, fileName, fileStream.Length, hash, fileStream, m_pUpdateAsNew.Checked, pProgress.UpdateProgress, out result);

                pProgress.Close();
                return result;
            }
            finally
            {
                if (pProgress != null) pProgress.Close();
            }
        }

        private void m_pButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Workspace mode: the file is read from work folder + "\\" + file name, and the
                // returned version number is stored on the local object.
                if (m_pLocalObjectInfo.Id != null)
                    m_pLocalObjectInfo.Version = SaveFileOnServer(m_pLocalObjectInfo.Id, m_pXMLInfo.WorkfolderPath + "\\" + m_pLocalObjectInfo.FileName, m_pLocalObjectInfo.FileName, m_pLocalObjectInfo.ObjectName).Version;
                else
                {
                    // Server-object mode: returning here without setting DialogResult keeps the
                    // dialog open so the user can correct the path.
                    if (!File.Exists(m_ComboBoxFileName.Text))
                    {
                        MessageBox.Show("File " + m_ComboBoxFileName.Text + " doesn't exist ");
                        return;
                    }
                    SaveFileOnServer(m_sObjectInfo.Id, m_ComboBoxFileName.Text, Path.GetFileName(m_ComboBoxFileName.Text), m_sObjectInfo.Name);
                }

                // The path is removed and reinserted at index 0, so it appears once and newest
                // first. For example, [a, b, c] with c chosen becomes [c, a, b]. More than ten
                // entries are trimmed from the end.
                var recentFiles = new List<String>(File.Exists(recentFile) ? File.ReadAllLines(recentFile) : new string[0]);
                recentFiles.Remove(m_ComboBoxFileName.Text);
                recentFiles.Insert(0, m_ComboBoxFileName.Text);
                if (recentFiles.Count > 10)
                    recentFiles.RemoveRange(10, recentFiles.Count - 10);
                File.WriteAllLines(recentFile, recentFiles.ToArray());

                // Setting DialogResult closes the modal dialog with OK.
                DialogResult = DialogResult.OK;
            }
            catch (ServiceErrorException serviceError)
            {
                // Both error paths set Cancel, which closes the dialog, then report the error.
                // Server errors report ServiceResult["ErrorMessage"].
                DialogResult = DialogResult.Cancel;
                MessageBox.Show("Can't check-in file: " + serviceError.ServiceResult["ErrorMessage"], "Server error:");
            }
            catch (Exception exception)
            {
                DialogResult = DialogResult.Cancel;
                MessageBox.Show("Can't check-in file: " + exception.Message, "Unexpected error:");
            }
        }

        private void m_pButtonSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select File for check-in";
            openFileDialog.FileName = m_ComboBoxFileName.Text;
            // The browser opens in the folder of the current path when one is entered.
            if (!string.IsNullOrEmpty(m_ComboBoxFileName.Text))
                openFileDialog.InitialDirectory = Path.GetDirectoryName(m_ComboBoxFileName.Text);

            if (openFileDialog.ShowDialog() == DialogResult.OK)
                m_ComboBoxFileName.Text = openFileDialog.FileName;
        }

        /// <summary>
        /// The two radios share a group, so checking one fires both handlers. Each acts only on its
        /// own checked state.
        /// </summary>
        private void m_pUpdateAsNew_CheckedChanged(object sender, EventArgs e)
        {
            if (m_pUpdateAsNew.Checked)
                m_pTextBoxLatest.Enabled = false;
        }

        private void m_pUpdateAsCurrent_CheckedChanged(object sender, EventArgs e)
        {
            if (m_pUpdateAsCurrent.Checked)
                m_pTextBoxLatest.Enabled = true;
        }
    }
}
