/*
 * Two enums whose first members are explicitly zero, the default.
 */
namespace RaltaDor.IceNet.Web.Portal
{
    public enum ConfigUiControlType
    {
        Control = 0,
        UserControl = 1
    }

    public enum ConfigUiPortletType
    {
        Big = 0,
        Small = 1
    }
}
