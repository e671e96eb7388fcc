/*
 * Code-behind for the vault details admin page. Page_Init loads the vault from vid and infers
 * which parameter editor fits from its vault type and ProtocolFactory parameter. A vt query value
 * can override that choice; the page then checks the matching radio button and adds the editor
 * control. A vault of type None gets no parameter area. Changing the radio button redirects with
 * vt, so the next Init loads another editor. The other handlers edit the name fields, list, delete
 * or upload file contents, and test the vault protocol's connection. Each of them first checks
 * authorization on "System.All".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Domain.VaultServer;

namespace RaltaDor.IceNet.Studio.Web.UI
{
    public class VaultDetailsPage : BasePage
    {
        /// <summary>
        /// Loaded in Page_Init and used by every later handler.
        /// </summary>
        protected IVault m_pVault;

        protected System.Web.UI.HtmlControls.HtmlInputText htmlUpdateName;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlUpdateDispName;
        protected System.Web.UI.HtmlControls.HtmlTextArea htmlUpdateDescr;
        protected System.Web.UI.WebControls.Label aspLabelVaultType;
        protected System.Web.UI.WebControls.Button htmlBtnUpdate;

        protected System.Web.UI.HtmlControls.HtmlGenericControl htmlDivVaultParamsContainer;
        protected System.Web.UI.HtmlControls.HtmlGenericControl htmlDivVaultParams;

        protected System.Web.UI.WebControls.RadioButton aspRadioButtonWithoutParams;
        protected System.Web.UI.WebControls.RadioButton aspRadioButtonSimpleFileVault;
        protected System.Web.UI.WebControls.RadioButton aspRadioButtonIceVault;
        protected System.Web.UI.WebControls.RadioButton aspRadioButtonCryptoVault;
        protected System.Web.UI.WebControls.RadioButton aspRadioButtonAwsS3Vault;
        protected System.Web.UI.WebControls.RadioButton aspRadioButtonAzureBlobVault;
        protected System.Web.UI.WebControls.RadioButton aspRadioButtonCustomVault;

        protected System.Web.UI.HtmlControls.HtmlGenericControl htmlDivTestConnectionResult;

        protected System.Web.UI.WebControls.TextBox aspTextBoxMaxResults;
        protected System.Web.UI.WebControls.TextBox aspTextBoxChangedBefore;
        protected System.Web.UI.WebControls.TextBox aspTextBoxUuidStartsWith;
        protected System.Web.UI.WebControls.TextBox aspTextBoxHashStartsWith;
        protected System.Web.UI.WebControls.CheckBox aspCheckBoxUnreferenced;
        protected System.Web.UI.WebControls.CheckBox aspCheckBoxCompleteHash;
        protected System.Web.UI.WebControls.CheckBox aspCheckBoxAllVaults;
        protected System.Web.UI.HtmlControls.HtmlGenericControl htmlDivFileContentList;

        protected System.Web.UI.HtmlControls.HtmlInputFile htmlInputFile;

        override protected void OnInit(EventArgs e)
        {
            this.Init += new EventHandler(this.Page_Init);
            this.Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs E)
        {
            SelectedMainTab = "Admin";

            m_pVault = Repository.GetVaultById(Request.Params["vid"]);
            // The label always shows the stored vault type, even when vt selects a different
            // editor.
            this.aspLabelVaultType.Text = m_pVault.VaultType.ToString();

            // Returning early leaves every radio button unchecked and adds no editor.
            if (m_pVault.VaultType == VaultType.None)
            {
                htmlDivVaultParamsContainer.Controls.Remove(htmlDivVaultParams);
                return;
            }

            // A crypto vault can switch only to the without, crypto or custom editors. Every other
            // vault can pick any editor except crypto.
            if (m_pVault.VaultType == VaultType.CryptoVault)
            {
                this.aspRadioButtonSimpleFileVault.Enabled = false;
                this.aspRadioButtonIceVault.Enabled = false;
                this.aspRadioButtonAwsS3Vault.Enabled = false;
                this.aspRadioButtonAzureBlobVault.Enabled = false;
            }
            else
            {
                this.aspRadioButtonCryptoVault.Enabled = false;
            }


			VaultParameter[] aVaultParameters = m_pVault.GetParameters();

			String sProtocolFactory = null;
			// Uses the first parameter named ProtocolFactory. sProtocolFactory stays null when
			// there is none.
			if (aVaultParameters.Any(p => p.Name == "ProtocolFactory"))
			{
				sProtocolFactory = aVaultParameters.First(p => p.Name == "ProtocolFactory").Value;
			}

            // Fallback editor, kept when no branch below matches. Example: a FileVault with no
            // factory and no BasePath parameter, or a CryptoVault with no factory.
            string sVaultType = "without";
            // The factory is compared as an exact assembly-qualified type string. Any difference
            // in spelling or spacing means the branch does not match.
            if (m_pVault.VaultType == VaultType.FileVault && sProtocolFactory == "RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolFactory,RaltaDor.IceNet.Domain")
            {
                sVaultType = "ice";
            }
            else if (m_pVault.VaultType == VaultType.CryptoVault     && sProtocolFactory == "RaltaDor.IceNet.Domain.VaultServer.CryptoVaultProtocolFactory,RaltaDor.IceNet.Domain")
            {
                sVaultType = "crypto";
            }
            else if (m_pVault.VaultType == VaultType.FileVault && sProtocolFactory == "RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory,RaltaDor.IceNet.Cloud.AwsS3")
            {
                sVaultType = "awss3";
            }
            else if (m_pVault.VaultType == VaultType.FileVault && sProtocolFactory == "RaltaDor.IceNet.Cloud.AzureBlob.AzureBlobVaultProtocolFactory,RaltaDor.IceNet.Cloud.AzureBlob")
            {
                sVaultType = "azure";
            }
            else if (m_pVault.VaultType == VaultType.FileVault && sProtocolFactory == null)
            {
                // A FileVault without a factory counts as simple only if it has a BasePath
                // parameter.
                if (aVaultParameters.Any(p => p.Name == "BasePath"))
                {
                    sVaultType = "simple";
                }
            }
            else if (!String.IsNullOrEmpty(sProtocolFactory))
            {
                sVaultType = "custom";
            }
            // vt, set by VaultType_Change, overrides the detected type. A value not listed below
            // matches no branch, so no radio button is checked and no editor is added.
            sVaultType = Request["vt"] ?? sVaultType;

            if (sVaultType == "without")
            {
                this.aspRadioButtonWithoutParams.Checked = true;

                // Each branch sets Vault on the control before adding it to the container.
                var pControl = (VaultWithoutParamsControl)LoadControl("~/UserControls/VaultWithoutParamsControl.ascx");
                pControl.Vault = m_pVault;
                htmlDivVaultParamsContainer.Controls.Add(pControl);
            }
            else if (sVaultType == "simple")
            {
                this.aspRadioButtonSimpleFileVault.Checked = true;

                var pControl = (VaultSimpleFileVaultParamsControl)LoadControl("~/UserControls/VaultSimpleFileVaultParamsControl.ascx");
                pControl.Vault = m_pVault;
                htmlDivVaultParamsContainer.Controls.Add(pControl);
            }
            else if (sVaultType == "ice")
            {
                this.aspRadioButtonIceVault.Checked = true;

                var pControl = (VaultIceVaultParamsControl)LoadControl("~/UserControls/VaultIceVaultParamsControl.ascx");
                pControl.Vault = m_pVault;
                htmlDivVaultParamsContainer.Controls.Add(pControl);
            }
            else if (sVaultType == "crypto")
            {
                this.aspRadioButtonCryptoVault.Checked = true;

                // Crypto vaults reuse the ice vault parameter editor.
                var pControl = (VaultIceVaultParamsControl)LoadControl("~/UserControls/VaultIceVaultParamsControl.ascx");
                pControl.Vault = m_pVault;
                htmlDivVaultParamsContainer.Controls.Add(pControl);
            }
            else if (sVaultType == "awss3")
            {
                this.aspRadioButtonAwsS3Vault.Checked = true;

                var pControl = (VaultAwsS3VaultParamsControl)LoadControl("~/UserControls/VaultAwsS3VaultParamsControl.ascx");
                pControl.Vault = m_pVault;
                htmlDivVaultParamsContainer.Controls.Add(pControl);
            }
            else if (sVaultType == "azure")
            {
                this.aspRadioButtonAzureBlobVault.Checked = true;

                var pControl = (VaultAzureBlobVaultParamsControl)LoadControl("~/UserControls/VaultAzureBlobVaultParamsControl.ascx");
                pControl.Vault = m_pVault;
                htmlDivVaultParamsContainer.Controls.Add(pControl);
            }
            else if (sVaultType == "custom")
            {
                this.aspRadioButtonCustomVault.Checked = true;

                var pControl = (VaultCustomVaultParamsControl)LoadControl("~/UserControls/VaultCustomVaultParamsControl.ascx");
                pControl.Vault = m_pVault;
                htmlDivVaultParamsContainer.Controls.Add(pControl);
            }
        }

        public void Page_Load(Object sender, EventArgs E)
        {
            if (!IsPostBack)
            {
                this.htmlUpdateName.Value = m_pVault.Name;
                this.htmlUpdateDispName.Value = m_pVault.DisplayName;
                this.htmlUpdateDescr.Value = m_pVault.Description;
            }

            if (!IsPostBack)
            {
                // Preset list filters on the first request: changed before the current local time,
                // and at most 200 results.
                this.aspTextBoxChangedBefore.Text = DateTimeUtils.RenderLocal(DateTime.UtcNow);
                this.aspTextBoxMaxResults.Text = "200";
            }
        }

        public void UpdateBtn_Click(Object sender, EventArgs e)
        {
            // Vault edits need write access on "System.All", not on the vault itself.
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // execute transaction
            Repository.ExecuteTransaction(delegate
            {
                m_pVault.Name = this.htmlUpdateName.Value;
                m_pVault.DisplayName = this.htmlUpdateDispName.Value;
                m_pVault.Description = this.htmlUpdateDescr.Value;
            });

            Response.Redirect("vault_details.aspx?vid=" + Url(m_pVault.Id));
        }

        /// <summary>
        /// Saves nothing. The first checked button determines vt, and the redirect makes Page_Init
        /// load the matching editor.
        /// </summary>
        public void VaultType_Change(Object sender, EventArgs E)
        {
            if (this.aspRadioButtonWithoutParams.Checked)
            {
                Response.Redirect("~/vault_details.aspx?vid=" + Url(m_pVault.Id) + "&vt=without");
            }
            else if (this.aspRadioButtonSimpleFileVault.Checked)
            {
                Response.Redirect("~/vault_details.aspx?vid=" + Url(m_pVault.Id) + "&vt=simple");
            }
            else if (this.aspRadioButtonIceVault.Checked)
            {
                Response.Redirect("~/vault_details.aspx?vid=" + Url(m_pVault.Id) + "&vt=ice");
            }
            else if (this.aspRadioButtonCryptoVault.Checked)
            {
                Response.Redirect("~/vault_details.aspx?vid=" + Url(m_pVault.Id) + "&vt=crypto");
            }
            else if (this.aspRadioButtonAwsS3Vault.Checked)
            {
                Response.Redirect("~/vault_details.aspx?vid=" + Url(m_pVault.Id) + "&vt=awss3");
            }
            else if (this.aspRadioButtonAzureBlobVault.Checked)
            {
                Response.Redirect("~/vault_details.aspx?vid=" + Url(m_pVault.Id) + "&vt=azure");
            }
            else if (this.aspRadioButtonCustomVault.Checked)
            {
                Response.Redirect("~/vault_details.aspx?vid=" + Url(m_pVault.Id) + "&vt=custom");
            }
        }

        private FileContent[] GetFileContents()
        {
            // Stays DateTime.MinValue when the box is blank. In that case the ChangedBefore flag
            // below is also left unset.
            DateTime dtChangedAfter = DateTime.MinValue;
            if (aspTextBoxChangedBefore.Text.Trim().Length > 0)
            {
                dtChangedAfter = DateTimeUtils.ParseLocal(aspTextBoxChangedBefore.Text.Trim());
            }

            string sUuidStartsWith = this.aspTextBoxUuidStartsWith.Text.Trim();
            string sHashStartsWith = this.aspTextBoxHashStartsWith.Text.Trim();

            // Each filter flag is set only when its value is present, so a blank hash prefix
            // leaves HashStartsWith unset. Vault limits the result to m_pVault.Name unless all
            // vaults are requested. Int32.Parse throws FormatException when the max-results box is
            // not a number.
            FileContent[] aFileContents = Repository.GetFileContentList(
                FileContentFilter.None |
                (this.aspCheckBoxAllVaults.Checked ? FileContentFilter.None : FileContentFilter.Vault) |
                (this.aspCheckBoxUnreferenced.Checked ? FileContentFilter.NotReferenced : FileContentFilter.None) |
                (aspTextBoxChangedBefore.Text.Trim().Length > 0 ? FileContentFilter.ChangedBefore : FileContentFilter.None) |
                (sUuidStartsWith.Length > 0 ? FileContentFilter.UuidStartsWith : FileContentFilter.None) |
                (sHashStartsWith.Length > 0 ? FileContentFilter.HashStartsWith : FileContentFilter.None),
                m_pVault.Name,
                dtChangedAfter,
                DateTimeUtils.MinValueUtc,
                sUuidStartsWith,
                sHashStartsWith,
                Int32.Parse(aspTextBoxMaxResults.Text));

            return aFileContents;
        }

        public void ListContentBtn_Click(Object sender, EventArgs e)
        {
            // Listing needs only read access, while deleting and uploading need write access.
            CheckAuthorization("System.All", AuthorizationLevel.Read);

            FileContent[] aFileContents = GetFileContents();

            // Builds a fixed-width text table inside a pre element. The header gains a vault
            // column and a wider hash column when those boxes are checked, matching the padding of
            // the row values.
            StringBuilder sb = new StringBuilder(100 * aFileContents.Length);
            sb.Append("Content UUID                         " + (aspCheckBoxAllVaults.Checked ? "Vault                          " : "") + "Content filesize   Hash          " + (aspCheckBoxCompleteHash.Checked ? "                          " : "") + " Last changed on      Last changed by<br />");
            sb.Append("------------------------------------ " + (aspCheckBoxAllVaults.Checked ? "------------------------------ " : "") + "------------------ --------------" + (aspCheckBoxCompleteHash.Checked ? "--------------------------" : "") + " -------------------- -------------------------<br />");
            foreach (FileContent content in aFileContents)
            {
                // A full hash is left-aligned in 40 characters. Otherwise it is cut to 14
                // characters and padded to 14.
                String sHash = aspCheckBoxCompleteHash.Checked
                                   ? string.Format("{0,-40}", content.Hash)
                                   : string.Format("{0,-14}", content.Hash.Truncate(14));
                // The size is right-aligned in 18 characters with group separators, so 1234567
                // becomes "1,234,567" after 9 spaces. With the # pattern, a size of 0 prints as
                // spaces only. Text values are HTML-encoded, and the uuid in the link is also
                // URL-encoded.
                sb.Append("<a href=\"filecontent_details.aspx?fcuuid=" + Url(content.Uuid) + "\">" + Html(content.Uuid) + "</a> " + (aspCheckBoxAllVaults.Checked ? Html(string.Format("{0,-30}", content.VaultName)) : "") + Html(string.Format("{0,18:#,###,###,###,###}", content.Size)) + " " + Html(sHash) + " " + Html(DateTimeUtils.SerializeUtc(content.ChangedOn)) + " " + Html(content.ChangedBy) + "<br />");
            }
            htmlDivFileContentList.InnerHtml = "<pre>" + sb.ToString() + "</pre>";
        }

        public void DeleteContentBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // Deletion is allowed only with the unreferenced filter on, so it removes exactly what
            // the list would show under the same filters.
            if (!aspCheckBoxUnreferenced.Checked)
            {
                throw new ApplicationException("Only unreferenced file contents can be deleted.");
            }

            FileContent[] aFileContents = GetFileContents();

            StringBuilder sbReport = new StringBuilder(100 * aFileContents.Length);
            // All deletions run in one transaction. A failed item is logged and marked "failed",
            // and the loop goes on with the next content.
            Repository.ExecuteTransaction(delegate
            {
                foreach (FileContent content in aFileContents)
                {
                    sbReport.Append(Html(content.Uuid) + " - " + Html(DateTimeUtils.SerializeUtc(content.ChangedOn)) + " - " + Html(content.ChangedBy));
                    try
                    {
                        m_pVault.DestroyFileContent(content.Uuid);
                        sbReport.Append(" - Deleting... OK.<br />");
                    }
                    catch (Exception ex)
                    {
                        s_pLog.Error("Error deleting file content [" + content.Uuid + "] during: " + ex.Message, ex);
                        sbReport.Append(" - Deleting... failed.<br />");
                    }
                }
            });

            // The report has one line per content: uuid, change time, author and result.
            htmlDivFileContentList.InnerHtml = "<pre>" + sbReport.ToString() + "</pre>";
        }

        public void CreateContentBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // Nothing happens when no file or an empty file was posted.
            if (htmlInputFile.PostedFile != null && htmlInputFile.PostedFile.ContentLength > 0)
            {
                BinaryReader br = new BinaryReader(htmlInputFile.PostedFile.InputStream);
                // Reads the whole upload into memory. The cast limits the length to the Int32
                // range.
                byte[] abData = br.ReadBytes((int)htmlInputFile.PostedFile.InputStream.Length);

                // Stores the bytes as new file content in this vault. The returned uuid is then
                // opened on the content details page.
                string sFileContentUuid = DatabaseUtils.CreateFileContentBeforeConnectTransaction(Repository, m_pVault.Name, abData);

                Response.Redirect("~/filecontent_details.aspx?fcuuid=" + Url(sFileContentUuid));
            }
        }

        public void TestConnectionBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Read);

            // The vault configuration cache is discarded before GetProtocol, so the test uses the
            // currently stored parameters.
            RepositoryConfigBase<VaultsConfig>.DiscardCache();
            IVaultProtocol pVaultProtocol = this.m_pVault.GetProtocol();

            Boolean bTestConnectionOk;
            String sMessage;

            bTestConnectionOk = pVaultProtocol.TestConnection(out sMessage);

            if (bTestConnectionOk)
            {
                htmlDivTestConnectionResult.InnerHtml = "<pre>Connection success.</pre>";
            }
            else
            {
                // The protocol's failure message is HTML-encoded before it is inserted into the
                // page.
                htmlDivTestConnectionResult.InnerHtml = "<pre>" + Html(sMessage) + "</pre>";
            }
        }
    }

}
