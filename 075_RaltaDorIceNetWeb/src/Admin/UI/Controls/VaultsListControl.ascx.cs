/*
 * Lists the vaults returned by the repository in a table sorted by name. Optionally, each row gets
 * a selection checkbox and each name gets a link. The checkboxes carry the vault id in a
 * data-vault attribute, and GetSelectedVaults maps the checked ones back to vaults through the
 * repository; GetSelectedIds and DeleteSelectedVaults build on that method. Child controls must be
 * created first, because Checkboxes is filled only in CreateChildControls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
    public class VaultsListControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        /// <summary>
        /// Format string that receives the vault id as {0}; when it is null or empty, names are
        /// shown without a link.
        /// </summary>
        public string UrlTemplate { get; set;}

        public bool ShowCheckBoxes;

        private List<System.Web.UI.WebControls.CheckBox> Checkboxes;

        protected override void CreateChildControls()
        {
            Checkboxes = new List<System.Web.UI.WebControls.CheckBox>();
            InitHtml();
        }

        public List<IVault> GetSelectedVaults()
        {
            // Without checkboxes nothing can be selected, so the result is empty.
            if (!ShowCheckBoxes) return new List<IVault>();

            List<IVault> selectedVaults = new List<IVault>();
            foreach (System.Web.UI.WebControls.CheckBox cb in Checkboxes)
            {
                if (cb.Checked)
                {
                    string vaultId = cb.Attributes["data-vault"];
                    selectedVaults.Add(Repository.GetVaultById(vaultId));
                }
            }
            return selectedVaults;
        }

        public List<string> GetSelectedIds()
        {
            List<IVault> selectedVaults = GetSelectedVaults();
            if (selectedVaults.Count > 0)
            {
                // Ids come back in table order, that is, sorted by vault name.
                return selectedVaults.Select(v => v.Id).ToList();
            }

            return new List<string>();
        }

        public void DeleteSelectedVaults()
        {
            if (!ShowCheckBoxes) return;

            List<IVault> vaults = GetSelectedVaults();
            // The selected vaults are collected first, and then all of them are destroyed in one
            // transaction.
            this.Repository.ExecuteTransaction(delegate()
            {
                foreach (IVault vault in vaults)
                {
                    vault.Destroy();
                }
            });
        }
        
        private void InitHtml()
        {
            var table = new System.Web.UI.WebControls.Table();
            if (!this.Width.IsEmpty) table.Width = this.Width;

            var tableBuilder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            // An empty header cell keeps the header aligned with the checkbox column.
            if (ShowCheckBoxes) tableBuilder.NewHeaderCell("");
            tableBuilder.NewHeaderCell("ID");
            tableBuilder.NewHeaderCell("Name");
            tableBuilder.NewHeaderCell("Display Name");
            tableBuilder.NewHeaderCell("Description");
            tableBuilder.NewHeaderCell("Vault Type");

            var vaults = Repository.GetVaults();
            // Sorts in place by Name using string.CompareTo, which compares using the current
            // culture.
            Array.Sort(vaults, (a, b) => a.Name.CompareTo(b.Name));
            foreach (var vault in vaults)
            {
                tableBuilder.NewRow();
                if (ShowCheckBoxes)
                {
                    System.Web.UI.WebControls.CheckBox cb = new System.Web.UI.WebControls.CheckBox();
                    cb.CssClass = "ice_input";
                    cb.Attributes["data-vault"] = vault.Id;
                    cb.Checked = false;
                    Checkboxes.Add(cb);
                    tableBuilder.NewCell().Controls.Add(cb);
                }
                tableBuilder.NewCell(vault.Id);
                if (!string.IsNullOrEmpty(UrlTemplate))
                {
                    // For example, the template ?id={0} with vault id v1 gives ?id=v1.
                    tableBuilder.NewCell(vault.Name, 
                        string.Format(UrlTemplate, vault.Id));
                }
                else
                {
                    tableBuilder.NewCell(vault.Name);
                }
                tableBuilder.NewCell(vault.DisplayName);
                tableBuilder.NewCell(vault.Description);
                tableBuilder.NewCell(vault.VaultType.ToString());
            }
            
            Controls.Add(table);
        }
    }
}
