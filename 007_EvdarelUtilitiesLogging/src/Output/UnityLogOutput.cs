/*
 * Writes each entry back to Unity's console at the matching level, as the message, then a blank
 * line, then the stack trace.
 */
using System;
using UnityEngine;


namespace Evdarel.Utilities.Logging.Output
{
	public sealed class UnityLogOutput : ILogOutput
	{
		private const string MESSAGE_FORMAT = "{0}\n\n{1}";


		public void Log(LogEntry entry)
		{
			// Debug and Info log normally, Warning logs as a warning, and Error and Fatal log as
			// errors; any other value throws.
			switch (entry.Severity)
			{
				case LogSeverity.Debug:
				case LogSeverity.Info:
					Debug.LogFormat(MESSAGE_FORMAT, entry.Message, entry.Stacktrace);
					break;
				case LogSeverity.Warning:
					Debug.LogWarningFormat(MESSAGE_FORMAT, entry.Message, entry.Stacktrace);
					break;
				case LogSeverity.Error:
				case LogSeverity.Fatal:
					Debug.LogErrorFormat(MESSAGE_FORMAT, entry.Message, entry.Stacktrace);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}


		/// <summary>
		/// Nothing is buffered, so there is nothing to flush.
		/// </summary>
		public void Flush()
		{
		}
	}
}
