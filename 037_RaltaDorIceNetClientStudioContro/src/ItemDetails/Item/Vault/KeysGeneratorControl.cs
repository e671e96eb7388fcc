/*
 * Lets the user create the RSA key pair of one vault and save it as a ZIP file. On load the
 * control reads the vault info from the data service and disables the button for database vaults.
 * On click it reads the vault info again and uses the vault name to generate the zipped keys
 * through VaultKeysGenerator. It then writes the returned bytes to a file the user picks.
 * UpdateContent only records the control's current height as the height it needs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.WebProxy.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Vault
{
    /// <summary>
    /// This control is used to generate private/public keys for vaults
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.Vault, Collapsed = false, Caching = true, MaximumHeight = 200, Priority = 3)]
    public class KeysGeneratorControl : ContentBase, IContent
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelCreateKeys;
        private System.Windows.Forms.Label m_pLabelCreateKeys;
        private System.Windows.Forms.Button m_pButtonCreateKeys;

        /// <summary>
        /// Stays -1 until UpdateContent runs.
        /// </summary>
        private int m_heightRequired = -1;

        /// <summary>
        /// Create the keys generator control
        /// </summary>
        public KeysGeneratorControl(IDataService pService, string vaultId, UI.ItemType itemType)
            : base(pService, vaultId, itemType)
        {
            InitializeComponent();

            this.Dock = DockStyle.Fill;

            // The Load handler can replace this label text again for database vaults.
            m_pLabelCreateKeys.Text = CL10nHelper.L10n("ItemDetails.GenerateKeysText");
            m_pButtonCreateKeys.Text = CL10nHelper.L10n("Button.CreateKeys");
        }

        /// <summary>
        /// for designer
        /// </summary>
        public KeysGeneratorControl()
        {
            // Designer constructor: no service or item Id is set, so the Load and click handlers
            // need the other constructor.
            InitializeComponent();
        }

        #region IContent Members

        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();
                // The control does not resize with content; its current height, at least the
                // designed minimum of 103, is reported as the height it needs.
                m_heightRequired = this.Height;
                return true;
            }
            catch
            {
            }
            finally
            {
                ResumeLayout();
            }
            return false;
        }

        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.VaultKeysGeneration"); }
        }
        #endregion
        #region Event handling

        private void m_pButtonCreateKey_Click(object sender, EventArgs e)
        {
            byte[] zippedKeys;

            // determine vault name
            VaultInfo sVaultInfo;
            // The vault name is read fresh on each click, because it is needed both for generating
            // the keys and for the suggested file name.
            if (!Service.VaultGetInfo(ItemId, out sVaultInfo))
            {
                MessageBox.Show("Can't generate keys: Couldn't read vault information", "Unexpected error:");
                return;
            }
            string vaultName = sVaultInfo.Name;

            // generate keys
            try
            {
                // Generation finishes before the save dialog opens, so a failure here shows an
                // error and no dialog appears.
                zippedKeys = VaultKeysGenerator.GenerateZippedKeys(vaultName);
            }
            catch (Exception exception)
            {
                MessageBox.Show("Can't generate keys: " + exception.Message, "Unexpected error:");
                return;
            }

            // save the zip
            SaveFileDialog pDialog = new SaveFileDialog();
            pDialog.DefaultExt = "zip";
            pDialog.Filter = "ZIP files (*.zip)|*.zip|All files (*.*)|*.*";
            pDialog.Title = "Save keys";
            // For a vault named "Main" the suggested file name is "Main_Keys.zip".
            pDialog.FileName = vaultName + "_Keys.zip";
            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // FileMode.Create replaces an existing file of the chosen name instead of
                    // appending to it.
                    using (FileStream pStream = new FileStream(pDialog.FileName, FileMode.Create, FileAccess.ReadWrite))
                    {
                        using (BinaryWriter pWriter = new BinaryWriter(pStream))
                        {
                            // Writes the raw ZIP bytes; the using blocks flush and close the
                            // writer and the stream.
                            pWriter.Write(zippedKeys);
                        }
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Can't save keys: " + exception.Message, "Unexpected error:");
                }
            }
        }

        /// <summary>
        /// Runs when the control is first loaded; for database vaults it replaces the explanation
        /// text and disables the button, so the click handler can only run for other vault types.
        /// </summary>
        private void KeysGeneratorControl_Load(object sender, EventArgs e)
        {
            VaultInfo sVaultInfo;
            if (!Service.VaultGetInfo(ItemId, out sVaultInfo))
            {
                MessageBox.Show("Cannot load vault info", "Unexpected error:");
                return;
            }

            if (sVaultInfo.VaultType == VaultType.DatabaseVault)
            {
                m_pLabelCreateKeys.Text = "Database vaults do not require private/public RSA keys. Therefore the key generator is disabled for this vault.";
                m_pButtonCreateKeys.Enabled = false;
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MinimumSize equals the designed Size, so the control can grow when docked but not shrink
        /// below 365 by 103.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelCreateKeys = new System.Windows.Forms.Panel();
            this.m_pButtonCreateKeys = new System.Windows.Forms.Button();
            this.m_pLabelCreateKeys = new System.Windows.Forms.Label();
            this.m_pPanelCreateKeys.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pPanelCreateKeys
            // 
            this.m_pPanelCreateKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelCreateKeys.Controls.Add(this.m_pButtonCreateKeys);
            this.m_pPanelCreateKeys.Controls.Add(this.m_pLabelCreateKeys);
            this.m_pPanelCreateKeys.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelCreateKeys.Name = "m_pPanelCreateKeys";
            this.m_pPanelCreateKeys.Size = new System.Drawing.Size(359, 100);
            this.m_pPanelCreateKeys.TabIndex = 5;
            // 
            // m_pButtonCreateKeys
            // 
            this.m_pButtonCreateKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCreateKeys.Location = new System.Drawing.Point(284, 77);
            this.m_pButtonCreateKeys.Name = "m_pButtonCreateKeys";
            this.m_pButtonCreateKeys.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonCreateKeys.TabIndex = 14;
            this.m_pButtonCreateKeys.Text = "Create Keys";
            this.m_pButtonCreateKeys.UseVisualStyleBackColor = true;
            this.m_pButtonCreateKeys.Click += new System.EventHandler(this.m_pButtonCreateKey_Click);
            // 
            // m_pLabelCreateKeys
            // 
            this.m_pLabelCreateKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelCreateKeys.Location = new System.Drawing.Point(3, 10);
            this.m_pLabelCreateKeys.Name = "m_pLabelCreateKeys";
            this.m_pLabelCreateKeys.Size = new System.Drawing.Size(353, 90);
            this.m_pLabelCreateKeys.TabIndex = 1;
            this.m_pLabelCreateKeys.Text = "Create the private/public RSA key pair of this vault.";
            // 
            // KeysGeneratorControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pPanelCreateKeys);
            this.MinimumSize = new System.Drawing.Size(365, 103);
            this.Name = "KeysGeneratorControl";
            this.Size = new System.Drawing.Size(365, 103);
            this.Load += new System.EventHandler(this.KeysGeneratorControl_Load);
            this.m_pPanelCreateKeys.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
