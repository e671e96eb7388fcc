/*
 * Renders a vault's parameters as an editable two-column name/value table and writes the edited
 * set back to the vault. CreateChildControls reads the stored parameters, splits off
 * ProtocolFactory into its own row, and has BuildTable create one text box pair per remaining
 * parameter plus a number of blank pairs. On a Save click, SaveParameters clears every stored
 * parameter and rewrites them from those text boxes inside Repository.ExecuteTransaction. The page
 * is then redirected to its own URL. Both lists of boxes are built in the same order, so a name
 * box and its value box share an index.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	public class VaultDetailsCustomVaultParamsControl : RaltaDor.IceNet.Web.UI.IceNetWebControl, System.Web.UI.INamingContainer
	{
		private RaltaDor.IceNet.Core.Database.IVault _vault;

		public RaltaDor.IceNet.Core.Database.IVault Vault
		{
			get {
				return _vault;
			}
			set {
				_vault = value;
			}
		}

		private string _protocolFactory;

		private System.Web.UI.WebControls.TextBox _protocolFactoryTextBox;

		private RaltaDor.IceNet.Core.Database.VaultParameter[] _otherParameters;

		private System.Collections.Generic.List<System.Web.UI.WebControls.TextBox> _nameTextBoxes;

		private System.Collections.Generic.List<System.Web.UI.WebControls.TextBox> _valueTextBoxes;

		protected override void CreateChildControls()
		{
			RaltaDor.IceNet.Core.Database.VaultParameter[] parameters = Vault.GetParameters();

			_nameTextBoxes = new System.Collections.Generic.List<System.Web.UI.WebControls.TextBox>();
			_valueTextBoxes = new System.Collections.Generic.List<System.Web.UI.WebControls.TextBox>();

			// ProtocolFactory is pulled out so it gets a row with a fixed label; a null stored
			// value shows as an empty box.
			_protocolFactory = parameters.FirstOrDefault(p => p.Name == "ProtocolFactory").Value ?? "";

			// Every other parameter keeps its stored order and becomes a pair of editable name and
			// value boxes.
			_otherParameters = new System.Collections.Generic.List<RaltaDor.IceNet.Core.Database.VaultParameter>(parameters.Where(p => p.Name != "ProtocolFactory")).ToArray();

			BuildTable();
		}

		/// <summary>
		/// The number of blank name/value pairs offered for new parameters; only used when ReadOnly
		/// is false, and 0 offers none.
		/// </summary>
		public int CreateNewFields = 5;

		private void BuildTable()
		{
			System.Web.UI.WebControls.Table table = new System.Web.UI.WebControls.Table();

			if (!this.Width.IsEmpty) {
				table.Width = this.Width;
			}

			table.Style[System.Web.UI.HtmlTextWriterStyle.Margin] = "10pt 0 10pt 0";

			TableBuilder builder = new TableBuilder(table, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

			builder.NewHeaderCell(IceNetTexts.Parameter);

			// The Parameter column gets a third of the control width, for example 600px gives a
			// 200px column.
			builder.CurrentCell.Width = new System.Web.UI.WebControls.Unit(this.Width.Value / 3.0, this.Width.Type);

			builder.NewHeaderCell(IceNetTexts.Value);

			builder.NewRow();

			this._protocolFactoryTextBox = new System.Web.UI.WebControls.TextBox();

			this._protocolFactoryTextBox.Text = _protocolFactory;
			this._protocolFactoryTextBox.CssClass = "ice_input";
			this._protocolFactoryTextBox.Width = System.Web.UI.WebControls.Unit.Percentage(97);
            this._protocolFactoryTextBox.Enabled = !ReadOnly;

			builder.NewCell("ProtocolFactory");

			builder.NewCell().Controls.Add(this._protocolFactoryTextBox);

			builder.NewRow();

			foreach (var fields in _otherParameters) {
				System.Web.UI.WebControls.TextBox nameBox = new System.Web.UI.WebControls.TextBox();

				nameBox.Text = fields.Name ?? "";
				nameBox.CssClass = "ice_input";
				nameBox.Width = System.Web.UI.WebControls.Unit.Percentage(97);
				nameBox.Enabled = !ReadOnly;

				_nameTextBoxes.Add(nameBox);

				System.Web.UI.WebControls.TextBox valueBox = new TextBox();

				valueBox.Text = fields.Value ?? "";
				valueBox.CssClass = "ice_input";
				valueBox.Width = System.Web.UI.WebControls.Unit.Percentage(97);
                valueBox.Enabled = !ReadOnly;

                // Request validation is turned off for the PrivateKey value box, so ASP.NET does
                // not reject a posted key because of its characters.
                if (fields.Name == "PrivateKey")
                {
                    valueBox.ValidateRequestMode = ValidateRequestMode.Disabled;
                }
				_valueTextBoxes.Add(valueBox);

				builder.NewCell().Controls.Add(nameBox);

				builder.NewCell().Controls.Add(valueBox);

				builder.NewRow();
			}

            if (!ReadOnly)
            {

                // The blank pairs are appended to the same two lists, so SaveParameters treats
                // them like existing parameters.
                for (int i = 0; i < CreateNewFields; i++)
                {
                    System.Web.UI.WebControls.TextBox newNameBox = new System.Web.UI.WebControls.TextBox();

                    newNameBox.Text = "";
                    newNameBox.CssClass = "ice_input";
                    newNameBox.Width = System.Web.UI.WebControls.Unit.Percentage(97);

                    _nameTextBoxes.Add(newNameBox);

                    System.Web.UI.WebControls.TextBox newValueBox = new TextBox();

                    newValueBox.Text = "";
                    newValueBox.CssClass = "ice_input";
                    newValueBox.Width = System.Web.UI.WebControls.Unit.Percentage(97);

                    _valueTextBoxes.Add(newValueBox);

                    builder.NewCell().Controls.Add(newNameBox);

                    builder.NewCell().Controls.Add(newValueBox);

                    builder.NewRow();
                }

                builder.NewCell().Controls.Add(new RaltaDor.IceNet.Web.UI.Controls.IceNetButton(WebTexts.Save, OnSaveClick));

                builder.NewCell();
            }

			this.Controls.Add(table);
		}

		private void SaveParameters()
		{
			RaltaDor.IceNet.Core.Database.VaultParameter[] parameters = Vault.GetParameters();

			// Every stored parameter is set to null first, so a parameter whose row was emptied or
			// renamed does not survive the save.
			for (int i = 0; i < parameters.Length; i++) {
				Vault.SetParameter(parameters[i].Name, null);
			}

			Vault.SetParameter("ProtocolFactory", _protocolFactoryTextBox.Text.Trim());


			// Names and values are read by the same index, because BuildTable always adds a name
			// box and its value box together.
			for (int cc = 0; cc < _nameTextBoxes.Count; cc++) {
				string name = _nameTextBoxes[cc].Text.Trim();
				string value = _valueTextBoxes[cc].Text.Trim();

				// A pair is written only if both fields are non-blank after trimming, so a
				// parameter with a value of "" or "  " is dropped.
				if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value)) {
					Vault.SetParameter(name, value);
				}
			}

			ConfigUtils.UpdatedConfig(Repository);
		}

		private void OnSaveClick(object sender, System.EventArgs e)
		{
			Repository.ExecuteTransaction(this.SaveParameters);

			// Redirecting to the same URL reloads the page, so the table is rebuilt from the saved
			// parameters and not from the posted form.
			this.Page.Response.Redirect(this.Page.Request.RawUrl);
		}

        /// <summary>
        /// When true, all boxes are disabled, and the blank rows and the Save button are left out.
        /// </summary>
        public bool ReadOnly;
	}
}
