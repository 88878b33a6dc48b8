/*
 * Switches the game session into the diplomacy state when executed, with no precondition. The
 * nested factory lets Zenject create instances with the session controller injected.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Game.Session;
using Evdarel.Game.State;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Diplomacy
{
    [UsedImplicitly]
    public sealed class DiplomacyCommand : Command
    {
        private readonly IGameSessionController _gameSessionController;

        public DiplomacyCommand(IGameSessionController gameSessionController)
        {
            _gameSessionController = gameSessionController.AssertNotNull();
        }

        public override bool CanExecute()
        {
            return true;
        }

        protected override void ExecuteImpl()
        {
            _gameSessionController.TransitionToState(GameSessionStateType.Diplomacy);
        }

        /// <summary>
        /// Zenject's PlaceholderFactory lets callers obtain commands through Create() rather than
        /// constructing them directly.
        /// </summary>
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<DiplomacyCommand>
        {
        }
    }
}
