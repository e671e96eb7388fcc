using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Plugins.Tests
{
    /// <summary>
    /// The local servers the plug-ins talk to, each on a free port of 127.0.0.1 with its data in a temporary
    /// folder: memcached and slapd from Debian's packages, azurite and s3rver from tests/Plugins/servers
    /// (npm install there; .ci/run does it).
    /// </summary>
    public sealed class LocalServers : IDisposable
    {
        public const string LdapSuffix = "dc=icenet,dc=test";
        public const string S3Key = "S3RVER";
        public const string Bucket = "vault";
        // Azurite's development account (its documented well-known key).
        const string AzureAccount = "devstoreaccount1";
        const string AzureKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        readonly List<Process> processes = new List<Process>();
        /// <summary>
        /// A new folder per instance, so the servers' data never survives into another run.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "plugins-tests-" + Guid.NewGuid().ToString("N"));

        public int MemcachedPort, LdapPort, AzurePort, S3Port;

        public string AzureConnectionString =>
            $"DefaultEndpointsProtocol=http;AccountName={AzureAccount};AccountKey={AzureKey};BlobEndpoint=http://127.0.0.1:{AzurePort}/{AzureAccount};";

        public string S3ServiceUrl => $"http://127.0.0.1:{S3Port}";

        public LocalServers()
        {
            Directory.CreateDirectory(Folder);
        }

        public void StartMemcached()
        {
            MemcachedPort = FreePort();
            // `-U 0` turns off memcached's UDP port, and `-u root` lets it start when run as root.
            Start("memcached", $"-l 127.0.0.1 -p {MemcachedPort} -U 0 -u root", MemcachedPort);
        }

        /// <summary>slapd with one database: the given users (uid, password) under ou=people.</summary>
        public void StartSlapd(params (string uid, string password)[] users)
        {
            string dir = Path.Combine(Folder, "slapd");
            Directory.CreateDirectory(Path.Combine(dir, "data"));
            File.WriteAllText(Path.Combine(dir, "slapd.conf"),
                "include /etc/ldap/schema/core.schema\ninclude /etc/ldap/schema/cosine.schema\n"
                + "include /etc/ldap/schema/inetorgperson.schema\nmodulepath /usr/lib/ldap\nmoduleload back_mdb\n"
                + $"pidfile {dir}/slapd.pid\ndatabase mdb\nsuffix \"{LdapSuffix}\"\nrootdn \"cn=admin,{LdapSuffix}\"\ndirectory {dir}/data\n");
            // Entries are separated by blank lines and come parent first (suffix, then ou=people,
            // then the users), since slapadd needs each parent before its children.
            string ldif = $"dn: {LdapSuffix}\nobjectClass: dcObject\nobjectClass: organization\no: icenet\ndc: icenet\n\n"
                + $"dn: ou=people,{LdapSuffix}\nobjectClass: organizationalUnit\nou: people\n";
            foreach (var (uid, password) in users)
                ldif += $"\ndn: {LdapDn(uid)}\nobjectClass: inetOrgPerson\nuid: {uid}\ncn: {uid}\nsn: {uid}\nuserPassword: {password}\n";
            File.WriteAllText(Path.Combine(dir, "data.ldif"), ldif);
            // slapadd fills the mdb database offline, before slapd opens it.
            Run("slapadd", $"-f {dir}/slapd.conf -l {dir}/data.ldif");
            LdapPort = FreePort();
            // `-d 0` keeps slapd in the foreground, so the tracked process is the server itself
            // and Dispose can kill it.
            Start("slapd", $"-f {dir}/slapd.conf -h ldap://127.0.0.1:{LdapPort}/ -d 0", LdapPort);
        }

        public static string LdapDn(string uid) => $"uid={uid},ou=people,{LdapSuffix}";

        public void StartAzurite()
        {
            AzurePort = FreePort();
            string dir = Path.Combine(Folder, "azurite");
            Directory.CreateDirectory(dir);
            // `--skipApiVersionCheck` lets clients whose API version Azurite does not know still
            // be served.
            Start("node", $"\"{NpmServer("azurite/dist/src/blob/main.js")}\" --blobHost 127.0.0.1 --blobPort {AzurePort} --location \"{dir}\" --silent --skipApiVersionCheck", AzurePort);
        }

        public void StartS3rver()
        {
            S3Port = FreePort();
            string dir = Path.Combine(Folder, "s3rver");
            Directory.CreateDirectory(dir);
            // The path is relative to node_modules: s3rver-local.js sits one level above it, in
            // the servers folder.
            Start("node", $"\"{NpmServer("../s3rver-local.js")}\" {S3Port} \"{dir}\" {Bucket}", S3Port);
        }

        public void Dispose()
        {
            foreach (Process process in processes)
            {
                try
                {
                    // Only servers still running are killed. InvalidOperationException covers a
                    // process that is already gone.
                    if (!process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit(5000);
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            // A file still held by a dying server leaves the folder behind instead of failing the
            // run.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        // -- helpers ------------------------------------------------------

        static string NpmServer(string path)
        {
            // tests/Plugins/servers, found upwards from the test's output folder.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string servers = Path.Combine(dir.FullName, "servers");
                // s3rver-local.js marks the right servers folder among the parent folders.
                if (File.Exists(Path.Combine(servers, "s3rver-local.js")))
                {
                    string file = Path.GetFullPath(Path.Combine(servers, "node_modules", path));
                    if (!File.Exists(file))
                        throw new FileNotFoundException("Run `npm install` in " + servers + " (.ci/run does it).", file);
                    return file;
                }
            }
            throw new DirectoryNotFoundException("tests/Plugins/servers not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The port is released again, so the server started next can bind it.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Debian's servers sit in /usr/sbin, which a user's PATH may lack.
        static ProcessStartInfo Info(string program, string arguments) => new ProcessStartInfo(
            File.Exists("/usr/sbin/" + program) ? "/usr/sbin/" + program : program, arguments)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };

        static void Run(string program, string arguments)
        {
            using (Process process = Process.Start(Info(program, arguments)))
            {
                // Both streams are captured to form the failure message.
                string error = process.StandardError.ReadToEnd() + process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException($"{program} {arguments} failed: {error}");
            }
        }

        /// <summary>Starts a server and waits until its port takes connections.</summary>
        void Start(string program, string arguments, int port)
        {
            Process process = Process.Start(Info(program, arguments));
            // The process is recorded before waiting, so Dispose kills it even when Start then
            // throws.
            processes.Add(process);
            var log = new StringBuilder();
            process.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            // Reading both streams asynchronously keeps the server from blocking on a full pipe,
            // and the log explains an early exit.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Polls every 200 ms for up to 60 s. Success is the first accepted connection.
            for (DateTime end = DateTime.UtcNow.AddSeconds(60); DateTime.UtcNow < end; Thread.Sleep(200))
            {
                if (process.HasExited)
                    throw new InvalidOperationException($"{program} {arguments} ended with {process.ExitCode}: {log}");
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                }
            }
            throw new TimeoutException($"{program} does not listen on port {port}.");
        }
    }
}
