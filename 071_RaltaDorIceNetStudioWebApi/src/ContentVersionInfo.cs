/*
 * Metadata of one stored version of a file content: version number, file name, vault, audit
 * stamps, and the content's uuid, size and hash.
 */
namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a content version.
  /// </summary>
  public class ContentVersionInfo
  {
    public long version { get; set; }
    public string description { get; set; }
    public string fileName { get; set; }
    public string vaultName { get; set; }
    public string createdBy { get; set; }
    /// <summary>
    /// Timestamps are plain strings here, passed through without date parsing.
    /// </summary>
    public string createdOn { get; set; }
    public string changedBy { get; set; }
    public string changedOn { get; set; }
    public string uuid { get; set; }
    public long size { get; set; }
    public string hash { get; set; }
  }
}
