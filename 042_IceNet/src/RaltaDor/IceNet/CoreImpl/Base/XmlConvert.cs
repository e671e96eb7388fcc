/*
 * Converts between the model's enum and value types and the plain strings stored in XML documents,
 * using switch statements instead of reflection. Each Md2Xm method writes model to text and each
 * Xm2Md method reads the same text back, so the two string lists in a pair must stay identical for
 * round trips to work. Unknown enum values when writing raise a runtime error, and unknown type,
 * storage or cardinality strings when reading raise an XML error. Attribute values are the
 * exception: failed parses return null instead of throwing, and numbers always use invariant
 * culture so documents read the same on any machine.
 */
using System;
using System.Globalization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Static class provides methods for conversion between MDModel stuff and Xml-Document stuff
    /// Needed to avoid reflection at runtime. 
    /// </summary>
    public static class XmlConvert
    {
        /// <summary>
        /// Conversion from boolean to string value 
        /// </summary>
        /// <param name="value">Input boolean value</param>
        /// <returns>Output text value </returns>
        public static string BoolMd2Xm(bool value)
        {
            // Writes lowercase "true" or "false", which BoolXm2Md reads back.
            return value == false ? "false" : "true";
        }

        /// <summary>
        /// Conversion from string to boolean value 
        /// </summary>
        /// <param name="value">Input text value</param>
        /// <returns>Output boolean value </returns>
        public static bool BoolXm2Md(string value)
        {
            // Matching ignores case, so "TRUE" and "True" both give true; any other text,
            // including null or an empty string, gives false, so this never throws.
            return (string.Compare(value, "true", StringComparison.OrdinalIgnoreCase) == 0);
        }

        //------ Basic Types --------
        public static string AttrValueTypeMd2Xm(AttrValueType attrValueType)
        {
            // The empty initial value is never returned, because every case assigns a name and the
            // default case throws.
            string strAttrValueType = "";
            switch (attrValueType)
            {
                case AttrValueType.String:
                    strAttrValueType = "String"; break;
                case AttrValueType.Enum:
                    strAttrValueType = "Enum"; break;
                case AttrValueType.Bool:
                    strAttrValueType = "Bool"; break;
                case AttrValueType.Integer:
                    strAttrValueType = "Integer"; break;
                case AttrValueType.Real:
                    strAttrValueType = "Real"; break;
                case AttrValueType.DateTime:
                    strAttrValueType = "DateTime"; break;
                default:
                    // An enum value with no case here, such as an integer cast to AttrValueType,
                    // counts as a runtime error, since it comes from the model rather than from a
                    // document.
                    throw ExceptionHelper.CreateRuntimeError1001(null, "XmlConvert.AttrValueTypeMd2Xm mismatch");
            }
            return strAttrValueType;
        }


        public static AttrValueType AttrValueTypeXm2Md(string attrValueType)
        {
            var avt = AttrValueType.String;

            // Matching is ordinal and case-sensitive, so "string", a null string and any unlisted
            // text all reach the default case and throw.
            switch (attrValueType)
            {
                case "String":
                    avt = AttrValueType.String;
                    break;
                case "Enum":
                    avt = AttrValueType.Enum;
                    break;
                case "Bool":
                    avt = AttrValueType.Bool;
                    break;
                case "Integer":
                    avt = AttrValueType.Integer;
                    break;
                case "Real":
                    avt = AttrValueType.Real;
                    break;
                case "DateTime":
                    avt = AttrValueType.DateTime;
                    break;
                default:
                    // The message includes the rejected text in brackets to help locate it in the
                    // document.
                    throw ExceptionHelper.CreateXmlError1400(null, "XmlConvert.AttrValueTypeXm2Md error: invalid attribute value type string [" + attrValueType + "].");
            }
            return avt;
        }

        public static string AttrStorageTypeMd2Xm(AttrStorageType attrStorageType)
        {
            string strAttrStorageType = "";
            switch (attrStorageType)
            {
                case AttrStorageType.Standard:
                    strAttrStorageType = "Standard"; break;
                case AttrStorageType.Bulk:
                    strAttrStorageType = "Bulk"; break;
                case AttrStorageType.Table:
                    strAttrStorageType = "Table"; break;
                default:
                    throw ExceptionHelper.CreateRuntimeError1001(null, "XmlConvert.AttrStorageTypeMd2Xm mismatch");
            }
            return strAttrStorageType;
        }

        public static AttrStorageType AttrStorageTypeXm2Md(string attrStorageType)
        {
            // This default is always overwritten or replaced by the throw below, never returned as
            // a fallback.
            var ast = AttrStorageType.Standard;

            switch (attrStorageType)
            {
                case "Standard":
                    ast = AttrStorageType.Standard;
                    break;
                case "Bulk":
                    ast = AttrStorageType.Bulk;
                    break;
                case "Table":
                    ast = AttrStorageType.Table;
                    break;
                default:
                    throw ExceptionHelper.CreateXmlError1400(null, "XmlConvert.AttrStorageTypeXm2Md error: invalid attribute storage type string [" + attrStorageType + "].");
            }
            return ast;
        }

        public static string CardinalityMd2Xm(Cardinality card)
        {
            // Cardinalities are written in range notation; for example, C0_n becomes "0..n" and C1
            // becomes plain "1".
            string strCard = "";
            switch (card)
            {
                case Cardinality.Aggregation:
                    strCard = "Aggregation"; break;
                case Cardinality.C1:
                    strCard = "1"; break;
                case Cardinality.C0_1:
                    strCard = "0..1"; break;
                case Cardinality.C0_n:
                    strCard = "0..n"; break;
                case Cardinality.C1_n:
                    strCard = "1..n"; break;
                default: throw ExceptionHelper.CreateRuntimeError1001(null, "XmlConvert.CardinalityMd2Xm mismatch");
            }
            return strCard;
        }

        public static Cardinality CardinalityXm2Md(string card)
        {
            var c = Cardinality.C1;

            // These strings must match CardinalityMd2Xm exactly; "0..N" or "1..1" are rejected.
            switch (card)
            {
                case "Aggregation":
                    c = Cardinality.Aggregation;
                    break;
                case "1":
                    c = Cardinality.C1;
                    break;
                case "0..1":
                    c = Cardinality.C0_1;
                    break;
                case "0..n":
                    c = Cardinality.C0_n;
                    break;
                case "1..n":
                    c = Cardinality.C1_n;
                    break;
                default:
                    throw ExceptionHelper.CreateXmlError1400(null, "XmlConvert.CardinalityXm2Md error: invalid cardinality string [" + card + "].");
            }
            return c;
        }


        /// <summary>
        /// Converts an attribute value (AttrValue) to its XML text representation
        /// </summary>
        /// <param name="attrValueType">Datatype of the value</param>
        /// <param name="attrValue">Attribute value to convert</param>
        /// <returns>XML text representation of the value</returns>
        public static string AttrValueMd2Xm(AttrValueType attrValueType, object attrValue)
        {
            // The casts below unbox exactly: Integer needs a boxed long and Real a boxed double,
            // so a boxed int throws InvalidCastException.
            string strAttrValue = "";
            switch (attrValueType)
            {
                case AttrValueType.String:
                    strAttrValue = (string)attrValue; break;
                case AttrValueType.Enum:
                    strAttrValue = (string)attrValue; break;
                case AttrValueType.Bool:
                    strAttrValue = BoolMd2Xm((bool)attrValue); break;
                case AttrValueType.Integer:
                    // Invariant culture keeps the output free of local formats; 1234567L becomes
                    // "1234567" and -42L becomes "-42".
                    strAttrValue = ((long)attrValue).ToString(CultureInfo.InvariantCulture.NumberFormat); break;
                case AttrValueType.Real:
                    // With invariant culture 2.5 is written "2.5", never "2,5", so AttrValueXm2Md
                    // can parse it back on any machine.
                    strAttrValue = ((double)attrValue).ToString(CultureInfo.InvariantCulture.NumberFormat); break;
                case AttrValueType.DateTime:
                    strAttrValue = DateTimeExtensions.ToUtcString((DateTime)attrValue); break;
                default:
                    throw ExceptionHelper.CreateRuntimeError1001(null, "XmlConvert.AttrValueMd2Xm mismatch");
            }
            return strAttrValue;
        }

        /// <summary>
        /// Parses the XML text representation of an attribute value
        /// </summary>
        /// <param name="attrValueType">Datatype of the value</param>
        /// <param name="attrValue">Attribute value to parse</param>
        /// <returns>Parsed value, or null if it could not be parsed</returns>
        public static object AttrValueXm2Md(AttrValueType attrValueType, string attrValue)
        {
            // Stays null only when a numeric or date parse fails or a Real value is rejected;
            // every other case assigns a value.
            object retValue = null;

            switch (attrValueType)
            {
                case AttrValueType.String:
                    // String and Enum text is passed through unchanged; enum text is not checked
                    // against any list of allowed members.
                    retValue = attrValue; break;
                case AttrValueType.Enum:
                    retValue = attrValue; break;
                case AttrValueType.Bool:
                    // Bool parsing cannot fail; any text other than "true" in some casing becomes
                    // false instead of null.
                    retValue = BoolXm2Md(attrValue); break;
                case AttrValueType.Integer:
                    long lngTemp;
                    // On failure the empty long? boxes to null, so the caller receives null rather
                    // than 0. NumberStyles.Integer allows surrounding whitespace and a leading
                    // sign: " -7 " gives -7L, while "1,000" or "12a" give null.
                    retValue = (long.TryParse(attrValue, NumberStyles.Integer,
                        CultureInfo.InvariantCulture.NumberFormat, out lngTemp) ? lngTemp : new long?()); break;
                case AttrValueType.Real:
                    double dblTemp;
                    // NumberStyles.Float adds a decimal point and exponent, so "1.5e3" gives
                    // 1500.0; thousands separators are not allowed.
                    retValue = (double.TryParse(attrValue, NumberStyles.Float,
                        CultureInfo.InvariantCulture.NumberFormat, out dblTemp) ? dblTemp : new double?());
                    // "NaN" and "Infinity" parse successfully under invariant culture, so they are
                    // turned into null here. After a failed parse dblTemp is 0, so this check
                    // leaves the null from a failure unchanged.
                    if (double.IsNaN(dblTemp) || double.IsNegativeInfinity(dblTemp) || double.IsPositiveInfinity(dblTemp)) retValue = null;
                    break;
                case AttrValueType.DateTime:
                    DateTime dtTemp;
                    // Text that TryParseUtcString rejects becomes null, in the same way as the
                    // numeric cases.
                    retValue = (DateTimeExtensions.TryParseUtcString(attrValue, out dtTemp) ? dtTemp : new DateTime?()); break;

                default:
                    throw ExceptionHelper.CreateRuntimeError1001(null, "XmlConvert.AttrValueMd2Xm: Parameter attrValueType mismatch");
            }
            return retValue;
        }
    }
}
