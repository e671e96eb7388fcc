/*
 * A hyperlink preset to the ice_link CSS class; the two-argument constructor chains to the default
 * one, so that class is kept.
 */
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Realisiert einen Link der Klasse IceNetHyperLink
	/// </summary>
	public class IceNetHyperLink : HyperLink
	{
		public IceNetHyperLink()
		{
			CssClass = "ice_link";
		}

		public IceNetHyperLink(string navigateUrl, string text) : this()
		{			
			this.NavigateUrl = navigateUrl;
			this.Text = RaltaDor.IceNet.Web.Utils.StringUtils.Html(text);
		}
	}
}
