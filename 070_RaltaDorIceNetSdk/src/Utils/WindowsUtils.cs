using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Contains basic methods for working on windows specific areas of operating system API.
    /// </summary>
    public static class WindowsUtils
    {
        /// <summary>
        /// Contains windows versions.
        /// </summary>
        public enum WindowsVersion
        {
            Unsupported,
            Windows2000,
            XP,
            Server2003,
            Vista,
            Windows7,
            Windows8,
            Windows8_1,
            Windows10
        }

        /// <summary>
        /// Returns current windows version.
        /// </summary>
        public static WindowsVersion GetWindowsVersion()
        {
            return Convert( SdkGlobal.Impl.InvokeWindowsUtils_GetWindowsVersion() );
        }

        /// <summary>
        /// Maps the SdkGlobal enum to the public enum member by member. Any value without a case
        /// maps to Unsupported.
        /// </summary>
        internal static WindowsVersion Convert(SdkGlobal.WindowsUtilsWindowsVersion v)
        {
            WindowsVersion result = WindowsVersion.Unsupported;
            switch ( v )
            {
                case SdkGlobal.WindowsUtilsWindowsVersion.Unsupported:
                    result = WindowsVersion.Unsupported;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.Windows2000:
                    result = WindowsVersion.Windows2000;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.XP:
                    result = WindowsVersion.XP;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.Server2003:
                    result = WindowsVersion.Server2003;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.Vista:
                    result = WindowsVersion.Vista;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.Windows7:
                    result = WindowsVersion.Windows7;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.Windows8:
                    result = WindowsVersion.Windows8;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.Windows8_1:
                    result = WindowsVersion.Windows8_1;
                    break;
                case SdkGlobal.WindowsUtilsWindowsVersion.Windows10:
                    result = WindowsVersion.Windows10;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gets well know account name.
        /// </summary>
        public static string GetAccount(WellKnownSidType accountSid )
        {
            return SdkGlobal.Impl.InvokeWindowsUtils_GetAccount( accountSid );
        }

        /// <summary>
        /// Adds specified user to the specified directory's DACL list 
        /// </summary>
        /// <param name="path">Full unc path of the directory.</param>
        /// <param name="account">User account to add</param>
        /// <param name="rights">FileSystemRights values to grant to the speified account</param>
        public static void AddDirectorySecurity(string path, IdentityReference account, FileSystemRights rights, AccessControlType controlType )
        {
            SdkGlobal.Impl.InvokeWindowsUtils_AddDirectorySecurity( path, account, rights, controlType );
        }

        /// <summary>
        /// Adds specified user to the specified directory's DACL list
        /// </summary>
        public static void AddDirectorySecurity(string path, WellKnownSidType account, FileSystemRights rights, AccessControlType controlType)
        {
            SdkGlobal.Impl.InvokeWindowsUtils_AddDirectorySecurity( path, account, rights, controlType );
        }

        /// <summary>
        /// Adds specified user to the specified directory's DACL list 
        /// </summary>
        /// <param name="path">Full unc path of the directory.</param>
        /// <param name="account">User account to add</param>
        /// <param name="rights">FileSystemRights values to grant to the speified account</param>
        public static void AddDirectorySecurity( string path, string account, FileSystemRights rights, AccessControlType controlType )
        {
            SdkGlobal.Impl.InvokeWindowsUtils_AddDirectorySecurity( path, account, rights, controlType );
        }

        /// <summary>
        /// Removes specified user from the specified directory's DACL list.
        /// </summary>
        /// <param name="path">Full unc path of the directory.</param>
        /// <param name="account">User account to remove</param>
        /// <param name="rights">FileSystemRights values to be removed from ACL for speified account</param>
        public static void RemoveDirectorySecurity( string path, string account, FileSystemRights rights, AccessControlType controlType )
        {
            SdkGlobal.Impl.InvokeWindowsUtils_RemoveDirectorySecurity( path, account, rights, controlType );
        }

        /// <summary>
        /// Removes specified user from the specified directory's DACL list.
        /// </summary>
        /// <param name="path">Full unc path of the directory.</param>
        /// <param name="account">User account to remove</param>
        /// <param name="rights">FileSystemRights values to be removed from ACL for speified account</param>
        public static void RemoveDirectorySecurity(string path, IdentityReference account, FileSystemRights rights, AccessControlType controlType)
        {
            SdkGlobal.Impl.InvokeWindowsUtils_RemoveDirectorySecurity( path, account, rights, controlType );
        }

        /// <summary>
        /// Removes specified user from the specified directory's DACL list.
        /// </summary>
        /// <param name="path">Full unc path of the directory.</param>
        /// <param name="account">User account to remove</param>
        /// <param name="rights">FileSystemRights values to be removed from ACL for speified account</param>
        public static void RemoveDirectorySecurity(string path, WellKnownSidType account, FileSystemRights rights, AccessControlType controlType)
        {
            SdkGlobal.Impl.InvokeWindowsUtils_RemoveDirectorySecurity( path, account, rights, controlType );
        }


        /// <summary>
        /// gets the final path of any file system object.
        /// </summary>
        public static string GetFinalPathName(string path)
        {
            // The small starting capacity is deliberate. When the path is longer, the first call
            // returns the size it needs and the buffer is grown below.
            StringBuilder sb = new StringBuilder(10);

            // Sharing read, write and delete lets this open a file that other processes already
            // hold open; backup semantics let it open a directory as well.
            using (SafeFileHandle fh = CreateFile(path, 0x80 /* FILE_READ_ATTRIBUTES */, 0x07 /* FILE_SHARE_ALL */, IntPtr.Zero, 3 /* OPEN_EXISTING */, 0x02000000 /* FILE_FLAG_BACKUP_SEMANTICS */, IntPtr.Zero))
            {
                if (fh.IsInvalid)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // The raw handle is only used inside the using block, while fh still keeps it
                // alive.
                IntPtr handle = fh.DangerousGetHandle();

                uint len = GetFinalPathNameByHandle(handle, sb, (uint)sb.Capacity, 0);
                if (len == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // When the buffer is too small, the returned length includes the terminating null.
                // Adding one more character leaves some margin.
                if (((long)len) > sb.Capacity)
                {
                    sb.Capacity = (int)len + 1; //increase capacity according to needs
                    len = GetFinalPathNameByHandle(handle, sb, (uint)sb.Capacity, 0);
                    if (len == 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
            }

            // Strips the \\?\ long-path prefix. ToString(0, 4) throws if the result is shorter
            // than four characters.
            if (sb.ToString(0, 4).Equals(@"\\?\")) //remove extended syntax
            {
                sb.Remove(0, 4);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The trailing 0 flag asks for the normalized path with a drive letter.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetFinalPathNameByHandle", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint GetFinalPathNameByHandle(
                                                            IntPtr hFile,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszFilePath,
                                                            uint cchFilePath,
                                                            uint dwFlags
                                                           );

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
    }
}
