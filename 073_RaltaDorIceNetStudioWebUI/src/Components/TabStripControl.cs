/*
 * Renders a tab bar with jQuery UI tab class names and a content panel below it. Callers add items
 * and set ActiveTabText before child controls are built, and can place content in
 * HtmlTabContentPlaceHolder at any time, because the placeholder exists from construction.
 * CreateChildControls writes each item as a link and then puts the placeholder inside the panel
 * div.
 */
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class TabStripControl: Control, INamingContainer
	{
		#region Constructors

		public TabStripControl() : base()
		{
			// Creating the placeholder here, not in CreateChildControls, lets a page add tab
			// content before the control builds its children.
			m_htmlTabContentPlaceHolder = new PlaceHolder();
		}
		#endregion
	
		#region Public

		public PlaceHolder HtmlTabContentPlaceHolder
		{
			get { return m_htmlTabContentPlaceHolder; }
		}

		/// <summary>
		/// Items render in the order they are added; adding one after CreateChildControls has run
		/// has no effect on the output.
		/// </summary>
		public void AddItem(TabStripControlItem item)
		{
			m_items.Add(item);
		}

		/// <summary>
		/// The active tab is found by comparing display text. With the default empty string, no tab
		/// is marked unless one has empty text; two tabs with the same text would both be marked
		/// active.
		/// </summary>
		public string ActiveTabText
		{
			get { return m_activeTabText; }
			set { m_activeTabText = value; }
		}

		#endregion

		#region Protected

		protected override void CreateChildControls()
		{
			this.Controls.Add (new LiteralControl("<div class='ui-tabs ui-widget ui-widget-content ui-corner-all'>"));
			this.Controls.Add (new LiteralControl("<ul class='ui-tabs-nav ui-helper-reset ui-helper-clearfix ui-widget-header ui-corner-all'>"));

			foreach (TabStripControlItem item in m_items)
			{
				string displayText = item.DisplayText;

				string classItem = "ui-state-default ui-corner-top";
				string classAnchor = "ui-tabs-anchor";

				// A selected emphasized tab gets ice_tabstrip_special_selected and an unselected
				// one gets ice_tabstrip_special, so the two states can be styled differently.
				if (displayText == this.ActiveTabText)
				{
					classItem = "ui-state-default ui-corner-top ui-tabs-selected ui-state-active ui-state-focus";
					if (item.IsEmphasized) classAnchor += " ice_tabstrip_special_selected";
				}
				else if (item.IsEmphasized)
				{
					classAnchor += " ice_tabstrip_special";
				}

				this.Controls.Add(new LiteralControl("                <li class='" + classItem + "'>"));
				// The display text is HTML-encoded, while item.Url is inserted into the href as
				// given.
				this.Controls.Add(new LiteralControl("                    <a class='" + classAnchor + "' href='" + item.Url + "'>" + this.Html(displayText) + "</a>"));
				this.Controls.Add(new LiteralControl("                </li>"));
			}

			this.Controls.Add (new LiteralControl("</ul>"));
			this.Controls.Add (new LiteralControl("<div class='ui-tabs-panel ui-widget-content ui-corner-bottom pdtAutomaticOverflow'>"));

			// The caller's content ends up inside the panel div, between the tab list and the
			// closing tags.
			this.Controls.Add (m_htmlTabContentPlaceHolder);

			this.Controls.Add (new LiteralControl("</div>"));
			this.Controls.Add (new LiteralControl("</div>"));
		}

		protected string Html(string s)
		{
			return (HttpUtility.HtmlEncode (s));
		}

		protected string Url(string s)
		{
			return (HttpUtility.UrlEncode (s));
		}

		#endregion

		#region Private

		private PlaceHolder m_htmlTabContentPlaceHolder;
		private ArrayList m_items = new ArrayList();
		private string m_activeTabText = "";
		#endregion
	}

	/// <summary>
	/// Plain holder for one tab's text, link target and emphasis flag, read by TabStripControl when
	/// it renders.
	/// </summary>
	public class TabStripControlItem
	{
		#region constructors
		/// <summary>
		/// The two-argument form creates a tab that is not emphasized.
		/// </summary>
		public TabStripControlItem (string displayText, string url)
		{
			m_displayText = displayText;
			m_url = url;
			m_isEmphasized = false;
		}
		public TabStripControlItem (string displayText, string url, bool isEmphasized)
		{
			m_displayText = displayText;
			m_url = url;
			m_isEmphasized = isEmphasized;
		}
		#endregion

		#region properties
		public bool IsEmphasized
		{
			get {return m_isEmphasized;}
			set {m_isEmphasized = value;}
		}

		public string DisplayText
		{
			get {return m_displayText;}
			set {m_displayText = value;}
		}

		public string Url
		{
			get {return m_url;}
			set {m_url = value;}
		}
		#endregion

		#region private
		private string m_displayText;
		private string m_url;
		private bool   m_isEmphasized;
		#endregion
	}
}
