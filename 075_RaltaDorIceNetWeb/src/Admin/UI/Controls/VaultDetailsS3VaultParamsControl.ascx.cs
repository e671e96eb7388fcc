/*
 * Builds an editable table of the parameters of an S3-backed vault and saves the entries back to
 * it. CreateChildControls builds one ParamDefinition per parameter, and each one reads its current
 * value from Vault and creates a textbox or dropdown inside its own PlaceHolder. InitHtml then
 * lays these out as rows and adds a Save button. On save, all stored parameters are cleared and
 * each non-empty entry is written again inside one repository transaction, and then the page
 * redirects to itself. Vault and ReadOnly must be set before child controls are created, because
 * the definitions read both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
    public class VaultDetailsS3VaultParamsControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        public IVault Vault { get; set; }

        private string providerFactoryDefaultValue;
        public bool ReadOnly;
        /// <summary>
        /// Rebuilt on every request in CreateChildControls, so the save handler can read the posted
        /// values from the controls held here.
        /// </summary>
        private List<ParamDefinition> paramDefinitions;

        protected override void CreateChildControls()
        {
            // Fixed protocol factory type that is written on save. Its definition below passes
            // true for HasValues, so the value is shown as plain text and cannot be edited.
            providerFactoryDefaultValue = "RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory,RaltaDor.IceNet.Cloud.AwsS3";
            paramDefinitions = new List<ParamDefinition>();
            paramDefinitions.Add(new ParamDefinition(this, "ProtocolFactory", providerFactoryDefaultValue, true));
            paramDefinitions.Add(new ParamDefinition(this, "Bucket"));
            paramDefinitions.Add(new ParamDefinition(this, "KeyPrefix"));
            paramDefinitions.Add(new ParamDefinition(this, "AccessKey"));
            paramDefinitions.Add(new ParamDefinition(this, "SecretKey"));
            paramDefinitions.Add(new ParamDefinition(this, "Region"));
            // Only StorageMode uses a dropdown, offering exactly these three choices; the other
            // parameters get textboxes.
            paramDefinitions.Add(new ParamDefinition(this, "StorageMode", new[] { "Managed", "Mapped", "Tracked" }));
            InitHtml();
        }

        private void InitHtml()
        {
            var table = new System.Web.UI.WebControls.Table();
            if (!this.Width.IsEmpty) table.Width = this.Width;
            table.Style[System.Web.UI.HtmlTextWriterStyle.Margin] = "10pt 0 10pt 0";

            var tableBuilder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            tableBuilder.NewHeaderCell(IceNetTexts.Parameter);
            // The parameter column takes a third of the control width in the same unit; for
            // example, 900px gives 300px.
            tableBuilder.CurrentCell.Width = new System.Web.UI.WebControls.Unit(Width.Value/3, Width.Type);
            tableBuilder.NewHeaderCell(IceNetTexts.Value);
            tableBuilder.NewRow();
            foreach (var p in paramDefinitions)
            {
                tableBuilder.NewCell(p.Name);
                tableBuilder.CurrentCell.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
                // When HasValues is true, the row shows only Value as text. Its textbox is never
                // placed on the page, so it keeps the value set when it was created, and that
                // value is what save writes.
                if (!p.HasValues)
                {
                    tableBuilder.NewCell().Controls.Add(p.ControlHolder);
                }
                else
                {
                    tableBuilder.NewCell().Controls.Add(new System.Web.UI.LiteralControl(p.Value));
                }
                tableBuilder.NewRow();
            }

            // In read-only mode no Save button is added and the inputs are disabled.
            if (!ReadOnly)
            {
                tableBuilder.NewCell().Controls.Add(new IceNetButton(WebTexts.Save, OnBtnSaveClicked));
                tableBuilder.NewCell();
            }

            Controls.Add(table);
        }

        private void OnBtnSaveClicked(object sender, EventArgs e)
        {
            // Clearing and rewriting run in one transaction. The redirect then reloads the page so
            // the table is rebuilt from the stored values.
            this.Repository.ExecuteTransaction(DoAfterLogin_Save);
            Page.Response.Redirect(Page.Request.RawUrl);
        }

        private void DoAfterLogin_Save()
        {
            // Every existing parameter is set to null first, so a parameter whose field is left
            // empty is removed rather than keeping its old value.
            var vaultParams = this.Vault.GetParameters();
            foreach (var param in vaultParams)
            {
                Vault.SetParameter(param.Name, null);
            }
            foreach (var p in paramDefinitions)
            {
                // Textbox rows always yield trimmed text. The dropdown selection is used only for
                // definitions without a textbox, such as StorageMode.
                string newValue = p.Textbox?.Text?.Trim() ?? p.Dropdown?.SelectedValue;
                // Empty entries are skipped; for example, a blank KeyPrefix stays cleared by the
                // loop above.
                if (string.IsNullOrEmpty(newValue)) continue;
                Vault.SetParameter(p.Name, newValue);
            }

            // Runs inside the same transaction, after all parameters are written.
            ConfigUtils.UpdatedConfig(Repository);
        }

        // helper class
        private class ParamDefinition
        {
            public string Name;
            public string Value;
            public bool HasValues;
            public System.Web.UI.WebControls.TextBox Textbox;
            public System.Web.UI.WebControls.DropDownList Dropdown;
            public System.Web.UI.WebControls.PlaceHolder ControlHolder;
            /// <summary>
            /// Gives the definition access to the owning control's ReadOnly and Vault.
            /// </summary>
            public VaultDetailsS3VaultParamsControl OuterControl;
            public ParamDefinition(VaultDetailsS3VaultParamsControl outerControl, string name, bool HasValues = false)
            {
                this.Name = name;
                this.HasValues = HasValues;
                this.OuterControl = outerControl;
                ControlHolder = new System.Web.UI.WebControls.PlaceHolder();
                InitValue(outerControl.Vault);
                CreateTextbox();
            }

            public ParamDefinition(VaultDetailsS3VaultParamsControl outerControl, string name, string[] values, bool HasValues = false)
            {
                this.Name = name;
                this.HasValues = HasValues;
                this.OuterControl = outerControl;
                ControlHolder = new System.Web.UI.WebControls.PlaceHolder();
                InitValue(outerControl.Vault);
                CreateDropdown(values);
            }

            public ParamDefinition(VaultDetailsS3VaultParamsControl outerControl, string name, string hardcodedValue, bool HasValues = false)
            {
                this.Name = name;
                this.HasValues = HasValues;
                this.OuterControl = outerControl;
                ControlHolder = new System.Web.UI.WebControls.PlaceHolder();
                // This overload takes the given value instead of reading Vault, so any stored
                // value for this parameter is ignored.
                this.Value = hardcodedValue;
                CreateTextbox();
            }

            public ParamDefinition(VaultDetailsS3VaultParamsControl outerControl, string name, string[] values, string hardcodedValue, bool HasValues = false)
            {
                this.Name = name;
                this.HasValues = HasValues;
                this.OuterControl = outerControl;
                ControlHolder = new System.Web.UI.WebControls.PlaceHolder();
                this.Value = hardcodedValue;
                CreateDropdown(values);
            }

            public void InitValue(IVault Vault)
            {
                // Finds this parameter by name among the vault's stored parameters; a stored null
                // value becomes an empty string.
                Value = Vault.GetParameters()
                    .FirstOrDefault(vp => vp.Name == Name).Value 
                    ?? "";
            }

            public void CreateTextbox()
            {
                Textbox = new System.Web.UI.WebControls.TextBox();
                Textbox.Text = Value;
                Textbox.Width = System.Web.UI.WebControls.Unit.Percentage(97);
                Textbox.CssClass = "ice_input";
                Textbox.Enabled = !OuterControl.ReadOnly;
                ControlHolder.Controls.Add(Textbox);
            }

            public void CreateDropdown(string[] values)
            {
                Dropdown = new System.Web.UI.WebControls.DropDownList();
                Dropdown.Items.AddRange(values.Select(s => new System.Web.UI.WebControls.ListItem(s)).ToArray());
                // Preselects the stored value among the offered items.
                Dropdown.SelectedValue = Value;
                Dropdown.Width = System.Web.UI.WebControls.Unit.Percentage(97);
                Dropdown.CssClass = "ice_input";
                Dropdown.Enabled = !OuterControl.ReadOnly;
                ControlHolder.Controls.Add(Dropdown);
            }
        }
    }
}
