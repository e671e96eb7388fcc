// Stand-in for Novell.Directory.Ldap, which no registry serves here: the members RaltaDor.IceNet.Ldap (068)
// calls (LdapConnection.Connect/Bind, LdapUrl, LdapException), handed on to System.DirectoryServices.Protocols
// (on Linux over libldap).
using System;
using System.Net;
using Protocols = System.DirectoryServices.Protocols;

namespace Novell.Directory.Ldap
{
    /// <summary>An LDAP result code with the server's message.</summary>
    public class LdapException : Exception
    {
        public const int InvalidCredentials = 49;

        public LdapException(string message, int resultCode, string ldapErrorMessage, Exception innerException)
            : base(message, innerException)
        {
            ResultCode = resultCode;
            LdapErrorMessage = ldapErrorMessage;
        }

        public int ResultCode { get; }

        public string LdapErrorMessage { get; }
    }

    /// <summary>
    /// A connection to one LDAP server (protocol version 3, simple bind). Connect names the server; the
    /// connection is opened by Bind, which also reports a server that cannot be reached.
    /// </summary>
    public class LdapConnection : IDisposable
    {
        private Protocols.LdapConnection m_connection;

        public void Connect(string host, int port)
        {
            m_connection?.Dispose();
            m_connection = new Protocols.LdapConnection(new Protocols.LdapDirectoryIdentifier(host, port));
            m_connection.SessionOptions.ProtocolVersion = 3;
            m_connection.AuthType = Protocols.AuthType.Basic;
        }

        /// <summary>Simple bind with the distinguished (or user) name and password.</summary>
        public void Bind(string dn, string passwd)
        {
            if (m_connection == null)
                throw new LdapException("Not connected", 91, null, null);
            try
            {
                m_connection.Bind(new NetworkCredential(dn, passwd));
            }
            catch (Protocols.LdapException ex)
            {
                throw new LdapException(ex.Message, ex.ErrorCode, ex.ServerErrorMessage, ex);
            }
        }

        public void Dispose()
        {
            m_connection?.Dispose();
            m_connection = null;
        }
    }

    /// <summary>An ldap:// or ldaps:// URL; without a port, 389 or 636.</summary>
    public class LdapUrl
    {
        public LdapUrl(string url)
        {
            Uri uri = new Uri(url);
            bool secure = string.Equals(uri.Scheme, "ldaps", StringComparison.OrdinalIgnoreCase);
            if (!secure && !string.Equals(uri.Scheme, "ldap", StringComparison.OrdinalIgnoreCase))
                throw new UriFormatException("Not an LDAP URL: " + url);
            Host = uri.Host;
            Port = uri.IsDefaultPort || uri.Port < 0 ? (secure ? 636 : 389) : uri.Port;
        }

        public string Host { get; }

        public int Port { get; }
    }
}
