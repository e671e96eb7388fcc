/*
 * Flag values for the Win32 SetErrorMode function; SEM_DEFAULT is zero, meaning no flag, and the
 * others combine with bitwise OR.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region SetErrorModeFlags Enum

    public enum SetErrorModeFlags
    {
        SEM_DEFAULT = 0x0000,
        SEM_FAILCRITICALERRORS = 0x0001,
        SEM_NOGPFAULTERRORBOX = 0x0002,
        SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
        SEM_NOOPENFILEERRORBOX = 0x8000,
    }

    #endregion SetErrorModeFlags Enum
}
