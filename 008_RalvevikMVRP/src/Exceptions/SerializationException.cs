using System;

namespace Ralvevik.MVRP.Exceptions {
    /// <summary>
    /// A model's bytes could not be written or read; SerializationLog holds the trace up to the failure.
    /// </summary>
    public sealed class SerializationException : Exception {
        public SerializationException(string message, string serializationLog, Exception innerException)
            : base(message, innerException) {
            SerializationLog = serializationLog;
        }

        public string SerializationLog { get; }
    }
}
