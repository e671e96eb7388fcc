/*
 * Renders a centred one-row bar of page links, with the current page in bold, previous and next
 * arrows, and "..." gaps. CalculatePageSteps returns one int array: positive values are page
 * numbers and the three negative constants are markers. The current page starts from CurrentPage,
 * but a numeric "page" query parameter overrides it. Each link is the raw request URL with only
 * the "page" parameter replaced. PageCount should be set before the controls are built.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;
using WebControls = System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
    public class FullTextSearchPagingControl : IceNetWebControl
    {
        /// <summary>
        /// Markers are negative so they cannot be mistaken for page numbers, which the renderer
        /// recognises as values above zero.
        /// </summary>
        public const int c_pageStepPrevious = -1;
        public const int c_pageStepNext = -2;
        public const int c_pageStepSeparator = -3;

        /// <summary>
        /// -1 means PageCount was never set.
        /// </summary>
        private int m_pageCount = -1;
        public int PageCount
        {
            get { return m_pageCount; }
            set { m_pageCount = value; }
        }

        private int m_currentPage = -1;
        public int CurrentPage
        {
            get { return m_currentPage; }
            set { m_currentPage = value; }
        }

        protected override void CreateChildControls()
        {
            // Only adds a notice; the bar is still built after it.
            if (m_pageCount < 0)
            {
                this.Controls.Add(new System.Web.UI.LiteralControl("PageCount not defined"));
            }

            // A CurrentPage below 1 is raised to 1 before the request parameter is checked.
            m_currentPage = Math.Max(1, m_currentPage);
            int requestedPage;
            if (this.Page.Request["page"] != null && int.TryParse(this.Page.Request["page"], out requestedPage))
            {
                // The query parameter overrides CurrentPage, and 0 is allowed here. A value that
                // is not a number is ignored.
                m_currentPage = Math.Max(0, requestedPage);
            }

            WebControls.Table pageScrollBarTable = new WebControls.Table();
            pageScrollBarTable.Width = WebControls.Unit.Percentage(100);
            pageScrollBarTable.CssClass = "ice_listtable";
            this.Controls.Add(pageScrollBarTable);

            // RawUrl keeps the path and the existing query string, so links keep "query" and only
            // "page" changes.
            DisplayScrollBar(pageScrollBarTable, this.Page.Request.RawUrl, 1);
        }

        private void DisplayScrollBar(WebControls.Table pTable, string url, int columnSpan)
        {
            int[] pageSteps = CalculatePageSteps(m_currentPage, m_pageCount);

            WebControls.TableRow pTableRow = new WebControls.TableRow();
            pTableRow.CssClass = "ice_listtable";
            pTable.Controls.Add(pTableRow);
            WebControls.TableCell pTableCell = new WebControls.TableCell();
            pTableCell.CssClass = "ice_listtable";

            pTableCell.HorizontalAlign = WebControls.HorizontalAlign.Center;
            pTableRow.Controls.Add(pTableCell);

            foreach (int pageStep in pageSteps)
            {
                pTableCell.Controls.Add(new System.Web.UI.LiteralControl("&nbsp;"));
                // The current page is shown as bold text, not as a link.
                if (pageStep > 0 && pageStep == m_currentPage)
                {
                    WebControls.Label bold = new WebControls.Label();
                    bold.Text = Html(pageStep.ToString());
                    bold.Style["font-weight"] = "bold";
                    pTableCell.Controls.Add(bold);
                }
                else if (pageStep > 0)
                {
                    WebControls.HyperLink link = new WebControls.HyperLink();
                    link.CssClass = "ice_link";
                    link.Text = Html(pageStep.ToString());
                    link.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", pageStep.ToString());
                    pTableCell.Controls.Add(link);
                }
                else if (pageStep == c_pageStepNext)
                {
                    WebControls.HyperLink link = new WebControls.HyperLink();
                    link.CssClass = "ice_link";
                    link.Text = Html(">");
                    // The arrows point one page from the current page, not to a value taken from
                    // the step list.
                    link.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", (m_currentPage + 1).ToString());
                    pTableCell.Controls.Add(link);
                }
                else if (pageStep == c_pageStepPrevious)
                {
                    WebControls.HyperLink link = new WebControls.HyperLink();
                    link.CssClass = "ice_link";
                    link.Text = Html("<");
                    link.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", (m_currentPage - 1).ToString());
                    pTableCell.Controls.Add(link);
                }
                else if (pageStep == c_pageStepSeparator)
                {
                    WebControls.Label link = new WebControls.Label();
                    link.Text = Html("...");
                    pTableCell.Controls.Add(link);
                }

                pTableCell.ColumnSpan = columnSpan;
            }
        }


        /// <summary>
        /// Builds the bar from a window of up to three pages on each side of the current page, plus
        /// jumps to page 1 and to round powers of ten. Example with page 12 of 15: previous, 1,
        /// gap, 9, 10, 11, 12, 13, 14, 15, next. Example with page 3 of 50: previous, 1, 2, 3, 4,
        /// 5, 6, gap, 10, next.
        /// </summary>
        protected int[] CalculatePageSteps(int pageNumber, int maxPageNumber)
        {
            List<int> list = new List<int>();

            if (pageNumber > 1) list.Add(c_pageStepPrevious);

            // From page 5 on, page 1 lies outside the window (at page 4 the window already starts
            // at 1), so a jump to 1 and a gap are added.
            if (pageNumber >= 5)
            {
                list.Add(1);
                list.Add(c_pageStepSeparator);
            }


            // Adds a power of ten one order below the page's own order: for page 250, Log10 is
            // 2.39, truncated to 2, giving 10.
            if (pageNumber >= 100)
            {
                list.Add((int)Math.Pow(10, (int)Math.Log10(pageNumber) - 1));
                list.Add(c_pageStepSeparator);
            }

            // Adds the page's own power of ten only when it lies before the window: page 250 adds
            // 100, but page 12 skips 10 because 10 is already in the window 9 to 12.
            if (pageNumber >= 10)
            {
                int pageBaseStep = (int)Math.Pow(10, (int)Math.Log10(pageNumber));
                if (pageBaseStep < (pageNumber - 3))
                {
                    list.Add(pageBaseStep);
                    list.Add(c_pageStepSeparator);
                }
            }

            if (pageNumber >= 4) list.Add(pageNumber - 3);
            if (pageNumber >= 3) list.Add(pageNumber - 2);
            if (pageNumber >= 2) list.Add(pageNumber - 1);

            list.Add(pageNumber);

            // The pages after the current one stop at maxPageNumber.
            if (pageNumber + 1 <= maxPageNumber) list.Add(pageNumber + 1);
            if (pageNumber + 2 <= maxPageNumber) list.Add(pageNumber + 2);
            if (pageNumber + 3 <= maxPageNumber) list.Add(pageNumber + 3);

            // Runs only when pages exist beyond the window. It adds the next power of ten if that
            // falls in the gap, otherwise the last page: page 12 of 500 adds 100, and page 12 of
            // 50 adds 50.
            if (pageNumber + 3 < maxPageNumber)
            {
                list.Add(c_pageStepSeparator);
                int nextTenSteps = (int)Math.Pow(10, (int)Math.Log10(pageNumber) + 1);
                if (nextTenSteps > pageNumber + 3 && nextTenSteps < maxPageNumber)
                    list.Add(nextTenSteps);
                else
                    list.Add(maxPageNumber);
            }

            if (pageNumber < maxPageNumber) list.Add(c_pageStepNext);

            int[] result = list.ToArray();

            return result;
        }

        /// <summary>
        /// Like the overload above, but with no upper limit: three following pages and the next
        /// arrow are always added. A gap and the next power of ten are added only when that power
        /// lies past the window, so page 3 gets 10 but page 8 gets nothing extra.
        /// </summary>
        protected int[] CalculatePageSteps(int pageNumber)
        {
            List<int> list = new List<int>();

            if (pageNumber > 1) list.Add(c_pageStepPrevious);

            if (pageNumber >= 5)
            {
                list.Add(1);
                list.Add(c_pageStepSeparator);
            }


            if (pageNumber >= 100)
            {
                list.Add((int)Math.Pow(10, (int)Math.Log10(pageNumber) - 1));
                list.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 10)
            {
                int pageBaseStep = (int)Math.Pow(10, (int)Math.Log10(pageNumber));
                if (pageBaseStep < (pageNumber - 3))
                {
                    list.Add(pageBaseStep);
                    list.Add(c_pageStepSeparator);
                }
            }

            if (pageNumber >= 4) list.Add(pageNumber - 3);
            if (pageNumber >= 3) list.Add(pageNumber - 2);
            if (pageNumber >= 2) list.Add(pageNumber - 1);

            list.Add(pageNumber);
            list.Add(pageNumber + 1);
            list.Add(pageNumber + 2);
            list.Add(pageNumber + 3);


            int pageNextStep = (int)Math.Pow(10, (int)Math.Log10(pageNumber) + 1);
            if (pageNextStep > pageNumber + 3)
            {
                list.Add(c_pageStepSeparator);
                list.Add((int)Math.Pow(10, (int)Math.Log10(pageNumber) + 1));
            }

            list.Add(c_pageStepNext);

            int[] result = new int[list.Count];
            list.CopyTo(result);

            return result;
        }
    }
}
