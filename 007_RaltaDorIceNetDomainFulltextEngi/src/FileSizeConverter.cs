using System;
using System.Globalization;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine
{
    /// <summary>
    /// Reads a file size of the configuration: a number of bytes, optionally followed by a unit
    /// B, KB, MB or GB (binary multiples, case-insensitive, blanks allowed), e.g. "134217728",
    /// "128MB" or "64 KB".
    /// </summary>
    public static class FileSizeConverter
    {
        public static long Parse(string s)
        {
            string text = s.Trim().ToUpperInvariant();
            long factor = 1;
            foreach (var unit in new[] { Tuple.Create("GB", 1L << 30), Tuple.Create("MB", 1L << 20), Tuple.Create("KB", 1L << 10), Tuple.Create("B", 1L) })
            {
                if (text.EndsWith(unit.Item1, StringComparison.Ordinal))
                {
                    factor = unit.Item2;
                    text = text.Substring(0, text.Length - unit.Item1.Length).TrimEnd();
                    break;
                }
            }
            return checked(long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture) * factor);
        }
    }
}
