/*
 * Every 60 seconds of update time, serializes the game state to Base64 and writes it to the debug
 * log with the elapsed time. The constructor subscribes the service to the loop manager, and
 * Dispose unsubscribes it.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Serialization;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using System;

namespace Evdarel.Development.Logging
{
    [UsedImplicitly]
    public sealed class AutosaveService : IUpdateable, IDisposable
    {
        private const float AUTOSAVE_INTERVAL = 60f;
        
        private readonly ModelSerializer _serializer;
        private readonly ILoopManager _loopManager;

        private float _timer;
        private float _timerCumulative;

        public int UpdatePriority => 0;

        public AutosaveService(ILoopManager loopManager, ModelSerializer serializer)
        {
            _loopManager = loopManager.AssertNotNull();
            _serializer = serializer.AssertNotNull();

            _loopManager.SubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            _timer += deltaTime;
            _timerCumulative += deltaTime;
            
            if (_timer < AUTOSAVE_INTERVAL) return;
            
            // Subtracting keeps the overshoot: 59.9 plus a 0.3 frame gives 60.2 and leaves 0.2. A
            // single very long frame still saves only once.
            _timer -= AUTOSAVE_INTERVAL;
            
            string save = _serializer.GetGameStateAsBase64(false);
            BlindLog.Debug($"Game save at {_timerCumulative:F}s into game:{Environment.NewLine}{save}");
        }

        public void Dispose()
        {
            _loopManager.UnsubscribeTimeDependant(this);
        }
    }
}
