using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using NUnit.Framework;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>
    /// Runs the test site (site/ with the web base, the REST base and their references in bin/) on the WebHost stand-in, as the
    /// README starts it: mono WebHost.exe --site &lt;folder&gt; --port &lt;port&gt;.
    /// </summary>
    public sealed class WebHostProcess : IDisposable
    {
        private readonly Process _process;

        public string BaseUrl { get; private set; }
        public string SiteFolder { get; private set; }

        private WebHostProcess(Process process, string baseUrl, string siteFolder)
        {
            _process = process;
            BaseUrl = baseUrl;
            SiteFolder = siteFolder;
        }

        public static WebHostProcess Start()
        {
            string testDir = TestContext.CurrentContext.TestDirectory;
            // Each host serves its own copy of site/ in a unique temp folder, which Dispose
            // deletes.
            string site = Path.Combine(Path.GetTempPath(), "icenet-web-site-" + Guid.NewGuid().ToString("N"));
            CopyDirectory(Path.Combine(testDir, "site"), site);
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            // The REST base (with the web base) and Web API's web host, through which the site routes its controllers.
            foreach (string root in new[] { "RaltaDor.IceNet.Web.Rest.dll", "System.Web.Http.WebHost.dll" })
            {
                // The two closures share assemblies, so later copies overwrite earlier ones.
                foreach (string assembly in ReferenceClosure(Path.Combine(testDir, root)))
                    File.Copy(assembly, Path.Combine(bin, Path.GetFileName(assembly)), true);
            }

            int port = FreePort();
            // Standard input is redirected so Dispose can stop the host by closing it.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(testDir, "WebHost.exe") + "\" --site \"" + site + "\" --port " + port)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var process = Process.Start(start);
            // Blocks until the host's first line. Null means the host closed its output before
            // serving.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("WebHost: serving"))
            {
                // Reading standard error to its end waits until the host closes it.
                string error = process.StandardError.ReadToEnd();
                throw new InvalidOperationException("WebHost did not start: " + line + " " + error);
            }
            // Error output is forwarded only after the startup check.
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) TestContext.Progress.WriteLine("WebHost: " + e.Data); };
            process.BeginErrorReadLine();
            return new WebHostProcess(process, "http://127.0.0.1:" + port + "/", site);
        }

        public HttpWebResponse Get(string relativeUrl)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + relativeUrl);
            request.Timeout = 120000;
            // Error statuses come back as responses so tests can assert them. A WebException
            // without a response, such as a timeout, propagates.
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                return (HttpWebResponse)ex.Response;
            }
        }

        public static string ReadBody(HttpWebResponse response)
        {
            // Disposing the reader closes the response stream, but the response is still the
            // caller's to dispose.
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        public void Dispose()
        {
            try
            {
                // A closed standard input stops the host.
                _process.StandardInput.Close();
                // The host gets ten seconds to exit after its input closes, then is killed.
                if (!_process.WaitForExit(10000))
                    _process.Kill();
            }
            finally
            {
                _process.Dispose();
                // A folder that can't be deleted yet is left in temp rather than failing the
                // teardown.
                try { Directory.Delete(SiteFolder, true); } catch (IOException) { }
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            // No overwrite is needed: the target folder was just created.
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        // The assembly and every assembly it references that lies beside it (the site's bin/ content).
        private static IEnumerable<string> ReferenceClosure(string root)
        {
            // Only references lying in the root's folder are followed; others are left out.
            string dir = Path.GetDirectoryName(root);
            var found = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var pending = new Stack<string>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                string path = pending.Pop();
                string name = Path.GetFileNameWithoutExtension(path);
                // Keyed by file name, case-insensitive, so each assembly is loaded once and
                // reference cycles end.
                if (found.ContainsKey(name)) continue;
                found[name] = path;
                // LoadFrom loads each assembly into the test's own domain to read its references.
                foreach (AssemblyName reference in Assembly.LoadFrom(path).GetReferencedAssemblies())
                {
                    string candidate = Path.Combine(dir, reference.Name + ".dll");
                    if (File.Exists(candidate) && !found.ContainsKey(reference.Name))
                        pending.Push(candidate);
                }
            }
            return found.Values;
        }
    }
}
