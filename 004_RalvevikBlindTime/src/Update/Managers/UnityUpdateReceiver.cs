/*
 * Forwards Unity's Update delta to the bound loop manager.
 */
using Ralvevik.BlindTime.Update.Managers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Ralvevik.BlindTime.Update.Managers {
    public sealed class UnityUpdateReceiver : MonoBehaviour, IUnityUpdateReceiver {
        private ILoopManager _manager;

        /// <summary>
        /// Construct must run before the first Update, since _manager starts out null.
        /// </summary>
        private void Update() {
            _manager.NotifySubscribers(Time.deltaTime);
        }

        public IUnityUpdateReceiver Construct(ILoopManager manager) {
            _manager = manager;
            return this;
        }
    }
}
