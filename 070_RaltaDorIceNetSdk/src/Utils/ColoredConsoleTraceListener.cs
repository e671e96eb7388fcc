/*
 * A console trace listener that colors each trace event by its TraceEventType. The constructor
 * fills a per-instance map from event type to foreground color. Each TraceEvent call switches the
 * console color, writes through the base listener, and then restores the color that was active
 * before.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public class ColoredConsoleTraceListener : ConsoleTraceListener
	{
		public ColoredConsoleTraceListener()
			: this("")
		{
		}

		Dictionary<TraceEventType, ConsoleColor> _dcMapping = new Dictionary<TraceEventType, ConsoleColor>();

		public ColoredConsoleTraceListener(string initializeData)
			: base()
		{
			// This changes the background for the whole console, not only for this listener's
			// output.
			Console.BackgroundColor = ConsoleColor.Black;
			_dcMapping.Add(TraceEventType.Verbose, ConsoleColor.Blue);
			_dcMapping.Add(TraceEventType.Information, ConsoleColor.Green);
			_dcMapping.Add(TraceEventType.Warning, ConsoleColor.Yellow);
			_dcMapping.Add(TraceEventType.Error, ConsoleColor.DarkRed);
			_dcMapping.Add(TraceEventType.Critical, ConsoleColor.Red);
			_dcMapping.Add(TraceEventType.Start, ConsoleColor.DarkCyan);
			_dcMapping.Add(TraceEventType.Stop, ConsoleColor.DarkCyan);
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
		{
			// The message is passed as the argument to the "{0}" format, so braces inside the
			// message are printed as they are and not read as placeholders.
			TraceEvent(eventCache, source, eventType, id, "{0}", message);
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
		{
			// The caller's color is saved so that later console output keeps it.
			ConsoleColor oColor = Console.ForegroundColor;
			Console.ForegroundColor = MapColor(eventType, oColor);
			base.TraceEvent(eventCache, source, eventType, id, format, args);
			Console.ForegroundColor = oColor;
		}

		/// <summary>
		/// Event types that are not in the map, such as Suspend, Resume or Transfer, keep the
		/// current color.
		/// </summary>
		private ConsoleColor MapColor(TraceEventType eEventType, ConsoleColor nDefault)
		{
			if (_dcMapping.ContainsKey(eEventType))
			{
				return _dcMapping[eEventType];
			}
			else
			{
				return nDefault;
			}
		}
	}
}
