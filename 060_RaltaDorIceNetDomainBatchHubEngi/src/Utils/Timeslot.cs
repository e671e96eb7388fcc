/*
 * Describes a weekly time window on one weekday in a given time zone and tests UTC instants
 * against it. The constructor parses start and end as time-of-day strings between 0 and 24 hours,
 * and IsInTimeslot converts the instant into that zone before comparing the weekday and the time
 * of day.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Utils
{
    public class Timeslot
    {
        public DayOfWeek DayOfWeek { get; private set; }
        public TimeZoneInfo TimeZone { get; private set; }
        public TimeSpan StartTime { get; private set; }
        public TimeSpan EndTime { get; private set; }

        public Timeslot(DayOfWeek dayOfWeek, TimeZoneInfo timezone, string startTime, string endTime)
        {
            ExceptionUtils.CheckParamNotNull("timezone", timezone);
            ExceptionUtils.CheckParamNotNull("startTime", startTime, true);
            ExceptionUtils.CheckParamNotNull("endTime", endTime, true);
            DayOfWeek = dayOfWeek;
            TimeZone = timezone;
            TimeSpan dtStartTime;
            // A bare number such as 5 parses as 5 days, or 120 hours, which the range check
            // rejects.
            if (!TimeSpan.TryParse(startTime, out dtStartTime) || dtStartTime.TotalHours > 24 || dtStartTime.TotalHours < 0)
                throw new ArgumentException("Invalid value for argument startTime. The value must conform to the HH:MM:SS pattern.", "startTime");

            TimeSpan dtEndTime;
            // The end may be exactly 24:00:00, the end of the day, which TryParse alone would not
            // accept as an hour value; the start time has no such case.
            if (endTime.Trim() == "24:00:00")
                dtEndTime = TimeSpan.FromHours(24);
            else if (!TimeSpan.TryParse(endTime, out dtEndTime) || dtEndTime.TotalHours > 24 || dtEndTime.TotalHours < 0)
                throw new ArgumentException("Invalid value for argument endTime. The value must conform to the HH:MM:SS pattern.", "endTime");

            StartTime = dtStartTime;
            EndTime = dtEndTime;
        }

        public bool IsInTimeslot(DateTime utcTimestamp)
        {
            // A DateTime of kind Local makes ConvertTimeFromUtc throw; Utc and Unspecified values
            // are treated as UTC.
            var dtTime = TimeZoneInfo.ConvertTimeFromUtc(utcTimestamp, TimeZone);
            var timeOfDay = dtTime.TimeOfDay;

            // Start before end gives a same-day window with both ends inclusive. Otherwise the
            // window wraps past midnight: Friday 22:00 to 02:00 matches Friday from 22:00 and
            // Saturday up to 02:00. Equal start and end also take the wrapping branch.
            if (StartTime < EndTime)
            {
                if (dtTime.DayOfWeek == DayOfWeek && 
                    StartTime <= timeOfDay && timeOfDay <= EndTime)
                {
                    return true;
                }
            }
            else
            {
                //  different days
                if (dtTime.DayOfWeek == DayOfWeek && 
                    StartTime <= timeOfDay)
                {
                    return true;
                }

                if (dtTime.DayOfWeek == NextDay(DayOfWeek) && 
                    timeOfDay <= EndTime)
                {
                    return true;
                }
            }

            return false;
        }

        private DayOfWeek NextDay(DayOfWeek dayOfWeek)
        {
            // Wraps Saturday (6) around to Sunday (0).
            return (DayOfWeek)(((int)dayOfWeek + 1) % 7);
        }
    }
}
