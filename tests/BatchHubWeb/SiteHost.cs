using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;

namespace BatchHubWeb.Tests
{
    /// <summary>
    /// A copy of a site folder of the tree (its bin/ filled by the site's build) run on the WebHost stand-in as the README
    /// starts it (mono WebHost.exe --site &lt;folder&gt; --port &lt;port&gt;); the copy's web.config names the test database
    /// and loads the test's licence module (site-extra/App_Code).
    /// </summary>
    public sealed class SiteHost : IDisposable
    {
        readonly Process process;
        public readonly string BaseUrl;
        readonly string folder;

        SiteHost(Process process, string baseUrl, string folder)
        {
            this.process = process;
            BaseUrl = baseUrl;
            this.folder = folder;
        }

        public static SiteHost Start(string siteInTree, string database)
        {
            string testDir = TestContext.CurrentContext.TestDirectory;
            string root = testDir;
            // The walk climbs from the test directory to the folder holding IceNet.sln. If no
            // ancestor has it, the path becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "IceNet.sln")))
                root = Path.GetDirectoryName(root);
            // Each start gets its own fresh copy, so hosts and leftovers from earlier runs never
            // share a folder.
            string site = Path.Combine(Path.GetTempPath(), "batchhubweb-site-" + Guid.NewGuid().ToString("N"));
            CopyDirectory(Path.Combine(root, siteInTree), site);
            // site-extra is copied second, and File.Copy overwrites, so its files replace
            // same-named files of the tree's site.
            CopyDirectory(Path.Combine(testDir, "site-extra"), site);
            // Both known database names are replaced, so either site's connection string ends up
            // naming the test database. The licence module is added to the system.web httpModules.
            string config = File.ReadAllText(Path.Combine(site, "web.config"))
                .Replace("Database=icenet_batchhub;", "Database=" + database + ";").Replace("Database=icenet_batch;", "Database=" + database + ";")
                .Replace("<system.web>", "<system.web><httpModules><add name=\"TestLicense\" type=\"TestLicenseModule\" /></httpModules>");
            File.WriteAllText(Path.Combine(site, "web.config"), config);

            // Port 0 lets the system pick a free loopback port. The listener is stopped again so
            // that WebHost can bind the port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(testDir, "WebHost.exe") + "\" --site \"" + site + "\" --port " + port)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // This blocks until the host writes its first line. Anything other than the serving
            // banner, or end of output, fails the start and reports standard error.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("WebHost: serving"))
                throw new InvalidOperationException("WebHost did not start: " + line + " " + process.StandardError.ReadToEnd());
            // From here on, standard error is read asynchronously and forwarded to the test log.
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) TestContext.Progress.WriteLine("WebHost: " + e.Data); };
            process.BeginErrorReadLine();
            return new SiteHost(process, "http://127.0.0.1:" + port + "/", site);
        }

        public void Dispose()
        {
            // A closed standard input stops the host.
            process.StandardInput.Close();
            // The host gets up to 10 seconds to exit after its input closes before it is killed.
            if (!process.WaitForExit(10000))
                process.Kill();
            process.Dispose();
            // An IOException leaves the temporary copy behind instead of failing the test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Copies recursively, creating folders as needed and overwriting existing files.
        /// </summary>
        static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
