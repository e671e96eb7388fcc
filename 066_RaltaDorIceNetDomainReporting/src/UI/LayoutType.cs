/*
 * Declares a link-showing event delegate for the reporting UI and the four report layout kinds.
 */
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Reporting.UI
{
	public delegate void ShowLinkEventHandler(object sender, ShowLinkEventArgs e);
}

namespace RaltaDor.IceNet.Domain.Reporting
{
	public enum LayoutType { Execute, Transform, NativeXml, NativeHtml }
}
