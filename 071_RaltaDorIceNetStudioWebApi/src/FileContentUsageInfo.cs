using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a usage of a file content. A file content is usually
  /// referenced by a file object for which a file content usage info is created.
  /// </summary>
  public class FileContentUsageInfo
  {
    /// <summary>
    /// The file object that references the content.
    /// </summary>
    public ObjectInfoEx file { get; set; }
    /// <summary>
    /// The version of that file which points at the content.
    /// </summary>
    public ContentVersionInfo version { get; set; }
  }
}
