/*
 * Describes one user, group or role, with its activity state, external id and audit stamps.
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
  /// Structure holding information about a party.
  /// </summary>
  public class PartyInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public PartyType partyType { get; set; }
    public bool isInactive { get; set; }
    public string description { get; set; }
    public string externalId { get; set; }
    /// <summary>
    /// Unlike the string stamps below, a non-nullable DateTime, which Json.NET writes in ISO 8601
    /// form by default.
    /// </summary>
    public DateTime lastActiveOn { get; set; }
    public string createdBy { get; set; }
    public string createdOn { get; set; }
    public string changedBy { get; set; }
    public string changedOn { get; set; }
  }
}
