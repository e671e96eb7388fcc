using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Dialog for selecting a vault.
    /// </summary>
    public partial class VaultSelectDialog : Form
    {
        /// <summary>
        /// Handle to service layer.
        /// </summary>
        IDataService Service;

        /// <summary>
        /// Name of the selected vault.
        /// </summary>
        public string VaultName
        {
            get
            {
                // Returns the internal Name, not the shown text. SelectedItem is null when the
                // service returned no vaults.
                return ((Printable<VaultInfo>)comboBoxVaultName.SelectedItem).Item.Name;
            }
        }

        private void InitializeValutNameComobobox()
        {
            //get defined vaults from the service.
            VaultInfo[] vaultArray;
            Service.VaultGetList(out vaultArray);

            // The vault is selected by its shown text, so when two vaults show the same text the
            // first of them is selected.
            string vaultName = null;
            foreach (VaultInfo vault in vaultArray)
            {
                Printable<VaultInfo> printable = Printable.Make(vault, (item) => !string.IsNullOrEmpty(item.DisplayName) ? item.DisplayName : item.Name);

                if (vaultName == null)
                {
                    // The first vault is the fallback, and a later match on the default name
                    // overrides it.
                    vaultName = printable.ToString();
                }

                //fill combobox.
                comboBoxVaultName.Items.Add(printable);

                //prefer the default vault.
                if (vault.Name.Equals(ConfigurationHelper.DefaultVaultName))
                    vaultName = printable.ToString();
            }

            //select default vault, otherwise the first item in the list.
            comboBoxVaultName.Text = vaultName;
        }

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public VaultSelectDialog()
        {
            Service = ControlsConfig.Settings.DataService;

            // Must run before populating, because it creates the combo box.
            InitializeComponent();

            //populate combobox.
            InitializeValutNameComobobox();
        }

        private void VaultSelectDialog_Load(object sender, EventArgs e)
        {
            this.ApplyStyle();

            this.Icon = Properties.Resources.App;
        }        
    }
}
