using System;
using System.Web;
using System.Web.SessionState;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// Global event handler.
	/// </summary>
	public class Global : RaltaDor.IceNet.Domain.BatchHub.Web.BatchHubHttpApplication
	{		
		/// <summary>
		/// Initializes the application process.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Event arguments.</param>
		protected void Application_Start(Object sender, EventArgs e) 
		{
            // Logging is started before the network security setup, so that step can already write
            // to the log.
            LoggingUtils.GetLogger("main").Info("Start log...");

            SecurityUtils.ConfigureNetSecurity();

            // The REST API (061) is served by the same site.
            System.Web.Http.GlobalConfiguration.Configure(WebApiConfig.Register);
		}

		/// <summary>
		/// Begins request, sets culture to invariant.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Event arguments.</param>
		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
			// Runs on every request so number and date text is formatted and parsed the same way
			// whatever the server's culture is.
			WebUtils.SetThreadCultureToInvariant();
		}

		protected void Application_Error(Object sender, EventArgs e)
		{
			// Server.Transfer runs error.aspx within the same request, so the client still sees
			// the original URL.
			Server.Transfer("error.aspx");
		}
	}
}
