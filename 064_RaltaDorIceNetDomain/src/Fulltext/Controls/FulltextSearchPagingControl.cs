/*
 * Renders a one-row pager from a list of page numbers and marker values computed around the
 * current page. Each entry becomes a bold label, a link, an arrow link or an ellipsis. Real pages
 * are positive and the three markers are negative constants, so both share one int array. The
 * current page comes from CurrentPage, and a numeric "page" request parameter overrides it. Every
 * link rewrites that same parameter on the raw request URL, and PageCount bounds the forward
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
	public class FulltextSearchPagingControl : IceNetWebControl
	{
		public int PageCount
		{
			get{return m_pageCount;}
			set{m_pageCount=value;}
		}
	
		public int CurrentPage
		{
			get{return m_currentPage;}
			set{m_currentPage=value;}
		}

		/// <summary>
		/// Negative so they never collide with page numbers, which DisplayScrollBar recognizes by
		/// being greater than zero.
		/// </summary>
		public const int c_pageStepPrevious = -1;
		public const int c_pageStepNext = -2;
		public const int c_pageStepSeparator = -3;

		private int m_pageCount = -1;
		private int m_currentPage = -1;
	

		override protected void CreateChildControls()
		{
			// A missing PageCount only adds a notice. Rendering continues with -1 as the upper
			// bound, which suppresses every forward entry and the next arrow.
			if(m_pageCount < 0)
				this.Controls.Add(new LiteralControl("PageCount not defined"));
			
			m_currentPage = Math.Max(1,m_currentPage);
		
			// A non-numeric "page" value is ignored; zero is let through here.
			int requestedPage;
			if( Page.Request["page"] != null && Int32.TryParse(Page.Request["page"], out requestedPage))
				m_currentPage = Math.Max(0, requestedPage);


            Table m_pTable = new Table();
            m_pTable.Width = Unit.Percentage(100);
			m_pTable.CssClass = "ice_listtable";
			this.Controls.Add(m_pTable);

			DisplayScrollBar(m_pTable, Page.Request.RawUrl, 1);
		}

		
		private void DisplayScrollBar(Table pTable, string url, int columnSpan)
		{

			int[] pageSteps = CalculatePageSteps(m_currentPage, m_pageCount);

            TableRow pRow = new TableRow();
            pRow.CssClass = "ice_listtable";
            pTable.Controls.Add(pRow);


            TableCell pColumn = new TableCell();
            pColumn.CssClass = "ice_listtable";
            pColumn.HorizontalAlign = HorizontalAlign.Center;
            pRow.Controls.Add(pColumn);

			// Each entry is preceded by a non-breaking space. A step of 0, which a "page=0"
			// request yields, matches no branch and renders only that space.
			foreach(int pageStep in pageSteps)
			{

				pColumn.Controls.Add(new LiteralControl("&nbsp;"));
            
				if(pageStep > 0 && pageStep == m_currentPage)
				{
                    Label pLabel = new Label();
                    pLabel.Text = Html(pageStep.ToString());
                    pLabel.Style["font-weight"] = "bold";

					pColumn.Controls.Add(pLabel);
				}
				else if(pageStep > 0)
				{
       				
					HyperLink pLinkControl = new HyperLink();
					pLinkControl.CssClass = "ice_link";    
					pLinkControl.Text = Html(pageStep.ToString());
                    pLinkControl.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", pageStep.ToString());
					pColumn.Controls.Add(pLinkControl);
				}
				else if(pageStep == c_pageStepNext)
				{
					HyperLink pLinkControl = new HyperLink();
					pLinkControl.CssClass = "ice_link";    
					pLinkControl.Text = Html(">");
					// Arrows link relative to the current page, not to the neighbouring entry in
					// the list.
					pLinkControl.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", (m_currentPage+1).ToString());
					pColumn.Controls.Add(pLinkControl);
				}
				else if(pageStep == c_pageStepPrevious)
				{
					HyperLink pLinkControl = new HyperLink();
					pLinkControl.CssClass = "ice_link";    
					pLinkControl.Text = Html("<");
					pLinkControl.NavigateUrl = UrlUtils.GetUrlWithParam(url, "page", (m_currentPage-1).ToString());
					pColumn.Controls.Add(pLinkControl);
				}
				else if(pageStep == c_pageStepSeparator)
				{
                    Label pLabel = new Label();
                    pLabel.Text = Html("...");
					pColumn.Controls.Add(pLabel);
				}				
				
				// All entries share one cell, so this span applies to the whole pager row.
				pColumn.ColumnSpan=columnSpan;
			}
		}


		/// <summary>
		/// Ermittelt die Seiteneinstiege soundso auf bsp. FlickR
		/// left = abstände beginnend links von aktuellem 
		/// right = abstände beginnend rechts vom aktuellen 
		/// seiten decider = Faktor für seitenabstände nach links und recht head/tail 
		/// </summary>
		protected int[] CalculatePageSteps(int pageNumber, int maxPageNumber)
		{
			// Entries are appended left to right: the previous arrow, head anchors, three pages on
			// each side of the current one, a tail anchor and the next arrow. For page 7 of 10
			// this gives <, 1, ..., 4, 5, 6, 7, 8, 9, 10, >.
			List<int> pageSteps = new List<int>();
            
			// Trenner
			if(pageNumber > 1)
			{
				pageSteps.Add(c_pageStepPrevious);
			}

			// 1 am Anfang (aber nicht bei 1-4)
			if(pageNumber >= 5)
			{
				pageSteps.Add(1);
				pageSteps.Add(c_pageStepSeparator);
			}

			// 2 am Anfang (aber nicht bei 1-99)
			if(pageNumber >= 100)
			{
				// Page 150 has a Log10 of about 2.18, truncated to 2, so 10^(2-1) = 10 becomes an
				// extra head anchor.
				pageSteps.Add((int)Math.Pow(10, (int)Math.Log10(pageNumber) -1));
				pageSteps.Add(c_pageStepSeparator);
			}

			// 1 am Anfang (aber nicht bei 1-10)
			if(pageNumber >= 10)
			{
				// This is the largest power of ten not above the page, shown only when it lies
				// more than three below it. Page 150 gives 100, which is below 147 and is kept.
				// Page 12 gives 10, which is not below 9 and is dropped.
				int pageStep = (int)Math.Pow(10, (int)Math.Log10(pageNumber) );

				if( pageStep < pageNumber - 3)
				{
					pageSteps.Add(pageStep);
					pageSteps.Add(c_pageStepSeparator);
				}
			}

			// Aktuell -3 von Akt.aus  (aber nicht bei 1-4)

			if(pageNumber >= 4)
			{
				pageSteps.Add(pageNumber - 3);
			}

			// Aktuell -2 von Akt.aus  (aber nicht bei 1-3)
			if(pageNumber >= 3)
			{
				pageSteps.Add(pageNumber - 2);
			}

			// Aktuell -1 von Akt.aus  (aber nicht bei 1-2)
			if(pageNumber >= 2)
			{
				pageSteps.Add(pageNumber-1);
			}

			// Akt
			pageSteps.Add(pageNumber);
	
			// Aktuell +1 aus  (aber nicht höher als MaxPageNumber)
			if(pageNumber+1 <= maxPageNumber)
			{
				pageSteps.Add(pageNumber+1);
			}

			// Aktuell +2 aus  (aber nicht höher als MaxPageNumber)
			if(pageNumber+2 <= maxPageNumber)
			{
				pageSteps.Add(pageNumber+2);
			}

	
			// Aktuell +3 aus  (aber nicht höher als MaxPageNumber)
			if(pageNumber+3 <= maxPageNumber)
			{
				pageSteps.Add(pageNumber+3);
			}

			// +1 am Ende
			if(pageNumber+3 < maxPageNumber)
			{
				pageSteps.Add(c_pageStepSeparator);

				int pageStep = (int)Math.Pow(10, (int)Math.Log10(pageNumber) + 1 );

				if(pageStep > pageNumber + 3 && pageStep < maxPageNumber)
				{
					pageSteps.Add(pageStep);
				}
				else
				{
					pageSteps.Add(maxPageNumber);
				}
			}

		
			if(pageNumber < maxPageNumber)
			{
				pageSteps.Add(c_pageStepNext);
			}

			return pageSteps.ToArray();
		}

        /// <summary>
        /// Same layout without an upper bound: the three following pages and the next arrow are
        /// always added, and the tail is the next power of ten only when it lies beyond page+3.
        /// Page 8 gives &lt;, 1, ..., 5, 6, 7, 8, 9, 10, 11, &gt; with no tail, since 10 is not
        /// beyond 11.
        /// </summary>
        protected int[] CalculatePageSteps(int pageNumber)
        {
            List<int> pageSteps = new List<int>();

            // Trenner
            if (pageNumber > 1)
            {
                pageSteps.Add(c_pageStepPrevious);
            }

            // 1 am Anfang (aber nicht bei 1-4)
            if (pageNumber >= 5)
            {
                pageSteps.Add(1);
                pageSteps.Add(c_pageStepSeparator);
            }

            // 2 am Anfang (aber nicht bei 1-99)
            if (pageNumber >= 100)
            {
                pageSteps.Add((int)Math.Pow(10, (int)Math.Log10(pageNumber) - 1));
                pageSteps.Add(c_pageStepSeparator);
            }

            // 1 am Anfang (aber nicht bei 1-10)
            if (pageNumber >= 10)
            {
                int pageStep = (int)Math.Pow(10, (int)Math.Log10(pageNumber));

                if (pageStep < pageNumber - 3)
                {
                    pageSteps.Add(pageStep);
                    pageSteps.Add(c_pageStepSeparator);
                }
            }

            // Aktuell -3 von Akt.aus  (aber nicht bei 1-4)
            if (pageNumber >= 4)
            {
                pageSteps.Add(pageNumber - 3);
            }

            // Aktuell -2 von Akt.aus  (aber nicht bei 1-3)
            if (pageNumber >= 3)
            {
                pageSteps.Add(pageNumber - 2);
            }

            // Aktuell -1 von Akt.aus  (aber nicht bei 1-2)
            if (pageNumber >= 2)
            {
                pageSteps.Add(pageNumber - 1);
            }

            // Akt
            pageSteps.Add(pageNumber);

            // Aktuell +1 aus  
            pageSteps.Add(pageNumber + 1);
           

            // Aktuell +2 aus 
            pageSteps.Add(pageNumber + 2);
                    

            // Aktuell +3 aus
            pageSteps.Add(pageNumber + 3);
            
            // +1 am Ende
            int pageStep1 = (int)Math.Pow(10, (int)Math.Log10(pageNumber) + 1 );
         
            if( pageStep1 > pageNumber + 3)
            {
                pageSteps.Add(c_pageStepSeparator);
			    pageSteps.Add( pageStep1);
            }
             
			pageSteps.Add(c_pageStepNext);

            // gesammelte Seiteneinstiege
            int[] result  = new int[pageSteps.Count];
            pageSteps.CopyTo(result);

            return result;
            
        }
			
	}
}
