using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// A trail of links ("Administration &gt; package &gt; object type"): items with an optional icon, and
	/// separators between them, rendered in the order they were added.
	/// </summary>
	[PersistChildren(false)]
	[DefaultProperty("Items")]
	[ParseChildren(true, "Items")]
	public class BreadCrumb : Control, INamingContainer
	{
		private readonly BreadCrumbItemCollection m_Items = new BreadCrumbItemCollection();

		[PersistenceModeAttribute(PersistenceMode.InnerDefaultProperty)]
		[Editor(typeof(RaltaDor.IceNet.Web.UI.Editors.BreadCrumbItemEditor), typeof(UITypeEditor))]
		public BreadCrumbItemCollection Items
		{
			get { return m_Items; }
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_breadcrumb");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			foreach (BreadCrumbItemBase item in m_Items)
			{
				item.RenderItem(writer, ResolveClientUrl);
			}
			writer.RenderEndTag();
		}
	}

	/// <summary>
	/// Base of the entries of a <see cref="BreadCrumb"/>.
	/// </summary>
	public abstract class BreadCrumbItemBase
	{
		internal abstract void RenderItem(HtmlTextWriter writer, Func<string, string> resolveUrl);
	}

	/// <summary>
	/// One crumb: a link with an optional icon in front of its text.
	/// </summary>
	public class BreadCrumbItem : BreadCrumbItemBase
	{
		public BreadCrumbItem()
		{
		}

		public BreadCrumbItem(string text, string imageUrl, string navigateUrl)
		{
			Text = text;
			ImageUrl = imageUrl;
			NavigateUrl = navigateUrl;
		}

		public string Text { get; set; }

		[Editor("System.Web.UI.Design.ImageUrlEditor", "System.Drawing.Design.UITypeEditor")]
		public string ImageUrl { get; set; }

		[Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")]
		public string NavigateUrl { get; set; }

		internal override void RenderItem(HtmlTextWriter writer, Func<string, string> resolveUrl)
		{
			if (!string.IsNullOrEmpty(NavigateUrl))
				writer.AddAttribute(HtmlTextWriterAttribute.Href, resolveUrl(NavigateUrl));
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_breadcrumb_item");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			if (!string.IsNullOrEmpty(ImageUrl))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, resolveUrl(ImageUrl));
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
				writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
				writer.Write("&nbsp;");
			}
			writer.WriteEncodedText(Text ?? "");
			writer.RenderEndTag();
		}
	}

	/// <summary>
	/// The "&gt;" between two crumbs.
	/// </summary>
	public class BreadCrumbSeparator : BreadCrumbItemBase
	{
		internal override void RenderItem(HtmlTextWriter writer, Func<string, string> resolveUrl)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_breadcrumb_separator");
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.Write("&nbsp;&gt;&nbsp;");
			writer.RenderEndTag();
		}
	}

	/// <summary>
	/// The entries of a <see cref="BreadCrumb"/>.
	/// </summary>
	public class BreadCrumbItemCollection : CollectionBase
	{
		public BreadCrumbItemBase this[int index]
		{
			get { return (BreadCrumbItemBase)List[index]; }
			set { List[index] = value; }
		}

		public int Add(BreadCrumbItemBase item)
		{
			return List.Add(item);
		}

		public BreadCrumbItem Add(string text, string imageUrl, string navigateUrl)
		{
			BreadCrumbItem item = new BreadCrumbItem(text, imageUrl, navigateUrl);
			List.Add(item);
			return item;
		}

		public BreadCrumbSeparator AddSeparator()
		{
			BreadCrumbSeparator separator = new BreadCrumbSeparator();
			List.Add(separator);
			return separator;
		}

		protected override void OnValidate(object value)
		{
			if (!(value is BreadCrumbItemBase))
				throw new ArgumentException("value must be of type BreadCrumbItemBase.");
		}
	}
}
