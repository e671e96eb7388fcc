using System;
using System.Data.SqlTypes;
namespace RaltaDor.IceNet.Sdk.Utils
{
	/// <summary>
	/// Facade over the SdkCore DateTimeUtils so SDK callers keep one namespace; only AsUtc and
	/// AsUtcWithSqlMinValue add logic here.
	/// </summary>
	public static class DateTimeUtils
	{
		public static readonly DateTime MinValueUtc = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
		public static readonly DateTime MaxValueUtc = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);

		public static DateTime ToLocalTime(DateTime time)
		{
			return RaltaDor.IceNet.SdkCore.Utils.DateTimeUtils.ToLocalTime(time);
		}

		public static DateTime ToUtcTime(DateTime time)
		{
			return RaltaDor.IceNet.SdkCore.Utils.DateTimeUtils.ToUtcTime(time);
		}

		public static string SerializeUtc(DateTime time)
		{
			return RaltaDor.IceNet.SdkCore.Utils.DateTimeUtils.SerializeUtc(time);
		}

		public static DateTime ParseUtc(string utcString)
		{
			return RaltaDor.IceNet.SdkCore.Utils.DateTimeUtils.ParseUtc(utcString);
		}

		public static bool TryParseUtc(string utcString, out DateTime result)
		{
			return RaltaDor.IceNet.SdkCore.Utils.DateTimeUtils.TryParseUtc(utcString, out result);
		}

		public static string RenderLocal(DateTime time)
		{
			return RaltaDor.IceNet.SdkCore.Utils.DateTimeUtils.RenderLocal(time);
		}

		public static DateTime ParseLocal(string localTimeString)
		{
			return RaltaDor.IceNet.SdkCore.Utils.DateTimeUtils.ParseLocal(localTimeString);
		}

		/// <summary>
		/// Changes only the Kind flag, never the ticks, so a local time passed here is
		/// reinterpreted rather than converted.
		/// </summary>
		public static DateTime AsUtc(this DateTime dt)
		{
			return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
		}

		/// <summary>
		/// Maps the SQL Server minimum datetime back to DateTime.MinValue, because a stored "no
		/// value" comes back as SqlDateTime.MinValue rather than DateTime.MinValue; any other value
		/// keeps its ticks and is only relabelled as UTC.
		/// </summary>
		public static DateTime AsUtcWithSqlMinValue(this DateTime dt)
		{
			return dt == (DateTime)SqlDateTime.MinValue ? MinValueUtc : DateTime.SpecifyKind(dt, DateTimeKind.Utc);
		}
	}
}
