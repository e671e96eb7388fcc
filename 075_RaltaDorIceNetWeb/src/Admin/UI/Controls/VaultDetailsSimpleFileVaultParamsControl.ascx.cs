/*
 * Shows a single BasePath field for a file-based vault and saves it. CreateChildControls reads the
 * vault's parameters once and fills the textbox with the stored BasePath. Unless ReadOnly is set,
 * it also adds a Save button whose handler clears the parameters read at build time, stores
 * BasePath from the textbox inside one transaction, and reloads the page.
 */
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
    public class VaultDetailsSimpleFileVaultParamsControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        private System.Web.UI.WebControls.TextBox TextBox;

        public IVault Vault{ get; set;}
        public bool ReadOnly;

        protected override void CreateChildControls()
        {
            var vaultParams = this.Vault.GetParameters();
            var paramBasePath = new{
                    Name = "BasePath",
                    Value = vaultParams
                        .FirstOrDefault(p => p.Name == "BasePath").Value
                };
            var table = new System.Web.UI.WebControls.Table();
            if (!this.Width.IsEmpty) table.Width = this.Width;
            table.Style[System.Web.UI.HtmlTextWriterStyle.Margin] = "10pt 0 10pt 0";

            var tableBuilder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            // Replaces the builder's styles with one new empty style object shared by the table,
            // rows and cells.
            tableBuilder.TableStyle = tableBuilder.TableRowStyle = tableBuilder.TableCellStyle = new System.Web.UI.WebControls.TableItemStyle();
            tableBuilder.NewHeaderCell(IceNetTexts.Parameter);
            tableBuilder.NewHeaderCell(IceNetTexts.Value);
            tableBuilder.NewRow();

            TextBox = new System.Web.UI.WebControls.TextBox();
            TextBox.Width = System.Web.UI.WebControls.Unit.Percentage(98);
            TextBox.CssClass = "ice_input";
            TextBox.Enabled = !ReadOnly;
            // Shows the stored BasePath; the same textbox later supplies the posted value to the
            // save handler.
            TextBox.Text = paramBasePath.Value;
            tableBuilder.NewCell()
                .Controls.Add(new IceNetLabel("BasePath"));
            tableBuilder.NewCell()
                .Controls.Add(TextBox);
            tableBuilder.NewRow();

            if (!ReadOnly)
            {
                tableBuilder.NewCell()
                    .Controls.Add(new IceNetButton(WebTexts.Save, delegate
                    {
                        this.Repository.ExecuteTransaction(() =>
                        {
                            // Clears the array captured when the controls were built, so any
                            // parameter other than BasePath is removed.
                            for (int i = 0; i < vaultParams.Length; i++)
                            {
                                Vault.SetParameter(vaultParams[i].Name, null);
                            }
                            // Written as typed, without trimming, even when empty.
                            Vault.SetParameter("BasePath", TextBox.Text);
                            ConfigUtils.UpdatedConfig(Repository);
                        });
                        // Redirecting to the same URL rebuilds the table from the stored values.
                        Page.Response.Redirect(Page.Request.RawUrl);
                    }));
                tableBuilder.NewCell();
                tableBuilder.NewRow();
            }
            
            Controls.Add(table);
        }
    }
}
