/*
 * A loop manager whose constructor passes UnityUpdateReceiver, which forwards Update deltas to
 * NotifySubscribers, to Initialise.
 */
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.BlindTime.Update.Managers;
using JetBrains.Annotations;
using UnityEngine.Scripting;

namespace Ralvevik.BlindTime.Update.Managers {
    public sealed class UpdateManager : BaseUnityLoopManager {
        [PublicAPI]
        [Preserve]
        public UpdateManager(ITimeManager timeManager) : base(timeManager) {
            Initialise<UnityUpdateReceiver>();
        }
    }
}
