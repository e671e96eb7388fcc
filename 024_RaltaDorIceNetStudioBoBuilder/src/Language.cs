namespace RaltaDor.IceNet.Studio.BoBuilder
{
  /// <summary>
  /// Target language of the generated business objects (BO builder config attribute Language, C# when missing).
  /// </summary>
  public enum Language
  {
    CSharp,
    Java
  }
}
