/*
 * Renders a pager for search results and keeps its state in four hidden inputs posted back with
 * the form: offset, page size, result count and a show flag. Client script on each page link
 * writes the target offset into those inputs before posting back, and the link's Click then raises
 * DoSearchClick. The owner reads GetOffset, GetPageSize and GetResultCount, uses
 * ShowPagingOnPageLoad to decide whether to show the pager, and calls PreparePaging to build it.
 * CalculatePageSteps turns the current page into page numbers mixed with negative markers.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// INamingContainer gives the child inputs and links IDs unique to each instance, so the
	/// ClientID values written into the scripts point at this instance's fields.
	/// </summary>
	public class ObjectFindPagingControl : IceNetWebControl, INamingContainer
	{
        /// <summary>
        /// Raised by every number, previous and next link after its script has set the hidden
        /// offset, so a handler can read the new offset with GetOffset.
        /// </summary>
        public EventHandler DoSearchClick;
		/// <summary>
		/// Markers in the step arrays; they are negative because every positive entry is a page
		/// number.
		/// </summary>
		public const int c_pageStepPrevious = -1;
		public const int c_pageStepNext = -2;
		public const int c_pageStepSeparator = -3;
        /// <summary>
        /// Used whenever the hidden page size is not positive, as on first load where it holds -1.
        /// </summary>
        protected int m_pageSize = 25;
        /// <summary>
        /// Read by InternalPreparePaging to find the last page; -1 means no count is known.
        /// </summary>
        private int m_resultcount = -1;
        private string m_urlprefix = "";
        /// <summary>
        /// These inputs carry the paging state between requests as strings, which the Get methods
        /// parse.
        /// </summary>
        public HtmlInputHidden InputHiddenPagingOffset;
        public HtmlInputHidden InputHiddenPagingResultCount;
        public HtmlInputHidden InputHiddenPageSize;
        public HtmlInputHidden InputHiddenPagingShow;
        /// <summary>
        /// Set by the owning page; OnLoad adds its reset script, and the page size dropdown clicks
        /// it to resubmit.
        /// </summary>
        public Button SubmitButton;
        /// <summary>
        /// Switches between paging bounded by ResultCount and open-ended paging, and changes how
        /// ShowPagingOnPageLoad decides.
        /// </summary>
        public bool ResultCountEnabled;
        public Boolean PageSizeChangeEnabled;

		[ThemeableAttribute(true)]
        public string UrlPrefix
        {
            get
            {
                return m_urlprefix;
            }

            set
            {
                m_urlprefix = value;
            }
        }

		[ThemeableAttribute(true)]
        public int DefaultPageSize
        {
            get
            {
                return m_pageSize;
            }

            set
            {
                m_pageSize = value;
            }
        }

		[ThemeableAttribute(true)]
        public int ResultCount
        {
            get
            {
                return m_resultcount;
            }

            set
            {
                m_resultcount = value;
            }
        }


		#region Constructors


        public ObjectFindPagingControl()
            : base()
        {
            this.Load += OnLoad;
            
            this.InputHiddenPagingOffset = new HtmlInputHidden();
            this.InputHiddenPagingShow = new HtmlInputHidden();
            this.InputHiddenPagingResultCount = new HtmlInputHidden();
            this.InputHiddenPageSize = new HtmlInputHidden();
            
            // -1 marks the page size and result count as not yet known.
            this.InputHiddenPagingShow.Value = "false";
            this.InputHiddenPagingOffset.Value = "0";
            this.InputHiddenPagingResultCount.Value = "-1";
            this.InputHiddenPageSize.Value = "-1";
        }

		#region -- Handling of Viewstate with controls --

        /// <summary>
        /// Adding the inputs as children puts them in the control tree, so their posted values are
        /// loaded back on postback.
        /// </summary>
        protected override void CreateChildControls()
        {
            Controls.Add(InputHiddenPagingShow);
			Controls.Add(InputHiddenPagingOffset);
            Controls.Add(InputHiddenPagingResultCount);
            Controls.Add(InputHiddenPageSize);
        }

		#endregion -- Handling of Viewstate with controls --


		private void OnLoad(object sender, EventArgs e)
		{
            // Creates the inputs before their values and ClientIDs are used below.
            EnsureChildControls();
			if(!Page.IsPostBack)
			{
                InputHiddenPagingShow.Value = "false";
                this.InputHiddenPagingOffset.Value = "0";
			}
            if (SubmitButton != null)
            {
                SubmitButton.Attributes.Add("language", "javascript");
                // A new search starts at offset 0 and sets the show flag to true, which
                // ShowPagingOnPageLoad reads when ResultCountEnabled is off.
                SubmitButton.Attributes.Add("onclick","document.getElementById('" + InputHiddenPagingShow.ClientID + "').value = 'true';" + "document.getElementById('" + InputHiddenPagingOffset.ClientID + "').value = '0';");
            }
		}
        #endregion

        public int GetPageSize()
        {
            // Int32.Parse throws FormatException on a non-numeric posted value; -1 here means no
            // size chosen.
            int pagesize = Int32.Parse(this.InputHiddenPageSize.Value);
            return pagesize;

        }

        public int GetOffset()
        {
            return Int32.Parse(this.InputHiddenPagingOffset.Value);

        }

        public int GetResultCount()
        {
            return Int32.Parse(this.InputHiddenPagingResultCount.Value);

        }

        /// <summary>
        /// With a count enabled the pager shows once a count of 0 or more has been posted back;
        /// otherwise it follows the flag set by the submit button script.
        /// </summary>
        public Boolean ShowPagingOnPageLoad()
        {
            Boolean returnValue = false;
            if (ResultCountEnabled)
            {
                returnValue = GetResultCount() >= 0;
            }
            else
            {
                returnValue = Boolean.Parse(InputHiddenPagingShow.Value);
            }
            return returnValue;
        }

        public Table PreparePaging()
        {
            // Aufbau einer Tabelle in folgender Form:
            //   1  2  3  4  5  <  >
            Table table = new Table();
            table.Width = this.Width;
            // Builds one cell in row 1 of a data-table styled table as wide as this control.
            TableBuilder tableBuilder = new TableBuilder(table, "", TableBuilder.CssStyles.DataTable);
            InternalPreparePaging(tableBuilder, 1);
            return table;
        }


        void pageClick_Click(object sender, EventArgs e)
        {
            if (DoSearchClick != null)
                DoSearchClick(this, e);
        }

        private void InternalPreparePaging(TableBuilder tableBuilder, int row)
        {
            // A posted size of 0 or less, such as the initial -1, falls back to DefaultPageSize.
            int pagesize = DefaultPageSize;
            if (this.GetPageSize() > 0)
            {
                pagesize = this.GetPageSize();
            }
            int offset = int.Parse(this.InputHiddenPagingOffset.Value);
            // Pages are numbered from 1: offset 50 with size 25 gives page 3.
            int curpage = offset / pagesize + 1; // Damit wird das korrekte Offset berechnet!

            // Calculate a list of possible pages
            int[] pagesteps = null;
            string selectOnChangeClause = "";

            if (this.ResultCountEnabled)
            {
                // The count comes from the ResultCount property, not the hidden field. With 100
                // results and size 25 this gives 4; with no results it still gives 1.
                int maxpage = (this.m_resultcount - 1) / pagesize + 1;
                pagesteps = CalculatePageSteps(curpage, maxpage);
                // Each link also writes the known count back into the hidden field, so it is still
                // there after the postback.
                selectOnChangeClause = "document.getElementById('" + InputHiddenPagingResultCount.ClientID + "').value = '" + m_resultcount + "';";
            }
            else
            {
                pagesteps = CalculatePageSteps(curpage);
            }

            // Draw a list of possible pages
            tableBuilder.NewRow();
            TableCell tableCell = tableBuilder.NewCell(row, "");

            PlaceHolder placeholderPagingRow = new PlaceHolder();

            bool previousExisting = false;
            bool nextExisting = false;
            // Create paging item for NEXT
            LinkButton pnext = new LinkButton();
            pnext.CssClass = "ice_link";
            pnext.ID = "pg_next";
            pnext.EnableViewState = false;
            // HANDLING OF QUOTATION CHARACTERS
            pnext.Text = Html(">");
            pnext.Attributes.Add("language", "javascript");
            // hidden offset field has to be set in plain javascript - no viewstate handling would work
            pnext.Attributes.Add("onclick", "document.getElementById('" + InputHiddenPagingOffset.ClientID + "').value = '" + (curpage * pagesize).ToString() + "';" + selectOnChangeClause + " return true;");
            pnext.Click += new EventHandler(pageClick_Click);

            // Create paging item for PREVIOUS
            LinkButton pprevious = new LinkButton();
            pprevious.CssClass = "ice_link";
            pprevious.ID = "pg_previous";
            // HANDLING OF QUOTATION CHARACTERS
            pprevious.Text = Html("<");
            pprevious.EnableViewState = false;
            // hidden offset field has to be set in plain javascript - no viewstate handling would work
            pprevious.Attributes.Add("language", "javascript");
            // Previous moves to (curpage - 2) * pagesize: on page 3 with size 25 that is 25; the
            // step list only has a previous marker when the page is above 1.
            pprevious.Attributes.Add("onclick", "document.getElementById('" + InputHiddenPagingOffset.ClientID + "').value = '" + ((curpage - 2) * pagesize).ToString() + "';" + selectOnChangeClause + " return true;");
            pprevious.Click += new EventHandler(pageClick_Click);

            // Draw paging list with numbers / seperators / previous / next
            foreach (int currentstep in pagesteps)
            {
                placeholderPagingRow.Controls.Add(new LiteralControl("&nbsp;"));

                // Positive steps are page numbers; each link sets the offset to the first row of
                // its page.
                if (currentstep > 0)
                {
                    LinkButton pnr = new LinkButton();
                    pnr.CssClass = "ice_link";
                    pnr.ID = "pg_nr_" + Url(currentstep.ToString());
                    pnr.EnableViewState = false;
                    // HANDLING OF QUOTATION CHARACTERS
                    pnr.Text = Html(currentstep.ToString());
                    pnr.Attributes.Add("language", "javascript");
                    pnr.Attributes.Add("onclick", "document.getElementById('" + InputHiddenPagingOffset.ClientID + "').value = '" + ((currentstep - 1) * pagesize).ToString() + "';" + selectOnChangeClause + " return true;");
                    pnr.Click += new EventHandler(pageClick_Click);
                    // The current page is shown but cannot be clicked.
                    if (currentstep == curpage)
                    {
                        pnr.Enabled = false;
                    }
                    placeholderPagingRow.Controls.Add(pnr);
                }
                else
                {
                    if (currentstep == c_pageStepNext)
                    {
                        placeholderPagingRow.Controls.Add(pnext);
                        nextExisting = true;
                    }
                    else
                        if (currentstep == c_pageStepPrevious)
                        {
                            placeholderPagingRow.Controls.Add(pprevious);
                            previousExisting = true;
                        }
                        else
                            if (currentstep == c_pageStepSeparator)
                            {
                                Label sep = new Label();
                                sep.Text = Html("...");
                                placeholderPagingRow.Controls.Add(sep);
                            }
                }
            }
            // Next and previous are added invisibly when the step list lacks them, so both
            // controls with their fixed IDs are in the tree on every build.
            if (nextExisting == false)
            {
                pnext.Visible = false;
                placeholderPagingRow.Controls.Add(pnext);
            }
            if (previousExisting == false)
            {
                pprevious.Visible = false;
                placeholderPagingRow.Controls.Add(pprevious);
            }

            // Show select field for number of topics per page
            if (this.PageSizeChangeEnabled == true)
            {
                DropDownList pdropdown = new DropDownList();
                pdropdown.EnableViewState = false;
                pdropdown.CssClass = "ice_input";
                pdropdown.Style["width"] = "4em";

                pdropdown.Items.Add(new ListItem("10", "10"));
                pdropdown.Items.Add(new ListItem("25", "25"));
                pdropdown.Items.Add(new ListItem("50", "50"));
                pdropdown.Items.Add(new ListItem("100", "100"));

                // Page size choices are fixed at 10, 25, 50 and 100; a stored or default size
                // outside this list is added as an extra choice.
                int pagesizeselected = this.GetPageSize();
                // A posted size of 30, for example, is not among the fixed choices and is added so
                // it can be selected.
                string pagesizeValue = (pagesizeselected > 0 ? pagesizeselected : m_pageSize) + "";
                if (pdropdown.Items.FindByValue(pagesizeValue) == null)
                {
                    pdropdown.Items.Add(new ListItem(pagesizeValue, pagesizeValue));
                }
                if (pagesizeselected > 0)
                {
                    pdropdown.SelectedValue = pagesizeselected + "";
                }
                else
                {
                    pdropdown.SelectedValue = m_pageSize + "";
                }

                pdropdown.Attributes.Add("language", "javascript");
                // Changing the size clears the count to -1, starts again at offset 0, stores the
                // new size and clicks SubmitButton to post back.
                pdropdown.Attributes["onchange"] = "document.getElementById('" + InputHiddenPagingResultCount.ClientID + "').value = '-1'; "
                                                  + "document.getElementById('" + InputHiddenPagingOffset.ClientID + "').value = '0'; "
                                                  + "document.getElementById('" + InputHiddenPageSize.ClientID + "').value = this.options[this.selectedIndex].value; "
                                                  + "document.getElementById('" + SubmitButton.ClientID + "').click(); ";

                // The dropdown is placed beside the page links in one vertically aligned table.
                tableCell.Controls.Add(HtmlUtils.CreateVerticalAlignmentTable(
                    new Control[] { placeholderPagingRow, pdropdown }));
            }
            else
            {
                tableCell.Controls.Add(placeholderPagingRow);
            }
        }

        /// <summary>
        /// Berechnet eine Reihe von möglichen Seiten anhand der aktuellen Seitenzahl und der maximalen Seitenzahl
        /// </summary>
        /// <param name="pageNumber">Aktuelle Seitenzahl</param>
        /// <param name="maxPageNumber">maximale Seitenzahl</param>
        /// <returns>Liste der Seitenreferenzen und Trennzeichen</returns>
        protected int[] CalculatePageSteps(int pageNumber, int maxPageNumber)
        {
            // Example with page 13 of 555: < 1 ... 10 11 12 13 14 15 16 ... 100 >, where each gap
            // is c_pageStepSeparator.
            var pagesteps = new System.Collections.Generic.List<int>();

            //[Vorherige][1]...[11][12][13][14][15][16][17][18][19]...[555][Nächste]
            if (pageNumber > 1)
                pagesteps.Add(c_pageStepPrevious);

            // From page 5 on, page 1 and a gap lead the list.
            if (pageNumber >= 5)
            {
                pagesteps.Add(1);
                pagesteps.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 100)
            {
                // From page 100 on, a power of ten one digit shorter is offered: page 250 gives
                // 10.
                pagesteps.Add(Convert.ToInt32(Math.Pow(10, (int)Math.Log10(pageNumber) - 1)));
                pagesteps.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 10)
            {
                // The power of ten at or below the page (page 13 gives 10) is added only when it
                // lies more than three below, so it does not repeat pageNumber - 3.
                int pageProximiumLower = Convert.ToInt32(Math.Pow(10, (int)Math.Log10(pageNumber)));
                if (pageProximiumLower < pageNumber - 3)
                {
                    pagesteps.Add(pageProximiumLower);
                    pagesteps.Add(c_pageStepSeparator);
                }
            }

            // Up to three pages before the current one, none below 1.
            if (pageNumber >= 4)
                pagesteps.Add(pageNumber - 3);

            if (pageNumber >= 3)
                pagesteps.Add(pageNumber - 2);

            if (pageNumber >= 2)
                pagesteps.Add(pageNumber - 1);

            pagesteps.Add(pageNumber);

            // Up to three pages after the current one, none past the last page.
            if (pageNumber + 1 <= maxPageNumber)
                pagesteps.Add(pageNumber + 1);

            if (pageNumber + 2 <= maxPageNumber)
                pagesteps.Add(pageNumber + 2);

            if (pageNumber + 3 <= maxPageNumber)
                pagesteps.Add(pageNumber + 3);

            // A gap and a far target appear only when pages remain beyond pageNumber + 3.
            if (pageNumber + 3 < maxPageNumber)
            {
                pagesteps.Add(c_pageStepSeparator);
                // The next power of ten is used if it lies inside the range; page 250 of 555 gives
                // 1000, which is too large, so 555 is added instead.
                int pageProximiumUpper = Convert.ToInt32(Math.Pow(10, (int)Math.Log10(pageNumber) + 1));
                if ((pageProximiumUpper > pageNumber + 3) && (pageProximiumUpper < maxPageNumber))
                {
                    pagesteps.Add(pageProximiumUpper);
                }
                else
                    pagesteps.Add(maxPageNumber);
            }

            // No next marker on the last page; with a maximum of 1 the list is just [1].
            if (pageNumber < maxPageNumber)
                pagesteps.Add(c_pageStepNext);

            return pagesteps.ToArray();
        }

        /// <summary>
        /// Berechnet eine Reihe von möglichen Seiten anhand der aktuellen Seitenzahl.
        /// Dabei wird von einer unendlichen Seitenzahl ausgegangen.
        /// </summary>
        /// <param name="pageNumber">Aktuelle Seitenzahl</param>
        /// <returns>Liste der Seitenreferenzen und Trennzeichen</returns>
        protected int[] CalculatePageSteps(int pageNumber)
        {
            // Same as the bounded variant, but with no last page it always shows three following
            // pages and a next marker: page 1 gives 1 2 3 4 ... 10 >.
            var pagesteps = new System.Collections.Generic.List<int>();

            if (pageNumber > 1)
                pagesteps.Add(c_pageStepPrevious);

            if (pageNumber >= 5)
            {
                pagesteps.Add(1);
                pagesteps.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 100)
            {
                pagesteps.Add(Convert.ToInt32(Math.Pow(10, (int)Math.Log10(pageNumber) - 1)));
                pagesteps.Add(c_pageStepSeparator);
            }

            if (pageNumber >= 10)
            {
                int pageProximiumLower = Convert.ToInt32(Math.Pow(10, (int)Math.Log10(pageNumber)));
                if (pageProximiumLower < pageNumber - 3)
                {
                    pagesteps.Add(pageProximiumLower);
                    pagesteps.Add(c_pageStepSeparator);
                }
            }

            if (pageNumber >= 4)
                pagesteps.Add(pageNumber - 3);

            if (pageNumber >= 3)
                pagesteps.Add(pageNumber - 2);

            if (pageNumber >= 2)
                pagesteps.Add(pageNumber - 1);

            pagesteps.Add(pageNumber);
            pagesteps.Add(pageNumber + 1);
            pagesteps.Add(pageNumber + 2);
            pagesteps.Add(pageNumber + 3);

            // The gap and next power of ten appear only when that power lies beyond pageNumber +
            // 3: page 8 gives 10, which is not above 11, so the list ends at 11 and then next.
            if (Convert.ToInt32(Math.Pow(10, (int)Math.Log10(pageNumber) + 1)) > pageNumber + 3)
            {
                pagesteps.Add(c_pageStepSeparator);
                pagesteps.Add(Convert.ToInt32(Math.Pow(10, (int)Math.Log10(pageNumber) + 1)));
            }

            pagesteps.Add(c_pageStepNext);

            int[] results = new int[pagesteps.Count];
            pagesteps.CopyTo(results);
            return results;
        }
    }
}
