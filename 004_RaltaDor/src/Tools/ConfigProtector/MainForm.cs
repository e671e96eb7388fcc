/*
 * Provides a tabbed Windows Forms window that encrypts and decrypts text with Windows DPAPI
 * (ProtectedData) at local-machine scope, encrypts whole files the same way, and builds a
 * machineKey element from random hex keys. For text, the entry box is encoded as UTF-8, protected,
 * and shown as Base64, and decryption runs the same steps in reverse. For files, the source path
 * is read whole, protected, and written to the target path. For keys, the two length boxes (set on
 * Load) feed CreateKey, which fills random bytes and turns them into hex through BytesToHexString.
 * Each action handler catches any exception and shows it in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography;
using System.IO;

namespace Tools.ConfigProtector
{
    /// <summary>
    /// Main application window for the configuration protector.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Disposed together with the form in Dispose, but only when it is not null.
        /// </summary>
        private IContainer components;
        private TextBox textBoxConfigEntry;
        private TextBox textBoxEncryptedEntry;
        private Label label1;
        private Label label2;
        private Button buttonEncrypt;
        private Label label4;
        private Button buttonCopy;
        private StatusStrip statusStrip1;
        private PictureBox pictureBox1;
        private Button buttonDecrypt;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TextBox textBoxSourceFile;
        private TextBox textBoxTargetFile;
        private Label label5;
        private Label label6;
        private Button buttonEncryptFile;
        private Button buttonSelectTargetFile;
        private Button buttonSelectSourceFile;
        private TabPage tabPage3;
        private Button buttonGenerateMachineKey;
        private TextBox textBoxGenerateMachineKey;
        private Label label7;
        private Label label3;
        private TextBox textBoxValidationLength;
        private TextBox textBoxDecryptionLength;
        private TabPage tabPageAbout;
        private Label labelAbout;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the Encrypt Button Click event.
        /// </summary>
        private void buttonEncrypt_Click(object sender, EventArgs e)
        {
            try
            {
                // UTF-8 is also used when decrypting, so that non-ASCII text survives the round
                // trip. Empty text becomes zero bytes, and those are still protected.
                string ProtectString = textBoxConfigEntry.Text;
                byte[] ProtectByteArray = Encoding.UTF8.GetBytes(ProtectString);

                // Null entropy and LocalMachine scope mean the blob can be unprotected on the same
                // machine without a secret, but not on another machine. Decryption must pass the
                // same scope and entropy.
                byte[] ProtectedDataArr = ProtectedData.Protect(ProtectByteArray, null,
                    DataProtectionScope.LocalMachine);
                // Base64 lets the binary blob fit in a one-line text box and in a config value.
                textBoxEncryptedEntry.Text = Convert.ToBase64String(ProtectedDataArr);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Encryption Error: " + ex.Message, "Encryption Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Copy Button Click event.
        /// </summary>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(textBoxEncryptedEntry.Text);
        }

        /// <summary>
        /// Handles the Decrypt Button Click event.
        /// </summary>
        private void buttonDecrypt_Click(object sender, EventArgs e)
        {
            try
            {
                // Text that is not valid Base64 throws a FormatException here, and the catch below
                // reports it.
                byte[] ProtectedDataArr = Convert.FromBase64String(textBoxEncryptedEntry.Text);
                // Fails with a CryptographicException if the blob was changed or was protected on
                // another machine.
                byte[] ProtectByteArray2 = ProtectedData.Unprotect(ProtectedDataArr, null, DataProtectionScope.LocalMachine);
                // Decodes the bytes as UTF-8 to match the encoding used in buttonEncrypt_Click.
                textBoxConfigEntry.Text = Encoding.UTF8.GetString(ProtectByteArray2);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Decryption Error: " + ex.Message, "Decryption Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Select Source File Button Click event.
        /// </summary>
        private void buttonSelectSourceFile_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current path pre-filled. If the user cancels, the text box
            // is left as it was.
            OpenFileDialog OpenFileDlg = new OpenFileDialog();
            OpenFileDlg.Filter = "RSA private key pair files (*.rsa)|*.rsa|All files (*.*)|*.*";
            OpenFileDlg.FilterIndex = 0;
            OpenFileDlg.RestoreDirectory = true;
            OpenFileDlg.FileName = this.textBoxSourceFile.Text;
            if (OpenFileDlg.ShowDialog() == DialogResult.OK)
            {
                this.textBoxSourceFile.Text = OpenFileDlg.FileName;
            }
        }

        /// <summary>
        /// Handles the Select Target File Button Click event.
        /// </summary>
        private void buttonSelectTargetFile_Click(object sender, EventArgs e)
        {
            // Works like the source picker. Choosing a file only sets the path, and nothing is
            // written until Encrypt is pressed.
            SaveFileDialog SaveFileDlg = new SaveFileDialog();
            SaveFileDlg.Filter = "Protected RSA private key pair files (*.prsa)|*.prsa|All files (*.*)|*.*";
            SaveFileDlg.FilterIndex = 0;
            SaveFileDlg.RestoreDirectory = true;
            SaveFileDlg.FileName = this.textBoxTargetFile.Text;
            if (SaveFileDlg.ShowDialog() == DialogResult.OK)
            {
                this.textBoxTargetFile.Text = SaveFileDlg.FileName;
            }
        }

        /// <summary>
        /// Handles the Encrypt File Button Click event.
        /// </summary>
        private void buttonEncryptFile_Click(object sender, EventArgs e)
        {
            // An empty or invalid path, or a file that cannot be read or written, throws inside
            // this try and is reported by the catch below.
            try
            {
                // Read in the source file.
                byte[] fileBytes = File.ReadAllBytes(this.textBoxSourceFile.Text);

                // Protect the source file and save to the destination file.
                byte[] protectedFileBytes = ProtectedData.Protect(fileBytes, null, System.Security.Cryptography.DataProtectionScope.LocalMachine);
                // The output holds only the protected bytes, with no Base64. An existing target
                // file is overwritten.
                File.WriteAllBytes(this.textBoxTargetFile.Text, protectedFileBytes);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Encryption Error: " + ex.Message, "Encryption Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Generate Machine Key Button Click event.
        /// </summary>
        private void buttonGenerateMachineKey_Click(object sender, EventArgs e)
        {
            try
            {
                // The lengths are byte counts. Text that is not a number makes int.Parse throw,
                // and a negative length makes the array allocation in CreateKey throw. Both are
                // caught below. A length of 0 gives an empty key.
                string Decryption = CreateKey(int.Parse(this.textBoxDecryptionLength.Text));
                string Validation = CreateKey(int.Parse(this.textBoxValidationLength.Text));
                // The validation key goes in slot {0} and the decryption key in slot {1}. With the
                // defaults, 64 bytes give 128 hex characters and 32 bytes give 64.
                this.textBoxGenerateMachineKey.Text = string.Format("<machineKey validationKey=\"{0}\" decryptionKey=\"{1}\" validation=\"HMACSHA256\" decryption=\"AES\" />", Validation, Decryption);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error generating machine key: " + ex.Message, "Error generating machine key", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Generates a crypto random sequence of bytes of the specified length.
        /// </summary>
        private string CreateKey(int numBytes)
        {
            byte[] buff = new byte[numBytes];
            // Disposing the generator right after it fills the buffer frees it. Only the buffer is
            // kept.
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(buff);
            }

            return BytesToHexString(buff);
        }

        /// <summary>
        /// Converts the given byte array to a hex string.
        /// </summary>
        private static string BytesToHexString(byte[] bytes)
        {
            // The capacity is exact because each byte becomes exactly two characters.
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < bytes.Length; i++)
            {
                // X2 writes every byte as two uppercase hex digits with zero padding. For example,
                // 10 becomes "0A" and 255 becomes "FF", so the bytes {10, 255} give "0AFF".
                sb.Append(string.Format("{0:X2}", bytes[i]));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Handles the Load event of the MainForm.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Replaces the placeholder text set in InitializeComponent with the file version of
            // the running assembly's file.
            labelAbout.Text = "RaltaDor ice.NET Config Protector" + Environment.NewLine +
                "Version: " 
                + System.Diagnostics.FileVersionInfo.GetVersionInfo(this.GetType().Assembly.Location).FileVersion.ToString() + Environment.NewLine +
                "Copyright (c) ZALBEMEX GmbH. All rights reserved.";
            // These default byte lengths are read when Generate is clicked.
            this.textBoxDecryptionLength.Text = "32";
            this.textBoxValidationLength.Text = "64";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not when called from
            // the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.textBoxConfigEntry = new TextBox();
            this.textBoxEncryptedEntry = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.buttonEncrypt = new Button();
            this.label4 = new Label();
            this.buttonCopy = new Button();
            this.statusStrip1 = new StatusStrip();
            this.pictureBox1 = new PictureBox();
            this.buttonDecrypt = new Button();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.buttonSelectTargetFile = new Button();
            this.buttonSelectSourceFile = new Button();
            this.textBoxSourceFile = new TextBox();
            this.textBoxTargetFile = new TextBox();
            this.label5 = new Label();
            this.label6 = new Label();
            this.buttonEncryptFile = new Button();
            this.tabPage3 = new TabPage();
            this.label7 = new Label();
            this.label3 = new Label();
            this.textBoxValidationLength = new TextBox();
            this.textBoxDecryptionLength = new TextBox();
            this.textBoxGenerateMachineKey = new TextBox();
            this.buttonGenerateMachineKey = new Button();
            this.tabPageAbout = new TabPage();
            this.labelAbout = new Label();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxConfigEntry
            // 
            this.textBoxConfigEntry.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxConfigEntry.Location = new Point(126, 15);
            this.textBoxConfigEntry.Name = "textBoxConfigEntry";
            this.textBoxConfigEntry.Size = new Size(575, 20);
            this.textBoxConfigEntry.TabIndex = 0;
            // 
            // textBoxEncryptedEntry
            // 
            this.textBoxEncryptedEntry.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxEncryptedEntry.Location = new Point(126, 81);
            this.textBoxEncryptedEntry.Name = "textBoxEncryptedEntry";
            this.textBoxEncryptedEntry.Size = new Size(575, 20);
            this.textBoxEncryptedEntry.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(14, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(99, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Configuration Entry:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(14, 84);
            this.label2.Name = "label2";
            this.label2.Size = new Size(85, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Encrypted Entry:";
            // 
            // buttonEncrypt
            // 
            this.buttonEncrypt.Image = ((Image)(resources.GetObject("buttonEncrypt.Image")));
            this.buttonEncrypt.ImageAlign = ContentAlignment.MiddleRight;
            this.buttonEncrypt.Location = new Point(126, 41);
            this.buttonEncrypt.Name = "buttonEncrypt";
            this.buttonEncrypt.Padding = new Padding(0, 0, 10, 0);
            this.buttonEncrypt.Size = new Size(89, 33);
            this.buttonEncrypt.TabIndex = 4;
            this.buttonEncrypt.Text = "Encrypt";
            this.buttonEncrypt.Click += new EventHandler(this.buttonEncrypt_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(14, 117);
            this.label4.Name = "label4";
            this.label4.Size = new Size(93, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Copy to Clipboard:";
            // 
            // buttonCopy
            // 
            this.buttonCopy.Image = ((Image)(resources.GetObject("buttonCopy.Image")));
            this.buttonCopy.ImageAlign = ContentAlignment.MiddleRight;
            this.buttonCopy.Location = new Point(126, 107);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Padding = new Padding(0, 0, 10, 0);
            this.buttonCopy.Size = new Size(89, 33);
            this.buttonCopy.TabIndex = 7;
            this.buttonCopy.Text = "Copy";
            this.buttonCopy.Click += new EventHandler(this.buttonCopy_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new Point(0, 251);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(729, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.FromArgb(238, 238, 238);
            this.pictureBox1.Dock = DockStyle.Top;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(729, 62);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // buttonDecrypt
            // 
            this.buttonDecrypt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonDecrypt.Image = ((Image)(resources.GetObject("buttonDecrypt.Image")));
            this.buttonDecrypt.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonDecrypt.Location = new Point(599, 41);
            this.buttonDecrypt.Name = "buttonDecrypt";
            this.buttonDecrypt.Padding = new Padding(10, 0, 0, 0);
            this.buttonDecrypt.Size = new Size(102, 33);
            this.buttonDecrypt.TabIndex = 10;
            this.buttonDecrypt.Text = "Decrypt";
            this.buttonDecrypt.Click += new EventHandler(this.buttonDecrypt_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPageAbout);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 62);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(729, 189);
            this.tabControl1.TabIndex = 13;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonCopy);
            this.tabPage1.Controls.Add(this.textBoxConfigEntry);
            this.tabPage1.Controls.Add(this.textBoxEncryptedEntry);
            this.tabPage1.Controls.Add(this.buttonDecrypt);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.buttonEncrypt);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(721, 163);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Protect Configuration Entries";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.buttonSelectTargetFile);
            this.tabPage2.Controls.Add(this.buttonSelectSourceFile);
            this.tabPage2.Controls.Add(this.textBoxSourceFile);
            this.tabPage2.Controls.Add(this.textBoxTargetFile);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.buttonEncryptFile);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(721, 163);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Protect Files";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // buttonSelectTargetFile
            // 
            this.buttonSelectTargetFile.Location = new Point(674, 100);
            this.buttonSelectTargetFile.Name = "buttonSelectTargetFile";
            this.buttonSelectTargetFile.Size = new Size(28, 23);
            this.buttonSelectTargetFile.TabIndex = 12;
            this.buttonSelectTargetFile.Text = "...";
            this.buttonSelectTargetFile.UseVisualStyleBackColor = true;
            this.buttonSelectTargetFile.Click += new EventHandler(this.buttonSelectTargetFile_Click);
            // 
            // buttonSelectSourceFile
            // 
            this.buttonSelectSourceFile.Location = new Point(674, 34);
            this.buttonSelectSourceFile.Name = "buttonSelectSourceFile";
            this.buttonSelectSourceFile.Size = new Size(28, 23);
            this.buttonSelectSourceFile.TabIndex = 11;
            this.buttonSelectSourceFile.Text = "...";
            this.buttonSelectSourceFile.UseVisualStyleBackColor = true;
            this.buttonSelectSourceFile.Click += new EventHandler(this.buttonSelectSourceFile_Click);
            // 
            // textBoxSourceFile
            // 
            this.textBoxSourceFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxSourceFile.Location = new Point(93, 36);
            this.textBoxSourceFile.Name = "textBoxSourceFile";
            this.textBoxSourceFile.Size = new Size(575, 20);
            this.textBoxSourceFile.TabIndex = 6;
            // 
            // textBoxTargetFile
            // 
            this.textBoxTargetFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxTargetFile.Location = new Point(93, 102);
            this.textBoxTargetFile.Name = "textBoxTargetFile";
            this.textBoxTargetFile.Size = new Size(575, 20);
            this.textBoxTargetFile.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(17, 39);
            this.label5.Name = "label5";
            this.label5.Size = new Size(63, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Source File:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(17, 105);
            this.label6.Name = "label6";
            this.label6.Size = new Size(60, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Target File:";
            // 
            // buttonEncryptFile
            // 
            this.buttonEncryptFile.Image = ((Image)(resources.GetObject("buttonEncryptFile.Image")));
            this.buttonEncryptFile.ImageAlign = ContentAlignment.MiddleRight;
            this.buttonEncryptFile.Location = new Point(93, 62);
            this.buttonEncryptFile.Name = "buttonEncryptFile";
            this.buttonEncryptFile.Padding = new Padding(0, 0, 10, 0);
            this.buttonEncryptFile.Size = new Size(89, 33);
            this.buttonEncryptFile.TabIndex = 10;
            this.buttonEncryptFile.Text = "Encrypt";
            this.buttonEncryptFile.Click += new EventHandler(this.buttonEncryptFile_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label7);
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.textBoxValidationLength);
            this.tabPage3.Controls.Add(this.textBoxDecryptionLength);
            this.tabPage3.Controls.Add(this.textBoxGenerateMachineKey);
            this.tabPage3.Controls.Add(this.buttonGenerateMachineKey);
            this.tabPage3.Location = new Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(721, 163);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Create Machine Keys";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(135, 11);
            this.label7.Name = "label7";
            this.label7.Size = new Size(56, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Validation:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 11);
            this.label3.Name = "label3";
            this.label3.Size = new Size(61, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Decryption:";
            // 
            // textBoxValidationLength
            // 
            this.textBoxValidationLength.Location = new Point(202, 9);
            this.textBoxValidationLength.Name = "textBoxValidationLength";
            this.textBoxValidationLength.Size = new Size(46, 20);
            this.textBoxValidationLength.TabIndex = 2;
            // 
            // textBoxDecryptionLength
            // 
            this.textBoxDecryptionLength.Location = new Point(75, 9);
            this.textBoxDecryptionLength.Name = "textBoxDecryptionLength";
            this.textBoxDecryptionLength.Size = new Size(46, 20);
            this.textBoxDecryptionLength.TabIndex = 2;
            // 
            // textBoxGenerateMachineKey
            // 
            this.textBoxGenerateMachineKey.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxGenerateMachineKey.Location = new Point(8, 35);
            this.textBoxGenerateMachineKey.Multiline = true;
            this.textBoxGenerateMachineKey.Name = "textBoxGenerateMachineKey";
            this.textBoxGenerateMachineKey.ScrollBars = ScrollBars.Vertical;
            this.textBoxGenerateMachineKey.Size = new Size(705, 124);
            this.textBoxGenerateMachineKey.TabIndex = 1;
            // 
            // buttonGenerateMachineKey
            // 
            this.buttonGenerateMachineKey.Location = new Point(638, 7);
            this.buttonGenerateMachineKey.Name = "buttonGenerateMachineKey";
            this.buttonGenerateMachineKey.Size = new Size(75, 23);
            this.buttonGenerateMachineKey.TabIndex = 0;
            this.buttonGenerateMachineKey.Text = "Generate";
            this.buttonGenerateMachineKey.UseVisualStyleBackColor = true;
            this.buttonGenerateMachineKey.Click += new EventHandler(this.buttonGenerateMachineKey_Click);
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.labelAbout);
            this.tabPageAbout.Location = new Point(4, 22);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Padding = new Padding(3);
            this.tabPageAbout.Size = new Size(721, 163);
            this.tabPageAbout.TabIndex = 3;
            this.tabPageAbout.Text = "About...";
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // labelAbout
            // 
            this.labelAbout.Location = new Point(35, 34);
            this.labelAbout.Name = "labelAbout";
            this.labelAbout.Size = new Size(664, 90);
            this.labelAbout.TabIndex = 0;
            this.labelAbout.Text = "RaltaDor ice.NET Config Protector\r\nVersion x.x.0.0\r\nCopyright (c) RaltaDor AG. All rights reserved.\r\n";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(238, 238, 238);
            this.ClientSize = new Size(729, 273);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.statusStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "ice.NET Config Protector";
            this.Load += new EventHandler(this.MainForm_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPageAbout.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
