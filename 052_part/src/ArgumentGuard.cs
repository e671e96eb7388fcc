/*
 * Static argument checks run before model operations; each failed check is passed to a ModelErrors
 * method named for the kind of failure rather than returned as a result.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

public class ArgumentGuard
{
    public static void RequireNotNull(string paramName, object pParam)
    {
        if (pParam == null)
            ModelErrors.ThrowNull(null, paramName);
    }

    public static void RequireValidString(string paramName, string paramValue, bool checkNotEmpty)
    {
        if (paramValue == null)
            ModelErrors.ThrowNull(null, paramName);

        if (checkNotEmpty)
        {
            // An empty string is rejected only when checkNotEmpty is set; whitespace-only text
            // passes.
            if (paramValue == "")
                ModelErrors.ThrowEmpty(null, paramName);
        }
    }

    public static void RequireMaxLength(string paramName, string paramValue, int lengthLimit)
    {
        if (paramValue == null)
            ModelErrors.ThrowNull(null, paramName);

        if (paramValue.Length > lengthLimit)
            ModelErrors.ThrowLengthExceeds(null, paramName, lengthLimit);
    }

    public static void RequireValidIdentifier(string paramName, string paramValue)
    {
        if (!SchemaNameUtilsImpl.IsGoodName(paramValue))
            ModelErrors.ThrowNotFloat(null, paramValue);
    }

    /// <summary>
    /// A null value is rejected first; the text must then hold only characters valid in XML 1.0.
    /// </summary>
    public static void RequireInteger(string paramName, string paramValue)
    {
        RequireValidString(paramName, paramValue, false);

        int parsedValue;
        if (!IsValidText(paramValue, out parsedValue))
            ModelErrors.ThrowNotInt16(null, paramName, parsedValue);
    }

    private static bool IsValidText(string text, out int invalidChar)
    {
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // A well-formed surrogate pair is accepted as one unit by moving i past its low half,
            // so only a lone surrogate reaches the test below.
            if (char.IsSurrogatePair(text, i)) { i++; continue; }
            if (c < 0x20 ? c != 0x9 && c != 0xA && c != 0xD : char.IsSurrogate(c) || c > 0xFFFD)
            {
                invalidChar = c;
                return false;
            }
        }
        // A zero result cannot be mistaken for a rejected character, because the character 0
        // itself fails the test above.
        invalidChar = 0;
        return true;
    }
}
