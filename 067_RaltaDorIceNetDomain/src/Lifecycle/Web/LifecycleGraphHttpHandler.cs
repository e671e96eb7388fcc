/*
 * Serves a lifecycle graph as a PNG over HTTP. With lid, it draws the whole lifecycle and can
 * highlight one state (pid) and one transition (tid). Otherwise, with oid, it draws that object's
 * lifecycle for the current user. The image-map output is discarded because no URL templates are
 * supplied. If neither lid nor oid is given, nothing is written.
 */
using System;
using System.Collections.Generic;
using System.Web;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web
{
	public class LifecycleGraphHttpHandler : IceNetHttpHandler
	{
		public override bool IsReusable
		{
			get { return true; }
		}

		public override void ProcessRequest(HttpContext context)
		{

			if (!String.IsNullOrEmpty(context.Request["lid"]))
			{
				ILifecycle lifecycle =
					Repository.Get<ILifecycle>(context.Request["lid"]);
				List<string> pHighlightStates = new List<string>();
				if (!String.IsNullOrEmpty(context.Request["pid"]))
				{
					// The id is read back from the object the repository returns, not copied from
					// the query string.
					IState state = Repository.Get<IState>(context.Request["pid"]);
					pHighlightStates.Add(state.Id);
				}
				List<string> pHighlightTransitions = new List<string>();
				if (!String.IsNullOrEmpty(context.Request["tid"]))
				{
					ITransition transition = Repository.Get<ITransition>(context.Request["tid"]);
					pHighlightTransitions.Add(transition.Id);
				}

				byte[] outputFileContent;
				string map;
				LifecycleGraphHelper graphHelper = new LifecycleGraphHelper(Repository);
				graphHelper.DrawGraph(lifecycle, LifecycleGraphHelper.UrlTemplate.Empty,
					pHighlightStates, pHighlightTransitions, out outputFileContent, out map);

				context.Response.ContentType = "image/png";
				context.Response.OutputStream.Write(outputFileContent, 0, outputFileContent.Length);
			}
			else if (!String.IsNullOrEmpty(context.Request["oid"]))
			{
				ILifecycleable lifecycleable =
					Repository.Get<ILifecycleable>(context.Request["oid"]);

				byte[] outputFileContent;
				string map;
				LifecycleGraphHelper graphHelper = new LifecycleGraphHelper(Repository);
				graphHelper.DrawGraph(lifecycleable, IceNetUserName,
					LifecycleGraphHelper.UrlTemplate.Empty, String.IsNullOrEmpty(context.Request["edit"]), out outputFileContent, out map);

				context.Response.ContentType = "image/png";
				context.Response.OutputStream.Write(outputFileContent, 0, outputFileContent.Length);
			}
		}
	}
}
