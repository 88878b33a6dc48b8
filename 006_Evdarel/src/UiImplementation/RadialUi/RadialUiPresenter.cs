/*
 * Connects the game session to the radial menu view. Once a session exists, it watches the
 * "SelectedNations" collection. For each nation added, it listens for CanExecuteChanged on the
 * attack, expand, build and quick-defend commands. Any such change recollects the session's
 * available action ids into a reused set and passes them to the view. The view is refreshed only
 * while the menu is visible.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using UniRx;
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Command;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Game.Session;

namespace Evdarel.UiImplementation.RadialUi
{
    [UsedImplicitly]
    public sealed class RadialUiPresenter : IRadialMenu,IDisposable
    {
        private readonly RadialUiView _view;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        /// <summary>
        /// Reused buffer, cleared before each fill so no new set is allocated.
        /// </summary>
        private readonly HashSet<string> _actionsCache;
        private readonly CompositeDisposable _subscriptions;
        /// <summary>
        /// Tracks the nations with hooked handlers, because a reset event does not carry the
        /// removed items.
        /// </summary>
        private readonly HashSet<INation> _hookedNations;
        
        private bool _isVisible;

        public RadialUiPresenter(ISingletonStorage<IGameSession> sessionStorage, RadialUiView view)
        {
            _sessionStorage = sessionStorage.AssertNotNull();
            _view = view.AssertNotNull();

            _actionsCache = new HashSet<string>();
            _subscriptions = new CompositeDisposable();
            _hookedNations = new HashSet<INation>();

            // If a session already exists it is hooked at once; otherwise the presenter waits for
            // the storage's Added event.
            if (_sessionStorage.Entities.Count > 0)
            {
                OnSessionCreated(_sessionStorage.Value);
                return;
            }

            _sessionStorage.Added += OnSessionCreated;
        }

        public void SetVisibility(bool isVisible)
        {
            _isVisible = isVisible;
            
            var shownNations = _sessionStorage.Value.SelectedNations;
            UpdateAvailableActions();
            // Shows the menu for the most recently selected nation, or passes null when none is
            // selected.
            _view.SetVisibility(isVisible, shownNations.Count > 0 ? shownNations[shownNations.Count - 1] : null);
        }

        public void LockRings()
        {
            _view.BlockClosingRings();
        }

        public void HideRings()
        {
            _view.HideRings();
        }

        private void OnSessionCreated(IGameSession gameSession)
        {
            // Detaching here makes only the first created session get hooked.
            _sessionStorage.Added -= OnSessionCreated;
            var nations = _sessionStorage.Value.GetCollection<INation>("SelectedNations");
            // ObserveAdd reports only nations added after subscribing. All three subscriptions go
            // into _subscriptions, so Dispose ends them.
            nations.ObserveAdd().Subscribe(OnNationSelected).AddTo(_subscriptions);
            nations.ObserveRemove().Subscribe(OnNationDeselected).AddTo(_subscriptions);
            nations.ObserveReset().Subscribe(OnAllNationsDeselected).AddTo(_subscriptions);
        }

        private void OnNationSelected(CollectionAddEvent<INation> addEvent)
        {
            _hookedNations.Add(addEvent.Value);
            HookUpUpdates(addEvent.Value);
        }
        
        private void OnNationDeselected(CollectionRemoveEvent<INation> removeEvent)
        {
            _hookedNations.Remove(removeEvent.Value);
            UnhookUpdates(removeEvent.Value);
        }

        private void OnAllNationsDeselected(Unit _)
        {
            foreach (var nation in _hookedNations)
            {
                UnhookUpdates(nation);
            }

            // Cleared after the loop, since changing a HashSet while enumerating it throws.
            _hookedNations.Clear();
        }
        
        private void HookUpUpdates(INation shownNation)
        {
            if (shownNation == null)
                return;
            
            shownNation.AttackCommand.CanExecuteChanged += Refresh;
            shownNation.ExpandCommand.CanExecuteChanged += Refresh;
            shownNation.BuildCommand.CanExecuteChanged += Refresh;
            shownNation.QuickDefendCommand.SubscribeToCanExecuteChanged(Refresh);
        }

        private void UnhookUpdates(INation shownNation)
        {
            if (shownNation == null)
                return;
            
            shownNation.AttackCommand.CanExecuteChanged -= Refresh;
            shownNation.ExpandCommand.CanExecuteChanged -= Refresh;
            shownNation.BuildCommand.CanExecuteChanged -= Refresh;
            shownNation.QuickDefendCommand.UnsubscribeFromCanExecuteChanged(Refresh);
        }

        /// <summary>
        /// The command argument is ignored; any command change triggers a full recompute of the
        /// available actions.
        /// </summary>
        private void Refresh(ICommand _)
        {
            UpdateAvailableActions();
            
            // The cache updates even while hidden, but the view redraws only while visible.
            if(_isVisible)
                _view.Refresh();
        }

        private void UpdateAvailableActions()
        {
            _actionsCache.Clear();
            _sessionStorage.Value.GetAvailableActions(_actionsCache);
            _view.UpdateAvailableActions(_actionsCache);
        }

        public void Dispose()
        {
            // Disposes only the collection subscriptions gathered in _subscriptions.
            _subscriptions?.Dispose();
        }
    }
}
