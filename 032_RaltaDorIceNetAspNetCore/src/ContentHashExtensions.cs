namespace RaltaDor.IceNet.AspNetCore
{
    internal static class ContentHashExtensions
    {
        /// <summary>
        /// A hash over the items in order, so two arrays with the same names give the same value.
        /// </summary>
        internal static int GetContentHash(this string[] items)
        {
            int hash = 17;
            foreach (string item in items)
                hash = unchecked(hash * 31 + (item == null ? 0 : item.GetHashCode()));
            return hash;
        }
    }
}
