/*
 * Mutable value type pairing a portlet id with a name and value.
 */
namespace RaltaDor.IceNet.Web.Portal
{
    public struct PortletDataInfo
    {
        public string PortletId;
        public string Name;
        public string Value;
    }
}
