using System;
using System.IO;

namespace RaltaDor.PowerTools;

/// <summary>
/// Path utilities.
/// </summary>
public static class PathUtils {

  /// <summary>
  /// Combines an arrays of strings into a path.
  /// </summary>
  public static string Combine(string path0, params string[] pathSegments) {
    string aTemp = path0;
    // No segments returns path0 unchanged. A rooted segment discards everything before it, e.g.
    // ("a", "b", @"C:\x") gives @"C:\x".
    foreach (string pathSegment in pathSegments) {
      aTemp = Path.Combine(aTemp, pathSegment);
    }
    return aTemp;
  }

  /// <summary>
  /// Converts special folder string tokens into real paths. E.g. "|ApplicationData|/abc/file.txt" is converted
  /// to "C:/Documents and Settings/[UserName]/Application Data/abc/file.txt" (Windows 9x, ME, 2000 and XP).
  /// If the specified path contains no or unknown special folder tokens the specified path is returned.
  /// </summary>
  /// <param name="path">Path to be converted.</param>
  /// <returns>The converted path.</returns>
  public static string ExpandSpecialFolders ( string path ) {
    // Tokens are matched case-sensitively. A folder that does not exist on this machine makes
    // GetFolderPath return an empty string, so its token is just removed.
    path = path.Replace("|ApplicationData|",       Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
    path = path.Replace("|CommonApplicationData|", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
    path = path.Replace("|LocalApplicationData|",  Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
    path = path.Replace("|ProgramFiles|",          Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
    path = path.Replace("|Desktop|",               Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
    path = path.Replace("|DesktopDirectory|",      Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
    path = path.Replace("|MyDocuments|",           Environment.GetFolderPath(Environment.SpecialFolder.Personal));
    path = path.Replace("|System|",                Environment.GetFolderPath(Environment.SpecialFolder.System));
    // GetTempPath ends with a separator, so "|Temp|/x" produces a doubled separator.
    path = path.Replace("|Temp|",                  Path.GetTempPath());

    return path;
  }

  /// <summary>
  /// Returns an absolute path to a file, directory or link.
  /// </summary>
  /// <remarks>
  /// <para>If the specified path is already absolute it is returned unchanged.</para>
  /// <para>If the specified path is relative it is expanded relative to the base directory
  /// of the application (e.g. location of the EXE file).</para>
  /// </remarks>
  /// <param name="path">An relative or absolute path.</param>
  /// <returns>Returns an absolute path.</returns>
  public static string GetAbsolutePathRelativeToApplication(string path) {
    string temp = path;
    // Resolves against the application base directory, not the current working directory.
    // GetFullPath also collapses "..", e.g. @"..\cfg" with base @"C:\app\bin\" gives
    // @"C:\app\cfg".
    if ( Path.IsPathRooted(temp) == false ) {
      temp = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, temp));
    }
    return temp;
  }
}
