/*
 * Converts user-entered text into typed attribute values, checks it against an attribute type's
 * enum list or range spec, reports whether the result differs from a previous value, and copies or
 * compares such values. CheckAndGetAttrValueFromText validates and converts.
 * GetAttrValueFromValidatedText repeats the conversion without validating, for text that was
 * already accepted. Both produce the boxed types that CompareAttrValues checks for: string for
 * Enum and String, long, double, DateTime and bool. The IsInteger, IsDouble and IsDateTime probes
 * decide whether text is parsed directly or handed to RangeValidator's string overloads, which
 * then supply the value.
 */
using System;
using System.Globalization;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Model.AttrRanges;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Model
{
    public sealed class AttrValueUpdateHelper
    {
        #region Public Methods
        /// <summary>
        /// Sets isValid, newValue and isChanged from value according to valueType, and a type
        /// outside the six handled ones leaves all three at false/null. isChanged is raised only
        /// when oldValue is non-null, so a first assignment reports valid but unchanged. oldValue
        /// must be boxed as the exact type of the branch (a long for Integer, not an int), or the
        /// unboxing cast throws InvalidCastException.
        /// </summary>
        public static void CheckAndGetAttrValueFromText(AttrValueType valueType, string rangeSpec, IAttrType pAttrType, object oldValue, string value, out bool isValid, out object newValue, out bool isChanged)
        {
            isValid = false;
            newValue = null;
            isChanged = false;

            if (valueType == AttrValueType.Enum)
            {
                string newStrValue = value;

                // Matching uses string ==, which is ordinal and case-sensitive, so "Red" does not
                // match "red"; rangeSpec plays no part for enums.
                foreach (string enumValue in pAttrType.GetEnumValues())
                {
                    if (enumValue == value)
                        isValid = true;
                }

                if (isValid)
                {
                    newValue = newStrValue;

                    if ((oldValue != null) && (newStrValue != (string)oldValue))
                        isChanged = true;
                }
            }
            else if (valueType == AttrValueType.DateTime)
            {
                DateTime newDateTimeValue;

                // Text that DateTimeUtils.ParseLocal accepts is parsed directly; any other text
                // goes to the string overload of CheckDateTimeValue, which decides validity and
                // produces the value.
                if (IsDateTime(value))
                {
                    newDateTimeValue = DateTimeUtils.ParseLocal(value);

                    if ((rangeSpec == null) || (rangeSpec == string.Empty))
                    	isValid = true;
                    else
                    {
                        string unusedError;
                        DateTimeRangeSpec pRangeSpec = RangeSpecBuilder.BuildDateTimeRangeSpec(rangeSpec);
                        // The validator writes its result back into newDateTimeValue, so the value
                        // kept is the one the range check returns, not necessarily the parsed one.
                        isValid = RangeValidator.CheckDateTimeValue(newDateTimeValue, pRangeSpec, out unusedError, out newDateTimeValue);
                    }

                    // Assigned before isValid is known, so a parseable date that fails the range
                    // check still comes back in newValue alongside isValid false.
                    newValue = newDateTimeValue;
                }
                else 
                {
                    string dummyError;
                    DateTimeRangeSpec pRangeSpec = RangeSpecBuilder.BuildDateTimeRangeSpec(rangeSpec);
                    // Unlike the Integer and Real branches, this path is taken whether or not a
                    // range spec is given.
                    isValid = RangeValidator.CheckDateTimeValue(value, pRangeSpec, out dummyError, out newDateTimeValue);
                }
                
                if (isValid)
                {
                    newValue = newDateTimeValue;

                    // DateTime inequality compares ticks and ignores Kind.
                    if ((oldValue != null) && (newDateTimeValue != (DateTime)oldValue))
                        isChanged = true;
                }
            }
            else if (valueType == AttrValueType.String)
            {
                string newStrValue = value;

                // With no range spec any text is valid, even empty or null; otherwise
                // CheckStringValue decides.
                if ((rangeSpec == null) || (rangeSpec == string.Empty))
                    isValid = true;
                else
                {
                    StringRangeSpec pRangeSpec = RangeSpecBuilder.BuildStringRangeSpec(rangeSpec);
                    isValid = RangeValidator.CheckStringValue(newStrValue, pRangeSpec);
                }

                if (isValid)
                {
                    newValue = newStrValue;

                    if ((oldValue != null) && (newStrValue != (string)oldValue))
                        isChanged = true;
                }
            }
            else if (valueType == AttrValueType.Integer)
            {
                long newIntValue = 0;

                // Example: "42" parses to 42L and, with no range spec, is accepted; "4.2" fails
                // IsInteger and is valid only if a range spec exists and CheckIntValue's string
                // overload accepts it.
                if (IsInteger(value))
                {
                    newIntValue = long.Parse(value, CultureInfo.InvariantCulture);
                    
                    if ((rangeSpec == null) || (rangeSpec == string.Empty))
                    	isValid = true;
                    else
                    {
                        string unusedError;
                        IntegerRangeSpec pRangeSpec = RangeSpecBuilder.BuildIntRangeSpec(rangeSpec);
                        isValid = RangeValidator.CheckIntValue(newIntValue, pRangeSpec, out unusedError, out newIntValue);
                    }

                }
                else if (!string.IsNullOrEmpty(rangeSpec))
                {
                    string dummyError;
                    IntegerRangeSpec pRangeSpec = RangeSpecBuilder.BuildIntRangeSpec(rangeSpec);
                    isValid = RangeValidator.CheckIntValue(value, pRangeSpec, out dummyError, out newIntValue);                   
                }

                if (isValid) 
                {
                    newValue = newIntValue;

                    if ((oldValue != null) && (newIntValue != (long)oldValue))
                    	isChanged = true;
                }
            }
            else if (valueType == AttrValueType.Real)
            {
                double newRealValue = 0;

                if (IsDouble(value))
                {
                    newRealValue = double.Parse(value, CultureInfo.InvariantCulture);

                    if ((rangeSpec == null) || (rangeSpec == string.Empty))
                    	isValid = true;
                    else
                    {
                        string unusedError;
                        RealRangeSpec pRangeSpec = RangeSpecBuilder.BuildRealRangeSpec(rangeSpec);
                        // The constant 1e-9 is passed here and in GetAttrValueFromValidatedText,
                        // so both paths call the validator with the same argument.
                        isValid = RangeValidator.CheckRealValue(newRealValue, 1e-9, pRangeSpec, out unusedError, out newRealValue);
                    }
                } else if (!string.IsNullOrEmpty(rangeSpec))
                {
                    string dummyError;
                    RealRangeSpec pRangeSpec = RangeSpecBuilder.BuildRealRangeSpec(rangeSpec);
                    isValid = RangeValidator.CheckRealValue(value, 1e-9, pRangeSpec, out dummyError, out newRealValue);
                }

                if (isValid)
                {
                    newValue = newRealValue;

                    // Real values use MathUtils.IsEqualRelative with 1e-12 for change detection,
                    // while every other branch compares exactly.
                    if ((oldValue != null) && (!MathUtils.IsEqualRelative(newRealValue, (double)oldValue, 1e-12)))
                        isChanged = true;
                }
            }
            else if (valueType == AttrValueType.Bool)
            {
                // Text other than true or false leaves isValid false.
                bool newBoolValue;

                // bool.TryParse ignores case and surrounding whitespace, so " TRUE " is accepted.
                isValid = bool.TryParse(value, out newBoolValue);

                if (isValid)
                {
                    newValue = newBoolValue;

                    if ((oldValue != null) && (newBoolValue != (bool)oldValue))
                        isChanged = true;
                }
            }
        }

        /// <summary>
        /// Works out the range spec to use, then delegates. A non-empty newRangeSpec takes
        /// priority; null or empty falls back to the attribute type's own RangeSpec.
        /// </summary>
        public static void GetAttrValueFromValidatedText(IAttrDef pAttrDef, string newRangeSpec, object oldValue, string value, out object newValue, out bool isChanged)
        {
            AttrValueType valueType = pAttrDef.AttrType.ValueType;
            var rangeSpec = ((newRangeSpec != null) && (newRangeSpec != string.Empty)) ? newRangeSpec : pAttrDef.AttrType.RangeSpec;
            GetAttrValueFromValidatedText(valueType, rangeSpec, oldValue, value, out newValue, out isChanged);
        }

        /// <summary>
        /// Does no validation of its own: validator results are ignored, and bad text shows up as
        /// parse exceptions (long.Parse, bool.Parse) or as whatever value the validator leaves in
        /// its out parameter. Enum throws ApplicationException, and unhandled types return null and
        /// unchanged.
        /// </summary>
        public static void GetAttrValueFromValidatedText(AttrValueType valueType, string rangeSpec, object oldValue, string value, out object newValue, out bool isChanged)
        {
            isChanged = false;
            newValue = null;

            if (valueType == AttrValueType.Enum)
            {
                throw new ApplicationException("GetAttrValueFromText is not implemented for Enum attribute types");
            }
            else if (valueType == AttrValueType.String)
            {
                var newStrValue = value;

                if ((oldValue != null) && (newStrValue != (string)oldValue))
                    isChanged = true;

                newValue = newStrValue;
            }
            else if (valueType == AttrValueType.Integer)
            {
                long newIntValue;

                // Same split as the validating path: directly parseable numbers are parsed, and
                // other text is resolved by CheckIntValue's string overload.
                if (IsInteger(value))
                {
                    newIntValue = long.Parse(value);
                }
                else
                {
                    string unusedError;
                    var pRangeSpec = RangeSpecBuilder.BuildIntRangeSpec(rangeSpec);
                    RangeValidator.CheckIntValue(value, pRangeSpec, out unusedError, out newIntValue);
                }

                if ((oldValue != null) && (newIntValue != (long)oldValue))
                    isChanged = true;

                newValue = newIntValue;
            }
            else if (valueType == AttrValueType.Real)
            {
                double newRealValue;

                if (IsDouble(value))
                {
                    newRealValue = double.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    string dummyError;
                    var pRangeSpec = RangeSpecBuilder.BuildRealRangeSpec(rangeSpec);
                    RangeValidator.CheckRealValue(value, 1e-9, pRangeSpec, out dummyError, out newRealValue);
                }

                if ((oldValue != null) && (!MathUtils.IsEqualRelative(newRealValue, (double)oldValue, 1e-12)))
                    isChanged = true;

                newValue = newRealValue;
            }
            else if (valueType == AttrValueType.DateTime)
            {
                DateTime newDateTimeValue;

                if (IsDateTime(value))
                {
                    newDateTimeValue = DateTimeUtils.ParseLocal(value);
                }
                else
                {
                    string dummyError;
                    var pRangeSpec = RangeSpecBuilder.BuildDateTimeRangeSpec(rangeSpec);
                    RangeValidator.CheckDateTimeValue(value, pRangeSpec, out dummyError, out newDateTimeValue);
                }

                if ((oldValue != null) && (newDateTimeValue != (DateTime)oldValue))
                    isChanged = true;

                newValue = newDateTimeValue;
            }
            else if (valueType == AttrValueType.Bool)
            {
                // bool.Parse throws FormatException for text other than true or false (any case).
                var newBoolValue = bool.Parse(value);

                if ((oldValue != null) && (newBoolValue != (bool)oldValue))
                    isChanged = true;

                newValue = newBoolValue;
            }
        }

        /// <summary>
        /// Probes by catching exceptions: any failure returns false, including null
        /// (ArgumentNullException) and values beyond the long range (OverflowException). Example:
        /// "123" true, "12.5" false, "9223372036854775808" false.
        /// </summary>
        public static bool IsInteger(string value)
        {
            try
            {
                Int64.Parse(value);
                return true;
            }
            catch 
            {
                return false; 
            }
        }

        public static bool IsDateTime(string value)
        {
            try
            {
                DateTime t = DateTimeUtils.ParseLocal(value);
                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the invariant culture, so "2.5" means two and a half whatever the machine's locale;
        /// null returns false.
        /// </summary>
        public static bool IsDouble(string value)
        {
            try
            {
                Double.Parse(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch 
            { 
                return false; 
            }
        }
        #endregion

        #region AttrValue Propagate Methods
        /// <summary>
        /// Builds one AttrValue per update, in the same order, taking either the new or the old
        /// side of each update together with its matching assignment flag. IsValueAssigned is set
        /// again after construction, so it ends up equal to the chosen flag whatever the
        /// constructor does with that argument. An empty array yields an empty array.
        /// </summary>
        public static AttrValue[] ConvertToAttrValue(AttrValueUpdate[] aUpdates, bool useNewValue)
        {
            AttrValue[] aReturn = new AttrValue[aUpdates.Length];

            for (int i = 0; i < aUpdates.Length; i++)
            {
                aReturn[i] = new AttrValue(aUpdates[i].AttrDef, useNewValue ? aUpdates[i].NewValue : aUpdates[i].OldValue, useNewValue ? aUpdates[i].IsNewValueAssinged : aUpdates[i].IsOldValueAssinged);
                aReturn[i].IsValueAssigned = useNewValue ? aUpdates[i].IsNewValueAssinged : aUpdates[i].IsOldValueAssinged;
            }

            return aReturn;
        }

        /// <summary>
        /// Same as the overload above, for RelAttrValueUpdate arrays producing RelAttrValue.
        /// </summary>
        public static RelAttrValue[] ConvertToAttrValue(RelAttrValueUpdate[] aUpdates, bool useNewValue)
        {
            RelAttrValue[] aReturn = new RelAttrValue[aUpdates.Length];

            for (int i = 0; i < aUpdates.Length; i++)
            {
                aReturn[i] = new RelAttrValue(aUpdates[i].AttrDef, useNewValue ? aUpdates[i].NewValue : aUpdates[i].OldValue, useNewValue ? aUpdates[i].IsNewValueAssinged : aUpdates[i].IsOldValueAssinged);
                aReturn[i].IsValueAssigned = useNewValue ? aUpdates[i].IsNewValueAssinged : aUpdates[i].IsOldValueAssinged;
            }

            return aReturn;
        }

        /// <summary>
        /// Returns CompareTo's negative, zero or positive result after checking that both values
        /// are boxed as the type expected for valueType. Null or mismatched values throw
        /// ApplicationException naming value1 or value2. Example: Integer with 3L and 5L gives a
        /// negative number, but 3 boxed as int fails the long check and throws. Enum and String use
        /// string.CompareTo, which is culture-sensitive.
        /// </summary>
        public static int CompareAttrValues(AttrValueType valueType, object value1, object value2)
        {
            string errorMsg = "CompareAttrValues: [{0}] expected {1}";

            if (valueType == AttrValueType.Bool)
            {
                if (!(value1 is bool)) throw new ApplicationException(string.Format(errorMsg, "value1", "boolean"));
                if (!(value2 is bool)) throw new ApplicationException(string.Format(errorMsg, "value2", "boolean"));

                return ((bool)value1).CompareTo((bool)value2);
            }
            else if (valueType == AttrValueType.DateTime)
            {
                if (!(value1 is DateTime)) throw new ApplicationException(string.Format(errorMsg, "value1", "DateTime"));
                if (!(value2 is DateTime)) throw new ApplicationException(string.Format(errorMsg, "value2", "DateTime"));

                return ((DateTime)value1).CompareTo((DateTime)value2);
            }
            else if (valueType == AttrValueType.Enum)
            {
                if (!(value1 is String)) throw new ApplicationException(string.Format(errorMsg, "value1", "string"));
                if (!(value2 is String)) throw new ApplicationException(string.Format(errorMsg, "value2", "string"));

                return ((String)value1).CompareTo((String)value2);
            }
            else if (valueType == AttrValueType.Integer)
            {
                if (!(value1 is long)) throw new ApplicationException(string.Format(errorMsg, "value1", "integer"));
                if (!(value2 is long)) throw new ApplicationException(string.Format(errorMsg, "value2", "integer"));

                return ((long)value1).CompareTo((long)value2);
            }
            else if (valueType == AttrValueType.Real)
            {
                if (!(value1 is Double)) throw new ApplicationException(string.Format(errorMsg, "value1", "double"));
                if (!(value2 is Double)) throw new ApplicationException(string.Format(errorMsg, "value2", "double"));

                return ((Double)value1).CompareTo((Double)value2);
            }
            else if (valueType == AttrValueType.String)
            {
                if (!(value1 is string)) throw new ApplicationException(string.Format(errorMsg, "value1", "string"));
                if (!(value2 is string)) throw new ApplicationException(string.Format(errorMsg, "value2", "string"));

                return ((string)value1).CompareTo((string)value2);
            }
            else
                throw new ApplicationException("Unhandled AttrValueType");
        }
        #endregion
    }
}
