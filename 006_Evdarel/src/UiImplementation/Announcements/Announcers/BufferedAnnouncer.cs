/*
 * Decorator that forwards a post to the wrapped announcer only when no buffer window is running,
 * then starts a window of _bufferTime seconds. The loop manager's updates count that window down,
 * and posts that arrive inside it are dropped, not queued.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    /// <summary>
    /// Decorates reporter to show only first announcement
    /// for <see cref="_bufferTime"/> seconds
    /// </summary>
    [UsedImplicitly]
    public sealed class BufferedAnnouncer<TData> : IAnnouncer<TData>, IUpdateable, IDisposable where TData : struct
    {
        private readonly IAnnouncer<TData> _reporter;
        private readonly float _bufferTime;
        private readonly ILoopManager _loopManager;
        /// <summary>
        /// Starts at 0, so the first post always passes. Example: with a buffer of 2, posts at 0 s
        /// and 0.5 s give one announcement, and a post after about 2 s of updates gives a second.
        /// </summary>
        private float _timer;

        public int UpdatePriority => 0;

        public BufferedAnnouncer(IAnnouncer<TData> reporter, float bufferTime, ILoopManager loopManager)
        {
            _bufferTime = bufferTime;
            _reporter = reporter.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
        }

        public void PostAnnouncement(TData data)
        {
            if (_timer <= 0)
            {
                _reporter.PostAnnouncement(data);
                _timer = _bufferTime;
                _loopManager.Subscribe(this);
            }
        }

        /// <summary>
        /// Once the timer is at zero or below, the next update unsubscribes, so the decorator does
        /// no per-frame work while idle.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            if (_timer > 0)
            {
                _timer -= deltaTime;
            }
            else
            {
                _loopManager.Unsubscribe(this);
            }
        }

        public void Dispose()
        {
            _loopManager.Unsubscribe(this);
        }
    }
}
