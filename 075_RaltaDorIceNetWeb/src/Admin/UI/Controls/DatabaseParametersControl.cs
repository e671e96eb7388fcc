/*
 * Builds a two-column table of database parameter names and values read from the repository, then
 * adds it to the control. If reading the parameters throws, the error message becomes a final row
 * instead of failing the page.
 */
namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Web.UI;

	/// <summary>
	/// Class DatabaseParametersControl
	/// </summary>
	public class DatabaseParametersControl : IceNetWebControl, INamingContainer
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
			builder.NewRow();
			builder.NewHeaderCell(Sdk.IceNetTexts.Parameter);
			builder.NewHeaderCell(Sdk.IceNetTexts.Value);
			// Rows written before a failure stay in the table and the exception row is appended
			// after them, so a partial list can come before it.
			try
			{
				foreach (KeyValuePair<string, string> pair in Repository.GetDatabaseParameters())
				{
					builder.NewRow();
					builder.NewCell(pair.Key);
					builder.NewCell(pair.Value);
				}
			}
			catch (Exception exception)
			{
				builder.NewRow();
				builder.NewCell("Exception");
				builder.NewCell(exception.Message);
			}
			this.Controls.Add(table);
		}
	}
}
