using RaltaDor.IceNet.CoreImpl.Model;


namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Utilities for the naming of schema elements
    /// </summary>
    public static class SchemaNameUtils
    {
        /// <summary>
        /// Returns true if str conforms to Schema Name rules
        /// Note: empty string is accounted valid
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsGoodName(string str)
        {
            // Per the summary, an empty string counts as a good name. Callers that need a
            // non-empty name must check for that themselves.
            return SchemaNameUtilsImpl.IsGoodName(str);
        }

        /// <summary>
        /// Composes a valid name from a semantic phrase
        /// </summary>
        /// <param name="semanticPhrase"></param>
        /// <returns></returns>
        public static string MakeGoodName(string semanticPhrase)
        {
            // All naming rules live in SchemaNameUtilsImpl. This wrapper adds no checks, so a null
            // or empty phrase is handled there.
            return SchemaNameUtilsImpl.MakeGoodName(semanticPhrase);
        }

    } // end class
} // end namespace
