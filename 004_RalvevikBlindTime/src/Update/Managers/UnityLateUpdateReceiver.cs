/*
 * Forwards Unity's LateUpdate delta to the bound loop manager.
 */
using Ralvevik.BlindTime.Update.Managers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Ralvevik.BlindTime.Update.Managers {
    public sealed class UnityLateUpdateReceiver : MonoBehaviour, IUnityUpdateReceiver {
        private ILoopManager _manager;

        public IUnityUpdateReceiver Construct(ILoopManager manager) {
            this._manager = manager;
            return this;
        }

        /// <summary>
        /// Construct must run before the first LateUpdate, since _manager starts out null.
        /// </summary>
        private void LateUpdate() {
            _manager.NotifySubscribers(Time.deltaTime);
        }
    }
}
