using System.Web.UI;
using System.ComponentModel;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// <p>Realisiert eine Linkleiste, die der grauen Outlook Leiste nachempfunden ist.</p>
	/// <p>Es besteht die Möglichkeit <see cref="RaltaDor.IceNet.Web.UI.Controls.ImageLinkBarItem" />-Elemente
	/// in der <see cref="RaltaDor.IceNet.Web.UI.Controls.ImageLinkBar.Items" />-Collection anzulegen.</p>
	/// <code>
	/// <![CDATA[
	/// <%@ Register TagPrefix="Ice" Assembly="RaltaDor.IceNet.Web" Namespace="RaltaDor.IceNet.Web.UI.Controls" %>
	/// <Ice:ImageLinkBar id="lb" runat="server">
	///		<Ice:ImageLinkBarItem ImageUrl="/Test.aspx" NavigateUrl="page/test.aspx" Text="Test" />
	///		<Ice:ImageLinkBarItem ImageUrl="/9.aspx" NavigateUrl="blah.aspx" Text="9" />
	/// </Ice:ImageLinkBar>
	/// ]]>
	/// </code>
	/// </summary>  
	[
	// Parses the inner content of the control as properties
	ParseChildren(true), 
	// Sets that the inner content is not persisted as child controls
	PersistChildren(false)
	]
	public class ImageLinkBar : Control
	{
		/// <summary>
		/// Items are rendered by this control and are not added to Controls.
		/// </summary>
		private ImageLinkBarItemCollection iItems;

		/// <summary>
		/// Creates a new instance of the ImageLinkBar
		/// </summary>
		public ImageLinkBar()
		{
			iItems = new ImageLinkBarItemCollection();
		}

		/// <summary>
		/// Returns the Items of the ImageLinkBar
		/// </summary>
		[
		DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), 
		PersistenceModeAttribute(PersistenceMode.InnerProperty)
		]
		public ImageLinkBarItemCollection Items
		{
			get
			{
				return iItems;
			}
		}

		/// <summary>
		/// Writes a single table row; each item renders its own cells into it.
		/// </summary>
		protected override void Render(HtmlTextWriter pWriter)
		{
			pWriter.Indent++;
	
			//Render main table
			pWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_imagelinkbar");
			pWriter.RenderBeginTag(HtmlTextWriterTag.Table);
			pWriter.WriteLine();
	
			pWriter.Indent++;
			pWriter.RenderBeginTag(HtmlTextWriterTag.Tr);
			pWriter.WriteLine();
	
			// Every entry must be an ImageLinkBarItem, or the cast throws.
			foreach(object itm in this.Items)
			{
				((ImageLinkBarItem)itm).RenderControl(pWriter);
			}
	
			pWriter.RenderEndTag();
			pWriter.WriteLine();
			pWriter.Indent--;
			pWriter.RenderEndTag();
			pWriter.Indent--;
		}
	}
}
