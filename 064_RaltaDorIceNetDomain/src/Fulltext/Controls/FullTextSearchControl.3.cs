/*
 * Combines a search form and a result list into one control. The query comes from the request,
 * fills the form's text box and the search parameters, and the result list runs the search when
 * its own children are built. Submitting does not search directly: it redirects to the same URL
 * with the new query and page 1, so every search is driven by the URL.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Domain.FullText.Interface;

namespace RaltaDor.IceNet.Domain.FullText.Controls
{
	public class FullTextSearchControl : IceNetWebControl, INamingContainer
	{
        public int PageSize { get; set; }
        public int FragmentCount { get; set; }
        public int FragmentLenght { get; set; }
		#region field
		private FullTextSearchFormControl m_pFullSearchFormControl;
		private FullTextSearchResultsControl m_pFullSearchListControl;
		private ILocalizationProvider m_pLocalizationProvider;
		private string m_queryString;
		public event FullTextSearchResultDisplayEventHandler Display;

		
		#endregion


		#region constructors

		public FullTextSearchControl(ILocalizationProvider pLocalizationProvider)
		{
			
			m_pLocalizationProvider = pLocalizationProvider;
			// Building the children at Load means the form's button exists and is wired before
			// ASP.NET raises its click event later in the postback.
			Load += new System.EventHandler(Page_Load);
            FragmentCount = 1;
            FragmentLenght = 80;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			EnsureChildControls();
		}
		#endregion


		#region CreateChildControls
		protected override void CreateChildControls()
		{

			// This is null when the request carries no query value, and it is passed on unchanged
			// to both the form and the search parameters.
			m_queryString = this.Page.Request["query"];

            m_pFullSearchFormControl = new FullTextSearchFormControl(m_pLocalizationProvider);
            m_pFullSearchFormControl.SubmitButtonClicked += new ButtonClickedEventHandler(SubmitButtonClicked);
            m_pFullSearchFormControl.ContentQuery = m_queryString;


            FulltextSearchParameters parameters = new FulltextSearchParameters(m_queryString);
            parameters.RequestPreview = true;
            parameters.FragmentsCount = FragmentCount;
            parameters.FragmentLenght = FragmentLenght;
            // PageSize, FragmentCount and FragmentLenght are copied at this point, so they must be
            // set before the child controls are created.
            parameters.MaxResults = PageSize;
            

			m_pFullSearchListControl = new FullTextSearchResultsControl(m_pLocalizationProvider);
            m_pFullSearchListControl.FulltextSearchParameters = parameters;

            m_pFullSearchListControl.PageSize = PageSize;
			// This adds the Display handlers as they are at this moment, so handlers must
			// subscribe to this control before its children are created.
			m_pFullSearchListControl.Display += this.Display;

			Controls.Add(m_pFullSearchFormControl);
			Controls.Add(new LiteralControl("<p/>"));
			Controls.Add(m_pFullSearchListControl);
		}
		#endregion



		private void SubmitButtonClicked(Object sender, ItemEventArgs e)
		{

			if (!Page.IsValid) return;

			string url = UrlUtils.GetUrlWithParam(Page.Request, "query", m_pFullSearchFormControl.ContentQuery);
			url = UrlUtils.GetUrlWithParam(url, "page", "1");

			Page.Response.Redirect(url);
		}
	}
}
