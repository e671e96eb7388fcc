/*
 * Static helpers that forward local and UTC conversion, string serialization and parsing to
 * CoreImpl.Base.DateTimeExtensions, plus two helpers that relabel a DateTime as UTC without
 * converting its clock value.
 */
using System;
using System.Data.SqlTypes;
namespace RaltaDor.IceNet.Sdk.Utils
{
	/// <summary>
	/// Facade over the core's DateTimeExtensions so SDK callers keep one namespace; only AsUtc and
	/// AsUtcWithSqlMinValue add logic here.
	/// </summary>
	public static class DateTimeUtils
	{
		/// <summary>
		/// DateTime.SpecifyKind keeps the ticks and changes only the Kind, so these are the extreme
		/// DateTime values marked as UTC.
		/// </summary>
		public static readonly DateTime MinValueUtc = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
		public static readonly DateTime MaxValueUtc = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);

		public static DateTime ToLocalTime(DateTime time)
		{
			return CoreImpl.Base.DateTimeExtensions.ToLocalDateTime(time);
		}

		public static DateTime ToUtcTime(DateTime time)
		{
			return CoreImpl.Base.DateTimeExtensions.ToUtcDateTime(time);
		}

		public static string SerializeUtc(this DateTime time)
		{
			return CoreImpl.Base.DateTimeExtensions.ToUtcString(time);
		}

		public static DateTime ParseUtc(string utcString)
		{
			return CoreImpl.Base.DateTimeExtensions.ParseUtcString(utcString);
		}

		public static bool TryParseUtc(string utcString, out DateTime result)
		{
			return CoreImpl.Base.DateTimeExtensions.TryParseUtcString(utcString, out result);
		}

		public static string RenderLocal(DateTime time)
		{
			return CoreImpl.Base.DateTimeExtensions.ToLocalTimeString(time);
		}

		public static DateTime ParseLocal(string localTimeString)
		{
			return CoreImpl.Base.DateTimeExtensions.ParseLocalTimeString(localTimeString);
		}

		/// <summary>
		/// Relabels the value as UTC without shifting it, so a Local 10:00 becomes 10:00 UTC rather
		/// than being converted.
		/// </summary>
		public static DateTime AsUtc(this DateTime dt)
		{
			return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
		}

		public static DateTime AsUtcWithSqlMinValue(this DateTime dt)
		{
			// DateTime equality compares ticks and ignores Kind, so any input equal to
			// SqlDateTime.MinValue is replaced by MinValueUtc, and every other value is only
			// relabelled as UTC.
			return dt == (DateTime)SqlDateTime.MinValue ? MinValueUtc : DateTime.SpecifyKind(dt, DateTimeKind.Utc);
		}
	}
}
