/*
 * Emits mouse-wheel zoom values each frame through the loop manager. The constructor subscribes
 * immediately, so input is active from construction. Suspend and Dispose unsubscribe, and Resume
 * subscribes again.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.GlobeInput
{
    [UsedImplicitly]
    public sealed class StandaloneZoomInput : IObservableInput<float>, IUpdateable, System.IDisposable
    {
        private const float SCROLL_THRESHOLD = .01f;

        /// <summary>
        /// Input.GetAxis throws if no axis with this exact name is defined in the input settings.
        /// </summary>
        private const string MOUSE_SCROLL_WHEEL = "Mouse ScrollWheel";

        public int UpdatePriority => 0;

        public System.IObservable<float> Observable => _subject;

        [Inject]
        [UsedImplicitly]
        private StandaloneZoomInput(ILoopManager loopManager)
        {
            _subject     = new Subject<float>();
            _loopManager = loopManager.AssertNotNull();
            _loopManager.Subscribe(this);
        }

        public void OnUpdate(float deltaTime)
        {
            float zoomInput = Input.GetAxis(MOUSE_SCROLL_WHEEL);

            // The sign is kept and small values are dropped: 0.005 is ignored, while -0.1 is
            // emitted as -0.1.
            if (Mathf.Abs(zoomInput) > SCROLL_THRESHOLD)
                _subject.OnNext(zoomInput);
        }

        public void Suspend()
        {
            _loopManager.Unsubscribe(this);
        }

        public void Resume()
        {
            _loopManager.Subscribe(this);
        }
        
        /// <summary>
        /// Removes all glbal input subscriptions
        /// </summary>
        public void Dispose()
        {
            _loopManager.Unsubscribe(this);
        }

        private readonly ILoopManager _loopManager;
        private readonly Subject<float>      _subject;
    }
}
