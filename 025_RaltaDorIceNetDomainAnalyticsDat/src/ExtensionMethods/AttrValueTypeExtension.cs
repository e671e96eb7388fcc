/*
 * Maps an attribute value type to the .NET type of a table column: Integer to long, Bool to bool,
 * Real to double and DateTime to DateTime.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class AttrValueTypeExtension
    {
        public static Type ToType(this AttrValueType col)
        {
            if (col == AttrValueType.Integer)
            {
                return typeof(long);
            }
            else if (col == AttrValueType.Bool)
            {
                return typeof(bool);
            }
            else if (col == AttrValueType.Real)
            {
                return typeof(double);
            }
            else if (col == AttrValueType.DateTime)
            {
                return typeof(DateTime);
            }
            // Every other value type falls back to string.
            return typeof(string);
        }
    }
}
