/*
 * Fans scene load and unload events out to receivers registered per scene name; being an
 * ISceneEventsReceiver itself, it can stand wherever a single receiver is expected.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Evdarel.SceneSystem
{
    [UsedImplicitly]
    public sealed class SceneLoadingFacade : ISceneLoadingFacade, ISceneEventsReceiver
    {
        #region Fields

        /// <summary>
        /// A set per scene, so registering the same receiver twice delivers each event once;
        /// emptied sets stay in the map.
        /// </summary>
        private readonly Dictionary<string, HashSet<ISceneEventsReceiver>> _subscribers;

        #endregion

        #region Constructor

        public SceneLoadingFacade()
        {
            _subscribers = new Dictionary<string, HashSet<ISceneEventsReceiver>>();
        }

        #endregion

        #region Methods

        public void SubscribeToSceneEvents(string sceneName, ISceneEventsReceiver receiver)
        {
            if (_subscribers.TryGetValue(sceneName, out var receivers) == false)
            {
                receivers = new HashSet<ISceneEventsReceiver>();
                _subscribers.Add(sceneName, receivers);
            }
            receivers.Add(receiver);
        }

        public void UnsubscribeFromSceneEvents(string sceneName, ISceneEventsReceiver receiver)
        {
            if (_subscribers.TryGetValue(sceneName, out var receivers) == false)
            {
                return;
            }
            receivers.Remove(receiver);
        }

        /// <summary>
        /// Events for scenes with no registrations are dropped. A receiver must not subscribe or
        /// unsubscribe for the same scene inside its callback, since changing a HashSet during
        /// foreach throws.
        /// </summary>
        public void OnSceneLoaded(string name)
        {
            if (_subscribers.TryGetValue(name, out var receivers))
            {
                foreach (var receiver in receivers)
                {
                    receiver.OnSceneLoaded(name);
                }
            }
        }

        public void OnSceneUnloaded(string name)
        {
            if (_subscribers.TryGetValue(name, out var receivers))
            {
                foreach (var receiver in receivers)
                {
                    receiver.OnSceneUnloaded(name);
                }
            }
        }

        #endregion
    }
}
