/*
 * Trace listener that writes trace output to a Windows event log. The constructor parses
 * initializeData into a key/value map, requires the 'log' and 'source' settings and opens an
 * EventLog on the local machine; any failure there goes to ExceptionUtils.ThrowConfigurationError.
 * The write and trace methods apply the configured Filter, map the severity and id to an
 * EventInstance and write the text as insertion strings. Close and Dispose close the underlying
 * EventLog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Globalization;

namespace RaltaDor.IceNet.Sdk.Utils
{
	/// <summary>
	/// Implements own TraceListener for EventLog.
	/// It initializes trace listener from configuration defined as:
	/// <system.diagnostics>
	///		<trace>
	///			<listeners>
	///				<add name="MyListener"
	///					 type="RaltaDor.IceNet.Sdk.Utils.EventLogTraceListener"
	///					 initializeData="log=Application,source=#(SetupName)"/>
	///			</listeners>
	///		</trace>
	///	</system.diagnostics>
	///	Initialize options are:
	///		log		- name of the log
	///		source	- name of log source
	/// </summary>
	public class EventLogTraceListener : TraceListener
	{
		#region Members

		private bool _configurationError;
		private string _strLogName;
		private string _strSource;
		private EventLog _log;

		#endregion

		#region Constructors

		public EventLogTraceListener(string initializeData)
		{
			// Null or malformed initializeData, a duplicate key or a missing setting all raise
			// exceptions here, which are reported as one configuration error that carries the
			// original exception.
			try
			{
				GetInitializeData(initializeData);
			}
			catch(Exception ex)
			{
				_configurationError = true;
				ExceptionUtils.ThrowConfigurationError(ex, "EventLogTraceListener configuration error. Invalid format of [initializeData] attribute in <system.diagnostics> configuration: " + ex.Message);
			}
		}

		#endregion

		#region Methods

		private void GetInitializeData(string initializeData)
		{
			Dictionary<string, string> settings = GetInitializeDataSettings(initializeData);

			if (!settings.TryGetValue("log", out _strLogName))
				throw new ArgumentException("[log] setting is missing in [initializeData] attribute.", "initializeData");

			if (!settings.TryGetValue("source", out _strSource))
				throw new ArgumentException("[source] setting is missing in [initializeData] attribute.", "initializeData");

			_strSource = LoggingUtils.ReplaceCmdlineParam(_strSource);

			// "." names the local computer.
			_log = new EventLog(_strLogName, ".", _strSource);
		}

		public override void Close()
		{
			if (_log != null)
				_log.Close();
		}

		/// <summary>
		/// With disposing true this goes through the overridable Close; otherwise the log is closed
		/// and the reference dropped directly. The base Dispose runs even if closing throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					Close();
				}
				else
				{
					if (_log != null)
						_log.Close();

					_log = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		public override void Write(string message)
		{
			if (_log != null)
				_log.WriteEntry(message);
		}

		/// <summary>
		/// No newline is added, so each WriteLine call, like each Write call, becomes its own event
		/// log entry.
		/// </summary>
		public override void WriteLine(string message)
		{
			Write(message);
		}

		public override void TraceEvent(
			TraceEventCache eventCache,
			string source, TraceEventType severity,
			int id, string format,
			params object[] args)
		{
			if (Filter != null && !Filter.ShouldTrace(
					eventCache,
					source,
					severity,
					id,
					format,
					args,
					null,
					null))
				return;

			EventInstance evt = CreateEventInstance(severity, id);

			// With no args the format is written as-is. With args and an empty format, each
			// argument becomes its own insertion string. Otherwise the args are formatted into
			// format using the invariant culture, so "{0} of {1}" with 3 and 5 gives "3 of 5".
			if (args == null)
				_log.WriteEvent(evt, new string[1] { format });
			else if (String.IsNullOrEmpty(format))
			{
				string[] strParams = new string[args.Length];
				for (int i = 0; i < args.Length; i++)
					strParams[i] = args[i].ToString();
				_log.WriteEvent(evt, strParams);
			}
			else
				_log.WriteEvent(evt, new string[1] { String.Format(CultureInfo.InvariantCulture, format, args) });
		}

		public override void TraceEvent(
			TraceEventCache eventCache,
			string source,
			TraceEventType severity,
			int id,
			string message)
		{
			if (Filter != null && !Filter.ShouldTrace(
					eventCache,
					source,
					severity,
					id,
					message,
					null,
					null,
					null))
				return;

			EventInstance evt = CreateEventInstance(severity, id);
			_log.WriteEvent(evt, new string[1] { message });
		}

		public override void TraceData(
			TraceEventCache eventCache,
			string source,
			TraceEventType severity,
			int id,
			object data)
		{
			if (Filter != null && !Filter.ShouldTrace(
					eventCache,
					source,
					severity,
					id,
					null,
					null,
					data,
					null))
				return ;

			EventInstance evt = CreateEventInstance(severity, id);
			_log.WriteEvent(evt, new object[1] { data });
		}

		public override void TraceData(
			TraceEventCache eventCache,
			string source,
			TraceEventType severity,
			int id,
			params object[] data)
		{
			if (Filter != null && !Filter.ShouldTrace(
					eventCache,
					source,
					severity,
					id,
					null,
					null,
					null,
					data))
				return ;

			EventInstance evt = CreateEventInstance(severity, id);

			StringBuilder sbData = new StringBuilder();
			// Items are joined with ", " and null items add no text, so 1, null, 3 gives "1, , 3";
			// a null array writes an empty string.
			if (data != null)
			{
				for (int i = 0; i < data.Length; i++)
				{
					if (i != 0)
						sbData.Append(", ");
					if (data[i] != null)
						sbData.Append(data[i].ToString());
				}
			}
			_log.WriteEvent(evt, sbData.ToString());
		}

		/// <summary>
		/// Builds the event with category 0 after clamping the id to 0..65535, so 70000 becomes
		/// 65535 and -5 becomes 0.
		/// </summary>
		private EventInstance CreateEventInstance(TraceEventType severity, int id)
		{
			// maximum id value for this class is 65535
			if (id > 65535)
				id = 65535;
			// minimum id value for this class is 0
			if (id < 0)
				id = 0;
			EventInstance evt = new EventInstance(id, 0);

			// Critical and Error map to Error, Warning maps to Warning, and every other type, such
			// as Verbose or Start, maps to Information.
			if (severity == TraceEventType.Error || severity == TraceEventType.Critical)
				evt.EntryType = EventLogEntryType.Error;
			else if (severity == TraceEventType.Warning)
				evt.EntryType = EventLogEntryType.Warning;
			else
				evt.EntryType = EventLogEntryType.Information;

			return evt;
		}

		protected Dictionary<string, string> GetInitializeDataSettings(string initializeData)
		{
			Dictionary<string, string> settings = new Dictionary<string, string>();

			// Entries split on commas, skipping empty ones, and each entry splits only at its
			// first '=', so values may contain '='. Keys match case-sensitively, and a repeated
			// key makes Add throw. For example, "log=Application,source=X" gives log=Application
			// and source=X.
			foreach (string entry in initializeData.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = entry.Split(new char[] { '=' }, 2);
				if (pair.Length != 2)
					throw new ArgumentException("Invalid settings format.", "settings");

				settings.Add(pair[0].Trim(), pair[1].Trim());
			}

			return settings;
		}

		#endregion
	}
}
