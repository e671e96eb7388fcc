using System;
using System.Security.Principal;

namespace RaltaDor.IceNet.Tools.Installation
{
	/// <summary>
	/// Utils for webserver configuration.
	/// </summary>
	public static class WebServerUtils
	{
		/// <summary>
		/// Gets the group of users belonging to IIS (Internet Information Server).
		/// </summary>
		/// <returns>The name of the web application user group.</returns>
		public static string GetWebApplicationAccount()
		{
			// Every branch either assigns an account or throws, so this empty value is never
			// returned.
			string account = "";

			if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.XP)
			{
				account = Environment.MachineName + "\\ASPNET";
			}
			else if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Server2003)
			{
				account = Environment.MachineName + "\\IIS_WPG";
			}
			else if(WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Vista ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8 ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8_1 ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows10)
			{
				// get local administrators group account name and replace "Administrators" with "IIS_IUSRS" 
				var Sid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
				var AdminsAccountName = ((NTAccount)Sid.Translate(typeof(NTAccount))).Value;
				// The machine (or domain) part is taken from the resolved name of the built-in
				// Administrators group instead of MachineName. IIS_IUSRS is then appended to it.
				var MachineName = AdminsAccountName.Substring(0, AdminsAccountName.IndexOf("\\"));
				account = MachineName + "\\IIS_IUSRS";
			}
			else
			{
				throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");
			}

			return account;
		}
	}
}
