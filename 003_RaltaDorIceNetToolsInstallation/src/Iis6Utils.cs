using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.EnterpriseServices.Internal;
using System.Security.Principal;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

using Environment = System.Environment;

namespace RaltaDor.IceNet.Tools.Installation
{
	/// <summary>
	/// IIS 6 utilities used by IIS class.
	/// </summary>
	internal static class Iis6Utils
	{
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

		#region Properties

		/// <summary>
		/// Gets whether the local IIS is available by trying to call its function GetLocalWebSites().
		/// </summary>
		internal static bool IsLocalIisAvailable
		{
			get
			{
				bool pResult = false;

				s_pLog.Debug("Iis6Utils.IsLocalIisAvailable called, trying to call GetLocalWebSites()...");
				try
				{
					// The list is discarded. Availability only means the enumeration finished
					// without throwing, so a machine with IIS but no sites still reports true.
					GetLocalWebSites();
					pResult = true;
				}
				catch (Exception pEx)
				{
					// Any failure is swallowed and reported as false. Callers never see the cause
					// except in the debug log.
					s_pLog.Debug("Calling GetLocalWebSites() failed (" + pEx.GetType().Name + "): " + pEx.Message);
				}

				s_pLog.Debug("Iis6Utils.IsLocalIisAvailable result = [" + pResult.ToString() + "].");

				return pResult;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Get a list of all web sites available on this machine.
		/// To be used on IIS 6.0 / Windows Server 2003.
		/// </summary>
		/// <returns> List of web sites.</returns>
		internal static List<IisUtils.WebSiteEntry> GetLocalWebSites()
		{
			s_pLog.InfoFormat("Searching for IIS 5.1 / IIS 6 websites on machine [{0}]...", Environment.MachineName);

			List<IisUtils.WebSiteEntry> pWebSites = new List<IisUtils.WebSiteEntry>();

			//get the directory entry. 
			DirectoryEntry pParent = null;

			//the last thing about this assignment is you need admin previledges to get this call to work. so if this E_ACCESSDENIED is thrown in your code make sure you are runs as admin.
			pParent = new DirectoryEntry("IIS://LocalHost/W3SVC");

			s_pLog.InfoFormat("Directory Entry succeeded - [{0}]", pParent.Name);

			//IIS uses W3SVCs child entries to host individual websites so we are iterating through each of them. Each child is of type IIsWebServer. 
			foreach (DirectoryEntry pChildEntry in pParent.Children)
			{
				s_pLog.InfoFormat("Child Entry: [{0}]", pChildEntry.Name);

				//we need only the type = IisWebServer. any other types rep the O/B IIS(IIS v4) application nodes. but we are talking the metabase here and not the registry.
				if (pChildEntry.SchemaClassName.CompareTo("IIsWebServer") == 0)
				{
					//creaete a new webservice (IIS class). 
					IisUtils.WebSiteEntry pWebSite = new IisUtils.WebSiteEntry(pChildEntry.Name, (string)pChildEntry.Properties["ServerComment"][0]);
					pWebSites.Add(pWebSite);
					s_pLog.InfoFormat("--> Found website [{0}]: [{1}]", pWebSite.Name, pWebSite.ServerComment);
				}
			}

			s_pLog.Info("Search for websites returned successfully.");

			return pWebSites;
		}

		/// <summary>
		/// Get a list of application pools available on this machine.
		/// For compatibility reasons, currently just a dummy entry is returned.
		/// </summary>
		/// <returns> List of application pools.</returns>
		internal static List<string> GetLocalApplicationPools()
		{
			s_pLog.Debug("Iis6Utils.GetApplicationPools() called...");

			List<string> pAppPools = new List<string>();
			// there are no app pools under windows 2003 but we want 
			// our program to be comptaible across framework so a dummy entry
			s_pLog.Debug("IIS 6: retrieve dummy ApplicationPool [Name=Default].");
			// A single "Default" entry, so callers shared with newer IIS code always get a
			// non-empty pool list.
			pAppPools.Add("Default");

			s_pLog.Debug("Iis6Utils.GetApplicationPools() finished.");
			return pAppPools;
		}

		/// <summary>
		/// Query if a web application exists on the local machine's IIS server.
		/// </summary>
		/// <param name="webSite"> Name of web site.</param>
		/// <param name="virtualDirectory"> Name of virtual directory, allowed form: "<see langword="MypVD"/>".</param>
		/// <exception cref="System.ApplicationException"> Something goes wrong.</exception>
		/// <returns> Does a web application exist?</returns>
		public static bool ExistsVirtualDirectory(string webSite, string virtualDirectory)
		{
			s_pLog.DebugFormat("Iis6Utils.ExistsVirtualDirectory() called: webSite = [{0}], virtualDirectory = [{1}]...", webSite, virtualDirectory);

			string pPath = string.Format("IIS://localhost/W3SVC/{0}/Root/{1}", webSite, virtualDirectory);
			DirectoryEntry pApp;
			bool bExists = true;


			// this is an easy way to if appVirDir exists
			pApp = new DirectoryEntry(pPath);
			try
			{
				// Reading Name binds the entry to the metabase. A missing path throws at this
				// point, because constructing the DirectoryEntry does not throw.
				string sName = pApp.Name;
			}
			catch(Exception)
			{
					// Every exception counts as "does not exist", including access denied or IIS
					// being unreachable. Callers cannot tell these cases apart.
					bExists = false;
			}

			s_pLog.Debug("Iis6Utils.ExistsVirtualDirectory() result = [" + bExists.ToString() + "].");

			return bExists;
		}


		/// <summary>
		/// Create a virtual web application directory on this machine.
		/// </summary>
		/// <param name="webSite"> Name of web site.</param>
		/// <param name="virtualDirectory"> Name of virtual directory, allowed form: "<see langword="MypVD"/>".</param>
		/// <param name="physicalDirectory"> Name of physical web application directory.</param>
		/// <exception cref="System.ApplicationException"> Something goes wrong.</exception>
		public static void CreateVirtualDirectory(string webSite, string virtualDirectory, string physicalDirectory)
		{
			s_pLog.DebugFormat("Iis6Utils.CreateVirtualDirectory() called: webSite = [{0}], virtualDirectory = [{1}], physicalDirectory = [{2}]...", webSite, virtualDirectory, physicalDirectory);

			//the follwing .dll provides support for SMTP, Network News Transfer Protocol (NNTP), and Internet Server Application Programming Interface (ISAPI) virtual paths in Microsoft Internet Information Services (IIS) 5.0 or later. 
			//http://msdn.microsoft.com/en-us/library/system.enterpriseservices.internal.iisvirtualroot.aspx

			//get to the Parent directory
			string pParentDirectory = @"IIS://localhost/W3SVC/" + webSite + "/Root";

			IISVirtualRoot pRootUtil = new IISVirtualRoot();
			pRootUtil.Create(pParentDirectory, physicalDirectory, virtualDirectory, out string sReturnPath);

			// IISVirtualRoot signals failure through this out string, not by throwing. Any
			// non-empty text is treated as the error message.
			if (!string.IsNullOrEmpty(sReturnPath))
			{
				throw new ApplicationException("Error creating virtual directory: " + sReturnPath);
			}

			// .net 2.0 requires that the created application to be migrated to .net 2.0. 
			// I couldn't find any api provision in IISVirtualDir, because the original one was .net 1.1.0
			// provision to register aspnet.This was dont using the aspnetregiis.exe tool. in the follwing manner
			string sFramework = System.Environment.GetEnvironmentVariable("windir") + @"\Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe";
			// Quotes are stripped because the path is wrapped in double quotes for the -sn
			// argument. A stray quote would end the argument early and split it.
			string sMetabasePath = ("W3SVC/" + webSite + "/ROOT/" + virtualDirectory).Replace("\"", "");
			string sArgument = "-sn \"" + sMetabasePath + "\"";
			ProcessStartInfo pPSI = new ProcessStartInfo(sFramework, sArgument);
			pPSI.RedirectStandardOutput = true;
			pPSI.RedirectStandardError = true;
			pPSI.UseShellExecute = false;
			Process pProc = new Process();
			pProc.StartInfo = pPSI;
			pProc.Start();
			// Both streams are drained while aspnet_regiis runs, then its exit code is checked
			// so a failed registration is reported.
			var pErrorTask = pProc.StandardError.ReadToEndAsync();
			string sOutput = pProc.StandardOutput.ReadToEnd();
			pProc.WaitForExit();
			string sError = pErrorTask.Result;
			s_pLog.Debug("aspnet_regiis output: " + sOutput);
			if (pProc.ExitCode != 0)
			{
				throw new ApplicationException("Error registering ASP.NET for virtual directory (exit code " + pProc.ExitCode + "): " + sError + sOutput);
			}

			s_pLog.Debug("Iis6Utils.CreateVirtualDirectory() finished.");
		}


		/// <summary>
		/// Delete a virtual web application directory on this machine.
		/// </summary>
		/// <param name="webSite"> Name of web site.</param>
		/// <param name="virtualDirectory"> Name of virtual directory, allowed form: "<see langword="MypVD"/>".</param>
		/// <exception cref="System.ApplicationException"> Something goes wrong.</exception>
		public static void DeleteVirtualDirectory(string webSite, string virtualDirectory)
		{
			s_pLog.DebugFormat("Iis6Utils.DeleteVirtualDirectory() called: webSite = [{0}], virtualDirectory = [{1}]...", webSite, virtualDirectory);

			//get to the Parent directory
			string pParentDirectory = @"IIS://localhost/W3SVC/" + webSite + "/Root";

			// now we are using the metabase naming convention. so Getting to the of W3SVC/1/Root/ will do the trick
			string pChildDirectory = @"IIS://localhost/W3SVC/" + webSite + "/Root/" + virtualDirectory;

			try
			{
				// Checking first gives a clear "does not exist" error. Without it, Invoke on an
				// unbound path fails with a COM message.
				if (!ExistsVirtualDirectory(webSite, virtualDirectory))
				{
					// This is thrown inside the try. The catch below wraps it again, so the
					// message begins with "Error deleting virtual directory:" twice.
					throw new ApplicationException("Error deleting virtual directory: " + string.Format("Virtual directory path [{0}] does not exist.", pChildDirectory));
				}

				DirectoryEntry pParentVD = new DirectoryEntry(pParentDirectory);
				DirectoryEntry pChildVD = new DirectoryEntry(pChildDirectory);
				// the application is removed from the metabase first
				pChildVD.Invoke("AppDelete", null);
				// then the virtual directory itself is deleted from its parent
				pParentVD.Invoke("Delete", new string[] { "IIsWebVirtualDir", virtualDirectory });
			}
			catch (Exception pEx)
			{
				throw new ApplicationException("Error deleting virtual directory: " + pEx.Message, pEx);
			}

			s_pLog.Debug("Iis6Utils.DeleteVirtualDirectory() finished.");
		}

		// Account the web applications run under
		public static string GetWebApplicationAccount()
		{
			string impersonationAccount = "";

			// GetWindowsVersion is called again for each comparison. Versions not listed,
			// including later ones, reach the throw.
			if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows2000)
			{
				impersonationAccount = Environment.MachineName + @"\ASPNET";
			}
			else if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.WindowsXP)
			{
				// On XP the ASPNET user on the local machine is used, as on Windows 2000.
				impersonationAccount = Environment.MachineName + @"\ASPNET";
			}
			else if (WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.WindowsServer2003 ||
								WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.WindowsVista ||
								WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.WindowsServer2008 ||
								WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows7 ||
								WindowsUtils.GetWindowsVersion() == WindowsUtils.WindowsVersion.Windows8)
			{
				SecurityIdentifier pSid =
					new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
				string pName = ((NTAccount)pSid.Translate(
					typeof(NTAccount))).Value;
				// Builds "<domain>\IIS_IUSRS" from the localized name of the built-in
				// Administrators group, so the prefix matches the OS language. If the translated
				// name has no backslash, IndexOf returns -1 and Substring throws.
				impersonationAccount = pName.Substring(0, pName.IndexOf(@"\"))
					+ @"\IIS_IUSRS";
			}
			else
			{
				throw new ApplicationException("OS [" + Environment.OSVersion.VersionString + "] not supported.");
			}

			return impersonationAccount;
		}

		#endregion
	}
}
