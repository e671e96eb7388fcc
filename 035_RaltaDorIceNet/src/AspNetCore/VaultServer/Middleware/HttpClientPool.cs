/*
 * Keeps one HttpClient per vault name and replication base URL, built on first request and reused
 * afterwards. Each client gets the source's proxy if one is set, the protocol settings' SSL client
 * certificates when enabled, and a Connection: close header when keep-alive is disabled.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore.VaultServer.Middleware;

public static class HttpClientPool
{
    private static readonly ConcurrentDictionary<string, Lazy<HttpClient>> s_dcLazyClients = new ();
    private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.vs");

    public static HttpClient GetHttpClient(string vaultName, VaultServerConfig.ReplicationSource replicationSource)
    {
        // Vault "a" with base URL "u" gives key "a|u"; proxy and keep-alive settings are not in
        // the key, so they are fixed by whichever call creates the client.
        string key = vaultName + "|" + replicationSource.BaseUrl;
        // GetOrAdd can run its factory more than once under contention, but only one Lazy is
        // stored, so only one HttpClient is built per key.
        var lazy = s_dcLazyClients.GetOrAdd(key, _ => new Lazy<HttpClient>(() => CreateHttpClient(vaultName, replicationSource)));
        return lazy.Value;
    }

    private static HttpClient CreateHttpClient(string vaultName, VaultServerConfig.ReplicationSource replicationSource)
    {
        var handler = new HttpClientHandler();

        if (!string.IsNullOrEmpty(replicationSource.ProxyUrl))
        {
            handler.Proxy = new WebProxy(replicationSource.ProxyUrl);
        }

        var settings = RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolConfig.Settings;

        if (settings.UseSslClientCertificate)
        {
            s_pLog.DebugFormat("HttpClientPool: Adding SSL Client Certificate to HttpClient...");
            foreach (var cert in settings.SslClientCertificates)
            {
                handler.ClientCertificates.Add(cert);
            }
        }

        var client = new HttpClient(handler);

        if (replicationSource.DisableKeepAlive)
        {
            client.DefaultRequestHeaders.ConnectionClose = true;
        }

        return client;
    }
}
