using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;

namespace RaltaDor.IceNet.Tools.Installation
{
	/// <summary>
	/// Utils for Windows specific stuff.
	/// </summary>
	public static class WindowsUtils
	{
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint GetFinalPathNameByHandle([In] IntPtr hFile, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszFilePath, [In] uint cchFilePath, [In] uint dwFlags);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

		/// <summary>
		/// Windows versions.
		/// </summary>
		public enum WindowsVersion
		{
			Unsupported = 0,
			Windows2000,
			XP,
			Server2003,
			Vista,
            Windows7,
            Windows8,
            Windows8_1,
            Windows10,
			// Spellings of the IIS 6 helpers; Server 2008 reports Vista's version 6.0.
			WindowsXP = XP,
			WindowsServer2003 = Server2003,
			WindowsVista = Vista,
			WindowsServer2008 = Vista
		}

		/// <summary>
		/// Gets the current windows version.
		/// </summary>
		/// <returns>Windows version.</returns>
		public static WindowsVersion GetWindowsVersion()
		{
            // Stays Unsupported for non-NT platforms and for version numbers not listed, such as
            // Windows 11's.
            var rv = WindowsVersion.Unsupported;
			// Without a compatibility manifest, Windows 8.1 and later may report 6.2 here, which
			// maps to Windows8. Windows 10 needs the manifest to report 10.0.
			var version = Environment.OSVersion.Version;

			if(Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				// Server editions share version numbers with the client releases, so, for example,
				// Server 2012 R2 (6.3) is classified as Windows8_1.
				if(version.Major == 5 && version.Minor == 0)
				{
					rv = WindowsVersion.Windows2000;
				}
				else if(version.Major == 5 && version.Minor == 1)
				{
					rv = WindowsVersion.XP;
				}
				else if(version.Major == 5 && version.Minor == 2)
				{
					rv = WindowsVersion.Server2003;
				}
				else if(version.Major == 6 && version.Minor == 0)
				{
					rv = WindowsVersion.Vista;
				}
                else if (version.Major == 6 && version.Minor == 1)
                {
                    rv = WindowsVersion.Windows7;
                }
                else if (version.Major == 6 && version.Minor == 2)
                {
                    rv = WindowsVersion.Windows8;
                }
                else if (version.Major == 6 && version.Minor == 3)
                {
                    rv = WindowsVersion.Windows8_1;
                }
                else if (version.Major == 10 && version.Minor == 0)
                {
                    rv = WindowsVersion.Windows10;
                }
			}

            return rv;
		}

		/// <summary>
		/// Gets the account for the default users group ("Users").
		/// </summary>
		/// <returns>Username</returns>
		public static string GetUsersGroupAccount()
		{
			return GetAccount(WellKnownSidType.BuiltinUsersSid);
		}

		/// <summary>
		/// Gets an account.
		/// </summary>
		/// <param name="accountSid">The account SID.</param>
		/// <returns>Username</returns>
		public static string GetAccount(WellKnownSidType accountSid)
		{
			// A null domain SID is enough for built-in SIDs. Translate throws if the SID cannot be
			// mapped to an account.
			var sid = new SecurityIdentifier(accountSid, null);
			return ((NTAccount)sid.Translate(typeof(NTAccount))).Value;
		}

		/// <summary>
		/// Test adding and removing access control entries for a directory.
		/// </summary>
		internal static void TestDirectorySecurity()
		{
			try
			{
				var dirName = "TestDirectory";

				Console.WriteLine("Adding access control entry for " + dirName);

				// Add the access control entry to the directory.
				AddDirectorySecurity(dirName, "MYDOMAIN\\MyAccount", FileSystemRights.ReadData, AccessControlType.Allow);

				Console.WriteLine("Removing access control entry from " + dirName);

				// Remove the access control entry from the directory.
				RemoveDirectorySecurity(dirName, "MYDOMAIN\\MyAccount", FileSystemRights.ReadData, AccessControlType.Allow);

				Console.WriteLine("Done.");
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}

			// Blocks until Enter is pressed, so this is only usable from an interactive console.
			Console.ReadLine();
		}

		/// <summary>
		/// Bestowes the specified rights on the specified directory for the specified user with the specified access control.
		/// </summary>
		/// <param name="path">Directory path.</param>
		/// <param name="account">Name of user or group as string.</param>
		/// <param name="rights">File system rights.</param>
		/// <param name="controlType">Type of access control.</param>
		public static void AddDirectorySecurity(string path, string account, FileSystemRights rights, AccessControlType controlType)
		{
			// Create a new DirectoryInfo object.
			var dInfo = new DirectoryInfo(path);

			// Get a DirectorySecurity object that represents the 
			// current security settings.
			var dSecurity = dInfo.GetAccessControl();

			// Add the FileSystemAccessRule to the security settings. 
			dSecurity.AddAccessRule(new FileSystemAccessRule(
				account, rights,
				InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
				PropagationFlags.None, controlType));

			// Set the new access settings.
			dInfo.SetAccessControl(dSecurity);
		}

		/// <summary>
		/// Bestowes the specified rights on the specified directory for the specified user with the specified access control.
		/// </summary>
		/// <param name="path">Directory path.</param>
		/// <param name="account">IdentityReference of user or group.</param>
		/// <param name="rights">File system rights.</param>
		/// <param name="controlType">Type of access control.</param>
		public static void AddDirectorySecurity(string path, IdentityReference account, FileSystemRights rights, AccessControlType controlType)
		{
			// Create a new DirectoryInfo object.
			var dInfo = new DirectoryInfo(path);

			// Get a DirectorySecurity object that represents the 
			// current security settings.
			var dSecurity = dInfo.GetAccessControl();

			// Add the FileSystemAccessRule to the security settings. 
			dSecurity.AddAccessRule(new FileSystemAccessRule(
				account, rights,
				InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
				PropagationFlags.None, controlType));

			// Set the new access settings.
			dInfo.SetAccessControl(dSecurity);
		}

