namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Class representing a query. This class allows to execute simple queries.
  /// </summary>
  public class QueryInfo
  {
    /// <summary>
    /// The name of that object type covered by the query. Queries are limited to a single data type.
    /// </summary>
    public string objTypeName { get; set; }
    /// <summary>
    /// Query statement for object name attribute. If null, no query for object name will be done.
    /// </summary>
    public QueryAttrValueInfo objName { get; set; }
    /// <summary>
    /// Query statement for object description attribute. If null, no query for object description
    /// will be done.
    /// </summary>
    public QueryAttrValueInfo objDescription { get; set; }
    /// <summary>
    /// Query statements for other attributes besides object name and description.
    /// </summary>
    public QueryAttrValueInfo[] attrQueries { get; set; }
  }
}
