using Evdarel.GameActions;
using Evdarel.Rockets.Defenders;
using Evdarel.Rockets.Offenders;
using Evdarel.Rockets.View;
using UniRx;
using UnityEngine;

namespace Evdarel.Rockets.Effects
{
    /// <summary>
    /// Joins a weapon's view to its action: the effects trigger on the view fires its listeners,
    /// and a rocket view follows the action's state and progress. Everything goes into the given
    /// subscriptions.
    /// </summary>
    public static class EffectsHelper
    {
        public static void SetupSuperweaponEffects(this Component view, IGameAction action, CompositeDisposable subscriptions)
        {
            new EffectsSubPresenter(action, view.GetComponent<IEffectsTrigger>()).AddTo(subscriptions);
        }

        public static void SetupOffenderEffects(RocketView view, IGameAction action, IOffender model, CompositeDisposable subscriptions)
        {
            SetupRocketEffects(view, action, model, subscriptions);
        }

        public static void SetupDefenderEffects(RocketView view, IGameAction action, IDefender model, CompositeDisposable subscriptions)
        {
            SetupRocketEffects(view, action, model, subscriptions);
        }

        private static void SetupRocketEffects(RocketView view, IGameAction action, ITrajectoryFollower follower, CompositeDisposable subscriptions)
        {
            if (action == null)
            {
                return;
            }

            var trigger = view.GetComponent<IEffectsTrigger>();
            if (trigger is EffectsTriggerBase triggerBase)
            {
                // Listeners fire where the rocket is along its path rather than at the view.
                triggerBase.TrajectoryFollower = follower;
            }

            action.GetProperty<GameActionState>(GameActionModel.StatePropertyName)
                  .Subscribe(view.ReactToStateChange)
                  .AddTo(subscriptions);
            action.GetProperty<float>(nameof(IGameAction.Progress))
                  .Subscribe(view.OnProgress)
                  .AddTo(subscriptions);
            new EffectsSubPresenter(action, trigger).AddTo(subscriptions);
        }
    }
}