		/// <summary>
		/// Bestowes the specified rights on the specified directory for the specified user with the specified access control.
		/// </summary>
		/// <param name="path">Directory path.</param>
		/// <param name="account">User.</param>
		/// <param name="rights">File system rights.</param>
		/// <param name="controlType">Type of access control.</param>
		public static void AddDirectorySecurity(string path, WellKnownSidType account, FileSystemRights rights, AccessControlType controlType)
		{
			// Converts the well-known type to a SID, so the rule does not depend on the localized
			// account name.
			AddDirectorySecurity(path, new SecurityIdentifier(account, null), rights, controlType);
		}

		/// <summary>
		/// Removes the specified rights on the specified directory for the specified user with the specified access control.
		/// </summary>
		/// <param name="path">Directory path.</param>
		/// <param name="account">Name of user or group as string.</param>
		/// <param name="rights">File system rights.</param>
		/// <param name="controlType">Type of access control.</param>
		public static void RemoveDirectorySecurity(string path, string account, FileSystemRights rights, AccessControlType controlType)
		{
			// Create a new DirectoryInfo object.
			var dInfo = new DirectoryInfo(path);

			// Get a DirectorySecurity object that represents the 
			// current security settings.
			var dSecurity = dInfo.GetAccessControl();

			// Remove the FileSystemAccessRule from the security settings. 
			dSecurity.RemoveAccessRule(new FileSystemAccessRule(
				account,
				rights,
				controlType));

			// Set the new access settings.
			dInfo.SetAccessControl(dSecurity);
		}

		/// <summary>
		/// Removes the specified rights on the specified directory for the specified user with the specified access control.
		/// </summary>
		/// <param name="path">Directory path.</param>
		/// <param name="account">IdentityReference of user or group.</param>
		/// <param name="rights">File system rights.</param>
		/// <param name="controlType">Type of access control.</param>
		public static void RemoveDirectorySecurity(string path, IdentityReference account, FileSystemRights rights, AccessControlType controlType)
		{
			// Create a new DirectoryInfo object.
			var dInfo = new DirectoryInfo(path);

			// Get a DirectorySecurity object that represents the 
			// current security settings.
			var dSecurity = dInfo.GetAccessControl();

			// Remove the FileSystemAccessRule from the security settings. 
			dSecurity.RemoveAccessRule(new FileSystemAccessRule(
				account,
				rights,
				controlType));

			// Set the new access settings.
			dInfo.SetAccessControl(dSecurity);
		}

		/// <summary>
		/// Removes the specified rights on the specified directory for the specified user with the specified access control.
		/// </summary>
		/// <param name="path">Directory path.</param>
		/// <param name="account">User.</param>
		/// <param name="rights">File system rights.</param>
		/// <param name="controlType">Type of access control.</param>
		public static void RemoveDirectorySecurity(string path, WellKnownSidType account, FileSystemRights rights, AccessControlType controlType)
		{
			// Removal matches on the SID, rights and control type. Rules added with inheritance
			// flags are still matched, because RemoveAccessRule ignores flags when it compares
			// rights.
			RemoveDirectorySecurity(path, new SecurityIdentifier(account, null), rights, controlType);
		}

        /// <summary>
        /// Gets the final path name from a path, e.g. if the directory was created with mklink /D.
        /// </summary>
        /// <param name="path">The input path.</param>
        /// <returns>The path or link target path.</returns>
        public static string GetFinalPathName(string path)
        {
            // Requests a drive-letter path rather than a volume GUID path.
            const uint VOLUME_NAME_DOS = 0x00;

            // The small initial buffer is intended; a longer result is handled by the retry below.
            StringBuilder sb = new StringBuilder(10);
            const uint FILE_READ_ATTRIBUTES = 0x80;
            const uint FILE_SHARE_ALL = 0x07;
            const uint OPEN_EXISTING = 3;
            const uint FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;
            // Backup semantics allow opening directories as well as files. The
            // broad share mode avoids conflicts with other handles already open on the file.
            using (SafeFileHandle fh = CreateFile(path, FILE_READ_ATTRIBUTES, FILE_SHARE_ALL, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_BACKUP_SEMANTICS, IntPtr.Zero))
            {
                if (fh.IsInvalid)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // The handle is used only while fh is open, inside this block.
                IntPtr handle = fh.DangerousGetHandle();

                var res = GetFinalPathNameByHandle(handle, sb, (uint)sb.Capacity, VOLUME_NAME_DOS);

                if (0 == res)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // When the buffer is too small, the return value is the length needed including
                // the terminator. The +1 adds a spare character on top of that.
                if (res > sb.Capacity)
                {
                    sb.Capacity = (int)res + 1;
                    res = GetFinalPathNameByHandle(handle, sb, (uint)sb.Capacity, VOLUME_NAME_DOS);
                    if (0 == res)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
            }

            // Strips the \\?\ prefix, so "\\?\C:\x" becomes "C:\x". A UNC result "\\?\UNC\srv\s"
            // becomes "UNC\srv\s". A result shorter than four characters would throw here.
            if(sb.ToString(0, 4).Equals(@"\\?\"))
            {
                sb.Remove(0, 4);
            }

            return sb.ToString();
        }
	}
}
