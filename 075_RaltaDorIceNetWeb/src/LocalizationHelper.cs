namespace RaltaDor.IceNet.Web
{
    /// <summary>
    /// Wraps an optional ILocalizationProvider; a null provider is accepted and makes every lookup
    /// fall back to the default value.
    /// </summary>
    public class LocalizationHelper
    {
        private ILocalizationProvider fProvider;

        /// <summary>Initializes a new instance of the <see cref="LocalizationHelper"/> class.</summary>
        /// <param name="pProvider">the provider used to retrieve localized messages</param>
        public LocalizationHelper(ILocalizationProvider pProvider)
        {
            fProvider = pProvider;
        }

        /// <summary>
        /// Returns the localized text with the given key.
        /// If no localized text has been found, the default value will be returned.
        /// </summary>
        /// <param name="key">the text key to localize</param>
        /// <param name="defaultValue">the default value used if no localized text can be found</param>
        /// <returns>returns the localized text or the default value</returns>
        public string L10nWithDefault(string key, string defaultValue)
        {
            if (fProvider != null)
            {
                // Null and empty results both count as missing here, so an empty translation never
                // hides the default.
                string lText = fProvider.L10n(key);
                if (lText != null && lText.Length > 0) return lText;
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the localized text with the given key.
        /// The text is formatted using the supplied parameters.
        /// If no localized text has been found, the default value will be returned.
        /// </summary>
        /// <param name="key">the text key to localize</param>
        /// <param name="defaultValue">the default value used if no localized text can be found</param>
        /// <param name="aParams">the parameter values used to format the text</param>
        /// <returns>returns the localized text or the default value, formatted using the supplied parameter values</returns>
        public string L10nWithDefault(string key, string defaultValue, params object[] aParams)
        {
            string localized = defaultValue;
            if (fProvider != null)
            {
                string lText = fProvider.L10n(key);
                // Unlike the overload without parameters, an empty localized text is kept here and
                // formats to an empty string instead of falling back to the default.
                if (lText != null) localized = lText;
            }
            // A localized or default text whose placeholders exceed aParams makes string.Format
            // throw a FormatException, e.g. "{1}" with one parameter.
            return string.Format(localized, aParams);
        }
    }
}
