/*
 * Defines ToolStrip, a MenuBar whose only addition is a fixed string of names passed to the base
 * constructor.
 */
using System;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("82F4B92E-1737-4e28-B5B3-DCCAA7740F3E")]
    public class ToolStrip : MenuBar
    {
        public ToolStrip()
            : base("ice_menu ui-tabs ice_toolstrip")
        {
        }

    }
}
