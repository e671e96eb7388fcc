/*
 * Edits the storage parameters of one vault that uses the AWS S3 protocol factory. OnInit wires
 * two handlers. Page_Init fixes the factory type name and fills the storage-mode list. Page_Load
 * copies the stored parameters into the form on the first GET. SaveButton_Click checks write
 * rights, rewrites the parameters inside one repository transaction, then redirects to the same
 * URL so the next GET reloads the form from what was stored.
 */
using System;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    public partial class VaultAwsS3VaultParamsControl : IceNetWebUserControl
    {
        /// <summary>
        /// Page_Load and SaveButton_Click both dereference this vault, so the host must set it
        /// before Load runs.
        /// </summary>
        private IVault m_pVault;
        public IVault Vault {get{return m_pVault;} set{m_pVault = value;}}

        /// <summary>
        /// These are the parameter names this control owns. On save, any stored parameter whose
        /// name is not in this list is set to null, so settings left by another protocol do not
        /// remain.
        /// </summary>
        private static string[] s_aAllParams = new string[] { 
            "ProtocolFactory",
            "Bucket",
            "AccessKey",
            "SecretKey",
            "Region",
            "ServiceUrl",
            "KeyPrefix",
            "StorageMode",
        };

        /// <summary>
        /// Holds the assembly-qualified type name. It is shown in the label and saved as the
        /// ProtocolFactory parameter.
        /// </summary>
        private string m_protocolFactoryName;

        protected override void OnInit(EventArgs e)
        {
            // The handlers are attached before base.OnInit raises the Init event, so Page_Init
            // still runs for this request.
            this.Init += new EventHandler(Page_Init);
            this.Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            m_protocolFactoryName = "RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory,RaltaDor.IceNet.Cloud.AwsS3";

            // The list is refilled in Init on every request, so it holds these three values before
            // Page_Load or a postback selects one.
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
                this.aspTextBoxBucket.Text = aParams.FirstOrDefault((p) => p.Name == "Bucket").Value;
                this.aspTextBoxAccessKey.Text = aParams.FirstOrDefault((p) => p.Name == "AccessKey").Value;
                this.aspTextBoxSecretKey.Text = aParams.FirstOrDefault((p) => p.Name == "SecretKey").Value;
                this.aspTextBoxKeyPrefix.Text = aParams.FirstOrDefault((p) => p.Name == "KeyPrefix").Value;
                this.aspDropDownStorageMode.SelectedValue = aParams.FirstOrDefault((p) => p.Name == "StorageMode").Value;
                // One text box serves both Region and ServiceUrl. A stored ServiceUrl takes
                // precedence and switches the drop-down to serviceUrl mode.
                if (aParams.Any((p) => p.Name == "ServiceUrl"))
                {
                    this.aspDropDownRegion.SelectedValue = "serviceUrl";
                    this.aspTextBoxRegion.Text = aParams.FirstOrDefault((p) => p.Name == "ServiceUrl").Value;
                }
                else
                {
                    this.aspDropDownRegion.SelectedValue = "region";
                    this.aspTextBoxRegion.Text = aParams.FirstOrDefault((p) => p.Name == "Region").Value;
                }
            }
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            
            // The write check above runs first. All parameter writes and the config update then
            // run in this one transaction.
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
                // Each text field is trimmed and an empty result is stored as null. For example, "
                // " becomes null and " b1 " becomes "b1".
                m_pVault.SetParameter("Bucket", String.IsNullOrEmpty(this.aspTextBoxBucket.Text.Trim()) ? null : this.aspTextBoxBucket.Text.Trim());
                m_pVault.SetParameter("AccessKey", String.IsNullOrEmpty(this.aspTextBoxAccessKey.Text.Trim()) ? null : this.aspTextBoxAccessKey.Text.Trim());
                m_pVault.SetParameter("SecretKey", String.IsNullOrEmpty(this.aspTextBoxSecretKey.Text.Trim()) ? null : this.aspTextBoxSecretKey.Text.Trim());
                m_pVault.SetParameter("KeyPrefix", String.IsNullOrEmpty(this.aspTextBoxKeyPrefix.Text.Trim()) ? null : this.aspTextBoxKeyPrefix.Text.Trim());
                m_pVault.SetParameter("StorageMode", this.aspDropDownStorageMode.SelectedValue);
                
                // Only the field that matches the drop-down is written and the other is set to
                // null. That way Page_Load's ServiceUrl check restores the same mode next time.
                if (this.aspDropDownRegion.SelectedValue == "serviceUrl")
                {
                    m_pVault.SetParameter("Region", null);
                    m_pVault.SetParameter("ServiceUrl", String.IsNullOrEmpty(this.aspTextBoxRegion.Text.Trim()) ? null : this.aspTextBoxRegion.Text.Trim());
                }
                else
                {
                    m_pVault.SetParameter("ServiceUrl", null);
                    m_pVault.SetParameter("Region", String.IsNullOrEmpty(this.aspTextBoxRegion.Text.Trim()) ? null : this.aspTextBoxRegion.Text.Trim());
                }
                
                ConfigUtils.UpdatedConfig(Repository);
            });

            // The redirect runs only after the transaction returns. The follow-up GET takes
            // Page_Load's non-postback branch and shows the stored values.
            Page.Response.Redirect(Page.Request.RawUrl);
        }

    }
}
