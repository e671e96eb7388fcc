/*
 * Downloads the content at a URL into a temporary file, blocking on the HTTP calls, then hashes
 * that file with ComputeSha1Hash and returns the ConvertToHexString text. HTTP request failures
 * and all other failures are rethrown as ApplicationException with different messages, and the
 * temporary file is deleted on every path.
 */
using System;
using System.IO;
using System.Net.Http;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Tools.AdminCmd.Vault
{
    internal class VaultSha1Generator
    {
        /// <summary>
        /// One static HttpClient is reused by every call.
        /// </summary>
        private static readonly HttpClient s_pHttpClient = new HttpClient();

        internal static string GetSha1Hash(string url)
        {
            string sha1 = null;
            string tempFile = null;

            try
            {
                tempFile = Path.GetTempFileName();

                using (var fs = File.Create(tempFile))
                {
                    var response = s_pHttpClient.GetAsync(url).GetAwaiter().GetResult();
                    // A non-success status throws HttpRequestException, which the first catch
                    // reports as a download error.
                    response.EnsureSuccessStatusCode();
                    using (var stream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                    {
                        stream.Copy(fs, new byte[65536]);
                    }
                }
                using (var fs = File.OpenRead(tempFile))
                {
                    sha1 = fs.ComputeSha1Hash().ConvertToHexString();
                }
            }
            catch (HttpRequestException e)
            {
                throw new ApplicationException("Error downloading file content from vault: " + e.Message, e);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error retrieving file content hash value: " + e.Message, e);
            }
            finally
            {
                try
                {
                    if (!string.IsNullOrEmpty(tempFile))
                        File.Delete(tempFile);
                }
                catch (Exception e)
                {
                    // A failed delete is swallowed so that it neither replaces the returned hash
                    // nor hides an exception already on its way out.
                    e.Touch();
                }
            }
            return sha1;
        }
    }
}
