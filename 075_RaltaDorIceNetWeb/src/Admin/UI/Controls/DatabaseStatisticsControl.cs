/*
 * Renders four repository counters (folders, objects, relationships and attribute values) as label
 * and value rows of one table, all taken from a single statistics call to the repository.
 */
namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Web.UI;

	/// <summary>
	/// Class DatabaseStatisticsControl
	/// </summary>
	public class DatabaseStatisticsControl : IceNetWebControl, INamingContainer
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
			builder.NewHeaderCell("Property");
			builder.NewHeaderCell("Counter");
			Core.Database.DatabaseStatistics statistics = Repository.GetDatabaseStatistics();
			// The "#,0" format drops decimals and adds the current culture's group separators, so
			// 1234567 becomes "1,234,567" under an English culture.
			AddStatisticRow(builder, "# of Folders", statistics.FolderCount.ToString("#,0"));
			AddStatisticRow(builder, "# of Objects", statistics.ObjectCount.ToString("#,0"));
			AddStatisticRow(builder, "# of Relationships", statistics.RelationshipCount.ToString("#,0"));
			AddStatisticRow(builder, "# of Database Attributes", statistics.AttrValueCount.ToString("#,0"));
			this.Controls.Add(table);
		}

		/// <summary>
		/// Each counter gets its own row, and the value cell is right-aligned so the digits of
		/// counts of different sizes line up in the column.
		/// </summary>
		private void AddStatisticRow(TableBuilder builder, string key, string value)
		{
			builder.NewRow();
			builder.NewCell(key);
			builder.NewCell(value).HorizontalAlign = HorizontalAlign.Right;
		}
	}
}
