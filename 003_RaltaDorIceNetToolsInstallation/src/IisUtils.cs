using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Tools.Installation
{
	/// <summary>
	/// Utils for IIS configuration.
	/// </summary>
	public static class IisUtils
	{
        /// <summary>
        /// True, if local Internet Information Server is available.
        /// </summary>
        public static bool IsLocalIisAvailable
        {
            // Only Windows versions from Vista through 10, as classified by
            // WindowsUtils.GetWindowsVersion, are checked. Every other version returns false
            // without touching IIS.
            get
            {
                var rv = false;

                // GetWindowsVersion is evaluated once per comparison, up to five times. It only
                // reads Environment.OSVersion, so every call gives the same result.
                var iisAvailable = (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Vista ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8 ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8_1 ||
                    WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows10);

                if (iisAvailable)
                {
                    // Delegates to Iis7Utils, so exceptions from that call are passed on to the
                    // caller.
                    rv = Iis7Utils.IsLocalIisAvailable();
                }

                return rv;
            }
        }

		/// <summary>
		/// A helper class to represent information about a IIS web site.
		/// </summary>
		public class WebSiteEntry
		{
			public string Name;
			/// <summary>
			/// Filled in by the helper that produces the list. This class only stores the value.
			/// </summary>
			public string ServerComment;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="name">[See member description]</param>
			/// <param name="serverComment">[See member description]</param>
			public WebSiteEntry(string name, string serverComment)
			{
				Name = name;
				ServerComment = serverComment;
			}

			/// <summary>
			/// Convert to string.
			/// </summary>
			/// <returns>"Name (ServerComment)".</returns>
			public override string ToString()
			{
				return Name + " (" + ServerComment + ")";
			}
		}

		/// <summary>
		/// Lists web sites on the local IIS.
		/// </summary>
		/// <returns>List of web sites.</returns>
		public static List<WebSiteEntry> GetLocalWebSites()
		{
			// The null initial value is never returned; the unsupported branch throws instead.
			List<WebSiteEntry> rv = null;

			if(WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Vista ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8_1 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows10)
			{
				rv = Iis7Utils.GetLocalWebSites();
			}
			else
			{
				// Unlike IsLocalIisAvailable, the list methods throw on an unsupported OS rather
				// than returning an empty result.
				throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");
			}

			return rv;
		}

		/// <summary>
		/// Lists application pools from this computer.
		/// </summary>
		/// <returns>List of application pools.</returns>
		public static List<string> GetLocalApplicationPools()
		{
			// Same version gate as GetLocalWebSites; an unsupported OS throws.
			List<string> rv = null;

			if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Vista ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8_1 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows10)
			{
				rv = Iis7Utils.GetLocalApplicationPools();
			}
			else
			{
				throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");
			}

			return rv;
		}

		/// <summary>
		/// Creates an application pool, if directory does not exist, or updates its settings otherwise.
		/// </summary>
		/// <param name="appPoolName">Name of application pool.</param>
		public static void CreateOrUpdateApplicationPool(string appPoolName)
		{
			// Same version gate as the other methods; the work is done entirely by Iis7Utils.
			if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Vista ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8_1 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows10)
			{
				Iis7Utils.CreateOrUpdateApplicationPool(appPoolName);
			}
			else
			{
				throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");
			}
		}

		/// <summary>
		/// Creates a web application.
		/// </summary>
		/// <param name="webSiteName">Name of the web site, where the web application is to be created.</param>
		/// <param name="virtualDir">Name of the virtual dir.</param>
		/// <param name="physicalPath">Path of application folder.</param>
		/// <param name="appPoolName">Application pool name.</param>
		public static void SetWebApplication(string webSiteName, string virtualDir, string physicalPath, string appPoolName)
		{
			// Same version gate; the parameters are passed to Iis7Utils unchanged, without
			// normalizing the virtual directory.
			if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Vista ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8_1 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows10)
			{
				Iis7Utils.SetWebApplication(webSiteName, virtualDir, physicalPath, appPoolName);
			}
			else
			{
				throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");
			}
		}

		/// <summary>
		/// Removes a web application.
		/// </summary>
		/// <param name="webSiteName">Name of the web site, in which the web application is to be deleted.</param>
		/// <param name="virtualDir">Name of the virtual dir.</param>
		public static void RemoveWebApplication(string webSiteName, string virtualDir)
		{
            // Same version gate; an unsupported OS throws instead of doing nothing.
            if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Vista ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8_1 ||
               WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows10)
			{
				Iis7Utils.RemoveWebApplication(webSiteName, virtualDir);
			}
			else
			{
				throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");
			}
		}
	}
}
