/*
 * Attaches a client-side popup menu behavior to any target control and passes its settings to
 * script through a behavior descriptor. When a menu command row posts back to this extender, the
 * post-back argument is split and raised as the server-side PopupMenuCommand event. The post-back
 * target falls back to this extender's UniqueID only when no explicit id is set and a handler is
 * attached. The static helpers build a hidden panel and the markup and script that open the menu
 * on right-click.
 */
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.Web.UI.HtmlControls;
using System.Collections;

namespace RaltaDor.IceNet.Web.Ajax.UI.Extenders
{
	/// <summary>
	/// Extends a control in order to show a popup when rightclicking on the control.
	/// </summary>
	[TargetControlType(typeof(Control))]
	public class PopupMenuExtender : ExtenderControl, IPostBackEventHandler
	{
		public string PopupPanelId
		{
			get { return _PopupPanelId; }
			set { _PopupPanelId = value; }
		}
		private string _PopupPanelId;

		/// <summary>
		/// Without a control set here, the menu's command rows post back to this extender once a handler
		/// listens to PopupMenuCommand (its UniqueID, the name __doPostBack takes).
		/// </summary>
		public string PopupMenuPostBackControlClientId
		{
			// An explicit value, even an empty string, always wins, because ?? only replaces null.
			// With no value and no handler the result is null; once a handler subscribes, it
			// becomes this extender's UniqueID.
			get { return _PopupMenuPostBackControlClientId ?? (PopupMenuCommand != null ? UniqueID : null); }
			set { _PopupMenuPostBackControlClientId = value; }
		}
		private string _PopupMenuPostBackControlClientId;
		public string ServiceMethod
		{
			get { return _ServiceMethod; }
			set
			{
				_ServiceMethod = value;
			}
		}
		/// <summary>
		/// This default method name is sent to the script unless a page sets a different one.
		/// </summary>
		private string _ServiceMethod = "PopupMenuBuilder_BuildPopupMenu";
		
		public string PopupMenuManagerIdentifier
		{
			get { return _PopupMenuManagerIdentifier; }
			set { _PopupMenuManagerIdentifier = value; }
		}
		private string _PopupMenuManagerIdentifier;

		public System.Web.UI.WebControls.Unit DefaultColumnWidth
		{
			get { return _DefaultColumnWidth; }
			set { _DefaultColumnWidth = value; }
		}
		private System.Web.UI.WebControls.Unit _DefaultColumnWidth;

		public PopupMenuControlSettings PopupMenuControlSettings
		{
			get
			{
				PopupMenuControlSettings oSettings = null;

				// Without a manager identifier the property returns null, so callers must handle a
				// missing settings object.
				if (this.PopupMenuManagerIdentifier != null)
				{
					oSettings = new PopupMenuControlSettings();
					// An unset DefaultColumnWidth is Unit.Empty, whose ToString gives an empty
					// string.
					oSettings.ColumnWidth = this.DefaultColumnWidth.ToString();
					oSettings.PopupMenuControlUniqueId = this.PopupPanelId;
					oSettings.PopupMenuManagerIdentifier = this.PopupMenuManagerIdentifier;
					oSettings.PopupMenuPostBackControlClientId = this.PopupMenuPostBackControlClientId;
				}

				return oSettings;
			}
		}
		
		public IceNetAjaxAttributesCollection UserParams = new IceNetAjaxAttributesCollection();

		public string ArgValue;

		/// <summary>
		/// Raised when the user picks a command row of the menu.
		/// </summary>
		public event PopupMenuCommandEventHandler PopupMenuCommand;

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			// A command row posts "command|argValue" (see PopupRow.AddRow).
			int separator = eventArgument.IndexOf('|');
			// Nothing is raised when no handler is attached or when the argument has no bar.
			if (PopupMenuCommand != null && separator >= 0)
				PopupMenuCommand(this, new PopupMenuCommandEventArgs(eventArgument.Substring(separator + 1), eventArgument.Substring(0, separator)));
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference reference = new ScriptReference();

			reference.Assembly = this.GetType().Assembly.FullName;
			reference.Name = "RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuExtender.js";

			return new ScriptReference[] { reference };
		}
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// The type name must match the behavior class that the referenced script file
			// registers on the client.
			ScriptBehaviorDescriptor behavior = new ScriptBehaviorDescriptor("RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior", targetControl.ClientID);

			behavior.AddProperty("popupPanelId", this.PopupPanelId);
			behavior.AddProperty("popupMenuPostBackControlClientId", this.PopupMenuPostBackControlClientId);
			behavior.AddProperty("serviceMethod", this.ServiceMethod);
			behavior.AddProperty("popupMenuManagerIdentifier", this.PopupMenuManagerIdentifier);
			behavior.AddProperty("columnWidth", this.DefaultColumnWidth.ToString());
			behavior.AddProperty("argValue", this.ArgValue);
			// Passes the identifiers gathered in UserParams, so extra values reach the client
			// behavior along with argValue.
			behavior.AddProperty("identifiers", this.UserParams.Identifiers);

			return new ScriptDescriptor[] { behavior };
		}

		/// <summary>
		/// Hides the panel through both visibility and display and places it at 10px, 10px; unlike
		/// the tooltip panel, it gets no ID here.
		/// </summary>
		public static Panel BuildEmptyPopup()
		{
			Panel panel = new Panel();
			
			panel.Style.Add("visibility", "hidden");
			panel.Style.Add("display", "none");
			panel.Style.Add("top", "10px");
			panel.Style.Add("left", "10px");

			return panel;
		}

		public static string GetShowContextMenu(string argValue)
		{
			StringBuilder script = new StringBuilder();

			// Single quotes wrap the attribute because the generated script uses double quotes.
			// For argValue "12" the result is oncontextmenu='initPopupMenuParam(event,"12");
			// return false;' with a space on each side.
			script.Append(" oncontextmenu='");
			script.Append(GetOnContextMenu(argValue));
			script.Append("' ");

			return script.ToString();
		}

		public static string GetOnContextMenu(string argValue)
		{
			StringBuilder script = new StringBuilder();

			script.Append("initPopupMenuParam(event,\"");
			script.Append(argValue);
			// Returning false from the handler suppresses the browser's own context menu.
			script.Append("\"); return false;");

			return script.ToString();
		}
	}
}
