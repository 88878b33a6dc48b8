/*
 * An immutable log record holding the message, stack trace, severity and creation time, built
 * either directly or from a Unity log type.
 */
using System;
using UnityEngine;


namespace Evdarel.Utilities.Logging
{
	public readonly struct LogEntry : IEquatable<LogEntry>
	{
		public string Message { get; }

		public string Stacktrace { get; }

		public LogSeverity Severity { get; }

		public DateTime Time { get; }


		public LogEntry(string message, string stacktrace, LogSeverity severity)
		{
			Message = message;
			Stacktrace = stacktrace;
			Severity = severity;
			Time = DateTime.Now;
		}

		/// <summary>
		/// Starts as Debug, so any log type not listed below stays Debug; Assert counts as Error
		/// and Exception as Fatal.
		/// </summary>
		public LogEntry(string message, string stacktrace, LogType type) : this(message, stacktrace, LogSeverity.Debug)
		{
			switch (type)
			{
				case LogType.Error:
				case LogType.Assert:
					Severity = LogSeverity.Error;
					break;
				case LogType.Exception:
					Severity = LogSeverity.Fatal;
					break;
				case LogType.Warning:
					Severity = LogSeverity.Warning;
					break;
				case LogType.Log:
					Severity = LogSeverity.Debug;
					break;
			}
		}

		/// <summary>
		/// Time is left out, so repeats of one message and stack trace at the same severity compare
		/// equal, which lets HtmlLogOutput count them.
		/// </summary>
		public bool Equals(LogEntry other)
		{
			return Message == other.Message && Stacktrace == other.Stacktrace && Severity == other.Severity;
		}

		public override int GetHashCode()
		{
			// Combines the same three fields as Equals, so equal entries hash alike; overflow
			// wraps inside the unchecked block.
			unchecked
			{
				var hashCode = Message != null ? Message.GetHashCode() : 0;
				hashCode = (hashCode * 397) ^ (Stacktrace != null ? Stacktrace.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (int) Severity;
				return hashCode;
			}
		}
	}
}
