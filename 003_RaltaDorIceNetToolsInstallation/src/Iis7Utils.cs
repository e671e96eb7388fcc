using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using Microsoft.Web.Administration;

namespace RaltaDor.IceNet.Tools.Installation
{
    /// <summary>
    /// Helper methods for accessing IIS 7+ on a local system.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Note: Methods like <c>GetLocalWebSites()</c>, <c>CreateOrUpdateApplicationPool()</c>, <c>SetWebApplication()</c> or <c>RemoveWebApplication()</c> may<br/>
    ///        throw an <see cref="System.IO.FileNotFoundException"/> if type <see cref="ServerManager"/> is not found in the current app domain.<br/>
    /// Rationale: When calling the methods from PowerShell the CLR is loaded <i>before</i> the assembly is resolved which leads to the error mentioned above.<br/>
    /// Solution: Use one of the following workarounds when calling from PowerShell:<br/>
    /// - Call <see cref="IsLocalIisAvailable"/> first as the very first method which will load the assembly. This works only if env.var. COMPLUS_DefaultVersion<br/>
    ///   is set to "v4.0.30319" (!).<br/>
    /// - Call the methods from a separate powershell script (there it seems to work).<br/>
    /// - Maybe it's enough to explicitly reflect-load the Microsoft.Web.Administration assembly before performing any actions.
    /// </para>
    /// <para>
    /// Further links: <br/>
    /// - https://msdn.microsoft.com/en-us/library/microsoft.web.administration.aspx<br/>
    /// - http://stackoverflow.com/questions/21444847/using-either-iis-or-certificate-is-there-any-way-to-configure-wcf-service-in-c<br/>
    /// - http://stackoverflow.com/questions/16855920/how-to-call-a-ps1-file-with-named-parameters-from-powershell
    /// </para>
    /// </remarks>
    internal static class Iis7Utils
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        #region IsLocalIisAvailable()

        /// <summary>
        /// Returns whether IIS 7+ is installed and available on the local system.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLocalIisAvailable()
        {
            // Any failure, including a missing Microsoft.Web.Administration assembly or lacking
            // rights, yields false instead of an exception.
            bool bAvailable = false;
            s_pLog.Debug("Iis7Utils.IsLocalIisAvailable() called, trying to call GetLocalWebSites()...");
            try
            {
                // Enumerating sites is the probe; it needs ServerManager to load and the IIS
                // configuration to be readable.
                GetLocalWebSites();
                bAvailable = true;
            }
            catch (Exception e)
            {
                s_pLog.Debug("Calling GetLocalWebSites() failed (" + e.GetType().Name + "): " + e.Message + " => Assuming that IIS is not available.");
            }
            s_pLog.Debug("Iis7Utils.IsLocalIisAvailable() result = [" + bAvailable + "].");
            return bAvailable;
        }

        #endregion

        #region GetLocalWebSites()

        /// <summary>
        /// Returns a list of all web sites on the local system (as defined in IIS 7+).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<IisUtils.WebSiteEntry> GetLocalWebSites()
        {
            s_pLog.Debug("Iis7Utils.GetLocalWebSites() called...");
            List<IisUtils.WebSiteEntry> webSites = new List<IisUtils.WebSiteEntry>();
            using (ServerManager serverManager = new ServerManager())
            {
                foreach (Site website in serverManager.Sites)
                {
                    s_pLog.DebugFormat("Found site [Name={0}].", website.Name);
                    // The second entry value is "ID=" plus the numeric site id, e.g. "ID=1" for
                    // the default site.
                    webSites.Add(new IisUtils.WebSiteEntry(website.Name, "ID=" + website.Id.ToString(CultureInfo.InvariantCulture)));
                }
            }
            s_pLog.Debug("Iis7Utils.GetLocalWebSites() finished.");
            return webSites;
        }

        #endregion

        #region GetLocalApplicationPools()

        /// <summary>
        /// Returns a list of all application pools (defined in IIS 7+) suitable for IC:Open/Suite applications.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<string> GetLocalApplicationPools()
        {
            s_pLog.Debug("Iis7Utils.GetApplicationPools() called...");
            List<string> appPools = new List<string>();
            using (ServerManager serverManager = new ServerManager())
            {
                foreach (ApplicationPool appPool in serverManager.ApplicationPools)
                {
                    s_pLog.DebugFormat("Found application pool [Name={0}].", appPool.Name);
                    s_pLog.DebugFormat("... ManagedRuntimeVersion: [{0}].", appPool.ManagedRuntimeVersion);
                    // Only pools on the .NET 4 runtime are returned; "No Managed Code" pools
                    // report an empty string and .NET 2 pools "v2.0".
                    if (appPool.ManagedRuntimeVersion == "v4.0") // Note: "No Managed Code" => "" (empty string), ".NET 2.x" => "v2.0", ".NET 4.x" => "v4.0".
                    {
                        s_pLog.Debug("... Add pool to result.");
                        appPools.Add(appPool.Name);
                    }
                    else
                    {
                        s_pLog.Debug("... Skip pool because of unsuitable runtime version.");
                    }
                }
            }
            s_pLog.Debug("Iis7Utils.GetApplicationPools() finished.");
            return appPools;
        }

