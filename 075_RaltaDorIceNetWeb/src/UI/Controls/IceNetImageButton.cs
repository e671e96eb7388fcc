/*
 * An image button whose three constructors each call init first, so every instance gets the
 * ice_input class and a 3px left and right margin before its image, alternate text or click
 * handler is set.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
	using System.Web.UI.WebControls;

	public class IceNetImageButton : ImageButton
	{
		public IceNetImageButton()
		{
			init();
		}

		public IceNetImageButton(string imageUrl, string alternateText)
		{
			init();

			this.ImageUrl = imageUrl;
			this.AlternateText = alternateText;
		}
		
		public IceNetImageButton(string imageUrl, string alternateText, System.Web.UI.ImageClickEventHandler onClick)
		{
			init();

			this.ImageUrl = imageUrl;
			this.AlternateText = alternateText;
			
			this.Click += onClick;
		}

		private void init()
		{
			this.CssClass = "ice_input";
			this.Style["margin"] = "0px 3px 0px 3px";
		}
	}
}
