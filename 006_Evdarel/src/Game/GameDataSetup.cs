/*
 * Builds or restores the game world when the game scene starts, then brings up gameplay.
 * Initialize makes GameScene the active scene and reads the session description: with no save
 * string it runs SetupNewGame, otherwise it runs ContinueGame. Both are coroutines handed to the
 * coroutine dispatcher and split into steps by yield return null. Both paths rebuild bots through
 * MakeBots from the description's BotsSetup, and both end in InitGameSystems. InitGameSystems runs
 * every IGameInitializable, shows the Game UI and unpauses, so gameplay starts only after the
 * models exist.
 */
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots;
using Evdarel.Cities;
using Evdarel.Countries;
using Evdarel.Diplomacy;
using Evdarel.Game.PlayTime;
using Evdarel.Game.Session;
using Evdarel.Players;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Serialization;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.UiSystem.BaseTypes;
using JetBrains.Annotations;
using UnityEngine.SceneManagement;
using Zenject;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public class GameDataSetup : IInitializable
    {
        private readonly IModelFactory<IGameSession> _gameSessionFactory;
        private readonly StateOfWarFactory           _stateOfWarFactory;

        private readonly ISuperpowersController                              _superpowersController;
        private readonly IGameSessionController                              _sessionController;
        private readonly ICountryInitialization                              _countryInitialization;
        private readonly IModelFactory<IPlayer, ISuperpower>                 _playersFactory;
        private readonly WorldDiplomacyFactory                               _diplomacyFactory;
        private readonly ISuperpowersReader                                  _superpowers;
        private readonly ISingletonStorage<ISession>                         _sessionStorage;
        private readonly BotsController                                      _botsController;
        private readonly DefaultBot.Factory                                  _botFactory;
        private readonly ModelSerializer                                     _modelSerializer;
        private readonly OffendersHitHistoryFactory                          _hitHistoryFactory;
        private readonly PlayTimeFactory                                     _playTimeFactory;
        private readonly IGameInitializable[]                                _gameInitializables;
        private readonly ICoroutineDispatcher                                _coroutineDispatcher;
        private readonly IUiVisibilityManager                                _uiVisibilityManager;
        private readonly CitiesData                                          _citiesData;
        private readonly CityFactory                                         _cityFactory;
        private readonly Pause.GameplayPauseController                       _pauseController;
        private readonly ISingletonStorage<IGameSession>                     _gameSessionStorage;

        public GameDataSetup(ISuperpowersController superpowersController, IGameSessionController sessionController,
            ICountryInitialization countryInitialization, PlayerFactory playersFactory,
            WorldDiplomacyFactory diplomacyFactory, ISuperpowersReader superpowers,
            ISingletonStorage<ISession> sessionStorage, ISingletonStorage<IGameSession> gameSessionStorage, 
            IModelFactory<IGameSession> gameSessionFactory, 
            BotsController botsController, DefaultBot.Factory botFactory, ModelSerializer modelSerializer,
            OffendersHitHistoryFactory hitHistoryFactory, PlayTimeFactory playTimeFactory, StateOfWarFactory stateOfWarFactory,
            IGameInitializable[] gameInitializables, ICoroutineDispatcher coroutineDispatcher, IUiVisibilityManager uiVisibilityManager, 
            CitiesData citiesData, CityFactory cityFactory, Pause.GameplayPauseController pauseController)
        {
            _stateOfWarFactory    = stateOfWarFactory.AssertNotNull();
            _superpowersController    = superpowersController.AssertNotNull();
            _sessionController        = sessionController.AssertNotNull();
            _countryInitialization    = countryInitialization.AssertNotNull();
            _playersFactory           = playersFactory.AssertNotNull();
            _diplomacyFactory         = diplomacyFactory.AssertNotNull();
            _superpowers              = superpowers.AssertNotNull();
            _sessionStorage           = sessionStorage.AssertNotNull();
            _gameSessionStorage       = gameSessionStorage.AssertNotNull();
            _gameSessionFactory       = gameSessionFactory.AssertNotNull();
            _botsController           = botsController.AssertNotNull();
            _botFactory               = botFactory.AssertNotNull();
            _modelSerializer          = modelSerializer.AssertNotNull();
            _hitHistoryFactory        = hitHistoryFactory.AssertNotNull();
            _playTimeFactory          = playTimeFactory.AssertNotNull();
            _gameInitializables       = gameInitializables.AssertNotNull();
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _uiVisibilityManager = uiVisibilityManager.AssertNotNull();
            _citiesData          = citiesData.AssertNotNull();
            _cityFactory         = cityFactory.AssertNotNull();
            _pauseController     = pauseController.AssertNotNull();
        }
        
        public void Initialize()
        {
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("GameScene"));

            // A null GameSave selects a fresh game, and any non-null string, even an empty one, is
            // treated as a save to restore.
            var sessionDescriptionData = _sessionStorage.Value.GameSessionDescription;
            
            if (sessionDescriptionData.GameSave == null)
            {
                _coroutineDispatcher.Run(SetupNewGame(sessionDescriptionData.SelectedSuperpower, sessionDescriptionData.BotsSetup));
            }
            else
            {
                _coroutineDispatcher.Run(ContinueGame(sessionDescriptionData.GameSave));
            }
        }

        /// <summary>
        /// Creation order matters here: the session model and countries come first, then the local
        /// player, then one superpower and remote player per bot setup. Bots are made only after
        /// all players exist, followed by diplomacy, play time, hit history, state of war and
        /// cities.
        /// </summary>
        private IEnumerator SetupNewGame(int selectedSuperpower, RemotePlayerSetup[] botsSetup)
        {
            _gameSessionFactory.Create();
            _countryInitialization.Initialize();

            // The local superpower takes the whole superweapon selection from the description,
            // while each bot gets exactly two superweapons.
            var superweapons            = _sessionStorage.Value.GameSessionDescription.SelectedSuperweapons;
            var localSuperpower = _superpowersController.AddSuperpower(_superpowers.GetById(selectedSuperpower), superweapons);
            // The local player is added before any remote player, which is the order MakeBots
            // depends on when it skips index 0.
            _sessionController.AddLocalPlayer(_playersFactory.Create(localSuperpower));

            yield return null;

            // Each bot setup adds one superpower and one remote player, with one yield after each.
            // With three bot setups, three remote players are added over three steps.
            for (var i = 0; i < botsSetup.Length; i++)
            {
                var superpowerStaticData = _superpowers.GetById(botsSetup[i].SuperpowerId);
                var superpower = _superpowersController.AddSuperpower(superpowerStaticData, 
                    new[]{botsSetup[i].Superweapon1, botsSetup[i].Superweapon2});
                _sessionController.AddRemotePlayer(_playersFactory.Create(superpower));
                yield return null;
            }
            
            MakeBots(botsSetup);
            
            yield return null;
            
            _diplomacyFactory.Create();
            _playTimeFactory.Create();
            
            yield return null;
            
            _hitHistoryFactory.Create();

            _stateOfWarFactory.Create();
            
            yield return null;
            
            // One city model is created per entry in CitiesData, using its index as the key. With
            // five cities, Create is called with 0 to 4.
            for (var i = 0; i < _citiesData.Cities.Count; i++)
            {
                _cityFactory.Create(i);
            }
            
            yield return null;
            
            yield return InitGameSystems();
        }
        
        private IEnumerator ContinueGame(string gameSave)
        {
            // The saved string restores the models, so none of the factories above are called on
            // this path.
            _modelSerializer.DeserializeAll(gameSave);
            
            yield return null;

            // Bots are recreated from the session description instead of from the save string.
            MakeBots(_sessionStorage.Value.GameSessionDescription.BotsSetup);
            
            yield return null;

            yield return InitGameSystems();
        }

        /// <summary>
        /// Treats player 0 as the local player and pairs player i with botsSetup[i - 1]. With three
        /// players, bots are built for players 1 and 2 from botsSetup[0] and botsSetup[1].
        /// botsSetup must have at least Players.Count - 1 entries, or indexing fails.
        /// </summary>
        private void MakeBots(RemotePlayerSetup[] botsSetup)
        {
            var gameSession = _gameSessionStorage.Value;
            for (var i = 1; i < gameSession.Players.Count; i++)
            {
                _botsController.AddBot(_botFactory.Create(gameSession.Players[i].Superpower.StaticData.SuperpowerId, botsSetup[i - 1]));
            }
        }

        /// <summary>
        /// Runs the initializables in array order, one per step, and only after the last one shows
        /// the Game UI and executes the unpause command.
        /// </summary>
        private IEnumerator InitGameSystems()
        {
            for (var i = 0; i < _gameInitializables.Length; i++)
            {
                _gameInitializables[i].Init();
                yield return null;
            }
            
            _uiVisibilityManager.ShowUi("Game");
            _pauseController.UnpauseGameplayCommand.Execute();
        }
    }
}
