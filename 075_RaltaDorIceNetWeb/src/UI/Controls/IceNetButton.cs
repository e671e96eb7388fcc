/*
 * Extends the standard button with the ice_input class, extra JavaScript event attributes and an
 * optional click-once mode. In click-once mode the page gets one shared disableButton script block
 * plus one on-submit statement per button. That statement disables the button in a setTimeout, so
 * the disabling runs after the submit handler returns. Registration is attempted both when
 * ClickOnce is set and on Load, because Page may still be null when the property is assigned.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	public class IceNetButton : System.Web.UI.WebControls.Button
	{
		bool _ClickOnce;
		/// <summary>JavaScript used to disable the button when it is clicked</summary>
		private const string _disableScript = "function disableButton(buttonID) {\n var btn = document.getElementById(buttonID);\n if (btn != null) {\n  btn.disabled = true;\n }\n}";

		public IceNetButton()
			: base()
		{
			this.CssClass = "ice_input";
		}
		public IceNetButton(string text)
			: this()
		{
			this.Text = text;
		}

		public IceNetButton(string text, EventHandler dClickHandler)
			: this()
		{
			this.Text = text;
			Click += dClickHandler;
		}

		public bool ClickOnce
		{
			get
			{
				return _ClickOnce;
			}
			set
			{
				// Es muss vorher auf true gesetzt worden sein, weil
				// der JavaScript-Teil sonst fehlt.
				EnsureChildControls();
				// Once the scripts are registered they cannot be withdrawn, so going from true
				// back to false is rejected with an exception.
				if (ClickOnce && !value)
					throw new System.ApplicationException("IceNetButton.ClickOnce-Property cannot be set to false, when it was true before");

				if (value)
					EnsureClickOnceRegistered();

				_ClickOnce = value;
			}

		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// A repeated call here registers the scripts if ClickOnce was set before the button
			// belonged to a page.
			EnsureClickOnceRegistered();
		}

		private void EnsureClickOnceRegistered()
		{
			if (ClickOnce == false || Page == null)
				return;

			// If Button is in a nested control the JavaScript must be registered
			// in the parent's Page object
			if (!this.Page.ClientScript.IsClientScriptBlockRegistered(GetType(), "icenet_clickonce_script"))
			{
				Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "icenet_clickonce_script", _disableScript, true);
			}

			// The key includes ClientID, so each click-once button on the page gets its own
			// disable statement, while the script block is shared.
			if (!this.Page.ClientScript.IsOnSubmitStatementRegistered(GetType(), ("icenet_clickonce_submit_" + this.ClientID)))
			{
				Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), "icenet_clickonce_submit_" + this.ClientID,
					"setTimeout(\"disableButton('" + this.ClientID + "')\", 0);");
			}
		}

		private JavaScriptEventItemCollection _javascriptevents = new JavaScriptEventItemCollection();

		public JavaScriptEventItemCollection JavaScriptEvents
		{
			get
			{
				return _javascriptevents;
			}
		}

		/// <summary>
		/// The extra JavaScript events are appended after the base attributes, so they end up on
		/// the same input tag.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			JavaScriptEventItemAppender.Append(writer, JavaScriptEvents);
		}
	}
}
