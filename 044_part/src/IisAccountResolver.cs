/*
 * Chooses the local group or account that IIS worker processes run under. The choice is keyed on
 * the Windows version from DirectoryAccessHelper: a machine-qualified account on XP and Server
 * 2003, and the IIS_IUSRS group on Vista through Windows 10.
 */
using System;
using System.Security.Principal;

#pragma warning disable

public static class IisAccountResolver
{
    public static string GetIisWorkerAccountName()
    {
        var accessAccount = "";

        if (DirectoryAccessHelper.GetWindowsVersion() == DirectoryAccessHelper.WindowsVersion.WindowsXP)
        {
            // Windows XP
            accessAccount = Environment.MachineName + "\\ASPNET";
        }
        else if (DirectoryAccessHelper.GetWindowsVersion() == DirectoryAccessHelper.WindowsVersion.Windows2003)
        {
            // Windows Server 2003
            accessAccount = Environment.MachineName + "\\IIS_WPG";
        }
        else if (DirectoryAccessHelper.GetWindowsVersion() == DirectoryAccessHelper.WindowsVersion.WindowsVista
            || DirectoryAccessHelper.GetWindowsVersion() == DirectoryAccessHelper.WindowsVersion.Windows7
            || DirectoryAccessHelper.GetWindowsVersion() == DirectoryAccessHelper.WindowsVersion.Windows8
            || DirectoryAccessHelper.GetWindowsVersion() == DirectoryAccessHelper.WindowsVersion.Windows81
            || DirectoryAccessHelper.GetWindowsVersion() == DirectoryAccessHelper.WindowsVersion.Windows10)
        {
            // Vista/2008, Windows 7/2008R2, Windows 8/2012 and 8.1/2012R2, Windows 10/2016
            string LocalSAFullName = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).
                Translate(typeof(NTAccount)).ToString();

            // The prefix is the domain part of the translated builtin Administrators SID. For
            // example, "BUILTIN\Administrators" yields "BUILTIN", giving "BUILTIN\IIS_IUSRS" in
            // whatever name the OS uses for that domain.
            accessAccount = LocalSAFullName.Substring(0, LocalSAFullName.IndexOf("\\")) + "\\IIS_IUSRS";
        }
        else
        {
            // Unknown and Windows2000 results both land here.
            throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");

        }
        return accessAccount;
    }
}

#pragma warning restore
