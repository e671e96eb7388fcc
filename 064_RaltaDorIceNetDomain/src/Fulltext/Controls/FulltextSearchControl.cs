/*
 * Builds a full-text search page from a query form and a results list, both driven by the
 * request's "query" parameter. Child controls are built at Load at the latest, when the query,
 * page size, fragment settings, an optional membership filter and an optional object-type filter
 * are packed into one FulltextSearchParameters object for the results list. Submitting the form
 * does not search directly. It redirects to the same URL with the new query and the page reset to
 * 1, and the next request rebuilds everything from that URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
	public class FulltextSearchControl : IceNetWebControl, INamingContainer
	{
		public int PageSize {get;set;}
        public int FragmentCount { get; set; } // maximale Anzahl Textfragmente zur Anzeige von Inhaltsflundstellen
        public int FragmentLenght { get; set; }

        // Rechteprüfung
        public bool CheckPermission { get;set; }

        /// <summary>
        /// Nur Objekte für diesen Anwender anzeigen.
        /// Wird kein Name angegeben so wird der aktuell am System angemeldete Anwender verwendet.
        /// </summary>
        public string AuthorizedUserName { get;set; }

		// ObjType Filterung
		public string ObjectTypeFilter{get;set;}

		private FulltextSearchFormControl m_pFullSearchFormControl;
		private FulltextSearchResultsControl m_pFullSearchListControl;
		private string m_queryString;


 		
		/// <summary>
		/// Copied into the results list when child controls are created, so handlers attached after
		/// that point are not part of the delegate the list raises.
		/// </summary>
		public event FulltextSearchResultDisplayEventHandler Display;
        
        public FulltextSearchControl(): base()
		{
			Load += new EventHandler(Page_Load);

            FragmentCount = 1;
            FragmentLenght = 80;
		}

		private void Page_Load(object sender, EventArgs e)
		{
			// Forces CreateChildControls to run now, so the query is read and the search runs
			// during Load rather than later on demand.
			EnsureChildControls();
		}
	

		override protected void CreateChildControls()
		{

			m_queryString = this.Page.Request["query"];
			
			m_pFullSearchFormControl = new FulltextSearchFormControl();
			m_pFullSearchFormControl.SubmitButtonClicked +=new RaltaDor.IceNet.Web.UI.ButtonClickedEventHandler(SubmitButtonClicked);
			m_pFullSearchFormControl.ContentQuery = m_queryString;

			FulltextSearchParameters fParams = new FulltextSearchParameters(m_queryString);
			fParams.RequestPreview = true;
            fParams.FragmentsCount = FragmentCount;
            fParams.FragmentLength = FragmentLenght;
            // MaxResults equals the page size, and the results list takes fewer results than
            // PageSize as the last page.
            fParams.MaxResults = PageSize;

            if (CheckPermission)
            {
                // Defaults to the signed-in user; a non-empty AuthorizedUserName replaces it for
                // the membership lookup.
                string userName = IceNetUserName;

                if (!string.IsNullOrEmpty(AuthorizedUserName))
                {
                    userName = AuthorizedUserName;
                }

                // Es werden nur Ergebnisse geliefert, die auf die als SecurityRefList übergebenen Parteien-Ids ("auf ihrem Weg liegen").
                // D.h., prüft ein Ergebnis-Element auch auf die Parteien-Mitgliedschaften.

                List<string> memberships = DatabaseUtils.GetAllMemberships(Repository.GetUserByName(userName)).Select(p => p.Name).ToList();
                memberships.Add(userName); // Der Suchende selbst findet Objekte und Dateien.

                // The filter holds the names of all the user's memberships plus the user name
                // itself, so a user in two groups gives three entries.
                fParams.Memberships = memberships.ToArray(); 
            }


			if(!string.IsNullOrEmpty(ObjectTypeFilter))
			{
				// mit SubTreee (gilt nicht für Custom)
                fParams.ObjTypes = ModelUtils.GetAllObjTypesOf(
                    Repository.GetObjTypeByName(ObjectTypeFilter), false).Select(ot => ot.Name).ToArray();
			}

		
			m_pFullSearchListControl = new FulltextSearchResultsControl();
			m_pFullSearchListControl.FulltextSearchParameters = fParams;
            m_pFullSearchListControl.PageSize = PageSize;
		
			m_pFullSearchListControl.Display+=Display;
			
			this.Controls.Add(m_pFullSearchFormControl);
			this.Controls.Add(new LiteralControl("<p/>"));
			this.Controls.Add(m_pFullSearchListControl);
		}

		private void SubmitButtonClicked(object sender, RaltaDor.IceNet.Web.UI.ItemEventArgs e)
		{
			// An invalid page keeps the current query and URL as they are.
			if(!Page.IsValid)
				return;

			string url = UrlUtils.GetUrlWithParam(this.Page.Request,"query",m_pFullSearchFormControl.ContentQuery);
            // The results list derives its offset from "page", so a new query left at page 5 would
            // skip its first four pages of results.
            url = UrlUtils.GetUrlWithParam(url, "page", "1"); // hier mit page=1 !
            this.Page.Response.Redirect(url);
		}
	}
}
