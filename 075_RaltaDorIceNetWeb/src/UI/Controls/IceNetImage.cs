using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Realisiert ein Bild der Klasse IceNetImage
	/// </summary>
	public class IceNetImage : Image
	{
		public IceNetImage()
		{
		}

		/// <summary>
		/// Only ImageUrl is set; everything else keeps the Image defaults.
		/// </summary>
		public IceNetImage(string imageUrl)
		{
			ImageUrl = imageUrl;
		}
	}
}
