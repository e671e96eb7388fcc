/*
 * Runs one page of a full-text search and renders each hit as an icon, a title link, an optional
 * version, an XSLT-transformed content preview and an optional file link, followed by a pager. The
 * page number from the request sets the result offset in the search parameters, which must be
 * assigned before child controls are built. Before a hit is rendered, the Display event lets
 * subscribers adjust or cancel it. The total page count is never fetched; it is estimated from
 * whether the page came back full.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Xsl;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using Xml = System.Xml;

using RaltaDor.IceNet.Domain.Fulltext;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;



namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
	public delegate void FulltextSearchResultDisplayEventHandler(object sender, FulltextSearchResultDisplayEventArgs e);

	public class FulltextSearchResultsControl : IceNetWebControl
	{
        public int PageSize { get; set; }

		public event FulltextSearchResultDisplayEventHandler Display;

		private int m_pageNumber;
		private FulltextSearchParameters m_pFulltextSearchParameters;
        /// <summary>
        /// Loaded once from the embedded resource FulltextPreview.xslt in this type's namespace,
        /// then shared by all instances of the control.
        /// </summary>
        private static readonly XslCompiledTransform s_pPreviewXsl = new Func<XslCompiledTransform>(() =>
        {
            XslCompiledTransform t = new XslCompiledTransform(false);

            using (var s = typeof(FulltextSearchResultsControl).Assembly.GetManifestResourceStream(typeof(FulltextSearchResultsControl), "FulltextPreview.xslt"))
            using (var r = Xml.XmlReader.Create(s))
            {
                t.Load(r);
            }

            return t;
        })();

	
		public FulltextSearchParameters FulltextSearchParameters
		{
			get{return m_pFulltextSearchParameters; }
			set{m_pFulltextSearchParameters = value; }
		}


		
		public FulltextSearchResultsControl(): base()
		{
		}
	

		override protected void CreateChildControls()
		{
			m_pageNumber = 1;

			// A non-numeric "page" value is ignored and the first page is shown.
			int requestedPage;
			if( Page.Request["page"] != null && Int32.TryParse(Page.Request["page"], out requestedPage))
			{
				m_pageNumber = requestedPage;
			}

			int foundCount= 0;
            int pageCount = 1;

			// Page 3 with PageSize 10 gives Offset 20.
			m_pFulltextSearchParameters.Offset = (m_pageNumber-1) * PageSize;


            List<FulltextSearchResult> results = FulltextIndex.Search(m_pFulltextSearchParameters);

			if(results != null && results.Count > 0)
			{
                // Any hit lets the pager offer up to three pages beyond the current one.
                pageCount = m_pageNumber + 3;

				foreach(FulltextSearchResult result in results)
				{
					if(AddFoundObject(result))
						foundCount++;
				}
			}      

            // A short page is taken as the last one, and so is a missing result list.
            if (results == null || results.Count < PageSize)
            {
                // With PageSize 10 on page 2, ten results keep pageCount at 5, while four results
                // set it to 2 and the pager shows no next arrow.
                pageCount = m_pageNumber;
            }

			// Also reached when results exist but a Display handler cancelled every one of them.
			if(foundCount == 0)
			{
				BuildEmptyRow();
			}

            Table pTable = new Table();
            this.Controls.Add(pTable);
			TableBuilder pDataTable = new TableBuilder(pTable, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            // The pager also reads "page" from the request, so for positive values both controls
            // agree on the current page.
            FulltextSearchPagingControl pageControl = new FulltextSearchPagingControl();
            pageControl.PageCount = pageCount;
            pageControl.CurrentPage = m_pageNumber;
            this.Controls.Add(pageControl);
		}


		private void BuildEmptyRow()
		{
			this.Controls.Add(new LiteralControl("<div>"));
			this.Controls.Add(new LiteralControl(WebTexts.NoItemsFound));
			this.Controls.Add(new LiteralControl("</div>"));
		}

		private void AddContent(FulltextSearchResult pFulltextSearchResult)
		{
	            StringBuilder strbldr = new StringBuilder();

	            // The result's PreviewXml is transformed without arguments, and the output is
	            // inserted as raw markup between line breaks.
	            using (XmlReader xr = XmlReader.Create(new StringReader(pFulltextSearchResult.PreviewXml))) 
	            using (TextWriter tw = new StringWriter(strbldr))
	            {
	                s_pPreviewXsl.Transform(xr, null, tw);
	            }

				this.Controls.Add(new LiteralControl("<br />" + strbldr.ToString() + "<br />"));
		}
		
		private bool AddFoundObject(FulltextSearchResult pFulltextSearchResult)
		{
			FulltextSearchResultDisplayEventArgs pArgs = new FulltextSearchResultDisplayEventArgs(pFulltextSearchResult);
			
			// Handlers run before anything is rendered, so their changes to the args decide what
			// this method outputs.
			if(Display != null)
			{
				Display(this, pArgs);
			}

			if(!pArgs.CancelResult)
			{
				this.Controls.Add(new LiteralControl("<div style=\"width:80%;\" >"));
			
				Image pIcon = new Image();
				pIcon.ImageUrl = pArgs.ImageUrl;
				this.Controls.Add(pIcon);
				this.Controls.Add(new LiteralControl(" "));

				// The title falls back to the object id when the name is null.
				string name = pFulltextSearchResult.Item.ObjectId;
				if(pFulltextSearchResult.Item.ObjectName != null)
				{
					name = pFulltextSearchResult.Item.ObjectName;
				}
				else if(pArgs.LinkEnabled)
				{
					name = pFulltextSearchResult.Item.ObjectId;
				}

				// A handler-supplied DisplayText is used as given; only the fallback name passes
				// through Html.
				string text = String.IsNullOrEmpty(pArgs.DisplayText) ? Html(name) : pArgs.DisplayText;

				
				
				if(pArgs.DescriptionEnabled && !string.IsNullOrEmpty(pFulltextSearchResult.Item.ObjectDescription))
				{
					text = text + " " + Html(pFulltextSearchResult.Item.ObjectDescription);
				}

				IceNetHyperLink pLink = new IceNetHyperLink(pArgs.NavigateUrlObj, text);
				pLink.CssClass += " ice_text_title";
				// Both links are clickable only when a handler enabled links and the object
				// exists. With no handler, LinkEnabled stays false.
				pLink.Enabled = pArgs.LinkEnabled && pArgs.ObjectExists;
				this.Controls.Add(pLink);
				this.Controls.Add(new LiteralControl("&nbsp;"));


				long fileVersion = pFulltextSearchResult.Item.FileVersion;
				// Negative versions hide the label; zero is shown.
				if(fileVersion >= 0)
				{
					Label pFileVersionLabel = new Label();
					pFileVersionLabel.Text = "- [" + IceNetTexts.Version +": " + fileVersion.ToString() +"]";
					pFileVersionLabel.Style["color"] = "#00077c";
					this.Controls.Add(pFileVersionLabel);
				}

				AddContent(pFulltextSearchResult);

				long fileSize = pFulltextSearchResult.Item.FileContentSize;
				if(fileSize > 0)
				{
					StringBuilder fileInfo = new StringBuilder(pFulltextSearchResult.Item.FileName);
					fileInfo.Append(" - ");
			   
            		// Sizes use binary units with one decimal, rounded away from zero: 1536 bytes
            		// gives 1.5 KB and 1,572,864 bytes gives 1.5 MB.
            		if(fileSize < 1024)
            		{
                		fileInfo.Append(fileSize);
						fileInfo.Append(" B ");
            		}
            		else if(fileSize < 1048576)
            		{
						fileInfo.Append(Math.Round((double)fileSize/1024.0, 1,  MidpointRounding.AwayFromZero));
						fileInfo.Append(" KB ");
            		}
            		else
            		{
						fileInfo.Append(Math.Round((double)fileSize/1048576.0, 1,  MidpointRounding.AwayFromZero));
						fileInfo.Append(" MB ");
            		}
			   
            		// DateTime.MinValue is taken as no change date, and the date is left out.
            		if(pFulltextSearchResult.Item.ObjectChangedOn != DateTime.MinValue)
            		{
                		fileInfo.Append(" - ");
						fileInfo.Append(DateTimeUtils.RenderLocal(pFulltextSearchResult.Item.ObjectChangedOn));
            		}
			   
					HyperLink pFileLink = new HyperLink();
					pFileLink.CssClass = "ice_link";
					pFileLink.Style["color"] = "#008000"; 
					pFileLink.NavigateUrl = pArgs.NavigateUrlFile;
					pFileLink.Enabled = pArgs.LinkEnabled && pArgs.ObjectExists;
					pFileLink.Text = Html(fileInfo.ToString());
					this.Controls.Add(pFileLink);
				}

				
				this.Controls.Add(new LiteralControl("</div><p/>"));
			}

			// The caller counts only the results that were rendered.
			return !pArgs.CancelResult;
		}
	}
}
