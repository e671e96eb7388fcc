namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Search options for annotations. Using the search options, the search can be narrowed down.
  /// For example, the search might be done only within one particular package or only for
  /// annotations of a particular target type (like, object types) or for annotations of a
  /// particular ObjType ("annotation type").
  /// </summary>
  public class AnnotationSearchOptions
  {
    /// <summary>
    /// Each filter flag switches on its matching value below, and a value whose flag is false has
    /// no effect.
    /// </summary>
    public bool filterByAnnotationType { get; set; }
    public bool filterByContainerPackage { get; set; }
    public bool filterByAnnotationTargetType { get; set; }
    public bool filterByTargetItemPackage { get; set; }
    public string annotationTypeId { get; set; }
    public string containerPackageId { get; set; }
    /// <summary>
    /// Only read when filterByAnnotationTargetType is set.
    /// </summary>
    public AnnotationTargetType[] targetTypes { get; set; }
    public string targetItemPackage { get; set; }
  }
}
