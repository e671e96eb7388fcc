/*
 * Whether a clipboard item is an object or a folder.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public enum ClipboardItemType
	{
		Object, Folder
	}
}
