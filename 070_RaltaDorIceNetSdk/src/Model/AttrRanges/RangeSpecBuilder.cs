/*
 * Parses textual range specs for string, integer, real and date attributes into the spec objects
 * that RangeValidator tests values against. Each kind has one regex, built once at type
 * initialization by putting a basic token pattern into an item template and allowing one item
 * followed by any number of semicolon-separated items. The Check methods only run that regex. The
 * Build methods run it again and copy each named group's captures into arrays on the result. A
 * named group collects captures from every item, in order. Where Check returns false, Build throws
 * ApplicationException, so Check can be used first to avoid the exception.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Model.AttrRanges
{
	/// <summary>
	/// Helper class for range spec building
	/// </summary>
	public sealed class RangeSpecBuilder
	{
		#region Private Members

		/// <summary>
		/// Unquoted item: any run of characters, possibly empty, without a quote, semicolon or
		/// square bracket, so those characters can only appear inside a quoted item.
		/// </summary>
		private const String BasicExpression_OneString = "[^\";\\]\\[]*";
		/// <summary>
		/// Quoted item body: a backslash escapes whatever follows it, which lets a quote, a
		/// semicolon or a backslash appear inside; BuildStringRangeSpec strips these escapes
		/// afterwards.
		/// </summary>
		private const String BasicExpression_QuotedString = "([^\"\\\\]|\\\\.)*";
		/// <summary>
		/// Digits are required on both sides of a decimal point and there is no exponent, so "1.5"
		/// and "-2" match but "1." and ".5" do not.
		/// </summary>
		private const String BasicExpression_FloatNumber = "(\\-)?[0-9]+(\\.[0-9]+)?";
		private const String BasicExpression_Integer = "(\\-)?[0-9]+";
		/// <summary>
		/// Only restricts the characters, not the layout, so whether the text really is a date is
		/// left to DateTimeUtils.ParseUtc.
		/// </summary>
		private const String BasicExpression_DateTimeISO = "[0-9A-Z\\:\\-]+";

		private const String RangeExpression_OneString = "(?<str>{%s})";
		private const String RangeExpression_QuotedString = "\"(?<estr>{%e})\"";
		/// <summary>
		/// Five item forms: single value "3.5", interval "1-2", open bound "&gt;=0", stepped
		/// interval "0-10:0.5" and symbol "MAX=9.9". Each form captures into its own named groups,
		/// so the builder tells them apart by group.
		/// </summary>
		private const String RangeExpression_FloatNumber = "(?<num>{%f})|((?<start>{%f})-(?<end>{%f}))|((?<hop>(<|<=|>=|>))(?<hval>{%f}))|((?<istart>{%f})-(?<iend>{%f}):(?<incr>{%f}))|(?<sym>\\w+)\\=(?<snum>{%f})";
		/// <summary>
		/// For "&lt;=5" the "&lt;" alternative is tried first and fails on "=", so backtracking
		/// picks "&lt;=". "1-5:2" first matches as interval "1-5", fails at ":" and falls back to
		/// the stepped form; captures of abandoned alternatives are dropped.
		/// </summary>
		private const String RangeExpression_Integer = "(?<num>{%i})|((?<start>{%i})-(?<end>{%i}))|((?<hop>(<|<=|>=|>))(?<hval>{%i}))|((?<istart>{%i})-(?<iend>{%i}):(?<incr>{%i}))|(?<sym>\\w+)\\=(?<snum>{%i})";
		/// <summary>
		/// Dates support only the symbol form, so a date spec is always a list of name=value pairs.
		/// </summary>
		private const String RangeExpression_DateTime = "(?<sym>\\w+)\\=(?<sdate>{%d})";

		/// <summary>
		/// The unquoted alternative comes first; on a quoted item it matches empty before the
		/// opening quote, fails on the next character and backtracks into the quoted alternative.
		/// </summary>
		private static readonly String SubExpression_StringSpec = new StringBuilder(RangeExpression_OneString).Replace("{%s}", BasicExpression_OneString).ToString() + "|" + new StringBuilder(RangeExpression_QuotedString).Replace("{%e}", BasicExpression_QuotedString).ToString();
		/// <summary>
		/// The anchors force the whole spec to be such a list, so stray text anywhere makes the
		/// match fail.
		/// </summary>
		private static readonly Regex StringRangeSpecSyntax = new Regex("^(" + SubExpression_StringSpec + ")(;(" + SubExpression_StringSpec + "))*$");

		private static readonly Regex IntegerRangeSpecSyntax = new Regex("^(" + new StringBuilder(RangeExpression_Integer).Replace("{%i}", BasicExpression_Integer).ToString() + ")(;(" + new StringBuilder(RangeExpression_Integer).Replace("{%i}", BasicExpression_Integer).ToString() + "))*$");
		private static readonly Regex RealRangeSpecSyntax = new Regex("^(" + new StringBuilder(RangeExpression_FloatNumber).Replace("{%f}", BasicExpression_FloatNumber).ToString() + ")(;(" + new StringBuilder(RangeExpression_FloatNumber).Replace("{%f}", BasicExpression_FloatNumber).ToString() + "))*$");
		private static readonly Regex DateTimeRangeSpecSyntax = new Regex("^(" + new StringBuilder(RangeExpression_DateTime).Replace("{%d}", BasicExpression_DateTimeISO).ToString() + ")(;(" + new StringBuilder(RangeExpression_DateTime).Replace("{%d}", BasicExpression_DateTimeISO).ToString() + "))*$");
		#endregion

		#region Public Interface

		/// <summary>
		/// Checks spec syntax of a string range spec
		/// </summary>
		/// <param name="spec">spec to test</param>
		/// <returns>true for a valid spec</returns>
		public static Boolean CheckStringRangeSpec(String spec)
		{
			// Marker and prefixed specs are accepted without a pattern check because their brackets
			// are not allowed by the bare item syntax.
			if (spec == "[Text]" || spec == "[ReferenceValue]" || spec == "[ReferenceValueList]" || spec.StartsWith("[F]:") || spec.StartsWith("[R]:"))
				return (true);

			Match m = StringRangeSpecSyntax.Match(spec);
			return (m.Success);
		}

		/// <summary>
		/// builds ranges spec object from a string range spec
		/// </summary>
		/// <param name="spec">spec to use for object construction</param>
		/// <returns>resulting spec object, or NULL if not available</returns>
		public static StringRangeSpec BuildStringRangeSpec(String spec)
		{
			StringRangeSpec result = null;

			// All three markers build the same object with only m_isMultilineText set, which
			// RangeValidator.CheckStringValue treats as accepting any value. A null spec is
			// unequal to each marker and then throws NullReferenceException at StartsWith, as it
			// does in CheckStringRangeSpec.
			if (spec == "[Text]")
			{
				result = new StringRangeSpec();
				result.m_isMultilineText = true;
			}
			else if (spec == "[ReferenceValue]")
			{
				result = new StringRangeSpec();
				result.m_isMultilineText = true;
			}
			else if (spec == "[ReferenceValueList]")
			{
				result = new StringRangeSpec();
				result.m_isMultilineText = true;
			}
			else if (spec.StartsWith("[F]:"))
			{
				result = new StringRangeSpec();
				// Everything after the four-character prefix is kept unparsed, so "[F]:0.00"
				// stores "0.00" and a bare "[F]:" stores an empty string.
				result.m_formatSpec = spec.Substring(4, spec.Length - 4);
			}
			else if (spec.StartsWith("[R]:"))
			{
				result = new StringRangeSpec();
				// The regex text is stored as given and is not compiled or checked here.
				result.m_regexSpec = spec.Substring(4, spec.Length - 4);
			}
			else
			{
				Match m = StringRangeSpecSyntax.Match(spec);
				if (m.Success)
				{
					result = new StringRangeSpec();

					Group strListGroup = m.Groups["str"];
					Group strQuotedListGroup = m.Groups["estr"];

					if (strListGroup.Captures.Count > 0 || strQuotedListGroup.Captures.Count > 0)
					{
						// Unquoted values fill the array first and quoted values follow, so
						// a;"b";c yields a, c, b rather than spec order.
						result.m_aValues = new String[strListGroup.Captures.Count + strQuotedListGroup.Captures.Count];
						for (int i = 0; i < strListGroup.Captures.Count; i++)
						{
							String strValue = strListGroup.Captures[i].Value;
							result.m_aValues[i] = strValue;
						}
						for (int i = 0; i < strQuotedListGroup.Captures.Count; i++)
						{
							String strValue = strQuotedListGroup.Captures[i].Value;

							bool isFinished = false;
							int startIx = 0;
							while (!isFinished)
							{
								// Removes each escaping backslash in turn: for a\"b the backslash
								// at index 1 is dropped, giving a"b.
								startIx = strValue.IndexOf("\\", startIx);
								if (startIx >= 0)
								{
									// remove escapes
									strValue = strValue.Substring(0, startIx) + strValue.Substring(startIx + 1, strValue.Length - startIx - 1);
									// Skips the character that moved into the backslash's place,
									// so an escaped pair of backslashes becomes one backslash,
									// which is not removed again.
									startIx++;
								}
								else
								{
									isFinished = true;
								}
							}
							result.m_aValues[strListGroup.Captures.Count + i] = strValue;
						}
					}
				}
				else
				{
					// Reached on any syntax mismatch, including an unterminated quote or a bracket
					// outside quotes.
					throw new System.ApplicationException("string spec invalid");
				}
			}

			return (result);
		}

		/// <summary>
		/// Checks spec syntax of an integer range spec
		/// </summary>
		/// <param name="spec">spec to test</param>
		/// <returns>true for a valid spec</returns>
		public static Boolean CheckIntRangeSpec(String spec)
		{
			Match m = IntegerRangeSpecSyntax.Match(spec);
			return (m.Success);
		}

		/// <summary>
		/// builds ranges spec object from an integer range spec
		/// </summary>
		/// <param name="spec">spec to use for object construction</param>
		/// <returns>resulting spec object, or NULL if not available</returns>
		public static IntegerRangeSpec BuildIntRangeSpec(String spec)
		{
			IntegerRangeSpec result = null;

			Match m = IntegerRangeSpecSyntax.Match(spec);
			if (m.Success)
			{
				result = new IntegerRangeSpec();

				// Only single-value items capture here; the other forms fill their own groups
				// below.
				Group listGroup = m.Groups["num"];
				if (listGroup.Captures.Count > 0)
				{
					result.m_aValues = new Int64[listGroup.Captures.Count];
					for (int i = 0; i < listGroup.Captures.Count; i++)
					{
						// The regex does not limit the number of digits, so a number outside the
						// Int64 range passes it and then throws OverflowException here.
						result.m_aValues[i] = Int64.Parse(listGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group symbolGroup = m.Groups["sym"];
				Group symbolValGroup = m.Groups["snum"];
				// Every symbol item captures sym and snum together, so both lists have the same
				// length and index i pairs name and value.
				if (symbolGroup.Captures.Count > 0)
				{
					result.m_aSymbols = new IntegerRangeSymbol[symbolGroup.Captures.Count];
					for (int i = 0; i < symbolGroup.Captures.Count; i++)
					{
						result.m_aSymbols[i].Symbol = symbolGroup.Captures[i].Value;
						result.m_aSymbols[i].Value = Int64.Parse(symbolValGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group hopGroup = m.Groups["hop"];
				Group hopValGroup = m.Groups["hval"];
				if (hopGroup.Captures.Count > 0)
				{
					result.m_aOpenIntervals = new IntegerRangeOpenInterval[hopGroup.Captures.Count];
					for (int i = 0; i < hopGroup.Captures.Count; i++)
					{
						// The operator is kept as its literal text, which CheckIntValue compares
						// against "<", "<=", ">=" and ">".
						result.m_aOpenIntervals[i].Operator = hopGroup.Captures[i].Value;
						result.m_aOpenIntervals[i].Value = Int64.Parse(hopValGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group intervalStartGroup = m.Groups["start"];
				Group intervalEndGroup = m.Groups["end"];
				if (intervalStartGroup.Captures.Count > 0)
				{
					result.m_aIntervals = new IntegerRangeInterval[intervalStartGroup.Captures.Count];

					for (int i = 0; i < intervalStartGroup.Captures.Count; i++)
					{
						// Bounds are stored as written: "1--5" gives start 1 and end -5, and "5-1"
						// gives start 5 and end 1.
						result.m_aIntervals[i].StartValue = Int64.Parse(intervalStartGroup.Captures[i].Value, CultureInfo.InvariantCulture);
						result.m_aIntervals[i].EndValue = Int64.Parse(intervalEndGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group hintervalStartGroup = m.Groups["istart"];
				Group hintervalEndGroup = m.Groups["iend"];
				Group hintervalIncrGroup = m.Groups["incr"];
				if (hintervalStartGroup.Captures.Count > 0)
				{
					result.m_aStepIntervals = new IntegerRangeStepInterval[hintervalStartGroup.Captures.Count];

					for (int i = 0; i < hintervalStartGroup.Captures.Count; i++)
					{
						result.m_aStepIntervals[i].StartValue = Int64.Parse(hintervalStartGroup.Captures[i].Value, CultureInfo.InvariantCulture);
						result.m_aStepIntervals[i].EndValue = Int64.Parse(hintervalEndGroup.Captures[i].Value, CultureInfo.InvariantCulture);
						// CheckIntValue rounds a value inside the interval to start plus a whole
						// multiple of this increment, capped at the end: for "0-10:3", the value 7
						// becomes 6 and 10 becomes 9.
						result.m_aStepIntervals[i].Increment = Int64.Parse(hintervalIncrGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}
			}
			else
			{
				throw new System.ApplicationException("int spec invalid");
			}

			return (result);
		}

		/// <summary>
		/// Checks spec syntax of a real range spec
		/// </summary>
		/// <param name="spec">spec to test</param>
		/// <returns>true for a valid spec</returns>
		public static Boolean CheckRealRangeSpec(String spec)
		{
			Match m = RealRangeSpecSyntax.Match(spec);
			return (m.Success);
		}

		/// <summary>
		/// builds ranges spec object from a real range spec
		/// </summary>
		/// <param name="spec">spec to use for object construction</param>
		/// <returns>resulting spec object, or NULL if not available</returns>
		public static RealRangeSpec BuildRealRangeSpec(String spec)
		{
			RealRangeSpec result = null;

			Match m = RealRangeSpecSyntax.Match(spec);
			if (m.Success)
			{
				result = new RealRangeSpec();

				Group listGroup = m.Groups["num"];

				if (listGroup.Captures.Count > 0)
				{
					result.m_aValues = new Double[listGroup.Captures.Count];
					for (int i = 0; i < listGroup.Captures.Count; i++)
					{
						// Invariant culture makes "." the decimal separator whatever the thread
						// culture is, which matches the number pattern.
						result.m_aValues[i] = Double.Parse(listGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group symbolGroup = m.Groups["sym"];
				Group symbolValGroup = m.Groups["snum"];
				if (symbolGroup.Captures.Count > 0)
				{
					result.m_aSymbols = new RealRangeSymbol[symbolGroup.Captures.Count];
					for (int i = 0; i < symbolGroup.Captures.Count; i++)
					{
						result.m_aSymbols[i].Symbol = symbolGroup.Captures[i].Value;
						result.m_aSymbols[i].Value = Double.Parse(symbolValGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group hopGroup = m.Groups["hop"];
				Group hopValGroup = m.Groups["hval"];
				if (hopGroup.Captures.Count > 0)
				{
					result.m_aOpenIntervals = new RealRangeOpenInterval[hopGroup.Captures.Count];
					for (int i = 0; i < hopGroup.Captures.Count; i++)
					{
						// CheckRealValue treats "<" like "<=" and ">" like ">=", widening the
						// bound by epsilon.
						result.m_aOpenIntervals[i].Operator = hopGroup.Captures[i].Value;
						result.m_aOpenIntervals[i].Value = Double.Parse(hopValGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group intervalStartGroup = m.Groups["start"];
				Group intervalEndGroup = m.Groups["end"];
				if (intervalStartGroup.Captures.Count > 0)
				{
					result.m_aIntervals = new RealRangeInterval[intervalStartGroup.Captures.Count];

					for (int i = 0; i < intervalStartGroup.Captures.Count; i++)
					{
						result.m_aIntervals[i].StartValue = Double.Parse(intervalStartGroup.Captures[i].Value, CultureInfo.InvariantCulture);
						result.m_aIntervals[i].EndValue = Double.Parse(intervalEndGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}

				Group hintervalStartGroup = m.Groups["istart"];
				Group hintervalEndGroup = m.Groups["iend"];
				Group hintervalIncrGroup = m.Groups["incr"];
				if (hintervalStartGroup.Captures.Count > 0)
				{
					result.m_aStepIntervals = new RealRangeStepInterval[hintervalStartGroup.Captures.Count];

					for (int i = 0; i < hintervalStartGroup.Captures.Count; i++)
					{
						result.m_aStepIntervals[i].StartValue = Double.Parse(hintervalStartGroup.Captures[i].Value, CultureInfo.InvariantCulture);
						result.m_aStepIntervals[i].EndValue = Double.Parse(hintervalEndGroup.Captures[i].Value, CultureInfo.InvariantCulture);
						// Rounding in CheckRealValue works the same way as for integers: for
						// "0-1:0.25", the value 0.6 gives 0.6/0.25 = 2.4, rounded to 2, so the
						// result is 0.5.
						result.m_aStepIntervals[i].Increment = Double.Parse(hintervalIncrGroup.Captures[i].Value, CultureInfo.InvariantCulture);
					}
				}
			}
			else
			{
				throw new System.ApplicationException("real spec invalid");
			}

			return (result);
		}

		/// <summary>
		/// Checks spec syntax of a date range spec
		/// </summary>
		/// <param name="spec">spec to test</param>
		/// <returns>true for a valid spec</returns>
		public static Boolean CheckDateRangeSpec(String spec)
		{
			Match m = DateTimeRangeSpecSyntax.Match(spec);
			return (m.Success);
		}

		/// <summary>
		/// builds ranges spec object from a date range spec
		/// </summary>
		/// <param name="spec">spec to use for object construction</param>
		/// <returns>resulting spec object, or NULL if not available</returns>
		public static DateTimeRangeSpec BuildDateTimeRangeSpec(String spec)
		{
			DateTimeRangeSpec result = null;

			Match m = DateTimeRangeSpecSyntax.Match(spec);
			if (m.Success)
			{
				result = new DateTimeRangeSpec();

				Group symbolGroup = m.Groups["sym"];
				Group symbolValGroup = m.Groups["sdate"];
				if (symbolGroup.Captures.Count > 0)
				{
					// Symbols are the only content of a date spec;
					// RangeValidator.CheckDateTimeValue also accepts a date that matches no
					// symbol.
					result.m_aSymbols = new DateTimeRangeSymbol[symbolGroup.Captures.Count];
					for (int i = 0; i < symbolGroup.Captures.Count; i++)
					{
						result.m_aSymbols[i].Symbol = symbolGroup.Captures[i].Value;
						// The character pattern can admit text that is not a date, so the
						// conversion depends on DateTimeUtils.ParseUtc alone.
						result.m_aSymbols[i].Value = DateTimeUtils.ParseUtc(symbolValGroup.Captures[i].Value);
					}
				}
			}
			else
			{
				throw new System.ApplicationException("date spec invalid");
			}

			return (result);
		}

		#endregion
	}
}
