namespace RaltaDor.IceNet.AspNetCore
{
    /// <summary>
    /// Argument checks of the authorization cache: a failed check throws an ArgumentException
    /// naming the parameter.
    /// </summary>
    internal static class OrePrecondition
    {
        internal static void NotNull(object value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }

        internal static void ValidString(string value, string name)
        {
            // A null string fails here too, with ArgumentException rather than
            // ArgumentNullException; a whitespace-only string passes.
            if (string.IsNullOrEmpty(value)) throw new ArgumentException("Value must not be empty.", name);
        }

        internal static void ArrayContentNotEmpty(string[] value, string name)
        {
            // A null array, an empty array and a null or empty item all fail with the same
            // message.
            if (value == null || value.Length == 0 || Array.Exists(value, string.IsNullOrEmpty)) throw new ArgumentException("Array and its items must not be empty.", name);
        }
    }

    internal class OreException : ApplicationException
    {
        internal OreException(string message) : base(message)
        {
        }
    }
}
