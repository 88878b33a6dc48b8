/*
 * Immutable set of values used to create a spatial target action: the start and target positions,
 * the owner id, the spawn type and the game action it carries.
 */
using UnityEngine;
using Ralvevik.MVRP.Model;
using JetBrains.Annotations;
using Evdarel.GameActions;
using Evdarel.Rockets;

namespace Evdarel.SpatialTargetActions
{
    public readonly struct SpatialTargetActionInitializationData
    {
        public readonly Vector3 Start;
        public readonly Vector3 Target;
        public readonly int OwnerId;
        public readonly SpawnType SpawnType;
        /// <summary>
        /// This is a reference, so every copy of this struct points to the same game action object.
        /// </summary>
        public readonly IGameAction Action;

        public SpatialTargetActionInitializationData(Vector3 start, Vector3 target, int ownerId, SpawnType spawnType, IGameAction action)
        {
            Start = start;
            Target = target;
            OwnerId = ownerId;
            SpawnType = spawnType;
            Action = action;
        }
    }
}
