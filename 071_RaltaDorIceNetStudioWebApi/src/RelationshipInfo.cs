/*
 * One relationship instance, naming its type and embedding both end objects in full, plus audit
 * stamps.
 */
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a relationship.
  /// </summary>
  public class RelationshipInfo
  {
    public string id { get; set; }
    public string description { get; set; }
    public string relTypeId { get; set; }
    public string relTypeName { get; set; }
    public string relTypeDisplayName { get; set; }
    /// <summary>
    /// Full ObjectInfoEx for each end, so direction follows the From and To sides of the
    /// relationship type.
    /// </summary>
    public ObjectInfoEx objFrom { get; set; }
    public ObjectInfoEx objTo { get; set; }
    public string createdBy { get; set; }
    public string createdOn { get; set; }
    public string changedBy { get; set; }
    public string changedOn { get; set; }
  }
}
