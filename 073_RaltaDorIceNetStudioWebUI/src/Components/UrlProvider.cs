/*
 * Declares the URL item kinds and the handler signature for URL provider events.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public enum UrlItem
	{
		Folder, Object
	}

	public delegate void UrlProviderEventHandler(object sender, UrlProviderEventArgs e);
}
