/*
 * PRF_* option bits passed as lParam with WM_PRINT or WM_PRINTCLIENT; for example, PRF_CLIENT |
 * PRF_CHILDREN is 0x14.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region WmPrintFlags Enum

    public enum WmPrintFlags
    {
        PRF_CHECKVISIBLE = 0x00000001,
        PRF_NONCLIENT = 0x00000002,
        PRF_CLIENT = 0x00000004,
        PRF_ERASEBKGND = 0x00000008,
        PRF_CHILDREN = 0x00000010,
        PRF_OWNED = 0x00000020
    }

    #endregion WmPrintFlags Enum
}
