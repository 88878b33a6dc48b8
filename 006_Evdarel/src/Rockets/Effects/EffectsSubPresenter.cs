using System;
using Evdarel.GameActions;
using UniRx;

namespace Evdarel.Rockets.Effects
{
    /// <summary>
    /// Fires an effects trigger from an action: its progress listeners, and its state listeners as
    /// each leg starts (becomes active) and ends. For a composite action the legs are its inner
    /// actions, since the parent only mirrors them.
    /// </summary>
    public sealed class EffectsSubPresenter : IDisposable
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        public EffectsSubPresenter(IGameAction action, IEffectsTrigger trigger)
        {
            if (action == null || trigger == null)
            {
                return;
            }

            trigger.SubscribeToActionProgress(action, _subscriptions);
            if (!action.IsParent)
            {
                Observe(action, trigger);
                return;
            }

            for (var i = 0; i < action.InnerActions.Count; i++)
            {
                Observe(action.InnerActions[i], trigger);
            }
        }

        public void Dispose() => _subscriptions.Dispose();

        private void Observe(IGameAction leg, IEffectsTrigger trigger)
        {
            leg.GetProperty<bool>(nameof(IGameAction.IsActive))
               .Where(active => active && leg.State == GameActionState.Started)
               .Subscribe(_ => trigger.TriggerListeners(leg.Type, GameActionState.Started, leg.Progress))
               .AddTo(_subscriptions);
            leg.GetProperty<GameActionState>(GameActionModel.StatePropertyName)
               .Where(state => state == GameActionState.Completed || state == GameActionState.Cancelled)
               .Subscribe(state => trigger.TriggerListeners(leg.Type, state, leg.Progress))
               .AddTo(_subscriptions);
        }
    }
}
