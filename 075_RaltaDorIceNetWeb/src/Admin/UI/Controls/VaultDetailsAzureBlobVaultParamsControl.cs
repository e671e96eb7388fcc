/*
 * Renders a two-column table of Azure Blob parameters for the assigned Vault and saves edits back
 * to it. CreateChildControls builds one ControlMapping per parameter: each reads its current value
 * from the vault and creates a text box or drop-down inside its own placeholder, while
 * ProtocolFactory is a fixed value shown as plain text. Saving runs UpdateVault through
 * Repository.ExecuteTransaction and then reloads the same URL. UpdateVault sets every existing
 * vault parameter to null and writes back each mapped value that is not empty. Vault and ReadOnly
 * must be set before child controls are created, because the mappings read both at that point.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
    public class VaultDetailsAzureBlobVaultParamsControl : IceNetWebControl, INamingContainer
    {
        #region Fields

        /// <summary>
        /// Read while the mappings are built and written on save, so it must be assigned before
        /// CreateChildControls runs.
        /// </summary>
        private IVault _Vault;
        private string _ProtocolFactory;
        /// <summary>
        /// One entry per table row, in display order; UpdateVault reads the posted values from the
        /// same entries.
        /// </summary>
        private List<ControlMapping> _ControlMappings;

        /// <summary>
        /// Read when each input is created (to disable it) and when the table is built (to omit the
        /// save row), so changing it afterwards has no effect on the rendered controls.
        /// </summary>
        public bool ReadOnly = false;

        #endregion Fields

        #region Properties

        public IVault Vault { get => _Vault; set => _Vault = value; }

        #endregion Properties

        #region Methods

        protected override void CreateChildControls()
        {
            _ProtocolFactory = "RaltaDor.IceNet.Cloud.AzureBlob.AzureBlobVaultProtocolFactory,RaltaDor.IceNet.Cloud.AzureBlob";
            _ControlMappings = new List<ControlMapping>();
            // The text constructor takes the value from the literal rather than the vault; its
            // text box is never placed in the table, so on save it still holds this literal and
            // the factory name is always written back.
            _ControlMappings.Add(new ControlMapping(this, "ProtocolFactory", _ProtocolFactory, true));
            _ControlMappings.Add(new ControlMapping(this, "ConnectionString", false));
            _ControlMappings.Add(new ControlMapping(this, "Container", false));
            _ControlMappings.Add(new ControlMapping(this, "KeyPrefix", false));
            _ControlMappings.Add(new ControlMapping(this, "StorageMode", new string[] { "Managed", "Mapped", "Tracked" }, false));
            this.CreateDetailsTable();
        }

        private void CreateDetailsTable()
        {
            var table = new Table();
            if (!this.Width.IsEmpty)
                table.Width = this.Width;
            table.Style[HtmlTextWriterStyle.Margin] = "10pt 0 10pt 0";

            var builder = new TableBuilder(table, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            builder.NewHeaderCell(IceNetTexts.Parameter);
            // The parameter column gets a third of the control width, in the same unit; for
            // example 600px gives 200px.
            builder.CurrentCell.Width = new Unit(this.Width.Value / 3, this.Width.Type);
            builder.NewHeaderCell(IceNetTexts.Value);

            builder.NewRow();
            foreach (var mapping in _ControlMappings)
            {
                builder.NewCell(mapping.parameterName);
                builder.CurrentCell.VerticalAlign = VerticalAlign.Top;
                // Read-only mappings show their text as a literal; the others show the placeholder
                // holding their input control.
                if (mapping.readonlyText == false)
                    builder.NewCell().Controls.Add(mapping.controlContainer);
                else
                    builder.NewCell().Controls.Add(new LiteralControl(mapping.text));
                builder.NewRow();
            }

            if (!ReadOnly)
            {
                builder.NewCell().Controls.Add(new IceNetButton(WebTexts.Save, this.SaveButton_Click));
                builder.NewCell();
            }
            this.Controls.Add(table);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            Repository.ExecuteTransaction(this.UpdateVault);

            // Redirecting to the raw URL reloads the page, so the inputs are rebuilt from the
            // vault's saved values.
            this.Page.Response.Redirect(this.Page.Request.RawUrl);
        }

        private void UpdateVault()
        {
            // remove all parameters
            var parameters = Vault.GetParameters();
            for (var i = 0; i < parameters.Length; i++)
                Vault.SetParameter(parameters[i].Name, null);

            foreach (ControlMapping mapping in _ControlMappings)
            {
                // Text boxes win and are trimmed, so "  logs " is saved as "logs"; the StorageMode
                // mapping has no text box and falls through to the drop-down's SelectedValue.
                string value = (mapping.textbox?.Text?.Trim() ?? mapping.dropdown?.SelectedValue);

                // An empty or all-blank entry is skipped, so that parameter stays null after the
                // clearing loop above.
                if (!string.IsNullOrEmpty(value))
                    Vault.SetParameter(mapping.parameterName, value);
            }

            ConfigUtils.UpdatedConfig(Repository);
        }

        /// <summary>
        /// Ties one vault parameter name to its displayed value and the input control created for
        /// it; its constructors differ in whether the value comes from the vault or the caller, and
        /// in whether a text box or a drop-down is created.
        /// </summary>
        private class ControlMapping
        {
            public string parameterName;
            public string text;
            public bool readonlyText;
            public TextBox textbox;
            public DropDownList dropdown;
            public PlaceHolder controlContainer;
            public VaultDetailsAzureBlobVaultParamsControl instance;

            public ControlMapping(VaultDetailsAzureBlobVaultParamsControl objectInstance, string parameterName, bool readonlyText = false)
            {
                this.parameterName = parameterName;
                this.readonlyText = readonlyText;
                this.instance = objectInstance;
                this.controlContainer = new PlaceHolder();

                // The value is loaded before the text box is created, so the box starts with the
                // vault's current value.
                GetVaultParameterfromVaultValue(objectInstance.Vault);
                CreateTextbox();
            }

            public ControlMapping(VaultDetailsAzureBlobVaultParamsControl objectInstance, string parameterName, string[] pickListValues, bool readonlyText = false)
            {
                this.parameterName = parameterName;
                this.readonlyText = readonlyText;
                this.instance = objectInstance;
                this.controlContainer = new PlaceHolder();

                GetVaultParameterfromVaultValue(objectInstance.Vault);
                CreateDropdown(pickListValues);
            }

            public ControlMapping(VaultDetailsAzureBlobVaultParamsControl objectInstance, string parameterName, string text, bool readonlyText = false)
            {
                this.parameterName = parameterName;
                this.text = text;
                this.readonlyText = readonlyText;
                this.instance = objectInstance;
                this.controlContainer = new PlaceHolder();

                CreateTextbox();
            }

            public ControlMapping(VaultDetailsAzureBlobVaultParamsControl objectInstance, string parameterName, string[] pickListValues, string text, bool readonlyText = false)
            {
                this.parameterName = parameterName;
                this.text = text;
                this.readonlyText = readonlyText;
                this.instance = objectInstance;
                this.controlContainer = new PlaceHolder();

                CreateDropdown(pickListValues);
            }

            public void GetVaultParameterfromVaultValue(IVault vault)
            {
                // Takes the first parameter with this exact name; a null Value becomes "", so the
                // input starts empty.
                text = vault.GetParameters().FirstOrDefault(p => p.Name == parameterName).Value ?? "";
            }

            public void CreateTextbox()
            {
                this.textbox = new TextBox();
                this.textbox.Text = this.text;
                this.textbox.Width = Unit.Percentage(97);
                this.textbox.CssClass = "ice_input";
                this.textbox.Enabled = !instance.ReadOnly;

                this.controlContainer.Controls.Add(textbox);
            }

            public void CreateDropdown(string[] pickListValues)
            {
                this.dropdown = new DropDownList();
                // Each pick-list string becomes an item whose text and value are the same, so
                // preselecting works only when the stored value equals one of these strings.
                this.dropdown.Items.AddRange(pickListValues.Select(value => new ListItem(value)).ToArray());
                this.dropdown.SelectedValue = text;
                this.dropdown.Width = Unit.Percentage(97);
                this.dropdown.CssClass = "ice_input";
                this.dropdown.Enabled = !instance.ReadOnly;

                this.controlContainer.Controls.Add(dropdown);
            }
        }

        #endregion Methods
    }
}
