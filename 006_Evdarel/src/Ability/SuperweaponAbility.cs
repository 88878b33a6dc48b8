/*
 * Command for a superweapon: available only when the superpower's research variable for it is set
 * and the superpower still has a capital whose country is not destroyed. Executing moves the
 * session into the superweapon state for this weapon type. Capital changes are watched for the
 * command's lifetime and blackboard changes only until the research is unlocked; both recompute
 * availability.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Application;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Research.Effects;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public class SuperweaponAbility : Command<GlobeActionPayload>, IGlobeActionCommand
    {
        public WeaponType Superweapon { get; }

        public bool IsAvailable { get; private set; }


        public SuperweaponAbility(
            ISuperpower superpower,
            WeaponType superweapon,
            string superweaponResearchVariable,
            IGameSessionController sessionController)
        {
            _disposables = new CompositeDisposable();
            _superpower = superpower.AssertNotNull(nameof(superpower));
            Superweapon = superweapon;
            _sessionController = sessionController.AssertNotNull(nameof(sessionController));
            _superweaponResearchVariable = superweaponResearchVariable.AssertNotNull(nameof(superweaponResearchVariable));

            if (!_superpower.Effects.Get<bool>(_superweaponResearchVariable))
            {
                _superpower.Effects.ValueModified += OnBlackboardModified;
            }

            // The explicit call below sets the initial state; if the subscription has already run
            // it, the second call finds no change and raises nothing.
            _superpower.GetProperty<INation>(nameof(_superpower.Capital)).Subscribe(_ => UpdateAvailability()).AddTo(_disposables);
            UpdateAvailability();
        }

        public override bool CanExecute()
        {
            return IsAvailable;
        }

        public void Dispose()
        {
            _superpower.Effects.ValueModified -= OnBlackboardModified;
            _disposables.Dispose();
        }

        protected override void ExecuteImpl()
        {
            _sessionController.TransitionToSuperweaponState(Superweapon);
        }

        private void OnBlackboardModified(EffectsBlackboard blackboard)
        {
            UpdateAvailability();
        }

        private void UpdateAvailability()
        {
            var hasUnlocked = _superpower.Effects.Get<bool>(_superweaponResearchVariable);
            // A missing capital counts the same as a destroyed one.
            var capitalDestroyed = _superpower.Capital == null || _superpower.Capital.Country.IsDestroyed;
            var available = hasUnlocked && !capitalDestroyed;
            // Notifies only on a change: with research unlocked, losing the capital's country
            // turns true into false and raises one notification, and later updates with the same
            // result stay silent.
            if (available != IsAvailable)
            {
                IsAvailable = available;
                NotifyCanExecuteChanged();
            }

            // After unlocking, only capital changes update availability, because the blackboard
            // handler is removed here.
            if (hasUnlocked)
            {
                _superpower.Effects.ValueModified -= OnBlackboardModified;
            }
        }

        void IGlobeActionCommand.NotifyCanExecuteChanged()
        {
            NotifyCanExecuteChanged();
        }

        private readonly CompositeDisposable _disposables;
        private readonly ISuperpower _superpower;
        private readonly IGameSessionController _sessionController;
        private readonly string _superweaponResearchVariable;
        
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<WeaponType, ISuperpower, string, SuperweaponAbility>
        {
        }
    }
}
