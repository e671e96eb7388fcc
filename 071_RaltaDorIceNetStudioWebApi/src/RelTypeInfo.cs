/*
 * Describes a relationship type as two ends, From and To, each with a role description,
 * cardinality, ordering flag and list of object types.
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
  /// Class holding information about a relationship type.
  /// </summary>
  public class RelTypeInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string displayName { get; set; }
    public string description { get; set; }
    public string packageId { get; set; }
    public string roleDescrFrom { get; set; }
    public string roleDescrTo { get; set; }
    /// <summary>
    /// JSON carries the enum names, such as C0_n or C1, rather than numbers.
    /// </summary>
    public Cardinality cardinalityFrom { get; set; }
    public Cardinality cardinalityTo { get; set; }
    public bool isOrderedFrom { get; set; }
    public bool isOrderedTo { get; set; }
    /// <summary>
    /// Object types listed for the From end; objTypesTo holds those of the To end.
    /// </summary>
    public ObjTypeInfo[] objTypesFrom { get; set; }
    public ObjTypeInfo[] objTypesTo { get; set; }
  }
}
