using System.ComponentModel;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// A horizontal line between the entries of an action box column or a popup menu.
	/// </summary>
	[ToolboxItem(false)]
	public class ActionBoxSeparatorItem : ActionBoxItemBase
	{
		public ActionBoxSeparatorItem() : base()
		{
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_separator");
			writer.RenderBeginTag(HtmlTextWriterTag.Hr);
			writer.RenderEndTag();
		}
	}
}
