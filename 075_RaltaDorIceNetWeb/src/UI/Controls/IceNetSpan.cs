using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Realisiert einen Span der Klasse IceNetSpan
	/// </summary>
	public class IceNetSpan : WebControl
	{
		/// <summary>
		/// Realisiert einen Span der Klasse IceNetSpan
		/// </summary>
		public IceNetSpan() : base(HtmlTextWriterTag.Span)
		{
		}

		/// <summary>
		/// Realisiert einen Span der Klasse IceNetSpan
		/// </summary>
		/// <param name="text">Text, der im Span-Labels angezeigt wird</param>
		/// <param name="className">CSS-Klasse, mehrere CSS-Klassen sind 
		/// mit einem Leerzeichen getrennt</param>
		public IceNetSpan(string text, string className) : base(HtmlTextWriterTag.Span)
		{
			CssClass = className;
			// The text goes into a literal child control after StringUtils.Html, so the span
			// renders it as content rather than markup.
			this.Controls.Add(new LiteralControl(StringUtils.Html(text)));
		}

		/// <summary>
		/// Realisiert einen Span der Klasse IceNetSpan
		/// mit eigener CSSKlasse für das SPAN und ggf. 
		/// abschaltbarem Encoding des Spaninhalts.
		/// </summary>
		/// <param name="text">Text, der im Span-Labels angezeigt wird</param>
		/// <param name="className">CSS-Klasse, mehrere CSS-Klassen sind 
		/// mit einem Leerzeichen getrennt</param>
		/// <param name="escapeHtml">a value indicating whether or not 
		/// HTML encoding should be escaped</param>
		public IceNetSpan(string text, string className, bool escapeHtml) : base(HtmlTextWriterTag.Span)
		{
			CssClass = className;
			// When escapeHtml is false the text is inserted unchanged, so any markup in it is
			// rendered as HTML.
			this.Controls.Add(new LiteralControl(escapeHtml? StringUtils.Html(text) : text));
		}
	
		/// <summary>
		/// Realisiert einen Span der Klasse IceNetSpan
		/// </summary>
		/// <param name="text">Text, der im Span-Labels angezeigt wird</param>
		/// <param name="style">Stil, der auf den Span angewendet wird</param>
		public IceNetSpan(string text, IceNetStyleClass style) : base(HtmlTextWriterTag.Span)
		{

			// Bold and Italic become inline styles here, where IceNetLabel uses Font instead. Both
			// produce the same effect in the rendered output.
			switch (style)
			{
				case IceNetStyleClass.Normal:
					CssClass = "ice_text_std";
					break;

				case IceNetStyleClass.Title:
					CssClass = "ice_text_title";
					break;

				case IceNetStyleClass.SubTitle:
					CssClass = "ice_text_subtitle";
					break;

				case IceNetStyleClass.Error:
					CssClass = "ice_text_error";
					break;

				case IceNetStyleClass.Bold:
					Style["font-weight"] = "bold";
					break;

				case IceNetStyleClass.Italic:
					Style["font-style"] = "italic";
					break;

			}
			this.Controls.Add(new LiteralControl(StringUtils.Html(text)));
		}

		/// <summary>
		/// Realisiert einen Span der Klasse IceNetSpan
		/// mit ggf. abschaltbarem Encoding des Spaninhalts.
		/// </summary>
		/// <param name="text">Text, der im Span-Labels angezeigt wird</param>
		/// <param name="style">Stil, der auf den Span angewendet wird</param>
		/// <param name="escapeHtml">a value indicating whether or not 
		/// HTML encoding should be escaped</param>
		public IceNetSpan(string text, IceNetStyleClass style, bool escapeHtml) : base(HtmlTextWriterTag.Span)
		{

			switch (style)
			{
				case IceNetStyleClass.Normal:
					CssClass = "ice_text_std";
					break;

				case IceNetStyleClass.Title:
					CssClass = "ice_text_title";
					break;

				case IceNetStyleClass.SubTitle:
					CssClass = "ice_text_subtitle";
					break;

				case IceNetStyleClass.Error:
					CssClass = "ice_text_error";
					break;

				case IceNetStyleClass.Bold:
					Style["font-weight"] = "bold";
					break;

				case IceNetStyleClass.Italic:
					Style["font-style"] = "italic";
					break;

			}
			// As in the other escapeHtml constructor, a false flag passes the text through
			// unchanged.
			this.Controls.Add(new LiteralControl(escapeHtml? StringUtils.Html(text) : text));
		}
	}
}
