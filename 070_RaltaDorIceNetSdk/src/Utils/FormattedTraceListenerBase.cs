using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Trace listener base that writes each trace event as one line, prefixed with a timestamp
    /// unless TimestampKind is Unspecified; settings come as "key=value,key=value" initializeData.
    /// </summary>
    public abstract class FormattedTraceListenerBase : TraceListener
    {
        /// <summary>
        /// Only Unspecified is treated differently: it drops the timestamp. Every other kind prints
        /// DateTime.Now.
        /// </summary>
        public DateTimeKind TimestampKind { get; set; } = DateTimeKind.Local;

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            if (Filter == null || Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
            {
                WriteLine((TimestampKind == DateTimeKind.Unspecified ? "" : DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ", CultureInfo.InvariantCulture))
                    + eventType + ": " + message);
            }
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            // With null args the format text is written as is. Otherwise it is formatted before
            // filtering, and a literal brace must be doubled or string.Format throws
            // FormatException.
            TraceEvent(eventCache, source, eventType, id, args == null ? format : string.Format(CultureInfo.InvariantCulture, format, args));
        }

        protected Dictionary<string, string> GetInitializeDataSettings(string initializeData)
        {
            var settings = new Dictionary<string, string>();
            // Empty entries are skipped, so "a=1,,b=2," is accepted. Values cannot contain commas,
            // but "k=a=b" gives k the value "a=b". A repeated key makes Add throw
            // ArgumentException.
            foreach (string entry in initializeData.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split(new char[] { '=' }, 2);
                if (pair.Length != 2)
                    throw new ArgumentException("Invalid settings format.", "settings");
                settings.Add(pair[0].Trim(), pair[1].Trim());
            }
            return settings;
        }
    }
}
