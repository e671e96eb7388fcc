/*
 * Describes a field that a find returns or sorts on, and a named value for a find constraint's
 * parameter.
 */
namespace RaltaDor.IceNet.Core.Database.SqlBridge;

public class SqlBridgeFindField
{
  public string Name;
  public SqlBridgeFindFieldType FieldType;
  public string AttrDefDeclTypeName;
  public string AttrDefName;
  public SortOrder SortOrder;
  /// <summary>
  /// Starts at -1 rather than 0, so a field without a set priority differs from one set to 0.
  /// </summary>
  public int SortPriority = -1;
}

public class SqlBridgeFindConstraintValue {
  public string Name;
  public object Value;

  public SqlBridgeFindConstraintValue() {}

  public SqlBridgeFindConstraintValue(string name, object value)
  {
    Name = name;
    Value = value;
  }
}
