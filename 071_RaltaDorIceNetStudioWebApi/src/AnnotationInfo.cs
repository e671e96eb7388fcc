/*
 * Serializable record of one annotation that flattens its object type and its package into
 * separate id, name and display-name strings.
 */
namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Class representing an annotation.
  /// </summary>
  public class AnnotationInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string objTypeId { get; set; }
    public string objTypeName { get; set; }
    public string objTypeDisplayName { get; set; }
    /// <summary>
    /// Nested object; its targetType serializes by name.
    /// </summary>
    public AnnotationTargetInfo target { get; set; }
    public string packageId { get; set; }
    public string packageName { get; set; }
    public string packageDisplayName { get; set; }
  }
}
