/*
 * Renders a one-row pager of page links for the current search. The current page comes from
 * CurrentPage, or from the request's page value when that parses. CalculatePageSteps turns the
 * current page and PageCount into a list of positive page numbers and negative marker codes.
 * DisplayScrollBar then maps each entry to a bold label, a page link, a previous or next arrow, or
 * an ellipsis.
 */
using System;
using RaltaDor.IceNet.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.Utils;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.FullText.Controls
{
	public class FullTextSearchPagingControl : IceNetWebControl
	{
		/// <summary>
		/// Negative codes mark the arrow and ellipsis entries, so they can share one int array with
		/// the page numbers.
		/// </summary>
		public const int c_pageStepPrevious=-1;
		public const int c_pageStepNext = -2;
		public const int c_pageStepSeparator = -3;
		/// <summary>
		/// -1 marks a page count that was never set, and CreateChildControls writes a notice for
		/// it.
		/// </summary>
		private int m_pageCount=-1;
        private int m_currentPage = -1;

		public FullTextSearchPagingControl()
		{
		}

		#region properties

		public int PageCount
		{
			get { return m_pageCount; }
			set { m_pageCount = value; }
		}
		public  int CurrentPage
		{
			get { return m_currentPage; }
			set { m_currentPage = value; }
		}

		#endregion



		#region CreateChildControls
		protected override void CreateChildControls()
		{
            if (m_pageCount < 0)
            {
                Controls.Add(new LiteralControl("PageCount not defined"));
            }

            // Without a usable request value, the page is at least 1.
            m_currentPage = Math.Max(1, m_currentPage);
            int requestedPage;
            // A request page value that parses wins over CurrentPage, but it is floored only at 0.
            // So page=-5 gives 0, and because 0 is neither positive nor a marker code,
            // DisplayScrollBar renders no entry for it.
            if (Page.Request["page"] != null && int.TryParse(Page.Request["page"], out requestedPage))
            {
                m_currentPage = Math.Max(0, requestedPage);
            }
           
#region Table 
            Table table1 = new Table();
            table1.Width = Unit.Percentage(100);
            table1.CssClass = "ice_listtable";
            Controls.Add(table1);
#endregion
            // RawUrl is passed so each link keeps the current path and query string, with the page
            // value given per link.
            DisplayScrollBar(table1, Page.Request.RawUrl, 1);
		}
		#endregion


		#region ItemTable

        private void DisplayScrollBar(Table pTable, string url, int columnSpan)
		{
            int[] pageSteps = CalculatePageSteps( m_currentPage, m_pageCount);

            TableRow tr = new TableRow();
            tr.CssClass = "ice_listtable";
            pTable.Controls.Add(tr);


            TableCell tc = new TableCell();
            tc.CssClass = "ice_listtable";
            tc.HorizontalAlign = HorizontalAlign.Center;
            
            tr.Controls.Add(tc);
            // Each entry is preceded by a non-breaking space. The current page is checked before
            // the other positive pages, so it shows as bold text rather than as a link.
            foreach (int i in pageSteps)
            {
                tc.Controls.Add(new LiteralControl("&nbsp;"));
                if (i > 0 && i == m_currentPage)
                {
                    // current page (bold)
                    Label label = new Label();
                    label.Text = Html("" + i);
                    label.Style["font-weight"]= "bold";
                    tc.Controls.Add(label);
                }
                else if (i > 0)
                {
                    // ordinary page control
                    HyperLink hl = new HyperLink();
                    hl.CssClass = "ice_link";
                    hl.Text = Html("" + i);
                    hl.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", "" + i);
                    tc.Controls.Add(hl);
                }
                else if (i == c_pageStepNext)
                {
                    // next page
                    HyperLink hl = new HyperLink();
                    hl.CssClass = "ice_link";
                    hl.Text = Html(">");
                    hl.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", "" + (m_currentPage + 1));
                    tc.Controls.Add(hl);
                }
                else if (i == c_pageStepPrevious)
                {
                    // previous page
                    HyperLink hl = new HyperLink();
                    hl.CssClass = "ice_link";
                    hl.Text = Html("<");
                    hl.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", "" + (m_currentPage - 1));
                    tc.Controls.Add(hl);
                }
                else if (i == c_pageStepSeparator)
                {
                    // separator
                    Label label = new Label();
                    label.Text = Html("...");
                    tc.Controls.Add(label);
                }

                // This sets the span on the single cell on every pass, with the same value each
                // time.
                tc.ColumnSpan = columnSpan;

            }

           
			
            
		}
		#endregion

        /// <summary>
        /// Builds the pager list for page pageNumber of maxPageNumber pages. It holds a previous
        /// arrow after page 1, then page 1 and power-of-ten jump points behind the current page,
        /// then up to three neighbours on each side, then a forward jump and a next arrow while
        /// pages remain. For page 57 of 200 it yields &lt;, 1, ..., 10, ..., 54 to 60, ..., 100,
        /// &gt;. For page 3 of 3 it yields &lt;, 1, 2, 3.
        /// </summary>
        protected int[] CalculatePageSteps( int pageNumber, int maxPageNumber)
        {
            List<int> pageStepList = new List<int>();

            // |< previous
            if (pageNumber > 1)
                pageStepList.Add(c_pageStepPrevious);

            if (pageNumber >= 5)
            {
                pageStepList.Add(1);
                pageStepList.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 100)
            {
                // For pages of 100 and up, this adds the power of ten that is one digit shorter
                // than the page, for example 10 for page 250.
                pageStepList.Add((int)Math.Pow(10.0, (int)Math.Log10(pageNumber) - 1));
                pageStepList.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 10)
            {
                // This is the power of ten with the page's digit count, for example 100 for page
                // 250. It is shown only when it is more than three pages behind, so it never
                // repeats one of the neighbours.
                int number =(int) Math.Pow(10.0, (int)Math.Log10(pageNumber));
                if (number < pageNumber - 3)
                {
                    pageStepList.Add(number);
                    pageStepList.Add(c_pageStepSeparator);
                }
            }
            if (pageNumber >= 4)
                pageStepList.Add(pageNumber - 3);
            if (pageNumber >= 3)
                pageStepList.Add(pageNumber - 2);
            if (pageNumber >= 2)
                pageStepList.Add(pageNumber - 1);

            // current page
            pageStepList.Add(pageNumber);

            if ((pageNumber + 1) <= maxPageNumber)
                pageStepList.Add(pageNumber + 1);
            if ((pageNumber + 2) <= maxPageNumber)
                pageStepList.Add(pageNumber + 2);
            if ((pageNumber + 3) <= maxPageNumber)
                pageStepList.Add(pageNumber + 3);

            // next number
            if ((pageNumber + 3) < maxPageNumber)
            {
                pageStepList.Add(c_pageStepSeparator);

                // The forward jump is the next power of ten above the page's digit count, for
                // example 1000 for page 250. When that value is not strictly inside the remaining
                // range, the last page is shown instead, so page 250 of 1000 ends with ..., 1000.
                int number = (int)Math.Pow(10.0, (int)Math.Log10(pageNumber) + 1);
                if (number > (pageNumber + 3) && number < maxPageNumber)
                {
                    pageStepList.Add(number);
                }
                else
                {
                   pageStepList.Add(maxPageNumber);
                }
            }

            // ->> next
            if (pageNumber < maxPageNumber)
                pageStepList.Add(c_pageStepNext);

			int[] pageSteps = pageStepList.ToArray();

            return pageSteps;
        }

        /// <summary>
        /// This variant has no page count. It always adds the next three pages and the next arrow,
        /// and it adds the next power of ten only when that lies beyond pageNumber + 3: 10 for page
        /// 5, but nothing for page 8.
        /// </summary>
        protected int[] CalculatePageSteps(int pageNumber)
        {
            List<int> pageStepList = new List<int>();

            // |< previous
            if (pageNumber > 1)
                pageStepList.Add(c_pageStepPrevious);

            if (pageNumber >= 5)
            {
                pageStepList.Add(1);
                pageStepList.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 100)
            {
                pageStepList.Add((int)Math.Pow(10.0, (int)Math.Log10(pageNumber) - 1));
                pageStepList.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 10)
            {
                int number = (int)Math.Pow(10.0, (int)Math.Log10(pageNumber));
                if (number < pageNumber - 3)
                {
                    pageStepList.Add(number);
                    pageStepList.Add(c_pageStepSeparator);
                }
            }
            if (pageNumber >= 4)
                pageStepList.Add(pageNumber - 3);
            if (pageNumber >= 3)
                pageStepList.Add(pageNumber - 2);
            if (pageNumber >= 2)
                pageStepList.Add(pageNumber - 1);

            // current page
            pageStepList.Add(pageNumber);
            
            // next page
            pageStepList.Add(pageNumber + 1);
            pageStepList.Add(pageNumber + 2);
            pageStepList.Add(pageNumber + 3);
            
            // the next ten number
            int number2 = (int)Math.Pow(10.0, (int)Math.Log10(pageNumber) + 1);
            if (number2 > (pageNumber + 3))
            {
                pageStepList.Add(c_pageStepSeparator);
                pageStepList.Add((int)Math.Pow(10.0, (int)Math.Log10(pageNumber) + 1));
            }

            // ->> next
            pageStepList.Add(c_pageStepNext);

            int[] pageSteps = new int[pageStepList.Count];
            pageStepList.CopyTo(pageSteps);

            return pageSteps;
        }
	}
}
