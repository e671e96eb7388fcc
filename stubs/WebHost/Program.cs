// Stand-in for IIS: Debian's xsp4 does not start on Mono 6.8, so this small host runs a System.Web site folder
// (its web.config, bin/, Global.asax, pages, handlers, ASMX services, Web API routes and static files) on Mono.
// System.Web.Hosting.ApplicationHost creates the site's application domain over the folder, an HttpListener on
// 127.0.0.1:PORT takes the requests, and a HttpWorkerRequest (SiteWorkerRequest) hands each one to System.Web.
//
//     mono WebHost.exe --site <folder> --port <port> [--vdir /]
//
// The host's assembly must be loadable from the site's bin/ folder (ApplicationHost creates the host object in
// the site's domain), so it copies itself there when it is missing or older.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace RaltaDor.Stubs.WebHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string site = null;
            string vdir = "/";
            int port = 0;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--site": site = value; i++; break;
                    case "--port": port = int.Parse(value); i++; break;
                    case "--vdir": vdir = value; i++; break;
                    default:
                        Console.Error.WriteLine("Unknown argument: " + args[i]);
                        return Usage();
                }
            }
            if (site == null || port <= 0 || port > 65535)
                return Usage();

            site = Path.GetFullPath(site);
            if (!Directory.Exists(site))
            {
                Console.Error.WriteLine("Site folder not found: " + site);
                return 2;
            }
            if (!vdir.StartsWith("/")) vdir = "/" + vdir;

            CopyHostIntoBin(site);

            var server = new SiteServer(site, vdir, port);
            server.Start();
            Console.WriteLine("WebHost: serving " + site + " at " + server.Prefix);
            Console.Out.Flush();

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            // A closed standard input (the parent went away) stops the host as well.
            var stdin = new Thread(() =>
            {
                try { while (Console.In.ReadLine() != null) { } } catch (IOException) { }
                stop.Set();
            });
            stdin.IsBackground = true;
            stdin.Start();

            stop.WaitOne();
            server.Stop();
            return 0;
        }

        static int Usage()
        {
            Console.Error.WriteLine("usage: mono WebHost.exe --site <folder> --port <port> [--vdir /]");
            return 1;
        }

        static void CopyHostIntoBin(string site)
        {
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            string self = typeof(Program).Assembly.Location;
            string target = Path.Combine(bin, Path.GetFileName(self));
            if (!File.Exists(target) || File.GetLastWriteTimeUtc(target) < File.GetLastWriteTimeUtc(self))
                File.Copy(self, target, true);
        }
    }

    /// <summary>
    /// The listener side: takes each request off the HttpListener and hands it to the site's domain.
    /// </summary>
    public sealed class SiteServer
    {
        private readonly string _site;
        private readonly string _vdir;
        private readonly HttpListener _listener = new HttpListener();
        private SiteHost _host;

        public SiteServer(string site, string vdir, int port)
        {
            _site = site;
            _vdir = vdir;
            Prefix = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; private set; }

        public void Start()
        {
            _host = CreateHost();
            _listener.Start();
            var accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            try { _listener.Stop(); } catch (ObjectDisposedException) { }
        }

        private SiteHost CreateHost()
        {
            return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), _vdir, _site);
        }

        private void AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            RequestData request = RequestData.From(context.Request);
            ResponseData response;
            try
            {
                response = Process(request);
            }
            catch (AppDomainUnloadedException)
            {
                // The site unloaded its domain (web.config or bin/ changed, or UnloadAppDomain): start it again.
                lock (this) { _host = CreateHost(); }
                response = Process(request);
            }
            catch (Exception ex)
            {
                response = ResponseData.Error(ex);
            }

            try
            {
                response.WriteTo(context.Response);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("WebHost: writing the response failed: " + ex.Message);
            }
        }

        private ResponseData Process(RequestData request)
        {
            SiteHost host;
            lock (this) { host = _host; }
            return host.Process(request);
        }
    }

    /// <summary>
    /// The host object in the site's application domain.
    /// </summary>
    public sealed class SiteHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public ResponseData Process(RequestData request)
        {
            var worker = new SiteWorkerRequest(request, HttpRuntimeInfo.AppVirtualPath, HttpRuntimeInfo.AppPhysicalPath);
            System.Web.HttpRuntime.ProcessRequest(worker);
            return worker.WaitForResponse();
        }
    }

    internal static class HttpRuntimeInfo
    {
        public static string AppVirtualPath { get { return System.Web.HttpRuntime.AppDomainAppVirtualPath; } }
        public static string AppPhysicalPath { get { return System.Web.HttpRuntime.AppDomainAppPath; } }
    }
}
