/*
 * Runs one full-text search for the current page and renders each hit as a block with icon, title
 * link, optional version, an XSLT-rendered preview and, for items with content, a file link
 * showing size and change date, followed by a paging bar. The "page" request parameter sets the
 * search offset, and FulltextSearchParameters must be set before the child controls are built.
 * When configuration requires authorisation, the user's memberships and user name are added to the
 * parameters. Display handlers can change or cancel each hit. The total page count is not known,
 * so the bar offers three more pages after a full page and none after a short one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using WebControls = System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
    public class FullTextSearchResultsControl : IceNetWebControl
    {
        private int                        m_pageNumber;
        private FulltextSearchParameters   m_pFulltextSearchParameters;

        public event FullTextSearchResultDisplayEventHandler Display;

        public int PageSize { get; set; }

        public FulltextSearchParameters FulltextSearchParameters
        {
            get { return m_pFulltextSearchParameters; }
            set { m_pFulltextSearchParameters = value; }
        }

        /// <summary>
        /// Loaded once, when the type is first used, from a stylesheet embedded in this assembly,
        /// and shared by every instance. A missing resource makes type initialisation fail.
        /// </summary>
        private static readonly XslCompiledTransform s_pPreviewXsl =
            new Func<XslCompiledTransform>(() =>
                                           {
                                               XslCompiledTransform pXsl = new XslCompiledTransform(false);
                                               using (Stream pStream = typeof (FullTextSearchResultsControl).Assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.Fulltext.Controls.FullTextPreview.xslt"))
                                               {
                                                   using (XmlReader pReader = XmlReader.Create(pStream))
                                                   {
                                                       pXsl.Load(pReader);
                                                   }
                                               }
                                               return pXsl;
                                           }).Invoke();


        private string fragmentSeparator = "...";



        public FullTextSearchResultsControl()
        {
        }


        override protected void CreateChildControls()
        {
            m_pageNumber = 1;
            // Without a "page" parameter the first page is shown, and so it is with a value that is
            // not a number.
            int requestedPage;
            // Unlike the paging control, no lower bound is applied here, so the value is used as
            // parsed.
            if (this.Page.Request["page"] != null && int.TryParse(this.Page.Request["page"], out requestedPage)) m_pageNumber = requestedPage;

            int dataCount = 0;
            int pageCount = 1;

            if (FulltextConfig.Settings.AuthorizationRequired)
            {
                // Only run when authorisation is required: the names of all memberships of the
                // current user, with the user's own name appended.
                List<string> lUserMemberships = DatabaseUtils.GetAllMemberships(this.Repository.GetUserByName(this.IceNetUserName)).Select(p => p.Name).ToList();
                lUserMemberships.Add(this.IceNetUserName);

                m_pFulltextSearchParameters.Memberships = lUserMemberships.ToArray();
            }
            // With page 3 and PageSize 10, the search skips the first 20 hits.
            m_pFulltextSearchParameters.Offset = (m_pageNumber - 1)*PageSize;

            // May return null; that case is treated as a last page with no hits.
            List<FulltextSearchResult> results = FulltextIndex.Search(m_pFulltextSearchParameters);

            if (results != null && results.Count > 0)
            {
                // A non-empty result offers up to three further pages: on page 2, pageCount
                // becomes 5 unless the short-page check below lowers it.
                pageCount       = m_pageNumber + 3;
                

                foreach (FulltextSearchResult pSearchResultSet in results)
                {
                    // Only hits that a handler did not cancel are counted.
                    if (AddFoundObject(pSearchResultSet))
                        dataCount++;
                }
            }

            // A short page marks the last page, and so does a missing result list.
            if (results == null || results.Count < PageSize)
                pageCount = m_pageNumber;

            

            // The "no items" message also appears when there were hits but every one was
            // cancelled.
            if (dataCount == 0) BuildEmptyRow();

            {
                WebControls.Table pTable = new WebControls.Table();
                this.Controls.Add(pTable);

                TableBuilder pTableBuilder = new TableBuilder(pTable, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

                 FullTextSearchPagingControl pFullTextSearchPagingControl = new FullTextSearchPagingControl();
                 pFullTextSearchPagingControl.PageCount = pageCount;
                 // The paging control reads the "page" parameter itself too, so this value matters
                 // only when the request has none.
                 pFullTextSearchPagingControl.CurrentPage = m_pageNumber;
                this.Controls.Add(pFullTextSearchPagingControl);
            }
        }



        private void BuildEmptyRow()
        {
            this.Controls.Add(new System.Web.UI.LiteralControl(@"<div>"));
            this.Controls.Add(new System.Web.UI.LiteralControl(WebTexts.NoItemsFound));
            this.Controls.Add(new System.Web.UI.LiteralControl(@"</div>"));
        }



        /// <summary>
        /// Runs the result's preview XML through the shared stylesheet and adds the output as raw
        /// markup between line breaks; PreviewXml must be well-formed XML or the reader throws.
        /// </summary>
        private void AddContent(FulltextSearchResult pFulltextSearchResult)
        {
            StringBuilder pBuilder = new StringBuilder();

            using (XmlReader pXmlReader = XmlReader.Create(new StringReader(pFulltextSearchResult.PreviewXml)))
            {
                using (TextWriter pWriter = new StringWriter(pBuilder))
                {
                    s_pPreviewXsl.Transform(pXmlReader, null, pWriter);
                }
            }

            this.Controls.Add(new System.Web.UI.LiteralControl(@"<br />" + pBuilder.ToString() + @"<br />"));
        }

        private bool AddFoundObject(FulltextSearchResult pFulltextSearchResult)
        {
            var e = new FullTextSearchResultDisplayEventArgs(pFulltextSearchResult);
            // Without subscribers the defaults apply: attachment icon, name or id as text, and
            // disabled links.
            if (Display != null) 
                Display(this, e);

            if (!e.CancelResult)
            {
                this.Controls.Add(new System.Web.UI.LiteralControl(@"<div style=""width:80%;"" >"));


                #region Object Icon

                WebControls.Image    pObjectImage    = new WebControls.Image();
                pObjectImage.ImageUrl = e.ImageUrl;

                this.Controls.Add(pObjectImage);
                this.Controls.Add(new System.Web.UI.LiteralControl(@" "));

                #endregion

                #region Object Link

                // The title is the object name when there is one, otherwise the object id.
                string strText = pFulltextSearchResult.Item.ObjectId;
                if (pFulltextSearchResult.Item.ObjectName != null)
                {
                    strText = pFulltextSearchResult.Item.ObjectName;
                }
                else
                {
                    if (e.LinkEnabled) strText = pFulltextSearchResult.Item.ObjectId;
                }

                string strDisplayText = string.IsNullOrEmpty(e.DisplayText) ? strText : e.DisplayText;

                if (e.DescriptionEnabled && !string.IsNullOrEmpty(pFulltextSearchResult.Item.ObjectDescription))
                {
                    strDisplayText = strDisplayText + " " + pFulltextSearchResult.Item.ObjectDescription;
                }

                // Links to NavigateUrlObj, enabled only when the handler set LinkEnabled and
                // ObjectExists stayed true.
                IceNetHyperLink pHyperLinl = new IceNetHyperLink(e.NavigateUrlObj, strDisplayText);
                pHyperLinl.CssClass += " ice_text_title";
                pHyperLinl.Enabled   = e.LinkEnabled && e.ObjectExists;
                this.Controls.Add(pHyperLinl);

                this.Controls.Add(new System.Web.UI.LiteralControl(@"&nbsp;"));

                //Display version number
                long version = pFulltextSearchResult.Item.FileVersion;
                // Negative versions are not shown.
                if (version >= 0)
                {
                    WebControls.Label lblVersion = new WebControls.Label();
                    lblVersion.Text = @"- [" + IceNetTexts.Version + @": " + version + @"]";
                    lblVersion.Style["color"] = "#00077c";
                    this.Controls.Add(lblVersion);
                }

                #endregion Object Link

                AddContent(pFulltextSearchResult);

                #region File download link

                // In some cases result has file properties (although it isn't a file object)
                long fileLength = pFulltextSearchResult.Item.FileContentSize;
                // The file link appears only when the content size is above zero, whatever the
                // object type.
                if (fileLength > 0)
                {
                    StringBuilder fileInfoBuilder = new StringBuilder(pFulltextSearchResult.Item.FileName);
                    fileInfoBuilder.Append(" - ");

                    // Sizes use steps of 1024 with one decimal, rounded away from zero: 1000
                    // becomes "1000 B", 1536 becomes "1.5 KB", and 2.25 MiB becomes "2.3 MB".
                    if (fileLength < 1024)
                    {
                        fileInfoBuilder.Append(fileLength);
                        fileInfoBuilder.Append(" B ");
                    }
                    else if (fileLength < (1024*1024))
                    {
                        fileInfoBuilder.Append(Math.Round((double) fileLength/1024, 1, MidpointRounding.AwayFromZero));
                        fileInfoBuilder.Append(" KB ");
                    }
                    else
                    {
                        fileInfoBuilder.Append(Math.Round((double) fileLength/(1024*1024), 1, MidpointRounding.AwayFromZero));
                        fileInfoBuilder.Append(" MB ");
                    }

                    // DateTime.MinValue means no change date, and the date is then left out.
                    if (pFulltextSearchResult.Item.ObjectChangedOn != DateTime.MinValue)
                    {
                        fileInfoBuilder.Append(" - ");
                        fileInfoBuilder.Append(DateTimeUtils.RenderLocal(pFulltextSearchResult.Item.ObjectChangedOn));
                    }

                    WebControls.HyperLink pHyperLinl2 = new WebControls.HyperLink();
                    pHyperLinl2.CssClass = "ice_link";
                    pHyperLinl2.Style["color"] = "#008000";
                    pHyperLinl2.NavigateUrl = e.NavigateUrlFile;
                    pHyperLinl2.Enabled = e.LinkEnabled && e.ObjectExists;
                    pHyperLinl2.Text = fileInfoBuilder.ToString();

                    this.Controls.Add(pHyperLinl2);
                }

                #endregion File download link

                this.Controls.Add(new System.Web.UI.LiteralControl(@"</div><p/>"));
            }

            // Tells the caller whether the hit was rendered, which decides whether it counts
            // toward dataCount.
            return !e.CancelResult;
        }
    }
}
