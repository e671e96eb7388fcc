namespace RaltaDor.IceNet.Web.UI.Controls
{
	using System;
	using System.Web.UI;
	using System.Text;

	/// <summary>
	/// Der IceNetHtmlButton realisiert eine Schaltfläche auf HTML-Basis.
	/// Kann einen Text darstellen bzw. ein Icon und kann optional auch nur für Clickevents eingesetzt werden, 
	/// also ohne jeglichen Text und Icon (Symbol)
	/// </summary>
	public class IceNetHtmlButton : System.Web.UI.HtmlControls.HtmlButton
	{
		#region Private Members

		private bool iClickOnce = false;
	
		private string iText;
		private string iCssClass;
		private bool iIconOnly = false;
		private bool iEnabled = true;
		private string iImageCss;
		private string iSecondaryImageCss = null;
		private string iOnClientClick = null;
		
		private JavaScriptEventItemCollection iJavaScriptEvents = new JavaScriptEventItemCollection();

		private static string jsClickOnceFunction = @"function disableButton(buttonID) {
 var btn = document.getElementById(buttonID);
 if (btn != null) {
  btn.disabled = true;
 }
}";

		#endregion

		/// <summary>
		/// Setting CssClass replaces this default. RenderAttributes always writes these same base
		/// classes first and then appends CssClass.
		/// </summary>
		public IceNetHtmlButton()
		{
			CssClass = "ui-button ui-widget ui-state-default ui-corner-all";
		}

		public IceNetHtmlButton(string text) : this()
		{
			Text = text;			
		}

		public IceNetHtmlButton(string text, EventHandler dClickHandler) : this(text)
		{
			ServerClick += dClickHandler;
		}


		/// <summary>
		/// Gets or sets the Text for the Button.
		/// </summary>
		public string Text
		{
			get
			{
				return iText;
			}
			set
			{
				iText = value;				
			}
		}		

		/// <summary>
		/// Gets or sets the custom CSS-Klasse for the Control
		/// </summary>
		public string CssClass
		{
			get
			{
				return iCssClass;
			}
			set
			{
				iCssClass = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether only Icon should be displayed without any text
		/// </summary>
		public bool IconOnly
		{
			get
			{
				return iIconOnly;
			}
			set
			{
				iIconOnly = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether control is enabled or disabled
		/// </summary>
		public bool Enabled 
		{
			get
			{
				return iEnabled;
			}
			set
			{
				iEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the CSS-Class with description for icon
		/// </summary>
		public string ImageCss
		{
			get
			{
				return iImageCss;
			}
			set
			{
				iImageCss = value;
			}
		}

		/// <summary>
		/// Gets or sets the CSS-Class with description for secondary icon
		/// </summary>
		public string SecondaryImageCss
		{
			get
			{
				return iSecondaryImageCss;
			}
			set
			{
				iSecondaryImageCss = value;
			}
		}

		/// <summary>
		/// Gets or sets a value which defines JavaScript to be fired on Client Side Click event
		/// </summary>
		public string OnClientClick
		{
			get
			{
				return iOnClientClick;
			}
			set
			{
				iOnClientClick = value;
			}
		}

		/// <summary>
		/// Gets the JavaScript events rendered as attributes of the button
		/// </summary>
		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get
			{
				return iJavaScriptEvents;
			}			
		}

		/// <summary>
		/// The spans are written in a fixed order: primary icon, text, secondary icon, then any
		/// child controls. Each span is left out when its value is null or empty.
		/// </summary>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			if(!String.IsNullOrEmpty(ImageCss))
			{
				writer.AddAttribute("class", "ui-button-icon-primary " + ImageCss);
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.RenderEndTag();
			}
			
			if(!String.IsNullOrEmpty(Text))
			{
				writer.AddAttribute("class", "ui-button-text");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);				
				writer.Write(Text);
				writer.RenderEndTag();
			}

			if(!String.IsNullOrEmpty(SecondaryImageCss))
			{
				writer.AddAttribute("class", "ui-button-icon-secondary " + SecondaryImageCss);
				writer.RenderBeginTag(HtmlTextWriterTag.Span);				
				writer.RenderEndTag();
			}

			base.RenderChildren(writer);
		}

		/// <summary>
		/// Once true, this cannot be reset. Setting it back to false throws, so the
		/// disable-on-submit script never has to be withdrawn.
		/// </summary>
		public bool ClickOnce
		{
			get
			{
				return iClickOnce;
			}
			set
			{
				EnsureChildControls();
				// The value read here is the old one, so a true value is refused only after a
				// previous true.
				if(ClickOnce && !value)
					throw new ApplicationException("IceNetButton.ClickOnce-Property cannot be set to false, when it was true before");

				// registerClickOnce checks the stored value, which is still the old one here. On
				// the first set to true it does nothing, and the OnLoad call does the registration
				// instead.
				if(value)
					registerClickOnce();

				iClickOnce = value;
			}
		}



		#region FinalJSCode

		/// <summary>
		/// The script is registered during load, when Page is available, so ClickOnce set in markup
		/// or before load still takes effect.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			registerClickOnce();			
		}


		private void registerClickOnce()
		{
			if(ClickOnce)
			{
				if(this.Page != null)
				{
					// The script block is keyed by control type, so the shared disableButton
					// function goes out once per page however many buttons use ClickOnce.
					if(!this.Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(), "icenet_clickonce_script"))
						this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "icenet_clickonce_script", jsClickOnceFunction, true);

					// The submit statement is keyed by ClientID, so each button is registered once
					// even if this runs both from the setter and from OnLoad.
					if(!this.Page.ClientScript.IsOnSubmitStatementRegistered(this.GetType(), "icenet_clickonce_submit_" + this.ClientID))
						this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(),
							"icenet_clickonce_submit_" + this.ClientID,
							"setTimeout(\"disableButton('" + this.ClientID + "')\", 0);");
				}
			}			
		}


		#endregion

		protected override void RenderAttributes(HtmlTextWriter writer)
		{
			// The type is always forced to "button", whatever the markup set.
			this.Attributes["type"] = "button";

			if(!this.Enabled)
			{
				this.Attributes["disabled"] = "disabled";
			}

			// With IconOnly the text becomes a tooltip through the title attribute.
			if(IconOnly && !String.IsNullOrEmpty(Text))
			{
				this.Attributes["title"] = Text;
			}

			// The modifier class follows the content. IconOnly gives "icons-only" when
			// SecondaryImageCss is set and "icon-only" when it is not. With a primary icon the
			// result is "text-icons" or "text-icon-primary". Otherwise it is "text-only".
			StringBuilder sb = new StringBuilder("ui-button ui-widget ui-state-default ui-corner-all ");
			if(IconOnly)
			{
				if(!String.IsNullOrEmpty(SecondaryImageCss))
					sb.Append("ui-button-icons-only");
				else
					sb.Append("ui-button-icon-only");
			}
			else if(!String.IsNullOrEmpty(ImageCss))
			{
				if(!String.IsNullOrEmpty(SecondaryImageCss))
					sb.Append("ui-button-text-icons");
				else
					sb.Append("ui-button-text-icon-primary");
			}
			else
			{
				sb.Append("ui-button-text-only");
			}

			if(!Enabled)
			{
				sb.Append(" ui-button-disabled ui-state-disabled");
			}

			if(!String.IsNullOrEmpty(CssClass))
			{
				sb.Append(" ");
				sb.Append(CssClass);
			}

			this.Attributes["class"] = sb.ToString();

			// Client Click Evt einbinden
			if(!String.IsNullOrEmpty(OnClientClick))
			{
				JavaScriptEvents.Add(JavaScriptEvent.onClick, OnClientClick);
			}

			JavaScriptEventItemAppender.Append(this.Attributes, JavaScriptEvents);	

			base.RenderAttributes(writer);
		}
	}
}
