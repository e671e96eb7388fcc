/*
 * Renders an action box entry as a link button, raises its server click as this item's Click
 * event, and registers the button for asynchronous postbacks. Click handlers are kept in the
 * Events list under a static key, and lButton_Click calls them with this item as sender. The
 * button's CSS class combines ImageClass with an enabled or disabled state, and an item without
 * text renders as an image button.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// The action box menu item that demands a postback.
	/// </summary>
	[ToolboxItem(false)]
	[DefaultProperty("Text")]
	[DefaultEvent("OnClick")]
	public class ActionBoxImagePostBackItem : ActionBoxItemBase, INamingContainer
	{
		private LinkButton m_LinkButton;
		private JavaScriptEventItemCollection m_JavaScriptEvents;
		private string m_ImageClass;

		private static readonly object EventClickKey = new object();

		public event EventHandler Click
		{
			add { Events.AddHandler(EventClickKey, value); }
			remove { Events.RemoveHandler(EventClickKey, value); }
		}

		/// <summary>
		/// Setting Enabled here calls EnsureChildControls, so the link button and the event
		/// collection exist before any other property is set.
		/// </summary>
		public ActionBoxImagePostBackItem()
		{
			// Default setup
			this.Enabled = true;
		}

		public ActionBoxImagePostBackItem(string text, EventHandler handler)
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
				// Example: ImageClass 'icon-save' on a disabled button gives 'icon-save
				// ice_text_disabled', and on an enabled one just 'icon-save'; a null or empty
				// value leaves the class unchanged.
				if (!string.IsNullOrEmpty(m_ImageClass))
				{
					if (this.m_LinkButton.Enabled)
					{
						this.m_LinkButton.CssClass = (m_ImageClass == null) ? "" : m_ImageClass;
					}
					else
						this.m_LinkButton.CssClass = m_ImageClass + " ice_text_disabled";
				}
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

				// The state class is set first and the image class is put in front of it
				// afterwards, so an enabled button with 'icon-save' ends up as 'icon-save ' with a
				// trailing space.
				if (value == true)
					this.m_LinkButton.CssClass = "";
				else
					this.m_LinkButton.CssClass = "ice_text_disabled";

				this.m_LinkButton.Enabled = value;

				if (!string.IsNullOrEmpty(m_ImageClass))
					this.m_LinkButton.CssClass = m_ImageClass + " " + m_LinkButton.CssClass;
			}
		}

		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get { return m_JavaScriptEvents; }
		}

		protected override void OnInit(EventArgs e)
		{
			this.Init += new EventHandler(ActionBoxImagePostBackItem_Init);

			base.OnInit(e);
		}

		void ActionBoxImagePostBackItem_Init(object sender, EventArgs e)
		{
			// GetCurrent needs a ScriptManager on the page; registering the button lets its click
			// post back asynchronously inside an UpdatePanel.
			EnsureChildControls();

			// For UpdatePanel
			ScriptManager.GetCurrent(this.Page).RegisterAsyncPostBackControl(this.m_LinkButton);

		}

		protected override void Render(HtmlTextWriter writer)
		{
			// The non-breaking space is assigned directly, skipping the encoding that the Text
			// setter applies, so it renders as a space and not as literal text.
			if (String.IsNullOrEmpty(this.m_LinkButton.Text))
			{
				this.m_LinkButton.CssClass += " image_button";
				this.m_LinkButton.Text = "&nbsp;";
			}

			base.Render(writer);
		}

		protected override void CreateChildControls()
		{
			this.m_LinkButton = new LinkButton();
			// A fixed ID is enough because this item is a naming container, which prefixes it with
			// the item's own ID.
			m_LinkButton.ID = "lb";
			this.m_LinkButton.Click += new EventHandler(lButton_Click);
			this.Controls.Add(m_LinkButton);

			// This replaces any earlier collection, and from then on its changes are copied onto
			// the button's attributes.
			this.m_JavaScriptEvents = new JavaScriptEventItemCollection();
			this.m_JavaScriptEvents.CollectionChanged += new EventHandler(m_JavaScriptEvents_CollectionChanged);

			base.CreateChildControls();
		}

		void lButton_Click(object sender, EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventClickKey];
			if (handler != null)
				handler(this, new EventArgs());
		}

		void m_JavaScriptEvents_CollectionChanged(object sender, EventArgs e)
		{
			JavaScriptEventItemAppender.Clear(this.m_LinkButton.Attributes);
			// Clearing before appending keeps the button's attributes an exact copy of the
			// collection.
			JavaScriptEventItemAppender.Append(this.m_LinkButton.Attributes, this.JavaScriptEvents);
		}
	}
}
