/*
 * Command for the first-strike ability: it is available only while the bound ability's State is
 * Ready, and executing it moves the game session into the first-strike pending state.
 * BindAbilityState subscribes to the ability's State stream, so each change raises the can-execute
 * notification again. Dispose ends that subscription.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Application;
using Evdarel.Ability.State;
using Evdarel.GameActions;
using Evdarel.Game.Session;
using Evdarel.Game.State;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public class FirstStrikeCommand : Command<GlobeActionPayload>, IGlobeActionCommand
    {
        /// <summary>
        /// Before BindAbilityState runs, _ability is null, the comparison is false and the command
        /// reports itself unavailable.
        /// </summary>
        public bool IsAvailable => _ability?.State == AbilityState.Ready; 

        public FirstStrikeCommand(IGameSessionController controller)
        {
            _controller = controller.AssertNotNull(nameof(controller));
        }

        public void BindAbilityState(IAbility ability)
        {
            _ability = ability;
            _subscription = _ability.GetProperty<AbilityState>("State").Subscribe((_) => NotifyCanExecuteChanged());
        }

        public override bool CanExecute()
        {
            return IsAvailable;
        }

        protected override void ExecuteImpl()
        {
            _controller.TransitionToState(GameSessionStateType.FirstStrikePending);
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        void IGlobeActionCommand.NotifyCanExecuteChanged()
        {
            NotifyCanExecuteChanged();
        }

        [UsedImplicitly]
        public class Factory : PlaceholderFactory<FirstStrikeCommand>
        {
        }

        private readonly IGameSessionController _controller;
        private IAbility _ability;
        private IDisposable _subscription;
    }
}
