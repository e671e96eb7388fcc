/*
 * Translates attribute values between the text shown in the UI and the objects stored in the
 * model. BaseUnitsConverter renders assigned values: DateTime through local rendering, Real in
 * invariant culture, and everything else through ToString. If range validation returns a message,
 * that message is shown instead of the value. Edited text is parsed back through the attribute
 * value update helper. ObjTypeUnitsConverter loads one object type's conversion units on first
 * use. For Real attributes that have a unit, it shows values in the application unit and converts
 * edited values back to the base unit.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using System;
using RaltaDor.IceNet.Sdk.Model.AttrRanges;
using RaltaDor.IceNet.Sdk.Utils;
using System.Collections.Generic;
using System.Globalization;


namespace RaltaDor.IceNet.Domain.UnitOfMeasurement {

	/// <summary>
	/// Provides conversion for values and unit symbols between application format and model format.
	/// </summary>
	public class BaseUnitsConverter {

		/// <summary>
		/// If this option is enabled, then number strings that use a comma for fractional separation
		/// are accepted as well. Otherwise only a point is accepted.
		/// </summary>
		public bool AcceptCommaAsFloatingPoint;

		public BaseUnitsConverter() {

		}

		/// <summary>
		/// Converts new user-generated value string into attribute value for the model.
		/// </summary>
		/// <param name="sOldValue">Old attribute value</param>
		/// <param name="newValueString">New user-generated value string</param>
		/// <param name="isChanged">True if new value string is different from old one or if old value not assigned</param>
		public virtual object ParseValueUI2Model(AttrValue sOldValue, string newValueString, out bool isChanged) {

			// Empty text clears the value. It counts as a change only if a value was assigned, so
			// empty text over an unassigned value reports no change.
			if (newValueString == "") {
				isChanged = sOldValue.IsValueAssigned;
				return null;
			}

			// RenderValueModel2UI is virtual, so in a subclass this compares against the converted
			// text the user was shown. Equal text returns the stored object untouched.
			if (RenderValueModel2UI(sOldValue) == newValueString) {
				isChanged = false;
				return sOldValue.Value;
			}

			Object newValueObject = null;

			string newStringPoint = newValueString;
			// Only Real attributes get the comma swap, and only when AcceptCommaAsFloatingPoint is
			// set, so "3,5" becomes "3.5" before parsing.
			if (sOldValue.AttrDef.AttrType.ValueType == AttrValueType.Real && AcceptCommaAsFloatingPoint) {
				newStringPoint = newValueString.Replace(',', '.');
			}

			// call validation method and get object
			bool isValid;
			AttrValueUpdateHelper.CheckAndGetAttrValueFromText(sOldValue.AttrDef.AttrType.ValueType, sOldValue.AttrDef.AttrType.RangeSpec, sOldValue.AttrDef.AttrType, 
                    sOldValue.Value, newStringPoint, out isValid, out newValueObject, out isChanged);
			// Reaching this line means the text was non-empty, so an old value that was unassigned
			// always counts as changed.
			isChanged = isChanged || !sOldValue.IsValueAssigned;

			return newValueObject;
		}

		/// <summary>
		/// Returns the range validator's message for an Integer or Real value with a non-empty
		/// range spec, otherwise an empty string. The unboxing casts need attrValue boxed as
		/// exactly long or double.
		/// </summary>
		private string GetSymbol(IAttrType pAttrType, object attrValue) {
			string res = "";
			if (pAttrType.ValueType == AttrValueType.Integer || pAttrType.ValueType == AttrValueType.Real) {
				if (pAttrType.RangeSpec != "") {
					if (pAttrType.ValueType == AttrValueType.Integer) {
						IntegerRangeSpec pIntRangeSpec = RangeSpecBuilder.BuildIntRangeSpec(pAttrType.RangeSpec);
						string message = "";
						long valueNormalized = 0; //<< unused
						RangeValidator.CheckIntValue((long)attrValue, pIntRangeSpec,  out message, out valueNormalized);
						if (message != "") {
							res = message;
						}
					}
					else if (pAttrType.ValueType == AttrValueType.Real) {
						RealRangeSpec pRealRangeSpec = RangeSpecBuilder.BuildRealRangeSpec(pAttrType.RangeSpec);
						double valueOut = 0;
						string message = "";
						// hard-coded relative delta factor: 1e-9 
						RangeValidator.CheckRealValue((double)attrValue, 1e-9, pRealRangeSpec, out message, out valueOut);
						if (message != "") {
							res = message;
						}
					}
				}
			}
			return res;
		}


		public virtual string RenderValueModel2UI(AttrValue sAttrValue) {
			if (sAttrValue.IsValueAssigned) {
				string value;

				if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.DateTime) {
					value = DateTimeUtils.RenderLocal((DateTime)sAttrValue.Value);
				}
				else if (sAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Real) {
					value = ((double)sAttrValue.Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
				}
				else {
					value = sAttrValue.Value.ToString();
				}

				//... check symbol
				string messageOut = GetSymbol(sAttrValue.AttrDef.AttrType, sAttrValue.Value);
				// A non-empty range message replaces the rendered value entirely.
				if (messageOut != "") {
					value = messageOut;
				}

				return value;
			}
			else {
				return "";
			}
		}

		public virtual string RenderUnitModel2UI(IAttrDef pAttrDef) {
			return pAttrDef.AttrType.Uom;
		}
	}


	/// <summary>
	/// Converter for all types of unit-value-conversion
	/// </summary>
	public class ObjTypeUnitsConverter : BaseUnitsConverter
	{
		protected UnitManager m_pUnitManager;
		/// <summary>
		/// Conversion units keyed by attribute definition Id. It stays null until ProvideUnits
		/// fills it at the start of each converting method.
		/// </summary>
		protected Dictionary<string, AttributeUnit> m_dcUnits;
		protected IObjType m_pObjType;

		public ObjTypeUnitsConverter(UnitManager pUnitManager, IObjType pObjType) {
			m_pUnitManager = pUnitManager;
			m_pObjType = pObjType;
		}

		public override string RenderUnitModel2UI(IAttrDef pAttrDef) {

			ProvideUnits();

			AttributeUnit pAttrUnit = null;

			if (m_dcUnits.TryGetValue(pAttrDef.Id, out pAttrUnit)) {
				return pAttrUnit.ApplicationUnitSymbol;
			}
			return base.RenderUnitModel2UI(pAttrDef);
		}

		/// <summary>
		/// Returns the range spec, followed by the type's Uom when the attribute has a conversion
		/// unit. Returns an empty string when no range is defined.
		/// </summary>
		public string RenderRangeModel2UI(IAttrDef pAttrDef) {
			ProvideUnits();

			string attrrange = pAttrDef.AttrType.RangeSpec;
			if (attrrange.Length > 0) {
				AttributeUnit pAttrUnit = null;
				if (m_dcUnits.TryGetValue(pAttrDef.Id, out pAttrUnit)) {
					return attrrange + " " + pAttrDef.AttrType.Uom;
				}
				return attrrange;
			}
			return string.Empty;

		}

		public override string RenderValueModel2UI(AttrValue sAttrValue) {
			ProvideUnits();

			AttrValueType attrType = sAttrValue.AttrDef.AttrType.ValueType;
			if (attrType == AttrValueType.Real) {
				AttributeUnit pAttrUnit = null;
				if (m_dcUnits.TryGetValue(sAttrValue.AttrDef.Id, out pAttrUnit)) {
					if (!sAttrValue.IsValueAssigned) {
						return base.RenderValueModel2UI(sAttrValue);
					}
					// Converts the stored base-unit number to the application unit. For example, a
					// unit that maps base 2000 to 2 makes this value 2.
					var newAttrValue = new AttrValue(sAttrValue.AttrDef, pAttrUnit.ConvertBase2AppUnit((double)sAttrValue.Value),
						sAttrValue.IsValueAssigned);
					if (newAttrValue.IsValueAssigned && !string.IsNullOrEmpty(pAttrUnit.Format)) {
						return ((double)newAttrValue.Value).ToString(pAttrUnit.Format, CultureInfo.InvariantCulture.NumberFormat);
					}
					// The range is checked on the base-unit value; a range message replaces the value.
					string baseRendering = base.RenderValueModel2UI(sAttrValue);
					// Base Real rendering equals the plain invariant number unless a range message
					// was substituted, so any difference means that message is returned.
					if (baseRendering != ((double)sAttrValue.Value).ToString(CultureInfo.InvariantCulture.NumberFormat)) {
						return baseRendering;
					}
					return ((double)newAttrValue.Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
				}
			} else if (attrType == AttrValueType.DateTime) {
				AttributeUnit pAttrUnit = null;
				if (m_dcUnits.TryGetValue(sAttrValue.AttrDef.Id, out pAttrUnit)) {
					if (sAttrValue.IsValueAssigned && !string.IsNullOrEmpty(pAttrUnit.Format)) {
						DateTime dt = (DateTime)sAttrValue.Value;
						dt = dt.ToLocalTime(); // IceNet valid datetime has always UTC time
						return dt.ToString(pAttrUnit.Format);
					}
					return base.RenderValueModel2UI(sAttrValue);
				}
			}
			return base.RenderValueModel2UI(sAttrValue);
		}

		public override object ParseValueUI2Model(AttrValue sOldValue, string newValueString, out bool isChanged) {
			ProvideUnits();

			if (sOldValue.AttrDef.AttrType.ValueType == AttrValueType.Real) {
				// Compares against this class's own application-unit rendering, so untouched text
				// keeps the exact stored base value.
				if (RenderValueModel2UI(sOldValue) == newValueString) {
					isChanged = false;
					return sOldValue.Value;
				}

				AttributeUnit pAttrUnit = null;
				if (m_dcUnits.TryGetValue(sOldValue.AttrDef.Id, out pAttrUnit)) {
					// The base parser reads the text as a number in the application unit. A null
					// result, from empty text, is passed through together with the base's
					// isChanged.
					var newAppValue = base.ParseValueUI2Model(sOldValue, newValueString, out isChanged);
					if (newAppValue != null) {
						double newAppValueD = (double) newAppValue;
						double newBaseValue = pAttrUnit.ConvertApp2BaseUnit(newAppValueD);
						// The change flag is recomputed on base-unit values with a relative
						// tolerance of 1e-9, so a round trip that only differs by rounding counts
						// as unchanged.
						isChanged = !sOldValue.IsValueAssigned || !MathUtils.IsEqualRelative(newBaseValue, (double) sOldValue.Value,
							           1e-9);
						return newBaseValue;
					}
					else {
						return null;
					}
				}
			}
			return base.ParseValueUI2Model(sOldValue, newValueString, out isChanged);
		}

		private void ProvideUnits() {
			// Units are fetched once per converter instance and reused for every later call.
			if (m_dcUnits == null) {
				m_dcUnits = m_pUnitManager.GetConversionUnits(m_pObjType);
			}

		}
	}


	public class RelTypeUnitsConverter {
		protected UnitManager m_pUnitManager;
		protected Dictionary<string, AttributeUnit> m_dcRelUnits;



	}
}
