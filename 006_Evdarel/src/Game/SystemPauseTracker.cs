/*
 * Two ISystemPauseTracker implementations. One is a null tracker whose event is never raised. The
 * other is a MonoBehaviour that turns Unity quit, focus and pause callbacks into save requests and
 * OnSystemPause notifications. Zenject calls Init to supply the SerializationRequest the callbacks
 * use.
 */
using System;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public class NullSystemPauseTracker : ISystemPauseTracker
    {
        public event Action<bool> OnSystemPause;
    }


    [UsedImplicitly]
    public sealed class SystemPauseTracker : MonoBehaviour, ISystemPauseTracker
    {
        public event Action<bool> OnSystemPause;
        
        private SerializationRequest _serializer;
        
        [Inject]
        [UsedImplicitly]
        private void Init(SerializationRequest serializer)
        {
            _serializer = AssertNotNull(serializer);
        }
        
        /// <summary>
        /// Quitting requests serialization but does not raise OnSystemPause.
        /// </summary>
        private void OnApplicationQuit()
        {
            _serializer.Notify();
        }

        /// <summary>
        /// Losing focus requests a save and raises the event with true. Regaining focus only raises
        /// it with false.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                _serializer.Notify();
            }
            
            OnSystemPause?.Invoke(!hasFocus);
        }

        /// <summary>
        /// Pausing requests a save and raises the event with true. Resuming only raises it with
        /// false.
        /// </summary>
        private void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                _serializer.Notify();
            }
            
            OnSystemPause?.Invoke(isPaused);
        }
    }
}
