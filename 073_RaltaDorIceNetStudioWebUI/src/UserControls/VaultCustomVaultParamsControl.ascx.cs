/*
 * Edits a vault with any protocol factory as a free list of name/value pairs, using one factory
 * text box and twelve fixed name/value rows. On the first GET, and only with read rights on
 * System.All, Page_Load fills the factory box. It then fills the rows from the other stored
 * parameters in the order GetParameters returns them. SaveButton_Click checks write rights and
 * opens one repository transaction. There it clears the parameters the form showed, writes the
 * factory and each row that has a name, and updates the config. It then redirects to the same URL
 * so the form reloads from storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    public partial class VaultCustomVaultParamsControl : IceNetWebUserControl
    {
        /// <summary>
        /// The host must set this before Load, because both Page_Load and the save handler read and
        /// write through it.
        /// </summary>
        private IVault m_pVault;
        public IVault Vault {get{return m_pVault;} set{m_pVault = value;}}

        protected override void OnInit(EventArgs e)
        {
            // The handlers are attached before base.OnInit raises Init, so both run for this
            // request.
            this.Init += new EventHandler(Page_Init);
            this.Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without read rights the form is left empty. Saving needs write rights, which the
            // save handler checks on its own.
            if (!this.IsPostBack && this.HasAuthorization("System.All", AuthorizationLevel.Read))
            {
                VaultParameter[] aParams = m_pVault.GetParameters();
                this.aspTextBoxProtocolFactory.Text = aParams.FirstOrDefault((p) => p.Name == "ProtocolFactory").Value;
                // Holds the stored parameters other than ProtocolFactory, in GetParameters order,
                // and the rows below take them by index. For example, with 14 such parameters,
                // rows 1 to 12 show items 0 to 11 and items 12 and 13 are not shown.
                List<VaultParameter> aExtParams = new List<VaultParameter>(aParams.Where((p) => p.Name != "ProtocolFactory"));
                // A row past the end of the list gets null text, which the TextBox shows as empty.
                this.aspTextBoxParam1Name.Text = aExtParams.Count > 0 ? aExtParams[0].Name : null;
                this.aspTextBoxParam1Value.Text = aExtParams.Count > 0 ? aExtParams[0].Value : null;
                this.aspTextBoxParam2Name.Text = aExtParams.Count > 1 ? aExtParams[1].Name : null;
                this.aspTextBoxParam2Value.Text = aExtParams.Count > 1 ? aExtParams[1].Value : null;
                this.aspTextBoxParam3Name.Text = aExtParams.Count > 2 ? aExtParams[2].Name : null;
                this.aspTextBoxParam3Value.Text = aExtParams.Count > 2 ? aExtParams[2].Value : null;
                this.aspTextBoxParam4Name.Text = aExtParams.Count > 3 ? aExtParams[3].Name : null;
                this.aspTextBoxParam4Value.Text = aExtParams.Count > 3 ? aExtParams[3].Value : null;
                this.aspTextBoxParam5Name.Text = aExtParams.Count > 4 ? aExtParams[4].Name : null;
                this.aspTextBoxParam5Value.Text = aExtParams.Count > 4 ? aExtParams[4].Value : null;
                this.aspTextBoxParam6Name.Text = aExtParams.Count > 5 ? aExtParams[5].Name : null;
                this.aspTextBoxParam6Value.Text = aExtParams.Count > 5 ? aExtParams[5].Value : null;
                this.aspTextBoxParam7Name.Text = aExtParams.Count > 6 ? aExtParams[6].Name : null;
                this.aspTextBoxParam7Value.Text = aExtParams.Count > 6 ? aExtParams[6].Value : null;
                this.aspTextBoxParam8Name.Text = aExtParams.Count > 7 ? aExtParams[7].Name : null;
                this.aspTextBoxParam8Value.Text = aExtParams.Count > 7 ? aExtParams[7].Value : null;
                this.aspTextBoxParam9Name.Text = aExtParams.Count > 8 ? aExtParams[8].Name : null;
                this.aspTextBoxParam9Value.Text = aExtParams.Count > 8 ? aExtParams[8].Value : null;
                this.aspTextBoxParam10Name.Text = aExtParams.Count > 9 ? aExtParams[9].Name : null;
                this.aspTextBoxParam10Value.Text = aExtParams.Count > 9 ? aExtParams[9].Value : null;
                this.aspTextBoxParam11Name.Text = aExtParams.Count > 10 ? aExtParams[10].Name : null;
                this.aspTextBoxParam11Value.Text = aExtParams.Count > 10 ? aExtParams[10].Value : null;
                this.aspTextBoxParam12Name.Text = aExtParams.Count > 11 ? aExtParams[11].Name : null;
                this.aspTextBoxParam12Value.Text = aExtParams.Count > 11 ? aExtParams[11].Value : null;
            }
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            
            Repository.ExecuteTransaction(delegate()
            {
                VaultParameter[] aParams = m_pVault.GetParameters();
                // Counts only non-factory parameters. The || short-circuits on ProtocolFactory, so
                // iShown++ is not evaluated for it, and the count follows the same order as
                // aExtParams in Page_Load. For [A, ProtocolFactory, B], A and B are both cleared
                // and iShown ends at 2.
                int iShown = 0;
                for (int i = 0; i < aParams.Length; i++)
                {
                    // Every stored parameter the form shows is cleared first, so the saved set is
                    // what the form holds. A parameter that was not shown because the twelve slots
                    // ran out (in the order of Page_Load) is kept.
                    if (aParams[i].Name == "ProtocolFactory" || iShown++ < 12)
                    {
                        m_pVault.SetParameter(aParams[i].Name, null);
                    }
                }

                // The factory name is stored as the trimmed text, even when that text is empty.
                m_pVault.SetParameter("ProtocolFactory", this.aspTextBoxProtocolFactory.Text.Trim());
                // A row is written only when its trimmed name is non-empty, so a blank-named row's
                // value is dropped. The name is trimmed but the value is stored as typed. Two rows
                // with the same trimmed name call SetParameter twice for it, in row order.
                if (!String.IsNullOrEmpty(this.aspTextBoxParam1Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam1Name.Text.Trim(), this.aspTextBoxParam1Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam2Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam2Name.Text.Trim(), this.aspTextBoxParam2Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam3Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam3Name.Text.Trim(), this.aspTextBoxParam3Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam4Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam4Name.Text.Trim(), this.aspTextBoxParam4Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam5Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam5Name.Text.Trim(), this.aspTextBoxParam5Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam6Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam6Name.Text.Trim(), this.aspTextBoxParam6Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam7Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam7Name.Text.Trim(), this.aspTextBoxParam7Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam8Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam8Name.Text.Trim(), this.aspTextBoxParam8Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam9Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam9Name.Text.Trim(), this.aspTextBoxParam9Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam10Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam10Name.Text.Trim(), this.aspTextBoxParam10Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam11Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam11Name.Text.Trim(), this.aspTextBoxParam11Value.Text);
                }
                if (!String.IsNullOrEmpty(this.aspTextBoxParam12Name.Text.Trim()))
                {
                    m_pVault.SetParameter(this.aspTextBoxParam12Name.Text.Trim(), this.aspTextBoxParam12Value.Text);
                }
                
                // This runs inside the same transaction, after the factory and every named row
                // have been written.
                ConfigUtils.UpdatedConfig(Repository);
            });

            // The redirect runs once the transaction has returned. The next GET reruns Page_Load's
            // first-load branch on the saved parameters.
            Page.Response.Redirect(Page.Request.RawUrl);
        }
    }
}
