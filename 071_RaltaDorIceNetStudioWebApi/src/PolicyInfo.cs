namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a policy.
  /// </summary>
  public class PolicyInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    /// <summary>
    /// The class of the policy, carried as a nested object.
    /// </summary>
    public PolicyClassInfo policyClass { get; set; }
  }
}
