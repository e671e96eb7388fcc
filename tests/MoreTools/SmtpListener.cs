using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MoreTools.Tests
{
    /// <summary>
    /// A tiny SMTP server on 127.0.0.1 for the notifier's test: answers the few commands a client sends
    /// (EHLO/HELO, MAIL, RCPT, DATA, RSET, NOOP, QUIT) and keeps each received message (envelope and data).
    /// </summary>
    public sealed class SmtpListener : IDisposable
    {
        private readonly TcpListener m_listener;
        private readonly Thread m_thread;
        public readonly List<string> Messages = new List<string>();

        /// <summary>
        /// The port is released before returning, and the caller binds it later.
        /// </summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public SmtpListener(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            // A background thread, so an accept still waiting does not keep the test process
            // alive.
            m_thread = new Thread(Serve) { IsBackground = true };
            m_thread.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Clients are served one at a time, which is enough for the notifier's single
                    // connection.
                    using (TcpClient client = m_listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                        writer.WriteLine("220 localhost SMTP test listener");
                        var envelope = new StringBuilder();
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // The verb is the first four characters, upper-cased. Shorter lines
                            // are taken whole.
                            string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                            // EHLO's reply has several lines: "250-" continues it and "250 " ends
                            // it.
                            if (verb == "EHLO") { writer.WriteLine("250-localhost"); writer.WriteLine("250 8BITMIME"); }
                            else if (verb == "MAIL" || verb == "RCPT") { envelope.AppendLine(line); writer.WriteLine("250 OK"); }
                            else if (verb == "DATA")
                            {
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                // Each stored message starts with its MAIL and RCPT lines, which
                                // is why tests can look for "RCPT TO:" in it.
                                var data = new StringBuilder(envelope.ToString());
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    data.AppendLine(line);
                                // Locked because the test thread reads the list while this thread
                                // adds to it.
                                lock (Messages) Messages.Add(data.ToString());
                                // The envelope is cleared so that the next message on the same
                                // connection starts without the earlier recipients.
                                envelope.Clear();
                                writer.WriteLine("250 OK queued");
                            }
                            else if (verb == "QUIT") { writer.WriteLine("221 Bye"); break; }
                            else writer.WriteLine("250 OK");
                        }
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        public void Dispose()
        {
            // Stopping the listener makes AcceptTcpClient throw. The catch blocks in Serve end the
            // thread, and Join waits for that for at most 5 s.
            m_listener.Stop();
            m_thread.Join(5000);
        }
    }
}
