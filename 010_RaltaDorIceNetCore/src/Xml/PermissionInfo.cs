namespace RaltaDor.IceNet.Core.Xml;

/// <summary>
/// Plain public fields with no behaviour. Score is 0 when it is never set.
/// </summary>
public class PermissionInfo
{
    public string PartyName;
    public int Score;
}

public class QualificationInfo
{
    public string PartyName;
    public string QualificationName;
}
