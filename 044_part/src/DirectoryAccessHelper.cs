using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32.SafeHandles;

#pragma warning disable

public static class DirectoryAccessHelper
{
    [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    static extern uint GetFinalPathNameByHandle(IntPtr hFile, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszFilePath, uint cchFilePath, uint dwFlags);

    [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

    /// <summary>
    /// Maps the major and minor version to the enum. Any other pair, or a platform other than
    /// Win32NT, stays Unknown.
    /// </summary>
    public static WindowsVersion GetWindowsVersion()
    {
        // Default OS, if something weird goes wrong no IIS hacks :)
        var currOs = WindowsVersion.Unknown;
        // Without an application manifest, Windows 8.1 and later may report 6.2 here, so the
        // result can be Windows8 on newer systems.
        var osVersion = Environment.OSVersion.Version;
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            if (osVersion.Major == 5 && osVersion.Minor == 0)
            {
                // Windows 2000
                currOs = WindowsVersion.Windows2000;
            }
            else if (osVersion.Major == 5 && osVersion.Minor == 1)
            {
                // Windows XP
                currOs = WindowsVersion.WindowsXP;
            }
            else if (osVersion.Major == 5 && osVersion.Minor == 2)
            {
                // Windows Server 2003
                currOs = WindowsVersion.Windows2003;
            }
            else if (osVersion.Major == 6 && osVersion.Minor == 0)
            {
                // Vista/Windows Server 2008
                currOs = WindowsVersion.WindowsVista;
            }
            else if (osVersion.Major == 6 && osVersion.Minor == 1)
            {
                // Windows 7/Windows Server 2008R2
                currOs = WindowsVersion.Windows7;
            }
            else if (osVersion.Major == 6 && osVersion.Minor == 2)
            {
                // Windows 8/Windows Server 2012
                currOs = WindowsVersion.Windows8;
            }
            else if (osVersion.Major == 6 && osVersion.Minor == 3)
            {
                // Windows 8.1/Windows Server 2012R2
                currOs = WindowsVersion.Windows81;
            }
            else if (osVersion.Major == 10 && osVersion.Minor == 0)
            {
                // Windows 10/Windows Server 2016
                currOs = WindowsVersion.Windows10;
            }
        }
        return currOs;
    }

    /// <summary>
    /// Returns the localized name, such as "BUILTIN\Users", so it is not a fixed string.
    /// </summary>
    public static string GetBuiltinUsersAccountName()
    {
        return GetAccountName(WellKnownSidType.BuiltinUsersSid);
    }

    public static string GetAccountName(WellKnownSidType accountSid)
    {
        // Translate throws IdentityNotMappedException when the SID has no account name on this
        // machine.
        return new SecurityIdentifier(accountSid, null).
            Translate(typeof(NTAccount)).ToString();
    }

    /// <summary>
    /// Demonstration routine that uses a placeholder account. It waits for console input before
    /// returning.
    /// </summary>
    internal static void TestAccessRuleChanges()
    {
        try
        {
            string dirName = "TestDirectory";

            Console.WriteLine("Adding access control entry for " + dirName);
            AddDirectoryAccessRule(dirName, @"MYDOMAIN\MyAccount", FileSystemRights.ReadData, AccessControlType.Allow);

            Console.WriteLine("Removing access control entry from " + dirName);
            RemoveDirectoryAccessRule(dirName, @"MYDOMAIN\MyAccount", FileSystemRights.ReadData, AccessControlType.Allow);

            Console.WriteLine("Done.");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
        Console.ReadLine();
    }

    /// <summary>
    /// Reads the folder's ACL, changes it, then writes the whole ACL back. Changes made by others
    /// between the read and the write are lost.
    /// </summary>
    public static void AddDirectoryAccessRule(string path, string account,
        FileSystemRights rights, AccessControlType controlType)
    {
        // Create a new DirectoryInfo object.
        DirectoryInfo dInfo = new DirectoryInfo(path);

        // Get a DirectorySecurity object that represents the 
        // current security settings.
        DirectorySecurity dSecurity = dInfo.GetAccessControl();

        // Add the FileSystemAccessRule to the security settings.
        dSecurity.AddAccessRule(new FileSystemAccessRule(account, rights,
            InheritanceFlags.ContainerInherit |
            InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));

        // Set the new access settings.
        dInfo.SetAccessControl(dSecurity);
    }

    /// <summary>
    /// Same as AddDirectoryAccessRule, but takes an identity, which avoids looking up an account
    /// name that can vary by locale.
    /// </summary>
    public static void AddDirectoryAccessRuleByIdentity(string path, IdentityReference account,
        FileSystemRights rights, AccessControlType controlType)
    {
        // Create a new DirectoryInfo object.
        DirectoryInfo dInfo = new DirectoryInfo(path);

        // Get a DirectorySecurity object that represents the 
        // current security settings.
        DirectorySecurity dSecurity = dInfo.GetAccessControl();

        // Add the FileSystemAccessRule to the security settings.
        dSecurity.AddAccessRule(new FileSystemAccessRule(account, rights,
            InheritanceFlags.ContainerInherit |
            InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));

        // Set the new access settings.
        dInfo.SetAccessControl(dSecurity);
    }

    /// <summary>
    /// A well-known SID needs no domain SID here, so null is passed.
    /// </summary>
    public static void AddDirectoryAccessRuleForSid(string path, WellKnownSidType account,
        FileSystemRights rights, AccessControlType controlType)
    {
        AddDirectoryAccessRuleByIdentity(path, new SecurityIdentifier(account, null), rights, controlType);
    }

    /// <summary>
    /// Builds the rule with the same inheritance flags as AddDirectoryAccessRule. RemoveAccessRule clears the given rights from
    /// matching entries, and entries with other rights keep their remaining bits.
    /// </summary>
    public static void RemoveDirectoryAccessRule(string path, string account,
        FileSystemRights rights, AccessControlType controlType)
    {
        // Create a new DirectoryInfo object.
        DirectoryInfo dInfo = new DirectoryInfo(path);

        // Get a DirectorySecurity object that represents the 
        // current security settings.
        DirectorySecurity dSecurity = dInfo.GetAccessControl();

        // Remove the FileSystemAccessRule from the security settings.
        dSecurity.RemoveAccessRule(new FileSystemAccessRule(account,
        rights, InheritanceFlags.ContainerInherit |
            InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));

        // Set the new access settings.
        dInfo.SetAccessControl(dSecurity);
    }

    /// <summary>
    /// Identity form of RemoveDirectoryAccessRule, with the same read, change and write order.
    /// </summary>
    public static void RemoveDirectoryAccessRuleByIdentity(string path, IdentityReference account,
        FileSystemRights rights, AccessControlType controlType)
    {
        // Create a new DirectoryInfo object.
        DirectoryInfo dInfo = new DirectoryInfo(path);

        // Get a DirectorySecurity object that represents the 
        // current security settings.
        DirectorySecurity dSecurity = dInfo.GetAccessControl();

        // Remove the FileSystemAccessRule from the security settings.
        dSecurity.RemoveAccessRule(new FileSystemAccessRule(account,
        rights, InheritanceFlags.ContainerInherit |
            InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));

        // Set the new access settings.
        dInfo.SetAccessControl(dSecurity);
    }

    public static void RemoveDirectoryAccessRuleForSid(string path, WellKnownSidType account,
        FileSystemRights rights, AccessControlType controlType)
    {
        RemoveDirectoryAccessRuleByIdentity(path, new SecurityIdentifier(account, null), rights, controlType);
    }

    /// <summary>
    /// Opens the path with sharing for read, write and delete, so the lookup does not block other
    /// users of the file; backup semantics let it open a directory as well.
    /// </summary>
    public static string GetFinalPathName(string path)
    {
        StringBuilder builder = new StringBuilder(10);
        // FILE_READ_ATTRIBUTES, read/write/delete sharing, OPEN_EXISTING, FILE_FLAG_BACKUP_SEMANTICS
        using (SafeFileHandle fileHandle = CreateFile(path, 0x80, 0x07, IntPtr.Zero, 3, 0x02000000, IntPtr.Zero))
        {
            if (fileHandle.IsInvalid)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            IntPtr filehandle = fileHandle.DangerousGetHandle();

            // A return value larger than the capacity is the required length, not a failure, so
            // the call is repeated once with a larger buffer.
            uint size = GetFinalPathNameByHandle(filehandle, builder, (uint)builder.Capacity, 0);
            if (size == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            else if (size > builder.Capacity)
            {
                // One extra character leaves room for the terminating null.
                builder.Capacity = (int)size + 1;
                size = GetFinalPathNameByHandle(filehandle, builder, (uint)builder.Capacity, 0);
                if (size == 0)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
        // Removes the "\\?\" prefix that the API adds to local paths. For example, "\\?\C:\a"
        // becomes "C:\a".
        if (builder.ToString(0, 4).Equals(@"\\?\"))
            builder.Remove(0, 4);
        return builder.ToString();
    }

    /// <summary>
    /// The order of the members follows the release order of the versions. Unknown is zero, so it
    /// is the default value.
    /// </summary>
    public enum WindowsVersion
    {
        Unknown = 0,
        Windows2000,
        WindowsXP,
        Windows2003,
        WindowsVista,
        Windows7,
        Windows8,
        Windows81,
        Windows10
    }
}

#pragma warning restore
