/*
 * Mirrors the Windows DLLVERSIONINFO layout of five 32-bit ints; by that API's rule, cbSize holds
 * the struct's own byte size, which is 20.
 */
#region Using

using System;

#endregion Using

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region DllVersionInfo

    [Serializable]
    public struct DLLVERSIONINFO
    {
        public int cbSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformID;
    }

    #endregion DllVersionInfo
}
