using System;
using System.Data.SqlTypes;
using System.Globalization;

namespace RaltaDor.IceNet.CoreImpl.Base;

public static class DateTimeExtensions
{
  /// <summary>
  /// The name says seconds, but the value is ticks per day: 86,400 s × 10,000,000.
  /// </summary>
  internal const long TICKS_PER_SECOND = 864000000000L; // ticks (100 ns) per day
  internal const long EPOCH_SECONDS = 3155378112000000000L;
  /// <summary>
  /// F drops trailing zeros in the fraction, and the literal Z only marks UTC without converting.
  /// For example, 12:00:00.5 UTC is written as "…T12:00:00.5Z".
  /// </summary>
  internal const string DateTimeFormat = @"yyyy-MM-ddTHH:mm:ss.FFFFFFFZ";
  internal const string DateTimeFormatFull = @"yyyy-MM-ddTHH:mm:ss.FFFFFFFzzz";
  /// <summary>
  /// Whole seconds only, so a round trip through ToUtcString loses any sub-second part.
  /// </summary>
  internal const string DateTimeFormatFullSimple = @"yyyy-MM-ddTHH:mm:ssZ";

  public static readonly DateTime MIN_UTC_VALUE = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);


  public static readonly DateTime MAX_UTC_VALUE = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);

  /// <summary>
  /// Converts from UTC to local time.
  /// Same as <see cref="DateTime.ToLocalTime"/>
  /// </summary>
  /// <param name="time">The time to convert. The Kind attribute of <b>dt</b> be Utc</param>
  /// <returns>The dt in the local time.</returns>
  public static DateTime ToLocalDateTime(DateTime time)
  {
    return time.ToLocalTime();
  }

  /// <summary>
  /// Converts from local time to UTC.
  /// Same as <see cref="DateTime.ToUniversalTime"/>
  /// </summary>
  /// <param name="time">The time to convert.The Kind attribute of <b>dt</b> can be Local or Unspecified</param>
  /// <returns>A DateTime that represents the UTC time</returns>
  public static DateTime ToUtcDateTime(DateTime time)
  {
    return time.ToUniversalTime();
  }


  /// <summary>
  /// Converts UTC to String. UTC in this string representation is always appended with a characters trailing the hours, minutes
  /// and seconds to make it easier to distinguish between UTC and local time strings.
  /// </summary>
  /// <param name="time">time to convert to string</param>
  /// <returns>String representation of the utc-time</returns>
  public static string ToUtcString(DateTime time)
  {
    // No conversion is done. The value is printed as is, and Z is appended even when Kind is
    // Local.
    return time.ToString(DateTimeFormatFullSimple, CultureInfo.InvariantCulture.DateTimeFormat);
  }

  /// <summary>
  /// The time string is expected to be in utc representation. It will be converted to a UTC DateTime (DateTime.Kind == DateTimeKind.Utc)
  /// </summary>
  /// <param name="utcString">The time string is expected to be in utc representation</param>
  /// <returns>A utc DateTime</returns>
  public static DateTime ParseUtcString(string utcString)
  {
    // A trailing Z selects the UTC format. Otherwise an offset such as "+02:00" is required, and
    // AdjustToUniversal shifts by it. For example, "…T12:00:00+02:00" gives 10:00 UTC.
    return utcString.EndsWith("Z")
        ? DateTime.ParseExact(utcString, DateTimeFormat, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal)
        : DateTime.ParseExact(utcString, DateTimeFormatFull, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal);
  }

  /// <summary>
  /// Converts the specified string representation of a date and time to its DateTime equivalent
  /// and returns a value that indicates whether the conversion succeeded.
  /// </summary>
  /// <param name="utcString">The string representation of a date and time to convert.</param>
  /// <param name="result">When this method returns, contains the DateTime value equivalent to the date and time contained in s,
  /// if the conversion succeeded, or MinValue if the conversion failed.</param>
  /// <returns>true if the s parameter was converted successfully; otherwise, false.</returns>
  public static bool TryParseUtcString(string utcString, out DateTime result)
  {
    // Throws NullReferenceException on null input instead of returning false.
    return utcString.EndsWith("Z")
        ? DateTime.TryParseExact(utcString, DateTimeFormat, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out result)
        : DateTime.TryParseExact(utcString, DateTimeFormatFull, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out result); ;
  }

  /// <summary>
  /// Returns a local time string
  /// </summary>
  /// <param name="time"></param>
  /// <returns>String representation of the local time</returns>
  public static string ToLocalTimeString(DateTime time)
  {
    // Uses the current culture, so the output varies by host and is not meant for parsing back.
    return ToLocalDateTime(time).ToString();
  }


  /// <summary>
  /// Converts the specified string representation of a date and time to its Utc DateTime equivalent.
  /// </summary>
  /// <param name="localTimeString">The string representation of a local time to convert.</param>
  /// <returns>the Utc representation of the local string</returns>
  public static DateTime ParseLocalTimeString(string localTimeString)
  {
    // Parses in the current culture. A string without an offset is taken as local time.
    return ToUtcDateTime(DateTime.Parse(localTimeString));
  }


  /// <summary>
  /// Sets the the Kind-attribute of the Date parameter to utc.
  /// Per default all DateTimes in C#-Runtime are timezone relative.
  /// </summary>
  /// <param name="dt">The time to set to UTC</param>
  /// <returns><b>dt</b> with Kind==Utc</returns>
  public static DateTime AsUtc(this DateTime dt)
  {
    return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
  }

  /// <summary>
  /// Sets the the Kind-attribute of the Date parameter to utc unless it has the value of SqlDateTime.MinValue
  /// in which case it is expanded to the min value of a DateTime using ISO8601 (UTC,100ns ticks) instead
  /// of SQL Server representation (1753-01-01)
  /// See <see cref="DateTimeExtensions.MIN_UTC_VALUE"/>
  /// </summary>
  /// <param name="dt">The time to set to UTC</param>
  /// <returns><b>dt</b> with Kind==Utc</returns>
  public static DateTime AsUtcDefaultIfMin(this DateTime dt)
  {
    // SQL Server's smallest datetime (1753-01-01) is mapped to DateTime.MinValue in UTC, so both
    // stores share one "no date" value.
    if (dt == (DateTime)SqlDateTime.MinValue)
    {
      return MIN_UTC_VALUE;
    }

    return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
  }


  /// <summary>
  /// Means in the runtime the displayed time will not be converted (ToLocalTime()) to a local time according to the host pc configuration.
  /// </summary>
  /// <param name="dt">DateTime to set the Kind attribute to DateTimeKind.Unspecified</param>
  /// <returns><b>dt</b> with Kind==Unspecified</returns>
  public static DateTime AsUnspecifiedTime(this DateTime dt)
  {
    return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
  }
} // DateTimeExtensions
