/*
 * Converts DateTime values between UTC and local time, and to and from invariant-culture ISO 8601
 * text; every parse method returns UTC.
 */
using System;
using System.Globalization;

namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
	public static class DateTimeUtils
	{
		internal static readonly string s_isoFormatRead_Z = "yyyy-MM-ddTHH:mm:ss.FFFFFFFZ";

		internal static readonly string s_isoFormatRead_TZ = "yyyy-MM-ddTHH:mm:ss.FFFFFFFzzz";

		internal static readonly string s_isoFormatWrite = "yyyy-MM-ddTHH:mm:ssZ";

		public static DateTime ToLocalTime(DateTime time)
		{
			return time.ToLocalTime();
		}

		public static DateTime ToUtcTime(DateTime time)
		{
			return time.ToUniversalTime();
		}

		public static string SerializeUtc(DateTime time)
		{
			// Fractional seconds are dropped, and the value is formatted as given, with no
			// conversion first.
			return time.ToString(s_isoFormatWrite, CultureInfo.InvariantCulture.DateTimeFormat);
		}

		public static DateTime ParseUtc(string utcString)
		{
			if (utcString.EndsWith("Z"))
			{
				// Both styles give a UTC-kind result, so ToUtcTime leaves it unchanged.
				return ToUtcTime(DateTime.ParseExact(utcString, s_isoFormatRead_Z, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal));
			}
			// A numeric offset parses to local time, which ToUtcTime shifts back: 10:00+02:00
			// becomes 08:00 UTC.
			return ToUtcTime(DateTime.ParseExact(utcString, s_isoFormatRead_TZ, CultureInfo.InvariantCulture.DateTimeFormat));
		}

		public static string RenderLocal(DateTime time)
		{
			return ToLocalTime(time).ToString();
		}

		public static DateTime ParseLocal(string localTimeString)
		{
			// Parses with the current culture; ToUtcTime treats the unspecified-kind result as
			// local.
			return ToUtcTime(DateTime.Parse(localTimeString));
		}
	}
}
