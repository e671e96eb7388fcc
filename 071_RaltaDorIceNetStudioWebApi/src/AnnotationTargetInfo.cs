/*
 * Identifies the item an annotation is attached to by its kind, id and name.
 */
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure representing an annotation target.
  /// </summary>
  public class AnnotationTargetInfo
  {
    /// <summary>
    /// Serialized as an enum name such as ObjType, not as a number.
    /// </summary>
    public AnnotationTargetType targetType { get; set; }
    public string id { get; set; }
    public string name { get; set; }
  }
}
