using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls {
	/// <summary>
	/// Realisiert ein Label der Klasse IceNetLabel
	/// </summary>
	public class IceNetLabel : Label
	{
		public IceNetLabel()
		{
		}

		/// <summary>
		/// Realisiert ein Label der Klasse IceNetLabel
		/// </summary>
		/// <param name="text">Text</param>
		public IceNetLabel(string text)
		{
			// Text stores the HTML-encoded form, so markup in the argument is shown literally.
			this.Text = System.Web.HttpUtility.HtmlEncode(text);
		}

		/// <summary>
		/// Realisiert ein Label der Klasse IceNetLabel
		/// mit eigener CSSKlasse für das SPAN.
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="className">CSS-Klasse, mehrere CSS-Klassen sind 
		/// mit einem Leerzeichen getrennt</param>
		public IceNetLabel(string text, string className)
		{
			this.CssClass = className;
			this.Text = System.Web.HttpUtility.HtmlEncode(text);
		}
	

		/// <summary>
		/// Realisiert ein Label der Klasse IceNetLabel
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="style">Stil</param>
		public IceNetLabel(string text, IceNetStyleClass style)
		{
			// Normal, Title, SubTitle and Error each map to one CSS class. Bold and Italic set
			// only Font and leave CssClass unset. Any other value leaves the label unstyled.
			switch (style)
			{
				case IceNetStyleClass.Normal:
					this.CssClass = "ice_text_std";
					break;

				case IceNetStyleClass.Title:
					this.CssClass = "ice_text_title";
					break;

				case IceNetStyleClass.SubTitle:
					this.CssClass = "ice_text_subtitle";
					break;

				case IceNetStyleClass.Error:
					this.CssClass = "ice_text_error";
					break;

				case IceNetStyleClass.Bold:
					this.Font.Bold = true;
					break;

				case IceNetStyleClass.Italic:
					this.Font.Italic = true;
					break;
			}

			this.Text = System.Web.HttpUtility.HtmlEncode(text);
		}

		
		/// <summary>
		/// Realisiert ein Label der Klasse IceNetLabel
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="style">Stil</param>
		/// <param name="align">Ausrichtung</param>
		public IceNetLabel(string text, IceNetStyleClass style, System.Web.UI.WebControls.HorizontalAlign align)
		{
			switch(style)
			{
				case IceNetStyleClass.Normal:
					this.CssClass = "ice_text_std";
					break;

				case IceNetStyleClass.Title:
					this.CssClass = "ice_text_title";
					break;

				case IceNetStyleClass.SubTitle:
					this.CssClass = "ice_text_subtitle";
					break;

				case IceNetStyleClass.Error:
					this.CssClass = "ice_text_error";
					break;

				case IceNetStyleClass.Bold:
					this.Font.Bold = true;
					break;

				case IceNetStyleClass.Italic:
					this.Font.Italic = true;
					break;
			}

			// NotSet and any other value fall through to default, which writes no text-align
			// style.
			switch(align)
			{
				case System.Web.UI.WebControls.HorizontalAlign.Center:
					this.Style["text-align"] = "center";
					break;
				case System.Web.UI.WebControls.HorizontalAlign.Justify:
					this.Style["text-align"] = "justify";
					break;
				case System.Web.UI.WebControls.HorizontalAlign.Left:
					this.Style["text-align"] = "left";
					break;
				case System.Web.UI.WebControls.HorizontalAlign.Right:
					this.Style["text-align"] = "right";
					break;
				default:
					break;
			}

			// The text is encoded after the style and alignment are set, the same way as in the
			// other constructors.
			this.Text = System.Web.HttpUtility.HtmlEncode(text);
		}
	}
}
