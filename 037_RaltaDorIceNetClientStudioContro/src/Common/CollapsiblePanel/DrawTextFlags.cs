/*
 * Flag values for the format parameter of the Win32 DrawText function, combined with bitwise OR.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region DrawTextFlags Enum

    public enum DrawTextFlags
    {
        /// <summary>
        /// DT_TOP and DT_LEFT are both zero, so they are the defaults and cannot be detected with a
        /// bitwise AND test.
        /// </summary>
        DT_TOP = 0x00000000,
        DT_LEFT = 0x00000000,
        DT_CENTER = 0x00000001,
        DT_RIGHT = 0x00000002,
        DT_VCENTER = 0x00000004,
        DT_BOTTOM = 0x00000008,
        DT_WORDBREAK = 0x00000010,
        DT_SINGLELINE = 0x00000020,
        DT_EXPANDTABS = 0x00000040,
        DT_TABSTOP = 0x00000080,
        DT_NOCLIP = 0x00000100,
        DT_EXTERNALLEADING = 0x00000200,
        /// <summary>
        /// With DT_CALCRECT, DrawText measures the text and adjusts the rectangle instead of
        /// drawing.
        /// </summary>
        DT_CALCRECT = 0x00000400,
        DT_NOPREFIX = 0x00000800,
        DT_INTERNAL = 0x00001000,
        DT_EDITCONTROL = 0x00002000,
        DT_PATH_ELLIPSIS = 0x00004000,
        DT_END_ELLIPSIS = 0x00008000,
        DT_MODIFYSTRING = 0x00010000,
        DT_RTLREADING = 0x00020000,
        DT_WORD_ELLIPSIS = 0x00040000,
    }

    #endregion DrawTextFlags Enum
}
