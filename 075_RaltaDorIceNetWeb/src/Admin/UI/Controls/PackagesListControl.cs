/*
 * Lists every package known to the repository in a three-column table of name, description and
 * version, sorted by package name before rendering.
 */
namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Web.UI;

	/// <summary>
	/// Description for PackagesListControl.
	/// </summary>
	public class PackagesListControl : IceNetWebControl, INamingContainer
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
			var table = new Table();
			if (!this.Width.IsEmpty)
			{
				table.Width = this.Width;
			}

			var builder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
			builder.NewHeaderCell("Package Name");
			builder.NewHeaderCell("Description");
			builder.NewHeaderCell("Version");
			// The explicit cast to Core.Model.IRepository reaches GetPackages, and it throws
			// InvalidCastException if the repository does not implement that interface.
			Core.Model.IPackage[] packages = ((Core.Model.IRepository)Repository).GetPackages();
			// String.CompareTo compares by the current culture's rules, so the order follows that
			// culture rather than raw character codes.
			Array.Sort(packages, static (x, y) => x.Name.CompareTo(y.Name));

			foreach (var package in packages)
			{
				builder.NewRow();
				builder.NewCell(package.Name);
				builder.NewCell(package.Description);
				builder.NewCell(package.Version);
			}
			this.Controls.Add(table);
		}
	}
}
