/*
 * Mutable value type holding four public string fields describing a portlet.
 */
namespace RaltaDor.IceNet.Web.Portal
{
    public struct PortletInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }
}
