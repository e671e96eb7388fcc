using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// The action box item that posts back and raises <see cref="Click"/>: a link button with a bullet in front of its text.
	/// </summary>
	[ToolboxItem(false)]
	[DefaultProperty("Text")]
	[DefaultEvent("Click")]
	public class ActionBoxPostBackItem : ActionBoxItemBase, INamingContainer
	{
		private LinkButton m_LinkButton;
		private JavaScriptEventItemCollection m_JavaScriptEvents;

		public event EventHandler Click
		{
			add { Events.AddHandler(EventClickKey, value); }
			remove { Events.RemoveHandler(EventClickKey, value); }
		}

		public ActionBoxPostBackItem()
		{
			this.Enabled = true;
		}

		public ActionBoxPostBackItem(string text, EventHandler handler)
			: this()
		{
			this.Text = text;
			this.Click += handler;
		}

		public string Text
		{
			get
			{
				EnsureChildControls();
				return HttpUtility.HtmlDecode(this.m_LinkButton.Text);
			}
			set
			{
				EnsureChildControls();
				this.m_LinkButton.Text = HttpUtility.HtmlEncode(value);
			}
		}

		public string ToolTipText
		{
			get
			{
				EnsureChildControls();
				return this.m_LinkButton.ToolTip;
			}
			set
			{
				EnsureChildControls();
				this.m_LinkButton.ToolTip = value;
			}
		}

		public string ValidationGroup
		{
			get
			{
				EnsureChildControls();
				return this.m_LinkButton.ValidationGroup;
			}
			set
			{
				EnsureChildControls();
				this.m_LinkButton.ValidationGroup = value;
			}
		}

		public bool Enabled
		{
			get
			{
				EnsureChildControls();
				return this.m_LinkButton.Enabled;
			}
			set
			{
				EnsureChildControls();
				this.m_LinkButton.CssClass = value ? "" : "ice_text_disabled";
				this.m_LinkButton.Enabled = value;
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

		protected override void OnPreRender(EventArgs e)
		{
			string imageUrl = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), m_LinkButton.Enabled ? "RaltaDor.IceNet.Web.UI.Images.bullet.gif" : "RaltaDor.IceNet.Web.UI.Images.bullet_disabled.gif");
			m_LinkButton.Style["background"] = "url(" + imageUrl + ") top left no-repeat";
			m_LinkButton.Style["padding-left"] = "12px";
			m_LinkButton.Style["display"] = "block";

			base.OnPreRender(e);
		}

		protected override void CreateChildControls()
		{
			this.m_LinkButton = new LinkButton();
			// The item is a naming container, so a fixed ID is unique within it.
			this.m_LinkButton.ID = "lb";
			this.m_LinkButton.Click += new EventHandler(lButton_Click);
			this.Controls.Add(m_LinkButton);

			this.m_JavaScriptEvents = new JavaScriptEventItemCollection();
			this.m_JavaScriptEvents.CollectionChanged += new EventHandler(m_JavaScriptEvents_CollectionChanged);

			base.CreateChildControls();
		}

		void lButton_Click(object sender, EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventClickKey];
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		void m_JavaScriptEvents_CollectionChanged(object sender, EventArgs e)
		{
			JavaScriptEventItemAppender.Clear(this.m_LinkButton.Attributes);
			JavaScriptEventItemAppender.Append(this.m_LinkButton.Attributes, this.m_JavaScriptEvents);
		}
	}
}
