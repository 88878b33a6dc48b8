/*
 * Hooks effects to a game action's progress, storing subscriptions in the caller's collection, and
 * fires listeners by action type, state and progress.
 */
using System;
using System.Collections.Generic;
using Evdarel.GameActions;

namespace Evdarel.Rockets.Effects
{
    public interface IEffectsTrigger
    {
        void SubscribeToActionProgress(IGameAction action, ICollection<IDisposable> subscriptions);
        void TriggerListeners(GameActionType type, GameActionState state, float progress);
    }
}
