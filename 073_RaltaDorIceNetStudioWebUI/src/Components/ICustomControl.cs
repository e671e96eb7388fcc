/*
 * Contract for a control that holds a model object and a user name.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public interface ICustomControl
	{
		IObject Object { get; set; }
		String UserName { get; set; }
	}
}
