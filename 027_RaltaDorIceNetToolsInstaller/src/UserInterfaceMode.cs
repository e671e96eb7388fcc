/*
 * Lists three installer user interface modes: Custom, Simple, Integrated.
 */
namespace RaltaDor.IceNet.Tools.Installer
{
  public enum UserInterfaceMode
  {
    Custom, Simple, Integrated
  }
}
