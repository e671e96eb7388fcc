/*
 * Describes one find condition: the field it tests, the comparison, case handling and two
 * parameter names.
 */
namespace RaltaDor.IceNet.Core.Database.SqlBridge;

public class SqlBridgeFindConstraint
{
  public SqlBridgeFindFieldType FieldType;
  public string AttrDefDeclTypeName;
  public string AttrDefName;
  public SqlBridgeFindConstraintType ConstraintType;
  public bool IsCaseIgnored;
  public string Parameter0Name;
  public string Parameter1Name;
}
