namespace RaltaDor.IceNet.Core.Xml;

/// <summary>
/// Fields are only assigned from outside, such as by deserialization, so warning 0649 is silenced
/// for them.
/// </summary>
public class MainTypeAnalysisKey
{
  #pragma warning disable 0649
  public string packageName;
  public string mainTypeName;
  #pragma warning restore 0649
}
