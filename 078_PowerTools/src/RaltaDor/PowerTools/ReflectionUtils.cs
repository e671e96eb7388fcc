/*
 * Returns all types of an assembly; when loading fails, it logs the failure and each loader
 * exception, then throws it wrapped as an internal error.
 */
using System;
using System.Reflection;
using RaltaDor.PowerTools.Logging;

namespace RaltaDor.PowerTools;

/// <summary>
/// Utility methods around .NET reflection.
/// </summary>
public class ReflectionUtils {
  internal static readonly ILogger logger = LoggingUtils.GetLogger("reflection");

  /// <summary>
  /// Gets all types defined in the assembly.
  /// </summary>
  public static Type[] GetTypes(Assembly pAssembly) {
    if (pAssembly == null) {
      throw new ArgumentNullException("pAssembly", "Assembly must not be null.");
    }
    
    Type[] types = null;
    try {
      types = pAssembly.GetTypes();
    } catch (ReflectionTypeLoadException es) {
      var msg = "Error retrieving types from assembly [Name=" + pAssembly.FullName + "]: " + es.Message + " See application log for details.";
      logger.Error(msg, es);
      
      // Entries of LoaderExceptions can be null, so each one is checked before its message is
      // read.
      if (es.LoaderExceptions != null) {
        for (var i = 0; i < es.LoaderExceptions.Length; i++) {
          logger.Error("== LoaderException [" + i + "]: " + (es.LoaderExceptions[i]!=null ? es.LoaderExceptions[i].Message : "(null)"));
        }
      }

      ErrorUtils.ThrowInternalError(es, msg);
    }
    // This line is only reached after a successful load, because ThrowInternalError always throws;
    // so the null start value is never returned.
    return types;
  }
}
