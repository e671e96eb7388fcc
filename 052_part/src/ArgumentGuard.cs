using RaltaDor.IceNet.Core.Model;

public class ArgumentGuard
{
    /// <summary>
    /// Throws through ModelErrors when the argument is null; any other value passes.
    /// </summary>
    public static void RequireNotNull(string paramName, object pParam)
    {
        if (pParam == null)
            ModelErrors.ThrowNull(null, paramName);
    }

    /// <summary>
    /// Null always fails; the empty string fails only when checkNotEmpty is true, and
    /// whitespace-only text passes.
    /// </summary>
    public static void RequireValidString(string paramName, string paramValue, bool checkNotEmpty)
    {
        if (paramValue == null)
            ModelErrors.ThrowNull(null, paramName);

        if (checkNotEmpty)
        {
            if (paramValue == "")
                ModelErrors.ThrowEmpty(null, paramName);
        }
    }

    /// <summary>
    /// Null fails before the length check, so the limit is only compared on real strings.
    /// </summary>
    public static void RequireMaxLength(string paramName, string paramValue, int lengthLimit)
    {
        if (paramValue == null)
            ModelErrors.ThrowNull(null, paramName);

        if (paramValue.Length > lengthLimit)
            ModelErrors.ThrowLengthExceeds(null, paramName, lengthLimit);
    }

    public static void RequireValidIdentifier(string paramName, string paramValue)
    {
        if (!StringHelper.IsFloat(paramValue))
            ModelErrors.ThrowNotFloat(null, paramValue);
    }

    /// <summary>
    /// A null value is rejected first; an empty value then has to pass the integer parse.
    /// </summary>
    public static void RequireInteger(string paramName, string paramValue)
    {
        RequireValidString(paramName, paramValue, false);

        int parsedValue;
        if (!IntHelper.TryParse(paramValue, out parsedValue))
            ModelErrors.ThrowNotInt16(null, paramName, parsedValue);
    }
}
