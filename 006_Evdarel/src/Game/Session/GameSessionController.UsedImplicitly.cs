/*
 * Runs the game session state machine and mirrors nation selection onto country flags. It takes
 * the IGameSession from singleton storage at once if present, or waits for it to be added. It then
 * subscribes to the session's SelectedNations add, remove and reset events and enters Idle.
 * TransitionToState exits and unhooks the current state, fetches the target from the repository,
 * hooks its TransitionRequested back into itself, enters it and publishes it through CurrentState.
 * A dictionary keyed by GraphId tracks selected nations, so duplicates are ignored and disposed
 * nations get deselected; removing the last one returns to Idle.
 */
#region

using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.State;
using Evdarel.Nations;
using Evdarel.Players;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.Utilities.Logging;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UniRx;

#endregion

namespace Evdarel.Game.Session
{
    [UsedImplicitly]
    public sealed class GameSessionController : IGameSessionController
    {
        private readonly GameSessionStateRepository _stateRepository;
        private readonly ISingletonStorage<IGameSession> _gameSessionStorage;
        private readonly WeaponTypeToSessionStateMapping _weaponSessionStateMapping;
        private readonly Dictionary<int, INation> _selectedNations;
        private readonly ReactiveProperty<IGameSessionState> _currentState;
        private IGameSession _session;
        /// <summary>
        /// This is created per session in OnGameSessionAdded, and disposing it ends the
        /// SelectedNations subscriptions.
        /// </summary>
        private CompositeDisposable _sessionSubscriptions;

        public IReadOnlyReactiveProperty<IGameSessionState> CurrentState => _currentState;

        public GameSessionController(GameSessionStateRepository repository,
            ISingletonStorage<IGameSession> gameSessionStorage, WeaponTypeToSessionStateMapping sessionStateMapping, ISuperpowersReader superpowersReader)
        {
            _weaponSessionStateMapping = BlindAssertions.AssertNotNull(sessionStateMapping);
            _stateRepository = BlindAssertions.AssertNotNull(repository);
            _gameSessionStorage = BlindAssertions.AssertNotNull(gameSessionStorage);
            _currentState = new ReactiveProperty<IGameSessionState>();
            _selectedNations = new System.Collections.Generic.Dictionary<int, INation>();
            if (_gameSessionStorage.Entities.Count > 0) // game session has been bound before this controller
            {
                OnGameSessionAdded(_gameSessionStorage.Value);
            }
            else
            {
                _gameSessionStorage.Added += OnGameSessionAdded;
            }
        }

        private void OnGameSessionAdded(IGameSession gameSession)
        {
            // Unsubscribing stops a later Added from rebinding. When called straight from the
            // constructor, nothing was subscribed and the removal has no effect.
            _gameSessionStorage.Added -= OnGameSessionAdded;
            _session = gameSession;
            _sessionSubscriptions = new CompositeDisposable();

            var selectedNations = _gameSessionStorage.Value.GetCollection<INation>(nameof(_session.SelectedNations));

            selectedNations.ObserveAdd().Subscribe(OnNationSelected).AddTo(_sessionSubscriptions);
            selectedNations.ObserveRemove().Subscribe(OnNationDeselected).AddTo(_sessionSubscriptions);
            selectedNations.ObserveReset().Subscribe(OnSelectionCleared).AddTo(_sessionSubscriptions);

            TransitionToState(GameSessionStateType.Idle);
        }

        public void TransitionToSuperweaponState(WeaponType weapon)
        {
            // The weapon is stored on the session before the mapped state's Enter runs.
            _session.SelectedSuperweapon = weapon;
            TransitionToState(_weaponSessionStateMapping.GetSessionStateForWeapon(weapon));
        }

        public void TransitionToState(GameSessionStateType targetState)
        {
            // On the first call Value is null, so any target passes. Asking for the current state
            // type again only logs a warning, so Enter and Exit are not repeated.
            if (_currentState.Value?.Type == targetState)
            {
                BlindLog.Warning($"Trying to re-enter the same state: {targetState}");
                return;
            }

            BlindLog.Debug($"Entering GameSessionStateType: {targetState}");
            // The old state is exited before the new one is fetched, so CurrentState briefly
            // publishes null between the two states.
            DropCurrentState();
            var nextState = _stateRepository.Get(targetState);
            // States ask for further transitions through this event, which calls back into
            // TransitionToState. DropCurrentState removes the hook again.
            nextState.TransitionRequested += TransitionToState;
            nextState.Enter();
            _currentState.Value = nextState;
        }

        public void AddLocalPlayer(IPlayer player)
        {
            _session.Players.Add(player);
            // The local index points at the entry just added; with two players already present it
            // becomes 2.
            _session.LocalPlayerIndex = _session.Players.Count - 1;
        }

        public void AddRemotePlayer(IPlayer player) => _session.Players.Add(player);
        
        public void Dispose()
        {
            // The session subscriptions are disposed here as well.
            _sessionSubscriptions?.Dispose();
            // Dropping the state exits it and unhooks its event. The Added removal covers a
            // controller disposed before any session arrived.
            DropCurrentState();
            _gameSessionStorage.Added -= OnGameSessionAdded;
            _currentState.Dispose();
        }

        private void OnNationSelected(CollectionAddEvent<INation> addArgs)
        {
            // Nations are tracked by GraphId, so a nation added twice is flagged and subscribed
            // only once.
            if (_selectedNations.ContainsKey(addArgs.Value.GraphId))
            {
                return;
            }

            _selectedNations.Add(addArgs.Value.GraphId, addArgs.Value);
            addArgs.Value.Country.IsSelected = true;
            addArgs.Value.Disposing += OnNationDisposing;
        }

        private void OnNationDeselected(CollectionRemoveEvent<INation> removeArgs)
        {
            OnNationDeselected(removeArgs.Value);
        }

        private void OnNationDeselected(INation nation)
        {
            // Remove returns false for untracked nations, so repeated or late removals do nothing.
            if (!_selectedNations.Remove(nation.GraphId))
            {
                return;
            }

            nation.Country.IsSelected = false;
            nation.Disposing -= OnNationDisposing;

            // Only the last deselection returns to Idle; a reset through OnSelectionCleared clears
            // the flags without changing state.
            if (_selectedNations.Count == 0)
            {
                TransitionToState(GameSessionStateType.Idle);
            }
        }

        private void OnSelectionCleared(Unit _)
        {
            foreach (var nation in _selectedNations.Values)
            {
                nation.Country.IsSelected = false;
                nation.Disposing -= OnNationDisposing;
            }

            _selectedNations.Clear();
        }

        private void OnNationDisposing(IModel destroyed)
        {
            // The cast holds because this handler is attached only in OnNationSelected, to
            // nations.
            var nation = (INation)destroyed;
            if (_selectedNations.ContainsKey(nation.GraphId))
            {
                OnNationDeselected(nation);
            }
        }
        
        private void DropCurrentState()
        {
            // Nothing happens when no state is active, as on the first transition or a repeated
            // Dispose.
            if (_currentState.Value == null)
            {
                return;
            }

            _currentState.Value.TransitionRequested -= TransitionToState;
            _currentState.Value.Exit();
            _currentState.Value = null;
        }
    }
}
