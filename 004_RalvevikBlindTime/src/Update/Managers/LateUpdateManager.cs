/*
 * A loop manager whose constructor passes UnityLateUpdateReceiver, the component that forwards
 * LateUpdate deltas to NotifySubscribers, to Initialise.
 */
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.BlindTime.Update.Managers;
using JetBrains.Annotations;
using UnityEngine.Scripting;

namespace Ralvevik.BlindTime.Update.Managers {
    public sealed class LateUpdateManager : BaseUnityLoopManager {
        [PublicAPI]
        [Preserve]
        public LateUpdateManager(ITimeManager timeManager) : base(timeManager) {
            Initialise<UnityLateUpdateReceiver>();
        }
    }
}
