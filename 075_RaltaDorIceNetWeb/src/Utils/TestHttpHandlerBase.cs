using System;
using System.Resources;
using System.ComponentModel;
using System.Web;
using System.Reflection;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Utils
{
    /// <summary>
    /// A simple <see cref="IceNetHttpHandler"/> base class that allows for
    /// implementing actions triggered by specific query parameters.
    /// <para>
    /// Deriving classes should provide public methods with a parameter of type
    /// <see cref="HttpContext"/>, a method returning <code>void</code>,
    /// and with one or more method attribute instances of type
    /// <see cref="ActionAttribute"/> that specifies the query parameter
    /// that has to be provided with the HTTP request.
    /// </para>
    /// </summary>
    public abstract class TestHttpHandlerBase : IceNetHttpHandler
    {

        /// <summary>
        /// Attribute class to identify methods that are acting as user actions
        /// that are triggered by an HTTP request with a specific query parameter.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public class ActionAttribute : Attribute
        {
            /// <summary>
            /// The query parameter that has to appear in the HTTP request,
            /// as last query parameter without a ‘=’.
            /// </summary>
            public String UrlParam;
        }

        /// <summary>
        /// Delegates to methods marked with the <see cref="ActionAttribute"/> attribute,
        /// which are triggered by certain HTTP request URLs, e.g.
        /// <code>handler.ashx?refreshconfig</code>.
        /// </summary>
        /// <param name="context">The HTTP context of the request.</param>
        public override void ProcessRequest(HttpContext context)
        {
            // Tracks whether any action ran, so the index page is written only when no action
            // parameter matched.
            bool anyInvoked = false;
            // GetMethods returns only public methods, so an action method must be public to be
            // found.
            foreach (MethodInfo m in this.GetType().GetMethods())
            {
                // Passing false ignores attributes inherited from overridden base methods.
                Object[] attrs = m.GetCustomAttributes(typeof(ActionAttribute), false);
                if (attrs.Length > 0)
                {
                    // Only the first ActionAttribute counts, even if a method carries several.
                    ActionAttribute httpHandlerMethodAttribute = (ActionAttribute)attrs[0];
                    // Every method whose parameter is present runs, so one request can trigger
                    // several actions, in reflection order.
                    if (UrlUtils.ContainsNamelessUrlParameterValue(context.Request, httpHandlerMethodAttribute.UrlParam))
                    {
                        anyInvoked = true;
                        // The method must take exactly one HttpContext parameter; any other
                        // signature makes Invoke throw.
                        m.Invoke(this, new Object[] { context });
                    }
                }
            }
            // With no matching parameter the handler lists all actions as links instead of
            // returning nothing.
            if (!anyInvoked)
            {
                context.Response.ContentType = "text/html";
                context.Response.Write("<!DOCTYPE html>\n");
                context.Response.Write("<html><body><h1>Test Environment</h1><table>");
                foreach (MethodInfo m in this.GetType().GetMethods())
                {
                    Object[] attrs = m.GetCustomAttributes(typeof(ActionAttribute), false);
                    if (attrs.Length > 0)
                    {
                        ActionAttribute httpHandlerMethodAttribute = (ActionAttribute)attrs[0];
                        // GetLeftPart(Path) drops the existing query, so each link carries only
                        // its own nameless parameter, e.g. "handler.ashx?refreshconfig".
                        String url = context.Request.Url.GetLeftPart(UriPartial.Path) + "?" + httpHandlerMethodAttribute.UrlParam;
                        Object[] descrAttrs = m.GetCustomAttributes(typeof(DescriptionAttribute), false);
                        String descr = (descrAttrs.Length == 0) ? "" : ((DescriptionAttribute)descrAttrs[0]).Description;
                        // The URL and description are HTML encoded because both may contain
                        // characters like '&' or '<'.
                        context.Response.Write(string.Format("<tr><td><a href=\"{0}\">{1}</a></td><td>{2}</td></tr>", HttpUtility.HtmlEncode(url), HttpUtility.HtmlEncode(url), HttpUtility.HtmlEncode(descr)));
                    }
                }
                context.Response.Write("</table></body></html>");
            }
        }

        /// <summary>
        /// Returns <code>true</code> to be reusable and <code>false</code> otherwise.
        /// </summary>
        public override bool IsReusable
        {
            // Reuse is sound only while derived handlers keep no per-request state in fields.
            get { return true; }
        }
    }
}
