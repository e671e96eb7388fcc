using System;
using System.Runtime.InteropServices;

namespace RaltaDor.IceNet.Sdk.Utils
{
	/// <summary>
	/// Implements TraceListener for DebugView and VS .NET.
	/// It initializes trace listener from configuration defined as:
	/// <system.diagnostics>
	///		<trace>
	///			<listeners>
	///				<add name="MyListener"
	///					 type="RaltaDor.IceNet.Sdk.Utils.DebugTraceListener"
	///					 initializeData="timestamp=none"/>
	///			</listeners>
	///		</trace>
	///	</system.diagnostics>
	///	Initialize options are:
	///		timestamp	- none or local
	/// </summary>
	public class DebugTraceListener : FormattedTraceListenerBase
	{
		[DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
		internal static extern void OutputDebugString(string message);

		/// <summary>
		/// The empty initializeData yields no settings, so TimestampKind keeps the base class
		/// default.
		/// </summary>
		public DebugTraceListener() : this("") { }

		public DebugTraceListener(string initializeData)
		{
			try
			{
				GetInitializeData(initializeData);
			}
			catch (Exception ex)
			{
				ExceptionUtils.ThrowConfigurationError(ex, "DebugTraceListener configuration error. Invalid format of [initializeData] attribute in <system.diagnostics> configuration: " + ex.Message);
			}
		}

		private void GetInitializeData(string initializeData)
		{
			string timestamp;
			// Unrecognised timestamp values are ignored rather than rejected, leaving the default
			// in place.
			if (GetInitializeDataSettings(initializeData).TryGetValue("timestamp", out timestamp))
			{
				if (string.Equals(timestamp, "none", StringComparison.OrdinalIgnoreCase))
					TimestampKind = DateTimeKind.Unspecified;
				else if (string.Equals(timestamp, "local", StringComparison.OrdinalIgnoreCase))
					TimestampKind = DateTimeKind.Local;
			}
		}

		public override void Write(string message)
		{
			if (NeedIndent)
				WriteIndent();
			OutputDebugString(message);
		}

		/// <summary>
		/// Sets NeedIndent after the line so the next write starts with indentation, matching
		/// TraceListener's own convention.
		/// </summary>
		public override void WriteLine(string message)
		{
			if (NeedIndent)
				WriteIndent();
			OutputDebugString(message + Environment.NewLine);
			NeedIndent = true;
		}
	}
}
