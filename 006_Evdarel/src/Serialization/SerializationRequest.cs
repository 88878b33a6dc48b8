/*
 * Event hub that lets any caller ask for a save. Clear drops every subscriber at once, including
 * the serializer.
 */
using JetBrains.Annotations;
using System;

namespace Evdarel.Serialization
{
    [UsedImplicitly]
    public sealed class SerializationRequest
    {
        public event Action SerializationRequested;

        public void Notify()
        {
            SerializationRequested?.Invoke();
        }

        public void Clear()
        {
            SerializationRequested = null;
        }
    }
}
