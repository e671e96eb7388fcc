/*
 * Shows a vault's general properties (id, name, display name, description, type) in a table and,
 * for an existing vault that is not a database vault, a protocol selector that hosts the matching
 * parameter sub-control. CreateChildControls builds the details table first and then the protocol
 * section, wrapped by AddPanel. The save button gets no click handler here; it is exposed through
 * SubmitButton. The caller then uses SaveVault to copy the edited text back to an existing Vault,
 * or CreateVault to add a new vault of the chosen type. The protocol shown is inferred from the
 * vault's parameters unless the "vt" query value overrides it. Changing the radio selection
 * redirects with that value set.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	public class VaultDetailsControl : IceNetWebControl, INamingContainer
	{
		private RadioButtonList protocolselection;
		private IceNetTextBox namefield;
		private IceNetTextBox displayNamefield;
		private IceNetTextBox descriptionfield;
		private DropDownList vaultTypefield;
		private IceNetButton saveButton;
		/// <summary>
		/// When true, AddPanel wraps sections in a TogglePanel instead of a plain titled div.
		/// </summary>
		private bool _UseTogglePanels = false;

		public bool ReadOnly = false;

		private IVault _Vault;

        #region Properties

		public bool UseTogglePanels { get => _UseTogglePanels; set => _UseTogglePanels = value; }
		public IVault Vault { get => _Vault; set => _Vault = value; }
        public IceNetButton SubmitButton { get => saveButton; set => saveButton = value; }

        #endregion Properties

        #region Constructors

        public VaultDetailsControl()
		{
			// Created in the constructor rather than in CreateChildControls, so SubmitButton can
			// be wired before the child controls exist.
			this.saveButton = new IceNetButton();
			this.saveButton.Text = WebTexts.Save;
			this.UseTogglePanels = false;
            this.ReadOnly = false;
		}

		public VaultDetailsControl(IVault vault): this()
			=> this.Vault = vault;
		
		public VaultDetailsControl(string name) : this()
		{
            // Looks the vault up by name through Repository during construction; an unknown name
            // throws ApplicationException instead of leaving Vault null.
            if (!this.Repository.TryGetVaultByName(name, out var vault))
                throw new ApplicationException($"VaultDetailsControl can't load vault from repository [name={name}]");

			this.Vault = vault;
		}

        #endregion Constructors

        #region Methods

        protected override void CreateChildControls()
		{
			this.BuildDetailsTable();

			var container = new WebControl(HtmlTextWriterTag.Div);
			// A null Vault (new vault) or a database vault gets no protocol section.
			if (this.Vault != null && this.Vault.VaultType != VaultType.DatabaseVault)
			{
				this.BuildFileVaultProtocol(container);
				this.Controls.Add(AddPanel(container, IceNetTexts.VaultProtocol));
			}
		}

		/// <summary>
		/// Copies only name, display name and description; type and parameters are left as they
		/// are. The text fields exist only after BuildDetailsTable has run.
		/// </summary>
		public void SaveVault()
        {
			Vault.Name = namefield.Text;
			Vault.DisplayName = displayNamefield.Text;
			Vault.Description = descriptionfield.Text;
		}

		public IVault CreateVault()
		{
			// The selected drop-down value is matched against each enum name; if none matches, the
			// type stays DatabaseVault. For example, a selected "FileVault" yields
			// VaultType.FileVault.
			var values = Enum.GetValues(typeof(VaultType)).Cast<VaultType>();
			var vaultType = VaultType.DatabaseVault;
			foreach (var value in values)
			{
				if (vaultTypefield.SelectedValue == value.ToString())
					vaultType = value;
			}

			var vault = Repository.CreateVault(namefield.Text, displayNamefield.Text, descriptionfield.Text, vaultType);

			ConfigUtils.UpdatedConfig(Repository);

			return vault;
		}

		protected void BuildDetailsTable()
		{
			var detailstable = new Table();
			if (!this.Width.IsEmpty)
				detailstable.Width = this.Width;

			namefield = new IceNetTextBox();
			displayNamefield = new IceNetTextBox();
			descriptionfield = new IceNetTextBox();
			vaultTypefield = new DropDownList();

			// IDs and validation groups are suffixed with the vault id, or "newvault", so several
			// instances on one page stay distinct. The validators below refer to these IDs, so
			// they must be set before the validators are created.
			var vaultId = (this.Vault != null ? this.Vault.Id : "newvault");
			namefield.Width = Unit.Percentage(100);
			namefield.ID = "vaultname_" + vaultId;
			displayNamefield.Width = Unit.Percentage(100);
			displayNamefield.ID = "vaultdisplayname_" + vaultId;
			descriptionfield.Width = Unit.Percentage(100);
			descriptionfield.TextMode = TextBoxMode.MultiLine;
			descriptionfield.ID = "vaultdescription_" + vaultId;
			vaultTypefield.Width = Unit.Percentage(100);
			vaultTypefield.ID = "vaulttype_" + vaultId;
			vaultTypefield.CssClass = "ice_input";

			// Item text and value are both the enum name, which is what CreateVault compares
			// against.
			foreach (var value in Enum.GetValues(typeof(VaultType)).Cast<VaultType>())
            {
				vaultTypefield.Items.Add(new ListItem(value.ToString(), value.ToString()));
			}

			this.namefield.Enabled = !ReadOnly;
			this.displayNamefield.Enabled = !ReadOnly;
			this.descriptionfield.Enabled = !ReadOnly;
			this.vaultTypefield.Enabled = !ReadOnly;

			if (this.Vault != null)
			{
				namefield.Text = this.Vault.Name;
				displayNamefield.Text = this.Vault.DisplayName;
				descriptionfield.Text = this.Vault.Description;
			}

			var builder = new TableBuilder(detailstable, this.Page.Request.RawUrl, null);
			var style = new TableItemStyle();
			style.CssClass = "ice_details";
			style.VerticalAlign = VerticalAlign.Top;
			builder.TableCellStyle = style;

			builder.NewCell(IceNetTexts.Id);
			builder.NewCell(this.Vault != null ? this.Vault.Id : "");
			builder.NewRow();
			builder.NewCell(IceNetTexts.Name);
			builder.NewCell().Controls.Add(namefield);
			builder.CurrentCell.Controls.Add(CreateRequiredFieldValidator(IceNetTexts.Name, namefield));
			builder.NewRow();
			builder.NewCell(IceNetTexts.DisplayName);
			builder.NewCell().Controls.Add(displayNamefield);
			builder.CurrentCell.Controls.Add(CreateRequiredFieldValidator(IceNetTexts.DisplayName, displayNamefield));
			builder.NewRow();
			builder.NewCell(IceNetTexts.Description);
			builder.NewCell().Controls.Add(descriptionfield);
			builder.NewRow();
			builder.NewCell(IceNetTexts.VaultType);
			// An existing vault's type is shown as plain text and cannot be changed; the drop-down
			// appears only for a new vault.
			if (this.Vault != null)
				builder.NewCell(this.Vault.VaultType.ToString());
			else
				builder.NewCell().Controls.Add(vaultTypefield);
			builder.NewRow();

			if (!this.ReadOnly)
			{
				builder.NewCell().Controls.Add(this.saveButton);
				builder.NewCell();
				builder.NewRow();
			}

			this.Controls.Add(detailstable);
		}

		protected void BuildFileVaultProtocol(WebControl container)
		{
			protocolselection = new RadioButtonList();
			// AutoPostBack posts back as soon as the selection changes, so the handler below can
			// redirect.
			protocolselection.AutoPostBack = true;
			protocolselection.ControlStyle.CssClass = "ice_input";
			protocolselection.RepeatDirection = RepeatDirection.Horizontal;
			protocolselection.RepeatLayout = RepeatLayout.Table;
			protocolselection.SelectedIndexChanged += new System.EventHandler(this.protocolselection_SelectedIndexChanged);

			protocolselection.Items.Add(new ListItem("No Configuration", "without"));
			protocolselection.Items.Add(new ListItem("Simple FileVault", "simple"));
			protocolselection.Items.Add(new ListItem("Ice Vault", "ice"));
			protocolselection.Items.Add(new ListItem("Crypto Vault", "crypto"));
			protocolselection.Items.Add(new ListItem("S3 Vault", "awss3"));
			protocolselection.Items.Add(new ListItem("Azure Blob Vault", "azureBlob"));
			protocolselection.Items.Add(new ListItem("Custom Vault", "custom"));

			container.Controls.Add(this.protocolselection);

			var container2 = new WebControl(HtmlTextWriterTag.Div);
			if (this.Vault != null && this.Vault.VaultType != VaultType.DatabaseVault)
			{
				// Crypto vaults cannot switch to the simple or ice protocols; any other vault type
				// cannot switch to crypto.
				if (Vault.VaultType == VaultType.CryptoVault)
				{
					protocolselection.Items.FindByValue("simple").Enabled = false;
					protocolselection.Items.FindByValue("ice").Enabled = false;
				}
				else
					protocolselection.Items.FindByValue("crypto").Enabled = false;

				var parameters = Vault.GetParameters();
				// Null when the vault has no ProtocolFactory parameter.
				var protocolFactory = parameters.Any(p => p.Name == "ProtocolFactory") ? parameters.First(p => p.Name == "ProtocolFactory").Value : null;
				// The checks run in order: known factory names map to their keys; a FileVault with
				// no factory but a BasePath gives "simple"; any other non-empty factory gives
				// "custom"; otherwise it stays "without".
				var param = "without";
				if (this.Vault.VaultType == VaultType.FileVault && protocolFactory == "RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolFactory,RaltaDor.IceNet.Domain")
					param = "ice";
				else if (this.Vault.VaultType == VaultType.CryptoVault && protocolFactory == "RaltaDor.IceNet.Domain.VaultServer.CryptoVaultProtocolFactory,RaltaDor.IceNet.Domain")
					param = "crypto";
				else if (this.Vault.VaultType == VaultType.FileVault && protocolFactory == "RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory,RaltaDor.IceNet.Cloud.AwsS3")
					param = "awss3";
				else if (this.Vault.VaultType == VaultType.FileVault && protocolFactory == "RaltaDor.IceNet.Cloud.AzureBlob.AzureBlobVaultProtocolFactory,RaltaDor.IceNet.Cloud.AzureBlob")
					param = "azureBlob";
				else if (this.Vault.VaultType == VaultType.FileVault && protocolFactory == null && 
					parameters.Any(p => p.Name == "BasePath"))
					param = "simple";
				else if (!String.IsNullOrEmpty(protocolFactory))
					param = "custom";
				// A non-empty "vt" request value overrides the detected protocol; this is how a
				// radio change survives the redirect.
				param = String.IsNullOrEmpty(this.Page.Request["vt"]) ? param : this.Page.Request["vt"];

				this.protocolselection.SelectedValue = param;
			
				// Each key adds one sub-control that gets this control's Vault, Width and
				// ReadOnly, so the sub-control edits the same vault.
				if (param == "without")
				{
					var ctl = new VaultDetailsWithoutParamsControl();
					ctl.Vault = Vault;
					ctl.Width = Width;
					ctl.ReadOnly = this.ReadOnly;
					container2.Controls.Add(ctl);
				}
				else if (param == "simple")
				{
					var ctl = new VaultDetailsSimpleFileVaultParamsControl();
					ctl.Vault = Vault;
					ctl.Width = Width;
					ctl.ReadOnly = this.ReadOnly;
					container2.Controls.Add(ctl);
				}
				else if (param == "ice")
                {
					var ctl = new VaultDetailsIceVaultParamsControl();
					ctl.Vault = Vault;
					ctl.Width = Width;
					ctl.ReadOnly = this.ReadOnly;
					container2.Controls.Add(ctl);
				}
				else if (param == "crypto")
				{
					var ctl = new VaultDetailsIceVaultParamsControl();
					ctl.Vault = Vault;
					ctl.Width = Width;
					ctl.ReadOnly = this.ReadOnly;
					container2.Controls.Add(ctl);
				}
				else if (param == "awss3")
                {
					var ctl = new VaultDetailsS3VaultParamsControl();
					ctl.Vault = Vault;
					ctl.Width = Width;
					ctl.ReadOnly = this.ReadOnly;
					container2.Controls.Add(ctl);
				}
				else if (param == "azureBlob")
				{
					var ctl = new VaultDetailsAzureBlobVaultParamsControl();
					ctl.Vault = Vault;
					ctl.Width = Width;
					ctl.ReadOnly = this.ReadOnly;
					container2.Controls.Add(ctl);
				}
				else if (param == "custom")
                {
					var ctl = new VaultDetailsCustomVaultParamsControl();
					ctl.Vault = Vault;
					ctl.Width = Width;
					ctl.ReadOnly = this.ReadOnly;
					container2.Controls.Add(ctl);
				}
			}
			if (this.Vault != null)
				container.Controls.Add(container2);
		}

		private void protocolselection_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reloads the page with vt set to the chosen key, for example vt=awss3, and the next
			// build shows that protocol's sub-control.
			this.Page.Response.Redirect(UrlUtils.GetUrlWithParam(this.Page.Request, "vt", protocolselection.SelectedValue));
		}

		protected RequiredFieldValidator CreateRequiredFieldValidator(string name, WebControl control)
		{
			// Checks on the server only (no client script). The group is keyed by vault id so that
			// it matches the IDs set in BuildDetailsTable.
			return new RequiredFieldValidator
			{
				CssClass = "ice_text_error",
				Display = ValidatorDisplay.Dynamic,
				EnableClientScript = false,
				ErrorMessage = WebTexts.InvalidAttributeValue + ": " + name,
				ValidationGroup = "vaultdetails_" + (this.Vault != null ? this.Vault.Id : "newvault"),
				ControlToValidate = control.ID
			};
		}

		protected WebControl AddPanel(WebControl control, string name)
		{
			// Without toggle panels, the section is a div with a line break, a subtitle label for
			// the name, another break and then the content.
			if (UseTogglePanels)
				return new TogglePanel(control, name);
			else
				return new WebControl(HtmlTextWriterTag.Div)
				{
					Controls =
					{
						new LiteralControl("<br />"),
						new IceNetLabel(name, IceNetStyleClass.SubTitle),
						new LiteralControl("<br />"),
						control
					}
				};
		}

		#endregion Methods
	}
}
