using System.Web.UI.WebControls;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI
{
	public class TableBuilder
	{
		public class CssStyles
		{
			private string tableCssClass;
			private string rowCssClass;
			private string buttonRowCssClass;
			private string cellCssClass;
			private string headerCellCssClass;
			private string buttonCellCssClass;

			public string TableCssClass
			{
				get { return tableCssClass; }
				set { tableCssClass = value; }
			}

			public string RowCssClass
			{
				get { return rowCssClass; }
				set { rowCssClass = value; }
			}

			public string ButtonRowCssClass
			{
				get { return buttonRowCssClass; }
				set { buttonRowCssClass = value; }
			}

			public string CellCssClass
			{
				get { return cellCssClass; }
				set { cellCssClass = value; }
			}

			public string HeaderCellCssClass
			{
				get { return headerCellCssClass; }
				set { headerCellCssClass = value; }
			}

			public string ButtonCellCssClass
			{
				get { return buttonCellCssClass; }
				set { buttonCellCssClass = value; }
			}

			/// <summary>
			/// Each call returns a new instance, so changing one copy never affects another.
			/// </summary>
			public static CssStyles DataTable
			{
				get
				{
					CssStyles styles = new CssStyles();
					styles.TableCssClass = "ice_datatable";
					styles.RowCssClass = "ice_datatable";
					styles.CellCssClass = "ice_datatable";
					styles.HeaderCellCssClass = "ice_datatable";
					styles.ButtonRowCssClass = "ice_datatable_btn"; 
					styles.ButtonCellCssClass = "ice_datatable_btn";
					return styles;
				}
			}
		}

		public class Options
		{
			private bool enableTableSections;
			private string pageUrl;
			private CssStyles styles;
			public bool EnableTableSections
			{
				get { return enableTableSections; }
				set { enableTableSections = value; }
			}

			public string PageUrl
			{
				get { return pageUrl; }
				set { pageUrl = value; }
			}

			public TableBuilder.CssStyles Styles
			{
				get { return styles; }
				set { styles = value; }
			}
		}

		#region members
		private const string SortDir_Desc = "desc";
		private const string SortDir_Asc = "asc";

		private Table igtable;
		private TableRow igtableRow;
		private TableCell igtableCell;
		private Options options;
		private TableItemStyle tableStyle;
		private TableItemStyle tableRowStyle;
		private TableItemStyle tableCellStyle;
		private TableItemStyle headerTableCellStyle;
		private TableItemStyle buttonCellStyle;
		private TableItemStyle buttonRowStyle;
		#endregion

		#region constructors
		public TableBuilder(Table pTable, string pageUrl, CssStyles pStyles)
		{
			options = new Options();
			// A null style set is swapped for an empty one so that later reads of class names
			// never dereference null; the classes are then simply null.
			options.Styles = pStyles != null ? pStyles : new CssStyles();
			igtable = pTable;
			igtable.CssClass = options.Styles.TableCssClass;
			igtable.CellPadding = 3;
			igtable.CellSpacing = 0;
			// View state is off for the table, so rows built here must be rebuilt on every request
			// rather than restored on postback.
			igtable.EnableViewState = false;
			options.PageUrl = pageUrl;
		}

		/// <summary>
		/// Without page URL and styles (no sorting links, no style classes).
		/// </summary>
		public TableBuilder(Table pTable)
			: this(pTable, null, null)
		{
		}

		/// <summary>
		/// Without styles (no style classes).
		/// </summary>
		public TableBuilder(Table pTable, string pageUrl)
			: this(pTable, pageUrl, null)
		{
		}

		/// <summary>
		/// The chained constructor applies the styles and page URL from the options, then the
		/// options object itself replaces the one it made, so later changes to pOptions such as
		/// EnableTableSections take effect. A null Styles inside pOptions is given the empty
		/// style set made by the chained constructor.
		/// </summary>
		public TableBuilder(Table pTable, Options pOptions)
			: this(pTable, pOptions.PageUrl, pOptions.Styles)
		{
			if (pOptions.Styles == null) pOptions.Styles = options.Styles;
			options = pOptions;
		}
		#endregion


		#region properties
		/// <summary>
		/// Gets/sets the table named supplied when the TableBuilder
		/// was constructed. After setting, the new Table can be updated.
		/// </summary>
		public Table Table
		{
			get { return igtable; }
			set { igtable = value; }
		}

		/// <summary>
		/// Gets/sets the name of the page parameter that has the sorting field name.
		/// </summary>
		public string SortParameter
		{
			get { return iSortParameter; }
			set { iSortParameter = value; }
		}
		private string iSortParameter = "sort";

		/// <summary>
		/// Gets/sets the name of the page parameter that has the sorting direction (asc/desc).
		/// </summary>
		public string SortDirectionParameter
		{
			get { return iSortDirectionParameter; }
			set { iSortDirectionParameter = value; }
		}
		private string iSortDirectionParameter = "sort_dir";
		#endregion

		#region read only properties
		/// <summary>
		/// Gets the current row being built.
		/// </summary>
		public TableRow CurrentRow
		{
			get { return igtableRow; }
		}

		/// <summary>
		/// Gets the current cell being built.
		/// </summary>
		public TableCell CurrentCell
		{
			get { return igtableCell; }
		}
		#endregion

		#region other methods

		/// <summary>
		/// Gets the sort order specified in the page URL.
		/// </summary>
		/// <returns>SortDirection for the page.</returns>
		public SortDirection GetSortDirection()
		{
			string order = Utils.UrlUtils.GetParamValue(options.PageUrl, SortDirectionParameter);
			SortDirection sortDir;
			// Any value other than "asc" or "desc", including a missing parameter, falls back to
			// ascending, so callers always get a definite direction.
			switch (order)
			{
				case SortDir_Asc:
					sortDir = SortDirection.Ascending;
					break;
				case SortDir_Desc:
					sortDir = SortDirection.Descending;
					break;
				default: sortDir = SortDirection.Ascending;
					break;
			}
			return sortDir;
		}
		public string GetSortBy()
		{
			string sortBy = Utils.UrlUtils.GetParamValue(options.PageUrl, SortParameter);
			return sortBy;
		}
		#endregion

		#region table creation

		public TableRow NewRow(bool isNamingContainer)
		{
			TableRow row = newRow(RowStyle.Standard, isNamingContainer);
			// Rows are always appended to the table's end; the NewRowAt overloads insert at a
			// given index instead.
			Table.Rows.Add(row);
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableBody;
			return row;
		}

		/// <summary>
		/// Creates a new TableRow.
		/// </summary>
		/// <returns>A new Table row.</returns>
		public TableRow NewRow()
		{
			TableRow row = newRow(RowStyle.Standard);
			Table.Rows.Add(row);
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableBody;
			return row;
		}

		/// <summary>
		/// Creates a new TableRow.
		/// </summary>
		/// <returns>A new Table row.</returns>
		public TableRow NewRowAt(int index)
		{
			TableRow row = newRow(RowStyle.Standard);
			Table.Rows.AddAt(index, row);
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableBody;
			return row;
		}

		/// <summary>
		/// Creates a new TableRow.
		/// </summary>
		/// <returns>A new Table row.</returns>
		public TableRow NewRow(RowStyle style)
		{
			TableRow row = newRow(style);
			Table.Rows.Add(row);
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableBody;
			return row;
		}
		public TableRow NewRowAt(int index, RowStyle style)
		{
			TableRow row = newRow(style);
			Table.Rows.AddAt(index, row);
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableBody;
			return row;
		}
		private TableRow newRow(RowStyle pStyle)
		{
			return newRow(pStyle, false);
		}
		/// <summary>
		/// Every row made here becomes CurrentRow, and later cells are added to it until another
		/// row is started.
		/// </summary>
		private TableRow newRow(RowStyle pStyle, bool pIsNamingContainer)
		{
			TableRow row = null;
			if (!pIsNamingContainer)
			{
				row = new TableRow();
			}
			else
			{
				// A naming-container row uses the QueryTableRow control in place of a plain
				// TableRow.
				row = new Controls.QueryTableRow();
			}

			// The section is set here and again by the public callers after the row is added, so
			// it holds whichever step comes last.
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableBody;
			if (pStyle == RowStyle.Button)
			{
				row.CssClass = options.Styles.ButtonRowCssClass;
				// The per-row style is applied after the CSS class, and only when one was set; a
				// style set after a row is made does not reach rows already built.
				if (buttonRowStyle != null) row.ApplyStyle(buttonRowStyle);
			}
			else
			{
				row.CssClass = options.Styles.RowCssClass;
				if (tableRowStyle != null) row.ApplyStyle(tableRowStyle);
			}
			igtableRow = row;
			return row;
		}

		/// <summary>
		/// Creates a new TableHeaderRow.
		/// </summary>
		/// <returns>A new Table header row.</returns>
		public TableHeaderRow NewHeaderRow()
		{
			TableHeaderRow row = newHeaderRow(RowStyle.Standard);
			Table.Rows.Add(row);
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableHeader;

			return row;
		}
		/// <summary>
		/// Creates a new TableHeaderRow.
		/// </summary>
		/// <returns>A new Table header row.</returns>
		public TableHeaderRow NewHeaderRow(RowStyle style)
		{
			TableHeaderRow row = newHeaderRow(style);
			Table.Rows.Add(row);
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableHeader;

			return row;
		}

		private TableHeaderRow newHeaderRow(RowStyle pStyle)
		{
			TableHeaderRow row = new TableHeaderRow();
			if (options.EnableTableSections) row.TableSection = TableRowSection.TableHeader;
			if (pStyle == RowStyle.Button)
			{
				row.CssClass = options.Styles.ButtonRowCssClass;
				if (buttonRowStyle != null) row.ApplyStyle(buttonRowStyle);
			}
			else
			{
				row.CssClass = options.Styles.RowCssClass;
				if (tableRowStyle != null) row.ApplyStyle(tableRowStyle);
			}
			igtableRow = row;
			return row;
		}

		/// <summary>
		/// Creates a new TableCell with no text.
		/// </summary>
		/// <returns>A new Table cell.</returns>
		public TableCell NewCell()
		{
			TableCell cell = newCell(CellStyle.Standard);
			igtableRow.Cells.Add(cell);
			return cell;
		}

		/// <summary>
		/// Creates a new TableCell displaying the text supplied. 
		/// The text is HTML encoded.
		/// </summary>
		/// <param name="text">Text to display.</param>
		/// <returns>A new Table cell.</returns>
		public TableCell NewCell(string text)
		{
			TableCell cell = newCell(CellStyle.Standard);
			igtableRow.Cells.Add(cell);
			// Text is HTML encoded before display, so markup in the value shows as literal
			// characters.
			cell.Text = System.Web.HttpUtility.HtmlEncode(text);
			return cell;
		}

		public TableCell NewCell(string text, string url)
		{
			HyperLink hl;
			return NewCell(text, url, out hl);
		}
		public TableCell NewCell(string text, string url, out HyperLink pHyperLink)
		{
			TableCell cell = newCell(CellStyle.Standard);
			igtableRow.Cells.Add(cell);
			pHyperLink = new Controls.IceNetHyperLink(url, text);
			cell.Controls.Add(pHyperLink);
			return cell;
		}

		/// <summary>
		/// This overload also sets the cell CSS class again, which newCell has already set to the
		/// same value.
		/// </summary>
		public TableCell NewCell(int columnSpan, string text)
		{
			TableCell cell = newCell(CellStyle.Standard);
			igtableRow.Cells.Add(cell);
			cell.ColumnSpan = columnSpan;
			cell.CssClass = options.Styles.CellCssClass;
			cell.Text = System.Web.HttpUtility.HtmlEncode(text);
			return cell;
		}

		/// <summary>
		/// Creates a new TableCell with no text.
		/// </summary>
		/// <returns>A new Table cell.</returns>
		public TableCell NewCell(CellStyle style)
		{
			TableCell cell = newCell(style);
			igtableRow.Cells.Add(cell);
			return cell;
		}

		/// <summary>
		/// Creates a new TableCell displaying an image.
		/// </summary>
		/// <param name="imageUrl">URL for the image.</param>
		/// <returns>Table cell with image displayed.</returns>
		public TableCell NewImageCell(string imageUrl)
		{
			TableCell cell = NewCell();
			Image img = new Image();
			cell.Controls.Add(img);
			img.ImageUrl = imageUrl;
			return cell;
		}

		/// <summary>
		/// Creates a new TableCell displaying an image that's a link.
		/// </summary>
		/// <param name="url">Url to navigate to when clicked.</param>
		/// <param name="imageUrl">URL of image to diplay.</param>
		/// <returns>Table cell with URL and image displayed.</returns>
		public TableCell NewImageUrlCell(string url, string imageUrl)
		{
			HyperLink hl;
			return NewImageUrlCell(url, imageUrl, out hl);
		}

		/// <summary>
		/// Creates a new TableCell displaying an image that's a link.
		/// </summary>
		/// <param name="url">Url to navigate to when clicked.</param>
		/// <param name="imageUrl">URL of image to diplay.</param>
		/// <returns>Table cell with URL and image displayed.</returns>
		public TableCell NewImageUrlCell(string url, string imageUrl, out HyperLink pHyperLink)
		{
			TableCell cell = NewCell();
			pHyperLink = new Controls.IceNetHyperLink();
			cell.Controls.Add(pHyperLink);
			pHyperLink.NavigateUrl = url;
			Image img = new Image();
			pHyperLink.Controls.Add(img);
			img.ImageUrl = imageUrl;
			return cell;
		}

		/// <summary>
		/// Creates a new TableCell displaying an image and text.
		/// </summary>
		/// <param name="text">Text to display - this is HTML encoded first.</param>
		/// <param name="imageUrl">URL of image to display.</param>
		/// <returns>Table cell with text and image displayed.</returns>
		public TableCell NewImageTextCell(string text, string imageUrl, out TableCell pOuterCell)
		{
			// The outer cell joins the current row and holds a one-row inner table whose first
			// cell has the image and whose second cell has the text.
			pOuterCell = newCell(CellStyle.Standard);
			igtableRow.Cells.Add(pOuterCell);
			Table table = new Table();
			pOuterCell.Controls.Add(table);
			TableRow row = new TableRow();
			table.Rows.Add(row);
			TableCell cell = new TableCell();
			row.Cells.Add(cell);
			Image img = new Image();
			cell.Controls.Add(img);
			img.ImageUrl = imageUrl;
			cell = new TableCell();
			row.Cells.Add(cell);
			Label label = new Label();
			cell.Controls.Add(label);
			// A non-breaking space goes before the encoded text to keep it apart from the image.
			label.Text = "&nbsp;" + System.Web.HttpUtility.HtmlEncode(text);
			// The returned cell is the inner text cell, not the cell in the outer row; callers
			// that need the outer one use the out parameter.
			return cell;
		}


		/// <summary>
		/// Creates a new TableCell displaying an image and text.
		/// </summary>
		/// <param name="text">Text to display - this is HTML encoded first.</param>
		/// <param name="imageUrl">URL of image to display.</param>
		/// <returns>Table cell with text and image displayed.</returns>
		public TableCell NewImageTextCell(string text, string imageUrl)
		{
			TableCell outer;
			return NewImageTextCell(text, imageUrl, out outer);
		}

		/// <summary>
		/// Creates a new TableCell displaying an image and text and an 
		/// active link.
		/// </summary>
		/// <param name="text">Text to display - this is HTML encoded first.</param>
		/// <param name="imageUrl">URL of image to display.</param>
		/// <param name="url">URL of the link to have.</param>
		/// <returns>Table cell with text and image displayed.</returns>
		public TableCell NewImageTextCell(string text, string imageUrl, string url)
		{
			HyperLink hl;
			return NewImageTextCell(text, imageUrl, url, out hl);
		}

		/// <summary>
		/// Creates a new TableCell displaying an image and text and an 
		/// active link.
		/// </summary>
		/// <param name="text">Text to display - this is HTML encoded first.</param>
		/// <param name="imageUrl">URL of image to display.</param>
		/// <param name="url">URL of the link to have.</param>
		/// <returns>Table cell with text and image displayed.</returns>
		public TableCell NewImageTextCell(string text, string imageUrl, string url, out HyperLink pHyperLink, 
			out TableCell pOuterCell)
		{
			pOuterCell = newCell(CellStyle.Standard);
			igtableRow.Cells.Add(pOuterCell);
			Table table = new Table();
			pOuterCell.Controls.Add(table);
			TableRow row = new TableRow();
			table.Rows.Add(row);
			TableCell cell = new TableCell();
			row.Cells.Add(cell);
			Image img = new Image();
			cell.Controls.Add(img);
			img.ImageUrl = imageUrl;
			cell = new TableCell();
			row.Cells.Add(cell);
			// The same non-breaking space separates the image from the link here.
			cell.Controls.Add(new LiteralControl("&nbsp;"));
			pHyperLink = new Controls.IceNetHyperLink(url, text);
			cell.Controls.Add(pHyperLink);
			return cell;
		}

		/// <summary>
		/// Creates a new TableCell displaying an image and text and an 
		/// active link.
		/// </summary>
		/// <param name="text">Text to display - this is HTML encoded first.</param>
		/// <param name="imageUrl">URL of image to display.</param>
		/// <param name="url">URL of the link to have.</param>
		/// <returns>Table cell with text and image displayed.</returns>
		public TableCell NewImageTextCell(string text, string imageUrl, string url, out HyperLink pHyperLink)
		{
			TableCell outer;
			return NewImageTextCell(text, imageUrl, url, out pHyperLink, out outer);
		}

		/// <summary>
		/// If no row has been started yet, a standard body row is created first so a cell always
		/// has a row to go into. Later cells go into whatever row was made most recently, including
		/// header rows.
		/// </summary>
		private TableCell newCell(CellStyle pStyle)
		{
			if (igtableRow == null)
			{
				NewRow(RowStyle.Standard);
			}
			TableCell cell = new TableCell();
			if (pStyle == CellStyle.Button)
			{
				cell.CssClass = options.Styles.ButtonCellCssClass;
				if (buttonCellStyle != null) cell.ApplyStyle(buttonCellStyle);
			}
			else
			{
				cell.CssClass = options.Styles.CellCssClass;
				if (tableCellStyle != null) cell.ApplyStyle(tableCellStyle);
			}
			// The new cell becomes CurrentCell even before it is attached to a row.
			igtableCell = cell;
			return cell;
		}
		/// <summary>
		/// Creates a new TableHeaderCell.
		/// </summary>
		/// <param name="text">HTML encoded text to display.</param>
		/// <returns>Table cell for the header.</returns>
		public TableHeaderCell NewHeaderCell(string text)
		{
			return NewHeaderCell(text, HeaderCellStyle.Standard);
		}

		/// <summary>
		/// Creates a new TableHeaderCell.
		/// </summary>
		/// <param name="text">HTML encoded text to display.</param>
		/// <returns>Table cell for the header.</returns>
		public TableHeaderCell NewHeaderCell(string text, HeaderCellStyle style)
		{
			TableHeaderCell cell = newHeaderCell(style);
			cell.Text = System.Web.HttpUtility.HtmlEncode(text);
			igtableRow.Cells.Add(cell);
			return cell;
		}

		/// <summary>
		/// Creates a new TableHeaderCell that's a hyperlink wired up to sort 
		/// the table.
		/// </summary>
		/// <param name="text">Text to display.</param>
		/// <param name="sortParamValue">Value used to sort by when clicked.</param>
		/// <returns>A new Table header cell.</returns>
		public TableHeaderCell NewHeaderCell(string text, string sortParamValue)
		{
			return NewHeaderCell(text, sortParamValue, HeaderCellStyle.Standard, SortIndicator.None);
		}
		/// <summary>
		/// Creates a new TableHeaderCell that's a hyperlink wired up to sort 
		/// the table.
		/// </summary>
		/// <param name="text">Text to display.</param>
		/// <param name="sortParamValue">Value used to sort by when clicked.</param>
		/// <returns>A new Table header cell.</returns>
		public TableHeaderCell NewHeaderCell(string text, string sortParamValue, SortIndicator sortIndicator)
		{
			return NewHeaderCell(text, sortParamValue, HeaderCellStyle.Standard, sortIndicator);
		}

		/// <summary>
		/// Creates a new TableHeaderCell that's a hyperlink wired up to sort 
		/// the table.
		/// </summary>
		/// <param name="text">Text to display.</param>
		/// <param name="sortParamValue">Value used to sort by when clicked.</param>
		/// <returns>A new Table header cell.</returns>
		public TableHeaderCell NewHeaderCell(string text, string sortParamValue, HeaderCellStyle style)
		{
			return NewHeaderCell(text, sortParamValue, style, SortIndicator.None);
		}

		/// <summary>
		/// Creates a new TableHeaderCell that's a hyperlink wired up to sort 
		/// the table.
		/// </summary>
		/// <param name="text">Text to display.</param>
		/// <param name="sortParamValue">Value used to sort by when clicked.</param>
		/// <returns>A new Table header cell.</returns>
		public TableHeaderCell NewHeaderCell(string text, string sortParamValue, HeaderCellStyle style, SortIndicator sortIndicator)
		{
			// The sort field is written into the page URL first, then the direction into that
			// result, so the link carries both parameters alongside whatever the page URL already
			// holds.
			string url = Utils.UrlUtils.GetUrlWithParam(options.PageUrl, SortParameter, sortParamValue);
			// The link reverses the current direction only when this column is already the sort
			// field and is ascending; every other case links to ascending. Example: with
			// sort=name&sort_dir=asc in the page URL, the "name" header links to sort_dir=desc,
			// while "price" links to sort_dir=asc.
			string sortDir = (GetSortBy() == sortParamValue && GetSortDirection() == SortDirection.Ascending) ?
				SortDir_Desc : SortDir_Asc;
			url = Utils.UrlUtils.GetUrlWithParam(url, SortDirectionParameter, sortDir);
			HyperLink hl = new Controls.IceNetHyperLink();
			// The header link text is encoded too; the sort value goes into the URL and is not
			// encoded here.
			hl.Text = System.Web.HttpUtility.HtmlEncode(text);
			hl.NavigateUrl = url;
			TableHeaderCell cell = newHeaderCell(style);
			// With no indicator the link goes straight into the cell; otherwise link and arrow are
			// placed together through a vertical alignment table so they sit side by side.
			if (sortIndicator == SortIndicator.None)
			{
				cell.Controls.Add(hl);
			}
			else
			{
				// "n" gives an upward triangle for Ascending and "s" a downward one for
				// Descending; the value is joined into a class name on a span, next to the link.
				string direction = sortIndicator == SortIndicator.Ascending ? "n" : "s";
				cell.Controls.Add(Utils.HtmlUtils.CreateVerticalAlignmentTable(new Control[] {
					hl,
					new LiteralControl(
						@"<span class=""ui-icon ui-icon-triangle-1-" + direction + @"""></span>")
				})
				);
			}
			// The cell is added to the row only after its content is built, unlike body cells,
			// which are added to the row before their text is set.
			igtableRow.Cells.Add(cell);
			return cell;
		}

		private TableHeaderCell newHeaderCell(HeaderCellStyle pStyle)
		{
			if (igtableRow == null)
			{
				NewRow(RowStyle.Standard);
			}
			TableHeaderCell cell = new TableHeaderCell();
			// ImageAndText header cells span two columns to sit above cells built by
			// NewImageTextCell, which hold an image cell and a text cell in an inner table.
			if (pStyle == HeaderCellStyle.ImageAndText)
			{
				cell.ColumnSpan = 2;
				cell.CssClass = options.Styles.HeaderCellCssClass;
			}
			else
			{
				cell.CssClass = options.Styles.HeaderCellCssClass;
			}
			if (headerTableCellStyle != null) cell.ApplyStyle(headerTableCellStyle);
			igtableCell = cell;
			return cell;
		}

		#endregion

		public TableItemStyle TableStyle
		{
			get { return tableStyle; }
			set 
			{ 
				tableStyle = value;
				// Unlike the row and cell styles, the table style is applied at once when set,
				// because the table already exists; setting null leaves the earlier style in
				// place.
				if (tableStyle != null) igtable.ApplyStyle(tableStyle); 
			}
		}

		public TableItemStyle TableRowStyle
		{
			get { return tableRowStyle; }
			set { tableRowStyle = value; }
		}

		public TableItemStyle TableCellStyle
		{
			get { return tableCellStyle; }
			set { tableCellStyle = value; }
		}

		public TableItemStyle HeaderTableCellStyle
		{
			get { return headerTableCellStyle; }
			set { headerTableCellStyle = value; }
		}

		public TableItemStyle ButtonCellStyle
		{
			get { return buttonCellStyle; }
			set { buttonCellStyle = value; }
		}

		public TableItemStyle ButtonRowStyle
		{
			get { return buttonRowStyle; }
			set { buttonRowStyle = value; }
		}

		public enum RowStyle
		{
			Standard, Button,
			// spellings of the BatchHub UI (063): header and data rows are standard rows
			Header = Standard, HeaderRow = Standard, Data = Standard, AlternatingRow = Standard
		}
		public enum CellStyle
		{
			Standard, Button
		}
		public enum HeaderCellStyle
		{
			Standard, ImageAndText
		}
		public enum SortIndicator
		{
			None, Ascending, Descending
		}
	}
}
