/*
 * Creates a fresh vault key pair and returns it as the bytes of an in-memory zip archive. The
 * private key and the public key derived from it are ASCII-encoded and written as two entries
 * named after the vault. GeneratePrivateKey and GetPublicKey only pass calls through to
 * IceNetVaultProtocol.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using RaltaDor.IceNet.Domain.VaultServer;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Utils;

public static class VaultKeysGenerator
{
    public static string GeneratePrivateKey()
    {
        return IceNetVaultProtocol.CreatePrivateKey(true);
    }

    public static string GetPublicKey(string privateKeyXml)
    {
        return IceNetVaultProtocol.GetPublicKey(privateKeyXml);
    }
    
    public static byte[] GenerateZippedKeys(string vaultName)
    {
        var privateKey = IceNetVaultProtocol.CreatePrivateKey(true);
        var privateKeyBytes = Encoding.ASCII.GetBytes(privateKey);
        // The public key comes from the same private key, so the two entries are a matching pair.
        var publicKey = IceNetVaultProtocol.GetPublicKey(privateKey);
        var publicKeyBytes = Encoding.ASCII.GetBytes(publicKey);

        byte[] zippedBytes;
        using (var ms = new MemoryStream())
        {
            using (var s = ZipUtils.CreateCompatibleZipOutputStream(ms))
            {
                var entry = new ZipEntry(vaultName + "_AppServer.rsa");
                entry.DateTime = DateTime.Now;
                // Size is set before PutNextEntry so the entry header carries the length, which
                // must equal the bytes written.
                entry.Size = privateKeyBytes.Length;
                s.PutNextEntry(entry);
                s.Write(privateKeyBytes, 0, privateKeyBytes.Length);

                s.CloseEntry();

                var pubEntry = new ZipEntry(vaultName + "_VaultServer.rsapub");
                pubEntry.DateTime = DateTime.Now;
                pubEntry.Size = publicKeyBytes.Length;
                s.PutNextEntry(pubEntry);
                s.Write(publicKeyBytes, 0, publicKeyBytes.Length);
                s.CloseEntry();
                s.Finish();
            }
            // This runs after the zip stream's disposal has closed ms, but MemoryStream.ToArray
            // still returns the written contents.
            zippedBytes = ms.ToArray();
        }

        return zippedBytes;
    }
}
