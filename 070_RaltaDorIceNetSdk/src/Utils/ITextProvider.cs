using System.Collections.Generic;
using System.Globalization;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Custom source of configuration texts; null from GetText lets other sources answer.
    /// </summary>
    public interface ITextProvider
    {
        string GetText(string component, string key, CultureInfo culture);
        IDictionary<string, string> GetAllTexts(string component, CultureInfo culture);
    }
}
