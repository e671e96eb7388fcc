/*
 * Both helpers always throw an ApplicationException that wraps the given inner exception and
 * prefixes the message with its error category.
 */
using System;

namespace RaltaDor.PowerTools;

internal class ErrorUtils {
  internal static void ThrowConfigurationError(Exception innerException, string message) {
    throw new ApplicationException("Configuration error: " + message, innerException);
  }
  internal static void ThrowInternalError(Exception innerException, string message) {
    throw new ApplicationException("Internal error: " + message, innerException);
  }
}
