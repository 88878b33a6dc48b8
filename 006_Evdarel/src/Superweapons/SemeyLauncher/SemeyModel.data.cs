/*
 * Read-only launch parameters for a Semey: start and target positions, an owner id and the game
 * action it runs; the injected SemeyModel constructor copies each field into its properties.
 */
using UnityEngine;

namespace Evdarel.Superweapons.SemeyLauncher
{
    public readonly struct SemeyData
    {
        public readonly Vector3 Start;
        public readonly Vector3 Target;
        public readonly int Owner;
        public readonly GameActions.IGameAction Action;

        public SemeyData(Vector3 start, Vector3 target, int owner, GameActions.IGameAction action)
        {
            Start = start;
            Target = target;
            Owner = owner;
            Action = action;
        }
    }
}
