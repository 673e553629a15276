using System;
using System.Diagnostics;

namespace MellaLio
{
	/// <summary>
	/// Handles logging of messages to the eventlog and to monitor internal state.
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// Event log source
		/// </summary>
		public static string EventLogSourceName = "MellaLio";

		/// <summary>
		/// The static constructor runs once, before the first Logger member is used. Looking for
		/// and creating the source need admin rights, so any failure is swallowed and logging
		/// carries on without it.
		/// </summary>
		static Logger()
		{
			// Proactively ensure our EventLog source always exists.  This will require admin privs.
			// This can fail if EventLogPermissions insufficient.
			try
			{
				if (!EventLog.SourceExists(EventLogSourceName))
				{
					// The source is registered under the Application log. The first entry written
					// here confirms the registration took effect.
					EventLog.CreateEventSource(EventLogSourceName, "Application");

					EventLog.WriteEntry(EventLogSourceName, "MellaLio Event Source Created.", EventLogEntryType.Information);
				}
			}
			catch (Exception) { }
		}
		
		static bool _DebugOn;
		/// <summary>
		/// Can turn debug messages on or off at runtime
		/// </summary>
		public static bool DebugOn
		{
			get { return _DebugOn; }
			set { _DebugOn = value; }
		}

		/// <summary>
		/// Logs a regular, high-importance message to the EventLog
		/// </summary>
		/// <param name="message"></param>
		/// <param name="entryType"></param>
		public static void LogMessage(string message, EventLogEntryType entryType)
		{
			// The debug output is written before the EventLog attempt, so the message still shows
			// up in the debugger when the EventLog write fails.
			Debug.WriteLine("Log" +entryType +":  " + message);
			// Attempt to write to Local Machines Application log; failures are ignored.
			// The account executing this method may not have priviledge to log events to the EventLog. This can
			// cause some difficult to trace issues.
			try
			{
				EventLog.WriteEntry(EventLogSourceName, message, entryType);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Logs a regular, low-importance message to the EventLog
		/// </summary>
		/// <param name="message"></param>
		public static void LogDebug(string message)
		{
			// When DebugOn is off, debug messages go only to the debugger and never to the
			// EventLog or subscribers.
			if (DebugOn)
			{
				LogMessage(message, EventLogEntryType.Information);

				// Subscribers are notified only when DebugOn is set, after the EventLog write has
				// been attempted.
				if (DebugLogged != null)
					DebugLogged(message);
			}
			else
				Debug.WriteLine("Debug:  " + message);
		}

		public delegate void DebugMessageHandler(string message);
		public static event DebugMessageHandler DebugLogged;
	}
}
