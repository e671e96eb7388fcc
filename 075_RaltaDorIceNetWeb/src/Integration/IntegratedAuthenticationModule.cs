using System;
using System.Security;
using System.Security.Principal;
using System.Web;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Integration
{
	public class IntegratedAuthenticationModule : IHttpModule
	{
		public void Init(HttpApplication pApplication )
		{
			pApplication.AuthenticateRequest += new EventHandler( Application_AuthenticateRequest );
		}
		
		public void Dispose()
		{
		}

		/// <summary>
		/// Attaches a generic principal without roles, named after the account the host logged on
		/// (LOGON_USER), to every request; an anonymous request gets an empty, unauthenticated one.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Application_AuthenticateRequest( object sender, EventArgs e )
		{
			// Get context
			HttpContext objHttpContext = ((HttpApplication) sender).Context;

			// Create custom identity
			GenericIdentity objCustomIdentity = new GenericIdentity( objHttpContext.Request.ServerVariables["LOGON_USER"] ?? "", "CustomAuthentication");

			// Attach principal without roles
			objHttpContext.User = new GenericPrincipal( objCustomIdentity, new String[0] );
		}
	}
}
