/*
 * Renders a drop-down menu entry as a list item that wraps a link button, and raises the button's
 * server click as this item's Click event. The button's Click goes to lButton_Click, which looks
 * up handlers in the Events list under a private static key and calls them with this item as
 * sender. Text is HTML-encoded on set and decoded on get, so the label shows the text exactly as
 * given and cannot carry markup.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	[ToolboxItem(false)]
	[DefaultProperty("Text")]
	[DefaultEvent("OnClick")]
	public class ActionBoxDropDownPostBackItem : ActionBoxItemBase
	{
		private LinkButton m_LinkButton;
		private JavaScriptEventItemCollection m_JavaScriptEvents;
		private string m_ButtonCommandArgument;

		public event EventHandler Click
		{
			add { Events.AddHandler(EventClickKey, value); }
			remove { Events.RemoveHandler(EventClickKey, value); }
		}

		public ActionBoxDropDownPostBackItem()
		{
			// Default setup
			this.Enabled = true;

			if (m_JavaScriptEvents == null)
				m_JavaScriptEvents = new JavaScriptEventItemCollection();
		}

		public ActionBoxDropDownPostBackItem(string text, EventHandler handler)
			: this()
		{
			this.Text = text;
			this.Click += handler;
		}

		internal string ButtonCommandArgument
		{
			get { return m_ButtonCommandArgument; }
			set { m_ButtonCommandArgument = value; }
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

				// The disabled style replaces the normal one; the two are never combined.
				if (value == true)
					this.m_LinkButton.CssClass = "ice_popup";
				else
				{
					this.m_LinkButton.CssClass = "ice_popup_disabled";
				}

				this.m_LinkButton.Enabled = value;
			}
		}

		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get { return this.m_JavaScriptEvents; }
		}

		protected override void CreateChildControls()
		{
			WebControl mitem = new WebControl(HtmlTextWriterTag.Li);
			mitem.CssClass = "ice_popup";
			this.Controls.Add(mitem);

			this.m_LinkButton = new LinkButton();
			this.m_LinkButton.Click += new EventHandler(lButton_Click);
			this.m_LinkButton.CssClass = "ice_popup";
			mitem.Controls.Add(this.m_LinkButton);

			// A new collection replaces any earlier one, and from then on its changes are copied
			// onto the link button's attributes.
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
			// Clearing before appending keeps the attributes an exact copy of the collection.
			JavaScriptEventItemAppender.Clear(this.m_LinkButton.Attributes);
			JavaScriptEventItemAppender.Append(this.m_LinkButton.Attributes, this.JavaScriptEvents);
		}

		static readonly object EventClickKey = new object();

	}
}
