/*
 * Converts attribute values between their model form and the text shown and typed in the web UI.
 * Rendering formats each value by its attribute type. GetSymbol then replaces that text when the
 * type's range spec maps the value to a symbol. Parsing optionally turns commas into dots for Real
 * values, then passes the text to AttrValueUpdateHelper.CheckAndGetAttrValueFromText together with
 * the type, its range spec and a fallback value. The old-value parse overloads render the old
 * value and compare it with the input first, so unchanged UI text hands back the stored value. The
 * AttrValue and RelAttrValue overloads are identical apart from their parameter type.
 */
using System;
using System.Globalization;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Model.AttrRanges;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// This Implementation of <see cref="IGuiAttrValueParsingHelper"/> is used as default in WUI in ice.NET.
    /// </summary>
    public class GuiAttrValueParsingHelper: IGuiAttrValueParsingHelper
    {
        /// <summary>
        /// Set once by the constructor. When true, Real input may use a comma as the decimal
        /// separator.
        /// </summary>
        private bool gAcceptComma = false;

        /// <summary>
        /// acceptCommaAsFloatingPoint only affects Real attributes, and only in the three
        /// ParseValueUI2Model overloads.
        /// </summary>
        public GuiAttrValueParsingHelper(bool acceptCommaAsFloatingPoint)
        {             
            gAcceptComma = acceptCommaAsFloatingPoint;                            
        }

        #region IGuiAttrValueParsingHelper Members

        /// <summary>
        /// Returns the attribute type's unit of measure exactly as stored, with no formatting or
        /// translation.
        /// </summary>
        public string RenderUnitModel2UI(IAttrDef pAttrDef)
        {
            return pAttrDef.AttrType.Uom;
        }

        public string RenderUnitModel2UI(IRelAttrDef pAttrDef)
        {
            return pAttrDef.AttrType.Uom;
        }

        /// <summary>
        /// Returns the raw range spec text. GetSymbol parses this same text into a typed range
        /// spec.
        /// </summary>
        public string RenderRangeModel2UI(IAttrDef pAttrDef)
        {
           
            return pAttrDef.AttrType.RangeSpec;
        }

        public string RenderRangeModel2UI(IRelAttrDef pAttrDef)
        {
            return pAttrDef.AttrType.RangeSpec;
        }

        /// <summary>
        /// Produces the display text for a value. It is empty when nothing is assigned; otherwise
        /// it is formatted by the attribute's value type and replaced entirely by a range symbol if
        /// GetSymbol finds one.
        /// </summary>
        public string RenderValueModel2UI(AttrValue sAttrValue)
        {
            if (sAttrValue.IsValueAssigned)
            {
                string sRetval = "";
                if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
                {
                    // DateTime values go through DateTimeUtils.RenderLocal. The parse overloads
                    // compare user input against this same text to detect an untouched field.
                    sRetval = DateTimeUtils.RenderLocal((DateTime)sAttrValue.Value);
                }
                else if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Real)
                {
                    // Invariant culture makes the decimal separator a dot whatever the server
                    // culture, e.g. 3.5 renders as "3.5". This matches the comma-to-dot step
                    // applied when parsing.
                    sRetval = ((double)sAttrValue.Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
                }
                else if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Bool)
                {
                    // Booleans are shown as the SDK's Yes/No texts rather than True/False.
                    sRetval = ((bool)sAttrValue.Value) ? RaltaDor.IceNet.Sdk.IceNetTexts.Yes : RaltaDor.IceNet.Sdk.IceNetTexts.No;
                }
                else if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Enum)
                {
                    // Enum values are stored as strings and rendered through
                    // ModelUtils.GetEnumDisplayValue.
                    sRetval = ModelUtils.GetEnumDisplayValue(sAttrValue.AttrDef.AttrType, (string)sAttrValue.Value);
                }
                else
                {
                    sRetval = sAttrValue.Value.ToString();
                }

                // A non-empty symbol wins over the formatted text, so a value that the range spec
                // maps to a symbol is shown only as that symbol.
                String sSymbol = GetSymbol(sAttrValue.AttrDef.AttrType, sAttrValue.Value);
                if (!String.IsNullOrEmpty(sSymbol))
                {
                    sRetval = sSymbol;
                }

                return sRetval;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same rendering as the AttrValue overload, for relation attribute values.
        /// </summary>
        public string RenderValueModel2UI(RelAttrValue sAttrValue)
        {
            if (sAttrValue.IsValueAssigned)
            {
                string sRetval = "";
                if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
                {
                    sRetval = DateTimeUtils.RenderLocal((DateTime)sAttrValue.Value);
                }
                else if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Real)
                {
                    sRetval = ((double)sAttrValue.Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
                }
                else if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Bool)
                {
                    sRetval = ((bool)sAttrValue.Value) ? RaltaDor.IceNet.Sdk.IceNetTexts.Yes : RaltaDor.IceNet.Sdk.IceNetTexts.No;
                }
                else if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Enum)
                {
                    sRetval = ModelUtils.GetEnumDisplayValue(sAttrValue.AttrDef.AttrType, (string)sAttrValue.Value);
                }
                else
                {
                    sRetval = sAttrValue.Value.ToString();
                }

                String sSymbol = GetSymbol(sAttrValue.AttrDef.AttrType, sAttrValue.Value);
                if (!String.IsNullOrEmpty(sSymbol))
                {
                    sRetval = sSymbol;
                }

                return sRetval;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Looks up the symbol that the type's range spec assigns to a value, or returns an empty
        /// string. Only Integer, Real and DateTime types with a non-empty range spec are checked,
        /// and the spec is parsed again on each call. attrValue is unboxed to long, double or
        /// DateTime, so it must hold exactly that type or the cast throws InvalidCastException.
        /// Only the symbol output of the RangeValidator checks is used; their value outputs are
        /// discarded.
        /// </summary>
        public string GetSymbol(IAttrType pAttrType, object attrValue)
        {
            string sRetval = "";
            // wir behandeln hier nur bestimmte Range-Specs, die verschiedene Werte auf dasselbe Symbol mappen.
            if (pAttrType.ValueType == AttrValueType.Integer || pAttrType.ValueType == AttrValueType.Real || pAttrType.ValueType == AttrValueType.DateTime)
            {
                if (pAttrType.RangeSpec != "")
                {
                    if (pAttrType.ValueType == AttrValueType.Integer)
                    {
                        IntegerRangeSpec sRangeSpec = RangeSpecBuilder.BuildIntRangeSpec(pAttrType.RangeSpec);
                        long outValue;
                        string symbol;
                        RangeValidator.CheckIntValue((long)attrValue, sRangeSpec, out symbol, out outValue);
                        if (symbol != "")
                        {
                            sRetval = symbol;
                        }
                    }
                    else if (pAttrType.ValueType == AttrValueType.Real)
                    {
                        RealRangeSpec sRangeSpec = RangeSpecBuilder.BuildRealRangeSpec(pAttrType.RangeSpec);
                        double dummyDouble;
                        string symbol;
                        RangeValidator.CheckRealValue((double)attrValue, 1e-09, sRangeSpec, out symbol, out dummyDouble);
                        if (symbol != "")
                        {
                            sRetval = symbol;
                        }
                    }
                    else if (pAttrType.ValueType == AttrValueType.DateTime)
                    {
                        DateTimeRangeSpec sRangeSpec = RangeSpecBuilder.BuildDateTimeRangeSpec(pAttrType.RangeSpec);
                        DateTime dummyDateTime;
                        string symbol;
                        RangeValidator.CheckDateTimeValue((DateTime)attrValue, sRangeSpec, out symbol, out dummyDateTime);
                        if (symbol != "")
                        {
                            sRetval = symbol;
                        }
                    }
                }
            }
            return sRetval;
        }

        /// <summary>
        /// Parses input for a definition that has no existing value. The type's default from
        /// ModelUtils.GetDefaultValue is passed as the fallback. The helper's error and change
        /// flags are discarded, so the caller gets only the resulting object.
        /// </summary>
        public object ParseValueUI2Model(IAttrDef pAttrDef, string newValueString)
        {
            object outValue = null;
            bool bError;

            string precheckedNewValueString = newValueString;
            // check floating point symbol
            if (pAttrDef.AttrType.ValueType == AttrValueType.Real && gAcceptComma)
            {
                // Only Real input is rewritten, e.g. "3,5" becomes "3.5" so it parses with a dot
                // as the decimal separator.
                precheckedNewValueString = newValueString.Replace(',', '.');
            }

            // konstruiiere einen default wert zunächst
            object sDefaultValue = ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            bool isChanged;
            AttrValueUpdateHelper.CheckAndGetAttrValueFromText(pAttrDef.AttrType.ValueType, pAttrDef.AttrType.RangeSpec, pAttrDef.AttrType, sDefaultValue, precheckedNewValueString, out bError, out outValue, out isChanged);
            return outValue;
        }

        /// <summary>
        /// Parses edited text against an existing value and reports through isChanged whether the
        /// result differs from it.
        /// </summary>
        public object ParseValueUI2Model(AttrValue sOldValue, string newValueString, out bool isChanged)
        {
            // wir geben gleich *null* zurück!
            if (newValueString == "")
            {
                // Clearing the field yields null. This counts as a change only if the old value
                // was assigned.
                isChanged = sOldValue.IsValueAssigned;
                return null;
            }
            // das ist hier komisch: es gibt diverse Formate die nicht auseinanderzuhalten sind (Datum z.B.)
            // wenn der parsing helper die überschreibt, darf er keinen anderns Wert bekommen, als das UI zur Eingabe vorgegeben hat.
            // deswegen übernehme ich hier in diesem Fall den alten WErt!!
            if (RenderValueModel2UI(sOldValue) == newValueString)
            {
                // Rendering may turn the value into a range symbol or a local date text. Matching
                // input against that rendering lets an untouched field keep its exact stored value
                // instead of a re-parsed one.
                isChanged = false;
                return sOldValue.Value;
            }

            bool bError; // brauchen wir nicht
            object sNewValue = null;
            string precheckedNewValueString = newValueString;

            // check floating point symbol
            if (sOldValue.AttrDef.AttrType.ValueType == AttrValueType.Real && gAcceptComma)
            {
                precheckedNewValueString = newValueString.Replace(',', '.');
            }

            // The old value serves as the fallback when assigned, otherwise null. bError is
            // ignored, so the result is whatever the helper places in sNewValue.
            AttrValueUpdateHelper.CheckAndGetAttrValueFromText(sOldValue.AttrDef.AttrType.ValueType, sOldValue.AttrDef.AttrType.RangeSpec, sOldValue.AttrDef.AttrType, sOldValue.IsValueAssigned ? sOldValue.Value : null, precheckedNewValueString, out bError, out sNewValue, out isChanged);

            // A change in assignment state also counts as a change. For example, an unassigned old
            // value and a non-null parse result give true even when the helper reported false.
            isChanged = isChanged || (sOldValue.IsValueAssigned && sNewValue == null || sOldValue.IsValueAssigned == false && sNewValue != null);
            return sNewValue;
        }

        /// <summary>
        /// Same logic as the AttrValue overload, for relation attribute values.
        /// </summary>
        public object ParseValueUI2Model(RelAttrValue sOldValue, string newValueString, out bool isChanged)
        {
            // wir geben gleich *null* zurück!
            if (newValueString == "")
            {
                isChanged = sOldValue.IsValueAssigned;
                return null;
            }
            // das ist hier komisch: es gibt diverse Formate die nicht auseinanderzuhalten sind (Datum z.B.)
            // wenn der parsing helper die überschreibt, darf er keinen anderns Wert bekommen, als das UI zur Eingabe vorgegeben hat.
            // deswegen übernehme ich hier in diesem Fall den alten WErt!!
            if (RenderValueModel2UI(sOldValue) == newValueString)
            {
                isChanged = false;
                return sOldValue.Value;
            }

            bool bError; // brauchen wir nicht
            object sNewValue = null;

            string precheckedNewValueString = newValueString;
            // check floating point symbol
            if (sOldValue.AttrDef.AttrType.ValueType == AttrValueType.Real && gAcceptComma)
            {
                precheckedNewValueString = newValueString.Replace(',', '.');
            }

            AttrValueUpdateHelper.CheckAndGetAttrValueFromText(sOldValue.AttrDef.AttrType.ValueType, sOldValue.AttrDef.AttrType.RangeSpec, sOldValue.AttrDef.AttrType, sOldValue.IsValueAssigned ? sOldValue.Value : null, precheckedNewValueString, out bError, out sNewValue, out isChanged);

            isChanged = isChanged || (sOldValue.IsValueAssigned && sNewValue == null || sOldValue.IsValueAssigned == false && sNewValue != null);
            return sNewValue;
        }

        #endregion
    }
}
