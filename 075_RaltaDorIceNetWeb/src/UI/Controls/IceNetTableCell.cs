using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Realisiert eine Tabellenzelle der Klasse IceNetTableCell
	/// </summary>
	public class IceNetTableCell : TableCell
	{
		public IceNetTableCell()
		{
		}

		public IceNetTableCell(string cssClass)
		{
			// Only the class is set; the content is added by the caller.
			CssClass = cssClass;
		}
	}
}
