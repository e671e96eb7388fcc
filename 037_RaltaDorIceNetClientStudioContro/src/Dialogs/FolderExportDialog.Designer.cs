using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public class FolderExportDialog : Form
    {
        private string m_folderId = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FolderId
        {
            get { return m_folderId; }
            set { m_folderId = value; }
        }

        private string m_folderName = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FolderName
        {
            get { return m_folderName; }
            set { m_folderName = value; }
        }

        private IContainer components = null;
        private CheckBox m_pCheckBoxIncludeFolderStructure;
        private Label label1;
        private ComboBox m_ComboBoxSchema;
        private CheckBox m_pCheckBoxAsZip;
        private CheckBox m_pCheckBoxFileContent;
        private Button m_pButtonExport;
        private Button m_pButtonCancel;
        private Button m_ButtonSelect;
        private ComboBox m_ComboBoxFileName;
        private Label m_pLabelXMLfile;
        private GroupBox groupBoxZip;
        private GroupBox groupBoxOptions;
        internal readonly string recentFile = System.IO.Path.Combine(
           RaltaDor.IceNet.Client.Studio.UI.Configuration.ConfigurationHelper.ConfigurationPath,
           "FolderExportFiles.txt");

        public FolderExportDialog()
        {
            InitializeComponent();
            m_ComboBoxSchema.Items.Add("ice.net Schema");
            m_ComboBoxSchema.SelectedIndex = 0;
            if (System.IO.File.Exists(recentFile))
            {
                foreach (string file in System.IO.File.ReadAllLines(recentFile))
                {
                    m_ComboBoxFileName.Items.Add(file);
                }
            }
        }

        private void FolderExportDialog_Load(object sender, System.EventArgs e)
        {
            RaltaDor.IceNet.Client.Studio.UI.Utils.StyleExtender.ApplyStyle(this);
            Icon = Properties.Resources.App;
            Text = RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("ContextMenu.ExportToXml");
        }


        private void m_pButtonExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                string strFileName = m_ComboBoxFileName.Text;
                string strFileDir = null;
                try
                {
                    strFileDir = System.IO.Path.GetDirectoryName(strFileName);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(this, String.Format(RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("InfoPopup.InvalidPath"), strFileName),
                        ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (System.IO.Directory.Exists(strFileDir) == false)
                {
                    if (MessageBox.Show(this,
                        String.Format(RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("InfoPopup.CreateNotExistedDirectory"), strFileDir),
                        RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("Title.CreateDirectory"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) ==
                            DialogResult.OK)
                        System.IO.Directory.CreateDirectory(strFileDir);
                    else
                        return;
                }

                string extension = ".icedata";
                if (m_pCheckBoxAsZip.Checked)
                {
                    extension = ".zip";
                }

                if (System.IO.Path.GetExtension(strFileName).Equals(extension) == false)
                {
                    string strFile = System.IO.Path.GetDirectoryName(strFileName) + "\\" +
                            System.IO.Path.GetFileNameWithoutExtension(strFileName) + extension;

                    DialogResult res =
                        MessageBox.Show(this, String.Format(RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("InfoPopup.ChangeFilePathFromTo"), strFileName, strFile),
                        RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("General.File"),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        strFileName = strFile;
                        m_ComboBoxFileName.Text = strFile;
                    }
                    else if (res == DialogResult.Cancel)
                        return;
                }
                System.Byte[] arrData;
                System.Collections.Generic.Dictionary<string, string> dicFiles;

                RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.DataService.FolderExport(FolderId, m_pCheckBoxAsZip.Checked,
                    m_pCheckBoxIncludeFolderStructure.Checked, m_pCheckBoxFileContent.Checked, out arrData, out dicFiles);
                if (dicFiles != null)
                {
                    if (m_pCheckBoxAsZip.Checked)
                    { /* Export FileContent */
                        using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream outZipStream = RaltaDor.IceNet.Client.Studio.WebProxy.Utils.ZipUtils.CreateCompatibleZipOutputStream(System.IO.File.Create(strFileName)))
                        {
                            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(arrData))
                            {
                                using (ICSharpCode.SharpZipLib.Zip.ZipInputStream inZipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(memoryStream))
                                {
                                    using (System.IO.BinaryReader inZipReader = new System.IO.BinaryReader(inZipStream))
                                    {
                                        var entry1 = inZipStream.GetNextEntry();
                                        while (entry1 != null)
                                        {
                                            ICSharpCode.SharpZipLib.Zip.ZipEntry outEntry =
                                                new ICSharpCode.SharpZipLib.Zip.ZipEntry(entry1.Name);
                                            outEntry.DateTime = entry1.DateTime;
                                            outEntry.Size = entry1.Size;
                                            outZipStream.PutNextEntry(outEntry);

                                            byte[] outData;
                                            int fileSize = (int)entry1.Size;
                                            while (fileSize > 0 && (outData = inZipReader.ReadBytes(fileSize)) != null)
                                            {
                                                outZipStream.Write(outData, 0, outData.Length);
                                                fileSize -= outData.Length;
                                            }
                                            entry1 = inZipStream.GetNextEntry();
                                        }
                                    }
                                }
                            }

                            foreach (string fileNameExport in dicFiles.Keys)
                            {
                                string strFileId = dicFiles[fileNameExport];
                                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                                {
                                    ICSharpCode.SharpZipLib.Zip.ZipEntry outEntry =
                                        new ICSharpCode.SharpZipLib.Zip.ZipEntry(fileNameExport);
                                    outEntry.DateTime = System.DateTime.Now;
                                    outZipStream.PutNextEntry(outEntry);
                                    RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.DataService.FileRead(strFileId, true, -1, outZipStream, null);
                                    outZipStream.CloseEntry();
                                }
                            }
                        }
                    }
                    else
                    {
                        using (System.IO.FileStream fs = new System.IO.FileStream(strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                        {
                            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fs))
                            {
                                writer.Write(arrData);
                            }
                        }
                        foreach (string fileNameExport in dicFiles.Keys)
                        {
                            string strFileId = dicFiles[fileNameExport];
                            using (System.IO.FileStream fs = System.IO.File.Create(GetExportFilePath(System.IO.Path.GetDirectoryName(strFileName), fileNameExport)))
                            {
                                RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.DataService.FileRead(strFileId, true, -1, fs, null);
                            }
                        }
                    }
                }

                // Read Current Files
                System.Collections.Generic.List<string> previousFiles = new System.Collections.Generic.List<string>(
                    System.IO.File.Exists(recentFile)
                    ? System.IO.File.ReadAllLines(recentFile)
                    : new string[] { });

                // Remove The Used File
                previousFiles.Remove(strFileName);

                // Add To First Pos
                previousFiles.Insert(0, strFileName);

                // Take Only First 10
                if (previousFiles.Count > 10)
                {
                    previousFiles.RemoveRange(10, previousFiles.Count - 10);
                }

                // Save
                System.IO.File.WriteAllLines(recentFile, previousFiles.ToArray());

                DialogResult = DialogResult.OK;
            }
            catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException serviceError)
            {
                DialogResult = DialogResult.OK;
                MessageBox.Show("Can't export folder: " +
                    serviceError.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (System.Exception exc)
            {
                DialogResult = DialogResult.OK;
                MessageBox.Show("Can't export folder: " + exc.Message, "Unexpected error:");
            }
        }

        private static string GetExportFilePath(string strFileDir, string fileNameExport)
        {
            string basePath = System.IO.Path.GetFullPath(strFileDir + "\\");
            string fullPath = System.IO.Path.GetFullPath(strFileDir + "\\" + fileNameExport);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) || fullPath.Length == basePath.Length)
                throw new System.IO.IOException("Invalid file name: " + fileNameExport);
            return fullPath;
        }

        private void m_ButtonSelect_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog save_output_dialog = new System.Windows.Forms.SaveFileDialog();
            save_output_dialog.Title = "Export ice.NET data";
            save_output_dialog.Filter = "ice.NET data files (*.icedata)|*.icedata|XML files (*.xml)|*.xml|ZIP files (*.zip)|*.zip";
            save_output_dialog.FileName = m_ComboBoxFileName.Text;
            if (!string.IsNullOrEmpty(m_ComboBoxFileName.Text))
                save_output_dialog.InitialDirectory = System.IO.Path.GetDirectoryName(m_ComboBoxFileName.Text);
            if (m_pCheckBoxAsZip.Checked == false)
            {
                save_output_dialog.DefaultExt = "*.icedata";
                save_output_dialog.FilterIndex = 1;
            }
            else
            {
                save_output_dialog.DefaultExt = "*.zip";
                save_output_dialog.FilterIndex = 3;
            }
            save_output_dialog.FileName = FolderName;
            if (save_output_dialog.ShowDialog(this) == DialogResult.OK)
            {
                m_ComboBoxFileName.Text = save_output_dialog.FileName;
                if (System.IO.Path.GetExtension(m_ComboBoxFileName.Text).Equals(".zip"))
                {
                    m_pCheckBoxAsZip.Checked = true;
                }
                else
                {
                    m_pCheckBoxAsZip.Checked = false;
                }
            }
        }

        private void m_pCheckBoxAsZip_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_pCheckBoxAsZip.Checked)
            {
                m_pCheckBoxFileContent.Enabled = true;
            }
            else
            {
                m_pCheckBoxFileContent.Enabled = false;
            }
        }
        
        #region Vom Windows Form Designer generierter Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_pCheckBoxIncludeFolderStructure = new System.Windows.Forms.CheckBox();
            label1 = new System.Windows.Forms.Label();
            m_ComboBoxSchema = new System.Windows.Forms.ComboBox();
            m_pCheckBoxAsZip = new System.Windows.Forms.CheckBox();
            m_pCheckBoxFileContent = new System.Windows.Forms.CheckBox();
            m_pButtonExport = new System.Windows.Forms.Button();
            m_pButtonCancel = new System.Windows.Forms.Button();
            m_ButtonSelect = new System.Windows.Forms.Button();
            m_ComboBoxFileName = new System.Windows.Forms.ComboBox();
            m_pLabelXMLfile = new System.Windows.Forms.Label();
            groupBoxZip = new System.Windows.Forms.GroupBox();
            groupBoxOptions = new System.Windows.Forms.GroupBox();
            groupBoxZip.SuspendLayout();
            groupBoxOptions.SuspendLayout();
            SuspendLayout();
            // 
            // m_pCheckBoxIncludeFolderStructure
            // 
            m_pCheckBoxIncludeFolderStructure.AutoSize = true;
            m_pCheckBoxIncludeFolderStructure.Location = new System.Drawing.Point(6, 19);
            m_pCheckBoxIncludeFolderStructure.Name = "m_pCheckBoxIncludeFolderStructure";
            m_pCheckBoxIncludeFolderStructure.Size = new System.Drawing.Size(134, 17);
            m_pCheckBoxIncludeFolderStructure.TabIndex = 7;
            m_pCheckBoxIncludeFolderStructure.Text = "Include folder structure";
            m_pCheckBoxIncludeFolderStructure.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(71, 13);
            label1.TabIndex = 1;
            label1.Text = "XML Schema";
            // 
            // m_ComboBoxSchema
            // 
            m_ComboBoxSchema.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            m_ComboBoxSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_ComboBoxSchema.FormattingEnabled = true;
            m_ComboBoxSchema.Location = new System.Drawing.Point(12, 25);
            m_ComboBoxSchema.Name = "m_ComboBoxSchema";
            m_ComboBoxSchema.Size = new System.Drawing.Size(364, 21);
            m_ComboBoxSchema.TabIndex = 2;
            // 
            // m_pCheckBoxAsZip
            // 
            m_pCheckBoxAsZip.AutoSize = true;
            m_pCheckBoxAsZip.Location = new System.Drawing.Point(0, 0);
            m_pCheckBoxAsZip.Name = "m_pCheckBoxAsZip";
            m_pCheckBoxAsZip.Size = new System.Drawing.Size(39, 17);
            m_pCheckBoxAsZip.TabIndex = 9;
            m_pCheckBoxAsZip.Text = "zip";
            m_pCheckBoxAsZip.UseVisualStyleBackColor = true;
            m_pCheckBoxAsZip.CheckedChanged += m_pCheckBoxAsZip_CheckedChanged;
            // 
            // m_pCheckBoxFileContent
            // 
            m_pCheckBoxFileContent.AutoSize = true;
            m_pCheckBoxFileContent.Enabled = false;
            m_pCheckBoxFileContent.Location = new System.Drawing.Point(23, 23);
            m_pCheckBoxFileContent.Name = "m_pCheckBoxFileContent";
            m_pCheckBoxFileContent.Size = new System.Drawing.Size(111, 17);
            m_pCheckBoxFileContent.TabIndex = 10;
            m_pCheckBoxFileContent.Text = "Export file content";
            m_pCheckBoxFileContent.UseVisualStyleBackColor = true;
            // 
            // m_pButtonExport
            // 
            m_pButtonExport.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            m_pButtonExport.Location = new System.Drawing.Point(204, 183);
            m_pButtonExport.Name = "m_pButtonExport";
            m_pButtonExport.Size = new System.Drawing.Size(83, 23);
            m_pButtonExport.TabIndex = 11;
            m_pButtonExport.Text = "Export";
            m_pButtonExport.UseVisualStyleBackColor = true;
            m_pButtonExport.Click += m_pButtonExport_Click;
            // 
            // m_pButtonCancel
            // 
            m_pButtonCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_pButtonCancel.Location = new System.Drawing.Point(293, 183);
            m_pButtonCancel.Name = "m_pButtonCancel";
            m_pButtonCancel.Size = new System.Drawing.Size(83, 23);
            m_pButtonCancel.TabIndex = 12;
            m_pButtonCancel.Text = "Cancel";
            m_pButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_ButtonSelect
            // 
            m_ButtonSelect.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            m_ButtonSelect.Location = new System.Drawing.Point(350, 77);
            m_ButtonSelect.Name = "m_ButtonSelect";
            m_ButtonSelect.Size = new System.Drawing.Size(26, 21);
            m_ButtonSelect.TabIndex = 5;
            m_ButtonSelect.Text = "...";
            m_ButtonSelect.UseVisualStyleBackColor = true;
            m_ButtonSelect.Click += m_ButtonSelect_Click;
            // 
            // m_ComboBoxFileName
            // 
            m_ComboBoxFileName.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            m_ComboBoxFileName.FormattingEnabled = true;
            m_ComboBoxFileName.Location = new System.Drawing.Point(12, 77);
            m_ComboBoxFileName.Name = "m_ComboBoxFileName";
            m_ComboBoxFileName.Size = new System.Drawing.Size(332, 21);
            m_ComboBoxFileName.TabIndex = 4;
            // 
            // m_pLabelXMLfile
            // 
            m_pLabelXMLfile.AutoSize = true;
            m_pLabelXMLfile.Location = new System.Drawing.Point(9, 61);
            m_pLabelXMLfile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            m_pLabelXMLfile.Name = "m_pLabelXMLfile";
            m_pLabelXMLfile.Size = new System.Drawing.Size(45, 13);
            m_pLabelXMLfile.TabIndex = 3;
            m_pLabelXMLfile.Text = "XML file";
            // 
            // groupBoxZip
            // 
            groupBoxZip.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            groupBoxZip.Controls.Add(m_pCheckBoxAsZip);
            groupBoxZip.Controls.Add(m_pCheckBoxFileContent);
            groupBoxZip.Location = new System.Drawing.Point(158, 19);
            groupBoxZip.Name = "groupBoxZip";
            groupBoxZip.Size = new System.Drawing.Size(199, 48);
            groupBoxZip.TabIndex = 8;
            groupBoxZip.TabStop = false;
            // 
            // groupBoxOptions
            // 
            groupBoxOptions.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            groupBoxOptions.Controls.Add(m_pCheckBoxIncludeFolderStructure);
            groupBoxOptions.Controls.Add(groupBoxZip);
            groupBoxOptions.Location = new System.Drawing.Point(12, 104);
            groupBoxOptions.Name = "groupBoxOptions";
            groupBoxOptions.Size = new System.Drawing.Size(364, 73);
            groupBoxOptions.TabIndex = 6;
            groupBoxOptions.TabStop = false;
            groupBoxOptions.Text = "Options";
            // 
            // FolderExportDialog
            // 
            AcceptButton = m_pButtonExport;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = m_pButtonCancel;
            ClientSize = new System.Drawing.Size(381, 208);
            ControlBox = false;
            Controls.Add(groupBoxOptions);
            Controls.Add(m_ComboBoxFileName);
            Controls.Add(m_pLabelXMLfile);
            Controls.Add(m_ButtonSelect);
            Controls.Add(m_pButtonCancel);
            Controls.Add(m_pButtonExport);
            Controls.Add(m_ComboBoxSchema);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(3870, 247);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(387, 247);
            Name = "FolderExportDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "FolderExportDialog";
            Load += FolderExportDialog_Load;
            groupBoxZip.ResumeLayout(false);
            groupBoxZip.PerformLayout();
            groupBoxOptions.ResumeLayout(false);
            groupBoxOptions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
