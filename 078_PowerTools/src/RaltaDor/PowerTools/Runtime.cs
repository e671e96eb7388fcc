/*
 * Two helpers that always throw, wrapping the given exception as the inner exception of an
 * ApplicationException whose message is prefixed with its error category.
 */
using System;

namespace RaltaDor.PowerTools
{
  internal class Runtime
  {
    internal static void ThrowConfigurationError(Exception ex, string details)
    {
      throw new ApplicationException($"Configuration error: {details}", ex);
    }

    internal static void ThrowInternalError(Exception ex, string details)
    {
      throw new ApplicationException($"Internal error: {details}", ex);
    }
  }
}
