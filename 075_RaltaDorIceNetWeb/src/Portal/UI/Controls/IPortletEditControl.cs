/*
 * Adds an edit mode flag, a back URL and a read-only header-link switch to the portlet contract.
 */
namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public interface IPortletEditControl : IPortletControl
    {
        bool EditMode { get; set; }
        string BackUrl { get; set; }
        bool ForceDisableHeaderEditLink { get; }
    }
}
