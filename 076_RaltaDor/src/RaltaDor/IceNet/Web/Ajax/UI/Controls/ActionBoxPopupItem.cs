using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Ajax.UI.Extenders;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
	/// <summary>
	/// Represents a popup item within an action box with a collection of ACTION box items.
	/// </summary>
	[ParseChildren(true), PersistChildren(true)]
	public class ActionBoxPopupItem : ActionBoxItemBase, INamingContainer
	{
		/// <summary>
		/// Gets or sets the vertical align of the <see cref="ActionBoxPopupItem"/>.
		/// </summary>
		/// <value>The vertical align.</value>
		public VerticalAlign VerticalAlign
		{
			get { return _VerticalAlign; }
			set { _VerticalAlign = value; }
		}
		private VerticalAlign _VerticalAlign;
		
		/// <summary>
		/// Gets the collection of the child controls of one popup menu.
		/// </summary>
		/// <value>The items.</value>
		public List<ActionBoxItemBase> Items { get { return _Items; } }
		private List<ActionBoxItemBase> _Items = new List<ActionBoxItemBase>();

		/// <summary>
		/// Gets or sets the image class.
		/// </summary>
		/// <value>The image class.</value>
		public string ImageClass
		{
			get { return _ImageClass; }
			set { _ImageClass = value; }
		}
		private string _ImageClass;

		/// <summary>
		/// Gets or sets the argument.
		/// </summary>
		/// <value>The argument.</value>
		public string Argument
		{
			get { return _Argument; }
			set { _Argument = value; }
		}
		private string _Argument;

		public Type MenuManager
		{
			get
			{
				return _MenuManager;
			}
			set
			{
				_MenuManager = value;
			}
		}
		private Type _MenuManager;

		public PopupMenu PopupMenu
		{
			get
			{
				return this._PopupMenu;
			}
			set
			{
				this._PopupMenu = value;
			}
		}
		private PopupMenu _PopupMenu;
		/// <summary>
		/// Initializes a new instance of the <see cref="ActionBoxPopupItem"/> class.
		/// </summary>
		public ActionBoxPopupItem()
		{
			// Handlers are hooked up in the constructor so both constructors get them; the second
			// chains to this one.
			this.Load += new EventHandler(this.ActionBoxPopupItem_Load);
			this.PreRender += new System.EventHandler(this.ActionBoxPopupItem_PreRender);
		}

		private void ActionBoxPopupItem_PreRender(object sender, System.EventArgs e)
		{
			// The client daction script is registered only when a MenuManager type is set; its
			// assembly-qualified name is what the client passes on as the manager identifier.
			if (this.MenuManager != null)
			{
				// The ClientID is the script key, so each popup item registers its script once per
				// page, however many times PreRender runs.
				System.Web.UI.ScriptManager.RegisterStartupScript(
					this,
						this.GetType(),
						this.ClientID,
						"jQuery('#" + this.ClientID + 
							"').daction({'ArgValue':'" + this.Argument +
							"', 'PopupMenuManagerIdentifier': '" + this.MenuManager.AssemblyQualifiedName + "'});",
						true);
			}
		}

		private void ActionBoxPopupItem_Load(object sender, EventArgs e)
		{
			// Children are created at Load so popupControl exists before RenderControl, which uses
			// it without a null check.
			this.EnsureChildControls();
		}

		#region Text
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text
		{
			get { return _Text; }
			set { _Text = value; }
		}
		private string _Text;
		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether [hide more icon].
		/// </summary>
		/// <value><c>true</c> if [hide more icon]; otherwise, <c>false</c>.</value>
		public bool HideMoreIcon
		{
			get { return _HideMoreIcon; }
			set { _HideMoreIcon = value; }
		}
		private bool _HideMoreIcon;

		HyperLink popupControl;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionBoxPopupItem"/> class.
		/// </summary>
		/// <param name="text">The text.</param>
		public ActionBoxPopupItem(string text) : this ()
		{
			Text = text;
		}

		protected override void CreateChildControls()
		{
			popupControl = new HyperLink();
			popupControl.Text = Text;
			Controls.Add(popupControl);

			// Add the items to the collection control collection to ensure that they are rendered as subitems
			foreach (ActionBoxItemBase item in Items)
			{
				if (item != null)
				{
					Controls.Add(item);
				}
			}
		}

		/// <summary>
		/// Output is a li holding the link and a nested ul; the outer RenderEndTag closes the li
		/// and the inner one the ul, so the two must stay paired.
		/// </summary>
		public override void RenderControl(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup ice_popup_more");
			writer.RenderBeginTag(HtmlTextWriterTag.Li);

			if (!string.IsNullOrEmpty(ImageClass))
			{
				popupControl.CssClass = "ice_popup_more " + ImageClass;
			}
			else
			{
				popupControl.CssClass = "ice_popup_more";
			}

			if (!HideMoreIcon)
			{
				// With the icon shown, the text is written again inside the literal beside the
				// arrow span; with HideMoreIcon only the link's own Text shows.
				popupControl.Controls.Add(new LiteralControl(Text + "<span class=\"ui-icon  ui-icon-triangle-1-e\"></span>"));
			}
			
			popupControl.RenderControl(writer);


			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
			// For a bottom-aligned item the submenu opens upward, anchored above the item instead
			// of below it.
			if (this.VerticalAlign == VerticalAlign.Bottom)
				writer.AddAttribute(HtmlTextWriterAttribute.Style,
					"top: auto; bottom: 90%;");
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);

			// PopupMenu rows are written before the Items, so its HTML always appears first in the
			// submenu.
			if (this.PopupMenu != null && this.PopupMenu.PopupRows.Count != 0)
			{
				writer.Write(this.PopupMenu.GetInnerHtml());
			}

            if (_Items != null)
            {
                foreach (ActionBoxItemBase item in Items)
                {
					if (item != null)
                    {

						// Column separators are never rendered inside a popup; row separators
						// render as they are, all else goes through RenderPopupItem.
						if (!(item is ActionBoxSeparatorItem) && !(item is ActionBoxColumnSeparator))
						{
							RenderPopupItem(writer, item);
						}
						else if (item is ActionBoxSeparatorItem)
						{
							item.RenderControl(writer);
						}
                    }
                }
            }
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		private static void RenderPopupItem(HtmlTextWriter pobjWriter, ActionBoxItemBase pobjItem)
		{
			// Nested popup items write their own li, so they are rendered directly and not wrapped
			// in a second one.
			if (pobjItem is ActionBoxPopupItem)
			{
				pobjItem.RenderControl(pobjWriter);
				return;
			}

			pobjWriter.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
			pobjWriter.RenderBeginTag(HtmlTextWriterTag.Li);

			foreach (Control c in pobjItem.Controls)
			{
				if (c is HyperLink)
				{
					HyperLink link = (HyperLink)c;
					// These inline styles are removed from top-level links and link buttons so the
					// popup CSS decides their look; deeper controls keep theirs.
					link.Style.Remove("background");
					link.Style.Remove("padding");
					link.Style.Remove("padding-left");
					link.Style.Remove("display");
				}
				else if (c is LinkButton)
				{
					LinkButton link = (LinkButton)c;
					link.Style.Remove("background");
					link.Style.Remove("padding");
					link.Style.Remove("padding-left");
					link.Style.Remove("display");
				}
			}

			pobjItem.RenderControl(pobjWriter);

			pobjWriter.RenderEndTag();
		}
	}
}
