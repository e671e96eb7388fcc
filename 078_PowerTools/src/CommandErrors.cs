/*
 * Wraps a caught exception in an ApplicationException whose message carries a category prefix.
 */
using System;


class CommandErrors
{
    /// <summary>
    /// Always throws and never returns normally.
    /// </summary>
    internal static void ThrowConfigError(Exception inner, string message)
    {
        throw new ApplicationException("Configuration error: " + message, inner);
    }

    internal static void ThrowInternalError(Exception inner, string message)
    {
        throw new ApplicationException("Internal error: " + message, inner);
    }
}
