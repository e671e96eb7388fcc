/*
 * Shows the settings for a file or crypto vault as a fixed list of parameter rows and lets an
 * administrator save them and manage the vault's RSA private key. CreateChildControls sets the
 * protocol factory from the vault type and builds one ParameterRow per parameter. It replaces the
 * PrivateKey row's input with radio options for keeping, generating or uploading a key, then
 * builds the table and a section for downloading the public key. OnSaveClick runs SaveParameters
 * in a repository transaction. That method clears all stored parameters and writes each row back,
 * then redirects. The key download handlers close over the key read when the controls were built.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
    public class VaultDetailsIceVaultParamsControl : RaltaDor.IceNet.Web.UI.IceNetWebControl, System.Web.UI.INamingContainer
    {
        private RaltaDor.IceNet.Core.Database.IVault _vault;

        public RaltaDor.IceNet.Core.Database.IVault Vault
        {
            get
            {
                return _vault;
            }
            set
            {
                _vault = value;
            }
        }

        private string _protocolFactory;

        /// <summary>
        /// When true, all inputs and radio buttons are disabled and the Save button is not added.
        /// </summary>
        public bool ReadOnly;

        /// <summary>
        /// These rows are rendered and saved in order; each row owns its own input box and
        /// placeholder.
        /// </summary>
        private System.Collections.Generic.List<ParameterRow> _rows;

        /// <summary>
        /// Maps "keep", "generate" and "upload" to their radio buttons so SaveParameters can tell
        /// which key option was chosen.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Web.UI.WebControls.RadioButton> _keyOptions;

        private System.Web.UI.WebControls.FileUpload _keyUpload;

        protected override void CreateChildControls()
        {
            // Only file vaults and crypto vaults have a protocol factory here; any other type
            // makes the control fail while it is being built.
            switch (Vault.VaultType)
            {
                case VaultType.FileVault:
                    _protocolFactory = "RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolFactory,RaltaDor.IceNet.Domain";
                    break;
                case VaultType.CryptoVault:
                    _protocolFactory = "RaltaDor.IceNet.Domain.VaultServer.CryptoVaultProtocolFactory,RaltaDor.IceNet.Domain";
                    break;
                default:
                    throw new ApplicationException("Invalid vault type.");
            }

            _keyOptions = new Dictionary<string, RadioButton>();

            _rows = new System.Collections.Generic.List<ParameterRow>();

            // Fixed rows are shown as plain text, but they are still saved from the text box that
            // CreateInput fills with their value.
            _rows.Add(new ParameterRow(
                this, "ProtocolFactory", _protocolFactory, true)
            );
            _rows.Add(new ParameterRow(
                this, "BaseUrl"
            ));
            _rows.Add(new ParameterRow(
                this, "BaseClientUrl"
            ));
            _rows.Add(new ParameterRow(
                this, "AuthorizationMethod", "RSA", true)
            );

            ParameterRow privateKeyRow = new ParameterRow(
                this, "PrivateKey"
            );

            // This runs before the row is added to _rows and replaces the row's text box, so the
            // key itself is never shown in an input.
            this.BuildPrivateKeyCell(privateKeyRow);

            this._rows.Add(privateKeyRow);

            ParameterRow maxRequestSizeRow = new ParameterRow(
                this, "MaxRequestSize"
            );

            // Clearing the width lets the box size itself, which leaves room for the "KB" text
            // added after it in the same placeholder.
            maxRequestSizeRow.InputBox.Width = System.Web.UI.WebControls.Unit.Empty;
            maxRequestSizeRow.InputBox.Style[System.Web.UI.HtmlTextWriterStyle.MarginRight] = "5pt";

            maxRequestSizeRow.Container.Controls.Add(new LiteralControl("KB"));

            this._rows.Add(
                maxRequestSizeRow
            );

            this.BuildTable();
            this.BuildPublicKeySection();
        }

        private void BuildPrivateKeyCell(ParameterRow row)
        {
            // Removes the text box that the ParameterRow constructor added, leaving only the key
            // status and the options.
            row.Container.Controls.Clear();

            VaultParameter[] parameters = Vault.GetParameters();

            string privateKey = parameters.FirstOrDefault(p => p.Name == "PrivateKey").Value;

            if (!string.IsNullOrEmpty(privateKey))
            {
                WebControl assignedLabel = new RaltaDor.IceNet.Web.UI.Controls.IceNetLabel("<assigned> ");

                System.Web.UI.WebControls.LinkButton backupLink = new System.Web.UI.WebControls.LinkButton();
                backupLink.Text = "Backup private key";
                // The handler sends the stored private key as a "<vault name>_AppServer.rsa"
                // attachment.
                backupLink.Click += delegate
                {
                    byte[] fields = System.Text.Encoding.UTF8.GetBytes(privateKey);

                    this.Page.Response.Clear();

                    this.Page.Response.AddHeader("Content-Disposition", RaltaDor.IceNet.Sdk.Utils.HttpUtils.GetContentDispositionHeaderValue("attachment", Vault.Name + "_AppServer.rsa"));
                    // Content-Length is the UTF-8 byte count, not the character count; for
                    // example, a 1,700-character ASCII key gives 1700.
                    this.Page.Response.AddHeader("Content-Length", fields.Length.ToString(CultureInfo.InvariantCulture));
                    this.Page.Response.ContentType = "application/octet-stream";

                    this.Page.Response.OutputStream.Write(fields, 0, fields.Length);
                    // Ending the response stops the page from rendering its normal HTML after the
                    // file bytes.
                    this.Page.Response.End();
                };

                row.Container.Controls.Add(assignedLabel);
                row.Container.Controls.Add(backupLink);

                row.Container.Controls.Add(new LiteralControl("<br />"));
            }
            else
            {
                row.Container.Controls.Add(new LiteralControl("--/--"));

                row.Container.Controls.Add(new LiteralControl("<br />"));
            }

			// The upload box is kept in a field because SaveParameters reads its posted file when
			// the upload option is checked.
			this._keyUpload = new System.Web.UI.WebControls.FileUpload();
			this._keyUpload.CssClass = "ice_input";
            this._keyUpload.Enabled = !this.ReadOnly;

            row.Container.Controls.Add(CreateKeyOption("Keep key", "keep", true));

            row.Container.Controls.Add(CreateKeyOption("Generate new key", "generate"));

            // Keep is the only option checked by default, so saving without choosing another
            // option leaves the key as it is.
            row.Container.Controls.Add(CreateKeyOption("Upload key: ", "upload", false, this._keyUpload));
        }

        private System.Web.UI.WebControls.WebControl CreateKeyOption(string text, string key, bool isChecked = false, System.Web.UI.WebControls.WebControl extraControl = null)
        {
            WebControl container = new WebControl(HtmlTextWriterTag.Div);

            System.Web.UI.WebControls.RadioButton radioButton = new System.Web.UI.WebControls.RadioButton();
            radioButton.CssClass = "ice_input";
            radioButton.Text = text;
            radioButton.Enabled = !this.ReadOnly;
			// Adding Vault.Id keeps IDs and the radio group unique per vault, so the three options
			// of one vault form a single exclusive group.
			radioButton.ID = "radiobutton_" + key + Vault.Id;
			radioButton.GroupName = "radiobuttons_" + Vault.Id;
            radioButton.Checked = isChecked;
            // Adding to the dictionary throws on a repeated key, so each option key may be created
            // only once per build.
            this._keyOptions.Add(key, radioButton);
            container.Controls.Add(radioButton);

            if (extraControl != null)
            {
                container.Controls.Add(extraControl);
            }

            return container;
        }

        private void BuildTable()
        {
            System.Web.UI.WebControls.Table table = new System.Web.UI.WebControls.Table();

            if (!this.Width.IsEmpty)
            {
                table.Width = this.Width;
            }

            table.Style[System.Web.UI.HtmlTextWriterStyle.Margin] = "10pt 0 10pt 0";

            TableBuilder builder = new TableBuilder(table, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            builder.NewHeaderCell(RaltaDor.IceNet.Sdk.IceNetTexts.Parameter);

            // The name column takes a third of the control width; for example, 600px gives 200px.
            builder.CurrentCell.Width = new System.Web.UI.WebControls.Unit(this.Width.Value / 3.0, this.Width.Type);

            builder.NewHeaderCell(RaltaDor.IceNet.Sdk.IceNetTexts.Value);

            builder.NewRow();

            foreach (var row in this._rows)
            {

                builder.NewCell(row.Name);
                builder.CurrentCell.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;

                // Editable rows show their placeholder, which holds the text box or key options,
                // while fixed rows show only their value as text.
                if (!row.IsFixed)
                {
                    builder.NewCell().Controls.Add(row.Container);
                }
                else
                {
                    builder.NewCell().Controls.Add(new LiteralControl(row.Value));
                }

                builder.NewRow();
            }

            if (!this.ReadOnly)
            {
                builder.NewCell().Controls.Add(new RaltaDor.IceNet.Web.UI.Controls.IceNetButton(WebTexts.Save, OnSaveClick));

                builder.NewCell();
            }

            this.Controls.Add(table);
        }

        private void BuildPublicKeySection()
        {
            System.Web.UI.WebControls.WebControl section = new WebControl(HtmlTextWriterTag.Div);

            System.Web.UI.WebControls.WebControl title = new WebControl(HtmlTextWriterTag.P);
            title.CssClass = "ice_text_smalltitle";

            title.Controls.Add(new LiteralControl("IceVault service public key"));

            section.Controls.Add(title);

            System.Web.UI.WebControls.WebControl description = new WebControl(HtmlTextWriterTag.P);

            description.Controls.Add(new LiteralControl("For the ice.NET vault server a public key is required that matches the currently installed private key for the ice.NET application server. This key is used to verify authorization tickets on the ice.NET vault service. The public key file must be installed on the ice.NET vault server. "));

            section.Controls.Add(description);

            System.Web.UI.WebControls.WebControl downloadHint = new WebControl(HtmlTextWriterTag.P);

            downloadHint.Controls.Add(new LiteralControl("If a private key is assigned (generated or uploaded), the corresponding public key can be downloaded here. "));

            section.Controls.Add(downloadHint);

            VaultParameter[] parameters = Vault.GetParameters();

            // The download button appears only when a key is already stored; the public key is
            // derived from it when the button is clicked.
            string privateKey = parameters.FirstOrDefault(p => p.Name == "PrivateKey").Value;

            if (!string.IsNullOrEmpty(privateKey))
            {
                RaltaDor.IceNet.Web.UI.Controls.IceNetButton publicKeyButton = new RaltaDor.IceNet.Web.UI.Controls.IceNetButton("Public key", delegate {

                    byte[] fields = System.Text.Encoding.UTF8.GetBytes(RaltaDor.IceNet.Sdk.Utils.SecurityUtils.RsaGetPublicKey(privateKey));

                    this.Page.Response.Clear();

                    this.Page.Response.AddHeader("Content-Disposition", RaltaDor.IceNet.Sdk.Utils.HttpUtils.GetContentDispositionHeaderValue("attachment", Vault.Name + "_VaultServer.rsapub"));
                    this.Page.Response.AddHeader("Content-Length", fields.Length.ToString(CultureInfo.InvariantCulture));
                    this.Page.Response.ContentType = "application/octet-stream";

                    this.Page.Response.OutputStream.Write(fields, 0, fields.Length);
                    this.Page.Response.End();
                });

                section.Controls.Add(publicKeyButton);
            }

            this.Controls.Add(section);
        }

        private void OnSaveClick(object sender, System.EventArgs e)
        {
            Repository.ExecuteTransaction(this.SaveParameters);

            this.Page.Response.Redirect(this.Page.Request.RawUrl);
        }

        private void SaveParameters()
        {
            RaltaDor.IceNet.Core.Database.VaultParameter[] parameters = Vault.GetParameters();

            // Clearing every stored parameter first means anything not rewritten below, such as a
            // blank row, is removed.
            for (int i = 0; i < parameters.Length; i++)
            {
                Vault.SetParameter(parameters[i].Name, null);
            }

            foreach (var row in this._rows)
            {

                if (row.Name == "PrivateKey")
                {

                    string privateKey = "";

                    // Keep writes back the value that LoadValue read from the vault, not anything
                    // posted by the browser.
                    if (this._keyOptions["keep"].Checked)
                    {
                        privateKey = row.Value;
                    }
                    else if (this._keyOptions["generate"].Checked)
                    {
                        // Generates a new 2048-bit key; the public key download then changes to
                        // match it after the redirect.
                        privateKey = RaltaDor.IceNet.Sdk.Utils.SecurityUtils.RsaCreatePrivateKey(2048);
                    }
                    else if (_keyOptions["upload"].Checked)
                    {
                        if (this._keyUpload.HasFile)
                        {
                            using (StreamReader reader = new StreamReader(_keyUpload.FileContent))
                            {
                                privateKey = reader.ReadToEnd();
                            }
                        }
                        else
                        {
                            // Choosing Upload without selecting a file aborts the save with an
                            // error, not a silent skip.
                            throw new ApplicationException("Option [Upload key] requires that a Private Key file is selected.");
                        }
                    }

					if (!string.IsNullOrEmpty(privateKey))
                    {
                        // Deriving the public key is used as a check; any failure is reported as
                        // an invalid private key, with the cause kept as the inner exception.
                        try
                        {
                            RaltaDor.IceNet.Sdk.Utils.SecurityUtils.RsaGetPublicKey(privateKey);
                        }
                        catch (System.Exception ex)
                        {
                            throw new ApplicationException("The private key is not valid.", ex);
                        }

                        // An empty key, for example keep with no key stored, is not written, so
                        // the vault is left with no private key.
                        Vault.SetParameter(row.Name, privateKey);
                    }
                }
                else
                {
                    // For fixed rows this text is the value set in CreateInput, so ProtocolFactory
                    // and "RSA" are written back on every save.
                    string value = row.InputBox.Text.Trim();

                    if (!string.IsNullOrEmpty(value))
                    {
                        Vault.SetParameter(row.Name, value);
                    }
                }
            }

            RaltaDor.IceNet.Sdk.Utils.ConfigUtils.UpdatedConfig(Repository);
        }

        private class ParameterRow
        {
            public string Name;

            public string Value;

            public bool IsFixed;

            public TextBox InputBox;

            public PlaceHolder Container;

            public VaultDetailsIceVaultParamsControl Owner;

            /// <summary>
            /// This constructor loads the current value from the vault, so a missing parameter
            /// starts as an empty box.
            /// </summary>
            public ParameterRow(VaultDetailsIceVaultParamsControl owner, string name, bool isFixed = false)
            {
                this.Name = name;
                this.IsFixed = isFixed;
                this.Owner = owner;

                this.Container = new PlaceHolder();

                this.LoadValue(owner.Vault);
                this.CreateInput();
            }

            /// <summary>
            /// This constructor takes the given value as is and never reads the vault; it is used
            /// for the fixed rows.
            /// </summary>
            public ParameterRow(VaultDetailsIceVaultParamsControl owner, string name, string value, bool isFixed = false)
            {
                this.Name = name;
                this.Value = value;
                this.IsFixed = isFixed;
                this.Owner = owner;

                this.Container = new PlaceHolder();

                this.CreateInput();
            }

            public void LoadValue(RaltaDor.IceNet.Core.Database.IVault vault)
            {
                // A parameter that is stored with a null value is shown as "".
                this.Value = vault.GetParameters().FirstOrDefault(
                    p => p.Name == this.Name
                ).Value ?? "";
            }

            public void CreateInput()
            {
                this.InputBox = new System.Web.UI.WebControls.TextBox();

                this.InputBox.Text = this.Value;
                this.InputBox.Width = System.Web.UI.WebControls.Unit.Percentage(97);
				this.InputBox.CssClass = "ice_input";
                // The box is created disabled when the owner is read-only, because the owner's
                // ReadOnly flag is read at construction time.
                this.InputBox.Enabled = !this.Owner.ReadOnly;

                this.Container.Controls.Add(this.InputBox);
            }
        }
    }
}
