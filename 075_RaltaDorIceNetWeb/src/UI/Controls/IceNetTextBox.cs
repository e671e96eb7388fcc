using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Realisiert eine EingabeBox der Klasse IceNetTextBox
	/// </summary>
	public class IceNetTextBox : TextBox
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public IceNetTextBox()
		{
			init();
		}

		public IceNetTextBox(TextBoxMode mode)
		{
			init();

			this.TextMode = mode;
			// MultiLine boxes get 4 visible rows; other modes keep the default.
			if(mode == TextBoxMode.MultiLine)
				this.Rows = 4;
		}
        
		public IceNetTextBox(string id)
		{
			init();

			this.ID = id;
		}

		private void init()
		{
			this.CssClass = "ice_input";
		}
	}
}
