/*
 * Per-superweapon controller: exposes weapon type and effect range, checks availability and uses
 * it for a superpower at a target, and builds an ability state machine.
 */
using System;
using UnityEngine;
using Ralvevik.MVRP.Model;
using Evdarel.Ability.State;
using Evdarel.GameActions;
using Evdarel.Ability;
using Evdarel.Rockets;
using Evdarel.Superpowers;

namespace Evdarel.Superweapons
{
    public interface ISuperweaponController
    {
        float EffectRange { get; }

        event Action<IGameAction> Used;
        WeaponType Superweapon { get; }

        /// <summary>
        /// targetObject defaults to null, so callers may pass only a position.
        /// </summary>
        IGameAction Use(ISuperpower superpower, Vector3 target, GameObject targetObject = null);

        bool IsAvailable(ISuperpower superpower, Vector3 target);

        void NotifyUsed(IGameAction power);
        
        IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName);
    }
}
