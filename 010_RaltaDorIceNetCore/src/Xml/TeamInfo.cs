/*
 * Adds member names, which start as an empty list, unlike the inherited lists that start null.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Xml;

public abstract class TeamInfo : PartyInfo
{
  public List<string> MemberNames = new();

  protected TeamInfo() {}
}
