/*
 * Application-wide handlers: at start the app logs, configures network security, and registers a
 * jQuery script mapping only when ScriptManager has that property. Each request then runs under
 * the invariant thread culture, and unhandled errors go to error.aspx.
 */
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI
{
	public class Global : BatchHubHttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			LoggingUtils.GetLogger("main").Info("Start log...");
			SecurityUtils.ConfigureNetSecurity();
			
			// Mono's ScriptManager has no ScriptResourceMapping: the mapping is made only where it exists.
			if (typeof(ScriptManager).GetProperty("ScriptResourceMapping") != null)
				AddJQueryScriptResourceMapping();
		}

		/// <summary>
		/// NoInlining keeps the reference to ScriptResourceMapping in its own method. On a runtime
		/// without that property, JIT compilation fails only if this method is called, not when
		/// Application_Start itself is compiled.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static void AddJQueryScriptResourceMapping()
		{
			ScriptManager.ScriptResourceMapping.AddDefinition("jquery", new System.Web.UI.ScriptResourceDefinition {
				ResourceAssembly = typeof(WebConfig).Assembly,
				ResourceName = "RaltaDor.IceNet.Web.UI.Script.jquery-3.4.0.min.js",
			});
		}


		protected void Application_BeginRequest(object Sender, EventArgs e)
		{
			WebUtils.SetThreadCultureToInvariant();
		}


		protected void Application_Error(object sender, EventArgs e)
		{
			// Server.Transfer stays within the same request, so error.aspx can still read the
			// exception through Server.GetLastError.
			Server.Transfer("error.aspx");
		}
	}
}
