/*
 * A stage view whose stage actions are the detach stages assigned in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Stages
{
    public sealed class RocketStageView : StageView
    {
        [SerializeField]
        private DetachStage[] _detachStages = null;

        protected override IReadOnlyList<IStageAction> StageActions => _detachStages;
    }
}
