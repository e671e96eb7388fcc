/*
 * Combines a search form and a results list into one web control, both driven by the "query"
 * request parameter. While loading it builds its children: the form shows the current query, and
 * the results list gets a parameter object with the query, preview request, fragment settings and
 * page size, plus the handlers attached to Display. Submitting the form does not search at once.
 * It redirects to the same URL with the new query and the page reset to 1, so the next request
 * rebuilds everything from the URL.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Xml;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using WebControls = System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
    public class FullTextSearchControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        /// <summary>
        /// Handlers gathered through Display. They are copied into the results list only in
        /// CreateChildControls, so handlers added after the children are built never reach it.
        /// </summary>
        FullTextSearchResultDisplayEventHandler toDelegateMethod;
        private FullTextSearchFormControl m_pFullSearchFormControl;
        private FullTextSearchResultsControl m_pFullSearchListControl;
        private string m_queryString;

        /// <summary>
        /// Has no default here, so it stays 0 unless the host sets it; it is used both as the
        /// search's result limit and as the list's page size.
        /// </summary>
        public int PageSize
        {
            get;
            set;
        }

        public int FragmentCount
        {
            get;
            set;
        }

        public int FragmentLenght
        {
            get;
            set;
        }


        public event FullTextSearchResultDisplayEventHandler Display
        {
            add
            {
                toDelegateMethod += value;
            }
            remove
            {
                toDelegateMethod -= value;
            }
        }

        public FullTextSearchControl()
        {
            this.Load += new EventHandler(Page_Load);
            FragmentCount = 1;
            FragmentLenght = 80;
        }

        private void Page_Load(object sender, EventArgs e)
        {
            this.EnsureChildControls();
        }


        override protected void CreateChildControls()
        {
            // Null when the request has no "query" parameter; it is passed on unchanged to the
            // form and the search parameters.
            m_queryString = this.Page.Request["query"];
            
            m_pFullSearchFormControl = new FullTextSearchFormControl();
            m_pFullSearchFormControl.SubmitButtonClicked += SubmitButtonClicked;
            m_pFullSearchFormControl.ContentQuery        = m_queryString;


            FulltextSearchParameters fulltextSearchParameters = new FulltextSearchParameters(m_queryString);
            fulltextSearchParameters.RequestPreview = true;
            fulltextSearchParameters.FragmentsCount = FragmentCount;
            fulltextSearchParameters.FragmentLength = FragmentLenght;
            fulltextSearchParameters.MaxResults = PageSize;

            m_pFullSearchListControl = new FullTextSearchResultsControl();
            m_pFullSearchListControl.FulltextSearchParameters = fulltextSearchParameters;
            m_pFullSearchListControl.PageSize = PageSize;
            // Adds the delegate as it stands now, so later changes to Display do not affect the
            // list.
            m_pFullSearchListControl.Display += toDelegateMethod;

            this.Controls.Add(m_pFullSearchFormControl);
            this.Controls.Add(new System.Web.UI.LiteralControl(@"<p/>"));
            this.Controls.Add(m_pFullSearchListControl);
        }


        /// <summary>
        /// Event Handler for the Search Button
        /// </summary>
        private void SubmitButtonClicked(object sender, ItemEventArgs e)
        {
            // Page.IsValid reflects all validators on the page, including the form's custom
            // validator.
            if (!this.Page.IsValid)
            {
                return;
            }

            // The page goes back to 1 so a new query starts at its first page; Redirect then ends
            // the current response.
            string url = UrlUtils.GetUrlWithParam(this.Page.Request, "query", m_pFullSearchFormControl.ContentQuery);
            url        = UrlUtils.GetUrlWithParam(url,                "page",  "1");
            this.Page.Response.Redirect(url);
        }
    }
}
