/*
 * Forwards every message from Unity's log to subscribers as a LogEntry, with Unity's log type
 * mapped to a severity.
 */
using System;
using UnityEngine;


namespace Evdarel.Utilities.Logging.Input
{
    /// <summary>
    /// A log input implementation that reads messages from Unity's logger.
    /// </summary>
    public sealed class UnityLogInput : ILogInput, IDisposable
    {
        public event Action<ILogInput, LogEntry> LogEntryEmitted;

        public UnityLogInput()
        {
            // The threaded callback can fire on threads other than the main one, so subscribers
            // must tolerate that; Dispose removes the handler again.
            UnityEngine.Application.logMessageReceivedThreaded += OnUnityMessageReceived;
        }

        public void Dispose()
        {
            UnityEngine.Application.logMessageReceivedThreaded -= OnUnityMessageReceived;
        }

        private void OnUnityMessageReceived(string condition, string stacktrace, LogType type)
        {
            LogEntryEmitted?.Invoke(this,
                new LogEntry(condition,
                    stacktrace,
                    type));
        }
    }
}
