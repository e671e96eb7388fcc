/*
 * One qualification grant: the party's type, id and name with the qualification's id, name and
 * display name.
 */
namespace RaltaDor.IceNet.Core.Database;

public struct QualificationEntry
{
    public PartyType PartyType;
    public string PartyId;
    public string PartyName;
    public string QualificationId;
    public string QualificationName;
    public string QualificationDisplayName;
}
