using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding info about an object.
  /// </summary>
  public class ObjectDetail
  {
    /// <summary>
    /// Core object data, with the attribute values kept apart.
    /// </summary>
    public ObjectInfoEx objInfo { get; set; }
    public AttrValueInfo[] attrValues { get; set; }
  }
}
