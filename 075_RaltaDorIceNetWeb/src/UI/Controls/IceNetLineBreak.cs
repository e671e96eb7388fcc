using System.Web.UI.WebControls;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Realisiert einen Zeilenumbruch der Klasse IceNetLineBreak
	/// </summary>
	public class IceNetLineBreak : WebControl
	{
		/// <summary>
		/// Realisiert einen Zeilenumbruch der Klasse IceNetLineBreak
		/// </summary>
		public IceNetLineBreak() : base(HtmlTextWriterTag.Br)
		{
		}
	}
}
