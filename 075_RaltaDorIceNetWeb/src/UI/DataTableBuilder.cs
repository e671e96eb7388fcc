using System;
using System.Web.UI.WebControls;
using System.Web;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// Use this class to create DataTables easily.
    /// </summary>
    [Obsolete("Use TableBuilder and DataTableBuilderCssStyles instead")]
    public class DataTableBuilder
    {
        /// <summary>
        /// Sort direction values written to and read from the query string; comparison in
        /// GetSortDirection is exact, so "ASC" or "Desc" is not recognised.
        /// </summary>
        private const string c_desc = "desc";
        private const string c_asc = "asc";

        /// <summary>
        /// Every row and cell method adds to this table; setting Table later does not reset the
        /// current row or cell, so NewCell may still add to a row of the old table.
        /// </summary>
        private Table m_pTable;                          // Table being built
        /// <summary>
        /// Set by every row creation; the first cell or header cell creates a standard row when
        /// this is still null.
        /// </summary>
        private TableRow m_pRowCurrent = null;
        private TableCell m_pCellCurrent = null;

        /// <summary>
        /// Sort state is read from this address and sort links are built from it; it is fixed at
        /// construction.
        /// </summary>
        private string m_pageUrl;

        private string m_sortParam = "sort";              // For creating of hyperlinks.
        private string m_sortDirParam = "sort_dir";       // For creating of hyperlinks.

        public DataTableBuilder(Table pTable, string pageUrl)
        {
            m_pTable = pTable;
            // Tables, rows and cells all default to this class so one stylesheet rule set covers
            // them.
            m_pTable.CssClass = "ice_datatable";      // Identifies datatable in an appropriate .css file.
            m_pTable.CellPadding = 3;
            m_pTable.CellSpacing = 0;

            // The content is rebuilt on each request, so view state would only add page weight.
            m_pTable.EnableViewState = false;

            m_pageUrl = pageUrl;
        }

        /// <summary>
        /// Gets a Table.
        /// </summary>
        public Table Table
        {
            get { return m_pTable; }
            set { m_pTable = value; }
        }


        /// <summary>
        /// The name of sort parameter in a query string. Default is sort.
        /// </summary>
        public string SortParameter
        {
            get { return m_sortParam; }
            set { m_sortParam = value; }
        }

        /// <summary>
        /// The name of sort directrion parameter in a query string. Default is sort_dir.
        /// </summary>
        public string SortDirectionParameter
        {
            get { return m_sortDirParam; }
            set { m_sortDirParam = value; }
        }

        /// <summary>
        /// Gets the current row, e.g. the last row added to a table.
        /// </summary>
        /// <returns></returns>
        public TableRow CurrentRow
        {
            get { return m_pRowCurrent; }
        }

        /// <summary>
        /// Gets the current cell, e.g. the last cell added to the current row.
        /// </summary>
        public TableCell CurrentCell
        {
            get { return m_pCellCurrent; }
        }

        /// <summary>
        /// Gets a sort direction from query string.
        /// </summary>
        /// <returns></returns>
        public SortDirection GetSortDirection()
        {
            // A missing, empty or unknown value falls through to Ascending, the same as "asc".
            string sortDir = UrlUtils.GetParamValue(m_pageUrl, SortDirectionParameter);
            if (sortDir == c_asc)
                return SortDirection.Ascending;
            else if (sortDir == c_desc)
                return SortDirection.Descending;
            else
                return SortDirection.Ascending;
        }

        /// <summary>
        /// Gets a field name that data must be sorted by from query string.
        /// </summary>
        /// <returns></returns>
        public string GetSortBy()
        {
            return UrlUtils.GetParamValue(m_pageUrl, SortParameter);
        }

        /// <summary>
        /// Creates a new row and adds it to the table.
        /// </summary>
        /// <returns></returns>
        public TableRow NewRow()
        {
            // CreateRow also makes this the current row, so later NewCell calls go into it.
            TableRow pRow = CreateRow(DataTableBuilderRowStyle.Standard);
            Table.Rows.Add(pRow);

            return pRow;
        }

        /// <summary>
        /// Inserts at index but still becomes the current row, so following cells go into the
        /// inserted row, not the last one.
        /// </summary>
        public TableRow NewRowAt(int index)
        {
            TableRow pRow = CreateRow(DataTableBuilderRowStyle.Standard);
            // The index must lie between 0 and the row count, or the collection throws.
            Table.Rows.AddAt(index, pRow);

            return pRow;
        }

        /// <summary>
        /// Creates a row with a specified style and adds it to the table.
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public TableRow NewRow(DataTableBuilderRowStyle style)
        {
            TableRow pRow = CreateRow(style);
            Table.Rows.Add(pRow);

            return pRow;
        }

        public TableRow NewRowAt(int index, DataTableBuilderRowStyle style)
        {
            TableRow pRow = CreateRow(style);
            Table.Rows.AddAt(index, pRow);

            return pRow;
        }


        // Creates a row with a specified style.
        private TableRow CreateRow(DataTableBuilderRowStyle style)
        {
            TableRow pRow = new TableRow();

            switch (style)
            {
                case DataTableBuilderRowStyle.Button:
                    pRow.CssClass = "ice_datatable_btn";
                    break;
                default:
                    pRow.CssClass = "ice_datatable";
                    break;
            }

            // Rows are made current before they are added to the table; a row from NewRowAt
            // becomes current even though it may not be last.
            m_pRowCurrent = pRow;
            return pRow;
        }

        /// <summary>
        /// Creates a new cell and adds it to the current row.
        /// </summary>
        /// <returns></returns>
        public TableCell NewCell()
        {
            TableCell pCell = CreateCell(DataTableBuilderCellStyle.Standard);
            // Adds to the current row only; the row created earliest by CreateCell when none
            // existed.
            m_pRowCurrent.Cells.Add(pCell);

            return pCell;
        }

        /// <summary>
        /// Creates a new cell with the specified text and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public TableCell NewCell(string text)
        {
            TableCell pCell = CreateCell(DataTableBuilderCellStyle.Standard);
            m_pRowCurrent.Cells.Add(pCell);

            // Text is written unencoded, unlike header cells, so callers must encode any user data
            // themselves.
            pCell.Text = text;

            return pCell;
        }

        /// <summary>
        /// Creates a new cell with the specified text, sets a hyperlink wiht an url and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public TableCell NewCell(string text, string url)
        {
            HyperLink pHyperLink;
            return NewCell(text, url, out pHyperLink);
        }


        /// <summary>
        /// Creates a new cell with the specified text, sets a hyperlink wiht an url and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="url"></param>
        /// <param name="pHyperLink"></param>
        /// <returns></returns>
        public TableCell NewCell(string text, string url, out HyperLink pHyperLink)
        {
            TableCell pCell = CreateCell(DataTableBuilderCellStyle.Standard);
            m_pRowCurrent.Cells.Add(pCell);

            pHyperLink = new HyperLink();
            // Link text is not encoded here either.
            pHyperLink.Text = text;
            pHyperLink.NavigateUrl = url;
            pHyperLink.CssClass = "ice_link";

            pCell.Controls.Add(pHyperLink);

            return pCell;
        }

        /// <summary>
        /// Creates a new cell with the specified text and column span and adds it to the current row.
        /// </summary>
        /// <param name="columnSpan"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public TableCell NewCell(int columnSpan, string text)
        {
            TableCell pCell = CreateCell(DataTableBuilderCellStyle.Standard);
            m_pRowCurrent.Cells.Add(pCell);

            pCell.ColumnSpan = columnSpan;
            // Column-spanning cells are italic, so they suit notes such as an empty-table message.
            pCell.Font.Italic = true;
            pCell.CssClass = "ice_datatable";
            pCell.Text = text;

            return pCell;
        }

        /// <summary>
        /// Creates a cell with a specified style and adds it to the current row.
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public TableCell NewCell(DataTableBuilderCellStyle style)
        {
            TableCell pCell = CreateCell(style);
            m_pRowCurrent.Cells.Add(pCell);

            return pCell;
        }

        /// <summary>
        /// Creates a new cell with the specified image according to the url and adds it to the current row.
        /// </summary>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public TableCell NewImageCell(string imageUrl)
        {
            // Goes through NewCell, so the cell gets the standard style and becomes the current
            // cell.
            TableCell pCell = NewCell();
            Image pImage = new Image();
            pCell.Controls.Add(pImage);

            pImage.ImageUrl = imageUrl;

            return pCell;
        }

        /// <summary>
        /// Creates a new cell with the specified image according to the url, sets cell contents as a hyperlink and adds it to the current row.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public TableCell NewImageUrlCell(string url, string imageUrl)
        {
            HyperLink pHyperLink;
            return NewImageUrlCell(url, imageUrl, out pHyperLink);
        }


        /// <summary>
        /// Creates a new cell with the specified image according to the url, sets cell contents as a hyperlink and adds it to the current row.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageUrl"></param>
        /// <param name="pHyperLink"></param>
        /// <returns></returns>
        public TableCell NewImageUrlCell(string url, string imageUrl, out HyperLink pHyperLink)
        {
            TableCell pCell = NewCell();

            pHyperLink = new HyperLink();
            // The image is nested inside the link so the whole picture is clickable.
            pCell.Controls.Add(pHyperLink);
            pHyperLink.CssClass = "ice_link";
            pHyperLink.NavigateUrl = url;

            Image pImage = new Image();
            pHyperLink.Controls.Add(pImage);
            pImage.ImageUrl = imageUrl;

            return pCell;
        }

        /// <summary>
        /// Creates a new cell with the specified text and image according to the url and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public TableCell NewImageTextCell(string text, string imageUrl)
        {
            //
            // Table with two cells.
            //

            TableCell pCell = CreateCell(DataTableBuilderCellStyle.Standard);
            // This outer cell is the current cell, but the method returns the inner text cell, so
            // CurrentCell and the return value differ.
            m_pRowCurrent.Cells.Add(pCell);

            // A nested one-row table keeps image and text side by side.
            Table pTable = new Table();
            pCell.Controls.Add(pTable);

            TableRow pRow = new TableRow();
            pTable.Rows.Add(pRow);

            TableCell pCellImage = new TableCell();
            pRow.Cells.Add(pCellImage);
            Image pImage = new Image();
            pCellImage.Controls.Add(pImage);
            pImage.ImageUrl = imageUrl;

            pCellImage = new TableCell();
            pRow.Cells.Add(pCellImage);
            Label pLabel = new Label();
            pCellImage.Controls.Add(pLabel);
            // The leading non-breaking space separates text from image; the text itself is not
            // encoded.
            pLabel.Text = "&nbsp;" + text;

            // Returns the inner cell holding the text, not the cell added to the row.
            return pCellImage;
        }


        /// <summary>
        /// Creates a new cell with the specified text and image according to the url, sets cell contents as a hyperlink and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="imageUrl"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public TableCell NewImageTextCell(string text, string imageUrl, string url)
        {
            HyperLink pHyperLink;
            return NewImageTextCell(text, imageUrl, url, out pHyperLink);
        }


        /// <summary>
        /// Creates a new cell with the specified text and image according to the url, sets cell contents as a hyperlink and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="imageUrl"></param>
        /// <param name="url"></param>
        /// <param name="pHyperLink"></param>
        /// <returns></returns>
        public TableCell NewImageTextCell(string text, string imageUrl, string url, out HyperLink pHyperLink)
        {
            //
            // Table with two cells.
            //

            TableCell pCell = CreateCell(DataTableBuilderCellStyle.Standard);
            // As in the unlinked form: the outer cell becomes current, the inner text cell is
            // returned.
            m_pRowCurrent.Cells.Add(pCell);

            Table pTable = new Table();
            pCell.Controls.Add(pTable);

            TableRow pRow = new TableRow();
            pTable.Rows.Add(pRow);

            TableCell pCellImage = new TableCell();
            pRow.Cells.Add(pCellImage);
            Image pImage = new Image();
            pCellImage.Controls.Add(pImage);
            pImage.ImageUrl = imageUrl;

            pCellImage = new TableCell();
            pRow.Cells.Add(pCellImage);

            pHyperLink = new HyperLink();
            pCellImage.Controls.Add(pHyperLink);
            // The non-breaking space is inside the link, so it is underlined with the text.
            pHyperLink.Text = "&nbsp;" + text;
            pHyperLink.NavigateUrl = url;
            pHyperLink.CssClass = "ice_link";

            return pCellImage;
        }

        /// <summary>
        /// Also makes the cell current; it is not yet in any row, and each caller adds it.
        /// </summary>
        private TableCell CreateCell(DataTableBuilderCellStyle style)
        {
            //
            // If there are no any cells in a table, create the first one.
            //
            if (m_pRowCurrent == null)
            {
                // Only a null current row is created on demand; an existing row is reused however
                // many cells it has.
                NewRow(DataTableBuilderRowStyle.Standard);
            }

            TableCell pCell = new TableCell();

            switch (style)
            {
                case DataTableBuilderCellStyle.Button:
                    pCell.CssClass = "ice_datatable_btn";
                    break;
                default:
                    pCell.CssClass = "ice_datatable";
                    break;
            }

            m_pCellCurrent = pCell;
            return pCell;
        }

        /// <summary>
        /// Creates a new (usually the first row) cell with the standard style, sets its text and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public TableHeaderCell NewHeaderCell(string text)
        {
            return NewHeaderCell(text, DataTableBuilderHeaderCellStyle.Standard);
        }

        /// <summary>
        /// Creates a new (usually the first row) cell with the specified style, sets its text and adds it to the current row.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public TableHeaderCell NewHeaderCell(string text, DataTableBuilderHeaderCellStyle style)
        {
            //
            // Create a cell according to the style speified.
            //
            TableHeaderCell pCell = CreateHeaderCell(style);
            // Header text is HTML encoded, unlike plain cell text.
            pCell.Text = HttpUtility.HtmlEncode(text);
            m_pRowCurrent.Cells.Add(pCell);

            return pCell;
        }

        /// <summary>
        /// Creates a new (usually the first row) cell with the standard style, sets its text, creates a sorting hyperlink and adds it to the current row.
        /// </summary>
        /// <remarks>
        /// sortParamValue allows you to set an url to which sort request will be sent.
        /// </remarks>
        /// <param name="text"></param>
        /// <param name="sortParamValue"></param>
        /// <returns></returns>
        public TableHeaderCell NewHeaderCell(string text, string sortParamValue)
        {
            return NewHeaderCell(text, sortParamValue, DataTableBuilderHeaderCellStyle.Standard);
        }

        /// <summary>
        /// Creates a new (usually the first row) cell with the specified style, sets its text, creates a sorting hyperlink and adds it to the current row.
        /// </summary>
        /// <remarks>
        /// sortParamValue allows you to set an url to which sort request will be sent.
        /// </remarks>
        /// <param name="text"></param>
        /// <param name="sortParamValue"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public TableHeaderCell NewHeaderCell(string text, string sortParamValue, DataTableBuilderHeaderCellStyle style)
        {
            //
            // Create a hyperlink.
            //

            string url = UrlUtils.GetUrlWithParam(m_pageUrl, SortParameter, sortParamValue);
            // Clicking the column already sorted ascending asks for descending; any other column,
            // or the same column while descending, asks for ascending. Example: on
            // "?sort=name&sort_dir=asc" the "name" header links to sort_dir=desc and the "date"
            // header to sort_dir=asc.
            url = UrlUtils.GetUrlWithParam(url, SortDirectionParameter, GetSortBy() == sortParamValue && GetSortDirection() == SortDirection.Ascending ? c_desc : c_asc);

            HyperLink pHyperLink = new HyperLink();
            pHyperLink.CssClass = "ice_link";
            // Encoded here because HyperLink text renders as raw HTML.
            pHyperLink.Text = HttpUtility.HtmlEncode(text);
            pHyperLink.NavigateUrl = url;

            //
            // Create a cell according to the style speified.
            //
            TableHeaderCell pCell = CreateHeaderCell(style);
            pCell.Controls.Add(pHyperLink);
            // Header cells join the current row like ordinary cells, so the header row must be
            // started first for them to appear at the top.
            m_pRowCurrent.Cells.Add(pCell);

            return pCell;
        }


        // Creates a cell with a specified style.
        private TableHeaderCell CreateHeaderCell(DataTableBuilderHeaderCellStyle style)
        {
            //
            // If there are no any cells in a table, create the first one.
            //
            if (m_pRowCurrent == null)
            {
                NewRow(DataTableBuilderRowStyle.Standard);
            }

            TableHeaderCell pCell = new TableHeaderCell();

            switch (style)
            {
                case DataTableBuilderHeaderCellStyle.ImageAndText:
                    // Spans two columns to sit above body cells laid out as image column plus text
                    // column.
                    pCell.ColumnSpan = 2;
                    pCell.CssClass = "ice_datatable";
                    break;
                default:
                    pCell.CssClass = "ice_datatable";
                    break;
            }

            m_pCellCurrent = pCell;
            return pCell;
        }
    }
}
