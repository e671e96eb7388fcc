using System;
using System.Text;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Defines helper methods for IceNet Input/Output parsing.
    /// </summary>
    public static class SemanticPhraseFormatHelper
    {
        const char kChar_A = 'A';
        const char kChar_Z = 'Z';
        const char kChar_a = 'a';
        const char kChar_z = 'z';

        const char kChar_0 = '0';
        const char kChar_9 = '9';


        /// <summary>
        /// Checks if a given text follows the IceNet Semantic Phrase syntax.
        /// </summary>
        /// <param name="str">Text to verify.</param>
        /// <returns>True if the text checks; false otherwise.</returns>
        public static bool CheckSemanticPhrase(string str)
        {
            if (string.IsNullOrEmpty(str)) return false;

            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                // The first character must be a letter or underscore, so digits and dots are
                // allowed only after it.
                if (i == 0 && !IsValidIdStartChar(c))
                    return false;

                if (!IsValidChar(c))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Normalizes Text to the IceNet Semantic Phrase syntax.
        /// This means replacing invalid chars with '_'.
        /// </summary>
        /// <param name="semanticPhrase">Text to normalize.</param>
        /// <returns>The result of the normalization.</returns>
        public static string NormalizeSemanticPhrase(string semanticPhrase)
        {
            if (semanticPhrase == null)
            {
                throw new ArgumentNullException("semanticPhrase");
            }
            // An empty input becomes "_" so the result always passes CheckSemanticPhrase.
            if (semanticPhrase.Length == 0) { return "_"; } 

            StringBuilder buf = new StringBuilder(semanticPhrase.Length + 1);
            for (int i = 0; i < semanticPhrase.Length; i++)
            {
                char c = semanticPhrase[i];
                // An invalid first character both gets a leading "_" and is itself replaced, so
                // "1a" becomes "_1a" and "-a" becomes "__a".
                if (i == 0 && !IsValidIdStartChar(c))
                    buf.Append("_");

                if (IsValidChar(c))
                    buf.Append(c);
                else
                    buf.Append('_');
            }
            return buf.ToString();
        }


        static bool IsValidIdStartChar(char c)
        {
            if (c == '_') { return true; }
            // Only ASCII letters count; accented and other Unicode letters are treated as invalid.
            if (kChar_A <= c && c <= kChar_Z) { return true; }
            if (kChar_a <= c && c <= kChar_z) { return true; }
            return false;
        }

        static bool IsValidChar(char c)
        {
            if (IsValidIdStartChar(c)) { return true; }
            if (kChar_0 <= c && c <= kChar_9) { return true; }
            if (c == '.') { return true; }
            return false;
        }
    }
}
