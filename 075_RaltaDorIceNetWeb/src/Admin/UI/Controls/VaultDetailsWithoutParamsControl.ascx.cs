/*
 * Tells the user that this vault takes its configuration from an application config file. Unless
 * ReadOnly is set, it offers a Save button that sets every stored parameter of the vault to null
 * in one transaction, updates the configuration and redirects.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Internal;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
    public class VaultDetailsWithoutParamsControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        public IVault Vault{ get; set;}

        public bool ReadOnly;

        protected override void CreateChildControls()
        {
            this.Controls.Add(CreateMessage("This vault has no configuration parameters stored inside the database. In order to access this vault the configuration has to be provided by a configuration file (e.g. web.config) of the application that uses the vault. "));
            this.Controls.Add(CreateMessage("By saving this configuration all parameter settings of this vault will be deleted from the database. "));

            if(!ReadOnly)
            {
                this.Controls.Add(new IceNetButton(WebTexts.Save, delegate
                    { 
                        this.Repository.ExecuteTransaction(delegate()
                        {
                            // Parameters are read inside the transaction at click time, so each
                            // one stored at that moment is set to null.
                            var vaultParams = this.Vault.GetParameters();
                            for (int i = 0; i < vaultParams.Length; i++)
                            {
                                Vault.SetParameter(vaultParams[i].Name, null);
                            }
                            
                            ConfigUtils.UpdatedConfig(Repository);
                        });
                        // Redirects to the URL that UrlUtils.GetUrlWithParam builds from the
                        // current request, with vt given an empty value.
                        Page.Response.Redirect(UrlUtils.GetUrlWithParam(Page.Request, "vt", ""));
                    }));
            }
        }

        protected System.Web.UI.WebControls.WebControl CreateMessage(string text)
        {
            // Wraps the text in a P element with the control's width and the standard text class.
            return new System.Web.UI.WebControls.WebControl(System.Web.UI.HtmlTextWriterTag.P)
            { 
                Width = this.Width,
                CssClass = "ice_text_std",
                Controls = {new System.Web.UI.LiteralControl(text)}
            };
        }
    }
}
