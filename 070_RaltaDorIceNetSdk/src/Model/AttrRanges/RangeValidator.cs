using System;
using NLog;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
	/// <summary>
	/// Helper class for checking attribute values against range specs
	/// </summary>
	public sealed class RangeValidator
	{
		#region Public Interface

		/// <summary>
		/// Checks a string value against a spec object
		/// </summary>
		/// <param name="value">value to check</param>
		/// <param name="pSpec">spec to test against</param>
		/// <returns>true for a conforming value</returns>
		public static Boolean CheckStringValue(String value, StringRangeSpec pSpec)
		{
			// no spec test available
			if (pSpec.m_aValues == null && pSpec.m_formatSpec == "" && pSpec.m_regexSpec == "")
				return (true);

			// multiline text accept any value
			if (pSpec.m_isMultilineText)
				return (true);

			// allowed values
			if (pSpec.m_aValues != null)
			{
				// Comparison is exact and case-sensitive.
				foreach (String v in pSpec.m_aValues)
				{
					if (v == value)
						return (true);
				}
			}

			// Format and regex specs are not evaluated here, so a value checked against such a
			// spec alone returns false.
			return (false);
		}

		/// <summary>
		/// Checks an integer value against a spec object
		/// </summary>
		/// <param name="value">value to check</param>
		/// <param name="pSpec">spec to test against</param>
		/// <param name="valueSymbol">on successful check, symbol will be returned if appropriate</param>
		/// <param name="resultValue">on successful check, result value will be returned</param>
		/// <returns>true for a conforming value</returns>
		public static Boolean CheckIntValue(String value, IntegerRangeSpec pSpec, out String valueSymbol, out Int64 resultValue)
		{
			valueSymbol = null;
			resultValue = 0;

			// check for symbol
			if (pSpec.m_aSymbols != null)
			{
				foreach (IntegerRangeSymbol sym in pSpec.m_aSymbols)
				{
					// Only named symbols are matched for text input; a numeric string that is not
					// a symbol is rejected.
					if (sym.Symbol == value)
					{
						valueSymbol = sym.Symbol;
						resultValue = sym.Value;
						return (true);
					}
				}
			}

			return (false);
		}

		/// <summary>
		/// Checks an integer value against a spec object
		/// </summary>
		/// <param name="value">value to check</param>
		/// <param name="pSpec">spec to test against</param>
		/// <param name="valueSymbol">on successful check, symbol will be returned if appropriate</param>
		/// <param name="resultValue">on successful check, result value will be returned</param>
		/// <returns>true for a conforming value</returns>
		public static Boolean CheckIntValue(Int64 value, IntegerRangeSpec pSpec, out String valueSymbol, out Int64 resultValue)
		{
			valueSymbol = "";
			resultValue = 0;

			// check for symbol
			if (pSpec.m_aSymbols != null)
			{
				// The checks run in a fixed order, so a value matching several items takes the
				// result of the first kind: symbols, values, step intervals, intervals, then open
				// intervals.
				foreach (IntegerRangeSymbol sym in pSpec.m_aSymbols)
				{
					if (sym.Value == value)
					{
						valueSymbol = sym.Symbol;
						resultValue = sym.Value;
						return (true);
					}
				}
			}

			// check for values
			if (pSpec.m_aValues != null)
			{
				foreach (Int64 v in pSpec.m_aValues)
				{
					if (v == value)
					{
						resultValue = v;
						return (true);
					}
				}
			}

			// check for step intervals
			if (pSpec.m_aStepIntervals != null)
			{
				foreach (IntegerRangeStepInterval hint in pSpec.m_aStepIntervals)
				{
					if (hint.StartValue <= value && value <= hint.EndValue)
					{
						// return stepped value
						resultValue = (Int64)Math.Round(Math.Min(hint.StartValue + Math.Round((value - hint.StartValue) / (Double)hint.Increment) * hint.Increment, hint.EndValue));
						return (true);
					}
				}
			}

			// check for intervals
			if (pSpec.m_aIntervals != null)
			{
				foreach (IntegerRangeInterval i in pSpec.m_aIntervals)
				{
					if (i.StartValue <= value && value <= i.EndValue)
					{
						resultValue = value;
						return (true);
					}
				}
			}

			// check for open intervals
			if (pSpec.m_aOpenIntervals != null)
			{
				foreach (IntegerRangeOpenInterval oi in pSpec.m_aOpenIntervals)
				{
					if (oi.Operator == "<" && value < oi.Value)
					{
						resultValue = value;
						return (true);
					}

					else if (oi.Operator == "<=" && value <= oi.Value)
					{
						resultValue = value;
						return (true);
					}

					else if (oi.Operator == ">=" && value >= oi.Value)
					{
						resultValue = value;
						return (true);
					}

					else if (oi.Operator == ">" && value > oi.Value)
					{
						resultValue = value;
						return (true);
					}
				}
			}

			return (false);
		}

		/// <summary>
		/// Checks a real value against a spec object
		/// </summary>
		/// <param name="value">value to check</param>
		/// <param name="epsilon">allowed relative deviation of value against the values provided in the spec range</param>
		/// <param name="pSpec">spec to test against</param>
		/// <param name="valueSymbol">on successful check, symbol will be returned if appropriate</param>
		/// <param name="resultValue">on successful check, result value will be returned</param>
		/// <returns>true for a conforming value</returns>
		public static Boolean CheckRealValue(String value, Double epsilon, RealRangeSpec pSpec, out String valueSymbol, out Double resultValue)
		{

			// check for symbol
			if (pSpec.m_aSymbols != null)
			{
				foreach (RealRangeSymbol sym in pSpec.m_aSymbols)
				{
					if (sym.Symbol == value)
					{
						// A symbol name is resolved to its number and rechecked, which returns the
						// first symbol whose value is close enough, possibly a different name.
						return (CheckRealValue(sym.Value, epsilon, pSpec, out valueSymbol, out resultValue));
					}
				}
			}

			valueSymbol = null;
			resultValue = 0;
			return (false);
		}

		/// <summary>
		/// Checks a real value against a spec object
		/// </summary>
		/// <param name="value">value to check</param>
		/// <param name="epsilon">allowed relative deviation of value against the values provided in the spec range</param>
		/// <param name="pSpec">spec to test against</param>
		/// <param name="valueSymbol">on successful check, symbol will be returned if appropriate</param>
		/// <param name="resultValue">on successful check, result value will be returned</param>
		/// <returns>true for a conforming value</returns>
		public static Boolean CheckRealValue(Double value, Double epsilon, RealRangeSpec pSpec, out String valueSymbol, out Double resultValue)
		{
			valueSymbol = "";
			resultValue = 0;

			// check for symbol
			if (pSpec.m_aSymbols != null)
			{
				foreach (RealRangeSymbol sym in pSpec.m_aSymbols)
				{
					if (MathUtils.IsEqualRelative(sym.Value, value, epsilon))
					{
						valueSymbol = sym.Symbol;
						resultValue = sym.Value;
						return (true);
					}
				}
			}

			// check for values
			if (pSpec.m_aValues != null)
			{
				foreach (Double v in pSpec.m_aValues)
				{
					if (MathUtils.IsEqualRelative(v, value, epsilon))
					{
						resultValue = v;
						return (true);
					}
				}
			}

			// check for step intervals
			if (pSpec.m_aStepIntervals != null)
			{
				foreach (RealRangeStepInterval hint in pSpec.m_aStepIntervals)
				{
					// Bounds are widened by epsilon relative to the bound itself, and as in the
					// integer check the ends are inclusive.
					if (hint.StartValue - epsilon * Math.Abs(hint.StartValue) <= value && value <= hint.EndValue + epsilon * Math.Abs(hint.EndValue))
					{
						// return stepped value
						resultValue = Math.Min(hint.StartValue + Math.Round((value - hint.StartValue) / hint.Increment) * hint.Increment, hint.EndValue);
						return (true);
					}
				}
			}

			// check for intervals
			if (pSpec.m_aIntervals != null)
			{
				foreach (RealRangeInterval i in pSpec.m_aIntervals)
				{
					if (i.StartValue - epsilon * Math.Abs(i.StartValue) <= value && value <= i.EndValue + epsilon * Math.Abs(i.EndValue))
					{
						resultValue = value;
						return (true);
					}
				}
			}

			// check for open intervals
			if (pSpec.m_aOpenIntervals != null)
			{
				foreach (RealRangeOpenInterval oi in pSpec.m_aOpenIntervals)
				{
					// "<" and "<=" are treated alike, and the result is clamped to the bound; with
					// bound 10 and epsilon 0.01 the value 10.05 passes and 10 is returned.
					if (oi.Operator == "<" || oi.Operator == "<=")
					{
						if (value < oi.Value + epsilon * Math.Abs(oi.Value))
						{
							resultValue = Math.Min(oi.Value, value);
							return (true);
						}
					}

					else if (oi.Operator == ">" || oi.Operator == ">=")
					{
						// ">" and ">=" are treated alike, and values slightly below the bound are
						// raised to it.
						if (value > oi.Value - epsilon * Math.Abs(oi.Value))
						{
							resultValue = Math.Max(oi.Value, value);
							return (true);
						}
					}
				}
			}

			return (false);
		}

		/// <summary>
		/// Checks a date time value against a spec object
		/// </summary>
		/// <param name="value">value to check</param>
		/// <param name="pSpec">spec to test against</param>
		/// <param name="valueSymbol">on successful check, symbol will be returned if appropriate</param>
		/// <param name="resultValue">on successful check, result value will be returned</param>
		/// <returns>true for a conforming value</returns>
		public static Boolean CheckDateTimeValue(String value, DateTimeRangeSpec pSpec, out String valueSymbol, out DateTime resultValue)
		{
			// check for symbol
			if (pSpec.m_aSymbols != null)
			{
				foreach (DateTimeRangeSymbol sym in pSpec.m_aSymbols)
				{
					if (sym.Symbol == value)
					{
						// The resolved date is rechecked by value, so the first symbol with the
						// same date supplies the returned name.
						return (CheckDateTimeValue(sym.Value, pSpec, out valueSymbol, out resultValue));
					}
				}
			}

			valueSymbol = null;
			resultValue = DateTimeUtils.MinValueUtc;
			return (false);
		}

		/// <summary>
		/// Checks a date time value against a spec object
		/// </summary>
		/// <param name="value">value to check</param>
		/// <param name="pSpec">spec to test against</param>
		/// <param name="valueSymbol">on successful check, symbol will be returned if appropriate</param>
		/// <param name="resultValue">on successful check, result value will be returned</param>
		/// <returns>true for a conforming value</returns>
		public static Boolean CheckDateTimeValue(DateTime value, DateTimeRangeSpec pSpec, out String valueSymbol, out DateTime resultValue)
		{
			valueSymbol = "";
			resultValue = DateTimeUtils.MinValueUtc;

			// check for symbol
			if (pSpec.m_aSymbols != null)
			{
				foreach (DateTimeRangeSymbol sym in pSpec.m_aSymbols)
				{
					if (sym.Value == value)
					{
						valueSymbol = sym.Symbol;
						resultValue = sym.Value;
						return (true);
					}
				}
			}

			// every date time spec is interpreted as open spec
			valueSymbol = null;
			resultValue = value;
			return (true);
		}

		#endregion
	}
}
