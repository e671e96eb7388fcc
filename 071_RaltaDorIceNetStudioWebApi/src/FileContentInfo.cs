/*
 * Inventory entry for one stored file content, keyed by uuid, with its vault, size, hash and
 * creation and change stamps.
 */
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a file content.
  /// </summary>
  public class FileContentInfo
  {
    public string uuid { get; set; }
    public string vaultName { get; set; }
    /// <summary>
    /// A long, so sizes beyond the Int32 range still fit.
    /// </summary>
    public long size { get; set; }
    public string hash { get; set; }
    public string createdBy { get; set; }
    public string createdOn { get; set; }
    public string changedBy { get; set; }
    public string changedOn { get; set; }
  }
}
