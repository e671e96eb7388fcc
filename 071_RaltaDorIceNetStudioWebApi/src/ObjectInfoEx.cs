/*
 * Summary of one repository object: identity, type names, containing folder, audit and lock
 * stamps, and whether it is a file.
 */
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Extended ObjectInfo class.
  /// </summary>
  public class ObjectInfoEx
  {
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string objTypeId { get; set; }
    public string objTypeName { get; set; }
    public string objTypeDisplayName { get; set; }
    public string folderId { get; set; }
    public string createdBy { get; set; }
    public string createdOn { get; set; }
    public string changedBy { get; set; }
    public string changedOn { get; set; }
    /// <summary>
    /// lockedBy and lockedOn are strings like the other stamps, and nothing in this class requires
    /// both to be set together.
    /// </summary>
    public string lockedBy { get; set; }
    public string lockedOn { get; set; }
    public bool isFile { get; set; }
  }
}
