using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// The action box item that navigates to a URL: a link with a bullet in front of its text.
	/// </summary>
	[ToolboxItem(false)]
	[DefaultProperty("Text")]
	public class ActionBoxItem : ActionBoxItemBase
	{
		private HyperLink m_Link;
		private JavaScriptEventItemCollection m_JavaScriptEvents;

		/// <summary>
		/// Position of the item in its box, set by <see cref="ActionBoxItemCollection.Add(ActionBoxItemBase)"/>.
		/// </summary>
		internal string myActionBoxIndex;

		public ActionBoxItem()
		{
		}

		public ActionBoxItem(string text, string navigateUrl)
			: this()
		{
			this.Text = text;
			this.NavigateUrl = navigateUrl;
		}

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
				this.m_Link.CssClass = value ? "" : "ice_text_disabled";
				this.m_Link.Enabled = value;
			}
		}

		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get
			{
				EnsureChildControls();
				return m_JavaScriptEvents;
			}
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

		protected override void OnPreRender(EventArgs e)
		{
			// The bullet comes from the assembly's resources; the menu bar and popups remove these styles again.
			string imageUrl = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), m_Link.Enabled ? "RaltaDor.IceNet.Web.UI.Images.bullet.gif" : "RaltaDor.IceNet.Web.UI.Images.bullet_disabled.gif");
			m_Link.Style["background"] = "url(" + imageUrl + ") top left no-repeat";
			m_Link.Style["padding-left"] = "12px";
			m_Link.Style["display"] = "block";

			base.OnPreRender(e);
		}

		protected override void CreateChildControls()
		{
			this.m_Link = new HyperLink();
			this.Controls.Add(this.m_Link);

			this.m_JavaScriptEvents = new JavaScriptEventItemCollection();
			this.m_JavaScriptEvents.CollectionChanged += new EventHandler(m_JavaScriptEvents_CollectionChanged);

			base.CreateChildControls();
		}

		void m_JavaScriptEvents_CollectionChanged(object sender, EventArgs e)
		{
			JavaScriptEventItemAppender.Clear(this.m_Link.Attributes);
			JavaScriptEventItemAppender.Append(this.m_Link.Attributes, this.m_JavaScriptEvents);
		}
	}
}
