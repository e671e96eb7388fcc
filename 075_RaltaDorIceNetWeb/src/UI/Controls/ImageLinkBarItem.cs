using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// <p>Realisiert ein Element in der grauen Outlook Linkleiste.</p>
	/// <p>Es müssen die Eigenschaften Text, ImageUrl und NavigateUrl gesetzt
	/// werden.</p>
	/// <code>
	/// <p><![CDATA[<%@ Register TagPrefix="Ice" Assembly="RaltaDor.IceNet.Web" Namespace="RaltaDor.IceNet.Web.UI.Controls" %>]]></p>
	/// <p>&lt;<font color="#800000">Ice:ImageLinkBar id</font>=<font color="#0000ff">&quot;lb&quot;</font> <font color="#ff0000">runat</font>=<font color="#0000ff">&quot;server&quot;</font>&gt;</p>
	/// <p>&nbsp;&nbsp;&nbsp;&nbsp;&lt;<font color="#800000">Ice:ImageLinkBarItem ImageUrl</font>=<font color="#0000ff">&quot;/Test.aspx&quot;</font> <font color="#ff0000">NavigateUrl</font>=<font color="#0000ff">&quot;page/test.aspx&quot;</font> <font color="#ff0000">Text</font>=<font color="#0000ff">&quot;Test&quot;</font> /&gt;</p>
	/// <p>&nbsp;&nbsp;&nbsp;&nbsp;&lt;<font color="#800000">Ice:ImageLinkBarItem ImageUrl</font>=<font color="#0000ff">&quot;/9.aspx&quot;</font> <font color="#ff0000">NavigateUrl</font>=<font color="#0000ff">&quot;blah.aspx&quot;</font> <font color="#ff0000">Text</font>=<font color="#0000ff">&quot;9&quot;</font> /&gt;</p>
	/// <p>&lt;/<font color="#800000">Ice:ImageLinkBar</font>&gt;</p>
	/// </code>
	/// </summary>
	[ToolboxItem(false)]
	public class ImageLinkBarItem : Control
	{
		private string iText;
		private string iImageUrl;
		private string iNavigateUrl;
		private string iTarget;

		private JavaScriptEventItemCollection iJavaScriptEvents;

		/// <summary> 
		/// Constructor
		/// </summary>
		public ImageLinkBarItem()
		{
			iJavaScriptEvents = new JavaScriptEventItemCollection();
		}

		/// <summary> 
		/// Constructor
		/// </summary>
		/// <param name="text">the text</param>
		/// <param name="imageUrl">the image url</param>
		/// <param name="navigateUrl">the page to navigate to</param>
		public ImageLinkBarItem(string text, string imageUrl, string navigateUrl) : this()
		{
			iText = text;
			iImageUrl = imageUrl;
			iNavigateUrl = navigateUrl;
		}

		/// <summary>
		/// Gets or sets the text for the image link bar item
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
		/// Gets or sets the icon for the image link bar item
		/// </summary>
		[
		Category("Appearance"), 
		Editor("System.Web.UI.Design.ImageUrlEditor", "System.Drawing.Design.UITypeEditor")
		]
		public string ImageUrl
		{
			get
			{
				return iImageUrl;
			}
			set
			{
				iImageUrl = value;
			}
		}

		/// <summary>
		/// Gets or sets the url of the image link bar item
		/// </summary>
		[
		Category("Navigation"), 
		Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")
		]
		public string NavigateUrl
		{
			get
			{
				return iNavigateUrl;
			}
			set
			{
				iNavigateUrl = value;
			}
		}

		/// <summary>
		/// Gets or sets the target for the ImageLinkBarItem.
		/// </summary>
		public string Target
		{
			get
			{
				return iTarget;
			}
			set
			{
				iTarget = value;
			}
		}

		/// <summary>
		/// Gets the javascript events of the ImageLinkBarItem
		/// </summary>
		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get
			{
				return iJavaScriptEvents;
			}
		}


		/// <summary>
		/// Each item writes three cells: a 6px spacer, the icon link and the text link.
		/// </summary>
		protected override void Render(HtmlTextWriter pWriter)
		{
			pWriter.Indent++;
	
			pWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, "6px");
			pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_imagelinkbar");
			pWriter.RenderBeginTag(HtmlTextWriterTag.Td);
			pWriter.RenderEndTag();
			pWriter.WriteLine();
			pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_imagelinkbar");
			pWriter.RenderBeginTag(HtmlTextWriterTag.Td);
			pWriter.WriteLine();
	
			//Rendering of the image
			pWriter.AddAttribute(HtmlTextWriterAttribute.Href, ResolveClientUrl(this.NavigateUrl), true);
			
			// A target attribute is written only when Target is not null.
			if(Target != null)
			{
				pWriter.AddAttribute(HtmlTextWriterAttribute.Target, this.Target, true);
			}

			// The events are appended separately to each link, so the icon and the text behave
			// alike.
			JavaScriptEventItemAppender.Append(pWriter, this.JavaScriptEvents);
	
			pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_link");
			pWriter.RenderBeginTag(HtmlTextWriterTag.A);
			pWriter.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(this.ImageUrl), true);
			// The item text doubles as the image's alt text.
			pWriter.AddAttribute(HtmlTextWriterAttribute.Alt, this.Text, true);
			pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_icon");
			pWriter.RenderBeginTag(HtmlTextWriterTag.Img);
			pWriter.RenderEndTag();
			pWriter.RenderEndTag();
			// This closes the icon cell that was opened before the link.
			pWriter.RenderEndTag();
			pWriter.WriteLine();
	
			//Rendering of the text
			pWriter.RenderBeginTag(HtmlTextWriterTag.Td);
			pWriter.AddAttribute(HtmlTextWriterAttribute.Href, ResolveClientUrl(this.NavigateUrl), true);
			
			if(Target != null)
			{
				pWriter.AddAttribute(HtmlTextWriterAttribute.Target, this.Target, true);
			}

			JavaScriptEventItemAppender.Append(pWriter, this.JavaScriptEvents);

			pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_link");
			pWriter.RenderBeginTag(HtmlTextWriterTag.A);
			// The link text is passed through StringUtils.Html before it is written.
			pWriter.Write(StringUtils.Html(this.Text));
			pWriter.RenderEndTag();
			pWriter.RenderEndTag();
			pWriter.WriteLine();
	
			//End of rendering
			pWriter.Indent--;
		}
	}
}
