/*
 * Inspects and edits the local IIS configuration through Microsoft.Web.Administration. It checks
 * whether IIS and the ASP.NET Core module are present, lists sites and application pools, and
 * installs or removes an application together with its own application pool. Each public method
 * opens its own ServerManager, works on it and disposes it, so the logger is the only state shared
 * between calls. The two availability checks turn most failures into false. InstallApplication and
 * RemoveWebApplication derive the same pool name from the site ID and the path, so a pool created
 * by one is found by the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using Microsoft.Web.Administration;

namespace RaltaDor.IceNet.Tools.Installation
{
    public static class IisAspNetCoreUtils
    {
        //============================================================================
        /// <summary>
        /// Logger.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        //============================================================================
        /// <summary>
        /// Determines whether IIS is available on this machine.
        /// </summary>
        /// <returns>True, if IIS seems to be available, false otherwise.</returns>
        /// <exception cref="UnauthorizedAccessException"></exception>
        /// <exception cref="Exception"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLocalIisAvailable()
        {
            // Stays false unless listing the sites completes. Reading the sites is the probe
            // itself, and the returned list is discarded.
            var rv = false;
            s_pLog.Debug("IisAspNetCoreUtils.IsLocalIisAvailable() called, trying to call GetLocalWebSites()...");
            try
            {
                GetLocalWebSites();
                rv = true;
            }
            catch (UnauthorizedAccessException e) when (e.HResult == -2147024891)
            {
                // Only an UnauthorizedAccessException whose HResult equals the value in the filter
                // is rethrown, so the caller sees it instead of getting false. Every other
                // exception, including other UnauthorizedAccessExceptions, falls to the catch
                // below and yields false.
                throw;
            }
            catch (Exception ex)
            {
                s_pLog.Debug("Calling GetLocalWebSites() failed (" + ex.GetType().Name + "): " + ex.Message + " => Assuming that IIS is not available.");
            }

            s_pLog.Debug("IisAspNetCoreUtils.IsLocalIisAvailable() result = [" + rv + "].");
            return rv;
        }

        //============================================================================
        /// <summary>
        /// Determines whether ASP.NET Core is available.
        /// </summary>
        /// <returns>True, if ASP.NET Core seems to be available, false otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAspNetCoreAvailable()
        {
            var rv = false;
            s_pLog.Debug("IisAspNetCoreUtils.IsAspNetCoreAvailable() called...");
            try
            {
                // The match is exact and case-sensitive against each module's Name attribute. A
                // failure to read the configuration is logged and reported as false, so the caller
                // cannot tell a missing module from unreadable configuration.
                rv = GetGlobalModules().Contains("AspNetCoreModuleV2");
            }
            catch (Exception ex)
            {
                s_pLog.Debug("Calling GetGlobalModules() failed (" + ex.GetType().Name + "): " + ex.Message + " => Assuming that ASP.NET Core Hosting Bundle is not available.");
            }

            s_pLog.Debug("IisAspNetCoreUtils.IsAspNetCoreAvailable() result = [" + rv + "].");
            return rv;
        }

        //============================================================================
        /// <summary>
        /// Lists global modules.
        /// </summary>
        /// <returns>List of global module names.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetGlobalModules()
        {
            using (var server = new ServerManager())
            {
                // Reads the server-level globalModules section of the application host
                // configuration. ToList materialises the names before the using block disposes the
                // ServerManager that owns the collection.
                var section = server.GetApplicationHostConfiguration().GetSection("system.webServer/globalModules");
                return section.GetCollection().Select(m => (string)m.Attributes["Name"].Value).ToList();
            }
        }

        //============================================================================
        /// <summary>
        /// A helper class to represent information about a web site.
        /// </summary>
        public class WebSiteEntry
        {
            /// <summary>
            /// Site name as IIS reports it.
            /// </summary>
            public string Name;
            /// <summary>
            /// GetLocalWebSites fills this with "ID=" plus the site ID, so ToString gives for
            /// example "Main (ID=1)".
            /// </summary>
            public string ServerComment;

            //========================================================================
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

            //========================================================================
            /// <summary>
            /// Convert to string.
            /// </summary>
            /// <returns>"Name (ServerComment)".</returns>
            public override string ToString()
            {
                return Name + " (" + ServerComment + ")";
            }
        }

        //============================================================================
        /// <summary>
        /// Lists web sites from this computer.
        /// </summary>
        /// <returns>List of web sites.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<WebSiteEntry> GetLocalWebSites()
        {
            s_pLog.Debug("IisAspNetCoreUtils.GetLocalWebSites() called...");
            // An IIS without sites gives an empty list, not null.
            var rv = new List<WebSiteEntry>();
            using (var server = new ServerManager())
            {
                foreach (var site in server.Sites)
                {
                    s_pLog.DebugFormat("Found site [Name={0}].", site.Name);
                    // The ID is formatted with the invariant culture so the text does not depend
                    // on the machine's regional settings.
                    rv.Add(new WebSiteEntry(site.Name, "ID=" + site.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }
            }

            s_pLog.Debug("IisAspNetCoreUtils.GetLocalWebSites() finished.");
            return rv;
        }

        //============================================================================
        /// <summary>
        /// Lists application pools from this computer.
        /// </summary>
        /// <returns>List of application pools.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetLocalApplicationPools()
        {
            s_pLog.Debug("IisAspNetCoreUtils.GetApplicationPools() called...");
            var rv = new List<string>();
            using (var server = new ServerManager())
            {
                foreach (var pool in server.ApplicationPools)
                {
                    s_pLog.DebugFormat("Found application pool [Name={0}].", pool.Name);
                    // A null ManagedRuntimeVersion is only logged, as no managed code. The
                    // returned list holds just the pool names.
                    s_pLog.DebugFormat("... ManagedRuntimeVersion: [{0}].", pool.ManagedRuntimeVersion ?? "(no managed code)");
                    rv.Add(pool.Name);
                }
            }

            s_pLog.Debug("IisAspNetCoreUtils.GetApplicationPools() finished.");
            return rv;
        }

        //============================================================================
        private static string GetAppPoolName(Site site, string path)
        {
            // Trims outer slashes and turns inner ones into underscores. Site ID 1 with
            // "/subdir1/subdir2" gives "ice_1_subdir1_subdir2". Because of the trim,
            // "subdir1/subdir2" gives the same name, so it does not matter whether the leading
            // slash has been added yet.
            return string.Format("ice_{0}_{1}", site.Id, path.Trim('/').Replace('/', '_'));
        }

        //============================================================================
        /// <summary>
        /// Installs and creates an application below a web site.
        /// </summary>
        /// <param name="webSiteName">Name of the web site to install the application into.</param>
        /// <param name="path">Application path (e.g., /subdir1/subdir2).</param>
        /// <param name="physicalPath">Path of application folder.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InstallApplication(string webSiteName, string path, string physicalPath)
        {
            s_pLog.DebugFormat("IisAspNetCoreUtils.InstallApplication() called: webSiteName = [{0}], path = [{1}], physicalPath = [{2}]...", webSiteName, path, physicalPath);

            using (var server = new ServerManager())
            {
                var site = server.Sites[webSiteName];
                // A missing site throws before anything is changed, so no pool is created for it.
                if (site == null)
                {
                    throw new ApplicationException("IisAspNetCoreUtils.InstallApplication: Web site [Name=" + webSiteName + "] not found.");
                }

                var appPoolName = GetAppPoolName(site, path);
                // An existing pool of that name is reused. Either way, its pipeline mode and
                // runtime version are overwritten on every call.
                var appPool = server.ApplicationPools[appPoolName];
                if (appPool == null)
                {
                    appPool = server.ApplicationPools.Add(appPoolName);
                }
                appPool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
                // Clears the managed runtime version set on the pool.
                appPool.ManagedRuntimeVersion = null;

                // Application paths are looked up with a leading slash, so "app" becomes "/app".
                // The pool name was derived before this step and does not change.
                if (!path.StartsWith("/"))
                {
                    path = "/" + path;
                }

                // An existing application keeps its other settings, and only the physical path of
                // its root virtual directory is repointed. A missing one is added with that
                // physical path.
                var app = site.Applications[path];
                if (app != null)
                {
                    s_pLog.DebugFormat("Setting physical path of existing application [Path={0}]...", app.Path);
                    app.VirtualDirectories["/"].PhysicalPath = physicalPath;
                }
                else
                {
                    s_pLog.DebugFormat("Adding application [Path={0}]...", path);
                    app = server.Sites[webSiteName].Applications.Add(path, physicalPath);
                }
                // Binds the application to the derived pool in both branches, replacing any pool
                // an existing application used before.
                app.ApplicationPoolName = appPoolName;

                s_pLog.Debug("Committing changes...");
                // All edits above exist only in this ServerManager until this call. An exception
                // before it leaves the stored IIS configuration unchanged.
                server.CommitChanges();
            }

            s_pLog.Debug("IisAspNetCoreUtils.SetWebApplication() finished.");
        }

        //============================================================================
        /// <summary>
        /// Removes a web application and its associated application pool.
        /// </summary>
        /// <param name="webSiteName">Name of the web site to remove the application from.</param>
        /// <param name="path">Application path (e.g., /subdir1/subdir2).</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveWebApplication(string webSiteName, string path)
        {
            s_pLog.DebugFormat("IisAspNetCoreUtils.RemoveWebApplication() called: webSiteName = [{0}], path = [{1}]...", webSiteName, path);

            using (var server = new ServerManager())
            {
                var site = server.Sites[webSiteName];
                // Only a missing site throws. A missing application or pool below is skipped
                // silently, so removing twice raises no error.
                if (site == null)
                {
                    throw new ApplicationException("IisAspNetCoreUtils.SetWebApplication: Web site [Name=" + webSiteName + "] not found.");
                }

                if (!path.StartsWith("/"))
                {
                    path = "/" + path;
                }

                var app = site.Applications[path];
                if (app != null)
                {
                    s_pLog.DebugFormat("Removing application [Path={0}]...", app.Path);
                    site.Applications.Remove(app);
                }

                // Uses the same derived name as InstallApplication. The pool is removed even when
                // no application was found at the path.
                var appPoolName = GetAppPoolName(site, path);
                var appPool = server.ApplicationPools[appPoolName];
                if (appPool != null)
                {
                    s_pLog.DebugFormat("Removing application pool [{0}]...", appPoolName);
                    server.ApplicationPools.Remove(appPool);
                }

                s_pLog.Debug("Committing changes...");
                // The application and pool removals are written together in one commit.
                server.CommitChanges();
            }

            s_pLog.Debug("IisAspNetCoreUtils.RemoveWebApplication() finished.");
        }
    }
}
