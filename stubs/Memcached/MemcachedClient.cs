// Stand-in for EnyimMemcachedCore (Enyim.Caching), which no registry serves here: the client members
// RaltaDor.IceNet.CommonCache.Memcached (005) calls, over memcached's text protocol (set, get, delete,
// flush_all) on one socket per server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Enyim.Caching.Configuration;
using Enyim.Caching.Memcached;
using Enyim.Caching.Memcached.Results;
using Microsoft.Extensions.Logging;

namespace Enyim.Caching
{
    public class MemcachedClient : IDisposable
    {
        private const int KeyNotFound = 1;
        private static readonly TimeSpan MaxRelativeExpiration = TimeSpan.FromDays(30);

        private readonly List<Connection> m_connections = new List<Connection>();

        public MemcachedClient(ILoggerFactory loggerFactory, MemcachedClientConfiguration configuration)
        {
            foreach (Server server in configuration.Servers)
                m_connections.Add(new Connection(server.Address, server.Port));
            if (m_connections.Count == 0)
                throw new ArgumentException("No memcached server configured.", nameof(configuration));
        }

        /// <summary>
        /// Stores a byte array under the key; an expiration of zero (or TimeSpan.MaxValue) never expires, one
        /// of more than 30 days is sent as an absolute Unix time, as memcached reads it.
        /// </summary>
        public IStoreOperationResult ExecuteStore(StoreMode mode, string key, object value, TimeSpan validFor)
        {
            // Values other than byte arrays fail here, while Enyim's transcoder serializes them.
            // Stores always send flags 0, so no type information travels with the data.
            if (!(value is byte[] data))
                return Fail("Only byte arrays are stored by this client.", null);
            if (!IsValidKey(key))
                return Fail("Invalid memcached key [" + key + "].", null);

            long expiration = 0;
            if (validFor != TimeSpan.Zero && validFor != TimeSpan.MaxValue)
                expiration = validFor <= MaxRelativeExpiration
                    ? (long)Math.Ceiling(validFor.TotalSeconds)
                    : DateTimeOffset.UtcNow.Add(validFor).ToUnixTimeSeconds();
            string command = mode == StoreMode.Add ? "add" : mode == StoreMode.Replace ? "replace" : "set";

            return Execute(key, c =>
            {
                c.WriteLine(command + " " + key + " 0 " + expiration + " " + data.Length, data);
                string reply = c.ReadLine();
                return reply == "STORED" ? Ok(null) : Fail(reply, null);
            });
        }

        public IGetOperationResult ExecuteTryGet(string key, out object value)
        {
            value = null;
            if (!IsValidKey(key))
                return Fail("Invalid memcached key [" + key + "].", null);

            OperationResult result = Execute(key, c =>
            {
                c.WriteLine("get " + key, null);
                string reply = c.ReadLine();
                if (reply == "END")
                    return new OperationResult { Message = "Not found", StatusCode = KeyNotFound };
                string[] header = reply.Split(' ');
                if (header.Length < 4 || header[0] != "VALUE")
                    return Fail(reply, null);
                // The flags field is ignored and the raw bytes come back as they are, where
                // Enyim's transcoder decodes the value by its flags.
                byte[] data = c.ReadBlock(int.Parse(header[3]));
                string end = c.ReadLine();
                return end == "END" ? Ok(data) : Fail(end, null);
            });
            value = result.Value;
            return result;
        }

        public IRemoveOperationResult ExecuteRemove(string key)
        {
            if (!IsValidKey(key))
                return Fail("Invalid memcached key [" + key + "].", null);

            return Execute(key, c =>
            {
                c.WriteLine("delete " + key, null);
                string reply = c.ReadLine();
                if (reply == "DELETED")
                    return Ok(null);
                return reply == "NOT_FOUND" ? new OperationResult { Message = "Not found", StatusCode = KeyNotFound } : Fail(reply, null);
            });
        }

        /// <summary>Clears every item on every server.</summary>
        public void FlushAll()
        {
            foreach (Connection connection in m_connections)
            {
                lock (connection)
                {
                    connection.WriteLine("flush_all", null);
                    string reply = connection.ReadLine();
                    if (reply != "OK")
                        throw new IOException("memcached flush_all failed: " + reply);
                }
            }
        }

        public void Dispose()
        {
            foreach (Connection connection in m_connections)
                connection.Close();
        }

        // -- Private -----------------------------------------------------

        private OperationResult Execute(string key, Func<Connection, OperationResult> operation)
        {
            // One server per key, picked by the key's bytes, so each key always goes to the same server.
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(key))
                hash = (hash ^ b) * 16777619;
            Connection connection = m_connections[(int)(hash % (uint)m_connections.Count)];
            // Each server has one socket, and the lock makes all calls to that server wait on it
            // in turn, where Enyim draws sockets from a pool. No send or receive timeout is set,
            // so a server that stops answering blocks the caller.
            lock (connection)
            {
                try
                {
                    return operation(connection);
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is FormatException)
                {
                    // The stream may be out of step after a failure: the next operation connects anew.
                    connection.Close();
                    return Fail(ex.Message, ex);
                }
            }
        }

        private static bool IsValidKey(string key)
        {
            if (string.IsNullOrEmpty(key) || Encoding.UTF8.GetByteCount(key) > 250)
                return false;
            foreach (char ch in key)
                if (ch <= ' ' || ch == 0x7f)
                    return false;
            return true;
        }

        private static OperationResult Ok(object value)
        {
            return new OperationResult { Success = true, Value = value };
        }

        private static OperationResult Fail(string message, Exception exception)
        {
            return new OperationResult { Message = message, Exception = exception };
        }

        /// <summary>One TCP connection to a server, opened on first use.</summary>
        private class Connection
        {
            private readonly string m_host;
            private readonly int m_port;
            private TcpClient m_client;
            private Stream m_stream;

            public Connection(string host, int port)
            {
                m_host = host;
                m_port = port;
            }

            private Stream Stream
            {
                get
                {
                    if (m_stream == null)
                    {
                        m_client = new TcpClient();
                        m_client.Connect(m_host, m_port);
                        m_stream = new BufferedStream(m_client.GetStream());
                    }
                    return m_stream;
                }
            }

            public void WriteLine(string line, byte[] data)
            {
                Stream stream = Stream;
                byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
                stream.Write(bytes, 0, bytes.Length);
                if (data != null)
                {
                    stream.Write(data, 0, data.Length);
                    stream.Write(new byte[] { 13, 10 }, 0, 2);
                }
                stream.Flush();
            }

            public string ReadLine()
            {
                var line = new MemoryStream();
                int b;
                while ((b = Stream.ReadByte()) != '\n')
                {
                    if (b < 0)
                        throw new IOException("memcached closed the connection.");
                    if (b != '\r')
                        line.WriteByte((byte)b);
                }
                return Encoding.UTF8.GetString(line.ToArray());
            }

            /// <summary>A data block of the given length and its closing line break.</summary>
            public byte[] ReadBlock(int length)
            {
                byte[] data = new byte[length + 2];
                int offset = 0;
                while (offset < data.Length)
                {
                    int read = Stream.Read(data, offset, data.Length - offset);
                    if (read <= 0)
                        throw new IOException("memcached closed the connection.");
                    offset += read;
                }
                Array.Resize(ref data, length);
                return data;
            }

            public void Close()
            {
                m_stream?.Dispose();
                m_client?.Dispose();
                m_stream = null;
                m_client = null;
            }
        }
    }
}
