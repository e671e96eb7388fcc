/*
 * Attaches a client-side tooltip behavior to any target control. During PreRender it looks up the
 * page's ScriptManager, throws when there is none, and registers itself for the control named by
 * TargetControlID. The script descriptor then carries the panel id, the service method and the
 * item id to the client behavior. BuildEmptyPanel produces a hidden panel with a fresh unique ID,
 * which a page can use as the tooltip panel.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Web.UI.HtmlControls;

namespace RaltaDor.IceNet.Web.Ajax.UI.Extenders
{
	[TargetControlType(typeof(Control))]
	public class ToolTipControlExtender : ExtenderControl
	{
		public string ToolTipPanelId
		{
			get { return _ToolTipPanelId; }
			set { _ToolTipPanelId = value; }
		}
		private string _ToolTipPanelId;

		public string ServiceMethod
		{
			get { return _ServiceMethod; }
			set { _ServiceMethod = value; }
		}
		private string _ServiceMethod;

		public string ItemId
		{
			get { return _ItemId; }
			set { _ItemId = value; }
		}
		private string _ItemId;
		
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// The lookup runs after base.OnPreRender, so the page fails here with an exception,
			// not later, when no ScriptManager is present.
			ScriptManager sobjScriptManager = ScriptManager.GetCurrent(this.Page);
			// check whether scriptmanager is found or not
			if (sobjScriptManager == null)
			{
				throw new Exception("A ScriptManager control must exist on the current page.");
			}
			// The target is found through TargetControlID, and that registration passes the target
			// on to GetScriptDescriptors.
			sobjScriptManager.RegisterExtenderControl<ToolTipControlExtender>(this, this.FindControl(TargetControlID));
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference reference = new ScriptReference();

			reference.Assembly = this.GetType().Assembly.FullName;
			reference.Name = "RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender.js";

			return new ScriptReference[] { reference };
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			ScriptBehaviorDescriptor behavior = new ScriptBehaviorDescriptor(
				"RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender",
				targetControl.ClientID);

			// A new Guid is drawn on every call, so the descriptor ID changes on each render. For
			// example, an ID of "tip" becomes "tip_" followed by the Guid text, which keeps
			// several extenders with the same ID apart.
			behavior.ID = this.ID + "_" + Guid.NewGuid().ToString();
			behavior.AddProperty("tooltipPanelId", this.ToolTipPanelId);
			behavior.AddProperty("serviceMethod", this.ServiceMethod);
			behavior.AddProperty("itemId", this.ItemId);

			return new ScriptDescriptor[] { behavior };
		}

		public static Panel BuildEmptyPanel()
		{
			Panel panel = new Panel();

			panel.Style.Add("visibility", "hidden");
			panel.Style.Add("display", "none");
			panel.Style.Add("top", "10px");
			panel.Style.Add("left", "10px");
			// Each call yields a distinct ID, so panels built by separate calls never share one.
			panel.ID = "ToolTipExtenderPanel_" + Guid.NewGuid().ToString();

			return panel;
		}
	}
}
