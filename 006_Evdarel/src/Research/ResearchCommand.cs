/*
 * Starts the research named by the command's string value on the selected nations that have no
 * current activity. CanExecute checks that a session exists, that the research is available to the
 * superpower selected in the session description, and that at least one selected nation in the
 * game session is idle. ExecuteImpl then starts the research nation by nation and reports the
 * research name to UIInput as a button click.
 */
using System.Linq;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Research.Data;
using Evdarel.Session;
using JetBrains.Annotations;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Research
{
    [UsedImplicitly]
    public sealed class ResearchCommand : Command<string>
    {
        public ResearchCommand(
            IResearchController         researchController,
            ISingletonStorage<IGameSession> gameSessionStorage,
            ISingletonStorage<ISession> sessionStorage,
            IResearchLibrary            researchLibrary,
            UIInput                     input)
        {
            _researchController = researchController           .AssertNotNull();
            _gameSessionStorage = gameSessionStorage           .AssertNotNull();
            _sessionStorage     = sessionStorage               .AssertNotNull();
            _researchLibrary    = researchLibrary              .AssertNotNull();
            _input              = input                        .AssertNotNull();

        }

        /// <summary>
        /// Returns false before anything reads the session when no session is stored; availability
        /// is judged for the session's selected superpower, while the nations come from the game
        /// session storage.
        /// </summary>
        public override bool CanExecute()
        {
            if (_sessionStorage.Value == null)
            {
                return false;
            }
            
            var selectedSuperpower = _sessionStorage.Value.GameSessionDescription.SelectedSuperpower;
            
            return _researchController.IsResearchAvailable(Value, selectedSuperpower) 
                && _gameSessionStorage.Value.SelectedNations.Count > 0 
                && _gameSessionStorage.Value.SelectedNations.Any(n => n.Activity == null);
        }

        protected override void ExecuteImpl()
        {
            // Nations that are already busy are skipped. CanExecute requires one idle
            // nation.
            foreach (var nation in _gameSessionStorage.Value.SelectedNations)
            {
                if (nation.Activity != null)
                {
                    continue;
                }

                var action = _researchController.StartResearch(nation, Value);
                // A null action ends the whole method, so later idle nations are not started and
                // UIInput never gets the click.
                if(action == null)
                {
                    return;
                }

                // Superweapon research is started but not assigned as the nation's activity, so
                // that nation stays idle and still counts as free for CanExecute.
                if (!_researchLibrary.IsSuperweaponResearch(Value))
                {
                    nation.Activity = action;
                }
            }
            
            // Reached only when every idle nation got a non-null action.
            _input.OnButtonClicked(Value);
        }

        /// <summary>
        /// Zenject placeholder factory; each Create call builds a new command with its constructor
        /// dependencies injected.
        /// </summary>
        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<ResearchCommand> {}

        private readonly IResearchController        _researchController;
        private readonly ISingletonStorage<IGameSession> _gameSessionStorage;
        private readonly ISingletonStorage<ISession> _sessionStorage;
        private readonly IResearchLibrary           _researchLibrary;
        private readonly UIInput                    _input;
    }
}
