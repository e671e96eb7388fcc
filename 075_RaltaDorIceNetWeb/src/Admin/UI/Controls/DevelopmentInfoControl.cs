namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	using System.Collections;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Web.UI;

	/// <summary>
	/// Class displays keys and values of the application cache.
	/// </summary>
	public class DevelopmentInfoControl : IceNetWebControl, INamingContainer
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
			builder.NewHeaderCell("Index");
			builder.NewHeaderCell("Key");
			builder.NewHeaderCell("Value");

			var i = 0;
			// Cache enumeration reflects the cache at the moment of reading; entries may expire or
			// change while the loop runs.
			foreach (DictionaryEntry entry in this.Context.Cache)
			{
				// The check runs before the row is added, so up to 2001 entries (index 0 to 2000)
				// are shown.
				if (i > 2000) break;
				builder.NewRow();
				builder.NewCell(i.ToString());
				builder.NewCell((entry.Key != null) ? entry.Key.ToString() : "");
				// Each value is shown through its ToString output, which for most types is only
				// the type name.
				builder.NewCell((entry.Value != null) ? entry.Value.ToString() : "");
				i++;
			}
			this.Controls.Add(table);
		}
	}
}
