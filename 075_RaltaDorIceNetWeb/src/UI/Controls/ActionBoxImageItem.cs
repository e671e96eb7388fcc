/*
 * Renders an action box entry as a hyperlink with an optional icon, label text and keyboard
 * shortcut. Properties are stored on the link and on three labels made in CreateChildControls. The
 * labels only enter the link during Render, which picks a layout: an empty image button when Text
 * is empty, otherwise an optional icon followed by plain text or by a text-and-shortcut table. At
 * Init the bullet image web resources are resolved and set as the link's background. A shortcut
 * also registers a startup script that binds the key to the navigation URL or to the item's
 * onclick code.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	public class ActionBoxImageItem : ActionBoxItemBase
	{
		private HyperLink m_Link;
		private JavaScriptEventItemCollection m_JavaScriptEvents;

		private Label m_ShortcutLabel;
		private Label m_TextLabel;
		private Label m_ImageLabel;

		private string m_ImageUrl;
		private string m_ImageDisabledUrl;
		private string m_ButtonCommandArgument;
		private string m_ImageClass;

		public ActionBoxImageItem()
		{
			m_JavaScriptEvents = new JavaScriptEventItemCollection();
		}

		public ActionBoxImageItem(string text, string navigateUrl)
			: this()
		{
			this.Text = text;
			this.NavigateUrl = navigateUrl;
		}

		internal string ButtonCommandArgument
		{
			get { return m_ButtonCommandArgument; }
			set { m_ButtonCommandArgument = value; }
		}

		/// <summary>
		/// The ID is stored on the inner link, not on this control.
		/// </summary>
		public override string ID
		{
			get
			{
				EnsureChildControls();
				return m_Link.ID;
			}
			set
			{
				EnsureChildControls();
				m_Link.ID = value;
			}
		}

		public string Text
		{
			get
			{
				EnsureChildControls();
				return HttpUtility.HtmlDecode(this.m_Link.Text);
			}
			set
			{
				EnsureChildControls();
				// The text is stored encoded and decoded on read, so the getter returns the plain
				// text that was set.
				this.m_Link.Text = HttpUtility.HtmlEncode(value);
			}
		}

		public string ToolTipText
		{
			get
			{
				EnsureChildControls();
				return this.m_Link.ToolTip;
			}
			set
			{
				EnsureChildControls();
				this.m_Link.ToolTip = value;
			}
		}

		public string Shortcut
		{
			get
			{
				EnsureChildControls();
				return m_ShortcutLabel.Text;
			}
			set
			{
				EnsureChildControls();
				m_ShortcutLabel.Text = value;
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
				m_Link.NavigateUrl = value;
			}
		}

		public string ImageClass
		{
			get
			{
				EnsureChildControls();
				return m_ImageClass;
			}
			set
			{
				EnsureChildControls();
				m_ImageClass = value;
				if (!string.IsNullOrEmpty(m_ImageClass))
				{
					// The icon label gets the base icon class plus the given one;
					// __renderImageClass sets this class again at render time.
					m_ImageLabel.CssClass = "ice_menu_icon " + m_ImageClass;
					if (!m_Link.Enabled)
					{
						m_Link.CssClass = " ice_text_disabled";
					}
				}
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

				if (value == true)
					this.m_Link.CssClass = "";
				else
				{
					this.m_Link.CssClass = "ice_text_disabled";
				}

				this.m_Link.Enabled = value;

				if (!string.IsNullOrEmpty(m_ImageClass))
				{
					this.m_TextLabel.CssClass = m_ImageClass;
				}
			}
		}

		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get { return m_JavaScriptEvents; }
		}

		public string Target
		{
			get
			{
				EnsureChildControls();
				return m_Link.Target;
			}
			set
			{
				EnsureChildControls();
				m_Link.Target = value;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			this.Init += new EventHandler(ActionBoxImageItem_Init);

			base.OnInit(e);
		}

		void ActionBoxImageItem_Init(object sender, EventArgs e)
		{
			EnsureChildControls();

			m_ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.bullet.gif");
			m_ImageDisabledUrl = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.bullet_disabled.gif");

			// The enabled or disabled bullet is chosen by the link's enabled state when Init runs.
			m_Link.Style["background"] = "url(.." + (m_Link.Enabled ? m_ImageUrl : m_ImageDisabledUrl) + ") top left no-repeat";
		}

		protected override void CreateChildControls()
		{
			this.m_Link = new HyperLink();
			this.Controls.Add(this.m_Link);

			this.m_ImageLabel = new Label();
			this.m_TextLabel = new Label();
			this.m_ShortcutLabel = new Label();

			if (this.m_JavaScriptEvents == null)
				this.m_JavaScriptEvents = new JavaScriptEventItemCollection();
			this.m_JavaScriptEvents.CollectionChanged += new EventHandler(m_JavaScriptEvents_CollectionChanged);
			JavaScriptEventItemAppender.Append(this.m_Link.Attributes, this.m_JavaScriptEvents);

			base.CreateChildControls();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// The labels are added to the link only here, so the layout follows the property
			// values as they stand at render time.
			if (String.IsNullOrEmpty(this.Text))
			{
				__renderEmpty();
			}
			else
			{
				if (!string.IsNullOrEmpty(this.ImageClass))
					__renderImageClass();

				if (!String.IsNullOrEmpty(this.Shortcut))
					__renderWithShortcut();
				else
					__renderNormal();
			}

			base.Render(writer);
		}

		private void __renderEmpty()
		{
			// An item without text shows only its image class on a non-breaking space, so the link
			// still renders some content.
			this.m_Link.CssClass += "image_button " + ImageClass;
			this.m_Link.Text = "&nbsp;";
		}

		private void __renderNormal()
		{
			this.m_TextLabel.Text = HttpUtility.HtmlEncode(this.Text);
			this.m_Link.Controls.Add(this.m_TextLabel);
		}

		private void __renderImageClass()
		{
			this.m_Link.Controls.Add(this.m_ImageLabel);
			// Example: 'ui-icon-toolstrip-save' is used as it is, while 'save' becomes
			// 'ice_menu_icon save'.
			this.m_ImageLabel.CssClass = (ImageClass.Contains("ui-icon-toolstrip")) ? ImageClass : "ice_menu_icon " + ImageClass;
		}

		private void __renderWithShortcut()
		{
			this.m_ShortcutLabel.Text = this.Shortcut;
			this.m_ShortcutLabel.Style["margin-left"] = "10px";

			Table t = new Table();
			t.CellPadding = 0;
			t.CellSpacing = 0;
			t.Width = Unit.Percentage(100);
			TableRow tr = new TableRow();

			TableCell tc1 = new TableCell();
			this.m_TextLabel.Text = HttpUtility.HtmlEncode(this.Text);
			tc1.Controls.Add(this.m_TextLabel);
			TableCell tc2 = new TableCell();

			tc2.HorizontalAlign = HorizontalAlign.Right;
			tc2.Controls.Add(this.m_ShortcutLabel);
			tr.Cells.Add(tc1);
			tr.Cells.Add(tc2);
			t.Rows.Add(tr);

			this.m_Link.Controls.Add(this.m_ImageLabel);
			this.m_Link.Controls.Add(t);

			// for keyboard shortcut
			string onClick = String.IsNullOrEmpty(this.NavigateUrl) ? "" : "routeUrl('" + VirtualPathUtility.ToAbsolute("~") + this.NavigateUrl.Substring(1) + "');";

			if (this.JavaScriptEvents.ContainsEvent(JavaScriptEvent.onClick))
			{
				// The loop does not stop at the first match, so with several onclick entries the
				// last one's code is used.
				foreach (JavaScriptEventItem jsEvent in this.JavaScriptEvents)
				{
					if (jsEvent.Event == JavaScriptEvent.onClick)
						onClick = jsEvent.JavaScriptCode;
				}
			}

			// The shortcut text is the registration key, so each shortcut gets one script, and the
			// script unbinds the key before binding it again.
			ScriptManager.RegisterStartupScript(this.m_ShortcutLabel, typeof(Label), this.Shortcut, "shortcut.remove('" + this.Shortcut + "'); shortcut.add('" + this.Shortcut + "',function() { " + onClick + " });", true);
		}

		void m_JavaScriptEvents_CollectionChanged(object sender, EventArgs e)
		{
			// Clearing before appending keeps the link's attributes an exact copy of the
			// collection.
			JavaScriptEventItemAppender.Clear(this.m_Link.Attributes);
			JavaScriptEventItemAppender.Append(this.m_Link.Attributes, this.JavaScriptEvents);
		}

	}
}
