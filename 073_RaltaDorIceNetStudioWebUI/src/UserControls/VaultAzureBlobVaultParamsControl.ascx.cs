/*
 * Edits the parameters of one vault that uses the Azure Blob protocol factory: connection string,
 * container, key prefix and storage mode. Page_Init sets the factory type name and fills the
 * storage-mode list. Page_Load copies the stored values into the form on the first GET.
 * SaveButton_Click checks write rights, rewrites the parameters in one repository transaction and
 * redirects to the same URL to reload the form.
 */
using System;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    public partial class VaultAzureBlobVaultParamsControl : IceNetWebUserControl
    {
        private IVault m_pVault;
        public IVault Vault {get{return m_pVault;} set{m_pVault = value;}}

        /// <summary>
        /// These are the names this control owns. On save, every other stored parameter is set to
        /// null before the form's values are written.
        /// </summary>
        private static string[] s_aAllParams = new string[] { 
            "ProtocolFactory",
            "ConnectionString",
            "Container",
            "KeyPrefix",
            "StorageMode",
        };

        private string m_protocolFactoryName;

        protected override void OnInit(EventArgs e)
        {
            // The handlers are attached before base.OnInit raises Init, so Page_Init runs for this
            // request.
            this.Init += new EventHandler(Page_Init);
            this.Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            m_protocolFactoryName = "RaltaDor.IceNet.Cloud.AzureBlob.AzureBlobVaultProtocolFactory,RaltaDor.IceNet.Cloud.AzureBlob";

            // The list is filled in Init on every request, so it has its values before Page_Load
            // or a postback applies a selection.
            this.aspDropDownStorageMode.Items.Add("Managed");
            this.aspDropDownStorageMode.Items.Add("Tracked");
            this.aspDropDownStorageMode.Items.Add("Mapped");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                this.aspLabelProtocol.Text = m_protocolFactoryName;
                VaultParameter[] aParams = m_pVault.GetParameters();
                this.aspTextBoxConnectionString.Text = aParams.FirstOrDefault((p) => p.Name == "ConnectionString").Value;
                this.aspTextBoxContainer.Text = aParams.FirstOrDefault((p) => p.Name == "Container").Value;
                this.aspTextBoxKeyPrefix.Text = aParams.FirstOrDefault((p) => p.Name == "KeyPrefix").Value;
                this.aspDropDownStorageMode.SelectedValue = aParams.FirstOrDefault((p) => p.Name == "StorageMode").Value;
            }
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            
            Repository.ExecuteTransaction(delegate()
            {
                VaultParameter[] aParams = m_pVault.GetParameters();
                for (int i = 0; i < aParams.Length; i++)
                {
                    if (!s_aAllParams.Contains(aParams[ i].Name))
                    {
                        m_pVault.SetParameter(aParams[i].Name, null);
                    }
                }

                m_pVault.SetParameter("ProtocolFactory", m_protocolFactoryName);
                // The trimmed text is stored, or null when only white space was entered.
                // StorageMode below is saved as selected.
                m_pVault.SetParameter("ConnectionString", String.IsNullOrEmpty(this.aspTextBoxConnectionString.Text.Trim()) ? null : this.aspTextBoxConnectionString.Text.Trim());
                m_pVault.SetParameter("Container", String.IsNullOrEmpty(this.aspTextBoxContainer.Text.Trim()) ? null : this.aspTextBoxContainer.Text.Trim());
                m_pVault.SetParameter("KeyPrefix", String.IsNullOrEmpty(this.aspTextBoxKeyPrefix.Text.Trim()) ? null : this.aspTextBoxKeyPrefix.Text.Trim());
                m_pVault.SetParameter("StorageMode", this.aspDropDownStorageMode.SelectedValue);
                
                // This runs inside the same transaction, after every parameter has been written.
                ConfigUtils.UpdatedConfig(Repository);
            });

            // The redirect runs after the transaction returns, and the next GET refills the form
            // from the stored values.
            Page.Response.Redirect(Page.Request.RawUrl);
        }

    }
}
