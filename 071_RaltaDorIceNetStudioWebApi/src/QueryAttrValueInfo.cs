namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure representing one single attribute value query statement.
  /// </summary>
  public class QueryAttrValueInfo
  {
    /// <summary>
    /// Name of the type declaring the attribute to query. This is the name of the type
    /// containing the attribute to query or one of this type's super types.
    /// </summary>
    public string attrDefDeclTypeName { get; set; }
    /// <summary>
    /// The attribute name, resolved against the declaring type named above.
    /// </summary>
    public string attrDefName { get; set; }
    /// <summary>
    /// Type of the query operator that should be applied.
    /// </summary>
    public AttrQueryType queryType { get; set; }
    /// <summary>
    /// Attribute values used in in query. Usually, only one value is needed. However, for certain
    /// kinds of queries, two or even more values can be specified.
    /// </summary>
    public string[] attrValues { get; set; }
  }
}
