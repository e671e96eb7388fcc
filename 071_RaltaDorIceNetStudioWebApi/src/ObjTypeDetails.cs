/*
 * Bundles an object type with its super types and its attribute definitions in one response.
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
  /// Structure holding information about an object type.
  /// </summary>
  public class ObjTypeDetails
  {
    public ObjTypeInfo objTypeInfo { get; set; }
    public ObjTypeInfo[] superTypes { get; set; }
    /// <summary>
    /// Each AttrDefInfo carries an objTypeId that ties it back to a type.
    /// </summary>
    public AttrDefInfo[] attrDefsInfo { get; set; }
  }
}
