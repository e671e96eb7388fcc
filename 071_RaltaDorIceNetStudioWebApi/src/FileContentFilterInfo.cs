/*
 * Filter for file-content searches that pairs each criterion value with a bool flag marking
 * whether that criterion is used.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure that is used when searching for file contents.
  /// </summary>
  public class FileContentFilterInfo
  {
    public bool filterOlderThan { get; set; }
    /// <summary>
    /// DateTime is a value type and cannot be null, so the flag above is what tells an unset date
    /// from a real one.
    /// </summary>
    public DateTime olderThan { get; set; }
    public bool filterNewerThan { get; set; }
    public DateTime newerThan { get; set; }
    public bool filterHashEquals { get; set; }
    public string hashEquals { get; set; }
    public bool filterHashStartsWith { get; set; }
    public string hashStartsWith { get; set; }
    /// <summary>
    /// The only flag here that has no value of its own.
    /// </summary>
    public bool filterUnreferenced { get; set; }
    public bool filterUuidGreaterThan { get; set; }
    public string uuidGreaterThan { get; set; }
    public bool filterUuidUuidStartsWith { get; set; }
    public string uuidStartsWith { get; set; }
  }
}
