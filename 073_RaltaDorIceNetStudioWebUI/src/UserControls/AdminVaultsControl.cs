/*
 * Lists, creates and deletes vaults. Page_Init loads every vault and sorts them by name on each
 * request, so the delete handler sees the same array the page listed. Creating maps the type code
 * "D", "F" or "C" to a VaultType, creates the vault in a transaction and redirects to its details
 * page. Deleting destroys each vault whose "delvault_" checkbox was posted, then reloads the
 * absolute URL.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service;

using Exception = System.Exception;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;
using VaultType = RaltaDor.IceNet.Core.Database.VaultType;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// List, create and delete vaults.
    /// </summary>
    public class AdminVaultsControl : BaseUserControl
    {
        /// <summary>
        /// Filled by Page_Init before any click event runs, and read by DeleteVaultBtn_Click.
        /// </summary>
        protected IVault[] m_aVaults;
        protected Button htmlBtnDeleteVault;
        protected HtmlInputText htmlCreateVaultName;
        protected HtmlInputText htmlCreateVaultDispName;
        protected HtmlTextArea htmlCreateVaultDescr;
        protected DropDownList htmlCreateVaultType;
        protected Button htmlBtnCreateVault;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

            // Call the OnInit() method of the base class
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            m_aVaults = Repository.GetVaults();
            // Names are compared with the culture-sensitive string.CompareTo.
            Array.Sort<IVault>(m_aVaults, delegate (IVault x, IVault y)
            {
                return x.Name.CompareTo(y.Name);
            });
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void CreateVaultBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // The starting value is replaced in every branch that does not throw; for example, "F"
            // gives FileVault.
            VaultType vaultType = VaultType.DatabaseVault;
            if (htmlCreateVaultType.SelectedValue == "D")
            {
                vaultType = VaultType.DatabaseVault;
            }
            else if (htmlCreateVaultType.SelectedValue == "F")
            {
                vaultType = VaultType.FileVault;
            }
            else if (htmlCreateVaultType.SelectedValue == "C")
            {
                vaultType = VaultType.CryptoVault;
            }
            else
            {
                // Any code other than "D", "F" or "C" stops the request before the transaction
                // runs.
                throw new ApplicationException("Wrong vault type");
            }

            string vaultId = "";
            Repository.ExecuteTransaction(delegate ()
            {
                // vaultId is captured by the delegate and used after the transaction returns.
                vaultId = Repository.CreateVault(htmlCreateVaultName.Value, htmlCreateVaultDispName.Value, htmlCreateVaultDescr.Value, vaultType).Id;
            });

            // Goes to the new vault's details page with its id passed through Url.
            Response.Redirect("vault_details.aspx?vid=" + Url(vaultId));
        }

        public void DeleteVaultBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            Repository.ExecuteTransaction(delegate ()
            {
                foreach (IVault pVault in m_aVaults)
                {
                    // Check whether the checkbox for that entry has been checked.
                    string sCtlId = "delvault_" + pVault.Id;
                    // A posted "delvault_" + Id key means the box was checked, so that vault is
                    // destroyed in the shared transaction.
                    string[] aValues = Request.Params.GetValues(sCtlId);
                    if (aValues != null)
                    {
                        pVault.Destroy();
                    }
                }
            });

            Response.Redirect(Request.Url.AbsoluteUri);
        }
    }
}
