/*
 * Runs the full-text search for one page and writes each hit straight into the control tree,
 * followed by a pager. The page comes from the request and becomes a result offset. The results go
 * one by one through the Display event, so subscribers can adjust or cancel each hit before it is
 * rendered. The total hit count is not known here, so the page count handed to the pager is
 * estimated from whether this page came back full.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.FullText.Controls
{
	public class FullTextSearchResultsControl : IceNetWebControl
	{
		private int m_pageNumber;

		public event FullTextSearchResultDisplayEventHandler Display;

		public Int32 PageSize { get; set; }

        private string fragmentSeparator = "...";

		#region attributes

		private FulltextSearchParameters m_pFulltextSearchParameters;

		public FulltextSearchParameters FulltextSearchParameters
		{
			get { return m_pFulltextSearchParameters; }
			set { m_pFulltextSearchParameters = value; }
		}

		private ILocalizationProvider m_pLocalizationProvider;
		#endregion

		#region constructors

		public FullTextSearchResultsControl(ILocalizationProvider pLocalizationProvider)
		{
			m_pLocalizationProvider = pLocalizationProvider;
		}
		#endregion


		#region CreateChildControls
		protected override void CreateChildControls()
		{
			// The page defaults to 1. A page value that parses is used as it is, with no lower
			// bound.
			m_pageNumber = 1;
			int requestedPage;
			if (Page.Request["page"] != null && int.TryParse(Page.Request["page"], out requestedPage))
			{
				m_pageNumber = requestedPage;
			}

            int resultCount = 0;
			int maximumPageNumber = 1;

			m_pFulltextSearchParameters.UserName = IceNetUserName;
			// The offset skips the earlier pages; for example, page 3 with PageSize 20 starts at
			// result 40.
			m_pFulltextSearchParameters.Offset = (m_pageNumber - 1) * PageSize;
			List<FulltextSearchResult> searchResults = FulltextIndex.Search(m_pFulltextSearchParameters);

			if (searchResults != null && searchResults.Count > 0)
			{
				// A non-empty page allows three more pages in the pager, and the next check cuts
				// this back to the current page when the page came back short. With PageSize 10 on
				// page 2, 10 hits give 5 and 7 hits give 2.
				maximumPageNumber = m_pageNumber + 3;
				foreach (FulltextSearchResult searchResult in searchResults)
				{
					if (AddFoundObject(searchResult))
					{
						resultCount++;
					}
				}
			}
			if (searchResults == null || searchResults.Count < PageSize)
			{
				maximumPageNumber = m_pageNumber;
			}

			// Only hits that handlers did not cancel are counted. So a page where every hit was
			// cancelled shows the no-items text, while the pager may still offer the following
			// pages.
			if (resultCount == 0)
			{
				BuildEmptyRow();
			}

			{
				Table table1 = new Table();
				Controls.Add(table1);
				// The table is handed to TableBuilder, but no hits go into it, since they were
				// already added to Controls above.
				new TableBuilder(table1, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);


				FullTextSearchPagingControl pagingControl = new FullTextSearchPagingControl();
				pagingControl.PageCount = maximumPageNumber;
				// The pager also reads the request's page value itself and prefers it to this
				// value.
				pagingControl.CurrentPage = m_pageNumber;
				Controls.Add(pagingControl);
			}
		}
		#endregion

		#region		 private methods
		private void BuildEmptyRow()
		{

			Controls.Add(new LiteralControl("<div>"));
			Controls.Add(new LiteralControl(WebTexts.NoItemsFound));
			Controls.Add(new LiteralControl("</div>"));

		}



        /// <summary>
        /// Writes the preview fragments between line breaks, separated by an ellipsis. Each text
        /// item goes through Html first and only then gets bold tags when highlighted, so the tags
        /// stay markup. Items that are blank after trimming are dropped, and the rest are padded
        /// with non-breaking spaces.
        /// </summary>
        private void AddContent(FulltextSearchResult pFulltextSearchResult)
        {
            List<FulltextSearchResult.Fragment> previews = pFulltextSearchResult.Preview;
            if (previews != null && previews.Count>0)
            {
                Controls.Add(new LiteralControl("<br/>"));

                bool firstFragment = true;
                string text;
                
                foreach (FulltextSearchResult.Fragment fragment in previews)
                {
                    if (!firstFragment)
                    {
                        Controls.Add(new LiteralControl(fragmentSeparator));
                    }
                    else
                    {
                        firstFragment = false;
                    }

                    foreach (FulltextSearchResult.TextFragmentItem inner in fragment.TextItems)
                    {
                        
                        text = Html(inner.Text);
                        if (inner.IsHighlighted)
                        {
                            text = "<b>" + text + "</b>";
                        }

                        if (text.Trim().Length > 0)
                        {
                            text = "&nbsp;" + text + "&nbsp;";
                            Controls.Add(new LiteralControl(text));
                        }
                    
                    }
                }
                Controls.Add(new LiteralControl("<br/>"));
            
            }
        
        }


        private bool AddFoundObject(FulltextSearchResult pFulltextSearchResult)
		{
           
			FullTextSearchResultDisplayEventArgs overrideResult = new FullTextSearchResultDisplayEventArgs(pFulltextSearchResult);
			if(Display != null)
			{
				Display(this, overrideResult);
			}
			if (!overrideResult.CancelResult)
			{


				Controls.Add(new LiteralControl("<div style=\"width:80%;\" >"));

                // image
				Image imgAttachment = new Image();
                imgAttachment.ImageUrl = overrideResult.ImageUrl;
				Controls.Add(imgAttachment);
				Controls.Add(new LiteralControl(" "));

                // The label falls back from ObjectName to ObjectId, and a non-empty DisplayText
                // from a handler replaces both.
                string altText = pFulltextSearchResult.Item.ObjectId;
                if (pFulltextSearchResult.Item.ObjectName != null)
				{
					altText = pFulltextSearchResult.Item.ObjectName;
				} 
				else if (overrideResult.LinkEnabled)
				{
					altText = pFulltextSearchResult.Item.ObjectId;
				}
				
                string text = String.IsNullOrEmpty(overrideResult.DisplayText) ? altText : overrideResult.DisplayText;
                

                if (overrideResult.DescriptionEnabled && !string.IsNullOrEmpty(pFulltextSearchResult.Item.ObjectDescription))
                {
                    text = text+" "+pFulltextSearchResult.Item.ObjectDescription;
                }


                IceNetHyperLink mainLink = new IceNetHyperLink(overrideResult.NavigateUrlObj, text);
                // The link is enabled only when a handler turned LinkEnabled on and left
                // ObjectExists true.
                mainLink.Enabled = overrideResult.LinkEnabled && overrideResult.ObjectExists;
                Controls.Add(mainLink);
#region version
                Controls.Add(new LiteralControl("&nbsp;"));
                int fileVersion = pFulltextSearchResult.Item.FileVersion;
                // A version label appears for 0 and up; negative values skip it.
                if (fileVersion >= 0)
                {
                    Label lb = new Label();
                    lb.Text = "- [" + IceNetTexts.Version + ": " + fileVersion + "]";
                    lb.Style["color"] = "#00077c"; 
                    Controls.Add(lb);
                }
#endregion
                AddContent(pFulltextSearchResult);

#region file
                long fileSize = pFulltextSearchResult.Item.FileContentSize;

                // The file line appears only for hits with content. Sizes below 1024 print as
                // bytes, below 1024 * 1024 as KB, and above that as MB, rounded to one decimal
                // with halves going away from zero. For example, 1536 gives 1.5 KB and 3407872
                // gives 3.3 MB.
                if (fileSize > 0)
                {
                    StringBuilder tmp = new StringBuilder(pFulltextSearchResult.Item.FileName);
                   
                    tmp.Append(" - ");
                    if (fileSize < 1024)
                    {
                        tmp.Append(fileSize);
                        tmp.Append(" B ");
                    }
                    else if (fileSize < 1024 * 1024)
                    {
                        tmp.Append(Math.Round(fileSize / 1024.0, 1, MidpointRounding.AwayFromZero));
                        tmp.Append(" KB ");
                    }
                    else
                    {
                        tmp.Append(Math.Round(fileSize / (1024 * 1024.0), 1, MidpointRounding.AwayFromZero));
                        tmp.Append(" MB ");
                    }
                    // A change date equal to DateTime.MinValue is left out of the line.
                    if (pFulltextSearchResult.Item.ObjectChangedOn != DateTime.MinValue)
                    {
                        tmp.Append(" - ");
                        tmp.Append(DateTimeUtils.RenderLocal(pFulltextSearchResult.Item.ObjectChangedOn));
                    }

                    HyperLink link2 = new HyperLink();
                    link2.CssClass = "ice_link";
                    link2.Style["color"] = "#008000";
                    link2.NavigateUrl = overrideResult.NavigateUrlFile;
                    link2.Enabled = overrideResult.LinkEnabled && overrideResult.ObjectExists;
                    link2.Text = tmp.ToString();
                    Controls.Add(link2);
                }               
#endregion
				Controls.Add(new LiteralControl("</div><p/>"));
			}

			// Returning true tells CreateChildControls to count this hit.
			return !overrideResult.CancelResult;
		}

		#endregion
	}
}
