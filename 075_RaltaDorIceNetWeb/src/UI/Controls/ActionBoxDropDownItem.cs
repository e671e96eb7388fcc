/*
 * Renders a drop-down menu entry as a list item that wraps a hyperlink, for ActionBox's popup
 * list. Text, URL, target and enabled state are stored on the link, so each accessor builds the
 * children first, and the text-and-URL constructor does this at once. Client-side events are kept
 * in a collection, and every change to it is copied onto the link's attributes.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	[ToolboxItem(false)]
	public class ActionBoxDropDownItem : ActionBoxItemBase
	{
		private HyperLink m_Link;
		private JavaScriptEventItemCollection m_JavaScriptEvents;

		public ActionBoxDropDownItem()
		{
			m_JavaScriptEvents = new JavaScriptEventItemCollection();
		}

		public ActionBoxDropDownItem(string text, string navigateUrl)
			: this()
		{
			this.Text = text;
			this.NavigateUrl = navigateUrl;
		}

		protected override void OnInit(EventArgs e)
		{
			this.Init += new EventHandler(ActionBoxDropDownItem_Init);

			base.OnInit(e);
		}

		void ActionBoxDropDownItem_Init(object sender, EventArgs e)
		{
		}

		protected override void CreateChildControls()
		{
			WebControl mitem = new WebControl(HtmlTextWriterTag.Li);
			mitem.CssClass = "ice_popup";

			this.Controls.Add(mitem);

			m_Link = new HyperLink();
			m_Link.CssClass = "ice_popup";
			mitem.Controls.Add(m_Link);

			// The collection built in the constructor is kept, so events added before the child
			// controls existed are applied to the link here.
			if (m_JavaScriptEvents == null)
				m_JavaScriptEvents = new JavaScriptEventItemCollection();
			m_JavaScriptEvents.CollectionChanged += new EventHandler(m_JavaScriptEvents_CollectionChanged);
			JavaScriptEventItemAppender.Append(m_Link.Attributes, m_JavaScriptEvents);

			base.CreateChildControls();
		}

		void m_JavaScriptEvents_CollectionChanged(object sender, EventArgs e)
		{
			// Clearing before appending keeps the link's attributes an exact copy of the
			// collection, so removed events disappear and none appear twice.
			JavaScriptEventItemAppender.Clear(this.m_Link.Attributes);
			JavaScriptEventItemAppender.Append(this.m_Link.Attributes, this.JavaScriptEvents);
		}

		public string Text
		{
			get
			{
				EnsureChildControls();
				return m_Link.Text;
			}
			set
			{
				EnsureChildControls();
				m_Link.Text = value;
			}
		}

		[Category("Navigation")]
		[Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")]
		public string NavigateUrl
		{
			get
			{
				EnsureChildControls();
				return m_Link.NavigateUrl;
			}
			set
			{
				EnsureChildControls();
				// An app-relative path such as '~/page.aspx' is resolved against this control
				// before it is stored, so the getter returns the resolved form, not the value that
				// was set.
				m_Link.NavigateUrl = ResolveClientUrl(value);
			}
		}

		public bool Enabled
		{
			get
			{
				EnsureChildControls();
				return this.m_Link.Enabled;
			}
			set
			{
				EnsureChildControls();

				// A disabled entry swaps to the disabled style, replacing the normal one, and the
				// link also loses its enabled state.
				if (value == true)
					m_Link.CssClass = "ice_popup";
				else
				{
					m_Link.CssClass = "ice_popup_disabled";
				}

				m_Link.Enabled = value;
			}
		}

		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get { return this.m_JavaScriptEvents; }
		}

		public string Target
		{
			get
			{
				EnsureChildControls();
				return this.m_Link.Target;
			}
			set
			{
				EnsureChildControls();
				this.m_Link.Target = value;
			}
		}

	}
}
