/*
 * Win32 message ids WM_PRINT and WM_PRINTCLIENT, which are 0x317 and 0x318 in hex.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region WindowMessageFlags Enum

    public enum WindowMessageFlags
    {
        WM_PRINT = 791,
        WM_PRINTCLIENT = 792
    }

    #endregion WindowMessageFlags Enum
}
