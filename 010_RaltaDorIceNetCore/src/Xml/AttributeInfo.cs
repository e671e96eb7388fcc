/*
 * One attribute's value as a string, with an assigned flag.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class AttributeInfo
{
  public string DeclaringTypeName;
  public string AttrDefName;
  public bool IsValueAssigned;
  public string Value;

  public AttributeInfo() {}
}
