using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.VaultServer
{
    /// <summary>
    /// The vault server program (035) started as a process on 127.0.0.1 with a config of its own
    /// (ICE_CONFIG_PATH), its vaults under a temp folder and the test's RSA public key.
    /// </summary>
    public sealed class VaultServerProcess : IDisposable
    {
        /// <summary>
        /// One key pair serves the whole test run. Every server gets its public half as public.xml,
        /// so a ticket signed with it is accepted by any server started here.
        /// </summary>
        public static readonly string KeyPair = SecurityUtils.RsaCreatePrivateKey(2048);
        public static readonly HttpClient Http = new HttpClient();
        public readonly string Dir, Url;
        private readonly Process m_process;
        private readonly StringBuilder m_output = new StringBuilder();

        public VaultServerProcess(string vaultsXml)
        {
            Dir = Path.Combine(Path.GetTempPath(), "vaultserver-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, "public.xml"), SecurityUtils.RsaGetPublicKey(KeyPair));
            File.WriteAllText(Path.Combine(Dir, "vault.config"), "<configuration><ice.net><components><vault.server>" + vaultsXml + "</vault.server></components></ice.net></configuration>");
            // Binding port 0 lets the system pick a free loopback port. The listener is stopped at
            // once so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Walks up from the test output folder until a parent holds the 035_RaltaDorIceNet
            // project.
            string dir = TestContext.CurrentContext.TestDirectory;
            while (!Directory.Exists(Path.Combine(dir, "035_RaltaDorIceNet")))
                dir = Path.GetDirectoryName(dir);
            var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "035_RaltaDorIceNet/bin/Debug/net10.0/RaltaDor.IceNet.VaultServer.AspNetCore.dll") + "\" --urls " + Url)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Dir
            };
            // Points the server at this instance's config rather than its own.
            psi.EnvironmentVariables["ICE_CONFIG_PATH"] = Path.Combine(Dir, "vault.config");
            m_process = Process.Start(psi);
            // Output and error events arrive on separate threads, hence the lock. The text is only
            // shown when startup fails.
            m_process.OutputDataReceived += (s, e) => { lock (m_output) m_output.AppendLine(e.Data); };
            m_process.ErrorDataReceived += (s, e) => { lock (m_output) m_output.AppendLine(e.Data); };
            m_process.BeginOutputReadLine();
            m_process.BeginErrorReadLine();
            // Polls the root up to 100 times, 300 ms apart (about 30 seconds), and gives up early
            // once the process has exited.
            for (int i = 0; ; i++)
            {
                try { Http.GetStringAsync(Url + "/").GetAwaiter().GetResult(); return; }
                catch (HttpRequestException) when (i < 100 && !m_process.HasExited) { Thread.Sleep(300); }
                catch (HttpRequestException) { Dispose(); Assert.Fail("Vault server did not start:\n" + m_output); }
            }
        }

        /// <summary>A ticket as an application server signs it: base64 of &lt;t v i p e s/&gt;.</summary>
        public static string Ticket(string vault, string id, string permission, SecurityUtils.RsaSigningHash hash, string keyPair = null)
        {
            string expiration = DateTimeUtils.SerializeUtc(DateTime.UtcNow.AddHours(1));
            var t = new XmlDocument().CreateElement("t");
            t.SetAttribute("v", vault);
            t.SetAttribute("i", id);
            t.SetAttribute("p", permission);
            t.SetAttribute("e", expiration);
            // The signature covers vault, id, permission and expiration joined without separators,
            // in that order.
            t.SetAttribute("s", SecurityUtils.RsaCreateDigitalSignature(keyPair ?? KeyPair, hash, SecurityUtils.RsaPadding.Default, Encoding.ASCII.GetBytes(vault + id + permission + expiration)));
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(t.OuterXml));
        }

        public string CommandUrl(string path, string command, string vault, string id, string ticket)
        {
            // Only the ticket is escaped, since base64 can hold '+', '/' and '='. The other values
            // must already be URL-safe.
            return Url + path + "?command=" + command + "&vault=" + vault + "&id=" + id + "&ticket=" + Uri.EscapeDataString(ticket);
        }

        public void Dispose()
        {
            if (!m_process.HasExited)
                m_process.Kill();
            m_process.WaitForExit();
            Directory.Delete(Dir, true);
        }
    }
}
