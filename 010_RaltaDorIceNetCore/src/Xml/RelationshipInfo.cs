/*
 * Relationship data linking two object ids; both positions start at -1 so an unset position
 * differs from 0.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Xml;

public class RelationshipInfo : DataItemInfo
{
  public string Id;
  public string Description;
  public string TypeName;
  public string ObjectFromId;
  public string ObjectToId;
  public List<AttributeInfo> Attributes;

  public int ObjectFromPosition = -1;
  public int ObjectToPosition = -1;

  public RelationshipInfo() {}
}
