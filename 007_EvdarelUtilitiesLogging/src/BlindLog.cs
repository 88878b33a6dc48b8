/*
 * A static entry point that turns calls made anywhere into log entries on one shared input, which
 * a logger picks up once Input is mapped to outputs in its configuration. Each call records the
 * caller's current stack trace along with the message.
 */
using System;
using Evdarel.Utilities.Logging.Input;


namespace Evdarel.Utilities.Logging
{
    public static class BlindLog
    {
        private static readonly BlindLogInput _input = new BlindLogInput();


        public static ILogInput Input => _input;


        public static void Info(string message)
        {
            Log(message,
                LogSeverity.Info);
        }

        public static void Debug(string message)
        {
            Log(message,
                LogSeverity.Debug);
        }

        public static void Warning(string message)
        {
            Log(message,
                LogSeverity.Warning);
        }

        public static void Error(string message)
        {
            Log(message,
                LogSeverity.Error);
        }

        public static void Fatal(string message)
        {
            Log(message,
                LogSeverity.Fatal);
        }

        /// <summary>
        /// If no logger has subscribed to Input yet, the event has no handlers and the entry is
        /// dropped.
        /// </summary>
        public static void Log(string message, LogSeverity severity)
        {
            _input.NotifyMessageReceived(message,
                Environment.StackTrace,
                severity);
        }
    }
}
