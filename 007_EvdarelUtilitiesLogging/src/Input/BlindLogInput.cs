/*
 * Turns direct calls into LogEntry events carrying the given stack trace and severity, timestamped
 * when the call is made.
 */
using System;


namespace Evdarel.Utilities.Logging.Input
{
    internal class BlindLogInput : ILogInput
    {
        public void NotifyMessageReceived(string message, string stackTrace, LogSeverity severity)
        {
            LogEntryEmitted?.Invoke(this,
                new LogEntry(message,
                    stackTrace,
                    severity));
        }


        public event Action<ILogInput, LogEntry> LogEntryEmitted;
    }
}
