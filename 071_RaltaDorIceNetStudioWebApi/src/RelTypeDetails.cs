using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a relationship type.
  /// </summary>
  public class RelTypeDetails
  {
    /// <summary>
    /// The relationship type together with the definitions of its own attributes.
    /// </summary>
    public RelTypeInfo relTypeInfo { get; set; }
    public RelAttrDefInfo[] relAttrDefsInfo { get; set; }
  }
}