        #endregion

        #region CreateOrUpdateApplicationPool()

        /// <summary>
        /// Creates a new application pool or updates the configuration of an existing pool with the same name (if the pool exists already).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CreateOrUpdateApplicationPool(string appPoolName)
        {
            s_pLog.DebugFormat("Iis7Utils.CreateAppPool() called: appPoolName = [{0}]...", appPoolName);
            using (ServerManager serverManager = new ServerManager())
            {
                // The indexer returns null for an unknown name, which is what makes this
                // create-or-update.
                ApplicationPool appPool = serverManager.ApplicationPools[appPoolName];
                if (appPool == null)
                {
                    appPool = serverManager.ApplicationPools.Add(appPoolName);
                }
                // Existing pools are forced to .NET 4 integrated mode as well, overriding any
                // earlier settings of that pool.
                appPool.ManagedRuntimeVersion = "v4.0";
                appPool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
                serverManager.CommitChanges();
            }
            s_pLog.Debug("Iis7Utils.CreateAppPool() finished.");
        }

        #endregion

        #region SetWebApplication() / RemoveWebApplication()

        /// <summary>
        /// Creates (if not existing already) or updates an web application below an existing web site.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWebApplication(string webSiteName, string path, string physicalPath, string appPoolName)
        {
            s_pLog.DebugFormat("Iis7Utils.SetWebApplication() called: webSiteName = [{0}], path = [{1}], physicalPath = [{2}], appPoolName = [{3}]...", webSiteName, path, physicalPath, appPoolName);
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = serverManager.Sites[webSiteName];
                if (site == null)
                {
                    throw new ApplicationException("Iis7Utils.SetWebApplication: Web site [Name=" + webSiteName + "] not found.");
                }
                // The pool must already exist; this method never creates one, so call
                // CreateOrUpdateApplicationPool first.
                if (serverManager.ApplicationPools[appPoolName] == null)
                {
                    throw new ApplicationException("Iis7Utils.SetWebApplication: Application pool [Name=" + appPoolName + "] not found.");
                }
                // IIS application paths are rooted, e.g. "app" becomes "/app"; without the slash
                // the lookup would miss an existing application and a duplicate add would fail.
                if (!path.StartsWith("/"))
                {
                    path = "/" + path;
                }
                Application application = site.Applications[path];
                if (application != null)
                {
                    s_pLog.DebugFormat("Setting physical path of existing application [Path={0}]...", application.Path);
                    // For an existing application only the root virtual directory is repointed;
                    // other virtual directories keep their paths.
                    application.VirtualDirectories["/"].PhysicalPath = physicalPath;
                }
                else
                {
                    s_pLog.DebugFormat("Adding application [Path={0}]...", path);
                    application = serverManager.Sites[webSiteName].Applications.Add(path, physicalPath);
                }
                // The pool is set after both branches so new and existing applications alike end
                // up in the given pool.
                application.ApplicationPoolName = appPoolName;
                s_pLog.Debug("Committing changes...");
                serverManager.CommitChanges();
            }
            s_pLog.Debug("Iis7Utils.SetWebApplication() finished.");
        }

        /// <summary>
        /// Removes a web application below an existing web site (if the application exists).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveWebApplication(string webSiteName, string path)
        {
            s_pLog.DebugFormat("Iis7Utils.RemoveWebApplication() called: webSiteName = [{0}], path = [{1}]...", webSiteName, path);
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = serverManager.Sites[webSiteName];
                if (site == null)
                {
                    throw new ApplicationException("Iis7Utils.SetWebApplication: Web site [Name=" + webSiteName + "] not found.");
                }
                // Same normalisation as SetWebApplication so both address the same application.
                if (!path.StartsWith("/"))
                {
                    path = "/" + path;
                }
                Application application = site.Applications[path];
                if (application != null)
                {
                    s_pLog.DebugFormat("Removing application [Path={0}]...", application.Path);
                    site.Applications.Remove(application);
                }
                s_pLog.Debug("Committing changes...");
                // Changes are committed even when nothing was removed, so a missing application is
                // not an error.
                serverManager.CommitChanges();
            }
            s_pLog.Debug("Iis7Utils.RemoveWebApplication() finished.");
        }

        #endregion
    }
}
