/*
 * Package properties whose members are all marked Required for data-annotation validation.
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
  /// Provides the properties of a package.
  /// </summary>
  public class PackageInfo
  {
    [Required]
    public string id { get; set; }
    [Required]
    public string name { get; set; }
    [Required]
    public string displayName { get; set; }
    /// <summary>
    /// AllowEmptyStrings lets description be empty but not null, while the other Required strings
    /// reject empty and whitespace-only values as well.
    /// </summary>
    [Required(AllowEmptyStrings = true)]
    public string description { get; set; }
    [Required]
    public string version { get; set; }
  }
}
