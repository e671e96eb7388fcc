/*
 * Lets the user pick a data file and a vault, then imports the file's folder data into the folder
 * whose id was set through FolderId. The constructor fills the vault list from the data service
 * and the file box from the recent-files list. The Import handler checks that the file exists and
 * records it as the most recent file. For a ZIP it uploads every extra entry and collects the
 * returned ids, then sends the folder data, the with-keys option and those ids to
 * FolderImportXMLData. FolderId should be set before Import is clicked, since every upload and the
 * import receive it.
 */
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.WebProxy.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public class FolderUploadDialog : Form
    {
        #region Private Members
        /// <summary>
        /// Plain text file holding one path per line, newest first; the Import handler rewrites it
        /// and keeps at most 10 lines.
        /// </summary>
        internal readonly string recentFile = Path.Combine(ConfigurationHelper.ConfigurationPath, "RecentFolderDataFiles.txt");
        /// <summary>
        /// Target folder id, null until FolderId is set; passed unchanged to FileContentUpload and
        /// FolderImportXMLData.
        /// </summary>
        private string m_folderId = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_pLabelXMLSchema;
        private System.Windows.Forms.Label m_pLabelXMLfile;
        private System.Windows.Forms.ComboBox m_ComboBoxSchema;
        private System.Windows.Forms.CheckBox m_pCheckBoxWithKeys;
        private System.Windows.Forms.Button m_pButtonImport;
        private System.Windows.Forms.Button m_ButtonCancel;
        private System.Windows.Forms.Button m_ButtonFile;
        private System.Windows.Forms.ComboBox m_ComboBoxFileName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxVaultName;
        private System.Windows.Forms.GroupBox groupBoxOptions;
        /// <summary>
        /// A new instance is created on each Import click; its UpdateProgress is the progress
        /// callback for both the uploads and the import.
        /// </summary>
        private ProgressDialog m_progressDialog = null;

        #endregion

        #region Accessors

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FolderId
        {
            get { return m_folderId; }
            set { m_folderId = value; }
        }

        public string VaultName
        {
            get
            {
                // Returns the vault's Name, not the displayed text; with no selection the as-cast
                // yields null and dereferencing Item throws.
                return (this.comboBoxVaultName.SelectedItem as Printable<VaultInfo>).Item.Name;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each vault is shown by its DisplayName, or by Name when DisplayName is empty. The first
        /// vault is preselected unless a vault's Name matches the saved default. For example,
        /// vaults A and B where B is the default gives B's text.
        /// </summary>
        private void InitializeValutNameCombobox()
        {
            VaultInfo[] vaultInfo;
            ControlsConfig.Settings.DataService.VaultGetList(out vaultInfo);
            string Active_Vault = null;
            foreach (var vault in vaultInfo)
            {
                Printable<VaultInfo> item = Printable.Make(vault, item => !String.IsNullOrEmpty(item.DisplayName) ? item.DisplayName : item.Name);
                if (Active_Vault == null)
                {
                    Active_Vault = item.ToString();
                }

                comboBoxVaultName.Items.Add(item);

                // The match is on Name, but the display text is what gets stored, because the
                // combo box is selected by text below.
                if (vault.Name.Equals(ConfigurationHelper.DefaultVaultName))
                {
                    Active_Vault = item.ToString();
                }
            }

            // Because the combo box is a DropDownList, assigning Text selects the item whose text
            // matches; with an empty vault list Active_Vault stays null and nothing is selected.
            this.comboBoxVaultName.Text = Active_Vault;
        }

        public FolderUploadDialog()
        {
            // required MS Windows Device Designer support
            InitializeComponent();

            InitializeValutNameCombobox();

            //Setup XML import
            this.m_ComboBoxSchema.Items.Add("ice.net Schema");
            this.m_ComboBoxSchema.SelectedIndex = 0;

            //Load recent data files
            if (File.Exists(this.recentFile))
            {
                // Each stored line becomes a drop-down entry, so the newest file is listed first.
                var lines = File.ReadAllLines(this.recentFile);
                foreach (var line in lines)
                    this.m_ComboBoxFileName.Items.Add(line);
            }
        }
        #endregion

        private void FolderUploadDialog_Load(object sender, EventArgs e)
        {
            this.ApplyStyle();
            this.Icon = Properties.Resources.App;
            // Replaces the designer title with the localized text once the form loads.
            this.Text = CL10nHelper.L10n("ContextMenu.ImportFromXml"); ;
        }

        private void m_ButtonFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.DefaultExt = "icedata"; // Default file extension
            dialog.Filter = "ice.NET data files (*.icedata)|*.icedata|XML files (*.xml)|*.xml|ZIP files (*.zip)|*.zip|All files (*.*)|*.*";
            dialog.Title = "Import ice.NET data";
            dialog.FileName = this.m_ComboBoxFileName.Text;
            if (!String.IsNullOrEmpty(this.m_ComboBoxFileName.Text))
            {
                // Starts browsing in the folder of the currently typed path; the box text changes
                // only when the user confirms with OK.
                dialog.InitialDirectory = Path.GetDirectoryName(this.m_ComboBoxFileName.Text);
            }

            var ext = Path.GetExtension(this.m_ComboBoxFileName.Text);


            //Show open file dialog box
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                this.m_ComboBoxFileName.Text = dialog.FileName;
        }

        private void m_pButtonImport_Click(object sender, EventArgs e)
        {
            // Saved before the file check, so the chosen vault becomes the default even if the
            // import stops early.
            ConfigurationHelper.DefaultVaultName = this.comboBoxVaultName.Text;

            //Check file exists
            var filename = this.m_ComboBoxFileName.Text;
            if (!File.Exists(filename))
            {
                MessageBox.Show("File " + filename + " doesn't exist ");
                return;
            }

            //Populate recent files
            var lines = new List<String>(File.Exists(this.recentFile) ? File.ReadAllLines(this.recentFile) : new string[] { });
            // Moves the file to the front without duplicating it: with [a, b, c] and b imported,
            // the list becomes [b, a, c]; Remove drops only the first exact match.
            lines.Remove(filename);
            lines.Insert(0, filename);
            // Keeps 10 entries at most: an 11th path pushes the oldest one out.
            if (lines.Count > 10)
                lines.RemoveRange(10, lines.Count - 10);
            File.WriteAllLines(this.recentFile, lines.ToArray());

            //Import XML
            try
            {
                this.Cursor = Cursors.WaitCursor;

                this.m_progressDialog = new ProgressDialog("Importing folder...");

                Dictionary<string, string> extraFiles = new Dictionary<string, string>();
                byte[] data = null;


                // Case-insensitive, so ".ZIP" is also treated as an archive; every other extension
                // is read as raw folder data.
                if (String.Equals(Path.GetExtension(filename), ".zip", StringComparison.OrdinalIgnoreCase))
                {
                    using (ICSharpCode.SharpZipLib.Zip.ZipFile zipFile = new ZipFile(filename))
                    {
                        var enumerator = zipFile.GetEnumerator();
                        enumerator.Reset();
                        while (enumerator.MoveNext())
                        {
                            var entry = (ZipEntry)enumerator.Current;
                            // Only these exact entry names at the archive root count as the folder
                            // data; if both are present, the one read last wins. Every other
                            // non-directory entry is uploaded as an attached file.
                            if (entry.Name == "folder.icedata" || entry.Name == "folder.xml")
                            {
                                using (var entryStream = zipFile.GetInputStream(entry))
                                using (var binaryReader = new BinaryReader(entryStream))
                                {
                                    // Reads at most entry.Size bytes, cast to int, from the
                                    // decompressed entry stream.
                                    data = binaryReader.ReadBytes((int)entry.Size);
                                }
                            }
                            else if (!entry.IsDirectory)
                            {
                                // The hash reads the entry stream to its end, so the upload below
                                // opens a second, fresh stream for the same entry.
                                String checksum = "";
                                using (var entryStream = zipFile.GetInputStream(entry))
                                {
                                    //Calculate checksum
                                    checksum = FileUtils.CalculateHash(entryStream);
                                }
                                using (var entryStream = zipFile.GetInputStream(entry))
                                {
                                    //Upload file
                                    var fileId = Path.GetFileName(entry.Name);
                                    var resultId = ControlsConfig.Settings.DataService
                                        .FileContentUpload(this.m_folderId, this.VaultName, entry.Size, checksum, entryStream, m_progressDialog.UpdateProgress);
                                    extraFiles.Add(fileId, resultId);
                                }
                            }
                        }
                    }
                    // This check runs only after every extra entry has already been uploaded.
                    if (data == null || data.Length == 0)
                        throw new ApplicationException("Error importing ZIP file. The ZIP must contain a non-empty " +
                            @"[folder.icedata] entry in XML format.");
                }
                else
                {
                    // A non-ZIP file is sent whole as the folder data, with an empty extra-files
                    // map.
                    data = File.ReadAllBytes(filename);
                }

                ControlsConfig.Settings.DataService.FolderImportXMLData(
                    this.m_folderId, this.VaultName, this.m_pCheckBoxWithKeys.Checked,
                    data, extraFiles
                    , m_progressDialog.UpdateProgress
                    );

                // Closes the modal dialog with OK only after both the uploads and the import
                // succeed.
                this.DialogResult = DialogResult.OK;
            }
            catch (ServiceErrorException ex)
            {
                // Resetting to None keeps the dialog open, so the user can correct the input and
                // retry.
                this.DialogResult = DialogResult.None;

                // Shows the server's ErrorMessage entry from the service result.
                MessageBox.Show("Can't import XML: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                this.DialogResult = DialogResult.None;

                MessageBox.Show("Can't import XML: " + ex.Message, "Unexpected error:");
            }
            finally
            {
                // Runs on success and on error, so the wait cursor never stays set.
                this.Cursor = Cursors.Default;
            }
        }

        #region Windows Forms Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the controls are released by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pLabelXMLSchema = new System.Windows.Forms.Label();
            this.m_pLabelXMLfile = new System.Windows.Forms.Label();
            this.m_ComboBoxSchema = new System.Windows.Forms.ComboBox();
            this.m_pCheckBoxWithKeys = new System.Windows.Forms.CheckBox();
            this.m_pButtonImport = new System.Windows.Forms.Button();
            this.m_ButtonCancel = new System.Windows.Forms.Button();
            this.m_ButtonFile = new System.Windows.Forms.Button();
            this.m_ComboBoxFileName = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxVaultName = new System.Windows.Forms.ComboBox();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.groupBoxOptions.SuspendLayout();
            this.SuspendLayout();
            //
            // m_pLabelXMLSchema
            //
            this.m_pLabelXMLSchema.AutoSize = true;
            this.m_pLabelXMLSchema.Location = new System.Drawing.Point(11, 9);
            this.m_pLabelXMLSchema.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelXMLSchema.Name = "m_pLabelXMLSchema";
            this.m_pLabelXMLSchema.Size = new System.Drawing.Size(71, 13);
            this.m_pLabelXMLSchema.TabIndex = 1;
            this.m_pLabelXMLSchema.Text = "XML Schema";
            //
            // m_pLabelXMLfile
            //
            this.m_pLabelXMLfile.AutoSize = true;
            this.m_pLabelXMLfile.Location = new System.Drawing.Point(11, 57);
            this.m_pLabelXMLfile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelXMLfile.Name = "m_pLabelXMLfile";
            this.m_pLabelXMLfile.Size = new System.Drawing.Size(45, 13);
            this.m_pLabelXMLfile.TabIndex = 3;
            this.m_pLabelXMLfile.Text = "XML file";
            //
            // m_ComboBoxSchema
            //
            this.m_ComboBoxSchema.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ComboBoxSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBoxSchema.FormattingEnabled = true;
            this.m_ComboBoxSchema.Location = new System.Drawing.Point(14, 24);
            this.m_ComboBoxSchema.Margin = new System.Windows.Forms.Padding(2);
            this.m_ComboBoxSchema.Name = "m_ComboBoxSchema";
            this.m_ComboBoxSchema.Size = new System.Drawing.Size(321, 21);
            this.m_ComboBoxSchema.TabIndex = 2;
            //
            // m_pCheckBoxWithKeys
            //
            this.m_pCheckBoxWithKeys.AutoSize = true;
            this.m_pCheckBoxWithKeys.Location = new System.Drawing.Point(5, 18);
            this.m_pCheckBoxWithKeys.Margin = new System.Windows.Forms.Padding(2);
            this.m_pCheckBoxWithKeys.Name = "m_pCheckBoxWithKeys";
            this.m_pCheckBoxWithKeys.Size = new System.Drawing.Size(129, 17);
            this.m_pCheckBoxWithKeys.TabIndex = 9;
            this.m_pCheckBoxWithKeys.Text = "Import including Keys ";
            this.m_pCheckBoxWithKeys.UseVisualStyleBackColor = true;
            //
            // m_pButtonImport
            //
            this.m_pButtonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonImport.Location = new System.Drawing.Point(155, 215);
            this.m_pButtonImport.Margin = new System.Windows.Forms.Padding(2);
            this.m_pButtonImport.Name = "m_pButtonImport";
            this.m_pButtonImport.Size = new System.Drawing.Size(88, 22);
            this.m_pButtonImport.TabIndex = 10;
            this.m_pButtonImport.Text = "Import";
            this.m_pButtonImport.UseVisualStyleBackColor = true;
            this.m_pButtonImport.Click += new System.EventHandler(this.m_pButtonImport_Click);
            //
            // m_ButtonCancel
            //
            this.m_ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonCancel.Location = new System.Drawing.Point(247, 215);
            this.m_ButtonCancel.Margin = new System.Windows.Forms.Padding(2);
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            this.m_ButtonCancel.Size = new System.Drawing.Size(88, 22);
            this.m_ButtonCancel.TabIndex = 11;
            this.m_ButtonCancel.Text = "Cancel";
            this.m_ButtonCancel.UseVisualStyleBackColor = true;
            //
            // m_ButtonFile
            //
            this.m_ButtonFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonFile.Location = new System.Drawing.Point(311, 73);
            this.m_ButtonFile.Margin = new System.Windows.Forms.Padding(2);
            this.m_ButtonFile.Name = "m_ButtonFile";
            this.m_ButtonFile.Size = new System.Drawing.Size(24, 21);
            this.m_ButtonFile.TabIndex = 5;
            this.m_ButtonFile.Text = "...";
            this.m_ButtonFile.UseVisualStyleBackColor = true;
            this.m_ButtonFile.Click += new System.EventHandler(this.m_ButtonFile_Click);
            //
            // m_ComboBoxFileName
            //
            this.m_ComboBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ComboBoxFileName.FormattingEnabled = true;
            this.m_ComboBoxFileName.Location = new System.Drawing.Point(14, 73);
            this.m_ComboBoxFileName.Name = "m_ComboBoxFileName";
            this.m_ComboBoxFileName.Size = new System.Drawing.Size(292, 21);
            this.m_ComboBoxFileName.TabIndex = 4;
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Vault:";
            //
            // comboBoxVaultName
            //
            this.comboBoxVaultName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxVaultName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVaultName.FormattingEnabled = true;
            this.comboBoxVaultName.Location = new System.Drawing.Point(14, 123);
            this.comboBoxVaultName.Name = "comboBoxVaultName";
            this.comboBoxVaultName.Size = new System.Drawing.Size(321, 21);
            this.comboBoxVaultName.TabIndex = 7;
            //
            // groupBoxOptions
            //
            this.groupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));

            this.groupBoxOptions.Controls.Add(this.m_pCheckBoxWithKeys);
            this.groupBoxOptions.Location = new System.Drawing.Point(14, 160);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(320, 41);
            this.groupBoxOptions.TabIndex = 8;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Options";
            //
            // FolderUploadDialog
            //
            this.AcceptButton = this.m_pButtonImport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.m_ButtonCancel;
            this.ClientSize = new System.Drawing.Size(346, 241);
            this.Controls.Add(this.groupBoxOptions);
            this.Controls.Add(this.comboBoxVaultName);
            this.Controls.Add(this.m_ComboBoxFileName);
            this.Controls.Add(this.m_ButtonFile);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_pButtonImport);
            this.Controls.Add(this.m_ComboBoxSchema);
            this.Controls.Add(this.m_pLabelXMLSchema);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_pLabelXMLfile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(3520, 280);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(352, 280);
            this.Name = "FolderUploadDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FolderUploadDialog";
            this.Load += new System.EventHandler(this.FolderUploadDialog_Load);
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion


    }
}
