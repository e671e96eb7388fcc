/*
 * One named configuration setting of a vault, with its name and value both carried as strings.
 */
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Class representing vault-specific configuration parameter.
  /// </summary>
  public class VaultParameter
  {
    public string name { get; set; }
    public string value { get; set; }
  }
}
