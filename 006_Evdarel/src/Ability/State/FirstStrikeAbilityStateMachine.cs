/*
 * Runs the first-strike ability through Unavailable, Ready and Cooldown, where leaving Cooldown
 * depends on progress reaching 1 rather than on the cooldown being cleared. The constructor starts
 * in Cooldown with a cooldown from cooldownFactory and subscribes to its Progress.
 * OnProgressChanged then moves the ability to Ready at full progress and back to Cooldown if
 * progress falls. In Ready, Next executes AbilityCommand until OnFirstStrikeLaunched reports a
 * launch by the owner; that handler installs a cooldown of fixed length and calls Next, which then
 * moves the ability to Cooldown.
 */
namespace Evdarel.Ability.State
{
    using System;
    using System.Collections.Generic;
    using Ralvevik.BlindUtilities.DebugUtilities;
    using Evdarel.Cooldowns;
    using Evdarel.Data;
    using Evdarel.GameActions;
    using Evdarel.Rockets.Offenders;
    using Evdarel.Superpowers;
    using Evdarel.Utilities.Logging;
    using JetBrains.Annotations;
    using UniRx;
    using UnityEngine;
    using Zenject;

    [UsedImplicitly]
    public sealed class FirstStrikeAbilityStateMachine : AbilityStateMachine, IDisposable
    {
        private const string LOW_ARSENAL_KEY = "14_FS_lowArsenal";
        private const string LOCKED = "14_locked";
        private const string READY = "14_ready";
        private const string COOLDOWN = "14_cooldown";

        private readonly Dictionary<AbilityState, AbilityState> _transitions;
        private readonly FirstStrikeLoadProgressStorage _cooldownFactory;
        private readonly IFirstStrikeNotifier _firstStrikeNotifier;
        private readonly IDisposable _cooldownSubscription;
        private readonly float _cooldownDuration;
        private bool _firstStrikeInput;

        public FirstStrikeAbilityStateMachine(
            IFirstStrikeNotifier firstStrikeNotifier,
            IAbility modifiedAbility,
            FirstStrikeLoadProgressStorage cooldownFactory,
            StaticData staticData) : base(modifiedAbility, cooldownFactory)
        {
            _transitions = new Dictionary<AbilityState, AbilityState>
            {
                [AbilityState.Unavailable] = AbilityState.Ready,
                [AbilityState.Ready] = AbilityState.Cooldown,
                [AbilityState.Cooldown] = AbilityState.Ready
            };

            _firstStrikeNotifier = BlindAssertions.AssertNotNull(firstStrikeNotifier);
            ModifiedAbility.Cooldown = cooldownFactory.Create(GameActionType.Cooldown);
            _cooldownFactory = BlindAssertions.AssertNotNull(cooldownFactory);
            _cooldownDuration = staticData.FirstStrikeCooldown;
            ModifiedAbility.State = AbilityState.Cooldown;
            // This subscription follows the cooldown created here; later cooldowns set by
            // OnFirstStrikeLaunched are read directly by Next and Description.
            _cooldownSubscription = ModifiedAbility.Cooldown.GetProperty<float>("Progress").Subscribe(OnProgressChanged);
            _firstStrikeNotifier.FirstStrikeLaunched += OnFirstStrikeLaunched;
        }

        private void OnProgressChanged(float progress)
        {
            if (State == AbilityState.Cooldown && progress >= 1f)
            {
                Next();
            }

            // Progress can fall back below 1 while Ready, for example from 1 to 0.4, and the state
            // then returns to Cooldown directly without calling Next.
            if (State == AbilityState.Ready && progress < 1f)
            {
                ModifiedAbility.State = AbilityState.Cooldown;
            }
        }

        public override string Description
        {
            get
            {
                switch (State)
                {
                    case AbilityState.Unavailable:
                        return LOCKED;
                    case AbilityState.Ready:
                        return READY;
                    case AbilityState.Cooldown:
                        // A Duration of 0 or less returns LOW_ARSENAL_KEY; for example, a Duration
                        // of 30 returns COOLDOWN.
                        return ModifiedAbility.Cooldown.Duration > 0f ? COOLDOWN : LOW_ARSENAL_KEY;
                    default:
                        BlindLog.Warning($"{State} is not served by {GetType().Name}");
                        return string.Empty;
                }
            }
        }

        public override void Next()
        {
            // Every case that does not return falls through to the shared _transitions lookup
            // after the switch.
            switch (State)
            {
                case AbilityState.Unavailable:
                    _firstStrikeInput = false;
                    break;
                case AbilityState.Ready:
                    if (!_firstStrikeInput)
                    {
                        AbilityCommand.Execute();
                        return;
                    }

                    break;
                case AbilityState.Cooldown:
                    // Reads the current Cooldown, which may be the one installed by
                    // OnFirstStrikeLaunched, and waits until it is full.
                    if (ModifiedAbility.Cooldown.Progress < 1f)
                    {
                        return;
                    }

                    // Clearing the input flag makes the next Ready step execute the command
                    // instead of advancing.
                    _firstStrikeInput = false;
                    break;
                default:
                    BlindLog.Warning($"{State} is not served by {GetType().Name}");
                    // Uses return rather than break so that unserved states never reach the
                    // lookup, whose three keys cover only Unavailable, Ready and Cooldown.
                    return;
            }

            ModifiedAbility.State = _transitions[State];
        }

        public void Dispose()
        {
            _cooldownSubscription?.Dispose();
            _firstStrikeNotifier.FirstStrikeLaunched -= OnFirstStrikeLaunched;
        }

        private void OnFirstStrikeLaunched(ISuperpower superpower)
        {
            if (ModifiedAbility.Owner == superpower.StaticData.SuperpowerId)
            {
                // The flag lets Next leave Ready instead of executing the command again; for
                // example, in Ready, Next sees the flag and moves to Cooldown with the new
                // cooldown of _cooldownDuration.
                _firstStrikeInput = true;
                ModifiedAbility.Cooldown = _cooldownFactory.Create(_cooldownDuration, GameActionType.Cooldown);
                Next();
            }
        }

        /// <summary>
        /// Only the ability and the storage are passed at creation; the notifier and StaticData
        /// come from the container.
        /// </summary>
        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<IAbility, FirstStrikeLoadProgressStorage, FirstStrikeAbilityStateMachine>
        {
        }
    }
}
