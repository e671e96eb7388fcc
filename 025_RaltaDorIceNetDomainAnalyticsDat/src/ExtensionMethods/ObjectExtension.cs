/*
 * Adjusts a value before it is written to SQL: the UTC minimum date becomes DBNull, and strings
 * longer than 256 characters are cut.
 */
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class ObjectExtension
    {
        public static object ToSqlValue(this object obj)
        {
            if (obj is DateTime)
            {
                if ((DateTime)obj == DateTimeUtils.MinValueUtc)
                {
                    return DBNull.Value;
                }
            }
            else if (obj is string)
            {
                var str = (string)obj;
                if (str.Length > 256)
                {
                    // A 300-character string keeps its first 256 characters.
                    return str.Substring(0, 256);
                }
            }
            // Other types, and null, pass through unchanged.
            return obj;
        }
    }
}
