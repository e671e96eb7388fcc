/*
 * Only authentication does any work here: for each request whose identity is authenticated,
 * Application_AuthenticateRequest copies the identity name into IceNetUserName, and the start,
 * error and end handlers are left empty.
 */
using System;
using System.Web;
using System.Web.SessionState;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service;

namespace RaltaDor.IceNet.Domain.BatchHub.Web
{
	public class Global : IceNetHttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{

        }

		protected void Session_Start(object sender, EventArgs e)
		{

		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
            // Anonymous requests, or a missing user or identity, leave IceNetUserName untouched.
            if (Context.User != null && Context.User.Identity != null && Context.User.Identity.IsAuthenticated)
            {
                IceNetUserName = Context.User.Identity.Name;
            }
		}

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(object sender, EventArgs e)
		{

		}

		protected void Application_End(object sender, EventArgs e)
		{

		}
	}
}
