namespace RaltaDor.IceNet.Client.Studio.WebProxy.Utils
{
    /// <summary>
    /// Assistance methods for processing arbitrary strings.
    /// </summary>
    public static class TextUtils
    {
        /// <summary>
        /// Generated a save html code presentation of markup text.
        /// </summary>
        /// <param name="markupText">Text that should be converted.</param>
        /// <returns>Save html output.</returns>
        public static string  GetSafeMarkdownHtml(string markupText)
        {
            // Delegates to the SDK so rendering rules stay the same across the platform.
            return Sdk.Utils.TextUtils.GetSafeMarkdownHtml(markupText);
        }
       
        /// <summary>
        /// Return a common Acknowledgment text with platform specification.
        /// </summary>
        /// <returns>platform acknowledgements text as string.</returns>
        public static string GetPlatformAcknowledgementsText()
        {
            return RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.GetPlatformAcknowledgementsText();
        }
    }
}
