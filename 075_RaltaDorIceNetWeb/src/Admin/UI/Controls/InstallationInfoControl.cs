/*
 * Shows an installation summary table with the application's physical directory, the license
 * content, the configured license path and the licensing status text. Each row comes from one
 * helper call, and the finished table is then added to the control.
 */
namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	using System.IO;
	using System.Web;
	using System.Xml;
	using RaltaDor.IceNet.Sdk;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Web.UI;

	/// <summary>
	/// Class InstallationInfoControl
	/// </summary>
	public class InstallationInfoControl : IceNetWebControl, System.Web.UI.INamingContainer
	{
		/// <summary>
		/// Renders the contents of the control to the specified writer for display at design time.
		/// </summary>
		protected override void CreateChildControls()
		{
			this.CreateChildControlsInternal();
		}

		private void CreateChildControlsInternal()
		{
			var table = new System.Web.UI.WebControls.Table();
			if (!this.Width.IsEmpty)
			{
				table.Width = this.Width;
			}

			var builder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
			builder.NewHeaderCell("Property");
			builder.NewHeaderCell("Value");
			// MapPath of "~/." resolves the application root to its physical folder on the server.
			this.AddRow(builder, "Application Directory", HttpContext.Current.Server.MapPath("~/."));
			this.AddRow(builder, "ice.NET License", this.GetLicenseInfo(IceNetConfig.Settings.LicensePath));
			this.AddRow(builder, "License Path", IceNetConfig.Settings.LicensePath);
			this.AddRow(builder, "Licensing Status", this.GetLicensingStatus());
			this.Controls.Add(table);
		}

		private void AddRow(TableBuilder builder, string property, string value)
		{
			builder.NewRow();
			builder.NewCell(property);
			builder.NewCell(value);
		}

		/// <summary>
		/// The prefixes are tested in order. A built-in or inline base64 license yields only a
		/// short label, a path to an existing file yields the XML of its License/Content node, and
		/// anything else yields a not-found message.
		/// </summary>
		private string GetLicenseInfo(string licensePath)
		{
			if (licensePath.StartsWith("builtinlicense://"))
			{
				return Html("Built-in license");
			}
			else if (licensePath.StartsWith("data:text/xml;base64,"))
			{
				return Html("Base64 license");
			}
			else if (File.Exists(licensePath))
			{
				var doc = new XmlDocument();
				// With no resolver, Load does not fetch external resources that the file
				// references, and PreserveWhitespace keeps the content's original spacing in the
				// returned OuterXml.
				doc.XmlResolver = null;
				doc.PreserveWhitespace = true;
				doc.Load(licensePath);
				return doc.SelectSingleNode("License/Content").OuterXml;
			}
			return "License file not found";
		}

		private string GetLicensingStatus()
		{
			return LicensingUtils.GetLicensingStatus(Repository).LicensingStatusText;
		}
	}
}
