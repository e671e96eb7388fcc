using System;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Sdk.Model.AttrRanges;
using RaltaDor.IceNet.Sdk.Utils;
using RangeValidator = RaltaDor.IceNet.Sdk.Model.AttrRanges.RangeValidator;
using System.Globalization;

namespace RaltaDor.IceNet.Web.UI {

    /// <summary>
    /// Manages the validation of the attribute controls.
    /// </summary>
    public class AttributesValidateHelper {
        // attribute part of this helper
        private IAttrType m_pType;      // the attribute type (or Float/String if it is not part of a type) for validation
        private TextBox m_pControl;        // the control to validate
        private String m_oldValue; // the old value that can be used for validation
        private String m_rangeSpec;
        private AttrStorageType m_storageType;    // storage type of attribute

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributesValidateHelper"/> class.
        /// </summary>
        /// <param name="pType">Type of the p.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="pControl">The p control.</param>
        /// <param name="storageType">Type of storage.</param>
        public AttributesValidateHelper(IAttrType pType, String oldValue,
            TextBox pControl, AttrStorageType storageType) {
            m_pType = pType;
            m_pControl = pControl;
            m_oldValue = oldValue;
            m_storageType = storageType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributesValidateHelper"/> class. 
        /// </summary>
        /// <param name="pType">Type of the p.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="pControl">The p control.</param>
        /// <param name="storageType">Type of storage.</param>
        /// <param name="rangeSpec">The range spec.</param>
        public AttributesValidateHelper(IAttrType pType, String oldValue, TextBox pControl,
            AttrStorageType storageType, String rangeSpec) {
            m_pType = pType;
            m_pControl = pControl;
            m_oldValue = oldValue;
            m_storageType = storageType;
            m_rangeSpec = rangeSpec;
        }

        /// <summary>
        /// Validates the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="System.Web.UI.WebControls.ServerValidateEventArgs"/> instance containing the event data.</param>
        public void Validate(Object source, ServerValidateEventArgs args) {
            args.IsValid = true;
            // An unchanged value is always valid, so stored values that no longer fit the range
            // are not rejected on postback.
            if (m_oldValue != args.Value) {
                // A range spec from either the type or the constructor triggers a range check;
                // enum types always go to the basic check.
                if (((m_pType.RangeSpec != null && m_pType.RangeSpec != "") || (m_rangeSpec != null && m_rangeSpec != ""))
                    && m_pType.ValueType != AttrValueType.Enum)    //check ob ein range restriction vorhanden ist und nicht enum type
                {
                    // A constructor spec wins whenever it is non-null, even if empty, in which
                    // case the type spec is ignored.
                    String specToUse = m_rangeSpec != null ? m_rangeSpec : m_pType.RangeSpec;
                    String outsideMessage;
                    object argsValue;
                    args.IsValid = CheckValue(m_pType, specToUse, args.Value, out outsideMessage, out argsValue);
                }
                else if (!CheckBasicValue(args.Value)) {
                    args.IsValid = false;
                }
            }
        }

        private bool CheckValue(IAttrType pType, String spec, String value, out String outsideMessage,
            out object argsValue) {
            outsideMessage = null;
            argsValue = null;

            if (pType.ValueType == AttrValueType.DateTime) {
                DateTimeRangeSpec rangeSpec = RangeSpecBuilder.BuildDateTimeRangeSpec(spec);
                DateTime dateValue;
                // Values that parse as a date use the parsed overload; others are passed as text
                // so the range validator can decide.
                bool result = IsDate(value)
                    ? RangeValidator.CheckDateTimeValue(DateTimeUtils.ParseLocal(value), rangeSpec, out outsideMessage, out dateValue)
                    : RangeValidator.CheckDateTimeValue(value, rangeSpec, out outsideMessage, out dateValue);

                // save returned data
                argsValue = dateValue;
                return result;
            }

            if (pType.ValueType == AttrValueType.Integer) {
                IntegerRangeSpec intRangeSpec = RangeSpecBuilder.BuildIntRangeSpec(spec);
                long longValue;
                // The parse check uses current culture but the conversion uses invariant culture,
                // so culture-specific formats may take either path.
                bool result = IsLong(value)
                    ? RangeValidator.CheckIntValue(Convert.ToInt64(value, CultureInfo.InvariantCulture), intRangeSpec, out outsideMessage, out longValue)
                    : RangeValidator.CheckIntValue(value, intRangeSpec, out outsideMessage, out longValue);

                // save returned data
                argsValue = longValue;
                return result;
            }

            if (pType.ValueType == AttrValueType.Real) {
                RealRangeSpec realRangeSpec = RangeSpecBuilder.BuildRealRangeSpec(spec);
                double doubleValue;
                bool result = IsDouble(value)
                    ? RangeValidator.CheckRealValue(Convert.ToDouble(value, CultureInfo.InvariantCulture), 1e-09, realRangeSpec, out outsideMessage, out doubleValue)
                    : RangeValidator.CheckRealValue(value, 1e-09, realRangeSpec, out outsideMessage, out doubleValue);

                // save returned data
                argsValue = doubleValue;
                return result;
            }

            if (pType.ValueType == AttrValueType.String) {
                StringRangeSpec stringRangeSpec = RangeSpecBuilder.BuildStringRangeSpec(spec);
                bool result = RangeValidator.CheckStringValue(value, stringRangeSpec);
                if (result) {
                    // save returned data
                    argsValue = value;
                }
                return result;
            }

            // Value types without a branch, such as enum, fail the range check.
            return false;
        }

        /// <summary>
        /// Checks the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the value fits the attribute's value type; otherwise, <c>false</c>.</returns>
        private bool CheckBasicValue(String value) {
            bool checkValueResult = true;

            // Zahlen auf ihren Typ überprüfen
            if (m_pType.ValueType == AttrValueType.Integer) {
                try {
                    // Parsing uses the thread culture, which the request-language helper may have
                    // set.
                    Int64.Parse(value);
                }
                catch {
                    checkValueResult = false;
                }
            }
            else if (m_pType.ValueType == AttrValueType.Real) {
                try {
                    Double.Parse(value);
                }
                catch {
                    checkValueResult = false;
                }
            }
            else if (m_pType.ValueType == AttrValueType.Enum) {
                checkValueResult = false;

                // Matching is exact and case-sensitive; every entry is scanned even after a match.
                foreach (String enumerationString in m_pType.GetEnumValues())
                {
                    if (enumerationString == value) {
                        checkValueResult = true;
                    }
                }
            }
            else if (m_pType.ValueType == AttrValueType.DateTime) {
                try {
                    DateTime.Parse(value);
                }
                catch (Exception) {
                    checkValueResult = false;
                }
            }
            else {
                // Non-memo text is limited to 256 characters; memo storage has no length limit
                // here.
                if (m_storageType != AttrStorageType.Bulk && value.Length > 256) {
                    checkValueResult = false;
                }
            }
            return checkValueResult;
        }

        /// <summary>
        /// Determines whether the specified value is long.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is long; otherwise, <c>false</c>.
        /// </returns>
        private bool IsLong(String value) {
            try {
                Convert.ToInt64(value);
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified value is date.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is date; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDate(String value) {
            try {
                DateTimeUtils.ParseLocal(value);
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified value is double.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is double; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDouble(String value) {
            try {
                Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch {
                return false;
            }
        }
    }
}
