/*
 * Shows the last unhandled server error; Application_Error in Global reaches this page through
 * Server.Transfer. It unwraps HttpUnhandledException and picks a message layout by exception type.
 * Every message text passes through Html before it is inserted as a literal, and a full stack
 * trace appears only when the runtime ErrorDetails setting allows it. The error is cleared at the
 * end.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Sdk.Implementation;


namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI
{
	public class ErrorPage : BasePage
	{
		protected HtmlGenericControl htmlContainerErrorMessage;
		protected HtmlGenericControl htmlContainerErrorDetails;


		protected void Page_Load(object sender, EventArgs e)
		{
			Exception error = Server.GetLastError();
			// ASP.NET wraps exceptions thrown by a page in HttpUnhandledException, so the inner
			// exception is shown; the wrapper is kept when it has no inner exception.
			if (error is HttpUnhandledException)
			{
				error = (error.InnerException ?? error);
			}

			if (error == null)
			{
				htmlContainerErrorMessage.Controls.Add(new LiteralControl("No exception available.<br/>"));
			}
			else if (error is AuthorizationException)
			{
				AuthorizationException pEaxception = error as AuthorizationException;
				// Authorization errors show a message resolved from the repository, with the
				// exception's own message as the details and never a stack trace.
				var info = DatabaseUtils.GetAuthorizationExceptionInfo(Repository, pEaxception);
				htmlContainerErrorMessage.Controls.Add(new LiteralControl("Error ICE-" + pEaxception.ErrorCode + ": " + Html(info.Message) + "<br/>"));
				htmlContainerErrorDetails.Controls.Add(new LiteralControl(Html(pEaxception.Message) + "<br/>"));
			}
			else if (error is IceNetException)
			{
				IceNetException pEaxception = error as IceNetException;
				htmlContainerErrorMessage.Controls.Add(new LiteralControl("Error ICE-" + pEaxception.ErrorCode + ": " + Html(error.Message)));
				// Newlines are turned into <br/> after Html so that line breaks in stack traces
				// show up in the markup.
				htmlContainerErrorDetails.Controls.Add(new LiteralControl(Html(GetErrorDetails(error)).Replace("\n", "<br/>")));
			}
			else
			{
				htmlContainerErrorMessage.Controls.Add(new LiteralControl("Error: " + Html(error.Message)));
				htmlContainerErrorDetails.Controls.Add(new LiteralControl(Html(GetErrorDetails(error)).Replace("\n", "<br/>")));
			}

			// Clearing the error stops ASP.NET from continuing its own error handling for this
			// request.
			Server.ClearError();
		}


		string GetErrorDetails(Exception ex)
		{
			bool bShow = false;
			try
			{
				// If reading the setting throws, the failure is logged and bShow stays false, so
				// details stay hidden by default.
				bShow = WebConfig.Settings.Runtime.ErrorDetails;
			}
			catch (Exception ex2)
			{
				s_pLog.ErrorFormat(ex2, "Cannot access WebConfig.Settings.Runtime.ErrorDetails property: {0}", ex2.Message);
			}

			if (!bShow)
			{
				return WebTexts.ErrorDetailsDisabledByConfiguration;
			}

			return ExceptionUtils.BuildCompleteStackTrace(ex);
		}
	}
}
