/*
 * Contract for a control that carries page and portlet ids, their info structs and a list of
 * name-value data entries.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public interface IPortletControl
    {
        string PortletsPageId { get; set; }
        string PortletId { get; set; }
        PageInfo PortletsPageInfo { get; set; }
        PortletInfo Portlet { get; set; }
        List<PortletDataInfo> PortletData { get; set; }
    }
}
