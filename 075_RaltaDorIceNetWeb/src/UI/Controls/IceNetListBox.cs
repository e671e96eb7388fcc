using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Realisiert eine Listbox der Klasse IceNetListBox
	/// </summary>
	public class IceNetListBox : ListBox
	{
		/// <summary>
		/// Realisiert eine EingabeBox der Klasse IceNetListBox
		/// </summary>
		public IceNetListBox()
		{
			// Rows is left at the ListBox default here.
			CssClass = "ice_input";
		}

		/// <summary>
		/// Realisiert eine EingabeBox der Klasse IceNetListBox
		/// </summary>
		public IceNetListBox(int rows)
		{
			CssClass = "ice_input";
			// Rows is passed on as given; ListBox decides which values it accepts.
			Rows	= rows;
		}
	}
}
